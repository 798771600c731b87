using ModelInterface.Shape;
using System;

namespace Entity.Shapes
{
  /// <summary>
  /// Base abstract class for C-beam shape from rolling data, implements section properties calculations
  /// Note: IShapeThickness and ISectionModulus  are coded from Nastran 76 beam PBEAML documents
  /// </summary>
  public abstract class FemShapeChannelBase : FemShape, IShapeThickness, ISectionModulus, ICentroid, IGetSymmetric, IShapeFlange
  {
    /// <summary>
    /// [m], [in]
    /// </summary>
    public abstract double WebHeight { get; protected set; }
    /// <summary>
    /// [m], [in]
    /// </summary>
    public abstract double TopFlangeWidth { get; protected set; }
    /// <summary>
    /// [m], [in]
    /// </summary>
    public abstract double BottomFlangeWidth { get; protected set; }
    /// <summary>
    /// [m], [in]
    /// </summary>
    public abstract double TopFlangeThickness { get; protected set; }
    /// <summary>
    /// [m], [in]
    /// </summary>
    public abstract double BottomFlangeThickness { get; protected set; }
    /// <summary>
    /// [m], [in]
    /// </summary>
    public abstract double WebThickness { get; protected set; }

    /// <summary>
    /// Returns whether Z-axis is along web
    /// </summary>
    /// <returns></returns>
    public abstract bool IsZAxisAlongWeb();

    /// <summary>
    /// sts-LPILE: reported "Shape Properties" in result dat, used also for CHART2PART translator
    /// </summary>
    public override DaltedorShapeType DaltedorSectionType => DaltedorShapeType.CBeam;

    // Interface methods
    #region IShape methods
    /// <summary>
    /// [m], [in]
    /// </summary>
    public double Thickness
    {
      // Thickness is an alias for the web thickness, so writing it changes WebThickness too.
      get { return WebThickness; }
      protected set { WebThickness = value; }
    }

    /// <summary>
    /// [m], [in]
    /// </summary>
    public double MinFlangeWidth => Math.Min(BottomFlangeWidth, TopFlangeWidth);

    /// <summary>
    /// [m], [in]
    /// </summary>
    public double MinFlangeThickness => Math.Min(BottomFlangeThickness, TopFlangeThickness);

    /// <summary>
    /// Uses the full web height, flange overlap included, so this is larger than the clear web area
    /// between flanges.
    /// </summary>
    public double WebArea => WebHeight * WebThickness;

    /// <summary>
    /// Clear web height between the flanges; e.g. height 10, flanges 1 and 1.5 gives 7.5.
    /// </summary>
    public double WebHeightNoFlanges => WebHeight - TopFlangeThickness - BottomFlangeThickness;

    /// <summary>
    /// Area of the equivalent symmetric channel built from the thinner and narrower flange; e.g.
    /// H=10, tf=1, bf=4, tw=0.5 gives 8*0.5 + 2*4*1 = 12.
    /// </summary>
    public double AreaSymmetric => (Height - 2 * MinFlangeThickness) * WebThickness + 2 * (MinFlangeWidth * MinFlangeThickness);
   /// <summary>
   /// Constructor
   /// </summary>
   /// <param name="vpval"></param>
   /// <param name="endA"></param>
    protected FemShapeChannelBase(double[] vpval, bool endA) : base(vpval, endA) { }

    protected FemShapeChannelBase(string title) : base(title) { }

    /// <summary>
    /// Elastic section modulus Sx, used for beams
    /// </summary>
    /// <returns></returns>
    public double CalculateSx()
    {
       // Passes the smaller flange width and thickness, so the result is the modulus of the
       // symmetric equivalent and never exceeds that of a section using the larger flange.
       return ShapePropertiesCalculator.CalculateSxForCBeam(WebHeight, MinFlangeWidth, MinFlangeThickness, WebThickness);
    }

    /// <summary>
    /// Elastic section modulus Sy, used for beams
    /// </summary>
    /// <returns></returns>
    public double CalculateSy()
    {
       return ShapePropertiesCalculator.CalculateSyForCBeam(Height, MinFlangeWidth, MinFlangeThickness, WebThickness);
    }

    /// <summary>
    /// Plastic section modulus Zx, used for beams
    /// </summary>
    /// <returns></returns>
    public virtual double CalculateZx()
    {
       // Plastic moduli always come from the symmetric equivalent; subclasses may override with
       // exact values.
       return CalculateZxSymmetric();
    }

