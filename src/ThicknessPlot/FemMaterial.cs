/*
 * Material entity that keeps seven numeric properties in one fixed array. Each named property
 * reads and writes one fixed slot, and the whole array is compared for content equality.
 */
using ModelInterface;
using System.Linq;

namespace ThicknessPlot
{
    public class FemMaterial : TitledSubject
    {
        private const int FemPropertyCount = 5; 

        public double Mass { get; set; }
        /// <summary>
        /// Slots: 0 Young, 1 ShearModulus, 2 PoissonRatio, 3 Shear, 4 MassDensity, 5
        /// TensileStrength, 6 YieldStress.
        /// </summary>
        private readonly double[] _properties = new double[7];
        
        public double[] Properties => this._properties;

        public double Young
        {
            get { return this._properties[0]; }
            set { this._properties[0] = value; }
        }

        public double ShearModulus
        {
            get { return this._properties[1]; }
            set { this._properties[1] = value; }
        }

        public double PoissonRatio
        {
            get { return this._properties[2]; }
            set { this._properties[2] = value; }
        }
        
        public double Shear
        {
            get { return this._properties[3]; }
            set { this._properties[3] = value; }
        }

        public double MassDensity
        {
            get { return this._properties[4]; }
            set { this._properties[4] = value; }
        }

        public double TensileStrength
        {
            get { return this._properties[5]; }
            set { this._properties[5] = value; }
        }

        public double YieldStress
        {
            get { return this._properties[6]; }
            set { this._properties[6] = value; }
        }

        public FemMaterial(int id, string title, double[] props) : base(id)
        {
            this.Title = title;

            try
            {
                // Copies props in order. A shorter array leaves the remaining slots at 0. With
                // more than seven entries, the first seven are kept before the index exception is
                // caught. A null array leaves all slots at 0.
                for (int i = 0; i <= props.Length - 1; i++)
                {
                    this._properties[i] = props[i];
                }
            }

            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// The cast throws when obj is not a FemMaterial. Only the seven properties are compared,
        /// in order; Title and Mass are ignored.
        /// </summary>
        public bool IsContentEqual(Subject obj)
        {
            FemMaterial m = (FemMaterial)obj;
            return m.Properties.SequenceEqual(this.Properties);
        }
    }
}
