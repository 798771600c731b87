/*
 * Describes a hollow trapezoidal tube by four values in FemDimensions (height, top width, bottom
 * width and one wall thickness) that ParseDimensions reads from the vpval array. Those values feed
 * three separate calculations: outer and inner outlines for the preview bitmap, a centroid used to
 * place the wall midlines returned by GetPointPairs, and the cross-section area. The drawing and
 * the centroid narrow the slanted walls horizontally by Thickness, while GetArea measures them
 * normal to the slant, so their inner areas differ slightly. Every computed member reads
 * FemDimensions, so all four values must be set first.
 */
namespace Entity.Shapes;

using CommonInterfaces;
using ModelInterface;
using ModelInterface.Shape;
using SharedResources;
using System;
using System.Collections.Generic;
using System.Drawing;

public class FemShapeTrapezoidalTube : FemShape, IShapeThickness, IFemapDimensions, IShapeAreaCalculated
{
    public override DaltedorShapeType DaltedorSectionType => DaltedorShapeType.TrapezoidalTube;

    public override SectionStiffenedType StiffenedType => SectionStiffenedType.Stiffened;

    public override double Height
    {
        get => this.FemDimensions[0];
        protected set => this.FemDimensions[0] = value;
    }

    /// <summary>
    /// Returns the larger of the two parallel widths, so the bounding width given to the drawer
    /// covers the wider edge whichever side it is on.
    /// </summary>
    public override double Width
    {
        get
        {
            if (this.WidthBottom > this.WidthTop)
                return this.WidthBottom;
            else
                return this.WidthTop;
        }
    }

    public double WidthTop
    {
        get => this.FemDimensions[1];
        set => this.FemDimensions[1] = value;
    }

    public double WidthBottom
    {
        get => this.FemDimensions[2];
        private set => this.FemDimensions[2] = value;
    }

    public double Thickness
    {
        get => this.FemDimensions[3];
        private set => this.FemDimensions[3] = value;
    }

    public override ShapeType Type => ShapeType.TrapezoidalTubeSection;

    /// <summary>
    /// Draws the outer and inner outlines as a polygon with a hole. The labels are the height at x
    /// = WidthBottom/2, each width on its own edge, and the thickness across the wall on the
    /// WidthBottom edge at x = 0.
    /// </summary>
    public override Bitmap GetDescriptionPicture(int width, int height, bool showAxis, bool showPoints, bool showPointNumbers, Font font)
    {
        List<PointF> points = this.GetShapePoints();
        List<PointF> innerPoints = this.GetShapeInnerPoints();

        List<DimensionsHolder> dimensions = new()
        {
            new DimensionsHolder(this.Height, DimensionsDrawer.TypeOfLine.VerticalArrow, new PointF((float)this.WidthBottom / 2, (float)(-this.Height / 2)), new PointF((float)this.WidthBottom / 2, (float)this.Height / 2)),
            new DimensionsHolder(this.WidthTop, DimensionsDrawer.TypeOfLine.HorizontalValueAtTop, new PointF((float)this.WidthTop / 2, (float)(-this.Height / 2)), new PointF((float)-this.WidthTop / 2, (float)(-this.Height / 2))),
            new DimensionsHolder(this.WidthBottom, DimensionsDrawer.TypeOfLine.HorizontalValueAtBottom, new PointF((float)this.WidthBottom / 2, (float)this.Height / 2), new PointF((float)-this.WidthBottom / 2, (float)this.Height / 2)),
            new DimensionsHolder(this.Thickness, DimensionsDrawer.TypeOfLine.VerticalInsideWithouLines, new PointF(0, (float)(this.Height / 2 - this.Thickness)), new PointF(0, (float)this.Height / 2))
        };

        PolygonDrawer drawer = new();
        return drawer.GetBitmapHole(width, height, this.Width, this.Height, points, innerPoints, this.Orientation, this.IsNastranSection, dimensions, font);
    }

    /// <summary>
    /// Corners are centred on the origin and ordered so the outline closes without crossing, with
    /// the WidthTop edge at y = -Height/2.
    /// </summary>
    private List<PointF> GetShapePoints()
    {
        List<PointF> result = new()
        {
            new PointF((float)-this.WidthTop / 2, (float)-this.Height / 2),
            new PointF((float)this.WidthTop / 2, (float)-this.Height / 2),
            new PointF((float)this.WidthBottom / 2, (float)this.Height / 2),
            new PointF((float)-this.WidthBottom / 2, (float)this.Height / 2),
        };

        return result;
    }

