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
  /// Rolling data section for solid circular tube
  /// </summary>
  public class FemShapeCircularTube : FemShapeCircularTubeBase, ISectionMidplaneCircle, IFemapDimensions, IShapeAreaCalculated
  {

#region Section implemented methods
   public override Bitmap GetPicture => Properties.Resources.CircularTube;

    /// <summary>
    /// sts-LPILE: reported "Shape Properties" in result dat, used also for CHART2PART translator
    /// </summary>
    /// <returns></returns>
    public override DaltedorShapeType DaltedorSectionType => DaltedorShapeType.CircleTube;


    public override SectionStiffenedType StiffenedType => SectionStiffenedType.Unstiffened;
#endregion

    // Interface methods
    #region IShape methods
    public override double Height => Radius * 2;
    public override double Width => 2 * Radius;

    /// <summary>
    /// [m], [in]
    /// </summary>
    public override double Radius
    {
      // Slot 0 is the outer radius and slot 1 the wall thickness.
      get { return FemDimensions[0]; }
      protected set { FemDimensions[0] = value; }
    }

    /// <summary>
    /// [m], [in]
    /// </summary>
    public override double Thickness
    {
      get { return FemDimensions[1]; }
      protected set { FemDimensions[1] = value; }
    }

    /// <summary>
    /// Section Type
    /// </summary>
    public override ShapeType Type => ShapeType.CircularTubeSection;

    /// <summary>
    /// Returns Bitmap with circle drawn around (0, 0), with its radius and thickness with values.
    /// </summary>
    /// <returns></returns>
    public override Bitmap GetDescriptionPicture(int width, int height, bool showAxis, bool showPoints, bool showPointNumbers,
      Font          font)
    {
      var points = GetShapePoints();
      var dimensionsToWrite = new List<DimensionsHolder>
      {
        new DimensionsHolder(Radius, DimensionsDrawer.TypeOfLine.HorizontalLine, new PointF(0, 0),
          new PointF((float)(Radius * Math.Cos(2 * Math.PI / 3.0)), (float)(Radius * Math.Sin(2 * Math.PI / 3.0)))),
        new DimensionsHolder(Thickness, DimensionsDrawer.TypeOfLine.VerticalInsideWithouLines, new PointF(0, (float)(-Radius)),
          new PointF(0, (float)(-Radius + Thickness)))
      };
      var insidePoints = GetShapeInnerPoints();
      var squareDrawer = new CircleDrawer();
      return squareDrawer.GetBitmap(width, height, Width, Height, points, insidePoints, Orientation, IsNastranSection,
        dimensionsToWrite, font);
    }

    /// <summary>
    /// Locate points of shape for display
    /// </summary>
    /// <returns></returns>
    protected List<PointF> GetShapePoints()
    {
      var points = new List<PointF>
      {
        new PointF((float)(-Radius), (float)(-Radius)),
        new PointF((float)Radius, (float)(Radius))
      };
      return points;
    }

    /// <summary>
    /// Inner bounding square is the outer one shrunk by the wall thickness on each side; a
    /// thickness over the radius turns it inside out.
    /// </summary>
    protected List<PointF> GetShapeInnerPoints()
    {
      var points = new List<PointF>
      {
        new PointF((float)(-Radius+Thickness), (float)(-Radius+Thickness)),
        new PointF((float)(Radius-Thickness), (float)(Radius-Thickness))
      };
      return points;
    }

    /// <summary>
    /// Returns daltedor parameters from rolling data table for specified section
    /// </summary>
    protected override void ParseDimensions(double[] vpval)
    {
      // Both slots must exist before the Radius and Thickness setters write into them.
      FemDimensions = new double[2];
      Radius = vpval[40 + DimOffset];
      // Thickness comes from slot 45 of the table row, shifted by DimOffset.
      Thickness = vpval[45 + DimOffset];
    }

    protected override void InitDimensionsNames()
    {
      DimensionsNames = new[] { "r", "t" };
    }

    public FemShapeCircularTube(double[] vpval, bool endA) : base(vpval, endA)
    {
    }

    /// <summary>
    /// Builds a tube directly from radius and wall thickness with an empty title.
    /// </summary>
    public FemShapeCircularTube(double radius, double thickness) : base("")
    {
      FemDimensions = new double[2];
      Radius = radius;
      Thickness = thickness;
    }

#endregion

    #region ISectionMidplaneCircle methods
    double ISectionMidplaneCircle.MiddleRadius()
    {
      // Midplane radius lies half a wall in from the outer radius; e.g. r=10, t=2 gives 9.
      var middleRadius = Radius - (Thickness / 2);
      return middleRadius;
    }

    double ISectionMidplaneCircle.ShapeThickness()
    {
      return Thickness;
    }
    #endregion

    #region IPointPair methods
    /// <summary>
    /// Returns point pairs for external thickness
    /// </summary>
    /// <returns></returns>
    public override List<PointPair> GetPointPairs()
    {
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
      return Thickness;
    }
    #endregion

    #region IFemapDimensions
    public double[] GetDimensions()
    {
      // Thickness goes in the sixth slot of the layout shared with the bar.
      return new[] { Radius, 0, 0, 0, 0, Thickness };
    }
    #endregion

    #region IShapeAreaCalculated
    public double GetArea()
    {
      // Outer disk minus inner disk; e.g. D=20, t=2 gives π(400-256)/4 = 36π.
      return Math.PI * Diameter * Diameter / 4 - Math.PI * (Diameter - 2 * Thickness) * (Diameter - 2 * Thickness) / 4;
    }
    #endregion
}
}
