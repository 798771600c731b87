using ModelInterface.Shape;

namespace Entity.Shapes
{
  /// <summary>
  /// Base abstract class for circular tube shape from rolling data, implements section properties calculations
  /// Notes: IShapeThickness and ISectionModulus are coded from Nastran 76 beam PBEAML documents
  /// </summary>
  public abstract class FemShapeCircularTubeBase : FemShape, IShapeCircularTube, IShapeRadius, IShapeThickness, ISectionModulus, ICentroid
  {

    /// <summary>
    /// [m], [in]
    /// </summary>
    public abstract double Radius { get; protected set; }

    /// <summary>
    /// [m], [in]
    /// </summary>
    public abstract double Thickness { get; protected set; }

    /// <summary>
    /// sts-LPILE: reported "Shape Properties" in result dat, used also for CHART2PART translator
    /// </summary>
    /// <returns></returns>
    public override DaltedorShapeType DaltedorSectionType => DaltedorShapeType.CircleTube;

    // Interface methods
    #region IShape methods
    /// <summary>
    /// [m], [in]
    /// </summary>
    public double Diameter => 2 * Radius;

   /// <summary>
   /// Constructor
   /// </summary>
   /// <param name="vpval"></param>
   /// <param name="endA"></param>
    protected FemShapeCircularTubeBase(double[] vpval, bool endA) : base(vpval, endA) { }

    protected FemShapeCircularTubeBase(string title) : base(title) { }

    /// <summary>
    /// Elastic section modulus Sx, used for beams
    /// </summary>
    /// <returns></returns>
    public double CalculateSx()
    {
        // A tube is round, so both axes share the same elastic and plastic moduli.
        return ShapePropertiesCalculator.CalculateSpForCircularTube(Diameter, Thickness);
    }

    /// <summary>
    /// Elastic section modulus Sy, used for beams
    /// </summary>
    /// <returns></returns>
    public double CalculateSy()
    {
       return ShapePropertiesCalculator.CalculateSpForCircularTube(Diameter, Thickness);
    }

    /// <summary>
    /// Plastic section modulus Zx, used for beams
    /// </summary>
    /// <returns></returns>
    public double CalculateZx()
    {
        return ShapePropertiesCalculator.CalculateZpForCircularTube(Diameter, Thickness);
    }

    /// <summary>
    /// Plastic section modulus Zy, used for beams
    /// </summary>
    /// <returns></returns>
    public double CalculateZy()
    {
        return ShapePropertiesCalculator.CalculateZpForCircularTube(Diameter, Thickness);
    }

    /// <summary>
    /// A circular tube is symmetric about every axis, so all symmetry checks return true.
    /// </summary>
    public bool IsSymmetric()
    {
      return true;
    }

    /// <summary>
    /// Centroid position in local Y axis, with origin in most left point of shape
    /// </summary>
    /// <returns></returns>
    public override double CalculateCentroidY()
    {
      // Centroid is the circle centre, one radius in from the bounding square's edge.
      return Radius;
    }

    /// <summary>
    /// Centroid position in local Z axis, with origin in most left point of shape
    /// </summary>
    /// <returns></returns>
    public override double CalculateCentroidZ()
    {
      return Radius;
    }

    public override bool IsSingleSymmetric()
    {
      return true;
    }

    public override bool IsDoubleSymmetric()
    {
      return true;
    }
    #endregion
  }
}
