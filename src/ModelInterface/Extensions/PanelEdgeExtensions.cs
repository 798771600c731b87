/*
 * Computes a panel edge's direction as its end location minus its start location, and passes the
 * caller's normalized flag on to Vector.
 */
using Common;

namespace ModelInterface.Extensions
{
    public static class PanelEdgeExtensions
    {
        public static Vector GetDirectionVector(this PanelEdge panelEdge, bool normalized = false)
        {
            // If either end is missing, the method returns a default-constructed Vector instead of
            // throwing.
            if (panelEdge.StartLocation == null || panelEdge.EndLocation == null)
                return new Vector();

            var directionX = panelEdge.EndLocation.X - panelEdge.StartLocation.X;
            var directionY = panelEdge.EndLocation.Y - panelEdge.StartLocation.Y;
            var directionZ = panelEdge.EndLocation.Z - panelEdge.StartLocation.Z;

            var directionVector = new Vector(directionX, directionY, directionZ, normalized);

            return directionVector;
        }
    }
}
