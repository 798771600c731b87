/*
 * Describes a T section by four values in FemDimensions (height, bar width and two thicknesses)
 * that ParseDimensions reads from vpval or the second constructor sets directly. A bar
 * ThicknessWeb thick spans the full width at one end, and a stem ThicknessFlange wide runs the
 * remaining height. WebThickness and TopFlangeThickness expose these two crosswise. The preview
 * polygon, the midline segments from GetPointPairs and the area members all follow that mapping,
 * and GetThicknessesForEachPart lists thicknesses in segment order.
 */
using CommonInterfaces;
using SharedResources;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Entity.Shapes;

using ModelInterface.Shape;
using ModelInterface;

public class FemShapeTsection : FemShapeTBase, IShapeFlange, IFemapDimensions, IShapeAreaCalculated
{
    public override Bitmap GetPicture => global::Entity.Properties.Resources.StandardT;

    public override DaltedorShapeType DaltedorSectionType => DaltedorShapeType.Tbeam;

    /// <summary>
    /// Web thickness comes from ThicknessFlange (FemDimensions[3]), and top flange thickness comes
    /// from ThicknessWeb (FemDimensions[2]).
    /// </summary>
    public double WebThickness => this.ThicknessFlange;

    public double WebHeight => this.Height;

    public double TopFlangeThickness => this.ThicknessWeb;

    /// <summary>
    /// The bottom flange members are 0, so WebHeightNoFlanges is Height minus only the top flange
    /// thickness.
    /// </summary>
    public double BottomFlangeThickness => 0;

    public double TopFlangeWidth => this.WidthTop;

    public double BottomFlangeWidth => 0;

    public double WebHeightNoFlanges => this.WebHeight - this.TopFlangeThickness - this.BottomFlangeThickness;

    /// <summary>
    /// WebArea uses the full Height and so includes the part inside the flange, while AreaSymmetric
    /// leaves that part out. Example: h 100, w 80, t2 10 and t1 6 give a WebArea of 600 and an
    /// AreaSymmetric of 90*6 + 80*10 = 1340.
    /// </summary>
    public double WebArea => this.WebHeight * this.WebThickness;
    public double AreaSymmetric => ((this.Height - this.TopFlangeThickness) * this.WebThickness) + (this.TopFlangeWidth * this.TopFlangeThickness);

    public override SectionStiffenedType StiffenedType => SectionStiffenedType.Unstiffened;

    public override double Height
    {
        get => this.FemDimensions[0];
        protected set => this.FemDimensions[0] = value;
    }

    public override double Width => this.WidthTop;

    private double WidthTop
    {
        get => this.FemDimensions[1];
        set => this.FemDimensions[1] = value;
    }

    public override double ThicknessWeb
    {
        get => this.FemDimensions[2];
        protected set => this.FemDimensions[2] = value;
    }

    public override double ThicknessFlange
    {
        get => this.FemDimensions[3];
        protected set => this.FemDimensions[3] = value;
    }

    /// <summary>
    /// The Z axis runs along the web exactly when IsOrientationHorizontal is true.
    /// </summary>
    public override bool IsZAxisAlongWeb()
    {
        return this.IsOrientationHorizontal();
    }

    public override ShapeType Type => ShapeType.Tshape;

