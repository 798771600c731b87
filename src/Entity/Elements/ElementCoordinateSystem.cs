using ModelInterface.Elements;
using Common;

namespace Entity.Elements;

public class ElementCoordinateSystem : IElementCoordinateSystem
{
    /// <summary>
    /// Each axis is copied into a new Vector; the true flag is passed on every axis.
    /// </summary>
    public ElementCoordinateSystem(double[] xAxis, double[] yAxis, double[] zAxis)
    {
        X = new Vector(xAxis, true);
        Y = new Vector(yAxis, true);
        Z = new Vector(zAxis, true);
    }
    
    public ElementCoordinateSystem(Vector xAxis, Vector yAxis, Vector zAxis)
    {
        // Builds from the Xyz components so the system owns its own vectors rather than sharing
        // the caller's.
        X = new Vector(xAxis.Xyz, true);
        Y = new Vector(yAxis.Xyz, true);
        Z = new Vector(zAxis.Xyz, true);
    }

    /// <summary>
    /// X2 - X1
    /// </summary>
    public Vector X { get; }
    public Vector Y { get; }
    /// <summary>
    /// Z = X * Y - Нормаль к элементу. Правая тройка осей. 
    /// </summary>
    public Vector Z { get; }
}
