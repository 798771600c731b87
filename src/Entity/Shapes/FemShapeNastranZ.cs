/*
 * Describes a Z section for NASTRAN, with a top flange, a web and a bottom flange. FemDimensions
 * holds six values: height, top width, bottom width, top thickness, web thickness and bottom
 * thickness, in slots 0 to 5. ParseDimensions builds these from four NASTRAN values, and Dim1 to
 * Dim4 turn them back into the same four. The centroid is found from three rectangles, and the two
 * local results are swapped into Y and Z according to orientation. GetPointPairs and
 * GetThicknessesForEachPart list the three parts in the same order: top flange, web, bottom
 * flange.
 */
using System;
using System.Collections.Generic;
using SharedResources;
using Common;
using System.Drawing;
using ModelInterface;
using ModelInterface.Shape;

namespace Entity.Shapes
{
    public class FemShapeNastranZ : FemShapeNastranBase, IShapeThickness, IFemapDimensions, IShapeAreaCalculated
    {
        public override DaltedorShapeType DaltedorSectionType => DaltedorShapeType.Z;

        #region IFemapProperties members

        /// <summary>
        /// Dim1 is the flange overhang beyond the web (bottom width minus web thickness) and Dim3
        /// is the clear web height between the flanges. Together these reverse ParseDimensions:
        /// reading 4, 1, 8, 10 gives widths 5 and flange thicknesses 1, and these map back to 4, 1,
        /// 8, 10.
        /// </summary>
        public override double Dim1 => WidthBottom - Thickness;

        public override double Dim2 => Thickness;

        public override double Dim3 => Height - ThicknessBottom - ThicknessTop;

        public override double Dim4 => Height;

        #endregion

        public override Bitmap GetPicture => Properties.Resources.StandardZ;

        public override SectionStiffenedType StiffenedType => SectionStiffenedType.Unstiffened;

        public override double Height
        {
            get
            {
                return FemDimensions[0];
            }
            protected set
            {
                FemDimensions[0] = value;
            }
        }

        /// <summary>
        /// The two flanges share the web thickness, so it is counted once. For example, wt 5, wb 5
        /// and tw 1 give a width of 9.
        /// </summary>
        public override double Width => WidthBottom + WidthTop - Thickness;

        public double WidthTop
        {
            get
            {
                return FemDimensions[1];
            }
            protected set
            {
                FemDimensions[1] = value;
            }
        }

        public double WidthBottom
        {
            get
            {
                return FemDimensions[2];
            }
            protected set
            {
                FemDimensions[2] = value;
            }
        }

        public double ThicknessTop
        {
            get
            {
                return FemDimensions[3];
            }
            protected set
            {
                FemDimensions[3] = value;
            }
        }

        public double ThicknessBottom
        {
            get
            {
                return FemDimensions[5];
            }
            protected set
            {
                FemDimensions[5] = value;
            }
        }

        public double Thickness
        {
            get
            {
                return FemDimensions[4];
            }
            protected set
            {
                FemDimensions[4] = value;
            }
        }

        public override ShapeType Type => ShapeType.NastranZSection;

        public override Bitmap GetDescriptionPicture(int width, int height, bool showAxis, bool showPoints, bool showPointNumbers, Font font)
        {
            List<PointF> symmetricallyOrdredShapePoints = GetShapePoints();
            List<DimensionsHolder> dimensions = new List<DimensionsHolder>()
            {
                new DimensionsHolder(WidthTop,DimensionsDrawer.TypeOfLine.HorizontalValueAtTop, new PointF((float) (Width/2),(float) (-Height/2)), new PointF((float) (Width/2-WidthTop),(float) (-Height/2))),
                new DimensionsHolder(Height, DimensionsDrawer.TypeOfLine.VerticalArrow, new PointF((float) (Width/2),(float) (-Height/2)), new PointF((float) (Width/2),(float) (Height/2))),
                new DimensionsHolder(WidthBottom, DimensionsDrawer.TypeOfLine.HorizontalValueAtBottom, new PointF((float) (-Width/2 + WidthBottom),(float) (Height/2)), new PointF((float) (-Width/2),(float) (Height/2))),
                new DimensionsHolder(Thickness, DimensionsDrawer.TypeOfLine.HorizontalInside, new PointF((float) (Width/2-WidthTop + Thickness), (float) (-Height/2+ThicknessTop)), new PointF((float) (Width/2-WidthTop), (float) (-Height/2+ThicknessTop))),
                new DimensionsHolder(ThicknessTop, DimensionsDrawer.TypeOfLine.VerticalInside, new PointF((float) (-Width/2+WidthBottom-Thickness), (float) (-Height/2)), new PointF((float) (-Width/2+WidthBottom-Thickness), (float) (-Height/2+ThicknessTop))),
                new DimensionsHolder(ThicknessBottom, DimensionsDrawer.TypeOfLine.VerticalInside, new PointF((float) (-Width/2), (float) (Height/2-ThicknessBottom)), new PointF((float) (-Width/2), (float) (Height/2))),
            };

            PolygonDrawer polygonDrawer = new PolygonDrawer();
            return polygonDrawer.GetBitmap(
                width, height, Width, Height, Orientation, IsNastranSection, dimensions, font, new List<PointF>[] { symmetricallyOrdredShapePoints });
        }

