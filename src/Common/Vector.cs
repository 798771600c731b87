/*
 * Provides a mutable three-component double vector, plus static helpers that work on Vector
 * instances and on raw double, float and decimal arrays of three coordinates. Many helpers read
 * components by index 0 to 2, so shorter arrays throw and extra elements are ignored. The angle
 * methods form a cosine from the dot product, clamp it with CheckCosBoundaries and pass it to
 * Math.Acos. Projection, rejection, plane projection and coordinate-system building are layered on
 * GetProjection and the cross products. Several array helpers normalise the arrays handed to them
 * in place, which changes the caller's data. Instance methods pass Xyz, a fresh copy, so the
 * Vector itself is left untouched.
 */
using System;
using System.Globalization;
using System.Linq;
using Common.Geometry;

namespace Common
{
    public class Vector : ICloneable
    {
        #region Public properties
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        /// <summary>
        /// Builds a new array on every read, so writing into the returned array never changes X, Y
        /// or Z.
        /// </summary>
        public double[] Xyz => new[] { X, Y, Z };
        /// <summary>
        /// Maps 0, 1 and 2 to X, Y and Z. Any other index throws a plain Exception on both get and
        /// set.
        /// </summary>
        public double this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0:
                        return X;
                    case 1:
                        return Y;
                    case 2:
                        return Z;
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
        #endregion

        #region Contsructors
        public Vector() : this(0,0,0,false)
        {}

        /// <summary>
        /// Not rounded, unlike the static Length helpers, which pass their result through Round(6).
        /// </summary>
        public double LengthProp => Math.Sqrt(GetDotProduct3D(Xyz, Xyz));

        /// <summary>
        /// With normalize set, the components are scaled to unit length after assignment. A zero
        /// vector stays zero.
        /// </summary>
        public Vector(double x, double y, double z, bool normalize = false)
        {
            X = x;
            Y = y;
            Z = z;
            if (normalize) this.NormalizeVector();
        }

        /// <summary>
        /// Reads only the first three elements. A null array throws a plain Exception, and a
        /// shorter array fails on indexing.
        /// </summary>
        public Vector(double[] xyz, bool normalize = false)
        {
            if (xyz != null)
            {
                X = xyz[0];
                Y = xyz[1];
                Z = xyz[2];
                if (normalize) this.NormalizeVector();
            }
            else throw new Exception("Vector. Parameter is nothing in constructor");
        }
        #endregion
        /// <summary>
        /// Unit arrays along the three global axes. Each is a single static instance shared by
        /// every reader.
        /// </summary>
        public static double[] GlobalXVector = new double[] {1, 0, 0 };
        public static double[] GlobalYVector = new double[] {0, 1, 0 };
        public static double[] GlobalZVector = new double[] {0, 0, 1 };
        #region Methods

        #region Base methods
        /// <summary>
        /// Divides each component by LengthProp and rounds it to 6 places. For example, (3, 0, 4)
        /// has length 5 and becomes (0.6, 0, 0.8). A zero-length vector returns early and is left
        /// unchanged rather than dividing by zero. Because of the rounding, the result's length can
        /// differ from 1 in the last places.
        /// </summary>
        public void NormalizeVector()
        {
            var length = LengthProp;
            if (length == 0) return;
            X = (X / length).Round(6);
            Y = (Y / length).Round(6);
            Z = (Z / length).Round(6);
        }

        /// <summary>
        /// Overwrites the elements of the caller's array. Callers that pass an array they still
        /// need (see GetProjection) see it normalised afterwards.
        /// </summary>
        public static void NormalizeVector(ref double[] x)
        {
            // A zero-length array returns unchanged, so callers can still get a zero vector back.
            double length = Math.Sqrt(GetDotProduct3D(x, x));
            if (length == 0) return;
            x[0] = (x[0] / length).Round(6);
            x[1] = (x[1] / length).Round(6);
            x[2] = (x[2] / length).Round(6);
        }

        /// <summary>
        /// Returns early for an empty array. Other lengths still read indices 0 to 2.
        /// </summary>
        public static void NormalizeVector(ref float[] x)
        {
            if (x.Length == 0) return ;
            var length = (float)GetNormilizeValue(x);
            if (length == 0) return ;
            x[0] = (x[0] / length).Round(6);
            x[1] = (x[1] / length).Round(6);
            x[2] = (x[2] / length).Round(6);
        }

