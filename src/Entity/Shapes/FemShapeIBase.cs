/*
 * Supplies the section math shared by I-shaped sections from five abstract dimensions that
 * subclasses map onto their own storage, with Height also serving as the web height. Centroids are
 * computed in the local frame, the Z one measured from the bottom face, and mapped to Y or Z by
 * Orientation. The section moduli and symmetric inertias treat the section as doubly symmetric by
 * using the smaller flange width and thickness for both flanges. GetSymmetric builds a copy of
 * exactly that shape.
 */
using ModelInterface.Shape;
using System;

namespace Entity.Shapes
{
    public abstract class FemShapeIBase : FemShape, IShapeThickness, ISectionModulus, ICentroid, IGetSymmetric, IShapeFlange
    {
        public abstract double TopFlangeWidth { get; protected set; }

        public abstract double BottomFlangeWidth { get; protected set; }

        public abstract double TopFlangeThickness { get; protected set; }

        public abstract double BottomFlangeThickness { get; protected set; }

        public abstract double WebThickness { get; protected set; }

        public abstract bool IsZAxisAlongWeb();

        public override ModelInterface.Shape.DaltedorShapeType DaltedorSectionType => ModelInterface.Shape.DaltedorShapeType.Ibeam;

        protected FemShapeIBase(double[] vpval, bool endA) : base(vpval, endA)
        {
        }

        /// <summary>
        /// WebHeight is the full Height, so this is the clear web between the flanges. For example,
        /// height 100 with flanges 10 and 8 gives 82.
        /// </summary>
        public double WebHeightNoFlanges => WebHeight - TopFlangeThickness - BottomFlangeThickness;

        /// <summary>
        /// Uses the full height, flange depth included, times the web thickness.
        /// </summary>
        public double WebArea => WebHeight * WebThickness;

        public double MinFlangeWidth => Math.Min(BottomFlangeWidth, TopFlangeWidth);

        public double MinFlangeThickness => Math.Min(BottomFlangeThickness, TopFlangeThickness);

        public double WebHeight
        {
            get => Height;
            protected set => Height = value;
        }

        public double Thickness
        {
            get => WebThickness;
            protected set => WebThickness = value;
        }

        /// <summary>
        /// Area with both flanges reduced to the smaller width and thickness. For example, height
        /// 100, flanges 50 by 10 and 40 by 8, and web 5 give (100 − 16) × 5 + 2 × 40 × 8 = 1060.
        /// </summary>
        public double AreaSymmetric => (Height - 2*MinFlangeThickness)*WebThickness + 2*(MinFlangeWidth*MinFlangeThickness);

        /// <summary>
        /// All four moduli pass the smaller flange dimensions to ShapePropertiesCalculator. A
        /// non-horizontal orientation swaps the formulas, so CalculateSx then returns the
        /// calculator's Sy result.
        /// </summary>
        public double CalculateSx()
        {
            return IsOrientationHorizontal() ? ShapePropertiesCalculator.CalculateSxForIBeam(Height, MinFlangeWidth, MinFlangeThickness, WebThickness) : ShapePropertiesCalculator.CalculateSyForIBeam(Height, MinFlangeWidth, MinFlangeThickness, WebThickness);
        }

        public double CalculateSy()
        {
            return IsOrientationHorizontal() ? ShapePropertiesCalculator.CalculateSyForIBeam(Height, MinFlangeWidth, MinFlangeThickness, WebThickness) : ShapePropertiesCalculator.CalculateSxForIBeam(Height, MinFlangeWidth, MinFlangeThickness, WebThickness);
        }

        public double CalculateZx()
        {
            return IsOrientationHorizontal() ? ShapePropertiesCalculator.CalculateZzForIBeam(Height, MinFlangeWidth, MinFlangeThickness, WebThickness) : ShapePropertiesCalculator.CalculateZyForIBeam(Height, MinFlangeWidth, MinFlangeThickness, WebThickness);
        }

        public double CalculateZy()
        {
            return IsOrientationHorizontal() ? ShapePropertiesCalculator.CalculateZyForIBeam(Height, MinFlangeWidth, MinFlangeThickness, WebThickness) : ShapePropertiesCalculator.CalculateZzForIBeam(Height, MinFlangeWidth, MinFlangeThickness, WebThickness);
        }

        public bool IsSymmetric()
        {
            return IsDoubleSymmetric();
        }