    /// <summary>
    /// Plastic section modulus Zy, used for beams
    /// </summary>
    /// <returns></returns>
    public virtual double CalculateZy()
    {
       return CalculateZySymmetric();
    }

   /// <summary>
   /// Centroid position in local coordinate system, with origin in most left point of shape
   /// </summary>
   /// <returns></returns>
   public override double CalculateCentroidY()
   {
      // In vertical orientation the local axes swap, so Y takes the Z-direction centroid and vice
      // versa.
      return IsOrientationHorizontal() ? CalculateCentroidLocalY() : CalculateCentroidLocalZ();
   }

   /// <summary>
   /// Centroid position in local coordinate system, with origin in most left point of shape
   /// </summary>
   /// <returns></returns>
   public override double CalculateCentroidZ()
   {
      return IsOrientationHorizontal() ? CalculateCentroidLocalZ() : CalculateCentroidLocalY();
   }

   /// <summary>
   /// Centroid position in local Y axis, with origin in most left point of shape
   /// </summary>
   /// <returns></returns>
   protected double CalculateCentroidLocalY()
    {
       double botFlangeArea = BottomFlangeWidth * BottomFlangeThickness;
       double topFlangeArea = TopFlangeWidth * TopFlangeThickness;
       // Web is taken between the flanges so no area is counted twice.
       double webArea = (Height - TopFlangeThickness - BottomFlangeThickness) * Thickness;

       double botFlangeCentroidY = BottomFlangeWidth / 2;
       // The web lies at the left edge, so its centroid is half its thickness from the origin.
       double webCentroidY = Thickness / 2;
       double topFlangeCentroidY = TopFlangeWidth / 2;

       // Area-weighted mean; a zero total area divides by zero and yields NaN or infinity.
       return (botFlangeArea * botFlangeCentroidY + webArea * webCentroidY + topFlangeArea * topFlangeCentroidY) / (botFlangeArea + webArea + topFlangeArea);
    }

    /// <summary>
    /// Centroid position in local Z axis, with origin in most left point of shape
    /// </summary>
    /// <returns></returns>
    protected double CalculateCentroidLocalZ()
    {
       double botFlangeArea = BottomFlangeWidth * BottomFlangeThickness;
       double topFlangeArea = TopFlangeWidth * TopFlangeThickness;
       double webArea = (Height - TopFlangeThickness - BottomFlangeThickness) * Thickness;

       double botFlangeCentroidZ = BottomFlangeThickness / 2;
       double topFlangeCentroidZ = Height - TopFlangeThickness / 2;
       // Web centroid sits mid-way up the clear span above the bottom flange; e.g. H=10, tb=1,
       // tt=2 gives 1 + 7/2 = 4.5.
       double webCentroidZ = BottomFlangeThickness + (Height - TopFlangeThickness - BottomFlangeThickness) / 2;

       return (botFlangeArea * botFlangeCentroidZ + webArea * webCentroidZ + topFlangeArea * topFlangeCentroidZ) / (botFlangeArea + webArea + topFlangeArea);
    }

    /// <summary>
    /// Returns whether shape has single symmetry
    /// </summary>
    /// <returns></returns>
    public bool IsSymmetric()
    {
        // For a channel "symmetric" means symmetric about the web-normal axis only;
        // IsDoubleSymmetric is always false.
        return IsSingleSymmetric();
    }

    /// <summary>
    /// Returns whether shape has single symmetry
    /// </summary>
    /// <returns></returns>
    public override bool IsSingleSymmetric()
    {
        // Tolerance 1e-10 absorbs floating-point noise from parsed dimensions.
        return TopFlangeThickness.IsEqual(BottomFlangeThickness, 1e-10) && TopFlangeWidth.IsEqual(BottomFlangeWidth, 1e-10);
    }

    /// <summary>
    /// Always returns false
    /// </summary>
    /// <returns></returns>
    public override bool IsDoubleSymmetric()
    {
       return false;
    }

    /// <summary>
    /// Creates smallest symmetric shape possible that is downwards compatible
    /// </summary>
    /// <returns></returns>
    public IShape GetSymmetric()
    {
      // Returns null when the factory does not produce a channel for this shape type.
      if ((FemShape.CreateWithoutProperties(Type, FemDimensions, EndA) is FemShapeChannelBase symmetricShape) == false)
        return null;
      // CopyData runs before the flanges are reduced, so the copy starts from this shape's own
      // dimensions.
      symmetricShape.CopyData(this);
      symmetricShape.Name = Name ?? "Symmetric";
      // Already symmetric shapes are returned as an unchanged copy.
      if (IsSingleSymmetric())
        return symmetricShape;

      // Both flanges shrink to the smaller thickness and width, so the equivalent never has more
      // material than the original.
      double thickness = Math.Min(BottomFlangeThickness, TopFlangeThickness);
      double width = Math.Min(TopFlangeWidth, BottomFlangeWidth);
      symmetricShape.BottomFlangeThickness = thickness;
      symmetricShape.TopFlangeThickness = thickness;
      symmetricShape.BottomFlangeWidth = width;
      symmetricShape.TopFlangeWidth = width;
      return symmetricShape;
    }

