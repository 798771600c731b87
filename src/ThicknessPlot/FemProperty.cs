/*
 * Base section property for FEM elements. It sorts the element type into a plane or no topology,
 * copies the raw numeric fields, and provides zero or empty defaults for every geometric, stress
 * and file-storage member, which subclasses may override. The full constructor sets the topology
 * first and then runs the virtual readers for fields and flags. UpdateEquals uses Type, Fields and
 * GetPropertyFlags together to decide whether a property changed. Create is the factory that also
 * sets the display colour.
 */
using ModelInterface.Property;
using System;
using System.IO;
using System.Linq;

namespace ThicknessPlot
{
    public class FemProperty : TitledSubject
    {
        private double _width;
        private double _height;

        /// <summary>
        /// The section values from here on default to 0 and are meant to be overridden; in the base
        /// class they carry no data.
        /// </summary>
        public virtual double WebThickness => 0.0;
        
        public virtual double WebWidth => 0.0;
        
        public virtual double WebArea => 0.0;

        public virtual double WebWidthNoFlanges => 0.0;

        public virtual double FlangeTopThickness => 0.0;

        public virtual double FlangeBottomThickness => 0.0;

        public virtual double FlangeTopWidth => 0.0;

        public virtual double FlangebottomWidth => 0.0;

        public override string TypeDescription => "";

        public int Color { get; set; }

        public virtual int MaxPointOfInterest => 0;

        public int FemapType { get; set; }

        /// <summary>
        /// Raw property values. Filled by ReadPropertyData, read by T1, and compared by
        /// UpdateEquals.
        /// </summary>
        public double[] Fields { get; set; }

        public virtual string GetFieldName(int index)
        {
            return "";
        } 

        public virtual int GetFieldIndex(int index)
        {
            return 0;
        }

        public virtual int PointOfInterestCount(ElementTopology topology)
        {
            return 0;
        }

        public virtual int StressResultCount => 0;

        public virtual FemPropertyType Type => FemPropertyType.None;

        public virtual bool HasMaterial => true;

        public DaltedorElementTopology DaltedorTopology { get; set; }

        public virtual double Width => this._width;

        public virtual double Height => this._height;

        public virtual double Dim1 => 0.0;

        public virtual double Dim2 => 0.0;

        public virtual double Dim3 => 0.0;

        public virtual double Dim4 => 0.0;

        public virtual double Dim5 => 0.0;

        public virtual double Dim6 => 0.0;

        public virtual double Area => 0.0;

        public virtual double Izz => 0.0;

        public virtual double Iyy => 0.0;

        public virtual double Izy => 0.0;

        public virtual double Tortional => 0.0;

        public virtual double Perimetr => 0.0;

        public virtual double NonstructuralMass => 0.0;

        public virtual double YShear => 0.0;

        public virtual double ZShear => 0.0;

        public virtual double Warping { get => 0.0; set { } }
        public virtual double YNeutral { get => 0.0; set { } }

        public virtual double ZNeutral { get => 0.0; set { } }
        /// <summary>
        /// Only plane topology has a thickness here, taken from the first field, so Fields must
        /// hold at least one value for such types.
        /// </summary>
        public virtual double T1 => DaltedorTopology == DaltedorElementTopology.Plane ? Fields[0] : 0.0;

        public virtual double T2 => 0.0;

        public virtual double T3 => 0.0;

        public virtual double T4 => 0.0;

        public virtual double TopFiber => 0.0;

        public virtual double BottomFiber => 0.0;

        public virtual double BendStiffness => 0.0;

        public virtual double Tshear => 0.0;

        public virtual double InnerD => 0.0;

        public virtual double OuterD => 0.0;

        public virtual double InternalPressure => 0.0;

        public virtual double CoeffForTorsionalStress => 0.0;

        public virtual double InitialTension => 0.0;

        public virtual double InitialSlack => 0.0;

        public virtual double AllowableTensileStress => 0.0;

        public virtual double AreaMomentOfInertia => 0.0;

        private double _dragCoefficient1 = 1.0;

        private double _dragCoefficient2 = 1.0;

