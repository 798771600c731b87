namespace Entity.Shapes
{
    using Entity.Abstract;
    using Entity.Shapes;
    using ModelInterface.Shape;

    /// <summary>
    /// T profile; Thickness reports the flange value.
    /// </summary>
    public abstract class FemShapeTBase : FemShape, IShapeThickness, ISectionModulus, ICentroid
    {
        protected FemShapeTBase(double[] vpval, bool endA) : base(vpval, endA) { }

        protected FemShapeTBase(string title) : base(title) { }

        public abstract double ThicknessWeb { get; protected set; }
        public abstract double ThicknessFlange { get; protected set; }
        public double Thickness => ThicknessFlange;

        #region ShapeParameters
        /// <summary>
        /// Always true for this profile.
        /// </summary>
        public bool IsSymmetric()
        {
            return true;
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
        /// Web and flange are both centred at Width / 2, so the result is always Width / 2 whatever
        /// the thicknesses.
        /// </summary>
        protected double CalculateCentroidLocalY()
        {
            double webArea = Width * ThicknessWeb;

            // The flange length excludes the web thickness so the overlap is counted once.
            double flangeArea = (Height - ThicknessWeb) * ThicknessFlange;
            double flangeAreaMultipliedByDistance = flangeArea * Width / 2;

            double webAreaMultipliedByCentroid = webArea * Width / 2;
            return (flangeAreaMultipliedByDistance + webAreaMultipliedByCentroid) / (flangeArea + webArea);
        }
        /// <summary>
        /// Flange centre sits at (Height - ThicknessWeb) / 2 and the web centre half a web
        /// thickness below Height.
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