    /// <summary>
    /// Major moment of inertia Iyy after transforming to equivalent symmetric shape
    /// </summary>
    public double IyySymmetric()
    {
      return IsZAxisAlongWeb() ? CalculateImajorSymmetric() : CalculateIminorSymmetric();
    }

    /// <summary>
    /// Minor moment of inertia Izz after transforming to equivalent symmetric shape
    /// </summary>
    public double IzzSymmetric()
    {
      return IsZAxisAlongWeb() ? CalculateIminorSymmetric() : CalculateImajorSymmetric();
    }

    /// <summary>
    /// Transformed equivalent distance of horizontal line from centroid to the Ymax side of shape
    /// </summary>
    public double YcMaxSymmetric()
    {
      // Across the web the channel is unsymmetric, so the two fibre distances differ; along the
      // web they are both Height / 2.
      return IsZAxisAlongWeb() ? MinFlangeWidth - CalculateCentroidMinorSymmetric() : Height / 2;
    }

    /// <summary>
    /// Transformed equivalent distance of horizontal line from centroid to the Zmax side of shape
    /// </summary>
    public double ZcMaxSymmetric()
    {
      return IsZAxisAlongWeb() ? Height / 2 : MinFlangeWidth - CalculateCentroidMinorSymmetric();
    }

    /// <summary>
    /// Transformed equivalent distance of horizontal line from centroid to the Ymin side of shape
    /// </summary>
    public double YcMinSymmetric()
    {
      return IsZAxisAlongWeb() ? CalculateCentroidMinorSymmetric() : Height / 2;
    }

    /// <summary>
    /// Transformed equivalent distance of horizontal line from centroid to the Zmin side of shape
    /// </summary>
    public double ZcMinSymmetric()
    {
      return IsZAxisAlongWeb() ? Height / 2 : CalculateCentroidMinorSymmetric();
    }

    // Symmetric shape property calculations 
    private double CalculateImajorSymmetric()
    {
      // Clear web height between flanges; flange overlap is counted in the flange terms.
      double webImajor = 1 / 12.0 * WebThickness * Math.Pow(WebHeight - 2 * MinFlangeThickness, 3);
      double flangeArea = MinFlangeWidth * MinFlangeThickness;
      double flangeImajor = 1 / 12.0 * MinFlangeWidth * Math.Pow(MinFlangeThickness, 3);
      // Parallel-axis offset from mid-height to each flange's mid-thickness; e.g. WebHeight 10, tf
      // 1 gives 4.5.
      double flangeCentroidDistanceFromCentroid = WebHeight / 2 - MinFlangeThickness / 2;
      return webImajor + 2 * flangeImajor + 2 * flangeArea * Math.Pow(flangeCentroidDistanceFromCentroid, 2);
    }

    /// <summary>
    /// Minor moment of inertia for symmetric shape, calculated as distance from centroid of minor axis + web + flanges
    /// </summary>
    /// <returns></returns>
    private double CalculateIminorSymmetric()
    {
      double flangeArea = MinFlangeThickness * MinFlangeWidth;
      double flangeImi = 1 / 12.0 * MinFlangeThickness * Math.Pow(MinFlangeWidth, 3);
      double webImi = 1 / 12.0 * (WebHeight - 2 * MinFlangeThickness) * Math.Pow(WebThickness, 3);
      double distanceFlange = CalculateCentroidMinorSymmetric();
      // Abs keeps the squared offset independent of which side of the centroid the part lies.
      double distanceFlangeToCentroid = Math.Abs(MinFlangeWidth / 2 - distanceFlange);
      double webArea = (Height - 2 * MinFlangeThickness) * WebThickness;
      double distanceWebToCentroid = Math.Abs(WebThickness / 2 - distanceFlange);
      return webImi + webArea * Math.Pow(distanceWebToCentroid, 2) + 2 * flangeImi + 2 * flangeArea * Math.Pow(distanceFlangeToCentroid, 2);
    }

