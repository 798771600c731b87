/*
 * Shared maths for rectangular tube sections whose four walls may differ in thickness. Subclasses
 * store Height, Width and the four thicknesses. From them this base builds the outer and inner
 * drawing polygons and gets section moduli through ShapePropertiesCalculator. It computes the
 * centroid as an area-weighted average of four wall rectangles. It also gives moments of inertia
 * for a symmetric version that uses the thinner wall of each opposite pair.
 * IsOrientationHorizontal decides whether local Y and Z are swapped before being reported as
 * global Y and Z.
 */
using Entity.Shapes;
using ModelInterface;
using ModelInterface.Material;
using ModelInterface.Shape;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Entity.Shapes
{
    public abstract class FemShapeRectangularTubeBase : FemShape, ISectionModulus, ICentroid, IGetSymmetric
    {
        #region Properties
        public abstract double ThicknessLeft { get; protected set; }
        public abstract double ThicknessTop { get; protected set; }
        public abstract double ThicknessBottom { get; protected set; }
        public abstract double ThicknessRight { get; protected set; }
        public override DaltedorShapeType DaltedorSectionType => DaltedorShapeType.RectangularTube;
        protected double VerticalDistance { get => Height; }
        protected double HorizontalDistance { get => Width; }
        /// <summary>
        /// The thinner of the top and bottom walls, used wherever the symmetric idealisation needs
        /// a single horizontal wall thickness.
        /// </summary>
        public double HorizotalThickness => Math.Min(ThicknessTop, ThicknessBottom);
        /// <summary>
        /// The thinner of the left and right walls, used as the single vertical wall thickness.
        /// </summary>
        public double VerticalThickness => Math.Min(ThicknessLeft, ThicknessRight);
        /// <summary>
        /// H is the longer outer side and B the shorter, and Hw is the clear length along H between
        /// the two walls that cross it. With Height 200, Width 100 and walls of 10, H = 200, Hw =
        /// 180 and B = 100. When Height equals Width, the left and right walls are the ones
        /// subtracted.
        /// </summary>
        public double H => Math.Max(Height, Width);
        public double Hw => H - (Height > Width ? ThicknessTop + ThicknessBottom : ThicknessLeft + ThicknessRight);
        public double B => Math.Min(Height, Width);
        /// <summary>
        /// Tf takes the walls running along the shorter side and Tw those along the longer side. On
        /// a tie (Height == Width), Tf is the vertical and Tw the horizontal thickness.
        /// </summary>
        public double Tf => Height > Width ? HorizotalThickness : VerticalThickness;
        public double Tw => Height > Width ? VerticalThickness : HorizotalThickness;
        /// <summary>
        /// Two side walls over the clear height plus two full-width top and bottom walls, each pair
        /// at its thinner thickness. A 200 × 100 section with walls of 10 gives 2 × 180 × 10 + 2 ×
        /// 100 × 10 = 5600.
        /// </summary>
        public double AreaSymmetric => 2 * (VerticalDistance - 2 * HorizotalThickness) * VerticalThickness + 2 * (HorizontalDistance * HorizotalThickness);
        #endregion

        protected FemShapeRectangularTubeBase(double[] vpval, bool endA) : base(vpval, endA) { }

        protected FemShapeRectangularTubeBase(string title) : base(title) { }

        /// <summary>
        /// The inner corners come in the same order as GetShapePoints, so index i of both lists is
        /// the same corner. The edge at negative y is the one inset by ThicknessTop.
        /// </summary>
        protected List<PointF> GetShapeInnerPoints()
        {
            List<PointF> points = new List<PointF>
            {
                new PointF((float) (-Width/2 + ThicknessRight), (float) (-Height/2 + ThicknessTop)),
                new PointF((float) ( Width/2 - ThicknessLeft), (float) (-Height/2 + ThicknessTop)),
                new PointF((float) ( Width/2 - ThicknessLeft), (float) ( Height/2 - ThicknessBottom)),
                new PointF((float) (-Width/2 + ThicknessRight), (float) ( Height/2 - ThicknessBottom))
            };
            return points;
        }
        /// <summary>
        /// Outer rectangle centred on the origin, with corners (-W/2,-H/2), (W/2,-H/2), (W/2,H/2),
        /// (-W/2,H/2).
        /// </summary>
        protected List<PointF> GetShapePoints()
        {
            List<PointF> points = new List<PointF>
            {
                new PointF((float) (-Width/2), (float) (-Height/2)),
                new PointF((float) ( Width/2), (float) (-Height/2)),
                new PointF((float) ( Width/2), (float) ( Height/2)),
                new PointF((float) (-Width/2), (float) ( Height/2))
            };
            return points;
        }
        #region ShapeParameters
        /// <summary>
        /// Both elastic moduli use the same calculator routine. CalculateSy passes the two sides,
        /// and the two thicknesses, in swapped order to get the other axis.
        /// </summary>
        public double CalculateSx()
        {
            return ShapePropertiesCalculator.CalculateSxForRectangularTube(Height, Width, HorizotalThickness, VerticalThickness);
        }
        public double CalculateSy()
        {
            return ShapePropertiesCalculator.CalculateSxForRectangularTube(Width, Height, VerticalThickness, HorizotalThickness);
        }
        /// <summary>
        /// The plastic moduli choose the argument order by orientation, so Zx and Zy exchange their
        /// formulas when the section is not horizontal.
        /// </summary>
        public double CalculateZx()
        {
            return IsOrientationHorizontal() ? ShapePropertiesCalculator.CalculateZxForRectangularTube(Width, Height, HorizotalThickness, VerticalThickness) : ShapePropertiesCalculator.CalculateZxForRectangularTube(Height, Width, VerticalThickness, HorizotalThickness);
        }
        public double CalculateZy()
        {
            return IsOrientationHorizontal() ? ShapePropertiesCalculator.CalculateZxForRectangularTube(Height, Width, VerticalThickness, HorizotalThickness) : ShapePropertiesCalculator.CalculateZxForRectangularTube(Width, Height, HorizotalThickness, VerticalThickness);
        }
        /// <summary>
        /// True as soon as one opposite pair of walls matches; IsDoubleSymmetric needs both pairs
        /// to match.
        /// </summary>
        public override bool IsSingleSymmetric()
        {
            return (ThicknessLeft.IsEqual(ThicknessRight) || ThicknessTop.IsEqual(ThicknessBottom));
        }
        public override bool IsDoubleSymmetric()
        {
            return (ThicknessLeft.IsEqual(ThicknessRight) && ThicknessTop.IsEqual(ThicknessBottom));
        }
        /// <summary>
        /// Equivalent to IsDoubleSymmetric.
        /// </summary>
        public bool IsSymmetric()
        {
            return IsDoubleSymmetric();
        }
        /// <summary>
        /// Returns a copy built from the same dimensions; when either opposite wall pair differs,
        /// both pairs are reduced to their thinner value.
        /// </summary>
        public IShape GetSymmetric()
        {
            // Type and FemDimensions select and size the new instance. The as-cast yields null,
            // which is returned as is, when the result is not a rectangular tube.
            FemShapeRectangularTubeBase shape = FemShape.CreateWithoutProperties(Type, FemDimensions, EndA) as FemShapeRectangularTubeBase;
            if (shape == null) return null;
            shape.CopyData(this);
            // This is set after CopyData, so the copy keeps this shape's Name, or "Symmetric" when
            // that is null.
            shape.Name = Name ?? "Symmetric";
            // The shape is already symmetric, so the copy is returned without changing any wall
            // thickness.
            if (IsDoubleSymmetric()) return shape;

            double minTopBottom = Math.Min(ThicknessBottom, ThicknessTop);
            double minRightLeft = Math.Min(ThicknessLeft, ThicknessRight);
            shape.ThicknessBottom = minTopBottom;
            shape.ThicknessTop = minTopBottom;
            shape.ThicknessLeft = minRightLeft;
            shape.ThicknessRight = minRightLeft;
            return shape;
        }
        #endregion

        #region CentroidOffsetY,CentroidOffsetZ
        /// <summary>
        /// Local Y runs across Width and local Z along Height, and in a non-horizontal orientation
        /// the two are exchanged.
        /// </summary>
        public override double CalculateCentroidY()
        {
            return IsOrientationHorizontal() ? CalculateCentroidLocalY() : CalculateCentroidLocalZ();
        }
        public override double CalculateCentroidZ()
        {
            return IsOrientationHorizontal() ? CalculateCentroidLocalZ() : CalculateCentroidLocalY();
        }
        /// <summary>
        /// First moment of the four wall rectangles about the left outer edge, divided by their
        /// total area. The ThicknessTop and ThicknessBottom walls span the full width, while the
        /// side walls span only the clear height between them. Equal left and right walls put the
        /// result at Width/2.
        /// </summary>
        private double CalculateCentroidLocalY()
        {
            double topFlangeArea = Width * ThicknessBottom;
            double topFlangeAreaMultipliedByDistance = topFlangeArea * Width / 2;

            double leftWebArea = (Height - ThicknessTop - ThicknessBottom) * ThicknessLeft;
            double leftWebAreaMultipliedByDistance = leftWebArea * ThicknessLeft / 2;

            double rightWebArea = (Height - ThicknessTop - ThicknessBottom) * ThicknessRight;
            double rightWebAreaMultipliedByDistance = rightWebArea * (Width - ThicknessRight / 2);

            double bottomFlangeArea = Width * ThicknessTop;
            double bottomFlangeAreaMultipliedByDistance = bottomFlangeArea * (Width / 2);

            return (topFlangeAreaMultipliedByDistance + leftWebAreaMultipliedByDistance + rightWebAreaMultipliedByDistance + bottomFlangeAreaMultipliedByDistance) / (topFlangeArea + leftWebArea + rightWebArea + bottomFlangeArea);
        }
        /// <summary>
        /// Uses the same area weighting, measured from the edge of the ThicknessBottom wall. Take
        /// Width 100, Height 200, that wall 20, the opposite wall 10 and the sides 10. The result
        /// is (2000 × 10 + 2 × 1700 × 105 + 1000 × 195) / 6400 = 572000 / 6400 = 89.375.
        /// </summary>
        private double CalculateCentroidLocalZ()
        {
            double topFlangeArea = Width * ThicknessBottom;
            double topFlangeAreaMultipliedByDistance = topFlangeArea * ThicknessBottom / 2;

            double leftWebArea = (Height - ThicknessTop - ThicknessBottom) * ThicknessLeft;
            double leftWebAreaMultipliedByDistance = leftWebArea * (ThicknessBottom + (Height - ThicknessTop - ThicknessBottom) / 2);

            double rightWebArea = (Height - ThicknessTop - ThicknessBottom) * ThicknessRight;
            double rightWebAreaMultipliedByDistance = rightWebArea * (ThicknessBottom + (Height - ThicknessTop - ThicknessBottom) / 2);

            double bottomFlangeArea = Width * ThicknessTop;
            double bottomFlangeAreaMultipliedByDistance = bottomFlangeArea * (Height - ThicknessTop / 2);

            return (topFlangeAreaMultipliedByDistance + leftWebAreaMultipliedByDistance + rightWebAreaMultipliedByDistance + bottomFlangeAreaMultipliedByDistance) / (topFlangeArea + leftWebArea + rightWebArea + bottomFlangeArea);
        }
        #endregion

        #region SymmetricMoments
        /// <summary>
        /// Moments of the idealised section, with each wall pair at its thinner thickness; the
        /// orientation decides which local moment is reported as Iyy.
        /// </summary>
        public double IyySymmetric()
        {
            return IsOrientationHorizontal() ? CalculateIverticalSymmetric() : CalculateIhorizontalSymmetric();
        }
        public double IzzSymmetric()
        {
            return IsOrientationHorizontal() ? CalculateIhorizontalSymmetric() : CalculateIverticalSymmetric();
        }
        /// <summary>
        /// Moment about the axis parallel to the width. The side walls of clear height count about
        /// their own centre, and the top and bottom walls add a parallel-axis term at
        /// VerticalDistance/2 - HorizotalThickness/2. For 200 × 100 with walls of 10, this is 2 ×
        /// 4860000 + 2 × 8333.3 + 2 × 1000 × 95² ≈ 27786667. That equals (100 × 200³ - 80 × 180³) /
        /// 12.
        /// </summary>
        private double CalculateIverticalSymmetric()
        {
            double i1 = (1d / 12d) * VerticalThickness * Math.Pow((VerticalDistance - 2 * HorizotalThickness), 3);
            double a = HorizontalDistance * HorizotalThickness;
            double i2 = (1d / 12d) * HorizontalDistance * Math.Pow(HorizotalThickness, 3);
            double d = VerticalDistance / 2 - HorizotalThickness / 2;

            return 2 * i1 + 2 * i2 + 2 * a * Math.Pow(d, 2);
        }
        /// <summary>
        /// Moment about the axis parallel to the height. The top and bottom walls count about their
        /// own centre, and the side walls are shifted by HorizontalDistance/2 -
        /// VerticalThickness/2.
        /// </summary>
        private double CalculateIhorizontalSymmetric()
        {
            double i1 = (1d / 12d) * HorizotalThickness * Math.Pow(HorizontalDistance, 3);
            double i2 = (1d / 12d) * (VerticalDistance - 2 * HorizotalThickness) * Math.Pow(VerticalThickness, 3);
            double a = (VerticalDistance - 2 * HorizotalThickness) * VerticalThickness;
            double d = HorizontalDistance / 2 - VerticalThickness / 2;

            return 2 * i2 + 2 * i1 + 2 * a * Math.Pow(d, 2);
        }
        /// <summary>
        /// Extreme fibre distances of the symmetric section, taken as half of the inherited
        /// Ydistance and Zdistance.
        /// </summary>
        public double YcMaxSymmetric()
        {
            return Ydistance / 2;
        }
        public double ZcMaxSymmetric()
        {
            return Zdistance / 2;
        }
        #endregion
    }
}
