/*
 * Builds a box cross-section whose right side is a sloped plate up to HAnglePart and then a
 * vertical plate up to the top, optionally with a rail and evenly spaced stiffeners. It also draws
 * the section through an IShapeDrawer and stores it in a binary stream. CalculateShape derives the
 * slope angle and an inner-edge offset from the dimensions, then passes them to DrawMainArea for
 * the five plates and to DrawSurface for the rail parts and stiffeners. Surface ids are
 * snapshotted before drawing so that only the new surfaces are registered for the property. Save
 * and LoadData must keep the same field order, and LoadData fills the existing Rail object in
 * place. Clone and CopyData give the target its own rail and stiffener objects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Entity.Properties;

using ModelInterface;
using ModelInterface.Shape;

namespace Entity.Shapes
{
    /// <summary>
    /// Section dimensions live in FemDimensions at indices 2 to 13, and their setters ignore zero
    /// or negative values. A dimension or count that is already positive therefore cannot be set
    /// back to zero through its property. Indices 0 and 1 are not touched by this class's
    /// properties.
    /// </summary>
    public class FemShapePartAngleStiffeners : FemShapeGeneral, IShapeAngleStiffeners, IShapeWithStiffener, IShapeBoxWithStiffeners
    {
        public override ShapeType Type => ShapeType.DaltedorBoxPartAngleStiffeners;

        public override System.Drawing.Bitmap GetPicture => Resources.FemShapePartAngleStiffeners;

        public override System.Drawing.Bitmap GetIcon => Resources.StiffenerPartAngleIcon;

        /// <summary>
        /// Korpusa augstums
        /// </summary>
        public double H { get => FemDimensions[2]; set { if(value > 0) FemDimensions[2] = value; } }

        /// <summary>
        /// Jostas skaucaurules platums apakšā
        /// </summary>
        public double WidthBottom { get => FemDimensions[3]; set { if(value > 0) FemDimensions[3] = value; } }

        /// <summary>
        /// Jostas skaucaurules platums augšā
        /// </summary>
        public double WidthTop { get => FemDimensions[4]; set { if(value > 0) FemDimensions[4] = value; } }

        /// <summary>
        /// Leņķa pēdas laukuma augstums  
        /// </summary>
        public double HAnglePart { get => FemDimensions[5]; set { if(value > 0) FemDimensions[5] = value; } }

        /// <summary>
        /// Apakšas biezums 
        /// </summary>
        public double Tbottom { get => FemDimensions[6]; set { if(value > 0) FemDimensions[6] = value; } }

        /// <summary>
        /// Augšas biezums
        /// </summary>
        public double Ttop { get => FemDimensions[7]; set { if(value > 0) FemDimensions[7] = value; } }

        /// <summary>
        /// Kreisā vertikālā elementa biezums
        /// </summary>
        public double Tleft { get => FemDimensions[8]; set { if(value > 0) FemDimensions[8] = value; } }

        /// <summary>
        /// Labā vertikālā elementa biezums
        /// </summary>
        public double Tright { get => FemDimensions[9]; set { if(value > 0) FemDimensions[9] = value; } }

        /// <summary>
        /// Horizontālo elementu skaits apakšā
        /// </summary>
        public double Nbottom { get => FemDimensions[10]; set { if(value > 0) FemDimensions[10] = value; } }

        /// <summary>
        /// Horizontālo elementu skaits augšā
        /// </summary>
        public double Ntop { get => FemDimensions[11]; set { if(value > 0) FemDimensions[11] = value; } }

        /// <summary>
        /// Vertikālo elementu daudzums pa kreisi
        /// </summary>
        public double Nleft { get => FemDimensions[12]; set { if(value > 0) FemDimensions[12] = value; } }

        /// <summary>
        /// Vertikālo elementu daudzums pa labi
        /// </summary>
        public double Nright { get => FemDimensions[13]; set { if (value > 0) FemDimensions[13] = value; } }

        /// <summary>
        /// Izmantot sliedes
        /// </summary>
        public bool UseRail { get; set; }

        /// <summary>
        /// Atgriež sekciju biezumu vērtības katrā daļā 
        /// </summary>
        public override List<double> GetThicknessesForEachPart()
        {
            // The order is top, bottom, left, right, which is not the order the dimensions are
            // stored in.
            return new List<double> { Ttop, Tbottom, Tleft, Tright };
        }

        /// <summary>
        /// Sliežu paramteri
        /// </summary>
        public RailPartAngleDimentions Rail { get; set; }

        /// <summary>
        /// Explicit interface access to the rail. Reading it returns the typed Rail.
        /// </summary>
        DimensionsAbstract IShapeAngleStiffeners.Rail 
        {
            get => Rail;
            // Because of the as cast, assigning any DimensionsAbstract that is not a
            // RailPartAngleDimentions sets Rail to null.
            set => Rail = value as RailPartAngleDimentions;
        }

        /// <summary>
        /// Vertikālais stinguma elements
        /// </summary>
        public IStiffener VerticalStiffener { get; set; }

        /// <summary>
        /// Horizontālais stinguma elements
        /// </summary>
        public IStiffener HorizontalStiffener { get; set; }

        /// <summary>
        /// Sekcija L formā
        /// </summary>
        /// <param name="drawer">Draw objekts, kas zīmē profilu</param>
        public FemShapePartAngleStiffeners(IShapeDrawer drawer) : base("")
        {
            // The drawer is kept for all later drawing, and the same instance is handed to every
            // stiffener created here or in LoadData.
            _drawer = drawer;
            // Fourteen slots, indexed to match DimensionsNames below. The array starts at all
            // zeros, which matters for Ntop.
            FemDimensions = new double[14];
            DimensionsNames = new string[] { 
                SharedResources.Properties.Resources.Wind_Height,
                SharedResources.Properties.Resources.Report_Width,
                SharedResources.Properties.Resources.Wind_Height,
                "BottomWidth", "TopWidth", "h angle part", "Tbot", "Ttop", "Tleft", "Tright", "n bot", "n top", "n left", "n right" };

            // Default geometry: the bottom is wider than the top (1.114 against 0.79), so the
            // right side leans inward from the bottom corner up to height 0.934.
            H = 2;
            WidthBottom = 1.114;
            WidthTop = 0.79;
            HAnglePart = 0.934;
            Tbottom = 0.005;
            Ttop = 0.005;
            Tleft = 0.005;
            Tright = 0.005;
            Nleft = 3;
            Nright = 1;
            // The setter ignores 0, so Ntop keeps the zero from the fresh array. With it no top
            // stiffeners are drawn.
            Ntop = 0;
            Nbottom = 1;
            
            // The rail is drawn by default.
            UseRail = true;

            // These assignments overwrite eight of the nine defaults set by the rail's own
            // constructor. RailStiffenerHeightTop stays 0, so the optional upper leg in
            // DrowRailStiffenerL is skipped.
            Rail = new RailPartAngleDimentions();
            Rail.RailWidthLeft = 0.2;
            Rail.RailHeight = 0.626;
            Rail.RailTopThickness = 0.006;
            Rail.RailWidthRight = 0.626;
            Rail.RailLegThickenss = 0.01;

            Rail.RailStiffenerThickenss = 0.01;
            Rail.RailStiffenerHeight = 0.020;
            Rail.RailStiffenerWidth = 0.080;

            // Both stiffeners start as I-shaped, each with its own instance.
            VerticalStiffener = new StiffenerI(_drawer)
            {
                H = 0.020,
                W = 0.080
            };

            HorizontalStiffener = new StiffenerI(_drawer)
            {
                H = 0.020,
                W = 0.080
            };
        }

        /// <summary>
        /// Layout after the base data: vertical stiffener type as int, then its properties;
        /// horizontal stiffener type, then its properties; UseRail; then all nine rail dimensions.
        /// No counts are written, so LoadData learns how many properties to read from the stiffener
        /// type alone.
        /// </summary>
        public override bool Save(BinaryWriter binaryWriter)
        {
            base.Save(binaryWriter);

            // The enum value is written as int so LoadData can rebuild the right stiffener class
            // through ConvertEnumToIStiffener.
            binaryWriter.Write((int)VerticalStiffener.Type);
            foreach (var item in VerticalStiffener.GetProperties) binaryWriter.Write(item);

            binaryWriter.Write((int)HorizontalStiffener.Type);
            foreach (var item in HorizontalStiffener.GetProperties) binaryWriter.Write(item);

            binaryWriter.Write(UseRail);
            // Rail dimensions are written in index order, so a new rail dimension must be appended
            // at the end to keep older files readable.
            foreach (var item in Rail.Dimensions) binaryWriter.Write(item);

            return true;
        }

        /// <summary>
        /// Reads in exactly the order Save writes. Stiffeners are recreated from their stored type.
        /// Rail is not recreated, so it must already exist and its Dimensions array decides how
        /// many values are read.
        /// </summary>
        public override bool LoadData(BinaryReader binaryReader)
        {
            base.LoadData(binaryReader);

            // An unknown type value makes ConvertEnumToIStiffener return null.
            VerticalStiffener = ConvertEnumToIStiffener((StiffenersType)binaryReader.ReadInt32());
            // The property count comes from the newly built stiffener, so it must equal the count
            // Save wrote for that type.
            for (int i = 0; i < VerticalStiffener.GetProperties.Length; i++)
            {
                VerticalStiffener.GetProperties[i] = binaryReader.ReadDouble();
            }

            HorizontalStiffener = ConvertEnumToIStiffener((StiffenersType)binaryReader.ReadInt32());
            for (int i = 0; i < HorizontalStiffener.GetProperties.Length; i++)
            {
                HorizontalStiffener.GetProperties[i] = binaryReader.ReadDouble();
            }

            // Indices 0 to 7 are always read. Index 8 (RailStiffenerHeightTop) is read only when
            // the file's update number is at least 83 and bytes remain; otherwise it is 0.
            UseRail = binaryReader.ReadBoolean();
            for (int i = 0; i < Rail.Dimensions.Length; i++)
            {
                if (i <= 7)
                {
                    Rail.Dimensions[i] = binaryReader.ReadDouble();
                }
                else
                {
                    // Older files and files ending here don't contain this value.
                    if (((ISharedData)DALTEDOR.ApplicationLevel.ApplicationSession.GetInstance()).UpdateNumberInFile < 83 || binaryReader.BaseStream.Position >= binaryReader.BaseStream.Length)
                    {
                        // Zero also means DrowRailStiffenerL skips the upper stiffener leg.
                        Rail.Dimensions[i] = 0;
                    }
                    else
                    {
                        Rail.Dimensions[i] = binaryReader.ReadDouble();
                    }
                }
            }
            
            return true;
        }

        /// <summary>
        /// The copy gets new Rail and stiffener objects from their Clone methods, so editing the
        /// copy's rail or stiffeners leaves this shape unchanged.
        /// </summary>
        public override object Clone()
        {
            var shape = (FemShapePartAngleStiffeners)base.Clone();
            shape.Rail = Rail.Clone();
            shape.HorizontalStiffener = HorizontalStiffener.Clone();
            shape.VerticalStiffener = VerticalStiffener.Clone();
            shape.UseRail = UseRail;
            return shape;
        }

        /// <summary>
        /// Maps a stored stiffener type back to a new stiffener bound to this shape's drawer. Its
        /// properties are still unfilled when it is returned.
        /// </summary>
        private IStiffener ConvertEnumToIStiffener(StiffenersType stiffener)
        {
            switch (stiffener)
            {
                case StiffenersType.ShapedLStiffener:
                    return new StiffenerL(_drawer);
                case StiffenersType.ShapedIStiffener:
                    return new StiffenerI(_drawer);
                case StiffenersType.ShapedTStiffener:
                    return new StiffenerT(_drawer);
            }
            // Any type other than the three listed yields null.
            return null;
        }

        /// <summary>
        /// Returns the four edges of a rectangle centered on the origin, built from the inherited
        /// Width and Height. Only center.Z is used; X and Y of center do not shift the points.
        /// </summary>
        public List<PointPair> GetPointPairs(Point3D center)
        {
            var Point1 = new Point3D(-Width / 2, -Height / 2, center.Z);
            var Point2 = new Point3D(Width / 2, -Height / 2, center.Z);
            var Point3 = new Point3D(Width / 2, Height / 2, center.Z);
            var Point4 = new Point3D(-Width / 2, Height / 2, center.Z);
            var pointPairs = new List<PointPair> { 
                new PointPair(Point1, Point2),
                new PointPair(Point2, Point3),
                new PointPair(Point3, Point4),
                new PointPair(Point4, Point1),
            };
            return pointPairs;
        }

        /// <summary>
        /// Kreisās puses profila zīmēšana izmantojama, veidojot zīmējumu
        /// </summary>
        private void DrawMainArea(double distance, double angle, double offsetX = 0, double offsetY = 0)
        {
            // Bottom plate over the full WidthBottom, Tbottom thick.
            var PointAngle0 = new List<double[]>()
            {
                new double[] {offsetX + 0, offsetY + 0, 0},
                new double[] {offsetX + WidthBottom, offsetY + 0, 0},
                new double[] {offsetX + WidthBottom, offsetY + Tbottom, 0},
                new double[] {offsetX + 0, offsetY + Tbottom, 0},
            };

            // Left plate, Tleft wide, spanning only from Tbottom to H - Ttop so it does not
            // overlap the bottom and top plates.
            var PointAngle1 = new List<double[]>()
            {
                new double[] {offsetX + 0+ 0, offsetY + Tbottom, 0},
                new double[] {offsetX + 0+ Tleft, offsetY + Tbottom, 0},
                new double[] {offsetX + 0+ Tleft, offsetY + H-Ttop, 0},
                new double[] {offsetX + 0 + 0, offsetY + H-Ttop, 0}
            };

            // Top plate over WidthTop, Ttop thick, hanging down from H.
            var PointAngle2 = new List<double[]>()
            {
                new double[] {offsetX + 0, offsetY + H, 0},
                new double[] {offsetX + WidthTop, offsetY + H, 0},
                new double[] {offsetX + WidthTop, offsetY + H - Ttop, 0},
                new double[] {offsetX + 0, offsetY + H - Ttop, 0},
            };

            // Sloped plate from the bottom right corner (WidthBottom, Tbottom) up to (WidthTop,
            // HAnglePart). The inner lower corner is moved left by Tright / cos(angle), the
            // horizontal width of a Tright-thick plate at this tilt, where angle is measured from
            // vertical. The inner upper corner is lowered by distance.
            var PointAngle3 = new List<double[]>()
            {
                new double[] { offsetX + WidthBottom - Tright / Math.Cos(angle), offsetY + Tbottom, 0 },
                new double[] { offsetX + WidthBottom, offsetY + Tbottom, 0 },
                new double[] { offsetX + WidthTop, offsetY + HAnglePart, 0 },
                new double[] { offsetX + WidthTop-Tright, offsetY + HAnglePart-distance, 0}
            };

            // Upper right vertical plate, Tright wide, from HAnglePart to H - Ttop. Its lower
            // inner corner matches the sloped plate's inner upper corner, so the two meet without
            // a gap.
            var PointAngle4 = new List<double[]>()
            {
                new double[] {offsetX + WidthTop, offsetY + HAnglePart, 0},
                new double[] {offsetX + WidthTop, offsetY + H-Ttop, 0},
                new double[] { offsetX + WidthTop-Tright, offsetY + H-Ttop, 0},
                new double[] {offsetX + WidthTop-Tright, offsetY + HAnglePart-distance, 0}
            };
            
            
            // Any drawing failure is logged and swallowed, so CalculateShape's catch never sees it
            // and surfaces drawn before the failure remain.
            try
            {
                _drawer.DrawSurface(PointAngle0);
                _drawer.DrawSurface(PointAngle4);
                _drawer.DrawSurface(PointAngle3);
                _drawer.DrawSurface(PointAngle2);
                _drawer.DrawSurface(PointAngle1);

            }
            catch (Exception ex)
            {
                DALTEDOR.ApplicationLevel.Logger.Log(ex);
            }

            
        }

        /// <summary>
        /// Parādīt sekcijas datus 
        /// </summary>
        /// <param name="propertyId">Sekcijas identifikators</param>
        public override bool CalculateShape(int propertyId, string description)
        {
            // Snapshot of the surface ids before drawing. Comparing against it later isolates the
            // surfaces this call adds.
            var existingPoints = _drawer.GetAllSurfaceIds();

            // Where this property's drawing is placed. Every drawn point is shifted by these two
            // values.
            var offsets = GetOffsetXy(propertyId, _drawer);
            var offsetX = offsets[0];
            var offsetY = offsets[1];

            // All points are given as x, y with z = 0, so the XY work plane is set before any
            // surface is drawn.
            _drawer.SetWorkPlaneXy();
            try
            {
                var xxp = Tright;
                // Slope angle of the sloped plate from horizontal. With the defaults, (0.934 -
                // 0.005) / (1.114 - 0.79) = 2.867, so the angle is about 1.235 rad (70.8°).
                var angle = Math.Atan((HAnglePart - Tbottom) / (WidthBottom - WidthTop));
                // Offset by which the inner top corner of the sloped plate sits below HAnglePart.
                // With the defaults it is 0.005 × (1 - 0.944) / 0.330, about 0.00085.
                var distance = xxp * (1 - Math.Sin(angle)) / Math.Cos(angle);
                // Both drawing methods get the complement of the slope angle, about 0.336 rad with
                // the defaults. Its cosine turns Tright into the horizontal width of the tilted
                // plate.
                DrawMainArea(distance, (Math.PI / 2) - angle, offsetX, offsetY);
                DrawSurface(distance, (Math.PI / 2) - angle, offsetX, offsetY);
            }
            catch(Exception ex)
            {
                // On failure nothing is registered for the property and false is returned.
                // Surfaces already drawn stay in the drawer.
                System.Diagnostics.Debug.WriteLine($"{ex}");
                return false;

            }

            var newPoints = _drawer.GetAllSurfaceIds();
            // Ids present now but absent from the snapshot, i.e. everything this call drew.
            var addedPoints = newPoints.Except(existingPoints);

            // The new surfaces are grouped under propertyId with the description as the shape's
            // label.
            _drawer.CreateNewShapeForProperty(propertyId, addedPoints.ToList(), description, true);

            _drawer.PutText(offsetX, offsetY, description);
            GetProperties(propertyId, _drawer);

            return true;
        }

        /// <summary>
        /// Sliežu un stinguma elementu zīmēšana
        /// </summary>
        /// <param name="distance">Centra attālums no jostas skaūaurules malas</param>
        /// <param name="angle">Leņķis</param>
        /// <param name="offsetX">X nobīde</param>
        /// <param name="offsetY">Y nobīde</param>
        protected void DrawSurface(double distance, double angle, double offsetX = 0, double offsetY = 0)
        {
            // Rail parts are drawn only when UseRail is set. The stiffeners below are drawn in
            // either case.
            if (UseRail)
            {
                DrowRailLeftPart(offsetX, offsetY);
                DrowRailStiffenerI(distance, angle, offsetX, offsetY);
                DrowRailStiffenerL(distance, angle, offsetX, offsetY);
            }
            
            // Nleft stiffeners evenly spaced on the left plate. The height is H / ((Nleft + 1) /
            // (i + 1)) = H × (i + 1) / (Nleft + 1); with H = 2 and Nleft = 3 they sit at 0.5, 1.0
            // and 1.5.
            for (int i = 0; i < Nleft; i++)
            {
                // Double division, so fractional ratios such as 4 / 3 are kept.
                var H0 = (Nleft + 1) / (i + 1);
                VerticalStiffener.DrawStiffener(Tleft, H / H0, OrientDirection.Right, offsetX, offsetY);
            }

            // Top stiffeners hang down from the underside of the top plate at WidthTop × (i + 1) /
            // (Ntop + 1).
            for (int i = 0; i < Ntop; i++)
            {
                var W0 = (Ntop + 1) / (i + 1);
                HorizontalStiffener.DrawStiffener(WidthTop / W0, H - Ttop, OrientDirection.Down, offsetX, offsetY);
            }

            // Bottom stiffeners point up from the bottom plate. With Nbottom = 1 the single one
            // sits at 1.114 / 2 = 0.557.
            for (int i = 0; i < Nbottom; i++)
            {
                var W0 = (Nbottom + 1) / (i + 1);
                HorizontalStiffener.DrawStiffener(WidthBottom / W0, Tbottom, OrientDirection.Up, offsetX, offsetY);
            }

            // Right stiffeners are spaced only over the vertical part, from HAnglePart to H, and
            // face left from x = WidthTop - Tright.
            for (int i = 0; i < Nright; i++)
            {
                var H0 = (Nright + 1) / (i + 1);
                // With the defaults the single right stiffener sits at x 0.785, y 0.934 + (2 -
                // 0.934) / 2 = 1.467.
                VerticalStiffener.DrawStiffener(WidthTop - Tright, HAnglePart + (H - HAnglePart) / H0, OrientDirection.Left, offsetX, offsetY);
            }
        }

        /// <summary>
        /// Iegūst punktu koordinātas uz līnijas, kas iet caur divām dotām koordinātām, pamatojoties y-pozīciju
        /// </summary>
        /// <param name="point1">1. punkta koordinātas</param>
        /// <param name="point2">2. punkta koordinātas</param>
        /// <param name="y">konkrētais y-pozīcijas punkts</param>
        /// <returns>Divelementu Datu masīvs, kas satur y-pozīcijas punkta koordinātas</returns>
        public static double[] GetPointOnLineFromPointsY(double[] point1, double[] point2, double y)
        {
            // Linear interpolation of x at the given y. For (1.114, 0.005) to (0.79, 0.934) at y =
            // 0.6, x = 0.595 / 0.929 × (-0.324) + 1.114, about 0.906. A horizontal line (equal y
            // values) gives a non-finite x.
            var x = (y - point1[1]) / (point2[1] - point1[1]) * (point2[0] - point1[0]) + point1[0];
            return new double[] { x, y };

        }

        /// <summary>
        /// Iegūst punktu koordinātas uz līnijas, kas iet caur divām dotām koordinātām, pamatojoties x-pozīciju
        /// </summary>
        /// <param name="point1">1. punkta koordinātas</param>
        /// <param name="point2">2. punkta koordinātas</param>
        /// <param name="x">konkrētais x-pozīcijas punkts</param>
        /// <returns>Trīselementu Datu masīvs, kas satur x-pozīcijas punkta koordinātas</returns>
        public static double[] GetPointOnLineFromPointsX(double[] point1, double[] point2, double x)
        {
            // Same interpolation with the axes swapped. Unlike the y version, this result also
            // carries a z of 0, so it has three elements.
            var y = (x - point1[0]) / (point2[0] - point1[0]) * (point2[1] - point1[1])  + point1[1];

            
            return new double[] { x, y, 0 };
        }


        /// <summary>
        /// Kreisās malas laudas daļas zīmēšana
        /// </summary>
        /// <param name="offsetX">X nobīde</param>
        /// <param name="offsetY">Y nobīde</param>
        private void DrowRailLeftPart(double offsetX = 0, double offsetY = 0)
        {
            //1. nogrieznu koordinātu noteikšana
            var PointLineBot = new double[] { WidthBottom, Tbottom, 0 };
            // The outer edge line of the sloped plate, from the bottom corner to (WidthTop,
            // HAnglePart). Both rail pieces are cut by this line.
            var PointLineTop = new double[] { WidthTop, HAnglePart, 0 };

            // Where the inner face of the rail leg, RailLegThickenss in from WidthBottom, crosses
            // the slope. This forms the leg's sloped lower end.
            var PointLineLeftBot = GetPointOnLineFromPointsX(PointLineBot, PointLineTop, WidthBottom - Rail.RailLegThickenss);

            //1. nogriežņa zīmēšana

            var PointRailA = new List<double[]>()
            {
                new double[]
                {
                    offsetX + WidthBottom, 
                    offsetY + Tbottom, 
                    0 
                },
                new double[]
                {
                    offsetX + WidthBottom,
                    offsetY + Rail.RailHeight - Rail.RailTopThickness + Tbottom,
                    0
                },
                new double[]
                {
                    offsetX + WidthBottom - Rail.RailLegThickenss,
                    offsetY + Rail.RailHeight - Rail.RailTopThickness + Tbottom,
                    0
                },
                new double[]
                {
                    offsetX + PointLineLeftBot[0],
                    offsetY + PointLineLeftBot[1],
                    0
                },
            };

            //2. nogrieznu koordinātu noteikšana
            var PointLineH = GetPointOnLineFromPointsY(PointLineBot, PointLineTop, Rail.RailHeight + Tbottom);

            // With the defaults the flange spans y 0.625 to 0.631 and its upper edge meets the
            // slope at x about 0.896. The flange then runs RailWidthRight (0.626) to the right
            // from there.
            var PointLineHtop = GetPointOnLineFromPointsY(PointLineBot, PointLineTop, Rail.RailHeight - Rail.RailTopThickness + Tbottom);

            var x1 = PointLineH[0];
            var x2 = PointLineHtop[0];

            var y1 = PointLineH[1];
            var y2 = PointLineHtop[1];

            // The flange's slope-side end follows the sloped line between the upper crossing (x1,
            // y1) and the lower crossing (x2, y2), while its far end is a vertical cut.
            var PointRailB = new List<double[]>()
            {
                new double[]
                {
                    offsetX + x1,
                    offsetY + y1,
                    0
                },
                new double[]
                {
                    offsetX + x1 + Rail.RailWidthRight,
                    offsetY + Rail.RailHeight + Tbottom,
                    0
                },
                new double[]
                {
                    offsetX + x1 + Rail.RailWidthRight,
                    offsetY + Rail.RailHeight - Rail.RailTopThickness + Tbottom,
                    0
                },
                new double[]
                {
                    offsetX + x2,
                    offsetY + y2,
                    0
                }
            };

            _drawer.DrawSurface(PointRailA);
            _drawer.DrawSurface(PointRailB);
        }

        /// <summary>
        /// Kreisās malas I formas stinguma zīmēšana
        /// </summary>
        /// <param name="offsetX">X nobīde</param>
        /// <param name="offsetY">Y nobīde</param>
        private void DrowRailStiffenerI(double distance, double angle, double offsetX = 0, double offsetY = 0)
        {
            // Inner edge of the sloped plate. It uses the same two corners as the inner side of
            // PointAngle3 in DrawMainArea, so this flange starts flush with the plate.
            var PointLine1Bot = new double[]
            {
                WidthBottom-Tright / Math.Cos(angle),
                Tbottom,
                0
            };

            // Upper inner corner, lowered by distance as in DrawMainArea.
            var PointLine1Top = new double[]
            {
                WidthTop-Tright,
                (HAnglePart-distance),
                0
            };

            // Inner slope crossings at the flange's upper and lower faces, at the same heights as
            // the outer rail flange.
            var PointLine1A = GetPointOnLineFromPointsY(PointLine1Bot, PointLine1Top, Rail.RailHeight + Tbottom);

            var PointLine1B = GetPointOnLineFromPointsY(PointLine1Bot, PointLine1Top, Rail.RailHeight - Rail.RailTopThickness + Tbottom);

            var x1 = PointLine1A[0];
            var x2 = PointLine1B[0];

            var y1 = PointLine1A[1];
            var y2 = PointLine1B[1];


            // Flange extending inward (to the left) from the inner slope face by RailWidthLeft.
            // Both left corners are measured from x2, the crossing at the lower face.
            var PointRail = new List<double[]>()
            {
                new double[]
                {
                    offsetX + x1,
                    offsetY + y1,
                    0
                },
                new double[]
                {
                    offsetX + x2-Rail.RailWidthLeft,
                    offsetY + Rail.RailHeight+Tbottom,
                    0
                },
                new double[] {
                    offsetX + x2-Rail.RailWidthLeft,
                    offsetY + Rail.RailHeight - Rail.RailTopThickness+Tbottom,
                    0
                },
                new double[]
                {
                    offsetX + x2,
                    offsetY + y2,
                    0
                }
            };

            _drawer.DrawSurface(PointRail);

        }

        /// <summary>
        /// Kreisās malas L formas stinguma zīmēšana
        /// </summary>
        /// <param name="offsetX">X nobīde</param>
        /// <param name="offsetY">Y nobīde</param>
        private void DrowRailStiffenerL(double distance, double angle, double offsetX = 0, double offsetY = 0)
        {
            // Same inner slope line as DrowRailStiffenerI.
            var PointLine1Bot = new double[] {
                WidthBottom-Tright / Math.Cos(angle),
                Tbottom,
                0
            };

            var PointLine1Top = new double[]
            {
                WidthTop-Tright,
                (HAnglePart-distance),
                0
            };

            // Inner slope crossing at the flange's lower face, used as a corner of the filler
            // triangle.
            var PointLine1A = GetPointOnLineFromPointsY(PointLine1Bot, PointLine1Top, HAnglePart - Rail.RailStiffenerThickenss);

            // Already includes both offsets, so the lists below use it as is, without adding them
            // again.
            var BotRightCorner = new double[]
            {
                offsetX + PointLine1Top[0],
                offsetY + HAnglePart - Rail.RailStiffenerThickenss,
            };

            // Horizontal flange of the L just under HAnglePart, RailStiffenerThickenss deep,
            // running left from x = WidthTop - Tright to WidthTop - RailStiffenerWidth. With the
            // shape defaults that is x 0.71 to 0.785, y 0.924 to 0.934.
            var PointRailA = new List<double[]>()
            {
                new double[] { offsetX+PointLine1Top[0], offsetY + HAnglePart, 0},
                new double[] { offsetX+WidthTop-Rail.RailStiffenerWidth, offsetY + HAnglePart, 0 },
                new double[] {
                    offsetX+WidthTop-Rail.RailStiffenerWidth,
                    offsetY + HAnglePart - Rail.RailStiffenerThickenss,
                    0
                },
                new double[] {
                    BotRightCorner[0],
                    BotRightCorner[1],
                    0
                }
            };

            // Downward leg at the flange's left end, RailStiffenerThickenss wide, reaching down to
            // HAnglePart - RailStiffenerHeight (0.914 with the shape defaults).
            var PointLineHtop = new List<double[]>()
            {
                new double[]
                {
                    offsetX + WidthTop - Rail.RailStiffenerWidth,
                    offsetY + HAnglePart - Rail.RailStiffenerThickenss,
                    0
                },
                new double[]
                {
                    offsetX + WidthTop-Rail.RailStiffenerWidth+Rail.RailStiffenerThickenss,
                    offsetY + HAnglePart - Rail.RailStiffenerThickenss,
                    0
                },
                new double[]
                {
                    offsetX + WidthTop-Rail.RailStiffenerWidth+Rail.RailStiffenerThickenss,
                    offsetY + HAnglePart - Rail.RailStiffenerHeight,
                    0
                },
                new double[]
                {
                    offsetX + WidthTop - Rail.RailStiffenerWidth,
                    offsetY + HAnglePart - Rail.RailStiffenerHeight,
                    0
                }
            };

            // Small triangle that fills the sliver between the flange's right end and the inner
            // slope face just below the vertical plate.
            var PointLineSmall1Top = new List<double[]>()
            {
                new double[]
                {
                    offsetX + PointLine1Top[0],
                    offsetY + PointLine1Top[1],
                    0
                },
                new double[]
                {
                    offsetX + PointLine1A[0],
                    offsetY + PointLine1A[1],
                    0
                },
                new double[]
                {
                    BotRightCorner[0],
                    BotRightCorner[1],
                    0
                }
            };

            _drawer.DrawSurface(PointRailA);
            _drawer.DrawSurface(PointLineHtop);
            _drawer.DrawSurface(PointLineSmall1Top);

            // The upward leg above HAnglePart is drawn only for a nonzero RailStiffenerHeightTop.
            if (!Rail.RailStiffenerHeightTop.IsZero())
            {
                var PointLineSmall = new List<double[]>()
                {
                    new double[]
                    {
                        offsetX + WidthTop - Rail.RailStiffenerWidth,
                        offsetY + HAnglePart,
                        0
                    },
                    new double[]
                    {
                        offsetX + WidthTop - Rail.RailStiffenerWidth + Rail.RailStiffenerThickenss,
                        offsetY + HAnglePart,
                        0
                    },
                    new double[]
                    {
                        offsetX + WidthTop - Rail.RailStiffenerWidth + Rail.RailStiffenerThickenss,
                        offsetY + HAnglePart + Rail.RailStiffenerHeightTop,
                        0
                    },
                    new double[]
                    {
                        offsetX + WidthTop-Rail.RailStiffenerWidth,
                        offsetY + HAnglePart+Rail.RailStiffenerHeightTop,
                        0
                    },
                };

                _drawer.DrawSurface(PointLineSmall);
            }
        }

        /// <summary>
        /// Rotē punkta atrašanās vietu
        /// </summary>
        private void RotatePoint(
            double X0,
            double Y0,
            double X1,
            double Y1,
            ref double resX1,
            ref double resY1,
            double Theta)
        {
            // Standard counterclockwise rotation of (X1, Y1) about (X0, Y0) by Theta radians,
            // returned through the ref arguments. Rotating (1, 0) about the origin by π/2 gives
            // about (0, 1).
            resX1 = Math.Cos(Theta) * (X1 - X0) -
                    Math.Sin(Theta) * (Y1 - Y0) + X0;
            resY1 = Math.Sin(Theta) * (X1 - X0) +
                   (Math.Cos(Theta) * (Y1 - Y0)) + Y0;
        }

        /// <summary>
        /// Base data is always copied. Rail, UseRail and the stiffeners are copied only when the
        /// source has this same type, otherwise this shape keeps its own.
        /// </summary>
        public override void CopyData(IShape shape)
        {
            base.CopyData(shape);
            if(shape is FemShapePartAngleStiffeners partAngleStiffeners)
            {
                Rail = partAngleStiffeners.Rail.Clone();
                UseRail = partAngleStiffeners.UseRail;
                HorizontalStiffener = partAngleStiffeners.HorizontalStiffener.Clone();
                VerticalStiffener = partAngleStiffeners.VerticalStiffener.Clone();
            }
        }
    }

    /// <summary>
    /// Nine rail dimensions stored in Dimensions. The index order is also the order Save writes and
    /// LoadData reads, and index 8 is the value LoadData treats as optional.
    /// </summary>
    public class RailPartAngleDimentions : DimensionsAbstract
    {
        public double RailWidthLeft { get => Dimensions[0]; set => Dimensions[0] = value; }
        public double RailHeight { get => Dimensions[1]; set => Dimensions[1] = value; }
        public double RailTopThickness { get => Dimensions[2]; set => Dimensions[2] = value; }
        public double RailWidthRight { get => Dimensions[3]; set => Dimensions[3] = value; }
        public double RailLegThickenss { get => Dimensions[4]; set => Dimensions[4] = value; }
        
        public double RailStiffenerWidth { get => Dimensions[5]; set => Dimensions[5] = value; }
        public double RailStiffenerHeight { get => Dimensions[6]; set => Dimensions[6] = value; }
        public double RailStiffenerThickenss { get => Dimensions[7]; set => Dimensions[7] = value; }
        public double RailStiffenerHeightTop { get => Dimensions[8]; set => Dimensions[8] = value; }
        public override string[] DimensionsNames { get; protected set; }

        public RailPartAngleDimentions()
        {
            // Nine slots, named in DimensionsNames in the same order.
            Dimensions = new double[9];
            DimensionsNames = new string[]
            {
                "RailWidthLeft",
                "RailHeight",
                "RailTopThickness",
                "RailWidthRight",
                "RailLegThickenss",
                "RailStiffenerWidth",
                "RailStiffenerHeight",
                "StiffenerThickenss",
                "RailStiffenerHeightTop"
            };

            // Defaults for a standalone rail. FemShapePartAngleStiffeners overwrites all of them
            // except RailStiffenerHeightTop.
            RailWidthLeft = 0.266;
            RailHeight = 0.595;
            RailTopThickness = 0.01702;
            RailWidthRight = 0.1;
            RailLegThickenss = 0.0132;
            RailStiffenerHeight = 0.080;
            RailStiffenerWidth = 0.080;
            RailStiffenerThickenss = 0.020;
            RailStiffenerHeightTop = 0.00;
        }

        /// <summary>
        /// Builds a new instance and copies all nine values onto it, so the clone and the source do
        /// not share a Dimensions array.
        /// </summary>
        public RailPartAngleDimentions Clone()
        {
            var dimension = new RailPartAngleDimentions
            {
                RailWidthLeft = RailWidthLeft,
                RailHeight = RailHeight,
                RailTopThickness = RailTopThickness,
                RailWidthRight = RailWidthRight,
                RailLegThickenss = RailLegThickenss,

                RailStiffenerHeight = RailStiffenerHeight,
                RailStiffenerWidth = RailStiffenerWidth,
                RailStiffenerThickenss = RailStiffenerThickenss,
                RailStiffenerHeightTop = RailStiffenerHeightTop
            };
            return dimension;
        }
    }

}