        protected List<PointF> GetShapePoints()
        {
            // The eight corners start at the outer top-right corner and run around the Z. The web
            // lies between x = Width/2 - WidthTop + Thickness and x = -Width/2 + WidthBottom -
            // Thickness, which are exactly Thickness apart. For example, wt = wb = 5 and tw = 1
            // put the web from -0.5 to 0.5.
            List<PointF> shapePoints = new List<PointF>()
            {
                new PointF((float)Width/2, (float)(-Height/2)),
                new PointF((float)Width/2, (float)(-Height/2+ThicknessTop)),
                new PointF((float)(Width/2-WidthTop + Thickness), (float) (-Height/2+ThicknessTop)),
                new PointF((float)(Width/2-WidthTop + Thickness), (float) Height/2),
                new PointF((float)-Width/2, (float) Height/2),
                new PointF((float)-Width/2, (float) (Height/2-ThicknessBottom)),
                new PointF((float)(-Width/2+WidthBottom-Thickness), (float) (Height/2-ThicknessBottom)),
                new PointF((float)(-Width/2+WidthBottom-Thickness), (float) (-Height/2)),
            };

            return shapePoints;
        }

        protected override void ParseDimensions(double[] vpval)
        {
            // The array is allocated first because every setter writes into it.
            FemDimensions = new double[6];

            double height = vpval[43 + DimOffset];
            // Both flange widths come from the same two inputs, overhang (slot 40) plus web
            // thickness (slot 41). Both flange thicknesses are half of the full height (slot 43)
            // minus the clear height (slot 42). So a parsed section is always symmetric; for
            // example, 4, 1, 8, 10 gives widths 5 and thicknesses 1.
            double widthTop = Math.Round(vpval[40 + DimOffset] + vpval[41 + DimOffset], 6);
            double widthBottom = Math.Round(vpval[40 + DimOffset] + vpval[41 + DimOffset], 6);
            double thicknessTop = Math.Round((vpval[43 + DimOffset] - vpval[42 + DimOffset]) / 2, 6);
            double thicknessBottom = Math.Round((vpval[43 + DimOffset] - vpval[42 + DimOffset]) / 2, 6);
            double thickness = vpval[41 + DimOffset];

            Height = height;
            WidthTop = widthTop;
            WidthBottom = widthBottom;
            ThicknessTop = thicknessTop;
            Thickness = thickness;
            ThicknessBottom = thicknessBottom;
        }

        protected override void InitDimensionsNames()
        {
            // The names follow the FemDimensions slot order, so t2 is the top thickness in slot 3,
            // tw the web in slot 4, and t1 the bottom thickness in slot 5.
            DimensionsNames = new string[] { "h", "wt", "wb", "t2", "tw", "t1" };
        }

        public FemShapeNastranZ(ShapeParametersNastranZ parameters) : base("")
        {
            // A single width and a single flange thickness are written to both flanges.
            FemDimensions = new double[6];
            Height = parameters.Height;
            WidthTop = parameters.WidthTopAndBottom;
            WidthBottom = parameters.WidthTopAndBottom;
            ThicknessTop = parameters.ThicknessFlange;
            Thickness = parameters.ThicknessWeb;
            ThicknessBottom = parameters.ThicknessFlange;
        }

        public override double CalculateCentroidY()
        {
            // The two local results are swapped depending on IsOrientationHorizontal, so the same
            // local formulas serve both orientations.
            return IsOrientationHorizontal() ? CalculateCentroidLocalY() : CalculateCentroidLocalZ();
        }

        public override double CalculateCentroidZ()
        {
            return IsOrientationHorizontal() ? CalculateCentroidLocalZ() : CalculateCentroidLocalY();
        }

        public double CalculateCentroidLocalY()
        {
            // Each part is a rectangle. The core is the web between the flanges, so its height
            // excludes both flange thicknesses.
            double areaTop = WidthTop * ThicknessTop;
            double areaCore = (Height - (ThicknessTop + ThicknessBottom)) * Thickness;
            double areaBottom = WidthBottom * ThicknessBottom;

            // These positions are measured from the free edge of the top flange. The web sits at
            // its far end, and the bottom flange starts at the web's inner face. With wt = wb = 5,
            // tw = 1, h = 10, tf = 1, the areas 5, 8, 5 at 2.5, 4.5, 6.5 give 81 / 18 = 4.5.
            double xcCentroidTop = WidthTop / 2;
            double xcCentroidCore = WidthTop - Thickness / 2;
            double xcCentroidBottom = WidthTop - Thickness + WidthBottom / 2;

            // If all three areas are zero, the division is 0/0 and returns NaN.
            double xc = (areaTop * xcCentroidTop + areaCore * xcCentroidCore + areaBottom * xcCentroidBottom) / (areaTop + areaCore + areaBottom);
            return xc;
        }

