/*
 * Treats a point as under the plane through p1, p2 and p3 when it lies on the plane, or when the
 * direction from the point to its projection is within 0.001 degrees of the plane normal.
 */
using System;

namespace Common.Geometry
{
    public static class SurfaceMethods
    {
        public static bool IsPointUnderSurface(double[] p1, double[] p2, double[] p3, double[] point)
        {
            //project point on surface
            var projPoint = Vector.ProjectPointOnSurface(p1, p2, p3, point);

            var vectorToPoint = new Vector(Vector.GetVectorOfTwoPoints(point, projPoint), false);
            // A point within 1e-6 of the plane counts as under, before normalizing a zero vector.
            if (vectorToPoint.LengthProp.IsZero(0.000001)) return true;
            vectorToPoint.NormalizeVector();

            //computing angle
            var surfaceNormal = Vector.GetSurfaceNormal(p1, p2, p3);
            var angle = Vector.AngleBetweenVectorsInDegrees(new Vector(surfaceNormal, false), vectorToPoint);

            const double limitAngle = 0.001;
            if (angle > limitAngle) { return false; }

            return true;
        }
    }
}
