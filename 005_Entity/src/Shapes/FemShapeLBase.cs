using ModelInterface.Shape;

namespace Entity.Shapes
{
    public abstract partial class FemShapeLBase : FemShape, IShapeThickness, ISectionModulus, ICentroid
    {
        public abstract double ThicknessBottom { get; protected set; }

        public abstract double Thickness { get; protected set; }

        public override ModelInterface.Shape.DaltedorShapeType DaltedorSectionType => ModelInterface.Shape.DaltedorShapeType.GL_SN;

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
            if (Orientation == OrientDirection.Positive_Z_POINTS_TO_MAJOR_AXIS |
                Orientation == OrientDirection.Negative_Z_POINTS_TO_MAJOR_AXIS)
            {
                return CalculateCentroidLocalY();
            }
            //OrientDirection.Positive_Z_POINTS_TO_MINOR_AXIS | OrientDirection.Negative_Z_POINTS_TO_MINOR_AXIS
            return CalculateCentroidLocalZ();
        }
        public override double CalculateCentroidZ()
        {
            if (Orientation == OrientDirection.Positive_Z_POINTS_TO_MAJOR_AXIS |
                Orientation == OrientDirection.Negative_Z_POINTS_TO_MAJOR_AXIS)
            {
                return CalculateCentroidLocalZ();
            }
            //OrientDirection.Positive_Z_POINTS_TO_MINOR_AXIS | OrientDirection.Negative_Z_POINTS_TO_MINOR_AXIS
            return CalculateCentroidLocalY();
        }

        private double CalculateCentroidLocalY()
        {
            // The leg stands on the full-width bottom flange, and its width is the leg thickness.
            // Coordinates are measured from the outer corner.
            double areaLeg = (Height - ThicknessBottom) * Thickness;
            double areaFlange = Width * ThicknessBottom;

            double legX = Thickness / 2;
            double flangeX = Width / 2;

            // Example: h=100, w=80, t=tb=10 gives (800·40 + 900·5)/1700 ≈ 21.47. Zero total area
            // gives NaN.
            return (areaFlange * flangeX + areaLeg * legX) / (areaFlange + areaLeg);
        }

        private double CalculateCentroidLocalZ()
        {
            double areaLeg = (Height - ThicknessBottom) * Thickness;
            double areaFlange = Width * ThicknessBottom;

            // The leg centre is halfway up the part above the bottom flange.
            double legY = (Height - ThicknessBottom) / 2 + ThicknessBottom;
            double flangeY = ThicknessBottom / 2;

            return (areaFlange * flangeY + areaLeg * legY) / (areaFlange + areaLeg);
        }
    }
}