        /// <summary>
        /// Length of the first three float components, computed in double precision.
        /// </summary>
        private static double GetNormilizeValue(float[] x)
        {
            return Math.Sqrt(x[0] * x[0] + x[1] * x[1] + x[2] * x[2]);
        }

        /// <summary>
        /// Gives the clamped cosine rounded to 4 places, and 0 when either vector is null. For
        /// example, (1, 0, 0) and (1, 1, 0) give 1/√2, which rounds to 0.7071.
        /// </summary>
        public static double CosinusBetweenVectors(Vector v1, Vector v2)
        {
            if (v1 == null || v2 == null) return 0;
            var a = GetDotProduct3D(v1.Xyz, v2.Xyz) / (v1.LengthProp * v2.LengthProp);
            a = CheckCosBoundaries(a);
            return Math.Round(a, 4);
        }

        /// <summary>
        /// Rounding can push dot/(|a|·|b|) slightly past ±1, for example to 1.0000000002, and
        /// Math.Acos returns NaN outside [-1, 1]. Clamping keeps such cases at 0 or π.
        /// </summary>
        public static double CheckCosBoundaries(double cos)
        {
            if (cos > 1) cos = 1;
            if (cos < -1) cos = -1;
            return cos;
        }

        /// <summary>
        /// Result is in radians. The null-conditional hands null to the array overload, which
        /// returns 0.
        /// </summary>
        public static double AngleBetweenVectors(Vector v1, Vector v2)
        {
            return AngleBetweenVectorsInRadians(v1?.Xyz, v2?.Xyz);
        }
        public static double AngleBetweenVectorsInDegrees(Vector v1, Vector v2)
        {
            return AngleBetweenVectors(v1,v2) * 180 / Math.PI;
        }

        /// <summary>
        /// A zero-length vector makes the cosine 0/0 = NaN. NaN passes CheckCosBoundaries
        /// unchanged, so the angle is NaN.
        /// </summary>
        public static double AngleBetweenVectorsInRadians(double[] v1, double[] v2)
        {
            if (v1 == null || v2 == null) return 0;
            var cos = (v1[0] * v2[0] + v1[1] * v2[1] + v1[2] * v2[2]) / (Math.Sqrt(v1[0] * v1[0] + v1[1] * v1[1] + v1[2] * v1[2]) * Math.Sqrt(v2[0] * v2[0] + v2[1] * v2[1] + v2[2] * v2[2]));
            cos = CheckCosBoundaries(cos);
            return Math.Acos(cos);
        }

        /// <summary>
        /// Builds the two arms from the vertex to each point, normalises those local arrays and
        /// returns the angle between them in radians. The input points are not modified. For
        /// example, vertex (0, 0, 0), from (1, 0, 0) and to (0, 2, 0) give π/2.
        /// </summary>
        public static double AngleByThreePoints(double[] pointFrom, double[] pointTo, double[] vertex)
        {
            var v1 = new[] { pointFrom[0] - vertex[0], pointFrom[1] - vertex[1], pointFrom[2] - vertex[2] };
            var v2 = new[] { pointTo[0] - vertex[0], pointTo[1] - vertex[1], pointTo[2] - vertex[2] };
            NormalizeVector(ref v1);
            NormalizeVector(ref v2);
            return AngleBetweenVectorsInRadians(v1, v2);
        }

        public static double AngleByThreePointsInDegrees(double[] pointFrom, double[] pointTo, double[] vertex)
        {
            return AngleByThreePoints(pointFrom, pointTo, vertex) * 180 / Math.PI;
        }

        public static double AngleBetweenVectorsInDegrees(double[] v1, double[] v2)
        {
            return AngleBetweenVectorsInRadians(v1,v2) * 180 / Math.PI;
        }

        /// <summary>
        /// The float arrays are normalised as copies, so the caller's arrays stay as they are.
        /// </summary>
        public static double AngleBetweenVectors(float[] v1, float[] v2)
        {
            if (v1 == null || v2 == null) return 0;
            v1 = (float[])v1.Clone();
            v2 = (float[])v2.Clone();
            NormalizeVector(ref v1);
            NormalizeVector(ref v2);
            var cos = (v1[0] * v2[0] + v1[1] * v2[1] + v1[2] * v2[2]) / (Math.Sqrt(v1[0] * v1[0] + v1[1] * v1[1] + v1[2] * v1[2]) * Math.Sqrt(v2[0] * v2[0] + v2[1] * v2[1] + v2[2] * v2[2]));
            cos = CheckCosBoundaries(cos);
            return Math.Acos(cos);
        }

