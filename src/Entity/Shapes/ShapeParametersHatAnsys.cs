/*
 * Plain value set of the nine hat-section sizes, which the FemShapeAnsysHat constructor copies one
 * by one into its dimension array.
 */
namespace Entity.Shapes
{
    public struct ShapeParametersHatAnsys
    {
        public double Height { get; set; }
        public double WidthTop { get; set; }
        public double WidthBottomLeft { get; set; }
        public double WidthBottomRight{ get; set; }
        public double ThicknessTop { get; set; }
        public double ThicknessBottomLeft { get; set; }
        public double ThicknessBottomRight { get; set; }
        public double ThicknessLeft { get; set; }
        public double ThicknessRight { get; set; }
    }
}
