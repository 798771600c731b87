/*
 * Loads the model's materials from the FEM application, together with each material's mass and the
 * separate mass of mass elements, and keeps them in a collection. Mass and density updates are
 * then written back per material, and mass totals can be computed. The newMass and newDensity
 * arrays are matched to materials by position in the collection, so ReadData must run first and
 * the arrays must be at least as long as the collection.
 */
using System.Linq;
using DALTEDOR.FEMInterface;
using DALTEDOR.Collections.Collections;

namespace ThicknessPlot
{
    public class MaterialUpdater
    {
        /// <summary>
        /// The application is looked up from the context on each access rather than stored.
        /// </summary>
        public IFemApplication FemApplication => DALTEDOR.FEM.Context.Get().FemApplication();

        public double ExtraMass { get; set; }
        private TitledSubjectCollectionList<FemMaterial> _materials = new TitledSubjectCollectionList<FemMaterial>();
        public TitledSubjectCollectionList<FemMaterial> Materials
        {
            get { return _materials; }
            set
            {
                _materials = value;
            }
        }

        public bool ReadData()
        {
            int[] ids = null;
            string[] names =  null;
            double[][] props = null;

            var materials = FemApplication.GetMaterials();
            // Returns false with the collection unchanged when the application reports no
            // materials.
            if (materials.Any())
            {
                ids = materials.GetIds();
                names = materials.GetTitles();
                props = materials.Select(x=>x.Properties).ToArray();
                
                if (ids.Length != 0)
                {
                    // The largest id is passed to the collection before any material is added.
                    _materials.DefineMaxId(ids.Max());
                    for (int i = 0; i < ids.Length; i++)
                    {
                        _materials.AddAndNotResize(new FemMaterial(ids[i], names[i], props[i]));
                        // Reads back the material just added by position and asks the application
                        // for that material's mass by id.
                        _materials[i].Mass = FemApplication.CalculateMass(_materials[i].ID);
                    }
                }
                else
                {
                    return false;
                }

                // Mass from mass elements is kept apart from the materials and added to both
                // totals.
                this.ExtraMass = FemApplication.GetMassOfMassElements();
                return true;
            }

            return false;
        }

        public void UpdateMassAndDensity(double[] newMass, double[] newDensity)
        {
            for (int num = 0; num < _materials.Count; num++)
            {
                // A zero mass means that material is left untouched; newDensity is only read for
                // entries whose mass is nonzero.
                if (newMass[num] != 0.0)
                {
                    _materials[num].Mass = newMass[num];
                    _materials[num].MassDensity = newDensity[num];
                    // The full seven-value property array goes back to the application, so the new
                    // density is written through.
                    FemApplication.PutMaterial(new Entity.Material(_materials[num].ID, _materials[num].Title, _materials[num].Properties));
                }
            }
        }

        public double GetMassSum()
        {
            return Materials.Sum(t => t.Mass) + ExtraMass;
        }

        /// <summary>
        /// Zero entries keep the current mass: masses 10 and 20, newMass {0, 25} and extra 5 give
        /// 10 + 25 + 5 = 40.
        /// </summary>
        public double GetNewMassSum(double[] newMass)
        {
            var sum = 0.0;

            for (int i = 0; i < this.Materials.Count; i++)
            {
                if (newMass[i] == 0.0)
                    sum += this.Materials[i].Mass;
                else
                    sum += newMass[i];
            }

            return sum + this.ExtraMass;
        }
    }
}
