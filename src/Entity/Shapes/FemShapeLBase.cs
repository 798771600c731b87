/*
 * Holds shared math for L-sections made of a bottom flange, Width by ThicknessBottom, and a leg of
 * thickness Thickness rising to Height, both starting at local Y zero. Centroids are computed in
 * that local frame and mapped to Y or Z by Orientation, as in the I-section base. The elastic
 * moduli build on those centroids, and the plastic moduli on the two rectangles from
 * GetLocalRectangles.
 */
using System;
using ModelInterface.Shape;

namespace Entity.Shapes
{
    public abstract partial class FemShapeLBase : FemShape, IShapeThickness, ISectionModulus, ICentroid
    {
        public abstract double ThicknessBottom { get; protected set; }

        public abstract double Thickness { get; protected set; }

        public override ModelInterface.Shape.DaltedorShapeType DaltedorSectionType => ModelInterface.Shape.DaltedorShapeType.LBeam;

        protected FemShapeLBase(double[] vpval, bool endA) : base(vpval, endA)
        {
        }

        protected FemShapeLBase(string title) : base(title)
        {
        }

        public bool IsSymmetric()
        {
            return false;
        }
        public override double CalculateCentroidY()
        {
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
        /// Elastic moduli: Izz over the farthest fibre in Y, Iyy over the farthest fibre in Z.
        /// </summary>
        public double CalculateSx()
        {
            return Izz / Math.Max(CalculateCentroidY(), Ydistance - CalculateCentroidY());
        }

        public double CalculateSy()
        {
            return Iyy / Math.Max(CalculateCentroidZ(), Zdistance - CalculateCentroidZ());
        }

        /// <summary>
        /// Plastic moduli of the leg and the bottom flange; local Y runs along the flange, and in
        /// the horizontal orientations Y is local Y, otherwise local Z.
        /// </summary>
        public double CalculateZx()
        {
            return ShapePropertiesCalculator.CalculatePlasticModulus(GetLocalRectangles(), IsOrientationHorizontal());
        }

        public double CalculateZy()
        {
            return ShapePropertiesCalculator.CalculatePlasticModulus(GetLocalRectangles(), !IsOrientationHorizontal());
        }

        private double[][] GetLocalRectangles()
        {
            // Each row gives bounds along local Y, then local Z. The flange covers 0..Width by
            // 0..ThicknessBottom and the leg 0..Thickness by ThicknessBottom..Height, so the two
            // rectangles touch without overlapping.
            return new[]
            {
                new[] { 0, Width, 0, ThicknessBottom },
                new[] { 0, Thickness, ThicknessBottom, Height }
            };
        }

        /// <summary>
        /// For example, height 100, flange 60 by 10 and leg 8 give areas 600 and 720 at 30 and 4,
        /// so 20880 / 1320 ≈ 15.82.
        /// </summary>
        private double CalculateCentroidLocalY()
        {
            double areaLeg = (Height - ThicknessBottom) * Thickness;
            double areaFlange = Width * ThicknessBottom;

            double legX = Thickness / 2;
            double flangeX = Width / 2;

            return (areaFlange * flangeX + areaLeg * legX) / (areaFlange + areaLeg);
        }

        /// <summary>
        /// With the same example, 600 at 5 and 720 at 55 give 42600 / 1320 ≈ 32.27, measured from
        /// the flange's bottom face.
        /// </summary>
        private double CalculateCentroidLocalZ()
        {
            double areaLeg = (Height - ThicknessBottom) * Thickness;
            double areaFlange = Width * ThicknessBottom;

            double legY = (Height - ThicknessBottom) / 2 + ThicknessBottom;
            double flangeY = ThicknessBottom / 2;

            return (areaFlange * flangeY + areaLeg * legY) / (areaFlange + areaLeg);
        }
    }
}