    /// <summary>
    /// Inner corners, in the same order as GetShapePoints. Each slanted inner edge is the outer
    /// edge moved inward horizontally by Thickness. heightOfTriangle is the distance from the
    /// WidthBottom edge to where the extended outer sides meet, and heightOfTriangleSmall is how
    /// far that meeting point moves when both sides shift.
    /// </summary>
    private List<PointF> GetShapeInnerPoints()
    {
        List<PointF> result = new();

        double heightOfTriangle = (this.WidthBottom * this.Height) / (this.WidthBottom - this.WidthTop);
        double heightOfTriangleSmall = (2 * this.Thickness * this.Height) / (this.WidthBottom - this.WidthTop);
        double widthAt0;
        double widthAtHeight;
        double innerHeight = this.Height - (2 * this.Thickness);

        // Equal widths divide by zero in the two triangle heights above, so this branch ignores
        // those values and insets a rectangle by Thickness on each side.
        if (this.WidthTop.IsEqual(this.WidthBottom))
        {
            widthAtHeight = this.WidthTop - (2 * this.Thickness);
            widthAt0 = this.WidthBottom - (2 * this.Thickness);
        }
        else
        {
            // The width at distance d from the meeting point is WidthBottom*(d -
            // heightOfTriangleSmall)/heightOfTriangle. Example: Height 10, WidthTop 6, WidthBottom
            // 10 and Thickness 1 give 25 and 5, so widthAtHeight is 4.4, widthAt0 is 7.6 and
            // innerHeight is 8.
            widthAtHeight = ((heightOfTriangle - heightOfTriangleSmall - this.Height + this.Thickness) / heightOfTriangle) * this.WidthBottom;
            widthAt0 = ((heightOfTriangle - this.Thickness - heightOfTriangleSmall) / heightOfTriangle) * this.WidthBottom;
        }

        result.Add(new PointF((float)-widthAtHeight / 2, (float)-innerHeight / 2));
        result.Add(new PointF((float)widthAtHeight / 2, (float)-innerHeight / 2));
        result.Add(new PointF((float)widthAt0 / 2, (float)innerHeight / 2));
        result.Add(new PointF((float)-widthAt0 / 2, (float)innerHeight / 2));

        return result;
    }

    /// <summary>
    /// The array is created before the setters because each setter indexes into it. Offsets 43 and
    /// 44 past DimOffset are not read.
    /// </summary>
    protected override void ParseDimensions(double[] vpval)
    {
        this.FemDimensions = new double[4];
        this.Height = vpval[40 + this.DimOffset];
        this.WidthTop = vpval[41 + this.DimOffset];
        this.WidthBottom = vpval[42 + this.DimOffset];
        this.Thickness = vpval[45 + this.DimOffset];
    }

    protected override void InitDimensionsNames() => this.DimensionsNames = new string[] { "h", "wt", "wb", "t" };

    /// <summary>
    /// Uses local Y when IsOrientationHorizontal is true and local Z otherwise; CalculateCentroidZ
    /// makes the opposite choice.
    /// </summary>
    public override double CalculateCentroidY()
    {
        return this.IsOrientationHorizontal() ? this.CalculateCentroidLocalY() : this.CalculateCentroidLocalZ();
    }

    public override double CalculateCentroidZ()
    {
        return this.IsOrientationHorizontal() ? this.CalculateCentroidLocalZ() : this.CalculateCentroidLocalY();
    }

    /// <summary>
    /// Both areas get the same lever arm, so the result reduces to WidthBottom/2 whenever the two
    /// areas differ. With equal widths and positive Height, Height/0 is infinite, Atan gives pi/2
    /// and deltaX is 0, so no separate branch is needed.
    /// </summary>
    private double CalculateCentroidLocalY()
    {
        double height = this.Height - (2 * this.Thickness);
        double heightTrapz = (this.WidthBottom - this.WidthTop) / 2;
        double angle = Math.Atan(this.Height / heightTrapz);
        // deltaX is the slant's horizontal run over a height of Thickness, and weight and
        // widthinner are the inner top and bottom widths. The example from the inner outline gives
        // deltaX 0.2, widths 4.4 and 7.6, outer area 80 and inner area 48.
        double deltaX = this.Thickness * Math.Tan((Math.PI / 2) - angle);
        double weight = this.WidthTop - (2 * (this.Thickness - deltaX));
        double widthinner = this.WidthBottom - (2 * (this.Thickness + deltaX));
        double areaouter = this.Height * (this.WidthTop + this.WidthBottom) / 2;
        double areainner = height * (weight + widthinner) / 2;
        return ((areaouter * (this.WidthBottom / 2)) - (areainner * (this.WidthBottom / 2))) / (areaouter - areainner);
    }

