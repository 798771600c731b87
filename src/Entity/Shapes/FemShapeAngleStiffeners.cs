/*
 * Builds and draws a closed stiffened section: a bottom plate, a vertical left wall, a top plate
 * and an inclined right wall that joins the bottom plate at WidthBottom to the top plate at
 * WidthTop, with an optional rail on the inclined side. Plate sizes and stiffener counts live in
 * the FemDimensions array behind setters that ignore non-positive values. The rail and the two
 * stiffener objects are held separately; Save writes them after the base data and LoadData reads
 * them back in the same order. CalculateShape drives the drawing: DrawMainArea lays the four
 * walls, DrawSurface adds the rail plates and the evenly spaced stiffeners, and every surface id
 * that appears during those calls is bound to the given property. RailDimentions keeps the five
 * rail sizes in its own Dimensions array.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Common;
using ModelInterface.Shape;
using DALTEDOR.ApplicationLevel;
using Entity.Properties;
using static System.Math;

namespace Entity.Shapes
{
    public class FemShapeAngleStiffeners : FemShapeGeneral, IShapeAngleStiffeners, IShapeWithStiffener, IShapeBoxWithStiffeners
    {
        public override ShapeType Type => ShapeType.DaltedorBoxAngleStiffeners;

        public override Bitmap GetPicture => Resources.StiffenerAngle;

        public override Bitmap GetIcon => Resources.StiffenerAngleIcon;

        /// <summary>
        /// Get and set height
        /// </summary>
        public double H
        {
            get => FemDimensions[2];
            set
            {
                // Non-positive values are ignored and the previous height is kept. The same rule
                // holds for every dimension and count setter below, so assigning 0 does not clear
                // a value.
                if (value > 0)
                {
                    FemDimensions[2] = value;
                }
            }
        }

        /// <summary>
        /// Get and set width
        /// </summary>
        public double WidthBottom
        {
            get => FemDimensions[3];
            set
            {
                if (value > 0)
                {
                    FemDimensions[3] = value;
                }
            }
        }


        /// <summary>
        /// Get and set width
        /// </summary>
        public double WidthTop
        {
            get => FemDimensions[4];
            set
            {
                if (value > 0)
                {
                    FemDimensions[4] = value;
                }
            }
        }


        public double Tbottom
        {
            get => FemDimensions[6];
            set
            {
                if (value > 0)
                {
                    FemDimensions[6] = value;
                }
            }
        }

        public double Ttop
        {
            get => FemDimensions[7];
            set
            {
                if (value > 0)
                {
                    FemDimensions[7] = value;
                }
            }
        }

        public double Tleft
        {
            get => FemDimensions[8];
            set
            {
                if (value > 0)
                {
                    FemDimensions[8] = value;
                }
            }
        }


        public double Tright
        {
            get => FemDimensions[9];
            set
            {
                if (value > 0)
                {
                    FemDimensions[9] = value;
                }
            }
        }

        /// <summary>
        /// Stiffener counts are stored as doubles in the same array. DrawSurface loops while i &lt;
        /// count, so a count of 2 draws two stiffeners on that wall.
        /// </summary>
        public double Nbottom
        {
            get => FemDimensions[10];
            set
            {
                if (value > 0)
                {
                    FemDimensions[10] = value;
                }
            }
        }


        public double Ntop
        {
            get => FemDimensions[11];
            set
            {
                if (value > 0)
                {
                    FemDimensions[11] = value;
                }
            }
        }


        public double Nleft
        {
            get => FemDimensions[12];
            set
            {
                if (value > 0)
                {
                    FemDimensions[12] = value;
                }
            }
        }


        public double Nright
        {
            get => FemDimensions[13];
            set
            {
                if (value > 0)
                {
                    FemDimensions[13] = value;
                }
            }
        }


        /// <summary>
        /// When false, DrawSurface skips the three rail plates. Save and LoadData still write and
        /// read the flag and the rail sizes either way.
        /// </summary>
        public bool UseRail { get; set; }
        /// <summary>
        /// Возвращает лист из толщин всех сегментов. ОБЯЗАТЕЛЬНО этой порядок - Top, Bottom, Left, Right.
        /// </summary>
        /// <returns></returns>
        public override List<double> GetThicknessesForEachPart()
        {
            return new List<double>() { Ttop, Tbottom, Tleft, Tright };
        }

        public RailDimentions Rail { get; set; }

        public IStiffener VerticalStiffener { get; set; }

        public IStiffener HorizontalStiffener { get; set; }

        /// <summary>
        /// Through the interface any DimensionsAbstract may be assigned, but the as cast stores
        /// null for anything that is not a RailDimentions.
        /// </summary>
        DimensionsAbstract IShapeAngleStiffeners.Rail
        {
            get => Rail;
            set => Rail = value as RailDimentions;
        }

        /// <summary>
        /// All 14 slots are allocated before any property setter runs, because the setters index
        /// into FemDimensions. Slots 0, 1 and 5 are named but left at zero by this constructor.
        /// </summary>
        public FemShapeAngleStiffeners(IShapeDrawer drawer) : base("")
        {
            _drawer = drawer;
            FemDimensions = new double[14];
            DimensionsNames = new[]
            {
                SharedResources.Properties.Resources.Wind_Height, SharedResources.Properties.Resources.Report_Width, SharedResources.Properties.Resources.Wind_Height,
                "BottomWidth", "TopWidth", "С", "Tbot", "Ttop", "Tleft", "Tright", "n bot", "n top", "n left",
                "n right"
            };
            H = 1.79;
            WidthBottom = 1.166;
            WidthTop = 0.85;
            Tbottom = 8e-3;
            Ttop = 8e-3;
            Tleft = 8e-3;
            Tright = 8e-3;
            Nleft = 2;
            Nright = 2;
            Ntop = 1;
            Nbottom = 1;
            UseRail = true;
            // These are the same rail values the RailDimentions constructor already sets; the
            // initializer assigns them again.
            Rail = new RailDimentions
            {
                RailWidth = 0.266,
                RailHeight = 0.595,
                RailTopThickness = 0.01702,
                LegHeight = 0.1,
                RailLegThickenss = 0.0132
            };
            // The two stiffeners start as separate StiffenerI objects, so changing the size of one
            // does not change the other.
            VerticalStiffener = new StiffenerI(_drawer) { H = 0.02, W = 0.08 };
            HorizontalStiffener = new StiffenerI(_drawer) { H = 0.02, W = 0.08 };
        }

        /// <summary>
        /// After the base data, the layout is: the vertical stiffener's type as an int and then its
        /// property doubles; the horizontal stiffener the same way; the UseRail bool; and finally
        /// the rail's doubles. LoadData must read in exactly this order. The number of doubles
        /// written per stiffener is the length of its GetProperties.
        /// </summary>
        public override bool Save(BinaryWriter binaryWriter)
        {
            base.Save(binaryWriter);
            binaryWriter.Write((int)VerticalStiffener.Type);
            foreach (var stiffenerFlatBarProperty in VerticalStiffener.GetProperties)
            {
                binaryWriter.Write(stiffenerFlatBarProperty);
            }

            binaryWriter.Write((int)HorizontalStiffener.Type);
            foreach (var stiffenerFlatBarProperty in HorizontalStiffener.GetProperties)
            {
                binaryWriter.Write(stiffenerFlatBarProperty);
            }

            binaryWriter.Write(UseRail);
            foreach (var railProperty in Rail.Dimensions)
            {
                binaryWriter.Write(railProperty);
            }
            return true;
        }



        /// <summary>
        /// Mirrors Save. Each stiffener is recreated from its stored type code, then read into
        /// GetProperties by index, so the count read comes from the new object of that type and
        /// must match what Save wrote for it. The rail values go into the existing Rail's
        /// Dimensions array.
        /// </summary>
        public override bool LoadData(BinaryReader binaryReader)
        {
            base.LoadData(binaryReader);
            VerticalStiffener = ConvertEnumToIStiffener((StiffenersType)binaryReader.ReadInt32());

            for (var i = 0; i < VerticalStiffener.GetProperties.Length; i++)
            {
                VerticalStiffener.GetProperties[i] = binaryReader.ReadDouble();
            }

            HorizontalStiffener = ConvertEnumToIStiffener((StiffenersType)binaryReader.ReadInt32());
            for (var i = 0; i < HorizontalStiffener.GetProperties.Length; i++)
            {
                HorizontalStiffener.GetProperties[i] = binaryReader.ReadDouble();
            }
            UseRail = binaryReader.ReadBoolean();
            for (var i = 0; i < Rail.Dimensions.Length; i++)
            {
                Rail.Dimensions[i] = binaryReader.ReadDouble();
            }
            return true;
        }

        /// <summary>
        /// The copy gets its own rail from RailDimentions.Clone, which builds a new object with a
        /// fresh array, so edits to the copy's rail do not reach this shape. It also gets
        /// stiffeners from their own Clone methods.
        /// </summary>
        public override object Clone()
        {
            var clone = (FemShapeAngleStiffeners)base.Clone();
            clone.Rail = (RailDimentions)Rail.Clone();
            clone.HorizontalStiffener = (IStiffener)HorizontalStiffener.Clone();
            clone.VerticalStiffener = (IStiffener)VerticalStiffener.Clone();
            clone.UseRail = UseRail;
            return clone;
        }
        private IStiffener ConvertEnumToIStiffener(StiffenersType stiffener)
        {
            return stiffener switch
            {
                StiffenersType.ShapedLStiffener => new StiffenerL(_drawer),
                StiffenersType.ShapedIStiffener => new StiffenerI(_drawer),
                StiffenersType.ShapedTStiffener => new StiffenerT(_drawer),
                _ => null
            };
        }

        /// <summary>
        /// Returns the four edges of a Width × Height rectangle centred on the origin at the Z of
        /// center. The edges form the closed loop p1→p2→p3→p4→p1, starting at the (-,-) corner. The
        /// base Width and Height are used, not WidthBottom, WidthTop or H.
        /// </summary>
        public List<PointPair> GetPointPairs(Point3D center)
        {
            var p1 = new Point3D(-Width / 2, -Height / 2, center.Z);
            var p2 = new Point3D(Width / 2, -Height / 2, center.Z);
            var p3 = new Point3D(Width / 2, Height / 2, center.Z);
            var p4 = new Point3D(-Width / 2, Height / 2, center.Z);
            List<PointPair> result = new List<PointPair>() { new PointPair(p1, p2), new PointPair(p2, p3), new PointPair(p3, p4), new PointPair(p4, p1) };
            return result;
        }
        /// <summary>
        /// Метод для отрисовки основных стенок сечения. Принимает смещение по Х и Y
        /// </summary>
        /// <param name="offsetX">Смещение по Х</param>
        /// <param name="offsetY">Смещение по У</param>
        private void DrawMainArea(double offsetX = 0, double offsetY = 0)
        {
            // Bottom plate, spanning the full WidthBottom by Tbottom from the origin corner. All
            // four contours lie in z = 0 and are shifted by the two offsets.
            var surfaceCont1 = new List<double[]>
            {
                new[] { offsetX + 0.0, offsetY + 0.0, 0 },
                new[] { offsetX + WidthBottom, offsetY + 0.0, 0 },
                new[] { offsetX + WidthBottom, offsetY + Tbottom, 0 },
                new[] { offsetX + 0.0, offsetY + Tbottom, 0 }
            };

            // The left wall runs only from Tbottom up to H - Ttop, so it fills the gap between the
            // plates without overlapping them.
            var surfaceCont2 = new List<double[]>
            {
                new[] { offsetX + 0.0, offsetY + Tbottom, 0 },
                new[] { offsetX + Tleft, offsetY + Tbottom, 0 },
                new[] { offsetX + Tleft, offsetY + H - Ttop, 0 },
                new[] { offsetX + 0.0, offsetY + H - Ttop, 0 }
            };

            // The top plate spans WidthTop from the left edge and fills the band from H - Ttop to
            // H.
            var surfaceCont3 = new List<double[]>
            {
                new[] { offsetX + 0.0, offsetY + H, 0 },
                new[] { offsetX + WidthTop, offsetY + H, 0 },
                new[] { offsetX + WidthTop, offsetY + H - Ttop, 0 },
                new[] { offsetX + 0.0, offsetY + H - Ttop, 0 },
            };

            // This is the angle from vertical of a line rising H over WidthBottom - WidthTop.
            // Dividing Tright by its cosine gives the wall's horizontal width. With the defaults,
            // atan(1.79 / 0.316) ≈ 1.396 rad, so theta ≈ 0.175 rad, cos ≈ 0.985, and 0.008 becomes
            // ≈ 0.00812. With equal widths, H/0 is +∞, Atan gives π/2, and theta is 0 (a vertical
            // wall).
            var theta = PI / 2 - Atan(H / (WidthBottom - WidthTop));
            var cosOfTheta = Cos(theta);
            // The outer edge runs from (WidthBottom, Tbottom) to (WidthTop, H - Ttop); the inner
            // edge is the same line moved left by the horizontal thickness.
            var surfaceCont4 = new List<double[]>  //Наклонная поверхность
            {
                new[] { offsetX + WidthBottom - Tright/cosOfTheta, offsetY + Tbottom, 0 },
                new[] { offsetX +WidthBottom, offsetY +  Tbottom, 0 },
                new[] { offsetX + WidthTop, offsetY + H - Ttop, 0 },
                new[] { offsetX + WidthTop - Tright/cosOfTheta, offsetY + H - Ttop, 0 },
            };

            // Failures here are logged and not rethrown. CalculateShape's catch therefore does not
            // see errors from these four surfaces, and it goes on to register whatever was
            // created.
            try
            {
                _drawer.DrawSurface(surfaceCont1);
                _drawer.DrawSurface(surfaceCont4);
                _drawer.DrawSurface(surfaceCont3);
                _drawer.DrawSurface(surfaceCont2);

            }
            catch (Exception exception)
            {
                Logger.Log(exception);
            }
        }
        /// <inheritdoc />
        public override bool CalculateShape(int propertyId, string description)
        {
            // Snapshot of the existing surface ids. The set difference taken after drawing leaves
            // only the surfaces this call created, and those are attached to propertyId.
            var volumesBefore = _drawer.GetAllSurfaceIds();

            // GetOffsetXy returns the X and Y shift that is added to every contour point drawn
            // below.
            var offsetXy = GetOffsetXy(propertyId, _drawer);
            var offsetX = offsetXy[0];
            var offsetY = offsetXy[1];
            _drawer.SetWorkPlaneXy();

            try
            {
                DrawMainArea(offsetX, offsetY);
                DrawSurface(offsetX, offsetY);

            }
            catch (Exception)
            {
                // An exception from the rail or stiffener drawing returns false before the
                // new-surface list is built, so no shape is created for propertyId.
                return false;
            }

            var volumeAfter = _drawer.GetAllSurfaceIds();
            var newVolume = volumeAfter.Except(volumesBefore);

            _drawer.CreateNewShapeForProperty(propertyId, newVolume.ToList(), description, true);

            GetProperties(propertyId, _drawer);
            return true;
        }
        protected void DrawSurface(double offsetX = 0, double offsetY = 0)
        {
            // Length and slope of the inclined wall between the plates: the run is WidthBottom -
            // WidthTop and the rise is H - Ttop - Tbottom. With the defaults, the run is 0.316,
            // the rise 1.774, the length ≈ 1.802, cos ≈ 0.9845 and theta ≈ 0.176 rad from
            // vertical. This theta places the rail and the right-wall stiffeners.
            double lenghtOfInclinedSurface = Sqrt(Pow(WidthBottom - WidthTop, 2) + Pow(H - Ttop - Tbottom, 2));  //Lenght in m
            double cosOfTheta = (H - Ttop - Tbottom) / lenghtOfInclinedSurface;
            double theta = Acos(cosOfTheta);

            double railWidth = Rail.RailWidth;
            double railHeight = Rail.RailHeight;
            double railTopThickness = Rail.RailTopThickness;
            double legHeight = Rail.LegHeight;
            double railLegThickenss = Rail.RailLegThickenss;

            if (UseRail)
            {
                // The rail top plate's left edge follows the wall line through (WidthBottom,
                // Tbottom), which moves left by tan(theta) per unit of height.
                DrowMainAreaBottom(railHeight, theta, railTopThickness, railWidth, offsetX, offsetY);

                // Vertical gap between the straight leg's foot at railHeight - legHeight and the
                // top of the bottom plate: 0.595 - 0.008 - 0.1 = 0.487 with the defaults.
                var weldingDistance = railHeight - Tbottom - legHeight;

                // Horizontal distance from x = WidthBottom to the straight leg's right face. The
                // rail's left edge lies (railHeight - Tbottom)·tan(theta) left of WidthBottom, and
                // the leg face is railWidth/2 + railLegThickenss/2 right of that edge. With the
                // defaults: -0.1046 + 0.133 + 0.0066 ≈ 0.0350.
                var targetWallThickness = -(railHeight - Tbottom) * Tan(theta) + railWidth / 2 + railLegThickenss / 2;

                // Angle of the inclined leg above the horizontal: atan(0.487 / 0.0350) ≈ 1.499 rad
                // with the defaults.
                var theta2 = Atan(weldingDistance / targetWallThickness);

                // Vertical offset applied to the straight leg's lower left corner and to the
                // inclined leg's upper inner corner. (1 - sin)/cos equals tan(π/4 - theta2/2);
                // with the defaults, 0.0132 × 0.0359 ≈ 0.00047. When the cosine counts as zero at
                // 1e-10 (a vertical leg), the offset is 0 instead of a division by zero.
                var distanceToFixInclinedLegThickness = Cos(theta2).IsZero(1e-10) ? 0 : railLegThickenss * (1 - Sin(theta2)) / Cos(theta2);

                DrowStraigtLeg(railHeight, theta, railWidth, railLegThickenss, railTopThickness, legHeight,
                    distanceToFixInclinedLegThickness, offsetX, offsetY);

                DrowInclinedLeg(railHeight, theta, railWidth, railLegThickenss, legHeight,
                    distanceToFixInclinedLegThickness, offsetX, offsetY);
            }



            #region Stiffeners

            // Left-wall stiffeners sit at heights H·(i+1)/(Nleft+1), because iNew is a double. For
            // Nleft = 2, iNew is 3 and then 1.5, giving H/3 ≈ 0.597 and 2H/3 ≈ 1.193. They sit on
            // the left wall's inner face at x = Tleft.
            for (var i = 0; i < Nleft; i++)
            {
                var iNew = (Nleft + 1) / (i + 1);
                VerticalStiffener.DrawStiffener(Tleft, H / iNew, OrientDirection.Right, offsetX, offsetY);
            }

            // Top and bottom stiffeners are spaced the same way along WidthTop and WidthBottom.
            // They hang from the top plate's underside and stand on the bottom plate; with one
            // each, they land at mid-width, 0.425 and 0.583.
            for (var i = 0; i < Ntop; i++)
            {
                var iNew = (Ntop + 1) / (i + 1);
                HorizontalStiffener.DrawStiffener(WidthTop / iNew, H - Ttop, OrientDirection.Down, offsetX, offsetY);
            }

            for (var i = 0; i < Nbottom; i++)
            {
                var iNew = (Nbottom + 1) / (i + 1);
                HorizontalStiffener.DrawStiffener(WidthBottom / iNew, Tbottom, OrientDirection.Up, offsetX, offsetY);
            }

            // For the right wall, a point directly above the inclined wall's inner foot, at y =
            // lenghtOfInclinedSurface·(i+1)/(Nright+1), is passed with theta to RotatePoint. The
            // stiffener is drawn at the result with the same theta, facing left. With the
            // defaults, the foot x ≈ 1.1579 and the y values are ≈ 0.601 and 1.201.
            for (var i = 0; i < Nright; i++)
            {
                var iNew = (Nright + 1) / (i + 1);
                RotatePoint(WidthBottom - Tright / Cos(theta), Tbottom, WidthBottom - Tright / Cos(theta), lenghtOfInclinedSurface / iNew,
                    out var nX, out var nY, theta);
                VerticalStiffener.DrawStiffener(nX, nY, theta, OrientDirection.Left, offsetX, offsetY);

            }
            #endregion
        }
        /// <summary>
        /// Draws the rail top plate as a quadrilateral between y = railHeight - railTopThickness
        /// and y = railHeight. Its left edge runs along the inclined wall line: each corner's x is
        /// WidthBottom minus that corner's height above Tbottom times tan(theta). Its right edge is
        /// vertical, railWidth further right. With the defaults, the top-left x ≈ 1.0614 and the
        /// right edge ≈ 1.3274.
        /// </summary>
        private void DrowMainAreaBottom(double railHeight, double theta, double railTopThickness,
            double railWidth, double offsetX = 0, double offsetY = 0)
        {
            var surfaceContBottomArea = new List<double[]>
            {
                new[]
                {
                    offsetX + (WidthBottom - (railHeight - Tbottom) * Tan(theta)), offsetY + railHeight, 0
                },
                new[]
                {
                    offsetX + (WidthBottom - (railHeight - Tbottom - railTopThickness) * Tan(theta)), offsetY + (railHeight - railTopThickness), 0
                },
                new[]
                {
                    offsetX + (WidthBottom - (railHeight - Tbottom) * Tan(theta) + railWidth), offsetY + (railHeight - railTopThickness), 0
                },
                new[]
                {
                    offsetX + (WidthBottom - (railHeight - Tbottom) * Tan(theta) + railWidth), offsetY + railHeight, 0
                }
            };
            _drawer.DrawSurface(surfaceContBottomArea);
        }

        /// <summary>
        /// Vertical leg of thickness railLegThickenss, centred at railWidth/2 under the rail plate.
        /// It runs from the plate's underside down to railHeight - legHeight. Its lower left corner
        /// is raised by distanceToFixInclinedLegThickness, so its bottom edge is slanted.
        /// </summary>
        private void DrowStraigtLeg(double railHeight, double theta, double railWidth, double railLegThickenss,
            double railTopThickness, double legHeight, double distanceToFixInclinedLegThickness, double offsetX = 0,
            double offsetY = 0)
        {
            var surfaceContStraightLeg = new List<double[]>
            {
                new[]
                {
                    offsetX+(WidthBottom - (railHeight - Tbottom) * Tan(theta) + railWidth / 2 - railLegThickenss / 2), offsetY+railHeight - railTopThickness,
                    0
                },
                new[]
                {
                    offsetX+(WidthBottom - (railHeight - Tbottom) * Tan(theta) + railWidth / 2 + railLegThickenss / 2), offsetY+railHeight - railTopThickness,
                    0
                },
                new[]
                {
                    offsetX+(WidthBottom - (railHeight - Tbottom) * Tan(theta) + railWidth / 2 + railLegThickenss / 2), offsetY+railHeight - legHeight,
                    0
                },
                new[]
                {
                    offsetX+(WidthBottom - (railHeight - Tbottom) * Tan(theta) + railWidth / 2 - railLegThickenss / 2), offsetY+railHeight - legHeight+distanceToFixInclinedLegThickness,
                    0
                },
            };
            _drawer.DrawSurface(surfaceContStraightLeg);
        }

        private void DrowInclinedLeg(double railHeight, double theta, double railWidth, double railLegThickenss,
            double legHeight, double distanceToFixInclinedLegThickness, double offsetX = 0, double offsetY = 0)
        {
            // The inner edge of the inclined leg runs from the straight leg's raised corner toward
            // a point railLegThickenss left of WidthBottom and distanceToFixInclinedLegThickness
            // above Tbottom. These points and the wall line are built without offsets, so the
            // offsets are added only when the crossing point enters the contour.
            var inclinedLegP1 = new[]
            {
                (WidthBottom - (railHeight - Tbottom) * Tan(theta) + railWidth / 2 - railLegThickenss / 2), railHeight - legHeight+distanceToFixInclinedLegThickness,
                0
            };
            var inclinedLegP2 = new[] { WidthBottom - railLegThickenss, Tbottom + distanceToFixInclinedLegThickness, 0 };
            var targetWallP1 = new[] { WidthBottom, Tbottom, 0 };
            var targetWallP2 = new[] { WidthTop, H - Ttop, 0 };
            var crsossPoints = new[] { 0.0, 0, 0 };
            var crsossPoints2 = new[] { 0.0, 0, 0 };
            // Finds where the leg's inner edge meets the inclined wall line through (WidthBottom,
            // Tbottom) and (WidthTop, H - Ttop). Both lines lie in z = 0, so unless they are
            // parallel their closest points are where they meet.
            CFunctionsCurvesAndPoints.ClosestPointsOnTwoLines(ref crsossPoints, ref crsossPoints2, inclinedLegP1, inclinedLegP2, targetWallP1, targetWallP2);

            // The outline runs through the straight leg's right foot corner, its raised left
            // corner, the crossing on the wall, and then the wall foot at (WidthBottom, Tbottom).
            var surfaceContInclinedLeg = new List<double[]>
            {
                new[]
                {
                    offsetX+(WidthBottom - (railHeight - Tbottom) * Tan(theta) + railWidth / 2 + railLegThickenss / 2), offsetY+railHeight - legHeight,
                    0
                },
                new[]
                {
                    offsetX+(WidthBottom - (railHeight - Tbottom) * Tan(theta) + railWidth / 2 - railLegThickenss / 2), offsetY+railHeight - legHeight+distanceToFixInclinedLegThickness,
                    0
                },
                new[]
                {
                    offsetX+(crsossPoints[0]), offsetY+(crsossPoints[1]),
                    crsossPoints[2]
                },

                new[] { offsetX+(WidthBottom), offsetY+(Tbottom), 0 },

            };
            _drawer.DrawSurface(surfaceContInclinedLeg);
        }

        /// <summary>
        /// The rail and stiffeners are taken only when the source is the same shape type; each is
        /// copied through its Clone method.
        /// </summary>
        public override void CopyData(IShape shape)
        {
            base.CopyData(shape);
            if (shape is FemShapeAngleStiffeners femShape)
            {
                Rail = (RailDimentions)femShape.Rail.Clone();
                UseRail = femShape.UseRail;
                HorizontalStiffener = (IStiffener)femShape.HorizontalStiffener.Clone();
                VerticalStiffener = (IStiffener)femShape.VerticalStiffener.Clone();
            }
        }
    }

    /// <summary>
    /// Save writes these five doubles and LoadData reads them back by index, so reordering the
    /// indices changes the stored layout.
    /// </summary>
    public class RailDimentions : DimensionsAbstract
    {
        public double RailWidth { get => Dimensions[0]; set => Dimensions[0] = value; }
        public double RailHeight { get => Dimensions[1]; set => Dimensions[1] = value; }
        public double RailTopThickness { get => Dimensions[2]; set => Dimensions[2] = value; }
        public double LegHeight { get => Dimensions[3]; set => Dimensions[3] = value; }
        public double RailLegThickenss { get => Dimensions[4]; set => Dimensions[4] = value; }
        public override string[] DimensionsNames { get; protected set; }
        public RailDimentions()
        {
            Dimensions = new double[5];
            DimensionsNames = new[] { "RailWidthLeft", "RailHeight", "RailTopThickness", "LegHeight", "RailLegThickenss" };
            RailWidth = 0.266;
            RailHeight = 0.595;
            RailTopThickness = 0.01702;
            LegHeight = 0.1;
            RailLegThickenss = 0.0132;
        }
        /// <summary>
        /// Starts from the default constructor, which allocates a new Dimensions array and sets the
        /// names, then copies the five values over.
        /// </summary>
        public RailDimentions Clone()
        {
            var clone = new RailDimentions
            {
                RailHeight = RailHeight,
                LegHeight = LegHeight,
                RailLegThickenss = RailLegThickenss,
                RailTopThickness = RailTopThickness,
                RailWidth = RailWidth
            };
            return clone;
        }
    }


}
