/*
 * Computes an I-section area from its flange and web plates plus a fillet correction term.
 */
using System;
using Entity.Shapes;
using ModelInterface.Elements;

namespace DALTEDOR.Model.ConnectionFinders.Chord;

public class ConnectionCalculator
{
    public static double GetIBeamArea(IShapeElement element, bool isRolled = true, double filletSize = 0)
    {
        if (!(element.Property.ShapeA is FemShapeIBase shape))
            return 0;

        var b1 = shape.TopFlangeWidth;
        var b2 = shape.BottomFlangeWidth;
        var h = shape.Height;
        var t1 = shape.TopFlangeThickness;
        var t2 = shape.BottomFlangeThickness;
        var tw = shape.WebThickness;

        // The web height excludes both flanges, so the three plates do not overlap.
        var webHeight = h - t1 - t2;
        var area = b1 * t1 + tw * webHeight + b2 * t2;

        var d = filletSize * 2;
        var dSquare = d * d;
        var circleArea = Math.PI * d * d / 4;
        var filletArea = dSquare - circleArea;
        var notFilletArea = 2 * dSquare;

        // With d twice filletSize, rolled sections add d² − πd²/4 (filletSize 5 gives 100 − 78.54
        // = 21.46), others add 2d².
        var correction = isRolled ? filletArea : notFilletArea;
        return area + correction;
    }
}