    /// <summary>
    /// The result is measured from the WidthBottom edge. Each trapezoid centroid is
    /// h(2a+b)/(3(a+b)), with b the bottom width. The inner centroid is shifted by Thickness
    /// because its base sits that far above the outer base. The example gives about 4.49.
    /// </summary>
    private double CalculateCentroidLocalZ()
    {
        double height = this.Height - (2 * this.Thickness);
        double heightTrapz = (this.WidthBottom - this.WidthTop) / 2;
        double angle = Math.Atan(this.Height / heightTrapz);
        double deltaX = this.Thickness * Math.Tan((Math.PI / 2) - angle);
        double weight = this.WidthTop - (2 * (this.Thickness - deltaX));
        double widthinner = this.WidthBottom - (2 * (this.Thickness + deltaX));
        double areaouter = this.Height * (this.WidthTop + this.WidthBottom) / 2;
        double areainner = height * (weight + widthinner) / 2;
        double zaxistrap = (this.Height * ((2 * this.WidthTop) + this.WidthBottom)) / (3 * (this.WidthTop + this.WidthBottom));
        double zaxistrapin = (height * ((2 * weight) + widthinner)) / (3 * (weight + widthinner));
        return (zaxistrap * areaouter - (areainner * (zaxistrapin + this.Thickness))) / (areaouter - areainner);
    }

    public override Bitmap GetPicture => global::Entity.Properties.Resources.TrapezoidalTube;

    public FemShapeTrapezoidalTube(double[] vpval, bool endA)
        : base(vpval, endA)
    { }


    /// <summary>
    /// Returns the four wall midlines as a closed loop from p1 to p2 to p3 to p4 and back to p1,
    /// placed relative to the centroid plus the neutral-axis offsets. Each corner is inset by
    /// Thickness/2. p3 and p4 lie Height further along and are pulled in by (WidthBottom -
    /// WidthTop)/2. Down negates Up's centroid terms, and Right and Left swap the Y and Z centroids
    /// and offsets.
    /// </summary>
    public override List<PointPair> GetPointPairs()
    {
        double additionalY = 0;
        double additionalZ = 0;
        if (this.Orientation == OrientDirection.Up || this.Orientation == OrientDirection.Down)
        {
            additionalY += this.NeutralAxisOffsetY;
            additionalZ += this.NeutralAxisOffsetZ;
        }
        else if (this.Orientation == OrientDirection.Right || this.Orientation == OrientDirection.Left)
        {
            additionalY += this.NeutralAxisOffsetZ;
            additionalZ += this.NeutralAxisOffsetY;
        }

        Point3D? p1 = null;
        Point3D? p2 = null;
        Point3D? p3 = null;
        Point3D? p4 = null;
        if (this.Orientation == OrientDirection.Up)
        {
            p1 = new Point3D(-this.CalculateCentroidY() + this.Thickness / 2 + additionalY, -this.CalculateCentroidZ() + this.Thickness / 2 + additionalZ, 0);
            p2 = new Point3D(this.CalculateCentroidY() - this.Thickness / 2 + additionalY, -this.CalculateCentroidZ() + this.Thickness / 2 + additionalZ, 0);
            p3 = new Point3D(this.CalculateCentroidY() - ((this.WidthBottom / 2) - (this.WidthTop / 2)) - (this.Thickness / 2) + additionalY, -this.CalculateCentroidZ() + this.Height - (this.Thickness / 2) + additionalZ, 0);
            p4 = new Point3D(-this.CalculateCentroidY() + ((this.WidthBottom / 2) - (this.WidthTop / 2)) + (this.Thickness / 2) + additionalY, -this.CalculateCentroidZ() + this.Height - (this.Thickness / 2) + additionalZ, 0);
        }
        else if (this.Orientation == OrientDirection.Down)
        {
            p1 = new Point3D(this.CalculateCentroidY() - this.Thickness / 2 + additionalY, this.CalculateCentroidZ() - this.Thickness / 2 + additionalZ, 0);
            p2 = new Point3D(-this.CalculateCentroidY() + this.Thickness / 2 + additionalY, this.CalculateCentroidZ() - this.Thickness / 2 + additionalZ, 0);
            p3 = new Point3D(-this.CalculateCentroidY() + ((this.WidthBottom / 2) - (this.WidthTop / 2)) + (this.Thickness / 2) + additionalY, this.CalculateCentroidZ() - this.Height + (this.Thickness / 2) + additionalZ, 0);
            p4 = new Point3D(this.CalculateCentroidY() - ((this.WidthBottom / 2) - (this.WidthTop / 2)) - (this.Thickness / 2) + additionalY, this.CalculateCentroidZ() - this.Height + (this.Thickness / 2) + additionalZ, 0);
        }
        else if (this.Orientation == OrientDirection.Right)
        {
            p1 = new Point3D(-this.CalculateCentroidZ() + this.Thickness / 2 + additionalY, -this.CalculateCentroidY() + this.Thickness / 2 + additionalZ, 0);
            p2 = new Point3D(this.CalculateCentroidZ() - this.Thickness / 2 + additionalY, -this.CalculateCentroidY() + this.Thickness / 2 + additionalZ, 0);
            p3 = new Point3D(this.CalculateCentroidZ() - ((this.WidthBottom / 2) - (this.WidthTop / 2)) - (this.Thickness / 2) + additionalY, -this.CalculateCentroidY() + this.Height - (this.Thickness / 2) + additionalZ, 0);
            p4 = new Point3D(-this.CalculateCentroidZ() + ((this.WidthBottom / 2) - (this.WidthTop / 2)) + (this.Thickness / 2) + additionalY, -this.CalculateCentroidY() + this.Height - (this.Thickness / 2) + additionalZ, 0);
        }
        else if (this.Orientation == OrientDirection.Left)
        {
            p1 = new Point3D(this.CalculateCentroidZ() - this.Thickness / 2 + additionalY, this.CalculateCentroidY() - this.Thickness / 2 + additionalZ, 0);
            p2 = new Point3D(-this.CalculateCentroidZ() + this.Thickness / 2 + additionalY, this.CalculateCentroidY() - this.Thickness / 2 + additionalZ, 0);
            p3 = new Point3D(-this.CalculateCentroidZ() + ((this.WidthBottom / 2) - (this.WidthTop / 2)) + (this.Thickness / 2) + additionalY, this.CalculateCentroidY() - this.Height + (this.Thickness / 2) + additionalZ, 0);
            p4 = new Point3D(this.CalculateCentroidZ() - ((this.WidthBottom / 2) - (this.WidthTop / 2)) - (this.Thickness / 2) + additionalY, this.CalculateCentroidY() - this.Height + (this.Thickness / 2) + additionalZ, 0);
        }

        List<PointPair> resultPairs = new()
        {
            new PointPair(p1, p2),
            new PointPair(p2, p3),
            new PointPair(p3, p4),
            new PointPair(p4, p1)
        };

        return resultPairs;
    }

