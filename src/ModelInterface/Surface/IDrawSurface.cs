using System.Collections.Generic;
using ModelInterface.Node;

namespace ModelInterface.Surface
{
    /// <summary>
    /// Defines draw surface.
    /// </summary>
    public interface IDrawSurface
    {
        /// <summary>
        /// Gets draw surface type.
        /// </summary>
        DrawSurfaceType SurfaceType { get; }

        /// <summary>
        /// Gets or sets corners.
        /// </summary>
        List<ILocation> Corners { get; set; }

        /// <summary>
        /// Gets normal of the surface for clockwise corners order.
        /// </summary>
        Common.Vector GetNormalClockWise();

        /// <summary>
        /// Gets normal of the surface for counterclockwise corners order.
        /// </summary>
        Common.Vector GetNormalCounterClockWise();
    }
}