    /// <summary>
    /// Draws the solid outline, labelled with the bar width on its top edge, the height at x =
    /// TopFlangeWidth/2, the stem width just below the bar and the bar thickness at its left end.
    /// </summary>
    public override Bitmap GetDescriptionPicture(int width, int height, bool showAxis, bool showPoints, bool showPointNumbers, Font font)
    {
        // Width becomes flangeHeight, which GetShapePoints uses as the bar width, and ThicknessWeb
        // becomes flangeThickness.
        List<PointF> points = this.GetShapePoints(this.Height, this.Width, this.WebThickness, this.ThicknessWeb);
        List<DimensionsHolder> dimensions = new()
        {
            new DimensionsHolder(this.TopFlangeWidth, DimensionsDrawer.TypeOfLine.HorizontalValueAtTop, new PointF((float)this.TopFlangeWidth / 2, (float)-this.WebHeight / 2), new PointF((float)-this.TopFlangeWidth / 2, (float)-this.WebHeight / 2)),
            new DimensionsHolder(this.WebHeight, DimensionsDrawer.TypeOfLine.VerticalArrow, new PointF((float)this.TopFlangeWidth / 2, (float)-this.WebHeight / 2), new PointF((float)this.TopFlangeWidth / 2, (float)this.WebHeight / 2)),
            new DimensionsHolder(this.ThicknessFlange, DimensionsDrawer.TypeOfLine.HorizontalInside, new PointF((float)this.WebThickness / 2, (float)(-this.WebHeight / 2 + this.ThicknessWeb)), new PointF((float)-this.WebThickness / 2, (float)(-this.WebHeight / 2 + this.ThicknessWeb))),
            new DimensionsHolder(this.TopFlangeThickness, DimensionsDrawer.TypeOfLine.VerticalInside, new PointF((float)-this.TopFlangeWidth / 2, (float)-this.WebHeight / 2), new PointF((float)-this.TopFlangeWidth / 2, (float)(-this.WebHeight / 2 + this.TopFlangeThickness)))
        };
        PolygonDrawer drawer = new();
        return drawer.GetBitmap(width, height, this.Width, this.Height, this.Orientation, this.IsNastranSection, dimensions, font, points);
    }

    /// <summary>
    /// Traces eight corners once around the outline: up the left side of the stem, out under the
    /// bar, across its top at y = -webHeight/2 and back down the right side. Example: 100 high, 80
    /// wide, stem 6 and bar 10 put the bar between y = -50 and -40 and the stem between x = -3 and
    /// 3.
    /// </summary>
    private List<PointF> GetShapePoints(double webHeight, double flangeHeight, double webThicknes, double flangeThickness)
    {
        List<PointF> result = new()
        {
            new PointF((float)-webThicknes / 2, (float)webHeight / 2),
            new PointF((float)-webThicknes / 2, (float)(-webHeight / 2 + flangeThickness)),
            new PointF((float)-flangeHeight / 2, (float)(-webHeight / 2 + flangeThickness)),
            new PointF((float)-flangeHeight / 2, (float)-webHeight / 2),
            new PointF((float)flangeHeight / 2, (float)-webHeight / 2),
            new PointF((float)flangeHeight / 2, (float)(-webHeight / 2 + flangeThickness)),
            new PointF((float)webThicknes / 2, (float)(-webHeight / 2 + flangeThickness)),
            new PointF((float)webThicknes / 2, (float)webHeight / 2),
        };

        return result;
    }

    /// <summary>
    /// Builds the midline skeleton relative to the centroid plus the neutral-axis offsets. For Up,
    /// p1, p2 and p3 lie across the bar at Height - ThicknessWeb/2 from the stem end, with p2 on
    /// the stem line, and p4 sits at the stem end. Down negates Up's centroid terms, and Right and
    /// Left swap the Y and Z centroids and offsets.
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