    /// <summary>
    /// Gives one entry per segment of GetPointPairs, in the same order.
    /// </summary>
    public override List<double> GetThicknessesForEachPart()
    {
        return new List<double>()
        {
            this.Thickness, this.Thickness, this.Thickness, this.Thickness
        };
    }

    /// <summary>
    /// The slots mirror the vpval offsets 40 to 45 read by ParseDimensions, so Thickness sits at
    /// index 5 and the unread offsets return 0.
    /// </summary>
    public double[] GetDimensions()
    {
        return new double[] { this.Height, this.WidthTop, this.WidthBottom, 0, 0, this.Thickness };
    }

    /// <summary>
    /// Subtracts an inner trapezoid of height Height - 2*Thickness from the outer one. For the
    /// example, the inner widths are about 4.36 and 7.56, which gives about 32.32 instead of the 32
    /// implied by the centroid areas.
    /// </summary>
    public double GetArea()
    {
        double differenceBottom = this.GetDifferenceBottom();
        double differenceTop = this.GetDifferenceTop();

        double areaOuter = this.Height * ((this.WidthBottom + this.WidthTop) / 2);
        double areaInner = (this.Height - (2 * this.Thickness)) * ((differenceBottom + differenceTop) / 2);

        return areaOuter - areaInner;
    }

    /// <summary>
    /// beta is the slant angle from horizontal. a1 is the slant's horizontal run over Thickness,
    /// and a2 is the horizontal width of a wall whose normal thickness is Thickness. Equal widths
    /// give a beta of pi/2, an a1 of practically zero and an a2 equal to Thickness.
    /// </summary>
    private double GetDifferenceTop()
    {
        double hipotenuse = Math.Sqrt(Math.Pow(this.Height, 2) + Math.Pow((this.WidthBottom - this.WidthTop) / 2, 2));
        double beta = Math.Asin(this.Height / hipotenuse);
        double alfa = Math.Tan(beta);
        double a1 = this.Thickness / alfa;
        double a2 = this.Thickness / Math.Sin(beta);

        return this.WidthTop + (2 * a1) - (2 * a2);
    }

    /// <summary>
    /// At a height of Thickness above the WidthBottom edge, the outer half-width has shrunk by a1
    /// and the wall takes a2 more.
    /// </summary>
    private double GetDifferenceBottom()
    {
        double hipotenuse = Math.Sqrt(Math.Pow(this.Height, 2) + Math.Pow((this.WidthBottom - this.WidthTop) / 2, 2));
        double beta = Math.Asin(this.Height / hipotenuse);
        double alfa = Math.Tan(beta);
        double a1 = this.Thickness / alfa;
        double a2 = this.Thickness / Math.Sin(beta);

        return this.WidthBottom - ((a2 + a1) * 2);
    }
}