        public FemProperty(int id, string title, ElementType type, double[] props, int[] flags, string description = "") : base(id, title, description)
        {
            // The six plate, plane-strain, laminate and solid types map to Plane topology; every
            // other type maps to None.
            switch (type)
            {
                case ElementType.LPlate:
                case ElementType.PPlate:
                case ElementType.LPlaneStrain:
                case ElementType.LLaminate:
                case ElementType.LSolid:
                case ElementType.PSolid:
                    this.DaltedorTopology = DaltedorElementTopology.Plane;
                    break;
                default:
                    this.DaltedorTopology = DaltedorElementTopology.None;
                    break;
            }

            // ReadData calls virtual methods from the constructor, so a subclass override runs
            // before that subclass's own constructor body and field initialisers have run.
            this.ReadData(props, flags);
        }

        /// <summary>
        /// Sets neither Fields nor DaltedorTopology, so members that read Fields need them to be
        /// set later.
        /// </summary>
        public FemProperty(int id, string title) : base(id, title, "")
        {
        }

        private void ReadData(double[] props, int[] flags)
        {
            // Fields are read before flags, so flag readers in subclasses can already see the
            // fields.
            this.ReadPropertyData(props);
            this.ReadPropFlags(flags);
        }

        public virtual bool IsPointOfInterestExist(ElementTopology topology, int pointOfInterest)
        {
            return false; 
        }

        public virtual double CtopMajor()
        {
            return 0.0;
        }

        public virtual double CbotMajor()
        {
            return 0.0;
        }

        public virtual double CtopMinor()
        {
            return 0.0;
        }

        public virtual double CbotMinor()
        {
            return 0.0;
        }

        public virtual float DoubleSymmetric()
        {
            return 0;
        }
        
        /// <summary>
        /// In the base class Save and Load touch the stream not at all and always report success.
        /// </summary>
        public virtual bool Save(BinaryWriter bWriter)
        {
            return true;
        }

        public virtual bool Load(BinaryReader binaryReader)
        {
            return true;
        }

        /// <summary>
        /// Resets Fields to an empty array.
        /// </summary>
        protected virtual void InitializeValuesArray()
        {
            this.Fields = new double[0];
        }

        /// <summary>
        /// When props is null, the length lookup throws before Fields is assigned, so the method
        /// returns false and Fields keeps its previous value.
        /// </summary>
        protected virtual bool ReadPropertyData(double[] props)
        {
            try
            {
                this.Fields = new double[props.Length];
                for (int i = 0; i < this.Fields.Length; i++)
                {
                    this.Fields[i] = props[i];
                }
            }

            catch (Exception)
            {
                return false;
            }

            return true;
        }
        
        /// <summary>
        /// The base implementation reads no flags and always succeeds.
        /// </summary>
        protected virtual bool ReadPropFlags(int[] flags)
        {
            return true; 
        }

        /// <summary>
        /// Builds the property with the full constructor and then sets Color from propColor.
        /// </summary>
        public static FemProperty Create(int id, ElementType type, string title, double[] props, int[] flags, double[] outline, int propColor, string description = "")
        {
            FemProperty femProperty = new FemProperty(id, title, type, props, flags, "");
            femProperty.Color = propColor;

            return femProperty;
        }

        /// <summary>
        /// Read as "unchanged": returns false when the types differ or when any field differs.
        /// Fields arrays of different lengths are treated as different.
        /// </summary>
        public override bool UpdateEquals(Subject obj)
        {
            // A null obj passes the cast as null and gives false. A non-null object of another
            // type makes the cast throw.
            FemProperty property = (FemProperty)obj;

            if (property == null) return false;
            if (property.Type != this.Type) return false;

            // The length check runs first, so this.Fields[i] never goes out of range: fields {1,2}
            // against {1,3} differ at index 1 and give false.
            if (property.Fields.Length != this.Fields.Length || property.Fields.Where((t, i) => t != this.Fields[i]).Any())
            {
                return false;
            }

            // The base flags are always {0,0,0,0}, so for two base instances this step always
            // holds.
            return property.GetPropertyFlags().SequenceEqual(this.GetPropertyFlags());
        }

        public virtual int[] GetPropertyFlags()
        {
            return new int[] { 0, 0, 0, 0 };
        }
    }
}