        /// <summary>
        /// Unlike the float AngleBetweenVectors, this works on the arrays directly without
        /// normalising or copying, and converts the result to degrees.
        /// </summary>
        public static double AngleBetweenVectorsInDegrees(float[] v1, float[] v2)
        {
            if (v1 == null || v2 == null) return 0;
            var cos = (v1[0] * v2[0] + v1[1] * v2[1] + v1[2] * v2[2]) / (Math.Sqrt(v1[0] * v1[0] + v1[1] * v1[1] + v1[2] * v1[2]) * Math.Sqrt(v2[0] * v2[0] + v2[1] * v2[1] + v2[2] * v2[2]));
            cos = CheckCosBoundaries(cos);
            return Math.Acos(cos) * 180 / Math.PI;
        }

        /// <summary>
        /// Works in decimal except for the square roots and Acos, which go through double. If
        /// either length is zero, it returns decimal.MaxValue instead of an angle. Null input
        /// returns zero.
        /// </summary>
        public static decimal AngleBetweenVectorsInDegrees(decimal[] v1, decimal[] v2)
        {
            if (v1 == null | v2 == null) return decimal.Zero;
            var a = Convert.ToDecimal(Math.Sqrt(Convert.ToDouble(v1[0] * v1[0] + v1[1] * v1[1] + v1[2] * v1[2])));
            var b = Convert.ToDecimal(Math.Sqrt(Convert.ToDouble(v2[0] * v2[0] + v2[1] * v2[1] + v2[2] * v2[2])));
            var cos = decimal.MaxValue;
            if (a * b != 0)
            {
                cos = (v1[0] * v2[0] + v1[1] * v2[1] + v1[2] * v2[2]) / (a * b);
            }
            else return cos;
            if (cos > 1) cos = 1;
            if (cos < -1) cos = -1;
            return (decimal)(Math.Acos(Convert.ToDouble(cos)) * 180 / Math.PI);
        }

        /// <summary>
        /// Copies of both input arrays are normalised before the angle is taken, so the caller's
        /// arrays stay as they are.
        /// </summary>
        public static double AngleBetweenVectors(double[] v1, double[] v2)
        {
            if (v1 == null || v2 == null) return 0;
            v1 = (double[])v1.Clone();
            v2 = (double[])v2.Clone();
            NormalizeVector(ref v1);
            NormalizeVector(ref v2);
            var cos = GetDotProduct3D(v1,v2) / (Math.Sqrt(v1[0] * v1[0] + v1[1] * v1[1] + v1[2] * v1[2]) * Math.Sqrt(v2[0] * v2[0] + v2[1] * v2[1] + v2[2] * v2[2]));
            cos = CheckCosBoundaries(cos);
            return Math.Acos(cos);
        }