    /// <summary>
    /// Distance from centroid of minor axis of symmetric shape
    /// </summary>
    /// <returns></returns>
    private double CalculateCentroidMinorSymmetric()
    {
      double botFlangeArea = MinFlangeWidth * MinFlangeThickness;
      double topFlangeArea = MinFlangeWidth * MinFlangeThickness;
      // Uses Height, while CalculateImajorSymmetric uses WebHeight; the two are the same dimension
      // only if the subclass sets them equal.
      double webArea = ((Height - 2 * MinFlangeThickness) * Thickness);

      double botFlangeCentroidY = MinFlangeWidth / 2;
      double webCentroidY = Thickness / 2;
      double topFlangeCentroidY = MinFlangeWidth / 2;

      // Measured from the back of the web; e.g. bf=4, tf=1, H=10, tw=0.5 gives (4*2+4*2+4*0.25)/12
      // ≈ 1.42.
      return (botFlangeArea * botFlangeCentroidY + webArea * webCentroidY + topFlangeArea * topFlangeCentroidY) / (botFlangeArea + webArea + topFlangeArea);
    }

    // Symmetric shape plastic section modulus calculations
    private double CalculateZxSymmetric()
    {
      // Horizontal orientation bends about the axis normal to the web, which uses the flange-split
      // formula; otherwise the calculator's C-beam Zy is used.
      return IsOrientationHorizontal() ? CalculatePlasticSectionModulusFlangeSymmetric() : ShapePropertiesCalculator.CalculateZyForCBeam(Height, MinFlangeWidth, MinFlangeThickness, WebThickness);
    }

    private double CalculateZySymmetric()
    {
      return IsOrientationHorizontal() ? ShapePropertiesCalculator.CalculateZyForCBeam(Height, MinFlangeWidth, MinFlangeThickness, WebThickness) : CalculatePlasticSectionModulusFlangeSymmetric();
    }

    /// <summary>
    /// Sums first moments of area on each side of the plastic neutral axis, measured from the web
    /// back; flanges are split at that axis into an inner and an outer part.
    /// </summary>
    private double CalculatePlasticSectionModulusFlangeSymmetric()
    {
      double plasticNeutralAxis = CalculatePlasticNeutralAxisFlangeSymmetric();

      double areaWeb = (Height - 2 * MinFlangeThickness) * WebThickness;
      double cntrdStemWeb = plasticNeutralAxis - WebThickness / 2;
      double zx_web = areaWeb * cntrdStemWeb;

      double areaTopFlange1 = plasticNeutralAxis * MinFlangeThickness;
      double cntrdStemTopFlange1 = plasticNeutralAxis / 2.0;
      double zx_topFlange1 = areaTopFlange1 * cntrdStemTopFlange1;

      double areaBottomFlange1 = plasticNeutralAxis * MinFlangeThickness;
      double cntrdStemBottomFlange1 = plasticNeutralAxis / 2.0;
      double zx_bottomFlange1 = areaBottomFlange1 * cntrdStemBottomFlange1;

      double areaTopFlange2 = (MinFlangeWidth - plasticNeutralAxis) * MinFlangeThickness;
      double cntrdStemTopFlange2 = (MinFlangeWidth - plasticNeutralAxis) / 2.0;
      double zx_topFlange2 = areaTopFlange2 * cntrdStemTopFlange2;

      double areaBottomFlange2 = (MinFlangeWidth - plasticNeutralAxis) * MinFlangeThickness;
      double cntrdStemBottomFlange2 = (MinFlangeWidth - plasticNeutralAxis) / 2.0;
      double zx_bottomFlange2 = areaBottomFlange2 * cntrdStemBottomFlange2;

      return zx_web + zx_topFlange1 + zx_bottomFlange1 + zx_topFlange2 + zx_bottomFlange2;
    }

    private double CalculatePlasticNeutralAxisFlangeSymmetric()
    {
      // First guess puts the axis within the flanges, so half of the total area lies on each side;
      // valid only while it lies beyond the web.
      double plasticNeutralAxis = (MinFlangeWidth - (WebHeight - 2 * MinFlangeThickness) * WebThickness / (2 * MinFlangeThickness)) / 2;
      if (plasticNeutralAxis > WebThickness)
        return plasticNeutralAxis;
      // When the first guess falls inside the web, a second formula places the axis just past
      // mid-web instead.
      return WebThickness / 2 + (MinFlangeWidth - WebThickness) * MinFlangeThickness / Height;
    }
    #endregion
  }
}
