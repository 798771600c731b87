/*
 * A drawing surface of type Corner4 holding four corners in the given order. The base class
 * normals use only the first three.
 */
using ModelInterface.Node;

namespace ModelInterface.Surface
{
    public class DrawSurface4Corners : DrawSurfaceBase
    {
        public override DrawSurfaceType SurfaceType => DrawSurfaceType.Corner4;

        public DrawSurface4Corners(ILocation corner1, ILocation corner2, ILocation corner3, ILocation corner4)
        {
            Corners.Add(corner1);
            Corners.Add(corner2);
            Corners.Add(corner3);
            Corners.Add(corner4);
        }
    }
}
