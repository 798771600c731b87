/*
 * Abstract base for beam cross-section shapes. It keeps twelve section properties in one fixed
 * array, along with the dimensions, points of interest, contour points and an orientation. Static
 * factories pick a concrete subclass from a ShapeType or a numeric code. Create then fills the
 * properties from a flat value array for end A or end B through ReadPropertyValues. Subclasses
 * supply dimension names, dimension parsing, centroids, point pairs and part thicknesses. Fibre
 * distances, symmetry checks and drag coefficients combine those with Width, Height and the
 * orientation. Save and LoadData persist only the dimensions and the Nastran orientation flag.
 * Clone rebuilds a shape with CreateWithoutProperties and then copies everything else through Edit
 * and CopyData.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Common.Tranformation;
using CommonInterfaces;
using ModelInterface;
using ModelInterface.Shape;
using DALTEDOR.ApplicationLevel;
using SharedResources.Properties;

namespace Entity.Shapes
{
    /// <summary>
    /// A subclass must implement ParseDimensions, InitDimensionsNames, both centroid methods,
    /// GetPointPairs and GetThicknessesForEachPart. The array-based constructor calls the first two
    /// before the derived constructor body runs, so they can see only derived field initializers
    /// and EndA, not values set in the derived constructor.
    /// </summary>
    public abstract class FemShape : ICentroid, IShape, ISave, ISaveBase, IEditable, ICloneable, IWeldedShapeThickness, ISectionCut
    {
        /// <summary>
        /// Each property below reads and writes one fixed slot here: Izz 0, Iyy 1, Izy 2, Area 3,
        /// ShearAreaZ 4, ShearAreaY 5, TorsionalConstantJ 6, mass 7, warping 8, perimeter 9,
        /// neutral axis Y 10, neutral axis Z 11. FieldValue(i) and FieldName(i) use this same slot
        /// order.
        /// </summary>
        private readonly double[] _fields = new double[12];

        /// <summary>
        /// Entry i labels _fields[i]. For example, index 3 gives the area label and index 0 the Izz
        /// label, so the order must stay in step with the property-to-slot mapping below.
        /// </summary>
        private readonly string[] _fieldNames =
        {
            Resources.Moment + " I1 or Izz",
            Resources.Moment + " I2 or Iyy",
            Resources.Moment + " I3 or Izy",
            Resources.Prop_Area,
            Resources.Prop_ZShearArea,
            Resources.Prop_YShearArea,
            Resources.Prop_TorsionConstant,
            Resources.Prop_NonstructuralMass,
            Resources.Prop_WarpingConstant,
            Resources.Prop_Perimeter,
            Resources.Prop_YNeutralAxisOffset,
            Resources.Prop_ZNeutralAxisOffset
        };

        /// <summary>
        /// Stays null until a subclass, CreateWithoutProperties, DimensionsArray or LoadData
        /// assigns it. DimensionsCount and Save treat null as zero dimensions.
        /// </summary>
        protected double[] FemDimensions = null;
        protected string[] DimensionsNames = new string[0];
        /// <summary>
        /// ReadPropertyValues fills this with four points. Their extreme Y and Z values feed the
        /// CentroidMajor and CentroidMinor methods, and while it is empty those extremes count as
        /// 0.
        /// </summary>
        protected IFemPoint[] _pointOfInterest = new IFemPoint[0];
        /// <summary>
        /// Raw stored value. Callers read it through Orientation, which may override it for Nastran
        /// sections.
        /// </summary>
        private OrientDirection _orientation;

        protected abstract void ParseDimensions(double[] vpval);

        protected abstract void InitDimensionsNames();

        /// <summary>
        /// While false, Nastran sections report Right as their orientation and are never
        /// horizontal, whatever value was stored. Save writes this flag and LoadData reads it back.
        /// </summary>
        public bool SetOrientationFromModelForNastranShapes { get; set; } = false;


        /// <summary>
        /// For a Nastran section, the getter returns Right and ignores the stored value. The setter
        /// always stores, so the stored value reappears once the flag is set to true.
        /// </summary>
        public OrientDirection Orientation
        {
            get
            {
                if (IsNastranSection && !SetOrientationFromModelForNastranShapes)
                    return OrientDirection.Right;
                return _orientation;
            }
            set => _orientation = value;
        }

        /// <summary>
        /// Relies on ShapeType declaring every Nastran type in one contiguous range from
        /// NastranRodSection to NastranHat1Section, so a new Nastran type must be placed inside
        /// that range. The result is false whenever the model-orientation flag is set.
        /// </summary>
        public bool IsNastranSection => Type >= ShapeType.NastranRodSection && Type <= ShapeType.NastranHat1Section &&
                                        !SetOrientationFromModelForNastranShapes;
        public int Id { get; set; }

        /// <summary>
        /// Up and Down swap the axes. With Width 8 and Height 12, a horizontal shape gives
        /// Ydistance 8 and Zdistance 12; any other orientation gives Ydistance 12 and Zdistance 8.
        /// </summary>
        public virtual double Ydistance => IsOrientationHorizontal() ? Width : Height;

        public virtual double Zdistance => IsOrientationHorizontal() ? Height : Width;

        public abstract double CalculateCentroidY();

        public abstract double CalculateCentroidZ();

        public bool EndA { get; protected set; }

        /// <summary>
        /// 0 for end A and 15 for end B. This is the same shift ReadPropertyValues applies to the
        /// orientation slot (50 or 65).
        /// </summary>
        protected int DimOffset => EndA ? 0 : 15;

        public virtual DaltedorShapeType DaltedorSectionType => DaltedorShapeType.None;

        /// <summary>
        /// Any subclass that does not override this throws when the property is read.
        /// </summary>
        public virtual SectionStiffenedType StiffenedType => throw new Exception("Please, define section type");

        /// <summary>
        /// EndA is set first so the InitDimensionsNames and ParseDimensions overrides can use it,
        /// for example through DimOffset. Names are initialised before parsing.
        /// </summary>
        protected FemShape(double[] vpval, bool isEndA)
        {
            EndA = isEndA;
            InitDimensionsNames();
            ParseDimensions(vpval);
            ReadSectionDimm(vpval);           
        }

        /// <summary>
        /// The order here is Area, Izz, Iyy, Izy, J, ShearAreaY, ShearAreaZ, mass, perimeter,
        /// warping, neutral axis Y, neutral axis Z. This differs from the slot order in _fields
        /// that FieldValue uses. SetAllProperties reads the same order, so the two round-trip.
        /// </summary>
        public double[] GetAllProperties()
        {
            var Array = new double[12];
            Array[0] = Area;
            Array[1] = Izz;
            Array[2] = Iyy;
            Array[3] = Izy;
            Array[4] = TorsionalConstantJ;
            Array[5] = ShearAreaY;
            Array[6] = ShearAreaZ;
            Array[7] = NonstructMassLength;
            Array[8] = Perimeter;
            Array[9] = WarpingConstant;
            Array[10] = NeutralAxisOffsetY;
            Array[11] = NeutralAxisOffsetZ;
            return Array;
        }

        /// <summary>
        /// Needs at least twelve values, in GetAllProperties order. Values past index 11 are
        /// ignored.
        /// </summary>
        public void SetAllProperties(double[] data)
        {
            if (data.Length < 12) throw new IndexOutOfRangeException("data array length must be 12");
            Area = data[0];
            Izz = data[1];
            Iyy = data[2];
            Izy = data[3];
            TorsionalConstantJ = data[4];
            ShearAreaY = data[5];
            ShearAreaZ = data[6];
            NonstructMassLength = data[7];
            Perimeter = data[8];
            WarpingConstant = data[9];
            NeutralAxisOffsetY = data[10];
            NeutralAxisOffsetZ = data[11];
        }

        protected void ReadSectionDimm(double[] vpval)
        {
            if (vpval == null)
            {
            }
        }

        /// <summary>
        /// Parses no dimensions and leaves EndA false. Any FemDimensions value must come from the
        /// subclass.
        /// </summary>
        protected FemShape(string title)
        {
            Name = title;
            InitDimensionsNames();
        }

        /// <summary>
        /// An index at or past the number of names gives an empty string instead of throwing.
        /// </summary>
        public string GetDimensionName(int index) => index < DimensionsNames.Length ? DimensionsNames[index] : "";


        /// <summary>
        /// Two shapes are equal when they have the same Type and dimension count, each dimension
        /// matches within 1e-10, and all twelve properties in GetAllProperties order match within
        /// 1e-10. Name, orientation and points are not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            var shape = obj as FemShape;
            // A null or non-FemShape argument yields a null type, which never equals Type, so the
            // method returns false.
            if (shape?.Type == Type)
            {
                if (shape.DimensionsCount != DimensionsCount) 
                    return false;
                // The equal-count check above guarantees that both dimension arrays have at least
                // this many entries.
                for (int i = 0; i < (FemDimensions?.Length ?? 0); i++)
                {
                    if (!shape.DimensionsArray[i].IsEqual(DimensionsArray[i], 1e-10))
                        return false;
                }
                
                var fieldsThis = shape.GetAllProperties();
                var fieldsOther = GetAllProperties();
                for (int i = 0; i < fieldsThis.Length; i++)
                {
                    if (!fieldsThis[i].IsEqual(fieldsOther[i], 1e-10))
                        return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Distance from the neutral axis to the extreme point of interest on the side the
        /// orientation names. With point Y values -1 and 4 and NeutralAxisOffsetY 1, Right gives
        /// |4-1| = 3 and Left gives |-1-1| = 2. Unlisted orientation values return 0.
        /// </summary>
        public double CentroidMajorTop(OrientDirection yAxisOrientaion)
        {
            switch (yAxisOrientaion)
            {
                case OrientDirection.Left:
                    return Math.Abs(GetMinY() - NeutralAxisOffsetY);
                case OrientDirection.Right:
                    return Math.Abs(GetMaxY() - NeutralAxisOffsetY);
                case OrientDirection.Down:
                    return Math.Abs(GetMinZ() - NeutralAxisOffsetZ);
                case OrientDirection.Up:
                    return Math.Abs(GetMaxZ() - NeutralAxisOffsetZ);
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Uses the other axis from CentroidMajorTop: Left and Right measure along Z, while Up and
        /// Down measure along Y.
        /// </summary>
        public double CentroidMinorTop(OrientDirection yAxisOrientaion)
        {
            switch (yAxisOrientaion)
            {
                case OrientDirection.Left:
                    return Math.Abs(GetMinZ() - NeutralAxisOffsetZ);
                case OrientDirection.Right:
                    return Math.Abs(GetMaxZ() - NeutralAxisOffsetZ);
                case OrientDirection.Down:
                    return Math.Abs(GetMinY() - NeutralAxisOffsetY);
                case OrientDirection.Up:
                    return Math.Abs(GetMaxY() - NeutralAxisOffsetY);
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Mirrors CentroidMajorTop: Right takes the minimum and Left the maximum. With Y values -1
        /// and 4 and offset 1, Right gives 2 and Left gives 3.
        /// </summary>
        public double CentroidMajorBottom(OrientDirection yAxisOrientaion)
        {
            switch (yAxisOrientaion)
            {
                case OrientDirection.Right:
                    return Math.Abs(GetMinY() - NeutralAxisOffsetY);
                case OrientDirection.Left:
                    return Math.Abs(GetMaxY() - NeutralAxisOffsetY);
                case OrientDirection.Up:
                    return Math.Abs(GetMinZ() - NeutralAxisOffsetZ);
                case OrientDirection.Down:
                    return Math.Abs(GetMaxZ() - NeutralAxisOffsetZ);
                default:
                    return 0;
            }
        }


        /// <summary>
        /// Mirrors CentroidMinorTop along the same swapped axes.
        /// </summary>
        public double CentroidMinorBottom(OrientDirection yAxisOrientaion)
        {
            switch (yAxisOrientaion)
            {
                case OrientDirection.Right:
                    return Math.Abs(GetMinZ() - NeutralAxisOffsetZ);
                case OrientDirection.Left:
                    return Math.Abs(GetMaxZ() - NeutralAxisOffsetZ);
                case OrientDirection.Up:
                    return Math.Abs(GetMinY() - NeutralAxisOffsetY);
                case OrientDirection.Down:
                    return Math.Abs(GetMaxY() - NeutralAxisOffsetY);
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Appending the first point's own value leaves the minimum unchanged. With no points, 0 is
        /// returned, and the same holds for the three siblings below.
        /// </summary>
        private double GetMinY()
        {
            if (_pointOfInterest.Length == 0)
            {
                return 0;
            }
            var throwAwayVariable = _pointOfInterest[0].Y;
            return _pointOfInterest.Select(t => t.Y).Concat(new[] { throwAwayVariable }).Min();
        }

        private double GetMaxY()
        {
            if (_pointOfInterest.Length == 0)
            {
                return 0;
            }
            var throwAwayVariable = _pointOfInterest[0].Y;
            return _pointOfInterest.Select(t => t.Y).Concat(new[] { throwAwayVariable }).Max();
        }

        private double GetMinZ()
        {
            if (_pointOfInterest.Length == 0)
            {
                return 0;
            }
            var throwAwayVariable = _pointOfInterest[0].Z;
            return _pointOfInterest.Select(t => t.Z).Concat(new[] { throwAwayVariable }).Min();
        }

        private double GetMaxZ()
        {
            if (_pointOfInterest.Length == 0)
            {
                return 0;
            }
            var throwAwayVariable = _pointOfInterest[0].Z;
            return _pointOfInterest.Select(t => t.Z).Concat(new[] { throwAwayVariable }).Max();
        }

        /// <summary>
        /// Builds a shape of the given type from zero values and then overwrites its leading
        /// dimensions with dims. The section properties stay zero. Dims beyond the shape's own
        /// dimension count are dropped, and missing dims keep whatever ParseDimensions produced
        /// from the zeros.
        /// </summary>
        public static IShape CreateWithoutProperties(ShapeType type, double[] dims, bool endA = true)
        {
            try
            {
                // Eighty zeros cover every slot that ReadPropertyValues or a subclass parser reads
                // for either end, including orientation slot 65.
                double[] vpval = new double[80];
                FemShape param;

                switch (type)
                {
                    case ShapeType.RectangularBarSection: param = new FemShapeRectangularBar(vpval, endA); break;
                    case ShapeType.RectangularTubeSection: param = new FemShapeRectangularTube(vpval, endA); break;
                    case ShapeType.TrapezoidalBarSection: param = new FemShapeTrapezoidalBar(vpval, endA); break;
                    case ShapeType.TrapezoidalTubeSection: param = new FemShapeTrapezoidalTube(vpval, endA); break;
                    case ShapeType.CircularBarSection: param = new FemShapeCircularBar(vpval, endA); break;
                    case ShapeType.CircularTubeSection: param = new FemShapeCircularTube(vpval, endA); break;
                    case ShapeType.HexBarSection: param = new FemShapeHexBar(vpval, endA); break;
                    case ShapeType.HexTubeSection: param = new FemShapeHexTube(vpval, endA); break;
                    case ShapeType.Ishape: param = new FemShapeI(vpval, endA); break;
                    case ShapeType.ChannelSection: param = new FemShapeChannel(vpval, endA); break;
                    case ShapeType.AngleSection: param = new FemShapeAngle(vpval, endA); break;
                    case ShapeType.Tshape: param = new FemShapeTsection(vpval, endA); break;
                    case ShapeType.ZSection: param = new FemShapeZ(vpval, endA); break;
                    case ShapeType.HatSection: param = new FemShapeHat(vpval, endA); break;
                    case ShapeType.NastranRodSection: param = new FemShapeNastranRod(vpval, endA); break;
                    case ShapeType.NastranTubeSection: param = new FemShapeNastranTube(vpval, endA); break;
                    case ShapeType.NastranLSection: param = new FemShapeNastranL(vpval, endA); break;
                    case ShapeType.NastranISection: param = new FemShapeNastranI(vpval, endA); break;
                    case ShapeType.NastranChanSection: param = new FemShapeNastranChan(vpval, endA); break;
                    case ShapeType.NastranTSection: param = new FemShapeNastranT(vpval, endA); break;
                    case ShapeType.NastranBoxSection: param = new FemShapeNastranBox(vpval, endA); break;
                    case ShapeType.NastranBarSection: param = new FemShapeNastranBar(vpval, endA); break;
                    case ShapeType.NastranCrossSection: param = new FemShapeNastranCross(vpval, endA); break;
                    case ShapeType.NastranHSection: param = new FemShapeNastranH(vpval, endA); break;
                    case ShapeType.NastranT1Section: param = new FemShapeNastranT1(vpval, endA); break;
                    case ShapeType.NastranI1Section: param = new FemShapeNastranI1(vpval, endA); break;
                    case ShapeType.NastranChan1Section: param = new FemShapeNastranChan1(vpval, endA); break;
                    case ShapeType.NastranZSection: param = new FemShapeNastranZ(vpval, endA); break;
                    case ShapeType.NastranChan2Section: param = new FemShapeNastranChan2(vpval, endA); break;
                    case ShapeType.NastranT2Section: param = new FemShapeNastranT2(vpval, endA); break;
                    case ShapeType.NastranBox1Section: param = new FemShapeNastranBox1(vpval, endA); break;
                    case ShapeType.NastranHexaSection: param = new FemShapeNastranHexa(vpval, endA); break;
                    case ShapeType.NastranHatSection: param = new FemShapeNastranHat(vpval, endA); break;
                    case ShapeType.NastranHat1Section: param = new FemShapeNastranHat1(vpval, endA); break;
                    case ShapeType.DaltedorBoxWithHookStiffeners:
                    case ShapeType.DaltedorBoxWith2Rails:
                    case ShapeType.DaltedorBoxWithStiffeners:
                    case ShapeType.DaltedorBoxAngleStiffeners:
                    case ShapeType.DaltedorBoxPartAngleStiffeners:
                    case ShapeType.DaltedorBoxWithStiffenersWithTowers:
                    case ShapeType.BoxRail4BottomStiffener:
                    case ShapeType.BoxRail9BottomStiffener:
                        // These types have no array constructor and go through Create(type)
                        // without a drawer. If that returns null, the dimension loop below throws,
                        // and the failure is logged like any other.
                        param = Create(type) as FemShape; break;
                    case ShapeType.SectionUnknown://not supported
                        param = new FemShapeNotRecognized(vpval, endA);
                        break;
                    default:
                        param = new FemShapeNotRecognized(vpval, endA);
                        break;
                }

                // Writes straight into the shape's own FemDimensions array. A shape whose
                // DimensionsCount is 0 receives nothing.
                for(int i = 0; i < dims.Length; i++)
                {
                    if (param.DimensionsCount > i)
                        param.FemDimensions[i] = dims[i];
                }
                
                return param; 
            }
            catch (Exception ex)
            {
                // Every failure, including null dims, is logged and turned into a null return, so
                // callers must check for null.
                Logger.Log(ex);
                return null;
            }
        }

        /// <summary>
        /// Builds a shape from a numeric code in flags[1], then loads all section properties,
        /// points and orientation from pVal for the chosen end and sets the name.
        /// </summary>
        public static IShape Create(string title, double[] pVal, int[] flags, double[] outline, bool endA)
        {
            try
            {
                FemShape param;
                // Codes 1 to 14 follow the standard shape order used in CreateWithoutProperties,
                // 15 is a general outline shape, and 16 to 35 are the Nastran shapes in ShapeType
                // order. Codes 40 and 41 throw, and any other code gives a not-recognized shape.
                switch (flags[1])
                {
                    case 1: param = new FemShapeRectangularBar(pVal, endA); break;
                    case 2: param = new FemShapeRectangularTube(pVal, endA); break;
                    case 3: param = new FemShapeTrapezoidalBar(pVal, endA); break;
                    case 4: param = new FemShapeTrapezoidalTube(pVal, endA); break;
                    case 5: param = new FemShapeCircularBar(pVal, endA); break;
                    case 6: param = new FemShapeCircularTube(pVal, endA); break;
                    case 7: param = new FemShapeHexBar(pVal, endA); break;
                    case 8: param = new FemShapeHexTube(pVal, endA); break;
                    case 9: param = new FemShapeI(pVal, endA); break;
                    case 10: param = new FemShapeChannel(pVal, endA); break;
                    case 11: param = new FemShapeAngle(pVal, endA); break;
                    case 12: param = new FemShapeTsection(pVal, endA); break;
                    case 13: param = new FemShapeZ(pVal, endA); break;
                    case 14: param = new FemShapeHat(pVal, endA); break;
                    case 15:
                        {
                            // A general shape needs its outline; without one, code 15 degrades to
                            // a not-recognized shape.
                            if (outline == null)
                            {
                               param = new FemShapeNotRecognized(pVal, endA);
                                break;
                            }
                            param = new FemShapeGeneral(title, pVal, outline, endA);
                            break;
                        }
                    case 16: param = new FemShapeNastranRod(pVal, endA); break;
                    case 17: param = new FemShapeNastranTube(pVal, endA); break;
                    case 18: param = new FemShapeNastranL(pVal, endA); break;
                    case 19: param = new FemShapeNastranI(pVal, endA); break;
                    case 20: param = new FemShapeNastranChan(pVal, endA); break;
                    case 21: param = new FemShapeNastranT(pVal, endA); break;
                    case 22: param = new FemShapeNastranBox(pVal, endA); break;
                    case 23: param = new FemShapeNastranBar(pVal, endA); break;
                    case 24: param = new FemShapeNastranCross(pVal, endA); break;
                    case 25: param = new FemShapeNastranH(pVal, endA); break;
                    case 26: param = new FemShapeNastranT1(pVal, endA); break;
                    case 27: param = new FemShapeNastranI1(pVal, endA); break;
                    case 28: param = new FemShapeNastranChan1(pVal, endA); break;
                    case 29: param = new FemShapeNastranZ(pVal, endA); break;
                    case 30: param = new FemShapeNastranChan2(pVal, endA); break;
                    case 31: param = new FemShapeNastranT2(pVal, endA); break;
                    case 32: param = new FemShapeNastranBox1(pVal, endA); break;
                    case 33: param = new FemShapeNastranHexa(pVal, endA); break;
                    case 34: param = new FemShapeNastranHat(pVal, endA); break;
                    case 35: param = new FemShapeNastranHat1(pVal, endA); break;
                    case 40: //FemWeldedSection.SHAPE_GEQ
                        // The catch below logs this, so codes 40 and 41 make the method return
                        // null.
                        throw new Exception("wrong shape type");
                    case 41: //FemWeldedSection.RAIL_GEQ
                        throw new Exception("wrong shape type");
                    default: param = new FemShapeNotRecognized(pVal, endA); break;
                }
                // The base reader gets a point count of 0 and therefore loads no contour points;
                // only an override can use the outline. Name is set afterwards and replaces any
                // name given by a constructor.
                param.ReadPropertyValues(pVal, 0, outline,endA);                
                param.Name = title;
                return param;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return null;
            }
        }

        /// <summary>
        /// Builds only the eight box or rail types, each receiving the optional drawer. Any other
        /// type throws, is logged, and yields null.
        /// </summary>
        public static IShape Create(ShapeType type, IShapeDrawer drawer = null)
        {
            try
            {
                FemShape param;
                switch (type)
                {
                    case ShapeType.DaltedorBoxWithHookStiffeners: 
                        param = new FemShapeBoxWithRectangularStiffeners(drawer);
                        break;
                    case ShapeType.DaltedorBoxWith2Rails:
                        param = new FemShapeWithRail(drawer);
                        break;
                    case ShapeType.DaltedorBoxWithStiffeners:
                        param = new FemShapeWithStiffeners(drawer);
                        break;
                    case ShapeType.DaltedorBoxWithStiffenersWithTowers:
                        param = new FemShapeWithStiffenersAndTowers(drawer);
                        break;
                    case ShapeType.DaltedorBoxAngleStiffeners:
                        param = new FemShapeAngleStiffeners(drawer);
                        break;
                    case ShapeType.DaltedorBoxPartAngleStiffeners:
                        param = new FemShapePartAngleStiffeners(drawer);
                        break;
                    case ShapeType.BoxRail4BottomStiffener:
                        param = new FemShapeWithTowers4StiffenersAtBottom(drawer);
                        break;
                    case ShapeType.BoxRail9BottomStiffener:
                        param = new FemShapeWithTowers9StiffenersAtBottom(drawer);
                        break;

                    default:
                        throw new ArgumentOutOfRangeException("type", $"{type} - unsupported type");
                }
                return param;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return null;
            }
        }


        /// <summary>
        /// Reads one end's block from the flat array. Slots 0 to 7 hold area, Izz, Iyy, Izy, J,
        /// shear Y, shear Z and mass. Slots 8 to 15 hold four Y,Z point pairs. Slots 16 to 19 hold
        /// neutral axis Y, neutral axis Z, warping and perimeter. End B uses the same layout
        /// shifted by 20.
        /// </summary>
        protected virtual void ReadPropertyValues(double[] vpval, int countPoints, double[] pointsDim, bool endA)
        {
            // Example: for end B, Area comes from vpval[20], NeutralAxisOffsetY from vpval[36] and
            // Perimeter from vpval[39].
            int offset = endA ? 0 : 20;

            Area = vpval[offset];
            Izz = vpval[1 + offset];
            Iyy = vpval[2 + offset];
            Izy = vpval[3 + offset];
            TorsionalConstantJ = vpval[4 + offset];
            ShearAreaY = vpval[5 + offset];
            ShearAreaZ = vpval[6 + offset];
            NonstructMassLength = vpval[7 + offset];
            NeutralAxisOffsetY = vpval[16 + offset];
            NeutralAxisOffsetZ = vpval[17 + offset];
            WarpingConstant = vpval[18 + offset];
            Perimeter = vpval[19 + offset];
            int offst = endA ? 0 : 15;
            // The orientation sits outside the per-end blocks, at slot 50 for end A and 65 for end
            // B. The double is truncated to int before the enum cast.
            Orientation = (OrientDirection)(int)vpval[50 + offst];

            int index2 = endA ? 8 : 28;
            // Pairs start at slot 8, or 28 for end B. Point i takes Y from index2+2i and Z from
            // index2+2i+1, so for end B, point 1 is vpval[30] and vpval[31].
            _pointOfInterest = new IFemPoint[4];
            for (int i = 0; i < 4; ++i)
            {
                _pointOfInterest[i] = new FemPoint(vpval[index2 + (2 * i)], vpval[index2 + ((2 * i) + 1)]);
            }

            // With no count, the existing contour points are kept rather than cleared.
            if (countPoints <= 0) return;
            ContourPoints = new IShapePoint[countPoints];
            for (int i = 0; i < countPoints; i++)
            {
                // Every contour point uses three values from pointsDim: Y, Z, and a point type
                // truncated to int. pointsDim must therefore hold at least 3·countPoints values.
                ContourPoints[i] = new ShapePoint(pointsDim[3 * i], pointsDim[3 * i + 1], (FemShapePointType)(int) pointsDim[3 * i + 2]);
            }
        }

        /// <summary>
        /// Copies the section properties, orientation, Nastran flag and points from another shape,
        /// but not the name or dimensions; Edit handles those.
        /// </summary>
        public virtual void CopyData(IShape shape)
        {
            Area = shape.Area;
            Izz = shape.Izz;
            Iyy = shape.Iyy;
            Izy = shape.Izy;
            TorsionalConstantJ = shape.TorsionalConstantJ;
            ShearAreaY = shape.ShearAreaY;
            ShearAreaZ = shape.ShearAreaZ;
            NonstructMassLength = shape.NonstructMassLength;
            NeutralAxisOffsetY = shape.NeutralAxisOffsetY; 
            NeutralAxisOffsetZ = shape.NeutralAxisOffsetZ; 
            WarpingConstant = shape.WarpingConstant; 
            Perimeter = shape.Perimeter;
            // Reads the source's effective orientation, so a Nastran source without the flag hands
            // over Right. The stored value is assigned before the flag is copied.
            Orientation = shape.Orientation;

            SetOrientationFromModelForNastranShapes=shape.SetOrientationFromModelForNastranShapes;
            // Builds new FemPoint copies so this shape shares no point objects with the source.
            _pointOfInterest = new FemPoint[shape.PointOfInterest.Length].Cast<IFemPoint>().ToArray();
            for (int i = 0; i < shape.PointOfInterest.Length; i++)
            {
                _pointOfInterest[i] = new FemPoint(shape.PointOfInterest[i].Y, shape.PointOfInterest[i].Z);
            }

            // If the source has no contour points, this shape keeps its current contour.
            if (shape.ContourPointCount <= 0) return;
            ContourPoints = new ShapePoint[shape.ContourPointCount].Cast<IShapePoint>().ToArray();
            for (int i = 0; i < shape.ContourPointCount; i++)
            {
                ContourPoints[i] = new ShapePoint(shape.ContourPoints[i].Y, shape.ContourPoints[i].Z, shape.ContourPoints[i].Type);
            }
        }

        /// <summary>
        /// Two stored drag coefficients, both starting at 1. Which one serves Y and which serves Z
        /// depends on Orientation.
        /// </summary>
        private double _dragCoefficient1 = 1;
        private double _dragCoefficient2 = 1;



        /// <summary>
        /// For Up or Down, Y uses the first stored value; for Left or Right, it uses the second. A
        /// value set while Up therefore reads back as DragCoefficientZ after switching to Right.
        /// For unlisted orientations, the getter returns 0 and the setter changes nothing.
        /// </summary>
        public double DragCoefficientY
        {
            get
            {
                switch (Orientation)
                {
                    case OrientDirection.Up:
                    case OrientDirection.Down:
                        return _dragCoefficient1;
                    case OrientDirection.Right:
                    case OrientDirection.Left:
                        return _dragCoefficient2;
                    default:
                        return 0;
                }
            }
            set
            {
                switch (Orientation)
                {
                    case OrientDirection.Up:
                    case OrientDirection.Down:
                        _dragCoefficient1 = value;
                        break;
                    case OrientDirection.Right:
                    case OrientDirection.Left:
                        _dragCoefficient2 = value;
                        break;
                }
            }
        }

        /// <summary>
        /// Always uses the stored value that DragCoefficientY does not use for the same
        /// orientation.
        /// </summary>
        public double DragCoefficientZ
        {
            get
            {
                switch (Orientation)
                {
                    case OrientDirection.Up:
                    case OrientDirection.Down:
                        return _dragCoefficient2;
                    case OrientDirection.Right:
                    case OrientDirection.Left:
                        return _dragCoefficient1;
                    default:
                        return 0;
                }
            }
            set
            {
                switch (Orientation)
                {
                    case OrientDirection.Up:
                    case OrientDirection.Down:
                        _dragCoefficient2 = value;
                        break;
                    case OrientDirection.Right:
                    case OrientDirection.Left:
                        _dragCoefficient1 = value;
                        break;
                }
            }
        }

        /// <summary>
        /// Starts as an empty array so ContourPointCount and CalculateGlobalDimensions never meet
        /// null.
        /// </summary>
        public IShapePoint[] ContourPoints { get; protected set; }= new IShapePoint[0];

        /// <summary>
        /// Hands out the internal array itself, so changes a caller makes to its elements alter
        /// this shape.
        /// </summary>
        public IFemPoint[] PointOfInterest { get => _pointOfInterest; set => _pointOfInterest = value; }

        public virtual double Height { get; protected set; }

        public virtual double Width { get; protected set; }

        public int ContourPointCount => ContourPoints.Length;

        /// <summary>
        /// Nastran sections without the model-orientation flag always count as vertical, matching
        /// the Right value that Orientation reports for them.
        /// </summary>
        public bool IsOrientationHorizontal()
        {
            if (IsNastranSection && !SetOrientationFromModelForNastranShapes)
                return false;
            return (Orientation == OrientDirection.Down) ||
                   (Orientation == OrientDirection.Up);
        }

        /// <summary>
        /// Symmetric about an axis when the centroid lies midway, within 1e-5. Example: Ydistance
        /// 10 with centroid Y 5 gives top 5, which is symmetric; Zdistance 10 with centroid Z 3
        /// gives top 7, which is not. One axis is enough here, so the result is true.
        /// </summary>
        public virtual bool IsSingleSymmetric()
        {
            double centroidYtop = CalculateCentroidYTop();
            double centroidY = CalculateCentroidY();
            double centroidZtop = CalculateCentroidZTop();
            double centroidZ = CalculateCentroidZ();
            return (centroidY - 0.00001 < centroidYtop && centroidYtop < centroidY + 0.00001) ||
                   (centroidZ - 0.00001 < centroidZtop && centroidZtop < centroidZ + 0.00001);
        }

        /// <summary>
        /// Needs both axes midway within 1e-5, so the example above gives false.
        /// </summary>
        public virtual bool IsDoubleSymmetric()
        {
            double centroidYtop = CalculateCentroidYTop();
            double centroidY = CalculateCentroidY();
            double centroidZtop = CalculateCentroidZTop();
            double centroidZ = CalculateCentroidZ();
            return (centroidY - 0.00001 < centroidYtop && centroidYtop < centroidY + 0.00001) &&
                   (centroidZ - 0.00001 < centroidZtop && centroidZtop < centroidZ + 0.00001);
        }

        public bool IsUserCreated { get; set; }

        public string Source { get; set; }

        public string Family { get; set; }

        /// <summary>
        /// Counts the current dimension array, and 0 when it is null.
        /// </summary>
        public int DimensionsCount => FemDimensions?.Length ?? 0;
        public virtual ShapeType Type => ShapeType.None;

        public ManufactureType ManufactureType { get; set; }

        public string Name { get; set; }

        public int FieldCount => _fields.Length;

        /// <summary>
        /// Indices at or past twelve give an empty string.
        /// </summary>
        public string FieldName(int index) => index < _fields.Length ? _fieldNames[index] : "";

        /// <summary>
        /// Exposes the internal array itself, not a copy. Writes through it change this shape, and
        /// assigning null makes DimensionsCount 0.
        /// </summary>
        public double[] DimensionsArray { get => FemDimensions; set => FemDimensions = value; }

        public double Izz
        {
            get => _fields[0];
            set => _fields[0] = value;
        }

        public double Iyy
        {
            get => _fields[1];
            set => _fields[1] = value;
        }

        public double Izy
        {
            get => _fields[2];
            set => _fields[2] = value;
        }

        public double Area
        {
            get => _fields[3];
            set => _fields[3] = value;
        }

        public double ShearAreaZ
        {
            get => _fields[4];
            set => _fields[4] = value;
        }

        public double ShearAreaY
        {
            get => _fields[5];
            set => _fields[5] = value;
        }

        public double TorsionalConstantJ
        {
            get => _fields[6];
            set => _fields[6] = value;
        }

        public double NonstructMassLength
        {
            get => _fields[7];
            set => _fields[7] = value;
        }

        public double WarpingConstant
        {
            get => _fields[8];
            set => _fields[8] = value;
        }

        public double Perimeter
        {
            get => _fields[9];
            set => _fields[9] = value;
        }

        public double NeutralAxisOffsetY
        {
            get => _fields[10];
            set => _fields[10] = value;
        }

        public double NeutralAxisOffsetZ
        {
            get => _fields[11];
            set => _fields[11] = value;
        }

        /// <summary>
        /// Indices at or past twelve give 0, using the _fields slot order, not the GetAllProperties
        /// order.
        /// </summary>
        public double FieldValue(int index) => index < _fields.Length ? _fields[index] : 0;

        public abstract List<PointPair> GetPointPairs();

        //Defines picture in "Eigenschaften"
        //This property is very rare
        public virtual Bitmap GetPicture => new Bitmap(1, 1);

        /// <summary>
        /// Defines schematic section image in the "Section gallery" window. Can be not overriden for profiles.
        /// </summary>
        public virtual Bitmap GetDescriptionPicture(int width, int height, bool showAxis, bool showPoints,
            bool showPointNumbers, Font font)
        {                  
            return new Bitmap(1, 1);
        }

        /// <summary>
        /// Draws a white image with a red border and red diagonals from corner to corner. A zero or
        /// negative size returns a 1x1 bitmap instead, and the caller owns the returned bitmap.
        /// </summary>
        protected Bitmap GetImageWithErrorMessage(int width, int height)
        {
            if (width <= 0 || height <= 0) return new Bitmap(1, 1);
            Bitmap picture = new Bitmap(width, height);
            Graphics g = Graphics.FromImage(picture);
            g.Clear(Color.White);
            Pen pen = new Pen(Color.Red, 2);
            g.DrawRectangle(pen, 1, 1, width - 1, height - 1);
            g.DrawLine(pen, 1, 1, width - 1, height - 1);
            g.DrawLine(pen, 1, height - 1, width - 1, 1);
            return picture;
        }

        /// <summary>
        /// Passes Iyy, Izz and Izy in that order; the calculator receives the same order below.
        /// </summary>
        public double GetPrincipalAngle()
        {
            return PrincipleMomentCalculator.CalculatePrincipleAngleInDegrees(Iyy, Izz, Izy);
        }

        public PrincipalMoments GetPrincipalMomentsOfInertia()
        {
            return PrincipleMomentCalculator.CalculatePrincipleMomentsOfIntertia(Iyy, Izz, Izy);
        }

        /// <summary>
        /// Distance from the centroid to the opposite face along the orientation-dependent Y
        /// extent. With Ydistance 8 and centroid Y 3, the top is 5, so the minimum fibre distance
        /// is 3 and the maximum is 5.
        /// </summary>
        public double CalculateCentroidYTop()
        {
            return Ydistance - CalculateCentroidY();
        }

        public double GetMinDistanceToFibreY()
        {
            return Math.Min(CalculateCentroidYTop(), CalculateCentroidY());
        }

        public double GetMaxDistanceToFibreY()
        {
            return Math.Max(CalculateCentroidYTop(), CalculateCentroidY());
        }
        /// <summary>
        /// Same as the Y version, using Zdistance and the Z centroid.
        /// </summary>
        public double CalculateCentroidZTop()
        {
            return Zdistance - CalculateCentroidZ();
        }

        public double GetMinDistanceToFibreZ()
        {
            return Math.Min(CalculateCentroidZTop(), CalculateCentroidZ());
        }

        public double GetMaxDistanceToFibreZ()
        {
            return Math.Max(CalculateCentroidZTop(), CalculateCentroidZ());
        }

        /// <summary>
        /// Takes the thinnest part. A shape that reports no parts returns 0.
        /// </summary>
        public virtual double GetThickness()
        {
            var thicknesses = GetThicknessesForEachPart();
            if (thicknesses.Count == 0)
                return 0;

            return thicknesses.Min();
        }

        public abstract List<double> GetThicknessesForEachPart();


        /// <summary>
        /// Sets Width and Height from the bounding box of all contour points, including those of
        /// type Off. For points (0,0), (4,-1) and (2,6), Width is 4 and Height is 7. With no
        /// contour points, both become 0.
        /// </summary>
        public void CalculateGlobalDimensions()
        {
            double minY = 0, maxY = 0, minZ = 0, maxZ = 0;

            if (ContourPoints.Length != 0)
            {
                minY = ContourPoints[0].Y; maxY = ContourPoints[0].Y;
                minZ = ContourPoints[0].Z; maxZ = ContourPoints[0].Z;
            }
            for (int i = 1; i < ContourPoints.Length; ++i)
            {
                if (minY > ContourPoints[i].Y)
                    minY = ContourPoints[i].Y;
                if (maxY < ContourPoints[i].Y)
                    maxY = ContourPoints[i].Y;
                if (minZ > ContourPoints[i].Z)
                    minZ = ContourPoints[i].Z;
                if (maxZ < ContourPoints[i].Z)
                    maxZ = ContourPoints[i].Z;
            }
            Width = maxY - minY;
            Height = maxZ - minZ;
        }

        /// <summary>
        /// Writes an int count, that many doubles, and then the Nastran orientation flag. LoadData
        /// must read the same sequence.
        /// </summary>
        public virtual bool Save(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(DimensionsCount);
            for (int i = 0; i < DimensionsCount; i++)
            {
                binaryWriter.Write(FemDimensions[i]);
            }
            binaryWriter.Write(SetOrientationFromModelForNastranShapes);

            return true;
        }

        /// <summary>
        /// Replaces FemDimensions with the values read, even when the count is 0. Section
        /// properties are not restored here.
        /// </summary>
        public virtual bool LoadData(BinaryReader binaryReader)
        {
            int count = binaryReader.ReadInt32();
            List<double> propsList = new List<double>();
            for (int i = 0; i < count; i++)
            {
                propsList.Add(binaryReader.ReadDouble());
            }
            FemDimensions = propsList.ToArray();

            // Files whose session version is below 4900 carry no flag, so the flag keeps its
            // current value for them.
            if (((ISharedData)ApplicationSession.GetInstance()).FileVersion >= 4900)
                SetOrientationFromModelForNastranShapes = binaryReader.ReadBoolean();
            return true;
        }


        /// <summary>
        /// Maps angle, rectangular bar, circular bar, circular tube and rectangular tube shapes to
        /// their Nastran counterparts using height, width, radius and thickness values. Trapezoidal
        /// and all other types, or an instance whose class does not match its Type, give null. The
        /// result carries no section properties.
        /// </summary>
        public static FemShape ConvertToNastranShape(IShape currentShape)
        {
            FemShape shape = null;
            switch (currentShape.Type)
            {
                case ShapeType.AngleSection:
                    var angle = currentShape as FemShapeAngle;
                    if (angle == null) return null;
                    shape = new FemShapeNastranL(angle.Height, angle.Width, angle.Thickness, angle.ThicknessBottom);
                    break;
                case ShapeType.RectangularBarSection:
                    var bar = currentShape as FemShapeRectangularBar;
                    if (bar == null) return null;
                    shape = new FemShapeNastranBar(bar.Height, bar.Width);
                    break;
                case ShapeType.CircularBarSection: 
                    var cbar = currentShape as FemShapeCircularBar;
                    if (cbar == null) return null;
                    shape = new FemShapeNastranRod(cbar.Radius);
                    break;
                case ShapeType.CircularTubeSection:
                    var ctube = currentShape as FemShapeCircularTube;
                    if (ctube == null) return null;
                    shape = new FemShapeNastranTube(ctube.Radius, ctube.Thickness);
                    break;
                case ShapeType.RectangularTubeSection:
                    var tube = currentShape as FemShapeRectangularTube;
                    if (tube == null) return null;
                    shape = new FemShapeNastranBox(tube.Height, tube.Width, tube.ThicknessRight, tube.ThicknessTop);
                    break;
                case ShapeType.TrapezoidalBarSection:
                    break; 
                case ShapeType.TrapezoidalTubeSection:    
                    break;
            }
            return shape;
        }


        /// <summary>
        /// Lets ICloneable callers reach the typed Clone below.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Sources that are not shapes are ignored.
        /// </summary>
        public void Edit(IEditable source)
        {
            if (source is IShape shapeToCopy)
            {
                Edit(shapeToCopy);
            }
        }

        /// <summary>
        /// Does nothing unless the types match. The source must be a FemShape with at least as many
        /// dimensions as this shape, because of the cast and indexing below. Name and CopyData run
        /// only inside this branch.
        /// </summary>
        public void Edit(IShape source)
        {
            if (source.Type == Type)
            {
                for (int i = 0; i < FemDimensions.Length; i++)
                {
                    if (DimensionsCount > i) 
                        FemDimensions[i] = ((FemShape)source).FemDimensions[i];
                }

                Name = source.Name;
                CopyData(source);
            }
        }

        public IShape Clone()
        {
            // Clones are always built for end A. Name, dimensions and properties then come from
            // this shape through Edit. A general shape is built as one, since its type alone
            // gives a not-recognized shape.
            var clone = this is FemShapeGeneral && Type == ShapeType.SectionUnknown
                ? new FemShapeGeneral(Name, new double[80], new double[0], true)
                : CreateWithoutProperties(Type, FemDimensions, true);
            ((IEditable)clone).Edit(this);
            // Points of interest are rebuilt as new objects by CopyData, and so are contour points
            // when the source has any, so the clone shares no point objects with this shape.
            return clone;
        }

        /// <summary>
        /// Groups the contour into closed loops and mirrors each point around the given centre. A
        /// point of type Off is skipped. StartOfLoop begins a new list, and EndOfLoop adds the
        /// current list to the result. A null contour gives an empty result.
        /// </summary>
        protected static List<List<PointF>> GetAllShapePoints(IShapePoint[] contourPoints, double _centerY, double _centerZ)
        {
            if (contourPoints == null)
                return new List<List<PointF>>();

            List<List<PointF>> listShapePointsF = new List<List<PointF>>();
            List<PointF> shapeFT = new List<PointF>();

            foreach (var t in contourPoints)
            {
                if (t.Type == FemShapePointType.Off)
                {
                    continue;
                }
                if (t.Type == FemShapePointType.StartOfLoop)
                    shapeFT = new List<PointF>();

                if (t.Type != FemShapePointType.Off)
                    shapeFT.Add(new PointF((float) (_centerY - t.Y), (float) (_centerZ - t.Z)));

                // Only a loop that reaches an EndOfLoop is kept. Points after the last EndOfLoop
                // are dropped, and points before the first StartOfLoop join the first loop that
                // ends.
                if (t.Type == FemShapePointType.EndOfLoop)
                    listShapePointsF.Add(shapeFT);
            }

            return listShapePointsF;
        }
    }
}
