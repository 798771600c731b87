/*
 * Builds the two-dimensional cross-section of a stiffened box girder as a set of flat four-corner
 * surfaces and registers them as one shape for a property. Thirteen editable dimensions live in
 * FemDimensions and are read and written through typed properties, while several further sizes are
 * fixed constants. CalculateShape is the entry point: it records the drawer's existing surface
 * ids, gets an X/Y offset, switches to the XY work plane, draws the box plates and six stiffener
 * groups with that offset, then passes only the newly created surface ids to the drawer as the
 * shape. Each Draw helper sends one or two closed outlines to DrawSurface, with z always 0.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Entity.Properties;
using ModelInterface.Shape;

namespace Entity.Shapes;

/// <summary>
/// Local coordinates start at the outer lower-left corner of the bottom plate, with x to the right
/// and y rising towards the top plate; every corner is then shifted by the offset passed to the
/// Draw helpers.
/// </summary>
public class FemShapeWithRail : FemShapeGeneral, IShapeBoxWithStiffeners
{
    /// <summary>
    /// Picture, icon and shape type identify this cross-section kind to callers and come from
    /// embedded resources and an enum, not from the dimensions.
    /// </summary>
    public override Bitmap GetPicture => Resources.Shape2;
    public override ShapeType Type => ShapeType.DaltedorBoxWith2Rails;
    public override Bitmap GetIcon => Resources.Shape2Icon;

    /// <summary>
    /// Every editable dimension follows this pattern: it reads and writes one fixed slot of
    /// FemDimensions, and the setter ignores zero or negative values, so the slot keeps its
    /// previous value (0 in a fresh array). H is the vertical distance between the mid-planes of
    /// the bottom and top plates, as DrawMainArea uses it.
    /// </summary>
    public double H
    {
        get => FemDimensions[0];
        set
        {
            if (value > 0.0)
                FemDimensions[0] = value;
        }
    }

    /// <summary>
    /// W is measured between the mid-planes of the left and right walls; the outer width is Tleft/2
    /// + W + Tright/2, e.g. 0.004 + 3.8 + 0.006 = 3.81 with the defaults.
    /// </summary>
    public double W
    {
        get => FemDimensions[1];
        set
        {
            if (value > 0.0)
                FemDimensions[1] = value;
        }
    }

    public double Winner
    {
        get => FemDimensions[2];
        set
        {
            if (value > 0.0)
                FemDimensions[2] = value;
        }
    }

    public double Tbottom
    {
        get => FemDimensions[3];
        set
        {
            if (value > 0.0)
                FemDimensions[3] = value;
        }
    }

    public double Ttop
    {
        get => FemDimensions[4];
        set
        {
            if (value > 0.0)
                FemDimensions[4] = value;
        }
    }

    /// <summary>
    /// The four plate thicknesses are full thicknesses; DrawMainArea splits the top and wall
    /// thicknesses in half around the H and W mid-lines.
    /// </summary>
    public double Tleft
    {
        get => FemDimensions[5];
        set
        {
            if (value > 0.0)
                FemDimensions[5] = value;
        }
    }
    public double Tright
    {
        get => FemDimensions[6];
        set
        {
            if (value > 0.0)
                FemDimensions[6] = value;
        }
    }

    /// <summary>
    /// ShorTopThickness and ShorTopHeight size the plates hanging below the top plate; how many of
    /// them, and of the bottom and outside T stiffeners, is given by ShorCount.
    /// </summary>
    public double ShorTopThickness
    {
        get => FemDimensions[7];
        set
        {
            if (value > 0.0)
                FemDimensions[7] = value;
        }
    }

    public double ShorTopHeight
    {
        get => FemDimensions[8];
        set
        {
            if (value > 0.0)
                FemDimensions[8] = value;
        }
    }

    /// <summary>
    /// SverThickness and SverHeight size the flat bar of each L stiffener on the two walls, and
    /// SverCount gives how many there are per wall.
    /// </summary>
    public double SverThickness
    {
        get => FemDimensions[9];
        set
        {
            if (value > 0.0)
                FemDimensions[9] = value;
        }
    }

    public double SverHeight
    {
        get => FemDimensions[10];
        set
        {
            if (value > 0.0)
                FemDimensions[10] = value;
        }
    }
    /// <summary>
    /// Counts are stored as doubles in the shared array; the drawing loops run while the index is
    /// below the value, so a count left at 0 draws none of that group.
    /// </summary>
    public double ShorCount
    {
        get => FemDimensions[11];
        set
        {
            if (value > 0.0)
                FemDimensions[11] = value;
        }
    }
    public double SverCount
    {
        get => FemDimensions[12];
        set
        {
            if (value > 0.0)
                FemDimensions[12] = value;
        }
    }

    /// <summary>
    /// Fixed sizes not held in FemDimensions, so they cannot be edited through the dimension names:
    /// SverVerHeight is the downturned flange of the wall stiffeners, ShorBottom values size the
    /// bottom-plate stiffeners, the FigureT values size the outside T stiffeners, and
    /// BottomRectangle values size the block on the right outer face.
    /// </summary>
    public double SverVerHeight => 0.065;
    public double ShorBottomHeight => 0.25;
    public double ShorBottomThickness => 0.01;
    public double FigureTHorWidth => 0.18;
    public double FigureTHorThickness => 0.0155;
    public double FigurTVerHeight => 0.2;
    public double FigureTVerThickness => 0.010;
    public double BottomRectangleWidth => 0.1;
    public double BottomRectangleHeight => 0.13;
    /// <summary>
    /// Returns the plate thicknesses in the order top, bottom, left, right, which differs from
    /// their order in FemDimensions (bottom, top, left, right).
    /// </summary>
    public override List<double> GetThicknessesForEachPart()
    {
        return new List<double>
        {
            Ttop,
            Tbottom,
            Tleft,
            Tright
        };
    }

    /// <summary>
    /// Labels are positional: entry k names FemDimensions[k], so the thirteen entries must stay
    /// aligned with the property indices; the first two come from localized shared resources.
    /// </summary>
    protected override void InitDimensionsNames()
    {
        DimensionsNames = new[]
        {
            SharedResources.Properties.Resources.Wind_Height,
            SharedResources.Properties.Resources.Report_Width,
            "Not used",
            "Tbot",
            "Ttop",
            "Tleft",
            "Tright",
            "Stif_Hor_t",
            "Stif_Hor_h",
            "Stif_Ver_t",
            "Stif_Ver_h",
            "Stif_Hor_Amount",
            "Stif_Ver_Amount"
        };
    }

    /// <summary>
    /// The array is created before any property is set because every setter writes into it; the
    /// defaults then go through the setters, so they pass the same positive-value check.
    /// </summary>
    public FemShapeWithRail(IShapeDrawer drawer) : base(string.Empty)
    {
        _drawer = drawer;
        FemDimensions = new double[13];

        H = 4;
        W = 3.8;
        Winner = 1.0;
        Tbottom = 0.012;
        Ttop = 0.01;
        Tleft = 0.008;
        Tright = 0.012;
        // Counts are whole numbers stored as doubles: four stiffeners per wall and two in each of
        // the top, bottom and outside groups.
        SverCount = 4;
        ShorCount = 2;
        SverHeight = 0.13;
        SverThickness = 0.008;
        ShorTopHeight = 0.13;
        ShorTopThickness = 0.008;
    }
    /// <summary>
    /// Copies every field of the parameter struct through the setters, so any zero or negative
    /// field, including those of a default struct, leaves that slot at 0 rather than raising an
    /// error; the integer counts widen to double on assignment.
    /// </summary>
    public FemShapeWithRail(IShapeDrawer drawer, ShapeParametersWithRail parameters) : base(string.Empty)
    {
        _drawer = drawer;
        FemDimensions = new double[13];

        H = parameters.H;
        W = parameters.W;
        Winner = parameters.Winner;
        Tbottom = parameters.Tbottom;
        Ttop = parameters.Ttop;
        Tleft = parameters.Tleft;
        Tright = parameters.Tright;
        SverCount = parameters.SverCount;
        ShorCount = parameters.ShorCount;
        SverHeight = parameters.SverHeight;
        SverThickness = parameters.SverThickness;
        ShorTopHeight = parameters.ShorTopHeight;
        ShorTopThickness = parameters.ShorTopThickness;
    }

    /// <summary>
    /// Builds a rectangle centred on the X/Y origin from the Width and Height members rather than H
    /// and W, taking only center.Z from the argument; the four pairs run p1 to p2, p2 to p3, p3 to
    /// p4 and p4 back to p1, so the outline closes.
    /// </summary>
    public List<PointPair> GetPointPairs(Point3D center)
    {
        var p1 = new Point3D(-Width / 2, -Height / 2, center.Z);
        var p2 = new Point3D(Width / 2, -Height / 2, center.Z);
        var p3 = new Point3D(Width / 2, Height / 2, center.Z);
        var p4 = new Point3D(-Width / 2, Height / 2, center.Z);

        var list = new List<PointPair>
        {
            new(p1, p2),
            new(p2, p3),
            new(p3, p4),
            new(p4, p1)
        };
        return list;
    }

    /// <summary>
    /// Draws the four box plates so they meet without overlapping: the bottom and top plates span
    /// the full outer width, and the walls fill only the height between them. With the defaults the
    /// top plate runs from y = 0.006 + 4 - 0.005 = 4.001 to 4.011, and the walls from y = 0.012 up
    /// to 4.001.
    /// </summary>
    private void DrawMainArea(double offsetX = 0, double offsetY = 0)
    {
        var list1 = new List<double[]>()
        {
            new []{offsetX + 0.0, offsetY + 0.0, 0.0},
            new []{offsetX + Tleft/2 + W + Tright/2, offsetY + 0.0, 0.0},
            new []{offsetX + Tleft/2 + W + Tright/2, offsetY + Tbottom, 0.0},
            new []{offsetX + 0.0, offsetY + Tbottom, 0.0}
        };

        var list2 = new List<double[]>()
        {
            new []{offsetX + 0.0, offsetY + Tbottom, 0.0},
            new []{offsetX + Tleft, offsetY + Tbottom, 0.0},
            new []{offsetX + Tleft, offsetY + Tbottom/2 + H - Ttop/2, 0.0},
            new []{offsetX + 0.0, offsetY + Tbottom/2 + H - Ttop/2, 0.0}
        };

        var list3 = new List<double[]>()
        {
            new []{offsetX + 0.0, offsetY + Tbottom/2 + H - Ttop/2, 0.0},
            new []{offsetX + Tleft/2 + W + Tright/2, offsetY + Tbottom/2 + H - Ttop/2, 0.0},
            new []{offsetX + Tleft/2 + W + Tright/2, offsetY + Tbottom/2 + H + Ttop/2, 0.0},
            new []{offsetX + 0.0, offsetY + Tbottom/2 + H + Ttop/2, 0.0}
        };

        // The right wall is centred on x = Tleft/2 + W and spans plus and minus Tright/2 around
        // that line, while the left wall starts at the outer edge x = 0.
        var list4 = new List<double[]>()
        {
            new []{offsetX + Tleft/2 + W - Tright/2, offsetY + Tbottom, 0.0},
            new []{offsetX + Tleft/2 + W + Tright/2, offsetY + Tbottom, 0.0},
            new []{offsetX + Tleft/2 + W + Tright/2, offsetY + Tbottom/2 + H - Ttop/2, 0.0},
            new []{offsetX + Tleft/2 + W - Tright/2, offsetY + Tbottom/2 + H - Ttop/2, 0.0}
        };

        _drawer.DrawSurface(list1);  
        _drawer.DrawSurface(list2);  
        _drawer.DrawSurface(list3);
        _drawer.DrawSurface(list4); 
    }

    /// <summary>
    /// Draws SverCount L-shaped stiffeners on the inner face of the right wall: a flat bar reaching
    /// SverHeight into the box, plus a flange of thickness SverThickness dropping SverVerHeight
    /// from the bar's free end.
    /// </summary>
    private void DrawHorStiffenersAtRight(double offsetX = 0, double offsetY = 0)
    {
        var x = Tleft/2 + W - Tright/2;
        for (var i = 0; i < SverCount; i++)
        {
            // delta is the pitch: an equal clear gap of (H - n*t)/(n + 1) plus one bar thickness,
            // with the top of bar i at Tbottom + delta*(i+1). Defaults: (4 - 0.032)/5 = 0.7936, so
            // delta = 0.8016, the first bar spans 0.8056 to 0.8136, and the last gap ends exactly
            // at Tbottom + H = 4.012.
            var delta = (H - SverCount * SverThickness) / (SverCount + 1) + SverThickness;

            var list1 = new List<double[]>()
            {
                new []{offsetX + x, offsetY + Tbottom + delta*(i+1) - SverThickness, 0.0},
                new []{offsetX + x - SverHeight, offsetY + Tbottom + delta*(i+1) - SverThickness, 0.0},
                new []{offsetX + x - SverHeight, offsetY + Tbottom + delta*(i+1), 0.0},
                new []{offsetX + x, offsetY + Tbottom + delta*(i+1), 0.0}
            };

            // The flange sits at the inner end of the bar, starting at the bar's lower face and
            // going down, so the two outlines touch but do not overlap.
            var list2 = new List<double[]>()
            {
                new []{offsetX + x - SverHeight, offsetY + Tbottom + delta*(i+1) - SverThickness, 0.0},
                new []{offsetX + x - SverHeight + SverThickness, offsetY + Tbottom + delta*(i+1) - SverThickness, 0.0},
                new []{offsetX + x - SverHeight + SverThickness, offsetY + Tbottom + delta*(i+1) -SverVerHeight - SverThickness, 0.0},
                new []{offsetX + x - SverHeight, offsetY + Tbottom + delta*(i+1) -SverVerHeight - SverThickness, 0.0}
            };

            _drawer.DrawSurface(list1);  
            _drawer.DrawSurface(list2); 
        }
    }

    /// <summary>
    /// Mirrors the right-wall routine: x is the inner face of the left wall, bars grow towards +x,
    /// and the flange lies at x + SverHeight - SverThickness so it stays under the bar's tip.
    /// Vertical positions match the right wall, so the bars pair up across the box.
    /// </summary>
    private void DrawHorStiffenersAtLeft(double offsetX = 0, double offsetY = 0)
    {
        var x = Tleft;
        for (var i = 0; i < SverCount; i++)
        {
            var delta = (H - SverCount * SverThickness) / (SverCount + 1) + SverThickness;

            var list1 = new List<double[]>()
            {
                new []{offsetX + x, offsetY + Tbottom + delta*(i+1) - SverThickness, 0.0},
                new []{offsetX + x + SverHeight, offsetY + Tbottom + delta*(i+1) - SverThickness, 0.0},
                new []{offsetX + x + SverHeight, offsetY + Tbottom + delta*(i+1), 0.0},
                new []{offsetX + x, offsetY + Tbottom + delta*(i+1), 0.0}
            };

            var list2 = new List<double[]>()
            {
                new []{offsetX + x + SverHeight - SverThickness, offsetY + Tbottom + delta*(i+1) - SverThickness, 0.0},
                new []{offsetX + x + SverHeight, offsetY + Tbottom + delta*(i+1) - SverThickness, 0.0},
                new []{offsetX + x + SverHeight, offsetY + Tbottom + delta*(i+1) -SverVerHeight - SverThickness, 0.0},
                new []{offsetX + x + SverHeight - SverThickness, offsetY + Tbottom + delta*(i+1) -SverVerHeight - SverThickness, 0.0}
            };

            _drawer.DrawSurface(list1);  
            _drawer.DrawSurface(list2); 
        }
    }

    /// <summary>
    /// Draws ShorCount plates hanging from the underside of the top plate, each ShorTopHeight deep
    /// and ShorTopThickness wide.
    /// </summary>
    private void DrawVerticalStiffenersAtTop(double offsetX = 0, double offsetY = 0)
    {
        var x = Tleft;
        for (var i = 0; i < ShorCount; i++)
        {
            // The clear span between the walls' inner faces is W - Tleft/2 - Tright/2; it is split
            // into ShorCount + 1 equal parts counted from x = Tleft, and each plate's right edge
            // sits on a division. Defaults: 3.79 / 3 = 1.2633, giving right edges at 1.2713 and
            // 2.5347.
            var delta = (W - Tleft/2 - Tright/2) / (ShorCount + 1);

            var list1 = new List<double[]>()
            {
                new []{offsetX + x + delta*(i+1) - ShorTopThickness, offsetY + Tbottom/2 + H - Ttop/2, 0.0},
                new []{offsetX + x + delta*(i+1) - ShorTopThickness, offsetY + Tbottom/2 + H - Ttop/2 - ShorTopHeight, 0.0},
                new []{offsetX + x + delta*(i+1), offsetY + Tbottom/2 + H - Ttop/2 - ShorTopHeight, 0.0},
                new []{offsetX + x + delta*(i+1), offsetY + Tbottom/2 + H - Ttop/2, 0.0}
            };

            _drawer.DrawSurface(list1);  
        }
    }

    /// <summary>
    /// Uses the same divisions as the top plates, so each bottom stiffener lines up under a top
    /// one, but its sizes are the fixed ShorBottom constants and it stands up from the top of the
    /// bottom plate at y = Tbottom.
    /// </summary>
    private void DrawVerticalStiffenersAtBottom(double offsetX = 0, double offsetY = 0)
    {
        var x = Tleft;
        for (var i = 0; i < ShorCount; i++)
        {
            var delta = (W - Tleft/2 - Tright/2) / (ShorCount + 1);

            var list1 = new List<double[]>()
            {
                new []{offsetX + x + delta*(i+1) - ShorBottomThickness, offsetY + Tbottom, 0.0},
                new []{offsetX + x + delta*(i+1) - ShorBottomThickness, offsetY + Tbottom + ShorBottomHeight, 0.0},
                new []{offsetX + x + delta*(i+1), offsetY + Tbottom + ShorBottomHeight, 0.0},
                new []{offsetX + x + delta*(i+1), offsetY + Tbottom, 0.0}
            };

            _drawer.DrawSurface(list1);  
        }
    }

    /// <summary>
    /// Draws T sections below the outer face of the bottom plate (local y = 0) at the same x
    /// divisions: a web going down FigurTVerHeight and a flange below it.
    /// </summary>
    private void DrawTFigureStiffenersOutSide(double offsetX = 0, double offsetY = 0)
    {
        var x = Tleft;
        for (var i = 0; i < ShorCount; i++)
        {
            var delta = (W - Tleft/2 - Tright/2) / (ShorCount + 1);

            var list1 = new List<double[]>()
            {
                new []{offsetX + x + delta*(i+1) - FigureTVerThickness, offsetY + 0, 0.0},
                new []{offsetX + x + delta*(i+1) - FigureTVerThickness, offsetY - FigurTVerHeight, 0.0},
                new []{offsetX + x + delta*(i+1), offsetY - FigurTVerHeight, 0.0},
                new []{offsetX + x + delta*(i+1), offsetY + 0, 0.0}
            };

            // The flange is centred on the web's centre line, x + delta*(i+1) -
            // FigureTVerThickness/2, extending FigureTHorWidth/2 = 0.09 to each side and
            // FigureTHorThickness below the web's lower end.
            var list2 = new List<double[]>()
            {
                new []{offsetX + x + delta*(i+1) - FigureTHorWidth/2 - FigureTVerThickness/2, offsetY - FigurTVerHeight, 0.0},
                new []{offsetX + x + delta*(i+1) - FigureTHorWidth/2 - FigureTVerThickness/2, offsetY - FigurTVerHeight - FigureTHorThickness, 0.0},
                new []{offsetX + x + delta*(i+1) + FigureTHorWidth/2 - FigureTVerThickness/2, offsetY - FigurTVerHeight - FigureTHorThickness, 0.0},
                new []{offsetX + x + delta*(i+1) + FigureTHorWidth/2 - FigureTVerThickness/2, offsetY - FigurTVerHeight, 0.0}
            };

            _drawer.DrawSurface(list1);  
            _drawer.DrawSurface(list2);  
        }
    }

    /// <summary>
    /// Block attached to the right wall's outer face, BottomRectangleWidth wide and centred on the
    /// bottom plate's outer face, so half its height lies below y = 0.
    /// </summary>
    private void DrawRectangleAtRightBottom(double offsetX = 0, double offsetY = 0)
    {
        var list1 = new List<double[]>()
        {
            new []{offsetX + Tleft/2 + W + Tright/2, offsetY + BottomRectangleHeight/2, 0.0},
            new []{offsetX + Tleft/2 + W + Tright/2 + BottomRectangleWidth, offsetY + BottomRectangleHeight/2, 0.0},
            new []{offsetX + Tleft/2 + W + Tright/2 + BottomRectangleWidth, offsetY - BottomRectangleHeight/2, 0.0},
            new []{offsetX + Tleft/2 + W + Tright/2 , offsetY - BottomRectangleHeight/2, 0.0}
        };

        _drawer.DrawSurface(list1);  
    }
    /// <summary>
    /// Extends the right wall 0.1 below the box, using the same x range as the wall drawn in
    /// DrawMainArea.
    /// </summary>
    private void DrawLineAtRightBottom(double offsetX = 0, double offsetY = 0)
    {
        var list1 = new List<double[]>()
        {
            new []{offsetX + Tleft/2 + W - Tright/2, offsetY + 0.0, 0.0},
            new []{offsetX + Tleft/2 + W + Tright/2, offsetY + 0.0, 0.0},
            new []{offsetX + Tleft/2 + W + Tright/2, offsetY - 0.1, 0.0},
            new []{offsetX + Tleft/2 + W - Tright/2 , offsetY - 0.1, 0.0}
        };

        _drawer.DrawSurface(list1);  
    }

    private void DrawRightCathetusOfTriangle(double offsetX = 0, double offsetY = 0)
    {
        // расчитаем второй угол треугольника
        var centerX = Tleft/2 + W + Tright/2;
        var centerY = Tbottom/2 + H + Ttop/2;
        
        var x2 = centerX - 0.32305;
        var y2 = Tbottom/2 + H + Ttop/2;
        var p2 = RotatePoint(x2, y2, centerX, centerY, -1.117010721276371);

        // расчитаем четвертый угол треугольника
        var x4 = Tleft/2 + W + Tright/2 - 0.32305;
        var y4 = Tbottom/2 + H + Ttop/2 - 0.018;
        var p4 = RotatePoint(x4, y4, centerX, centerY, -1.117010721276371);
        
        
        var list1 = new List<double[]>()
        {
            new []{offsetX + centerX, offsetY + centerY, 0.0},
            new []{offsetX + centerX - 0.018, offsetY + centerY, 0.0},
            new []{offsetX + p4[0], offsetY + p4[1], 0.0},
            new []{offsetX + p2[0], offsetY + p2[1], 0.0}
        };

        _drawer.DrawSurface(list1);  
    }
    private void DrawLeftCathetusOfTriangle(double offsetX = 0, double offsetY = 0)
    {
        var angle = 0.4537856055185257;
        var centerX = Tleft/2 + W + Tright/2 - 0.778;
        var centerY = Tbottom/2 + H + Ttop/2;
        
        var x1 = Tleft/2 + W + Tright/2 + 0.08;
        var y1 = Tbottom/2 + H + Ttop/2;
        var p1 = RotatePoint(x1, y1, centerX, centerY, angle);
        
        var x2 = Tleft/2 + W + Tright/2 + 0.08;
        var y2 = Tbottom/2 + H + Ttop/2 - 0.018;
        var p2 = RotatePoint(x2, y2, centerX, centerY, angle);

        var list1 = new List<double[]>()
        {
            new []{offsetX + centerX, offsetY + centerY, 0.0},
            new []{offsetX + centerX + 0.0410610965895, offsetY + centerY, 0.0},
            new []{offsetX + p2[0], offsetY + p2[1], 0.0},
            new []{offsetX + p1[0], offsetY + p1[1], 0.0}
        };

        _drawer.DrawSurface(list1);  
    }

    private void DrawRectangleAtTop(double offsetX = 0, double offsetY = 0)
    {
        var angle = 0.4537856055185257;
        var centerX = Tleft/2 + W + Tright/2 - 0.778;
        var centerY = Tbottom/2 + H + Ttop/2;
        
        var x1 = Tleft/2 + W + Tright/2 - 0.778 + 0.6245;
        var y1 = Tbottom/2 + H + Ttop/2;
        var lowerLeftPoint = RotatePoint(x1, y1, centerX, centerY, angle);
        
        var lowerRightPoint = RotatePoint(x1 + 0.13, y1, centerX, centerY, angle);
        var topleFTPoint = RotatePoint(x1 , y1 + 0.1, centerX, centerY, angle);
        var topRightPoint = RotatePoint(x1 + 0.13, y1 + 0.1, centerX, centerY, angle);

        var list1 = new List<double[]>()
        {
            new []{offsetX + lowerLeftPoint[0], offsetY + lowerLeftPoint[1], 0.0},
            new []{offsetX + lowerRightPoint[0], offsetY + lowerRightPoint[1], 0.0},
            new []{offsetX + topRightPoint[0], offsetY + topRightPoint[1], 0.0},
            new []{offsetX + topleFTPoint[0], offsetY + topleFTPoint[1], 0.0}
        };

        _drawer.DrawSurface(list1);  
        
    }
    /// <summary>
    /// Surface ids are captured before any drawing so that the set difference afterwards holds only
    /// the surfaces created by this call; this relies on the drawer giving new surfaces ids that
    /// were not already present.
    /// </summary>
    public override bool CalculateShape(int propertyId, string description)
    {
        var idList = _drawer.GetAllSurfaceIds();

        // The offsets shift every corner, so the whole section is placed relative to that point;
        // all z coordinates stay 0 after SetWorkPlaneXy.
        var offsets = GetOffsetXy(propertyId, _drawer);
        var offsetX = offsets[0];
        var offsetY = offsets[1];
        
        
        _drawer.SetWorkPlaneXy();

        DrawMainArea(offsetX, offsetY);

        DrawHorStiffenersAtRight(offsetX, offsetY);
        
        DrawHorStiffenersAtLeft(offsetX, offsetY);

        DrawVerticalStiffenersAtTop(offsetX, offsetY);
        
        DrawVerticalStiffenersAtBottom(offsetX, offsetY);

        DrawTFigureStiffenersOutSide(offsetX, offsetY);
        
        DrawRectangleAtRightBottom(offsetX, offsetY);
        
        DrawLineAtRightBottom(offsetX, offsetY);
       
        //  Создание двумерной геометрии завершено
        var idListNew = _drawer.GetAllSurfaceIds();
        // Except drops ids that existed before as well as repeats, so only the new surfaces become
        // parts of the shape for this property.
        var difference = idListNew.Except(idList);
        _drawer.CreateNewShapeForProperty(propertyId, difference.ToList(), description, true);

        // Properties are read only after the shape has been created from the new surfaces, and the
        // method returns true on every path that does not throw.
        GetProperties(propertyId, _drawer);
        return true;
    }
    /// <summary>
    /// Rotates (x1, y1) about (x0, y0) by the angle in radians with the standard 2D rotation,
    /// counter-clockwise for positive angles with y up, and returns {x, y}; rotating (1, 0) about
    /// the origin by pi/2 gives (0, 1) up to rounding.
    /// </summary>
    private double[] RotatePoint(double x1, double y1, double x0, double y0, double angleInRadians)
    {
        var result = new double[2];
        result[0] = Math.Cos(angleInRadians) * (x1 - x0) - Math.Sin(angleInRadians) * (y1 - y0) + x0;
        result[1] = Math.Sin(angleInRadians) * (x1 - x0) + Math.Cos(angleInRadians) * (y1 - y0) + y0;
        return result;
    }
}

/// <summary>
/// Value carrier for the second constructor; a default instance holds all zeros, which the setters
/// reject, so every field should be set before use. The counts are int here but are stored as
/// doubles in the shape.
/// </summary>
public struct ShapeParametersWithRail
{
    public double H { get; set; }
    public double W { get; set; }
    public double Winner { get; set; }
    public double Tbottom { get; set; }
    public double Ttop { get; set; }
    public double Tleft { get; set; }
    public double Tright { get; set; }
    public int SverCount { get; set; }
    public int ShorCount { get; set; }
    public double SverHeight { get; set; }
    public double SverThickness { get; set; }
    public double ShorTopHeight { get; set; }
    public double ShorTopThickness { get; set; }
}