        /// <summary>
        /// Signed rotation angle between vectors
        /// </summary>
        /// <param name="fromVector">Neutral line</param>
        /// <param name="toVector">External line</param>
        /// <returns>Angle between lines in radians</returns>
        public static double GetRotationAngle(double[] fromVector, double[] toVector)
        {
            // GetCrossProduct3D is the sum of the three cross-product components, not a length.
            // For fromVector (1, 0, 0) and toVector (0, 1, 0), the dot product is 0 and that sum
            // is 1. Atan2 then gives π/2, and the method returns -π/2.
            var dotProd = GetDotProduct3D(fromVector, toVector);
            var crossProd = GetCrossProduct3D(fromVector, toVector);
            var alpha = Math.Atan2(crossProd, dotProd);
            return -alpha;
        }
        /// <summary>
        /// Угол поворота
        /// </summary>
        /// <param name="vectorFrom">Исходный вектор</param>
        /// <param name="vectorTo">Целевой вектор</param>
        /// <returns>Угол поворота в радианах</returns>
        [Obsolete]
        public static double GetRotationalAngleInRadiansWithIssue(double[] vectorFrom, double[] vectorTo)
        {
            // vectorFrom and vectorTo are normalised in place, so the caller's arrays change.
            NormalizeVector(ref vectorFrom);
            NormalizeVector(ref vectorTo);

            var dotProduct  = CheckCosBoundaries(GetDotProduct3D(vectorFrom,vectorTo));
            var crossProd = GetCrossProduct3D(vectorFrom, vectorTo);
            var alphaRadians = Math.Acos(dotProduct);
            // The sign comes from the summed cross-product components. A sum within 1e-10 of zero
            // counts as positive.
            var sign = crossProd.IsZero(1e-10) ? 1 : Math.Sign(crossProd);
            var result = alphaRadians * sign;
            // A result that IsValue rejects is replaced by 0.
            if (!result.IsValue())
            {
                result = 0;
            }

            return result;
        }
        /// <summary>
        /// Normalises all three caller arrays in place. vector3 = n × (to × n) is the part of
        /// vectorTo lying in the plane with normal n, so the angle is measured from vectorFrom to
        /// that in-plane direction. For from (1, 0, 0), to (0, 1, 0) and n (0, 0, 1): vector2 is
        /// (1, 0, 0) and vector3 is (0, 1, 0), giving π/2.
        /// </summary>
        public static double GetRotationalAngleInRadians(double[] vectorFrom, double[] vectorTo, double[] elementNormal)
        {
            NormalizeVector(ref vectorFrom);
            NormalizeVector(ref vectorTo);
            NormalizeVector(ref elementNormal);

            var vector2 = CrossProductVector3D(vectorTo, elementNormal);
            var vector3 = CrossProductVector3D(elementNormal, vector2);
            NormalizeVector(ref vector3);
            NormalizeVector(ref vector2);
            var dotProduct = CheckCosBoundaries(GetDotProduct3D(vectorFrom, vector3));
            var alphaRadians = Math.Acos(dotProduct);
            if (!alphaRadians.IsValue())
            {
                alphaRadians = 0;
            }
            // The sign comes from the side of the plane that from × to points to. In the example,
            // (0, 0, 1)·n = 1, so π/2 stays positive. A dot product of zero or less makes the
            // angle negative.
            var cross = CrossProductVector3D(vectorFrom, vectorTo);
            NormalizeVector(ref cross);

            var sign = GetDotProduct3D(cross, elementNormal);
            if(sign <= 0) alphaRadians *= -1;
            return alphaRadians;
        }


        /// <summary>
        /// Угол проекции линии на плоскость
        /// </summary>
        public static double AngleBetweenSurfaceAndLine(double[] surfaceNormal, double[] line)
        {
            // Taking |cos| of the normal-to-line angle and then Asin gives the line's angle to the
            // plane in [0, π/2]. For normal (0, 0, 1) and line (1, 0, 1), the angle is 45°, cos is
            // about 0.707, and the result is π/4.
            var cos = Math.Abs(Math.Cos(AngleBetweenVectorsInRadians(surfaceNormal, line)));
            return Math.Asin(cos);
        }

        public static float Length(double x, double y, double z)
        {
            return (float)LengthDouble(x,y,z);
        }

        /// <summary>
        /// Any array that does not have exactly three elements gives 0.
        /// </summary>
        public static float Length(float[] vector)
        {
            if (vector.Length != 3) return 0;
            return ((float)Math.Sqrt(vector[0] * vector[0] + vector[1] * vector[1] + vector[2] * vector[2])).Round(6);
        }

        /// <summary>
        /// Also returns 0 unless there are exactly three elements. The root is cast to float before
        /// rounding, so the result has float precision.
        /// </summary>
        public static double Length(double[] vector)
        {
            if (vector.Length != 3) return 0;
            return ((float)Math.Sqrt(vector[0] * vector[0] + vector[1] * vector[1] + vector[2] * vector[2])).Round(6);
        }

        public static double LengthDouble(double x, double y, double z)
        {
            return Math.Sqrt(x * x + y * y + z * z).Round(6);
        }

        /// <summary>
        /// Each coordinate difference is rounded to 6 places before the length is taken. For
        /// example, (0, 0, 0) and (3, 4, 0) give 5.
        /// </summary>
        public static double Length(double[] p1, double[] p2)
        {
            return Length(Math.Round(p2[0] - p1[0], 6), Math.Round(p2[1] - p1[1], 6), Math.Round(p2[2] - p1[2], 6));
        }