        public override bool IsSingleSymmetric()
        {
            // Returns true for every I-section regardless of flange sizes; only IsDoubleSymmetric
            // looks at the dimensions.
            return true;
        }

        public override bool IsDoubleSymmetric()
        {
            // Both the flange thicknesses and the flange widths must match through IsEqual with a
            // 1e-10 tolerance argument. GetSymmetric and IsSymmetric depend on this check.
            return TopFlangeThickness.IsEqual(BottomFlangeThickness, 1e-10)
                   && TopFlangeWidth.IsEqual(BottomFlangeWidth, 1e-10);
        }

        public double CalculateZxManual()
        {
            // centroidY holds the local Z centroid measured from the bottom face. The result sums
            // each part's area times the distance from that centroid to the part's own centre,
            // with the web split at the centroid. This assumes the centroid lies within the web;
            // otherwise the web areas come out negative.
            double centroidY = CalculateCentroidLocalZ();
            double bottomFlangeArea = BottomFlangeWidth * BottomFlangeThickness;
            double topFlangeArea = TopFlangeWidth * TopFlangeThickness;
            double webTopArea = (Height - TopFlangeThickness - centroidY) * WebThickness;
            double webBottomArea = (centroidY - BottomFlangeThickness) * WebThickness;

            double topFlangeCentroidCord = Height - centroidY - TopFlangeThickness / 2;
            double bottomFlangeCentroidCord = centroidY - BottomFlangeThickness / 2;
            double webTopCentroidCord = (Height - TopFlangeThickness - centroidY) / 2;
            double webBottomCentroidCord = (centroidY - BottomFlangeThickness) / 2;

            return topFlangeArea * topFlangeCentroidCord + bottomFlangeArea * bottomFlangeCentroidCord + webTopArea * webTopCentroidCord + webBottomArea * webBottomCentroidCord;
        }

        /// <summary>
        /// These two divide the base inertias by the centroid distances that CalculateCentroidY and
        /// CalculateCentroidZ return for the current orientation.
        /// </summary>
        public double CalculateSxManual()
        {
            return Izz/CalculateCentroidY();
        }

        public double CalculateSyManual()
        {
            return Iyy/CalculateCentroidZ();
        }

        public override double CalculateCentroidY()
        {
            // Up and Down keep the local axes; Right and Left swap them, so Y then returns the
            // centroid measured from the bottom face.
            if (Orientation == OrientDirection.Up |
                Orientation == OrientDirection.Down)
            {
                return CalculateCentroidLocalY();
            }
            //OrientDirection.Right | OrientDirection.Left
            return CalculateCentroidLocalZ();
        }
        public override double CalculateCentroidZ()
        {
            if (Orientation == OrientDirection.Up |
                Orientation == OrientDirection.Down)
            {
                return CalculateCentroidLocalZ();
            }
            //OrientDirection.Right | OrientDirection.Left
            return CalculateCentroidLocalY();
        }
        /// <summary>
        /// Every part is centred at half the wider flange width. The result is therefore always
        /// that half width, for example 25 for flanges of 50 and 40, whenever the total area is
        /// non-zero.
        /// </summary>
        private double CalculateCentroidLocalY()
        {
            double bottomFlangeArea = BottomFlangeWidth * BottomFlangeThickness;
            double topFlangeArea = TopFlangeWidth * TopFlangeThickness;
            double webArea = (Height - TopFlangeThickness - BottomFlangeThickness) * WebThickness;

            double bottomFlangeCentroidCord = Math.Max(BottomFlangeWidth, TopFlangeWidth) / 2;
            double webCentroidCord = Math.Max(BottomFlangeWidth, TopFlangeWidth) / 2;
            double topFlangeCentroidCord = Math.Max(BottomFlangeWidth, TopFlangeWidth) / 2;
            return (bottomFlangeArea * bottomFlangeCentroidCord + webArea * webCentroidCord + topFlangeArea * topFlangeCentroidCord) /(bottomFlangeArea + webArea + topFlangeArea);
        }

