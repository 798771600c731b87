/*
 * Describes a 3D polygon built from ordered points, with an average-based centre and a
 * point-inside test.
 */
using System.Collections.Generic;
using ModelInterface.Node;

namespace ModelInterface.Polygon
{
    public interface IPolygon3D
    {
        List<ILocation> PolygonPointsOrdered { get; set; }
        ILocation CenterAverageCoordinate { get; }
        bool IsPointInsidePolygon(double[] point);
    }
}
