/*
 * Converts points and vectors between two coordinate systems. A point is first shifted by the
 * difference of the two origins and then rotated by a matrix built from both systems' axis
 * vectors. GetPointInCurrentCoordinateSystem runs the same forward conversion with the two systems
 * swapped. The RotateTo methods apply only the rotation, so they suit direction vectors, which
 * have no origin to shift.
 */
using System;
using Common;
using Common.Geometry;

namespace ModelInterface
{
    public static class ExtensionICoordinateSystem
    {
        public static double[] GetPointInCurrentCoordinateSystem(this ICoordinateSystem currentCsys, double[] pointInNewCsys, ICoordinateSystem newCoordinateSystem)
        {
            // Swapping the systems turns the forward conversion into its inverse.
            var pointInCurrentCsys = GetPointInNewCoordinateSystem(newCoordinateSystem, pointInNewCsys, currentCsys);

            return pointInCurrentCsys;
        }
        public static double[] GetPointInNewCoordinateSystem(this ICoordinateSystem oldCsys, double[] point, ICoordinateSystem newCoordinateSystem)
        {
            if (newCoordinateSystem == null) throw new ArgumentNullException(nameof(newCoordinateSystem));
            if (oldCsys == null) throw new ArgumentNullException(nameof(oldCsys));
            // The origin shift below works on a copy of the point array, so the caller's array
            // still holds the input afterwards.
            if (point == null || point.Length != 3) throw new ArgumentException("Array length is not equal 3 or Array is null", nameof(point));
            point = (double[])point.Clone();

            // Both origins are rotated from the global axes into the old system's axes, so their
            // difference lies in the same frame as the point it is subtracted from.
            var newCsysOriginInGlobalCsys = Rotate(newCoordinateSystem.Origin, oldCsys);
            var oldCsyssOriginInGlobalCsys = Rotate(oldCsys.Origin, oldCsys);

            for (int i = 0; i < point.Length; i++)
            {
                // This moves the point so it is measured from the new origin. For example, an
                // origin difference of (1,0,0) turns (3,2,0) into (2,2,0).
                point[i] -= newCsysOriginInGlobalCsys[i] - oldCsyssOriginInGlobalCsys[i];
            }

            var newPoint = RotateVectorOrPoint(oldCsys, point, newCoordinateSystem);

            return newPoint;
        }

        public static double[] RotateToNew(this ICoordinateSystem oldCsys, double[] point, ICoordinateSystem newCoordinateSystem)
        {
            return RotateVectorOrPoint(oldCsys, point, newCoordinateSystem);
        }
        /// <summary>
        /// Rotates back from the new system to the old one by passing the systems to the shared
        /// rotation in reverse order.
        /// </summary>
        public static double[] RotateToCurrent(this ICoordinateSystem oldCsys, double[] pointInNewCsys, ICoordinateSystem newCoordinateSystem)
        {
            return RotateVectorOrPoint(newCoordinateSystem, pointInNewCsys, oldCsys);
        }
        /// <summary>
        /// Builds a rotation matrix from the first system's three axis vectors to the second
        /// system's and multiplies it onto the input; no translation is applied.
        /// </summary>
        private static double[] RotateVectorOrPoint(ICoordinateSystem oldCsys, double[] point, ICoordinateSystem newCoordinateSystem)
        {
            var vectorsNewCsys = newCoordinateSystem.GetCoordinateSystemVectors();
            var vectorsOldCsys = oldCsys.GetCoordinateSystemVectors();
            var matrixRotation = VectorRotation.GetRotationalMatrix(vectorsOldCsys[0].Xyz, vectorsOldCsys[1].Xyz, vectorsOldCsys[2].Xyz, vectorsNewCsys[0].Xyz, vectorsNewCsys[1].Xyz, vectorsNewCsys[2].Xyz);
            var newPoint = VectorRotation.MultiplyMatrixonVector(matrixRotation, point);
            return newPoint;
        }
        /// <summary>
        /// Rotates a point from the global X, Y and Z axes into the given system's axes.
        /// </summary>
        private static double[] Rotate(double[] point, ICoordinateSystem coordinateSystem)
        {
            var vectorsCurrentCsys = coordinateSystem?.GetCoordinateSystemVectors();
            var matrixRotation = VectorRotation.GetRotationalMatrix(Vector.GlobalXVector, Vector.GlobalYVector, Vector.GlobalZVector, vectorsCurrentCsys[0].Xyz, vectorsCurrentCsys[1].Xyz, vectorsCurrentCsys[2].Xyz);
            var newPoint = VectorRotation.MultiplyMatrixonVector(matrixRotation, point);
            return newPoint;
        }
    }
}
