/*
 * A drawing surface of type Corner3 whose corner list holds the three given corners in order. That
 * order sets the winding the base class uses for its normals.
 */
using Common;
using ModelInterface.Node;

namespace ModelInterface.Surface
{
    public class DrawSurface3Corners : DrawSurfaceBase
    {
        public override DrawSurfaceType SurfaceType => DrawSurfaceType.Corner3;

        public DrawSurface3Corners(ILocation corner1, ILocation corner2, ILocation corner3)
        {
            Corners.Add(corner1);
            Corners.Add(corner2);
            Corners.Add(corner3);
        }
    }
}
