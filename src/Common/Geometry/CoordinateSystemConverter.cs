/*
 * Builds 3x3 rotation matrices about X, Y and Z, uses them to turn the global unit axes into a
 * rotated coordinate system, and reads rounded Euler angles in degrees back from such a system.
 * Axes are handled as rows of a matrix, and the three single-axis rotations are always chained in
 * the order X, Y, Z.
 */
using System;

namespace Common.Geometry
{
    public static class CoordinateSystemConverter
    {
        /// <summary>
        /// Angle is in radians. With rxRad = π/2, applying this matrix to (0,1,0) picks its middle
        /// column and gives (0,0,-1), while the X axis stays unchanged.
        /// </summary>
        public static double[,] GetRotationXMatrixClockWise(double rxRad)
        {
            var matrix = new double[3, 3];
            matrix[0, 0] = 1;
            matrix[0, 1] = 0;
            matrix[0, 2] = 0;
            matrix[1, 0] = 0;
            matrix[1, 1] = Math.Cos(rxRad);
            matrix[1, 2] = Math.Sin(rxRad);
            matrix[2, 0] = 0;
            matrix[2, 1] = -Math.Sin(rxRad);
            matrix[2, 2] = Math.Cos(rxRad);

            return matrix;
        }

        /// <summary>
        /// Same layout about Y: the sines sit at [0,2] and [2,0], with the minus on [0,2], and row
        /// and column 1 stay as identity.
        /// </summary>
        public static double[,] GetRotationYMatrixClockWise(double ryRad)
        {
            var matrix = new double[3, 3];

            matrix[0, 0] = Math.Cos(ryRad);
            matrix[0, 1] = 0;
            matrix[0, 2] = -Math.Sin(ryRad);
            matrix[1, 0] = 0;
            matrix[1, 1] = 1;
            matrix[1, 2] = 0;
            matrix[2, 0] = Math.Sin(ryRad);
            matrix[2, 1] = 0;
            matrix[2, 2] = Math.Cos(ryRad);

            return matrix;
        }

        /// <summary>
        /// For rzRad = π/2 the vector (1,0,0) maps to the first column, (0,-1,0).
        /// </summary>
        public static double[,] GetRotationZMatrixClockWise(double rzRad)
        {
            var matrix = new double[3, 3];

            matrix[0, 0] = Math.Cos(rzRad);
            matrix[0, 1] = Math.Sin(rzRad);
            matrix[0, 2] = 0;
            matrix[1, 0] = -Math.Sin(rzRad);
            matrix[1, 1] = Math.Cos(rzRad);
            matrix[1, 2] = 0;
            matrix[2, 0] = 0;
            matrix[2, 1] = 0;
            matrix[2, 2] = 1;

            return matrix;
        }

        public static double[][] RotateOriginalCsysByAngles(double rxRad, double ryRad, double rzRad)
        {
            //rotates original csys clockwise to the csys of the point...
            var rotRx = GetRotationXMatrixClockWise(rxRad);
            // Each global unit axis is rotated on its own, and each result feeds the next
            // rotation; the X, then Y, then Z order matters because rotation matrices do not
            // commute.
            var x = CFunctionsCurvesAndPoints.MultiplyMatrixonVector(rotRx, new[] { 1d, 0d, 0d });
            var y = CFunctionsCurvesAndPoints.MultiplyMatrixonVector(rotRx, new[] { 0d, 1d, 0d });
            var z = CFunctionsCurvesAndPoints.MultiplyMatrixonVector(rotRx, new[] { 0d, 0d, 1d });

            // rotation on Y
            var rotRy = GetRotationYMatrixClockWise(ryRad);

            x = CFunctionsCurvesAndPoints.MultiplyMatrixonVector(rotRy, x);
            y = CFunctionsCurvesAndPoints.MultiplyMatrixonVector(rotRy, y);
            z = CFunctionsCurvesAndPoints.MultiplyMatrixonVector(rotRy, z);

            // rotation around Z
            var rotRz = GetRotationZMatrixClockWise(rzRad);

            x = CFunctionsCurvesAndPoints.MultiplyMatrixonVector(rotRz, x);
            y = CFunctionsCurvesAndPoints.MultiplyMatrixonVector(rotRz, y);
            z = CFunctionsCurvesAndPoints.MultiplyMatrixonVector(rotRz, z);

            return new[] { x, y, z };
        }

        public static double[] GetEulerAnglesByRotationalAxesDegrees(Vector[] csys)
        {
            var matrix = new double[3, 3];
            matrix[0, 0] = csys[0].X; matrix[0, 1] = csys[0].Y; matrix[0, 2] = csys[0].Z;
            matrix[1, 0] = csys[1].X; matrix[1, 1] = csys[1].Y; matrix[1, 2] = csys[1].Z;
            matrix[2, 0] = csys[2].X; matrix[2, 1] = csys[2].Y; matrix[2, 2] = csys[2].Z;

            // v is the length of the first column's X and Y parts; the z angle is built from those
            // same two entries, so when v is below 1e-6 the else branch fixes z at 0 and takes x
            // from row 1 instead.
            var v = Math.Sqrt((matrix[0, 0] * matrix[0, 0] + matrix[1, 0] * matrix[1, 0]));
            var zz = v < 1e-6;


            double x, y, z;

            if (!zz)
            {
                x = Math.Atan2(-matrix[2, 1], matrix[2, 2]);
                y = Math.Atan2(matrix[2, 0], v);
                z = Math.Atan2(-matrix[1, 0], matrix[0, 0]);
            }
            else
            {
                x = Math.Atan2(matrix[1, 2], matrix[1, 1]);
                y = Math.Atan2(matrix[2, 0], v);
                z = 0;
            }

            // Converted to degrees and rounded to two decimals, so the global axes (1,0,0),
            // (0,1,0), (0,0,1) give v = 1 and return {0, 0, 0}.
            x = Math.Round(x * 180 / Math.PI, 2);
            y = Math.Round(y * 180 / Math.PI, 2);
            z = Math.Round(z * 180 / Math.PI, 2);
            return new[] { x, y, z };
        }
    }

}
