/*
 * Shared maths for T sections built from two rectangles. One part is Width wide and ThicknessWeb
 * deep at the top of the local Z range; a centred stem, ThicknessFlange wide, fills the remaining
 * Height below it. The centroid, the plastic-modulus rectangles and the symmetric moments are all
 * worked in these local axes. IsOrientationHorizontal swaps local Y and Z for the global centroid,
 * and the subclass's IsZAxisAlongWeb decides which moment is Iyy. The elastic moduli divide the
 * inherited Izz and Iyy by the farthest fibre distance.
 */
namespace Entity.Shapes
{
    using System;
    using Entity.Shapes;
    using ModelInterface.Shape;

    public abstract class FemShapeTBase : FemShape, IShapeThickness, ISectionModulus, ICentroid
    {
        protected FemShapeTBase(double[] vpval, bool endA) : base(vpval, endA) { }

        protected FemShapeTBase(string title) : base(title) { }

        public abstract double ThicknessWeb { get; protected set; }
        public abstract double ThicknessFlange { get; protected set; }
        /// <summary>
        /// The single thickness reported through IShapeThickness is the stem width.
        /// </summary>
        public double Thickness => ThicknessFlange;

        #region ShapeParameters
        public bool IsSymmetric()
        {
            return true;
        }
        #endregion

        #region ISectionModulus
        /// <summary>
        /// Elastic moduli: Izz over the farthest fibre in Y, Iyy over the farthest fibre in Z.
        /// </summary>
        public double CalculateSx()
        {
            // The farthest fibre is the larger of the distances from the centroid to either edge
            // along Y.
            return Izz / Math.Max(CalculateCentroidY(), Ydistance - CalculateCentroidY());
        }

        public double CalculateSy()
        {
            return Iyy / Math.Max(CalculateCentroidZ(), Zdistance - CalculateCentroidZ());
        }

        /// <summary>
        /// Plastic moduli of the part across the top (Width by ThicknessWeb) and the centred stem
        /// (ThicknessFlange wide), in the local axes the centroid methods use.
        /// </summary>
        public double CalculateZx()
        {
            return ShapePropertiesCalculator.CalculatePlasticModulus(GetLocalRectangles(), IsOrientationHorizontal());
        }

        public double CalculateZy()
        {
            return ShapePropertiesCalculator.CalculatePlasticModulus(GetLocalRectangles(), !IsOrientationHorizontal());
        }

        /// <summary>
        /// Each row is one rectangle, given as Y-from, Y-to, Z-from, Z-to. The first row is the top
        /// part; the second is the stem, from Z = 0 up to the underside of the top part.
        /// </summary>
        private double[][] GetLocalRectangles()
        {
            return new[]
            {
                new[] { 0, Width, Height - ThicknessWeb, Height },
                new[] { (Width - ThicknessFlange) / 2, (Width + ThicknessFlange) / 2, 0, Height - ThicknessWeb }
            };
        }
        #endregion

        #region Symmetric section (IShapeFlange)
        /// <summary>
        /// A T is already symmetric about its stem, so these are the moments of the section
        /// itself. The major axis lies across the stem, through the centroid.
        /// </summary>
        public double IyySymmetric()
        {
            return IsZAxisAlongWeb() ? CalculateImajor() : CalculateIminor();
        }

        public double IzzSymmetric()
        {
            return IsZAxisAlongWeb() ? CalculateIminor() : CalculateImajor();
        }

        public double YcMaxSymmetric()
        {
            // The extreme fibre is Width/2 across the width. Along the stem it is the larger of
            // the distances from the centroid to the stem tip or to the top face.
            return IsZAxisAlongWeb() ? Width / 2 : Math.Max(CalculateCentroidLocalZ(), Height - CalculateCentroidLocalZ());
        }

        public double ZcMaxSymmetric()
        {
            return IsZAxisAlongWeb() ? Math.Max(CalculateCentroidLocalZ(), Height - CalculateCentroidLocalZ()) : Width / 2;
        }

        /// <summary>
        /// Parallel-axis sum about the centroid height zc, with the top part centred at Height -
        /// ThicknessWeb/2 and the stem at stemHeight/2.
        /// </summary>
        private double CalculateImajor()
        {
            double zc = CalculateCentroidLocalZ();
            double stemHeight = Height - ThicknessWeb;
            return Width * Math.Pow(ThicknessWeb, 3) / 12 + Width * ThicknessWeb * Math.Pow(Height - ThicknessWeb / 2 - zc, 2)
                   + ThicknessFlange * Math.Pow(stemHeight, 3) / 12 + ThicknessFlange * stemHeight * Math.Pow(stemHeight / 2 - zc, 2);
        }

        /// <summary>
        /// Both parts are centred on the same line at Width/2, so no parallel-axis term is needed.
        /// </summary>
        private double CalculateIminor()
        {
            return ThicknessWeb * Math.Pow(Width, 3) / 12 + (Height - ThicknessWeb) * Math.Pow(ThicknessFlange, 3) / 12;
        }
        #endregion

        #region CentroidOffsetY,CentroidOffsetZ
        public abstract bool IsZAxisAlongWeb();
        public override double CalculateCentroidY()
        {
            return IsOrientationHorizontal() ? CalculateCentroidLocalY() : CalculateCentroidLocalZ();
        }
        public override double CalculateCentroidZ()
        {
            return IsOrientationHorizontal() ? CalculateCentroidLocalZ() : CalculateCentroidLocalY();
        }
        /// <summary>
        /// Both rectangles are centred at Width/2, so whenever the total area is non-zero the
        /// result is Width/2.
        /// </summary>
        protected double CalculateCentroidLocalY()
        {
            double webArea = Width * ThicknessWeb;

            double flangeArea = (Height - ThicknessWeb) * ThicknessFlange;
            double flangeAreaMultipliedByDistance = flangeArea * Width / 2;

            double webAreaMultipliedByCentroid = webArea * Width / 2;
            return (flangeAreaMultipliedByDistance + webAreaMultipliedByCentroid) / (flangeArea + webArea);
        }
        /// <summary>
        /// Measured from the stem tip. With Width 100, Height 100 and both thicknesses 10, this is
        /// (900 × 45 + 1000 × 95) / 1900 ≈ 71.3.
        /// </summary>
        protected double CalculateCentroidLocalZ()
        {
            double webArea = Width * ThicknessWeb;

            double flangeArea = (Height - ThicknessWeb) * ThicknessFlange;
            double flangeAreaMultipliedByDistance = flangeArea * (Height - ThicknessWeb) / 2;

            double webAreaMultipliedByCentroid = webArea * (Height - ThicknessWeb / 2);
            return (flangeAreaMultipliedByDistance + webAreaMultipliedByCentroid) / (flangeArea + webArea);
        }
        #endregion

    }
}
