using Common;
using System;
using System.Collections.Generic;

namespace ModelInterface.Node
{
    /// <summary>
    /// Helpers for locations: polygon containment, vector conversion and rounding.
    /// </summary>
    public static class LocationExtensions
    {
        /// <summary>
        /// Check if a point is inside a polygon. The polygon's vertices have to be ordered (either clockwise or counterclockwise).
        /// The point has to lie on the same plane as the polygons vertices.
        /// </summary>
        /// <param name="point"></param>
        /// <param name="polygonVertices"></param>
        /// <returns></returns>
        public static bool IsInsideOfOrderedPolygon(this ILocation point, List<ILocation> polygonVertices)
        {
            //point needs to be on the same plane as the polygon
            //https://stackoverflow.com/questions/3106787/determine-if-a-point-is-interior-or-exterior-to-a-3d-polyhedron-which-need-not-b
            if (polygonVertices == null || polygonVertices.Count < 3)
                return false; //polygon is not valid

            // For each edge the cross product of the edge with the point offset is compared to the
            // cross product of the edge with the following vertex; a negative cosine means the
            // point is on the wrong side of that edge. This holds for convex polygons.
            var point1 = new Vector(point.Xyz, false);

            for (var i = 0; i < polygonVertices.Count; i++)
            {
                var current = new Vector(polygonVertices[i].Xyz, false);
                // Indices wrap with the modulo so the last edges pair with the first vertices.
                var next = new Vector(polygonVertices[(i + 1) % polygonVertices.Count].Xyz, false);
                var after = new Vector(polygonVertices[(i + 2) % polygonVertices.Count].Xyz, false);

                var a = (next - current) * (point1 - current);
                var b = (next - current) * (after - current);

                // A zero cross product (point on the edge line) yields a cosine that depends on
                // how CosinusBetweenVectors treats zero vectors.
                if (Vector.CosinusBetweenVectors(a, b) < 0)
                {
                    //point is not inside of polygon
                    return false;
                }
            }

            //point is inside of polygon
            return true;
        }

        public static Vector ToVector(this Location location, bool isNormalized = false)
        {
            return new Vector(location.Xyz, isNormalized);
        }

        public static void RoundValues(this Location location, int numberOfDigits)
        {
            location.X = location.X.Round(numberOfDigits);
            location.Y = location.Y.Round(numberOfDigits);
            location.Z = location.Z.Round(numberOfDigits);
        }

        /// <summary>
        /// Rounds the values of the X, Y, Z coordinates of this location.
        /// </summary>
        /// <param name="location"></param>
        /// <param name="numberOfDigits">Number of digits to be rounded</param>
        public static void RoundValues(this ILocation location, int numberOfDigits)
        {
            // The cast throws for ILocation implementations that are not Location.
            RoundValues((Location)location, numberOfDigits);
        }
    }
}