        /// <summary>
        /// Проекция vectorToProject на this.
        /// </summary>
        public Vector GetProjection(Vector vectorToProject)
        {
            var vec = GetProjection(vectorToProject.Xyz, Xyz);
            if (vec == null) return null;
            return new Vector(vec);
        }
        /// <summary>
        /// Rejection is the part of vectorToProject perpendicular to this vector. The copying and
        /// null handling match GetProjection.
        /// </summary>
        public Vector GetRejection(Vector vectorToProject)
        {
            var vec = GetRejection(vectorToProject.Xyz, Xyz);
            if (vec == null) return null;
            return new Vector(vec);
        }

        /// <summary>
        /// Subtracts the projection from the original. For (2, 3, 0) against (5, 0, 0), the
        /// projection is (2, 0, 0) and the rejection is (0, 3, 0).
        /// </summary>
        public static double[] GetRejection(double[] vectorToProject, double[] vector)
        {
            var projection = GetProjection(vectorToProject, vector);
            if (projection == null) return null;
            var rejection  = (new Vector(vectorToProject) - new Vector(projection)).Xyz;
            return rejection;
        }

        /// <summary>
        /// Returns (v·û)·û, where û is the normalised vector. For vectorToProject (2, 3, 0) and
        /// vector (5, 0, 0), û is (1, 0, 0), the dot product is 2, and the result is (2, 0, 0).
        /// Null input or any length other than 3 gives null.
        /// </summary>
        public static double[] GetProjection(double[] vectorToProject, double[] vector)
        {
            if (vectorToProject == null || vector == null) return null;
            if (vectorToProject.Length != 3 || vector.Length != 3) return null;
            NormalizeVector(ref vector);
            var lengthProjection = GetDotProduct3D(vectorToProject, vector);
            var projectVector = vector.Select(v => v * lengthProjection).ToArray();
            return projectVector;
        }

        public void SetXyz(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }
        /// <summary>
        /// Reads only the first three elements of the array.
        /// </summary>
        public void SetXyz(double[] xyz)
        {
            SetXyz(xyz[0], xyz[1], xyz[2]);
        }

        /// <summary>
        /// Standard cross product vect1 × vect2. The middle component is written as -x1·z2 + z1·x2,
        /// which equals z1·x2 - x1·z2.
        /// </summary>
        public static Vector VectorProduct(Vector vect1, Vector vect2)
        {
            return new Vector(
                vect1.Y * vect2.Z - vect1.Z * vect2.Y,
                Convert.ToDouble(-vect1.X * vect2.Z + vect1.Z * vect2.X),
                vect1.X * vect2.Y - vect1.Y * vect2.X
            );
        }

        /// <summary>
        /// The invariant culture keeps '.' as the decimal separator regardless of the current
        /// culture. For example, (1.5, 0, -2) prints as [1.5, 0, -2].
        /// </summary>
        public override string ToString()
        {
            return "[" + Convert.ToString(X, CultureInfo.InvariantCulture) + ", " +
                         Convert.ToString(Y, CultureInfo.InvariantCulture) + ", " +
                         Convert.ToString(Z, CultureInfo.InvariantCulture) + "]";
        }

        /// <summary>
        /// Unlike ToString(), the format is applied with the current culture.
        /// </summary>
        public string ToString(string format)
        {
            return "[" + X.ToString(format) + ", " +
                         Y.ToString(format) + ", " +
                         Z.ToString(format) + "]";
        }

        /// <summary>
        /// Получить нормаль к поверхности по набору из 3 точек. Результат нормализирован
        /// </summary>
        public static double[] GetSurfaceNormal(double[] point1, double[] point2, double[] point3)
        {
            var v = new Vector(GetSurfaceNormalNotNormilized(point1, point2, point3));
            v.NormalizeVector();
            return v.Xyz;
        }

        /// <summary>
        /// Получить нормаль к поверхности по набору из 3 точек. Результат без нормализации
        /// </summary>
        public static double[] GetSurfaceNormalNotNormilized(double[] point1, double[] point2, double[] point3)
        {
            double planeNormalX = (point2[1] - point1[1]) * (point3[2] - point1[2]) - (point3[1] - point1[1]) * (point2[2] - point1[2]);
            double planeNormalY = (point2[2] - point1[2]) * (point3[0] - point1[0]) - (point3[2] - point1[2]) * (point2[0] - point1[0]);
            double planeNormalZ = (point2[0] - point1[0]) * (point3[1] - point1[1]) - (point3[0] - point1[0]) * (point2[1] - point1[1]);
            return new[] { planeNormalX, planeNormalY, planeNormalZ };
        }

