using System;
using System.Collections.Generic;
using System.Drawing;
using ModelInterface;
using ModelInterface.Shape;
using Math = System.Math;
using Size = System.Drawing.Size;

namespace Entity.Shapes
{
  /// <summary>
  /// Rolling data Circular Bar section
  /// </summary>
  public class FemShapeCircularBar : FemShape, IShapeRadius,
                                              ISectionMidplaneCircle, IShapeCircularBar, IFemapDimensions, IShapeAreaCalculated
  {
    // Category Interface
    #region Section implemented methods

    /// <summary>
    /// sts-LPILE: reported "Shape Properties" in result dat, used also for CHART2PART translator
    /// </summary>
    /// <returns></returns>
    public override DaltedorShapeType DaltedorSectionType => DaltedorShapeType.CircleBar;

    /// <summary>
    /// Picture comes from the embedded resources.
    /// </summary>
    public override Bitmap GetPicture => Properties.Resources.CircularBar;

    public override SectionStiffenedType StiffenedType => SectionStiffenedType.Unstiffened;

    #endregion

    // Interface methods
    #region IShape methods

    public override double Height => Radius * 2;
    public override double Width => 2 * Radius;

    /// <summary>
    /// Radius property
    /// </summary>
    public double Radius
    {
      // The single stored dimension is the radius; FemDimensions must hold at least one entry
      // before use.
      get { return FemDimensions[0]; }
      private set { FemDimensions[0] = value; }
    }

    /// <summary>
    /// Diameter property
    /// </summary>
    public double Diameter => 2 * Radius;

    /// <summary>
    /// Section Type
    /// </summary>
    public override ShapeType Type => ShapeType.CircularBarSection;

    /// <summary>
    /// Returns Bitmap with Circle drawn arround (0, 0), and its radius with value.
    /// </summary>
    /// <returns></returns>
    public override Bitmap GetDescriptionPicture(int width, int height, bool showAxis, bool showPoints, bool showPointNumbers,
      Font          font)
    {
      // The two corners of the bounding square are what the drawer needs for the circle.
      var points = GetShapePoints();
      // Radius leader is drawn from the centre to the point at 120 degrees on the circle.
      var dimensionsToWrite = new List<DimensionsHolder>
      {
        new DimensionsHolder(Radius, DimensionsDrawer.TypeOfLine.HorizontalLine, new PointF(0, 0),
          new PointF((float)(Radius * Math.Cos(2 * Math.PI / 3.0)), (float)(Radius * Math.Sin(2 * Math.PI / 3.0))))
      };
      var circleDrawer = new CircleDrawer();
      return circleDrawer.GetBitmap(width, height, Width, Height, points,
        new List<PointF> { new PointF(0, 0), new PointF(0, 0) }, Orientation, IsNastranSection, dimensionsToWrite, font);
    }

    /// <summary>
    /// Locate points of shape for display
    /// </summary>
    /// <returns></returns>
    private List<PointF> GetShapePoints()
    {
      var points = new List<PointF>
      {
        new PointF((float)-Radius, (float)(-Radius)),
        new PointF((float)Radius, (float)Radius)
      };
      return points;
    }


    /// <summary>
    /// Returns point pairs for external thickness
    /// </summary>
    /// <returns></returns>
    public override List<PointPair> GetPointPairs()
    {
      // A solid round has no wall segments, so there are no point pairs or part thicknesses.
      return new List<PointPair>();
    }

    /// <summary>
    /// Returns list of thickness properties for each part of shape for external thickness
    /// </summary>
    /// <returns></returns>
    public override List<double> GetThicknessesForEachPart()
    {
      return new List<double>();
    }

    /// <summary>
    /// Returns thickness of shape
    /// </summary>
    /// <returns></returns>
    public override double GetThickness()
    {
      // For a solid bar the whole diameter is reported as thickness.
      return Radius * 2;
    }

    /// <summary>
    /// Returns daltedor parameters from rolling data table for specified section
    /// </summary>
    protected override void ParseDimensions(double[] vpval)
    {
      // Array is replaced before Radius is set, since the setter writes into FemDimensions.
      FemDimensions = new double[1];
      // Radius is read from slot 40 of the table row, shifted by DimOffset.
      Radius = vpval[40 + DimOffset];
    }

    protected override void InitDimensionsNames()
    {
      DimensionsNames = new[] { "r" };
    }

    // Centroid calculations
    /// <summary>
    /// [m], [in] Centroid position along Y axis, with respect to left upper corner of shape
    /// </summary>
    /// <returns></returns>
    public override double CalculateCentroidY()
    {
      // Centroid sits one radius in from the corner in both directions.
      return Radius;
    }

    /// <summary>
    /// [m], [in] Centroid position along Z axis, with respect to left upper corner of shape
    /// </summary>
    /// <returns></returns>
    public override double CalculateCentroidZ()
    {
      return Radius;
    }

    public FemShapeCircularBar(double[] vpval, bool endA) : base(vpval, endA)
    {
    }

    #endregion
    #region ISectionMidplaneCircle

    double ISectionMidplaneCircle.MiddleRadius()
    {
      return Radius;
    }

    double ISectionMidplaneCircle.ShapeThickness()
    {
      // Zero wall thickness tells midplane users the bar is a solid circle of MiddleRadius.
      return 0;
    }
    #endregion

    #region IFemapDimensions

    public double[] GetDimensions()
    {
      // Six-entry dimension layout with only the first slot used by the bar.
      return new[] { Radius, 0, 0, 0, 0, 0 };
    }
    #endregion

    #region IShapeAreaCalculated
    public double GetArea()
    {
      // πd²/4; e.g. r=1 gives π.
      return Math.PI * Diameter * Diameter / 4;
    }
    #endregion
}
}
