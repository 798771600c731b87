/*
 * Defines finite-element properties for line elements, plate bending and springs: a beam base
 * whose cross-section comes from either an original or a mapped shape, a bending-only plate
 * property, a curved beam, a curved tube and a DOF spring. Every beam value is read from ShapeA,
 * which is the mapped shape when one is set and the original otherwise, and the shape's
 * orientation decides which dimension lies along each local axis. The bending and curved-tube
 * properties keep their numbers in the inherited Fields array at fixed indices, and those indices
 * line up with static name, unit and result-group tables. The DOF spring instead holds a
 * parameters object and formats each field as text when asked. Each Clone creates a blank instance
 * from default parameters and then copies the state across through Edit.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CommonInterfaces;
using Entity.Settings;
using Entity.Shapes;
using ModelInterface;
using ModelInterface.Property;
using ModelInterface.Shape;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Collections.Enums;
using SharedResources.Properties;
using static Entity.Props.FemProperty;
using Resources = SharedResources.Properties.Resources;
using System.Runtime.InteropServices.ComTypes;

namespace Entity.Props
{
    /// <summary>
    /// Beam property whose section data all comes from up to two shapes, A and B, each held as an
    /// original and an optional mapped variant, with the mapped one taking priority on read.
    /// </summary>
    public class FemBeamBase
        : FemProperty, IShapedProperty, ILineProperty, IEditable, IPropTorsional, INonStructuralMass
    {
        /// <summary>
        /// Falls back to the enum's zero value when there is no ShapeA, so the orientation-based
        /// members below still return without throwing.
        /// </summary>
        private ModelInterface.Shape.OrientDirection YOrientation => ShapeA?.Orientation ?? 0;



        public IShape ShapeA
        {
            // Reads return the mapped shape if one exists, otherwise the original. Writes always
            // go to the original and leave any mapped shape in place, so a value that was just set
            // can still be hidden by a mapping.
            get { return ShapeAMapped ?? ShapeAOriginal; }
            set { ShapeAOriginal = value; }
        }

        public override EntityType EntityType
        {
            get
            {
                // ShapeA must be set, because a null ShapeA throws here. Generic and Nastran
                // variants of the same profile collapse to one entity type; for example, both
                // ChannelSection and NastranChan1Section give CShape.
                switch (ShapeA.Type)
                {
                    case ModelInterface.Shape.ShapeType.CircularTubeSection:
                    case ModelInterface.Shape.ShapeType.NastranTubeSection:
                        return EntityType.CircularTube;
                    case ModelInterface.Shape.ShapeType.RectangularTubeSection:
                    case ModelInterface.Shape.ShapeType.NastranBoxSection:
                    case ModelInterface.Shape.ShapeType.NastranBox1Section:
                        return EntityType.RectangularTube;
                    case ModelInterface.Shape.ShapeType.RectangularBarSection:
                    case ModelInterface.Shape.ShapeType.NastranBarSection:
                        return EntityType.RectangularBar;
                    case ModelInterface.Shape.ShapeType.CircularBarSection:
                    case ModelInterface.Shape.ShapeType.NastranRodSection:
                        return EntityType.Bar;
                    case ModelInterface.Shape.ShapeType.TrapezoidalBarSection:
                        return EntityType.TrapezoidalBar;
                    case ModelInterface.Shape.ShapeType.TrapezoidalTubeSection:
                        return EntityType.TrapezoidalTube;
                    case ModelInterface.Shape.ShapeType.HexBarSection:
                    case ModelInterface.Shape.ShapeType.NastranHexaSection:
                        return EntityType.HexagonalBar;
                    case ModelInterface.Shape.ShapeType.HexTubeSection:
                        return EntityType.HexagonalTube;
                    case ModelInterface.Shape.ShapeType.Tshape:
                    case ModelInterface.Shape.ShapeType.NastranTSection:
                        return EntityType.TShape;
                    case ModelInterface.Shape.ShapeType.NastranT1Section:
                        return EntityType.T1Shape;
                    case ModelInterface.Shape.ShapeType.NastranT2Section:
                        return EntityType.T2Shape;
                    case ModelInterface.Shape.ShapeType.Ishape:
                    case ModelInterface.Shape.ShapeType.NastranISection:
                    case ModelInterface.Shape.ShapeType.NastranI1Section:
                        return EntityType.IShape;
                    case ModelInterface.Shape.ShapeType.ChannelSection:
                    case ModelInterface.Shape.ShapeType.NastranChanSection:
                    case ModelInterface.Shape.ShapeType.NastranChan1Section:
                        return EntityType.CShape;
                    case ModelInterface.Shape.ShapeType.NastranChan2Section:
                        return EntityType.Chan2;
                    case ModelInterface.Shape.ShapeType.AngleSection:
                    case ModelInterface.Shape.ShapeType.NastranLSection:
                        return EntityType.LShape;
                    case ModelInterface.Shape.ShapeType.ZSection:
                    case ModelInterface.Shape.ShapeType.NastranZSection:
                        return EntityType.ZShape;
                    case ModelInterface.Shape.ShapeType.HatSection:
                    case ModelInterface.Shape.ShapeType.NastranHatSection:
                    case ModelInterface.Shape.ShapeType.AnsysHatSection:
                        return EntityType.Hat;
                    case ModelInterface.Shape.ShapeType.NastranHat1Section:
                        return EntityType.Hat1;
                    case ModelInterface.Shape.ShapeType.NastranCrossSection:
                        return EntityType.Cross;
                    case ModelInterface.Shape.ShapeType.NastranHSection:
                        return EntityType.HShape;

                    default:
                        // Shape types with no case above become GeneralShape when they are general
                        // shapes, and Bar otherwise.
                        return ShapeA is FemShapeGeneral ? EntityType.GeneralShape : EntityType.Bar;
                }
            }
        }

        public IShape ShapeB
        {
            get { return ShapeBMapped ?? ShapeBOriginal; }
            set { ShapeBOriginal = value; }
        }

        public IShape ShapeAOriginal { get; set; }

        public IShape ShapeBOriginal { get; set; }

        public IShape ShapeAMapped { get; set; }

        public IShape ShapeBMapped { get; set; }

        /// <summary>
        /// Compares the originals only, so a mapping never makes a beam tapered. ShapeAOriginal
        /// must be non-null whenever ShapeBOriginal is set.
        /// </summary>
        public bool Tapered => ShapeBOriginal != null && !ShapeAOriginal.Equals(ShapeBOriginal);
        /// <summary>
        /// Same test applied to the mapped pair; it needs ShapeAMapped whenever ShapeBMapped is
        /// set.
        /// </summary>
        public bool TaperedMapped => ShapeBMapped != null && !ShapeAMapped.Equals(ShapeBMapped);

        /// <summary>
        /// These section values always come from ShapeA, the first end, and throw when it is null,
        /// unlike Height and Width, which return 0.
        /// </summary>
        public double Area => ShapeA.Area;
        public double Torsional => ShapeA.TorsionalConstantJ;

        public double Perimetr => ShapeA.Perimeter;

        public double NonStructuralMass => ShapeA.NonstructMassLength;

        public double Height => ShapeA?.Height ?? 0;

        public double Width => ShapeA?.Width ?? 0;

        public override DaltedorElementTopology DaltedorTopology => DaltedorElementTopology.Line;

        public override ModelInterface.Shape.MajorAxis GetVerticalAxis()
        {
            // Up and Down orientations make Z the vertical axis. Right, Left and the zero fallback
            // used when there is no shape all give Y.
            if (YOrientation == OrientDirection.Up || YOrientation == OrientDirection.Down)
                return ModelInterface.Shape.MajorAxis.AxisZ;
            return ModelInterface.Shape.MajorAxis.AxisY;
        }

        public ShapeYOrientation OrientationDirection
        {
            get
            {
                // Converts the shape's orientation into the interface enum.
                switch (YOrientation)
                {
                    case OrientDirection.Right:
                        return ShapeYOrientation.ShapeYOrientationRight;
                    case OrientDirection.Left:
                        return ShapeYOrientation.ShapeYOrientationLeft;
                    case OrientDirection.Up:
                        return ShapeYOrientation.ShapeYOrientationUp;
                    case OrientDirection.Down:
                        return ShapeYOrientation.ShapeYOrientationDown;
                }
                // Any orientation outside the four named ones, including the no-shape fallback,
                // gives a cast of -1, which matches none of the four cases above.
                return (ShapeYOrientation)(-1);
            }
        }

        public double YAxisSide
        {
            get
            {
                // Gives the section size along the local Y axis. For example, a shape with Height
                // 200 and Width 100 oriented Up returns 100, and the same shape oriented Right
                // returns 200.
                if (ShapeA == null)
                    return 0;
                switch (YOrientation)
                {
                    case OrientDirection.Right:
                    case OrientDirection.Left:
                        return ShapeA.Height;
                    case OrientDirection.Up:
                    case OrientDirection.Down:
                        return ShapeA.Width;
                }
                return 0;
            }
        }

        public double ZAxisSide
        {
            get
            {
                // Mirror of YAxisSide. With Height 200 and Width 100, an Up orientation gives 200
                // here and a Right orientation gives 100.
                if (ShapeA == null)
                    return 0;
                switch (YOrientation)
                {
                    case OrientDirection.Right:
                    case OrientDirection.Left:
                        return ShapeA.Width;
                    case OrientDirection.Up:
                    case OrientDirection.Down:
                        return ShapeA.Height;
                }
                return 0;
            }
        }

        protected FemBeamBase(int id, string title, FemBeamBaseParameters parameters, string description = "")
            : base(id, title, description)
        {
            // These go through the ShapeA and ShapeB setters, so they fill only the original
            // slots. Both mapped slots stay null until Edit or LoadData sets them.
            ShapeA = parameters.ShapeA;
            ShapeB = parameters.ShapeB;
        }

        public override double[] Fields
        {
            get
            {
                // Joins ShapeA's property list with ShapeB's when B exists. A tapered beam whose
                // shapes each return 12 values therefore gives 24, which is the layout the setter
                // expects. ShapeA must not be null.
                var result = new List<double>();
                result.AddRange(ShapeA.GetAllProperties());
                if (ShapeB != null) result.AddRange(ShapeB.GetAllProperties());
                return result.ToArray();
            }
            set
            {
                // Only lengths of 12 and 24 are used, and any other length is ignored. With 24
                // values, the first 12 go to ShapeA and the last 12 to ShapeB. Either shape is
                // skipped when it is null.
                if (value.Length == 12)
                    ShapeA?.SetAllProperties(value);
                if (value.Length == 24)
                {
                    ShapeA?.SetAllProperties(value.Take(12).ToArray());
                    ShapeB?.SetAllProperties(value.Skip(12).ToArray());
                }
            }
        }

        /// <summary>
        /// Координата точки центрального момента инерции для стенки;
        /// </summary>
        public double CtopMajor()
        {
            // The centroid and symmetry queries below all use ShapeA, passing the current
            // orientation so the shape can measure along the oriented axes. A null ShapeA throws.
            return ShapeA.CentroidMajorTop(YOrientation);
        }

        /// <summary>
        /// Координата точки центрального момента инерции для полки;
        /// </summary>
        public double CbotMajor()
        {
            return ShapeA.CentroidMajorBottom(YOrientation);
        }

        /// <summary>
        /// Координата точки центрального момента инерции для стенки;
        /// </summary>
        public double CtopMinor()
        {
            return ShapeA.CentroidMinorTop(YOrientation);
        }

        /// <summary>
        /// Координата точки центрального момента инерции для полки;
        /// </summary>
        public double CbotMinor()
        {
            return ShapeA.CentroidMinorBottom(YOrientation);
        }

        /// <summary>
        /// Является ли поперечное сечение симметричным относительно горизонтальной оси;
        /// </summary>
        public float SingleSymmetric()
        {
            // Returns the flag as 1 or 0 as a float instead of a bool.
            return ShapeA.IsSingleSymmetric() ? 1.0f : 0.0f;
        }

        /// <summary>
        /// Является ли поперечное сечение симметричным относительно вертикальной оси;
        /// </summary>
        public float DoubleSymmetric()
        {
            return ShapeA.IsDoubleSymmetric() ? 1.0f : 0.0f;
        }

        /// <summary>
        /// Запись BeamProperty в бинарный файл
        /// </summary>
        /// <param name="binaryWriter">поток для записи</param>
        public override bool Save(BinaryWriter binaryWriter)
        {
            // Record layout: the mapped shape's type, name, its own data, then a count and that
            // many doubles from GetAllProperties. Without a mapped shape, a single 0 takes the
            // place of the type. After that come the original's type and data. LoadData reads the
            // mapped part back in exactly this order.
            if (ShapeAMapped == null)
            {
                binaryWriter.Write(0);
            }
            else
            {
                binaryWriter.Write((int)ShapeAMapped.Type);
                binaryWriter.Write(ShapeAMapped.Name);
                ShapeAMapped.Save(binaryWriter);
                var allSizes = ShapeAMapped.GetAllProperties();
                binaryWriter.Write(allSizes.Length);
                for (var i = 0; i < allSizes.Length; i++)
                {
                    binaryWriter.Write(allSizes[i]);
                }
            }
            // When there is no original shape, nothing further is written and the call still
            // reports success.
            if (ShapeAOriginal == null) return true;
            binaryWriter.Write((int)ShapeAOriginal.Type);
            // The data written here comes from ShapeAOriginal, matching the type written above.
            ShapeAOriginal.Save(binaryWriter);
            return true;
        }

        /// <summary>
        /// Загрузка BeamProperty из бинарного файла
        /// </summary>
        /// <param name="binaryReader">поток для чтения</param>
        public override bool LoadData(BinaryReader binaryReader)
        {
            try
            {
                // The mapped-shape block is read only when the session's file version reaches this
                // threshold, so older files start directly at the original-shape part.
                if (((ISharedData)ApplicationSession.GetInstance()).FileVersion >= 5020)
                {
                    var shapeType = (ModelInterface.Shape.ShapeType)binaryReader.ReadInt32();
                    if (shapeType == ModelInterface.Shape.ShapeType.None)
                    {
                        ShapeAMapped = null;
                    }
                    else
                    {
                        var name = binaryReader.ReadString();
                        // The shape is created with a 50-slot zero buffer. Its real sizes are
                        // applied afterwards by SetAllProperties, using however many doubles the
                        // record gives.
                        var loadedShape = FemShape.CreateWithoutProperties(shapeType, new double[50]);
                        loadedShape.Name = name;
                        loadedShape.LoadData(binaryReader);
                        var count = binaryReader.ReadInt32();
                        var sizes = new double[count];
                        for (var i = 0; i < count; i++)
                        {
                            sizes[i] = binaryReader.ReadDouble();
                        }
                        loadedShape.SetAllProperties(sizes);
                        ShapeAMapped = loadedShape;
                    }
                }
                // LoadData depends on the constructor having already filled ShapeAOriginal. It
                // fails when that is null, and it reads no further data for originals that are not
                // general shapes.
                if (ShapeAOriginal == null) return false;
                var shapeA = ShapeAOriginal as FemShapeGeneral;
                if (shapeA == null) return true;

                var shapeTypeB = (ModelInterface.Shape.ShapeType)binaryReader.ReadInt32();
                // SectionUnknown ends the load successfully and leaves the original shape as it
                // was.
                if (shapeTypeB == ModelInterface.Shape.ShapeType.SectionUnknown) return true;
                // The replacement shape takes the existing original's data first, then overlays
                // the stored data and recomputes its overall dimensions, so values missing from
                // the stream keep their previous settings.
                var newShape = FemShape.Create(shapeTypeB);
                newShape.CopyData(ShapeAOriginal);
                newShape.LoadData(binaryReader);
                newShape.CalculateGlobalDimensions();
                // Both original slots receive a clone of the loaded general shape.
                if (newShape is FemShapeGeneral shapeAA) ShapeAOriginal = shapeAA.CloneDirectT<FemShapeGeneral>();
                if (newShape is FemShapeGeneral shapeBB) ShapeBOriginal = shapeBB.CloneDirectT<FemShapeGeneral>();
            }
            catch (Exception e)
            {
                // Any read or conversion error is logged and turned into a false result, not
                // rethrown, so a partial load can leave some slots already replaced.
                Logger.Log(e);
                return false;
            }
            return true;
        }

        public override IEntityId Clone()
        {
            // Starts from empty parameters, so the clone has no shapes until Edit copies the
            // source's four slots across.
            var result = new FemBeamBase(Id, Title, new FemBeamBaseParameters(), Description);
            result.Edit(this);
            return result;
        }

        void IEditable.Edit(IEditable source)
        {
            // Any source that is not a FemBeamBase becomes null and is ignored by Edit.
            Edit(source as FemBeamBase);
        }

        public void Edit(FemBeamBase source)
        {
            if (source != null)
            {
                // Copies the shape references in all four slots as they are, without cloning them,
                // and then lets the base class copy its own state.
                ShapeAOriginal = source.ShapeAOriginal;
                ShapeAMapped = source.ShapeAMapped;
                ShapeBOriginal = source.ShapeBOriginal;
                ShapeBMapped = source.ShapeBMapped;
                base.Edit(source);
            }
        }
    }

    /// <summary>
    /// Constructor input for FemBeamBase. Only ShapeA and ShapeB are read by the constructor shown
    /// here.
    /// </summary>
    public struct FemBeamBaseParameters
    {
        public IShape ShapeA { get; set; }

        public IShape ShapeB { get; set; }

        public bool SetOrientationFromModelForNastranShapes { get; set; }
    }

    /// <summary>
    /// Bending-only plate property whose five values sit at fixed Fields indices: thickness 0,
    /// non-structural mass per area 1, top fiber 2, bottom fiber 3 and bending stiffness 4.
    /// </summary>
    public class FemBending : FemPlateBase
    {
        /// <summary>
        /// Entries match Fields by index, so these three tables and the names must keep the same
        /// order and length.
        /// </summary>
        private static readonly ResultGroup[] BendingFieldsResultGroups =
        {
            ResultGroup.Dimensions,
            ResultGroup.Mass,
            ResultGroup.Length,
            ResultGroup.Length,
            ResultGroup.Scientific,
        };

        private static readonly UnitsType[] BendingFieldsUnits =
        {
            UnitsType.Length,
            UnitsType.NonstructuralMassArea,
            UnitsType.Length,
            UnitsType.Length,
            UnitsType.Moment
        };

        protected override ResultGroup[] FieldsResultGroups => BendingFieldsResultGroups;
        protected override UnitsType[] FieldsUnitsType => BendingFieldsUnits;


        private static readonly string[] BendingValuesNames =
        {
            Thicknesses,
            NonstructuralMassArea,
            PropTopFiber,
            PropBottomFiber,
            PropBendStiffness,
        };

        public override string EntityTypeDescription => Resources.Prop_BendingOnly;

        public override EntityType EntityType => EntityType.BendingOnly;

        public override FemPropertyType Type => FemPropertyType.BendingOnly;

        public override string GetFieldName(int index)
        {
            // Indices past the five names return an empty string.
            return index < BendingValuesNames.Length ? BendingValuesNames[index] : "";
        }

        public double T1
        {
            get
            {
                return Fields[0];
            }
            private set { Fields[0] = value; }
        }


        /// <summary>
        /// A single thickness is stored, and all four corner thicknesses report it.
        /// </summary>
        public double T2 => (T1);
        public double T3 => (T1);
        public double T4 => (T1);
        public double NonStructuralMass
        {
            get
            {
                return Fields[1];
            }
            private set { Fields[1] = value; }
        }

        public double BottomFiber
        {
            get
            {
                return Fields[3];
            }
            private set { Fields[3] = value; }
        }

        public double TopFiber
        {
            get
            {
                return (Fields[2]);
            }
            private set { Fields[2] = value; }
        }

        public double BendStiffness
        {
            get
            {
                return Fields[4];
            }
            private set { Fields[4] = value; }
        }

        public FemBending(int id, string title, FemBendingParameters parameters, string description = "")
            : base(id, title, description)
        {
            // The array has to exist before the setters below, which write into it by index. It is
            // sized from the parameters' fixed count of 5.
            Fields = new double[parameters.Count];
            T1 = parameters.T1;
            NonStructuralMass = parameters.NonStructuralMassArea;
            TopFiber = parameters.TopFiber;
            BottomFiber = parameters.BottomFiber;
            BendStiffness = parameters.BendStiffness;
        }

        public override IEntityId Clone()
        {
            var result = new FemBending(Id, Title, new FemBendingParameters(), Description);
            // The cast picks the FemProperty overload of Edit to copy the base state into the
            // blank clone.
            result.Edit((FemProperty)this);
            return result;
        }
    }

    public struct FemBendingParameters
    {
        public double T1 { get; set; }

        public double NonStructuralMassArea { get; set; }

        public double TopFiber { get; set; }

        public double BottomFiber { get; set; }

        public double BendStiffness { get; set; }

        public int Count => 5;
    }

    /// <summary>
    /// Curved beam with a single section and a bend radius, built on the beam base.
    /// </summary>
    public class FemCurvedBeam : FemBeamBase, IEditable
    {
        public override EntityType EntityType => EntityType.CurvedBeam;

        public override FemPropertyType Type => FemPropertyType.CurvedBeam;

        public override string EntityTypeDescription => Resources.Prop_CurvedBeam;

        public double BendRadius { get; private set; }

        /// <summary>
        /// Holds 21 names, while the unit and result-group tables below have 12 entries each.
        /// Indices 21 and above give an empty name.
        /// </summary>
        private static readonly string[] BarValueNames =
        {
            FemProperty.PropArea,
            "I1",
            "I2",
            "I12",
            FemProperty.TorsionConstant,
            FemProperty.YShearArea,
            FemProperty.ZShearArea,
            FemProperty.NonstructuralMass,
            FemProperty.Perimeter,
            FemProperty.PointOfInterest1,
            FemProperty.PointOfInterest2,
            FemProperty.PointOfInterest3,
            FemProperty.PointOfInterest4,
            "p1y",
            "p1z",
            "p2y",
            "p2z",
            "p3y",
            "p3z",
            "p4y",
            "p4z"
        };

        private static readonly ResultGroup[] BarFieldsResultGroups =
        {
            ResultGroup.Area,
            ResultGroup.MomentOfInertia,
            ResultGroup.MomentOfInertia,
            ResultGroup.MomentOfInertia,
            ResultGroup.MomentOfInertia,
            ResultGroup.Area,
            ResultGroup.Area,
            ResultGroup.Mass,
            ResultGroup.Length,
            ResultGroup.Coefficient,
            ResultGroup.Length,
            ResultGroup.Length,
        };

        private static readonly UnitsType[] BarFieldsUnits =
        {
            UnitsType.Length2,
            UnitsType.MomentOfInertia,
            UnitsType.MomentOfInertia,
            UnitsType.MomentOfInertia,
            UnitsType.MomentOfInertia,
            UnitsType.Length2,
            UnitsType.Length2,
            UnitsType.NonstructuralMassLength,
            UnitsType.Length,
            UnitsType.Dimensionless,
            UnitsType.Length,
            UnitsType.Length,
        };

        protected override ResultGroup[] FieldsResultGroups => BarFieldsResultGroups;
        protected override UnitsType[] FieldsUnitsType => BarFieldsUnits;

        public override string GetFieldName(int index)
        {
            return index < BarValueNames.Length ?
                BarValueNames[index] : "";
        }

        public FemCurvedBeam(int id, string title, FemCurvedBeamParameters parameters, string description = "")
            : base(id, title, new FemBeamBaseParameters { ShapeA = parameters.ShapeA, ShapeB = parameters.ShapeA }, description)
        {
            // BendRadius is kept in its own property, not in Fields, so Edit copies it separately.
            BendRadius = parameters.BendRadius;
        }

        public override IEntityId Clone()
        {
            var result = new FemCurvedBeam(Id, Title, new FemCurvedBeamParameters(), Description);
            result.Edit(this);
            return result;
        }

        void IEditable.Edit(IEditable source)
        {
            // Non-FemCurvedBeam sources become null and are ignored.
            Edit(source as FemCurvedBeam);
        }

        public void Edit(FemCurvedBeam source)
        {
            if (source != null)
            {
                // Sets the radius first, then the base beam Edit copies the shapes and the base
                // state.
                BendRadius = source.BendRadius;
                base.Edit(source);
            }
        }
    }

    public struct FemCurvedBeamParameters
    {
        public IShape ShapeA { get; set; }

        public double BendRadius { get; set; }
    }

    /// <summary>
    /// Curved tube described by four Fields slots: outer diameter 0, inner diameter 1,
    /// non-structural mass per length 2 and bend radius 3, in the same order as the tables below.
    /// </summary>
    public class FemCurvedTube: FemProperty, INonStructuralMass, ILineProperty
    {
        public override EntityType EntityType => EntityType.CurvedTube;

        public override FemPropertyType Type => FemPropertyType.CurvedTube;

        public override string EntityTypeDescription => Resources.Prop_CurvedTube;

        private static readonly ResultGroup[] CurvedTubeFieldsResultGroups =
        {
            ResultGroup.Dimensions,
            ResultGroup.Dimensions,
            ResultGroup.Mass,
            ResultGroup.Dimensions,
        };

        private static readonly UnitsType[] CurvedTubeFieldsUnits =
        {
            UnitsType.Length,
            UnitsType.Length,
            UnitsType.NonstructuralMassLength,
            UnitsType.Length,
        };

        protected override ResultGroup[] FieldsResultGroups => CurvedTubeFieldsResultGroups;
        protected override UnitsType[] FieldsUnitsType => CurvedTubeFieldsUnits;

        private static readonly string[] CurvedTubeValuesNames =
        {
            Resources.Prop_OuterDiameter,
            Resources.Prop_InnerDiameter,
            Resources.Prop_NonstructuralMass,
            Resources.Prop_BendRadius
        };
        
        public double InnerDiametr
        {
            get
            {
                return (Fields[1]);
            }
            set { Fields[1] = value; }
        }

        public double OuterDiametr
        {
            get
            {
                return (Fields[0]);
            }
            set { Fields[0] = value; }
        }

        public double NonStructuralMass
        { 
            get 
            { 
                return (Fields[2]); 
            } 
            protected set { Fields[2] = value; }
        }

        public double BendRadius
        { 
            get 
            { 
                return (Fields[3]); 
            } 
            set { Fields[3] = value; }
        }

        /// <summary>
        /// The outer diameter serves as the section's height and width.
        /// </summary>
        public double Height => OuterDiametr;
        public double Width => OuterDiametr;

        /// <summary>
        /// Annulus area, π/4 times (outer² − inner²). For example, outer 10 and inner 8 give π·36/4
        /// ≈ 28.27.
        /// </summary>
        public double Area => Math.PI * OuterDiametr * OuterDiametr / 4.0 - Math.PI * InnerDiametr * InnerDiametr / 4.0;
        /// <summary>
        /// Only the outer circumference counts. For example, outer 10 gives about 31.42.
        /// </summary>
        public double Perimetr => Math.PI * OuterDiametr;

        public FemCurvedTube(int id, string title, CurvedTubeParameters parameters, string description) :
            base(id, title, description)
        {
            // Fields is sized to 4 before any setter runs, because each setter writes into it by
            // index.
            Fields = new double[parameters.Count];
            InnerDiametr = parameters.InnerDiameter;
            OuterDiametr = parameters.OuterDiametr;
            BendRadius = parameters.BendRadius;
            NonStructuralMass = parameters.NonStructuralMass;
        }

        public override string GetFieldName(int index)
        {
            return index < CurvedTubeValuesNames.Length ?
                CurvedTubeValuesNames[index] : "";
        }

        public override IEntityId Clone()
        {
            // Default parameters give a zeroed four-slot array, which Edit then fills from the
            // source.
            var result = new FemCurvedTube(Id, Title, new CurvedTubeParameters { }, Description);
            result.Edit(this);
            return result;
        }
    }

    public struct CurvedTubeParameters
    {
        public double InnerDiameter { get; set; }

        public double OuterDiametr { get; set; }

        public double NonStructuralMass { get; set; }

        public double BendRadius { get; set; }

        public int Count => 4;
    }

    public class FemDofSpring : FemProperty, IEditable
    {
        public override EntityType EntityType => EntityType.DofSpring;

        public override FemPropertyType Type => FemPropertyType.DofSpring;

        public override string EntityTypeDescription => Resources.Prop_DOFSpring;

        /// <summary>
        /// Replaced by the constructor argument. FieldCount reads from it, so it must not be null.
        /// </summary>
        private FemDofSpringParameters _parameters = new FemDofSpringParameters();

        public override int FieldCount => _parameters.Count;

        public override PropertyDimension Dimension => PropertyDimension.ThreeD;


        static readonly string[] ValueNames =
        {
            "Connect to DOF End A",
            "Connect to DOF End B",
            "Stiffness",
            "Stiffness Coefficent",
            "Damping",
            "Stiffness Force Vs Displacement",
            "Stiffness Force Vs Frequency",
            "Stiffness Damping Vs Frequency",
            "Damping Force Vs Frequency",
        };

        public FemDofSpring(int id, string title, FemDofSpringParameters parameters,
            string description = "")
            : base(id, title, description)
        {
            // Keeps the caller's parameters instance, not a copy, so later changes the caller
            // makes to that object show up in this spring.
            _parameters = parameters;
        }

        public override string GetFieldName(int index)
        {
            return index < ValueNames.Length ?
                ValueNames[index] : "";
        }

        public override string GetFieldValue(int i)
        {
            // Index i follows the order of ValueNames. Slots 2 to 4 are numbers formatted with no
            // result group, the four curve slots are integers shown as they are, and unknown
            // indices give an empty string.
            switch (i)
            {
                case 0: return _parameters.EndA.ToString();
                case 1: return _parameters.EndB.ToString();
                case 2: return _parameters.Stiffness.ConvertAndFixIfZero(ResultGroup.None);
                case 3: return _parameters.StiffnessCoefficient.ConvertAndFixIfZero(ResultGroup.None);
                case 4: return _parameters.Damping.ConvertAndFixIfZero(ResultGroup.None);
                case 5: return _parameters.StiffnessForceVsDisplacement.ToString();
                case 6: return _parameters.StiffnessForceVsFrequency.ToString();
                case 7: return _parameters.StiffnessDampingVsFrequency.ToString();
                case 8: return _parameters.DampingForceVsFrequency.ToString();
                default: return "";
            }
        }

        public override IEntityId Clone()
        {
            // Starts from fresh parameters that Edit then replaces with a clone of the source's.
            var result = new FemDofSpring(Id, Title, new FemDofSpringParameters(), Description);
            result.Edit(this);
            return result;
        }

        void IEditable.Edit(IEditable source)
        {
            Edit(source as FemDofSpring);
        }

        public void Edit(FemDofSpring source)
        {
            if (source != null)
            {
                // The base state is copied first. The parameters are then cloned because they are
                // a class, and plain assignment would make two springs share one object. A null
                // source parameters object stays null.
                base.Edit(source);
                _parameters = source._parameters?.Clone();
            }
        }
    }

    /// <summary>
    /// Spring settings: the connected DOF at each end, numeric stiffness, coefficient and damping,
    /// and four integers for the curve-valued fields. Count matches the nine field names.
    /// </summary>
    public class FemDofSpringParameters
    {
        public DofEndConnect EndA { get; set; }

        public DofEndConnect EndB { get; set; }

        public double Stiffness { get; set; }

        public double StiffnessCoefficient { get; set; }

        public double Damping { get; set; }

        public int StiffnessForceVsDisplacement { get; set; }

        public int StiffnessForceVsFrequency { get; set; }

        public int StiffnessDampingVsFrequency { get; set; }

        public int DampingForceVsFrequency { get; set; }

        public int Count => 9;

        public FemDofSpringParameters Clone()
        {
            // Member-by-member copy of all nine settings, so the result does not share this
            // object's instance.
            var result = new FemDofSpringParameters
            {
                EndA = EndA,
                EndB = EndB,
                Stiffness = Stiffness,
                StiffnessCoefficient = StiffnessCoefficient,
                Damping = Damping,
                StiffnessDampingVsFrequency = StiffnessDampingVsFrequency,
                StiffnessForceVsDisplacement = StiffnessForceVsDisplacement,
                StiffnessForceVsFrequency = StiffnessForceVsFrequency,
                DampingForceVsFrequency = DampingForceVsFrequency
            };

            return result;
        }
    }
}