        /// <summary>
        /// Area-weighted mean of the three part centres, measured from the bottom face. For
        /// example, height 100, top flange 50 by 10, bottom flange 40 by 8 and web 5 give areas
        /// 500, 320 and 410 at 95, 4 and 49, so 68870 / 1230 ≈ 55.99.
        /// </summary>
        private double CalculateCentroidLocalZ()
        {
            double bottomFlangeArea = BottomFlangeWidth * BottomFlangeThickness;
            double topFlangeArea = TopFlangeWidth * TopFlangeThickness;
            double webArea = (Height - TopFlangeThickness - BottomFlangeThickness) * WebThickness;

            double bottomFlangeCentroidCord = BottomFlangeThickness/2;
            double webCentroidCord = BottomFlangeThickness + (Height - TopFlangeThickness - BottomFlangeThickness) / 2;
            double topFlangeCentroidCord = Height - TopFlangeThickness / 2;
            return (bottomFlangeArea * bottomFlangeCentroidCord + webArea * webCentroidCord + topFlangeArea * topFlangeCentroidCord) /(bottomFlangeArea + webArea + topFlangeArea);
        }

        public IShape GetSymmetric()
        {
            // The copy is rebuilt by type from the same FemDimensions and end flag, then CopyData
            // brings over the rest. A type that does not yield an FemShapeIBase returns null, and
            // a null Name becomes "Symmetric".
            FemShapeIBase shape = FemShape.CreateWithoutProperties(Type, FemDimensions, EndA) as FemShapeIBase;
            if (shape == null) return null;
            shape.CopyData(this);
            shape.Name = Name ?? "Symmetric";
            if (IsDoubleSymmetric()) return shape;
            else
            {
                // Thickness and width are reduced independently, so flanges of 50 by 8 and 40 by
                // 10 both become 40 by 8.
                double minFlangeThickness = Math.Min(BottomFlangeThickness, TopFlangeThickness);
                double minFlangeWidth = Math.Min(TopFlangeWidth, BottomFlangeWidth);
                shape.BottomFlangeThickness = minFlangeThickness;
                shape.TopFlangeThickness = minFlangeThickness;
                shape.BottomFlangeWidth = minFlangeWidth;
                shape.TopFlangeWidth = minFlangeWidth;
                return shape;
            }
        }

        public double IyySymmetric()
        {
            // Iyy takes the major value when the Z axis runs along the web and the minor value
            // otherwise; IzzSymmetric does the reverse.
            return IsZAxisAlongWeb() ? CalculateImajorSymmetric() : CalculateIminorSymmetric();
        }

        public double IzzSymmetric()
        {
            return IsZAxisAlongWeb() ? CalculateIminorSymmetric() : CalculateImajorSymmetric();
        }

        private double CalculateImajorSymmetric()
        {
            // 0.0833… is 1/12. The clear web rectangle is added to each flange's own term and its
            // parallel-axis term at half height less half the flange thickness. For example,
            // height 100, flanges 40 by 8 and web 5 give 246960 + 2 × 1706.67 + 2 × 320 × 46² ≈
            // 1604613.3.
            double webInertion = 0.08333333333333333 * WebThickness * Math.Pow(WebHeight - 2 * MinFlangeThickness, 3);
            double flangeArea = MinFlangeWidth * MinFlangeThickness;
            
            double flangeInertion = 0.08333333333333333 * MinFlangeWidth * Math.Pow(MinFlangeThickness, 3);
            double  flangeCentroid = WebHeight / 2 - MinFlangeThickness / 2;  

            return webInertion + 2 * flangeInertion + 2 * flangeArea * Math.Pow(flangeCentroid, 2);
        }

        private double CalculateIminorSymmetric()
        {
            // Adds the flange and clear-web rectangles about the web centre line without
            // parallel-axis terms, since every part is centred on that line.
            double flangeInertion = 0.08333333333333333 * MinFlangeThickness * Math.Pow(MinFlangeWidth, 3);
            double webInertion = 0.08333333333333333 * (WebHeight - 2 * MinFlangeThickness) * Math.Pow(WebThickness, 3);

            return webInertion + 2 * flangeInertion;
        }

        public double YcMaxSymmetric()
        {
            // Extreme fibre distances of the symmetric shape are half the smaller flange width and
            // half the height, assigned to Y or Z by IsZAxisAlongWeb.
            return IsZAxisAlongWeb() ? MinFlangeWidth / 2 : Height / 2;
        }

        public double ZcMaxSymmetric()
        {
            return IsZAxisAlongWeb() ? Height / 2 : MinFlangeWidth / 2;
        }

        protected FemShapeIBase(string title) : base(title)
        {
        }
    }
}