        // The points stay null if Orientation matches none of the four branches.
        Point3D? p1 = null;
        Point3D? p2 = null;
        Point3D? p3 = null;
        Point3D? p4 = null;
        if (this.Orientation == OrientDirection.Up)
        {
            p1 = new Point3D(-this.CalculateCentroidY() + additionalY, -this.CalculateCentroidZ() + this.Height - this.ThicknessWeb / 2 + additionalZ, 0);
            p2 = new Point3D(additionalY, -this.CalculateCentroidZ() + this.Height - this.ThicknessWeb / 2 + additionalZ, 0);
            p3 = new Point3D(this.CalculateCentroidY() + additionalY, -this.CalculateCentroidZ() + this.Height - this.ThicknessWeb / 2 + additionalZ, 0);
            p4 = new Point3D(additionalY, -this.CalculateCentroidZ() + additionalZ, 0);
        }
        else if (this.Orientation == OrientDirection.Down)
        {
            p1 = new Point3D(this.CalculateCentroidY() + additionalY, this.CalculateCentroidZ() - this.Height + this.ThicknessWeb / 2 + additionalZ, 0);
            p2 = new Point3D(additionalY, this.CalculateCentroidZ() - this.Height + this.ThicknessWeb / 2 + additionalZ, 0);
            p3 = new Point3D(-this.CalculateCentroidY() + additionalY, this.CalculateCentroidZ() - this.Height + this.ThicknessWeb / 2 + additionalZ, 0);
            p4 = new Point3D(additionalY, this.CalculateCentroidZ() + additionalZ, 0);
        }
        else if (this.Orientation == OrientDirection.Right)
        {
            p1 = new Point3D(-this.CalculateCentroidZ() + additionalY, -this.CalculateCentroidY() + this.Height - this.ThicknessWeb / 2 + additionalZ, 0);
            p2 = new Point3D(additionalY, -this.CalculateCentroidY() + this.Height - this.ThicknessWeb / 2 + additionalZ, 0);
            p3 = new Point3D(this.CalculateCentroidZ() + additionalY, -this.CalculateCentroidY() + this.Height - this.ThicknessWeb / 2 + additionalZ, 0);
            p4 = new Point3D(additionalY, -this.CalculateCentroidY() + additionalZ, 0);
        }
        else if (this.Orientation == OrientDirection.Left)
        {
            p1 = new Point3D(this.CalculateCentroidZ() + additionalY, this.CalculateCentroidY() - this.Height + this.ThicknessWeb / 2 + additionalZ, 0);
            p2 = new Point3D(additionalY, this.CalculateCentroidY() - this.Height + this.ThicknessWeb / 2 + additionalZ, 0);
            p3 = new Point3D(-this.CalculateCentroidZ() + additionalY, this.CalculateCentroidY() - this.Height + this.ThicknessWeb / 2 + additionalZ, 0);
            p4 = new Point3D(additionalY, this.CalculateCentroidY() + additionalZ, 0);
        }

        // Two segments split the bar at p2 and the third is the stem, matching the order
        // ThicknessWeb, ThicknessWeb, ThicknessFlange in GetThicknessesForEachPart.
        List<PointPair> resultPairs = new()
        {
            new PointPair(p1, p2),
            new PointPair(p2, p3),
            new PointPair(p2, p4)
        };

        return resultPairs;
    }

    public override List<double> GetThicknessesForEachPart()
    {
        return new List<double>()
        {
            this.ThicknessWeb, this.ThicknessWeb, this.ThicknessFlange
        };
    }

    /// <summary>
    /// The array is created before the setters because each setter indexes into it. Offsets 42 and
    /// 44 past DimOffset are not read.
    /// </summary>
    protected override void ParseDimensions(double[] vpval)
    {
        this.FemDimensions = new double[4];
        this.Height = vpval[40 + this.DimOffset];
        this.WidthTop = vpval[41 + this.DimOffset];
        this.ThicknessWeb = vpval[43 + this.DimOffset];
        this.ThicknessFlange = vpval[45 + this.DimOffset];
    }

    /// <summary>
    /// The labels follow FemDimensions order, so t2 names ThicknessWeb and t1 names
    /// ThicknessFlange.
    /// </summary>
    protected override void InitDimensionsNames() => this.DimensionsNames = new string[] { "h", "w", "t2", "t1" };

    public FemShapeTsection(double[] vpval, bool endA)
        : base(vpval, endA)
    { }

    /// <summary>
    /// Sets the values without a vpval array: thickness goes to ThicknessWeb and thicknessTop goes
    /// to ThicknessFlange. The array that the setters write into is allocated first.
    /// </summary>
    public FemShapeTsection(double height, double width, double thickness, double thicknessTop) : base("")
    {
        this.FemDimensions = new double[4];
        this.Height = height;
        this.WidthTop = width;
        this.ThicknessFlange = thicknessTop;
        this.ThicknessWeb = thickness;
    }

    /// <summary>
    /// The slots mirror the vpval offsets 40 to 45 read by ParseDimensions, with 0 at the unread
    /// offsets 42 and 44 and Thickness in slot 5.
    /// </summary>
    public double[] GetDimensions()
    {
        return new double[] { this.Height, this.WidthTop, 0, this.ThicknessWeb, 0, this.Thickness };
    }

    /// <summary>
    /// Adds the bar area to the stem below it, so the overlap is counted once. It has the same form
    /// as AreaSymmetric but takes the stem width from Thickness.
    /// </summary>
    public double GetArea()
    {
        return (this.WidthTop * this.ThicknessWeb) + ((this.Height - this.ThicknessWeb) * this.Thickness);
    }
}