        /// <summary>
        /// Measures from the point to its foot on the plane. Length(p1, p2) rounds the differences
        /// and returns a float-precision value.
        /// </summary>
        public static double GetPointToSurfaceDistance(double[] surfacePoint1, double[] surfacdPoint2,double[] surfacePoint3, double[] point)
        {
            var projection = ProjectPointOnSurface(surfacePoint1, surfacdPoint2, surfacePoint3, point);
            return Length(point, projection);
        }

        /// <summary>
        /// Projection of a point onto the plane through three points
        /// </summary>
        public static double[] ProjectPointOnSurface(double[] surfacePoint1, double[] surfacdPoint2, double[] surfacePoint3, double[] pointToProject)
        {
            var surfaceNormal = GetSurfaceNormalNotNormilized(surfacePoint1, surfacdPoint2, surfacePoint3);
            double a = surfaceNormal[0];
            double b = surfaceNormal[1];
            double c = surfaceNormal[2];
            double d = (surfacePoint1[0] * surfaceNormal[0] + surfacePoint1[1] * surfaceNormal[1] + surfacePoint1[2] * surfaceNormal[2]) * -1;
            double x0 = pointToProject[0];
            double y0 = pointToProject[1];
            double z0 = pointToProject[2];
            double t = (-d - a * pointToProject[0] - b * pointToProject[1] - c * pointToProject[2]) / (a * a + b * b + c * c);

            double x = a * t + x0;
            double y = b * t + y0;
            double z = c * t + z0;
            return new[] { x, y, z };
        }
        /// <summary>
        /// Same formula as above with a given normal and d. The normal does not need to be unit
        /// length, because t divides by |n|².
        /// </summary>
        public static double[] ProjectPointOnSurface(double[] surfaceNormal, double d, double[] pointToProject)
        {
            double a = surfaceNormal[0];
            double b = surfaceNormal[1];
            double c = surfaceNormal[2];
            double x0 = pointToProject[0];
            double y0 = pointToProject[1];
            double z0 = pointToProject[2];
            double t = (-d - a * pointToProject[0] - b * pointToProject[1] - c * pointToProject[2]) / (a * a + b * b + c * c);

            double x = a * t + x0;
            double y = b * t + y0;
            double z = c * t + z0;

            return new[] { x, y, z };
        }


        /// <summary>
        /// Removes the component along surfaceNormal, leaving the vector's shadow in the plane.
        /// GetRejection normalises the caller's surfaceNormal array in place. Returns null when the
        /// rejection is null.
        /// </summary>
        public static Vector ProjectVectorOnSurface(double[] surfaceNormal, double[] vectorToProject)
        {
            var vec = GetRejection(vectorToProject, surfaceNormal);
            if (vec == null) return null;
            return new Vector(vec);
        }

        /// <summary>
        /// The normal from the three points is normalised before the rejection is taken.
        /// </summary>
        public static Vector ProjectVectorOnSurface(double[] surfacePoint1, double[] surfacePoint2, double[] surfacePoint3, double[] vectorToProject)
        {
            Vector normal = new Vector(GetSurfaceNormalNotNormilized(surfacePoint1, surfacePoint2, surfacePoint3), true);
            return ProjectVectorOnSurface(normal.Xyz, vectorToProject);
        }

        /// <summary>
        /// The caller's surfaceNormal array is normalised in place through GetRejection. This
        /// vector is passed as an Xyz copy and stays unchanged.
        /// </summary>
        public Vector ProjectOnSurface(double[] surfaceNormal)
        {
            return ProjectVectorOnSurface(surfaceNormal, Xyz);
        }
        /// <summary>
        /// surfaceNormal.Xyz is a copy, so the Vector passed as the normal is not modified.
        /// </summary>
        public Vector ProjectOnSurface(Vector surfaceNormal)
        {
            return ProjectVectorOnSurface(surfaceNormal.Xyz, Xyz);
        }

        public Vector ProjectOnSurface(double[] surfacePoint1, double[] surfacePoint2, double[] surfacePoint3)
        {
            return ProjectVectorOnSurface(surfacePoint1, surfacePoint2, surfacePoint3, Xyz);
        }

