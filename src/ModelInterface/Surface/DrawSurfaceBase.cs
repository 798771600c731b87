/*
 * Gives drawing surfaces a corner list and a normal taken from the first three corners. The
 * clockwise variant passes corners 0, 1, 2 to Vector.GetSurfaceNormal, and the counter-clockwise
 * variant passes them as 2, 1, 0. Both return null when fewer than three corners are set, and any
 * further corners do not affect the result.
 */
using System.Collections.Generic;
using Common;
using ModelInterface.Node;

namespace ModelInterface.Surface
{
    /// <summary>
    /// Поверхность для работы рисовки логического объекта - области
    /// </summary>
    public abstract class DrawSurfaceBase : IDrawSurface
    {
        public List<ILocation> Corners { get; set; } = new List<ILocation>();
        public abstract DrawSurfaceType SurfaceType { get; }

        public Vector GetNormalClockWise()
        {
            return GetNormal(true);
        }

        public Vector GetNormalCounterClockWise()
        {
            return GetNormal(false);
        }

        private Vector GetNormal(bool clockWise)
        {
            if (Corners.Count < 3) return null;

            return clockWise ? new Vector(Vector.GetSurfaceNormal(Corners[0].Xyz, Corners[1].Xyz, Corners[2].Xyz)) : new Vector(Vector.GetSurfaceNormal(Corners[2].Xyz, Corners[1].Xyz, Corners[0].Xyz));
        }
    }
}
