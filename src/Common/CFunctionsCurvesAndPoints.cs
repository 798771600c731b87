using SharedResources;
using System;

namespace Common
{
    /// <summary>
    /// Static 3D geometry helpers over double arrays; points and vectors are expected to have at
    /// least three components, with no length checks unless stated.
    /// </summary>
    public abstract class CFunctionsCurvesAndPoints
    {
        /// <summary>
        /// Calcola la distanza tra il punto1 e punto2 e tra il punto3 e il punto4
        /// il risutlato è + se il secondo segmento viene dopo al primo se no è - 
        /// </summary>
        /// <param name="point1"></param>
        /// <param name="point2"></param>
        /// <param name="point3"></param>
        /// <param name="point4"></param>
        /// <returns></returns>
        public static double Distance_3D_Segment_to_Segment(double[] point1, double[] point2,
            double[] point3, double[] point4)
        {
            // Point2 and point4 are used as direction vectors below, not as segment ends.
            double xP1 = point1[0];
            double yP1 = point1[1];
            double zP1 = point1[2];

            double xP3 = point3[0];
            double yP3 = point3[1];
            double zP3 = point3[2];

            double xP2 = point2[0];
            double yP2 = point2[1];
            double zP2 = point2[2];

            double xP4 = point4[0];
            double yP4 = point4[1];
            double zP4 = point4[2];

            double x13 = xP1 - xP3;
            double y13 = yP1 - yP3;
            double z_13 = zP1 - zP3;

            // The squared length of the cross product is zero only for parallel directions.
            double[] crossVector = CFunctionsCurvesAndPoints.CrossProductVector3D(point2, point4);
            double cross = CFunctionsCurvesAndPoints.GetDOTProduct3D(crossVector, crossVector);

            if (cross != 0)
            {
                // Signed triple product over the length of the cross product; the sign follows the
                // order of the two directions.
                double du = (yP2 * zP4 - yP4 * zP2) * x13 + (zP2 * xP4 - zP4 * xP2) * y13 + (xP2 * yP4 - xP4 * yP2) * z_13;
                double dv = Math.Sqrt(Math.Pow(yP2 * zP4 - yP4 * zP2, 2) + Math.Pow(zP2 * xP4 - zP4 * xP2, 2) + Math.Pow(xP2 * yP4 - xP4 * yP2, 2));
                return du / dv;
            }
            else// else if lines are parallel, they may be any were in the 3D space
            {
                // Parallel case: the length of the offset crossed with the direction over the
                // direction length, the distance from point3 to the first line.
                double da = Math.Sqrt(Math.Pow(y13 * zP2 - z_13 * yP2, 2) + Math.Pow(z_13 * xP2 - x13 * zP2, 2) + Math.Pow(x13 * yP2 - y13 * xP2, 2));
                double db = Math.Sqrt(Math.Pow(xP2, 2) + Math.Pow(yP2, 2) + Math.Pow(zP2, 2));
                return da / db;
            }
        }
        /// <summary>
        /// Tells if a point Lays on a segment
        /// </summary>
        /// <param name="segmentPointA">Segment point A coordinate</param>
        /// <param name="segmentPointB">Segment point B Coordinate</param>
        /// <param name="point">point coordinate on where to check</param>
        /// <returns></returns>
        public static bool IsPointOnSegment(double[] segmentPointA, double[] segmentPointB, double[] point)
        {
            if (point is null)
                return false;
            double magA = Vector.Length(segmentPointA, segmentPointB);
            double dist1 = Vector.Length(segmentPointA, point);
            double dist2 = Vector.Length(segmentPointB, point);

            // A point on the segment makes the two partial distances add up to the segment length;
            // the 1e-06 tolerance absorbs rounding.
            return magA.IsEqual(dist1 + dist2, 1e-06);
        }
        /// <summary>
        /// DOT product of 3D vector
        /// </summary>
        /// <param name="U">Vector U</param>
        /// <param name="V">Vector V</param>
        /// <returns></returns>
        public static double GetDOTProduct3D(double[] U, double[] V)
        {
            return U[0] * V[0] + U[1] * V[1] + U[2] * V[2];
        }
        /// <summary>
        /// Multiplication of vectors component wise
        /// </summary>
        /// <param name="U">Vector U</param>
        /// <param name="V">Vector V</param>
        /// <returns></returns>
        public static double[] GetDOTProductVector3D(double[] U, double[] V)
        {
            return new double[3] { U[0] * V[0], U[1] * V[1], U[2] * V[2] };
        }
        /// <summary>
        /// Gets Cross Product 3D of vectors U and V
        /// </summary>
        /// <param name="U">Vector U</param>
        /// <param name="V">Vector V</param>
        /// <returns></returns>
        public static double GetCrossProduct3D(double[] U, double[] V)
        {
            // Sum of the three cross product components, a scalar, not the magnitude.
            return U[1] * V[2] - U[2] * V[1] + (U[2] * V[0] - U[0] * V[2]) + (U[0] * V[1] - U[1] * V[0]);
        }
        /// <summary>
        /// Gets Cross Product vector 3D of vectors U and V
        /// </summary>
        /// <param name="U">Vector U</param>
        /// <param name="V">Vector V</param>
        /// <returns></returns>
        public static double[] CrossProductVector3D(double[] U, double[] V)
        {
            return new double[3] { U[1] * V[2] - U[2] * V[1], U[2] * V[0] - U[0] * V[2], U[0] * V[1] - U[1] * V[0] };
        }
        /// <summary>
        /// Gets Cross Product vector 3D of vectors U and V
        /// </summary>
        /// <param name="U">Vector U</param>
        /// <param name="V">Vector V</param>
        /// <returns></returns>
        public static double[] CrossProductVector3DYSwaped(double[] U, double[] V)
        {
            // The middle component has its sign flipped compared with the true cross product.
            return new double[3] { U[1] * V[2] - U[2] * V[1], U[0] * V[2] - U[2] * V[0], U[0] * V[1] - U[1] * V[0] };
        }
        /// <summary>
        /// Calculates the mid distance point in between two lines
        /// </summary>
        /// <param name="closestPointLine1">The coordinate of closest point on line 1</param>
        /// <param name="closestPointLine2">Coordinate of closest point on line 2</param>
        /// <param name="linePoint1">Line 1 point 1</param>
        /// <param name="linePoint2">Line 1 point2</param>
        /// <param name="linePoint3">Line 2 point 1</param>
        /// <param name="linePoint4">Line 2 point 2</param>
        /// <returns></returns>
        public static bool ClosestPointsOnTwoLines(ref double[] closestPointLine1, ref double[] closestPointLine2, double[] linePoint1, double[] linePoint3, double[] linePoint2, double[] linePoint4)
        {
            var u = new double[3] { linePoint3[0] - linePoint1[0], linePoint3[1] - linePoint1[1], linePoint3[2] - linePoint1[2] };
            var v = new double[3] { linePoint4[0] - linePoint2[0], linePoint4[1] - linePoint2[1], linePoint4[2] - linePoint2[2] };

            // A zero-length direction gives no line, so the method returns false and leaves both
            // outputs unchanged.
            if (Vector.Length(u).IsZero() || Vector.Length(v).IsZero())
                return false;
            double a = GetDOTProduct3D(u, u);
            double b = GetDOTProduct3D(u, v);
            double c = GetDOTProduct3D(v, v);

            // Denominator a*c - b*b is zero only for parallel directions; the outputs are then
            // left unchanged.
            var denom = a * c - b * b;
            if (denom.IsNotZero())
            {
                double[] w = new double[3] { linePoint1[0] - linePoint2[0], linePoint1[1] - linePoint2[1], linePoint1[2] - linePoint2[2] };
                double d = CFunctionsCurvesAndPoints.GetDOTProduct3D(u, w);
                double e = CFunctionsCurvesAndPoints.GetDOTProduct3D(v, w);

                // sc and tc are line parameters, not limited to 0..1, so the points can lie beyond
                // the given ends.
                double sc = (b * e - d * c) / denom;
                double tc = (a * e - d * b) / denom;

                closestPointLine1 = new double[3] { linePoint1[0] + u[0] * sc, linePoint1[1] + u[1] * sc, linePoint1[2] + u[2] * sc };
                closestPointLine2 = new double[3] { linePoint2[0] + v[0] * tc, linePoint2[1] + v[1] * tc, linePoint2[2] + v[2] * tc };

                return true;
            }
            else// the lines are parallel
            {
                return false;
            }
        }
        /// <summary>
        /// Find intersection point between two 2D lines
        /// </summary>
        /// <param name="line1Point1">Line 1 point 1</param>
        /// <param name="line1Point2">Line 1 point 2</param>
        /// <param name="line2Point1">Line 2 point 1</param>
        /// <param name="line2Point2">Line 2 point 2</param>
        /// <returns></returns>
        public static double[] LineLineIntersection2D(double[] line1Point1, double[] line1Point2, double[] line2Point1, double[] line2Point2)
        {
            // Only x and y are read; a zero determinant means parallel or coincident lines and
            // returns null.
            var denominator = ((line1Point1[0] - line1Point2[0]) * (line2Point1[1] - line2Point2[1])) - ((line1Point1[1] - line1Point2[1]) * (line2Point1[0] - line2Point2[0]));

            if (denominator.IsZero()) return null;//The lines don't intersect

            var t = ((line1Point1[0] - line2Point1[0]) * (line2Point1[1] - line2Point2[1])) - ((line1Point1[1] - line2Point1[1]) * (line2Point1[0] - line2Point2[0]));


            //The fraction should be defferent with line direction
            var fraction = t / denominator;

            // The result lies on the infinite line 1, not clamped to either segment.
            return new double[2] { line1Point1[0] + fraction * (line1Point2[0] - line1Point1[0]),
                                   line1Point1[1] + fraction * (line1Point2[1] - line1Point1[1]) };
        }
        /// <summary>
        /// Makes line-line intersection in 3D
        /// Source: https://www.gamedev.net/forums/topic/411147-line-line-intersection-in-3d/
        /// </summary>
        /// <param name="intersection"></param>
        /// <param name="linePoint1"></param>
        /// <param name="linePoint3"></param>
        /// <param name="linePoint2"></param>
        /// <param name="linePoint4"></param>
        /// <returns></returns>
        public static bool LineLineIntersection(ref double[] intersection, double[] linePoint1,
            double[] linePoint3, double[] linePoint2, double[] linePoint4)
        {
            // Output is reset first, so every false return leaves it null.
            intersection = null;
            double[] u = new double[3] { linePoint3[0] - linePoint1[0], linePoint3[1] - linePoint1[1], linePoint3[2] - linePoint1[2] };
            double[] v = new double[3] { linePoint4[0] - linePoint2[0], linePoint4[1] - linePoint2[1], linePoint4[2] - linePoint2[2] };
            double[] w = new double[3] { linePoint2[0] - linePoint1[0], linePoint2[1] - linePoint1[1], linePoint2[2] - linePoint1[2] };

            // Rounding to six decimals keeps near-zero differences from breaking the coplanarity
            // test.
            u[0] = Math.Round(u[0], 6);
            u[1] = Math.Round(u[1], 6);
            u[2] = Math.Round(u[2], 6);

            v[0] = Math.Round(v[0], 6);
            v[1] = Math.Round(v[1], 6);
            v[2] = Math.Round(v[2], 6);

            w[0] = Math.Round(w[0], 6);
            w[1] = Math.Round(w[1], 6);
            w[2] = Math.Round(w[2], 6);

            double[] wcross_v = CrossProductVector3D(u, v);
            double[] wcross_w = CrossProductVector3D(w, v);

            double DOTwcross_vcross_v = GetDOTProduct3D(w, wcross_v);
            // The triple product w·(u×v) must be near zero for the lines to be coplanar; larger
            // values mean skew lines and return false.
            if (DOTwcross_vcross_v >= 0.000009999999747378752 || DOTwcross_vcross_v <= -0.000009999999747378752)
            {
                return false;
            }

            // Parallel directions make the divisor zero, giving infinity or NaN, which the range
            // check then rejects.
            double s = GetDOTProduct3D(wcross_w, wcross_v) / GetDOTProduct3D(wcross_v, wcross_v);

            // Truncating to six decimals lets values just above 1 from rounding error still pass
            // the 0..1 test.
            s = Math.Truncate(s * 1000000) / 1000000;

            // Only the parameter on line 1 is checked, so the point lies on segment one but may
            // lie beyond segment two.
            if (s >= 0 && s <= 1)
            {
                intersection = new double[3];
                intersection[0] = linePoint1[0] + u[0] * s;
                intersection[1] = linePoint1[1] + u[1] * s;
                intersection[2] = linePoint1[2] + u[2] * s;
                return true;
            }
            return false;
        }
        public static double[] GetInetrsection(double[] linePoint1, double[] linePoint2, double[] linePoint3, double[] linePoint4)
        {
            double[] u = new double[3] { linePoint3[0] - linePoint1[0], linePoint3[1] - linePoint1[1], linePoint3[2] - linePoint1[2] };
            double[] v = new double[3] { linePoint2[0] - linePoint1[0], linePoint2[1] - linePoint1[1], linePoint2[2] - linePoint1[2] };
            double[] w = new double[3] { linePoint4[0] - linePoint3[0], linePoint4[1] - linePoint3[1], linePoint4[2] - linePoint3[2] };

            // The divisor is the squared length of the cross product.
            double s = GetDOTProduct3D(CrossProductVector3D(w, v), CrossProductVector3D(u, v))
                / GetDOTProduct3D(CrossProductVector3D(u, v), CrossProductVector3D(u, v));

            double[] intersection2 = new double[]
            {
                    linePoint1[0] + u[0] * s,
                    linePoint1[1] + u[1] * s,
                    linePoint1[2] + u[2] * s
            };

            return intersection2;
        }
        private void NormalizeVector(ref double[] vector)
        {
            double norm = 0;
            norm = Math.Sqrt(vector[0] * vector[0] + vector[1] * vector[1] + vector[2] * vector[2]);
            // A zero vector is left unchanged instead of dividing by zero.
            if (norm == 0)
                return;
            vector[0] = vector[0] / norm;
            vector[1] = vector[1] / norm;
            vector[2] = vector[2] / norm;
        }