        /// <summary>
        /// Получить точку в 3D из точки и вектора в 3D.
        /// </summary>
        /// <param name="point">Точка</param>
        /// <param name="vector">Вектор</param>
        /// <returns>Возвращает точку (или вектор) в 3D, которая является суммой исходной точки и вектора</returns>
        public static double[] GetPointFormPointAndVector(double[] point, double[] vector)
        {
            var result = new double[3];
            if (point.Length < 3 | vector.Length < 3)
            {
                return result;
            }
            result[0] = point[0] + vector[0];
            result[1] = point[1] + vector[1];
            result[2] = point[2] + vector[2];
            return result;
        }

        /// <summary>
        /// First compares components rounded to 2 places; if all three differ by less than 0.01, it
        /// returns true without computing an angle. Otherwise both parallel and opposite directions
        /// count as the same. With angleDifference 1, angles of 0.5° and 179.5° both pass, while
        /// 90° does not.
        /// </summary>
        public static bool IsSameDirections(double[] directionA, double[] directionB, double angleDifference)
        {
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

            double result =AngleBetweenVectorsInDegrees(directionA, directionB);
            return result < angleDifference || result > 180 - angleDifference && result <= 180;
        }


        /// <summary>
        /// Получить вектор, соедяняющий две точки, вектор из p1 в p2
        /// </summary>
        public static double[] GetVectorOfTwoPoints(double[] p1, double[] p2)
        {
            return new[] {p2[0]-p1[0], p2[1]-p1[1], p2[2]-p1[2]};
        }
        /// <summary>
        /// Скалярное произведение векторов
        /// </summary>
        public static double GetDotProduct3D(double[] u, double[] v)
        {
            return u[0] * v[0] + u[1] * v[1] + u[2] * v[2];
        }

        /// <summary>
        /// Component-wise product, not the scalar dot product. For example, (1, 2, 3) and (4, 5, 6)
        /// give (4, 10, 18).
        /// </summary>
        public static double[] GetDotProductVector3D(double[] u, double[] v)
        {
            return new [] {u[0] * v[0], u[1] * v[1], u[2] * v[2]};
        }

        /// <summary>
        /// Adds the three components of u × v into one number. For (1, 0, 0) and (0, 1, 0), the
        /// components are (0, 0, 1) and the sum is 1. Different vectors can give the same sum, or a
        /// sum of zero.
        /// </summary>
        public static double GetCrossProduct3D(double[] u, double[] v)
        {
            return u[1] * v[2] - u[2] * v[1] + (u[2] * v[0] - u[0] * v[2]) + (u[0] * v[1] - u[1] * v[0]);
        }

        public static double[] CrossProductVector3D(double[] u, double[] v)
        {
            return new double[] {u[1] * v[2] - u[2] * v[1], u[2] * v[0] - u[0] * v[2], u[0] * v[1] - u[1] * v[0]};
        }

        /// <summary>
        /// Направляет координаты точки point по вектору vector на величину distance
        /// </summary>
        /// <param name="vector"></param>
        /// <param name="point"></param>
        /// <param name="distance"></param>
        public static double[] MovePointAlongVector(Vector vector, double[] point, double distance)
        {
            if (point == null || vector == null) return null;
            if (point.Length != 3) return null;
            var vectorClone = new Vector(vector.Xyz);
            vectorClone.NormalizeVector();
            var v = vectorClone * distance;
            return new double[] { v.X + point[0], v.Y + point[1], v.Z + point[2] };
        }
        public double[] MovePoint(double[] point, double distance)
        {
            return MovePointAlongVector(this,point,distance);
        }

        public static bool IsCollinear(Vector v1, Vector v2)
        {
            return IsCollinear(v1.Xyz, v2.Xyz);
        }
        /// <summary>
        /// Accepts angles within 0.01° of 0° or 180°, so opposite vectors count as collinear. A
        /// zero-length vector gives a NaN angle, and every comparison with NaN is false, so it is
        /// not collinear.
        /// </summary>
        public static bool IsCollinear(double[] v1, double[] v2)
        {
            var angle = Vector.AngleBetweenVectorsInDegrees(v1,v2);
            return  angle < 0.01 || angle > 179.99;
        }
        public bool IsCollinear(Vector vector)
        {
            return IsCollinear(this,vector);
        }

        public Vector[] GetCSysVectorsBasedOnXAxis()
        {
            return GetCSysVectorsBasedOnXAxis(this);
        }