        public double CalculateCentroidLocalZ()
        {
            double areaTop = WidthTop * ThicknessTop;
            double areaCore = (Height - (ThicknessTop + ThicknessBottom)) * Thickness;
            double areaBottom = WidthBottom * ThicknessBottom;

            // These are heights above the bottom face. With h 10, flange thicknesses 1 and web 1,
            // the areas 5, 8, 5 at 9.5, 5, 0.5 give 90 / 18 = 5.
            double ycCentroidTop = Height - ThicknessTop / 2;
            double ycCentroidCore = ThicknessBottom + (Height - ThicknessTop - ThicknessBottom) / 2;
            double ycCentroidBottom = ThicknessBottom / 2;

            double yc = (areaTop * ycCentroidTop + areaCore * ycCentroidCore + areaBottom * ycCentroidBottom) / (areaTop + areaCore + areaBottom);
            return yc;
        }


        public FemShapeNastranZ(double[] vpval, bool endA) : base(vpval, endA)
        {
        }

        public override List<PointPair> GetPointPairs()
        {
            double normalCenterOffsetY = 0;
            double normalCenterOffsetZ = 0;
            // For Up and Down orientations the neutral axis offsets are applied as they are. For
            // Left and Right they are swapped. For any other orientation both offsets stay zero.
            if (Orientation == OrientDirection.Up | Orientation == OrientDirection.Down)
            {
                normalCenterOffsetY += NeutralAxisOffsetY;
                normalCenterOffsetZ += NeutralAxisOffsetZ;
            }
            else if (Orientation == OrientDirection.Left | Orientation == OrientDirection.Right)
            {
                normalCenterOffsetY += NeutralAxisOffsetZ;
                normalCenterOffsetZ += NeutralAxisOffsetY;
            }

            // The four points run along the part midlines relative to the centroid. pt1 to pt2
            // runs along the top flange at half its thickness. pt2 to pt3 runs down the web
            // centre. pt3 to pt4 runs along the bottom flange at half its thickness.
            Point3D pt1 = new Point3D(-CalculateCentroidZ() + normalCenterOffsetY, CalculateCentroidY() - ThicknessTop / 2 + normalCenterOffsetZ, 0);
            Point3D pt2 = new Point3D(-CalculateCentroidZ() + WidthTop - Thickness / 2 + normalCenterOffsetY, CalculateCentroidY() - ThicknessTop / 2 + normalCenterOffsetZ, 0);
            Point3D pt3 = new Point3D(-CalculateCentroidZ() + WidthTop - Thickness / 2 + normalCenterOffsetY, -CalculateCentroidY() + ThicknessBottom / 2 + normalCenterOffsetZ, 0);
            Point3D pt4 = new Point3D(-CalculateCentroidZ() + Width + normalCenterOffsetY, -CalculateCentroidY() + ThicknessBottom / 2 + normalCenterOffsetZ, 0);

            // The segment order matches GetThicknessesForEachPart: ThicknessTop, Thickness, then
            // ThicknessBottom.
            List<PointPair> pairs = new List<PointPair>()
            {
                new PointPair(pt1, pt2),new PointPair(pt2, pt3),new PointPair(pt3, pt4)
            };
            return pairs;
        }

        public override List<double> GetThicknessesForEachPart()
        {
            return new List<double>() { ThicknessTop, Thickness, ThicknessBottom };
        }

        #region IProperties Members

        public double[] GetDimensions()
        {
            // Dim5 and Dim6 come from the base class, since this type overrides only Dim1 to Dim4.
            return new double[]{Dim1, Dim2, Dim3, Dim4, Dim5, Dim6 };
        }

        #endregion

        /// <summary>
        /// Web over the full height plus two flange overhangs; overhang 4, tw 1, h 10, clear height
        /// 8 gives 1*10 + 4*2 = 18.
        /// </summary>
        public double GetArea()
        {
            // Dim2 * Dim4 is the web over the full height. Dim1 * (Dim4 - Dim3) is the overhang
            // times the combined thickness of both flanges.
            return Dim2 * Dim4 + Dim1 * (Dim4 - Dim3);
        }
    }

    /// <summary>
    /// Carries one width and one flange thickness that the constructor copies to both flanges, so a
    /// Z built from it is always symmetric.
    /// </summary>
    public struct ShapeParametersNastranZ
    {
        public double Height { get; set; }
        public double WidthTopAndBottom { get; set; }
        public double ThicknessFlange { get; set; }
        public double ThicknessWeb { get; set; }        
    }
}
