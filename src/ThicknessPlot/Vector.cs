/*
 * Holds a mutable three-component double vector, with an indexer that maps 0, 1 and 2 to X, Y and
 * Z. Static helpers do the same math on raw double[] and float[] arrays, reading only their first
 * three entries. The angle helpers share one recipe: take the dot product divided by both lengths,
 * clamp the result to [-1, 1] with CheckCosBoundaries, and then apply Acos. The * operator and
 * VectorProduct give the cross product, and GetSurfaceNormal builds a unit plane normal from three
 * points with the same formula.
 */
using System;

namespace ThicknessPlot
{
    /// <summary>
    /// Represents standard vector
    /// </summary>
    public class Vector : ICloneable
    {
        public double X
        {
            get;
            set;
        }

        public double Y
        {
            get;
            set;
        }

        public double Z
        {
            get;
            set;
        }

        /// <summary>
        /// Builds a new array on every call, so writing into the result does not change the vector.
        /// </summary>
        public double[] Xyz => new[] { X, Y, Z };

        /// <summary>
        /// Indices other than 0, 1 and 2 throw a plain Exception, not IndexOutOfRangeException, on
        /// both get and set.
        /// </summary>
        public double this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0: return X;
                    case 1: return Y;
                    case 2: return Z;
                    default:
                        throw new Exception("Vector. Index is outside of component bounds.");
                }
            }
            set
            {
                switch (index)
                {
                    case 0: 
                        X = value;
                        break;
                    case 1: 
                        Y = value;
                        break;
                    case 2: 
                        Z = value;
                        break;
                    default:
                        throw new Exception("Vector. Index is outside of component bounds.");
                }
            }
        }


        public Vector()
        {
            X = 0;
            Y = 0;
            Z = 0;
        }

        /// <summary>
        /// With normalize set, a zero vector stays zero because NormalizeVector returns early.
        /// </summary>
        public Vector(double x, double y, double z, bool normalize = false)
        {
            X = x;
            Y = y;
            Z = z;

            if (normalize)
            {
                NormalizeVector();
            }
        }

        /// <summary>
        /// Reads only xyz[0..2] and ignores any extra entries. An array shorter than three throws
        /// IndexOutOfRangeException.
        /// </summary>
        public Vector(double[] xyz, bool normalize = false)
        {
            if (xyz != null)
            {
                X = xyz[0];
                Y = xyz[1];
                Z = xyz[2];
                if (normalize)
                {
                    NormalizeVector();
                }
            }
            else
            {
                throw new Exception("Vector. Parameter is nothing in constructor");
            }
        }

        /// <summary>
        /// Sets vector to a unit
        /// </summary>
        public void NormalizeVector()
        {
            // Example: (3, 4, 0) has length 5 and becomes (0.6, 0.8, 0). The zero check keeps a
            // zero vector from turning into NaN.
            var divider = Math.Sqrt(X * X + Y * Y + Z * Z);

            if (divider == 0) return;

            X = X / divider;
            Y = Y / divider;
            Z = Z / divider;
        }

        /// <summary>
        /// Sets vector to a unit
        /// </summary>
        public static void NormalizeVector(ref double[] x)
        {
            // Scales the array in place. Unlike the float overload there is no length check, so an
            // empty array throws.
            var divider = Math.Sqrt(x[0] * x[0] + x[1] * x[1] + x[2] * x[2]);

            if (divider == 0) return;

            x[0] = x[0] / divider;
            x[1] = x[1] / divider;
            x[2] = x[2] / divider;
        }

        public static void NormalizeVector(ref float[] x)
        {
            // An empty array is left alone, but arrays of length 1 or 2 still throw on index
            // access. The length is computed in double and narrowed to float before dividing.
            if (x.Length == 0) return;
            var divider = Convert.ToSingle(GetNormilizeValue(x));

            if (divider == 0)
                return;

            x[0] = x[0] / divider;
            x[1] = x[1] / divider;
            x[2] = x[2] / divider;
        }

        private static double GetNormilizeValue(float[] x)
        {
            // The squares are multiplied in float precision, and only the square root is taken in
            // double.
            return Math.Sqrt(x[0] * x[0] + x[1] * x[1] + x[2] * x[2]);
        }

        /// <summary>
        /// Returns radians in [0, π]; a null argument returns 0. If either vector has zero length
        /// the quotient is NaN, the clamp lets NaN through because both comparisons are false, and
        /// the result is NaN.
        /// </summary>
        public static double AngleBetweenVectors(Vector v1, Vector v2)
        {
            if (v1 == null || v2 == null)
                return 0;

            var cos = (v1.X * v2.X + v1.Y * v2.Y + v1.Z * v2.Z) / (Math.Sqrt(v1.X * v1.X + v1.Y * v1.Y + v1.Z * v1.Z) * Math.Sqrt(v2.X * v2.X + v2.Y * v2.Y + v2.Z * v2.Z));
            cos = CheckCosBoundaries(cos);
            return Math.Acos(cos);
        }

        public static double AngleBetweenVectorsInRadians(double[] v1, double[] v2)
        {
            if (v1 == null || v2 == null)
                return 0;

            var cos = (v1[0] * v2[0] + v1[1] * v2[1] + v1[2] * v2[2]) / (Math.Sqrt(v1[0] * v1[0] + v1[1] * v1[1] + v1[2] * v1[2]) * Math.Sqrt(v2[0] * v2[0] + v2[1] * v2[1] + v2[2] * v2[2]));

            cos = CheckCosBoundaries(cos);

            return Math.Acos(cos);
        }

        /// <summary>
        /// Uses the same cosine as the angle helpers, rounded to four decimals; for example,
        /// 0.70710678 becomes 0.7071.
        /// </summary>
        public static double CosinusBetweenVectors(Vector v1, Vector v2)
        {
            if (v1 == null || v2 == null)
                return 0;

            var cos = (v1[0] * v2[0] + v1[1] * v2[1] + v1[2] * v2[2]) / (Math.Sqrt(v1[0] * v1[0] + v1[1] * v1[1] + v1[2] * v1[2]) * Math.Sqrt(v2[0] * v2[0] + v2[1] * v2[1] + v2[2] * v2[2]));

            cos = CheckCosBoundaries(cos);

            return Math.Round(cos, 4);
        }

        /// <summary>
        /// Rounding can push the quotient slightly past the valid range, for example to
        /// 1.0000000002, and Acos would then return NaN. Clamping it to 1 gives an angle of 0
        /// instead.
        /// </summary>
        private static double CheckCosBoundaries(double cos)
        {
            if (cos > 1)
                cos = 1;
            if (cos < -1)
                cos = -1;
            return cos;
        }

        public static double AngleBetweenVectors(float[] v1, float[] v2)
        {
            if (v1 == null || v2 == null)
                return 0;

            // Normalization works on copies, so the caller's arrays stay as they are.
            v1 = (float[])v1.Clone();
            v2 = (float[])v2.Clone();
            NormalizeVector(ref v1);
            NormalizeVector(ref v2);

            // The products are float products, so precision is float's even though the result is
            // double. A zero-length input is left unchanged by normalization and still yields NaN.
            var cos = (v1[0] * v2[0] + v1[1] * v2[1] + v1[2] * v2[2]) / (Math.Sqrt(v1[0] * v1[0] + v1[1] * v1[1] + v1[2] * v1[2]) * Math.Sqrt(v2[0] * v2[0] + v2[1] * v2[1] + v2[2] * v2[2]));
            cos = CheckCosBoundaries(cos);

            return Math.Acos(cos);
        }

        public static double AngleBetweenVectors(double[] v1, double[] v2)
        {
            if (v1 == null || v2 == null)
                return 0;

            v1 = (double[])v1.Clone();
            v2 = (double[])v2.Clone();
            NormalizeVector(ref v1);
            NormalizeVector(ref v2);

            var cos = (v1[0] * v2[0] + v1[1] * v2[1] + v1[2] * v2[2]) / (Math.Sqrt(v1[0] * v1[0] + v1[1] * v1[1] + v1[2] * v1[2]) * Math.Sqrt(v2[0] * v2[0] + v2[1] * v2[1] + v2[2] * v2[2]));
            cos = CheckCosBoundaries(cos);

            return Math.Acos(cos);
        }

        public static double AngleBetweenVectorsInDegrees(double[] v1, double[] v2)
        {
            if (v1 == null || v2 == null)
                return 0;

            var cos = (v1[0] * v2[0] + v1[1] * v2[1] + v1[2] * v2[2]) / (Math.Sqrt(v1[0] * v1[0] + v1[1] * v1[1] + v1[2] * v1[2]) * Math.Sqrt(v2[0] * v2[0] + v2[1] * v2[1] + v2[2] * v2[2]));
            cos = CheckCosBoundaries(cos);

            // Converts radians to degrees; for example, perpendicular vectors give cos 0, which is
            // π/2 and becomes 90.
            return Math.Acos(cos) * 180.0 / Math.PI;
        }

        public static double AngleBetweenVectorsInDegrees(float[] v1, float[] v2)
        {
            if (v1 == null || v2 == null)
                return 0;

            var cos = (v1[0] * v2[0] + v1[1] * v2[1] + v1[2] * v2[2]) / (Math.Sqrt(v1[0] * v1[0] + v1[1] * v1[1] + v1[2] * v1[2]) * Math.Sqrt(v2[0] * v2[0] + v2[1] * v2[1] + v2[2] * v2[2]));
            cos = CheckCosBoundaries(cos);

            return Math.Acos(cos) * 180.0 / Math.PI;
        }

        public static double AngleBetweenSurfaceAndLine(double[] surfaceNormal, double[] line)
        {
            // Treats |cos| of the angle to the normal as the sine of the angle to the plane, so
            // the result lies in [0, π/2] radians. A line along the normal gives π/2, and a line
            // lying in the plane gives 0.
            var sin = Math.Abs(Math.Cos(AngleBetweenVectorsInRadians(surfaceNormal, line)));

            return Math.Asin(sin);
        }

        public static float Length(double x, double y, double z)
        {
            // The result is narrowed to float, so precision is lost even for double inputs.
            return (float)Math.Sqrt(x * x + y * y + z * z);
        }

        public static double Length(double[] p1, double[] p2)
        {
            // Each coordinate difference is rounded to six decimals before the length is taken;
            // for example, (0,0,0) to (3,4,0) gives 5.
            return Length(Math.Round(p2[0] - p1[0], 6), Math.Round(p2[1] - p1[1], 6), Math.Round(p2[2] - p1[2], 6));
        }

        public void SetXyz(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public void SetXyz(double[] xyz)
        {
            X = xyz[0];
            Y = xyz[1];
            Z = xyz[2];
        }

        public static Vector VectorProduct(Vector vect1, Vector vect2)
        {
            return new Vector(vect1.Y * vect2.Z - vect1.Z * vect2.Y,
                                    Convert.ToDouble(-vect1.X * vect2.Z + vect1.Z * vect2.X),
                                    vect1.X * vect2.Y - vect1.Y * vect2.X);
        }
        
        public override string ToString()
        {
            // Convert.ToString uses the current culture, so the decimal separator inside the
            // brackets varies with the machine's locale.
            return "[" + Convert.ToString(X) + ", " + Convert.ToString(Y) + ", " + Convert.ToString(Z) + "]";
        }

        /// <summary>
        /// Get surface (plate) normal by 3 corner points
        /// </summary>
        /// <param name="point1"></param>
        /// <param name="point2"></param>
        /// <param name="point3"></param>
        /// <returns></returns>
        public static double[] GetSurfaceNormal(double[] point1, double[] point2, double[] point3)
        {
            var normal = new double[3];

            // The three components form the cross product (p2−p1)×(p3−p1). Example: p1=(0,0,0),
            // p2=(1,0,0), p3=(0,1,0) gives (0,0,1). Swapping p2 and p3 flips the sign.
            var vector1 = (point2[1] - point1[1]) * (point3[2] - point1[2]) -
                          (point3[1] - point1[1]) * (point2[2] - point1[2]);

            var vector2 = (point2[2] - point1[2]) * (point3[0] - point1[0]) -
                          (point3[2] - point1[2]) * (point2[0] - point1[0]);

            var vector3 = (point2[0] - point1[0]) * (point3[1] - point1[1]) -
                          (point3[0] - point1[0]) * (point2[1] - point1[1]);

            // Collinear or repeated points give a length of 0, and every component then comes out
            // as NaN.
            var vectorLength = Math.Sqrt(vector1 * vector1 + vector2 * vector2 + vector3 * vector3);

            normal[0] = vector1 / vectorLength;
            normal[1] = vector2 / vectorLength;
            normal[2] = vector3 / vectorLength;

            return normal;
        }

        public static double[] GetPointFormPointAndVector(double[] point, double[] vector)
        {
            var result = new double[3];

            // The non-short-circuit | evaluates both lengths, so a null point or vector throws
            // NullReferenceException. Arrays shorter than three yield (0,0,0).
            if (point.Length < 3 | vector.Length < 3)
            {
                return result;
            }

            result[0] = point[0] + vector[0];
            result[1] = point[1] + vector[1];
            result[2] = point[2] + vector[2];
            return result;
        }

        public static bool IsSameDirections(double[] directionA, double[] directionB, double angleDifference)
        {
            // Fast path: the components must agree within 0.01 after rounding to two decimals. Raw
            // values are compared, so (1,0,0) and (2,0,0) fail here and are settled by the angle
            // test below.
            if (Math.Abs(Math.Round(directionA[0], 2) - Math.Round(directionB[0], 2)) < 0.01)
            {
                if (Math.Abs(Math.Round(directionA[1], 2) - Math.Round(directionB[1], 2)) < 0.01)
                {
                    if (Math.Abs(Math.Round(directionA[2], 2) - Math.Round(directionB[2], 2)) < 0.01)
                    {
                        return true;
                    }
                }
            }
            var angle = AngleBetweenVectorsInRadians(directionA, directionB) * 180 / Math.PI;

            // Opposite directions also count as the same. With angleDifference 5, angles of 3° and
            // 177° both return true, while 90° returns false.
            if (angle < angleDifference | ((angle > (180 - angleDifference)) & (angle <= 180)))
            {
                return true;
            }

            return false;
        }

        public static double[] GetVectorOfTwoPoints(double[] p1, double[] p2)
        {
            // Gives the vector pointing from p1 to p2.
            return new[] { p2[0] - p1[0], p2[1] - p1[1], p2[2] - p1[2] };
        }

        public object Clone()
        {
            // Returns an independent copy; changing it does not affect this vector.
            return new Vector(X, Y, Z);
        }

        public static Vector operator +(Vector v1, Vector v2)
        {
            var result = new Vector(v1.X + v2.X, v1.Y + v2.Y, v1.Z + v2.Z);
            return result;
        }

        public static Vector operator -(Vector v1, Vector v2)
        {
            var result = new Vector(v1.X - v2.X, v1.Y - v2.Y, v1.Z - v2.Z);
            return result;
        }

        public static Vector operator /(Vector v1, int n)
        {
            // The int is promoted to double, so n = 0 gives ±Infinity for nonzero components and
            // NaN for zero components, rather than throwing.
            var result = new Vector(v1.X / n, v1.Y / n, v1.Z / n);
            return result;
        }

        public static Vector operator *(Vector v1, Vector v2)
        {
            // Here * means the cross product, not the dot product or a scale, so a * b equals −(b
            // * a).
            return VectorProduct(v1, v2);
        }

    }
}