        public static Vector[] GetCSysVectorsBasedOnXAxis(Vector xAxis)
        {
            return GetCSysVectorsBasedOnXAxis(xAxis?.Xyz);
        }
        /// <summary>
        /// Builds an axis set from xAxis. It takes the first VectorRotation.GlobalCsys vector as a
        /// helper, or the second if xAxis is collinear with the first, so the helper always has a
        /// part perpendicular to xAxis. newY is that perpendicular part and newZ = xAxis × newY.
        /// GetRejection normalises the xAxis array in place, so the first returned vector is unit
        /// length. newY is not normalised.
        /// </summary>
        public static Vector[] GetCSysVectorsBasedOnXAxis(double[] xAxis)
        {
            if (xAxis == null) return null;
            var vectorToRefillCsys = IsCollinear(xAxis, VectorRotation.GlobalCsys[0].Xyz) ? VectorRotation.GlobalCsys[1].Xyz : VectorRotation.GlobalCsys[0].Xyz;
            //Берем вектор и обнуляем его на оси переданного X
            var newY = GetRejection(vectorToRefillCsys, xAxis);
            //и вычисляем нормаль
            var newZ = CrossProductVector3D(xAxis, newY);
            return new [] {new Vector(xAxis), new Vector(newY), new Vector(newZ) };
        }

        /// <summary>
        /// Takes the first three vectors of each array as the axes passed to
        /// VectorRotation.GetRotationalMatrix.
        /// </summary>
        public static double[,] GetRotationalMatrix(Vector[] sourceCSys, Vector[] targetCSys)
        {
            return VectorRotation.GetRotationalMatrix(sourceCSys[0].Xyz,sourceCSys[1].Xyz,sourceCSys[2].Xyz,targetCSys[0].Xyz,targetCSys[1].Xyz,targetCSys[2].Xyz);
        }


        /// <summary>
        /// Round X,Y,Z values
        /// </summary>
        /// <param name="roundDecimals"></param>
        public void RoundValues(int roundDecimals)
        {
            X = Math.Round(X, roundDecimals);
            Y = Math.Round(Y, roundDecimals);
            Z = Math.Round(Z, roundDecimals);
        }

        /// <summary>
        /// Explicit interface implementation that returns the typed Clone, so callers holding a
        /// Vector get a Vector without casting.
        /// </summary>
        object ICloneable.Clone()
        {
            return this.Clone();
        }

        public Vector Clone()
        {
            return new Vector(X,Y,Z);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is Vector v)) return false;
            // Components are compared within 1e-10; GetHashCode is constant so that vectors equal
            // within that tolerance always share a hash code.
            return X.IsEqual(v.X, 1e-10) && Y.IsEqual(v.Y, 1e-10) && Z.IsEqual(v.Z, 1e-10);
        }

        public override int GetHashCode()
        {
            return 0;
        }
        #endregion

        #region STATIC

        #endregion

        #region OPERATOR OVERRIDES

        public static Vector operator +(Vector v1, Vector v2)
        {
            Vector tmp = new Vector(v1.X + v2.X, v1.Y + v2.Y, v1.Z + v2.Z);
            return tmp;
        }

        public static Vector operator -(Vector v1, Vector v2)
        {
            Vector tmp = new Vector(v1.X - v2.X, v1.Y - v2.Y, v1.Z - v2.Z);
            return tmp;
        }

        /// <summary>
        /// Divides by an int that is converted to double, so d = 0 gives infinities or NaN rather
        /// than throwing.
        /// </summary>
        public static Vector operator /(Vector v1, int d)
        {
            Vector tmp = new Vector(v1.X / d, v1.Y / d, v1.Z / d);
            return tmp;
        }

        /// <summary>
        /// Returns the cross product, not the dot product. Use GetDotProduct3D for the scalar
        /// product.
        /// </summary>
        public static Vector operator *(Vector v1, Vector v2)
        {
            return VectorProduct(v1, v2);
        }
        public static Vector operator *(Vector v1, double coef)
        {
            return new Vector(v1.X * coef, v1.Y * coef, v1.Z * coef);
        }
        public static Vector operator *(double coef, Vector v2)
        {
            return v2 * coef;
        }

       
        /// <summary>
        /// Treats the array as a point and returns point + v2 as a new Vector. Any array that does
        /// not have exactly three elements gives null.
        /// </summary>
        public static Vector operator +(double[] point, Vector v2)
        {
            if (point.Length != 3) return null;
            Vector tmp = new Vector(point[0] + v2.X, point[1] + v2.Y, point[2] + v2.Z);
            return tmp;
        }

        #endregion
    }
    #endregion
}