        /// <summary>
        /// Reorders rows of a 3x3 system by descending absolute value in the first two columns,
        /// swapping the right-hand side in step so the equations stay paired.
        /// </summary>
        private void SortByValue(ref double[,] A, ref double[] B)
        {
            for (int i = 0; i <= 1; i++)//calisti degrees
            {
                int j = i;
                while (j != 2)//mawjudat model matrix
                {
                    for (int k = j + 1; k <= 2; k++)//calisti degrees
                    {
                        if (Math.Abs(A[j, i]) < Math.Abs(A[k, i]))
                        {
                            CFunctionsCurvesAndPoints.SwapRows(ref A, j, k);
                            CFunctionsCurvesAndPoints.SwapRows(ref B, j, k);

                            // After a swap, j is stepped back so the same row is compared again
                            // against the remaining rows.
                            j--;
                            break;
                        }
                    }

                    j++;
                }
            }
        }

        public static void SwapRows(ref double[,] Matrix, int OldIndex, int NewIndex)
        {
            double[] temp = new double[3] { Matrix[NewIndex, 0], Matrix[NewIndex, 1], Matrix[NewIndex, 2] };
            Matrix[NewIndex, 0] = Matrix[OldIndex, 0];
            Matrix[NewIndex, 1] = Matrix[OldIndex, 1];
            Matrix[NewIndex, 2] = Matrix[OldIndex, 2];

            Matrix[OldIndex, 0] = temp[0];
            Matrix[OldIndex, 1] = temp[1];
            Matrix[OldIndex, 2] = temp[2];
        }
        public static void SwapRows(ref double[] Matrix, int OldIndex, int NewIndex)
        {
            var temp = Matrix[NewIndex];
            Matrix[NewIndex] = Matrix[OldIndex];
            Matrix[OldIndex] = temp;
        }
        public static double[,] MultiplyMatrixes(double[,] matrixA, double[,] matrixB)
        {
            // Requires the column count of A to equal the row count of B; other shapes return
            // null.
            if (matrixA.GetLength(1) != matrixB.GetLength(0))
                return null;

            double[,] Result = new double[matrixA.GetLength(0), matrixB.GetLength(1)];
            for (int i = 0; i <= matrixA.GetLength(0) - 1; i++)
            {
                for (int j = 0; j <= matrixB.GetLength(1) - 1; j++)
                {
                    for (int k = 0; k <= matrixA.GetLength(1) - 1; k++)
                    {
                        Result[i, j] += matrixA[i, k] * matrixB[k, j];
                    }
                }
            }
            return Result;
        }
        public static double[,] MultiplyMatrixes(FractionsMatrix matrixA, FractionsMatrix matrixB)
        {
            // No shape check; mismatched sizes throw from the indexer.
            double[,] Result = new double[matrixA.Rows, matrixB.Cols];
            for (int i = 0; i <= matrixA.Rows - 1; i++)
            {
                for (int j = 0; j <= matrixB.Cols - 1; j++)
                {
                    for (int k = 0; k <= matrixA.Cols - 1; k++)
                    {
                        Result[i, j] += ((Fraction)matrixA[i, k]).ToDouble() * ((Fraction)matrixB[k, j]).ToDouble();
                    }
                }
            }
            return Result;
        }
        public static double[] MultiplyMatrixonVector(double[,] matrixA, double[] vectorB)
        {
            int m1 = matrixA.GetLength(0), n1 = matrixA.GetLength(1);
            int m2 = vectorB.Length;
            // Column count must equal vector length, e.g. a 3x4 matrix needs a four-element vector
            // and gives three results.
            if (n1 != m2)
            {
                throw new Exception("Non-conformable matrices in MatrixProduct");
            }

            double[] result = new double[m1];
            for (int i = 0; i <= m1 - 1; i++)
            {
                for (int k = 0; k <= n1 - 1; k++)
                {
                    result[i] += matrixA[i, k] * vectorB[k];
                }
            }
            return result;
        }
    }
}
