/*
 * Converts force vectors and 3x3 matrices between the global frame and a local frame given by
 * three axis arrays, and supplies the small dense matrix helpers this relies on. Each frame is
 * packed as a matrix whose rows are its axes; TranformForces multiplies by that matrix to get
 * local components, and the TranformForcesTo overloads multiply by its transpose to go back. The
 * Vector[] overloads just unpack Xyz from entries 0 to 2.
 */
using System;

namespace Common.Geometry
{
    public static class VectorRotation
    {
        /// <summary>
        /// The identity; TranformForces transposes it and TranformForcesTo multiplies by it,
        /// neither of which changes the result, so the rotation comes only from the axis matrix.
        /// </summary>
        public static readonly double[,] GlobalCsysMatrix = {{1, 0, 0}, { 0, 1, 0 }, { 0, 0, 1 }};
        public static readonly Vector[] GlobalCsys = { new Vector(1, 0, 0, false), new Vector(0, 1, 0, false), new Vector(0, 0, 1, false) };


        /// <summary>
        /// Result i is the dot product of forces with axis i. With x = (0,1,0), y = (-1,0,0), z =
        /// (0,0,1) and forces (1,0,0) this gives (0,-1,0).
        /// </summary>
        public static double[] TranformForces(double[] x, double[] y, double[] z, double[] forces)
        {
            var globalMatrix = TransposeMatrix(GlobalCsysMatrix);
            var tMatrix = SetMatrixFromVectors(x, y, z);
            var rotationMatrix = MultiplyMatrixes(tMatrix, globalMatrix);
            return MultiplyMatrixonVector(rotationMatrix, forces);
        }

        /// <summary>
        /// Multiplying by the transposed axis matrix gives forces[0]*x + forces[1]*y + forces[2]*z;
        /// the same axes and forces (1,0,0) as above return x itself, (0,1,0), so for orthonormal
        /// axes this undoes TranformForces.
        /// </summary>
        public static Vector TranformForcesTo(double[] x, double[] y, double[] z, double[] forces)
        {
            var tMatrix = SetMatrixFromVectors(x, y, z);
            var tMatrixTransposed = TransposeMatrix(tMatrix);
            var rotationMatrix = MultiplyMatrixes(tMatrixTransposed, GlobalCsysMatrix);
            return new Vector(MultiplyMatrixonVector(rotationMatrix, forces), false);
        }

        /// <summary>
        /// Each column of forces is transformed on its own; forces needs three rows, otherwise
        /// MultiplyMatrixes returns null and that null is passed back.
        /// </summary>
        public static double[,] TranformForcesTo(double[] x, double[] y, double[] z, double[,] forces)
        {
            var tMatrix = SetMatrixFromVectors(x, y, z);
            var tMatrixTransposed = TransposeMatrix(tMatrix);
            var rotationMatrix = MultiplyMatrixes(tMatrixTransposed, GlobalCsysMatrix);
            return MultiplyMatrixes(rotationMatrix, forces);
        }

        public static double[] TranformForces(Vector[] csys, double[] forces)
        {
            return TranformForces(csys[0].Xyz, csys[1].Xyz, csys[2].Xyz, forces);
        }

        public static Vector TranformForcesTo(Vector[] csys, double[] forces)
        {
            return TranformForcesTo(csys[0].Xyz, csys[1].Xyz, csys[2].Xyz, forces);
        }

        public static double[,] TranformForcesTo(Vector[] csys, double[,] forces)
        {
            return TranformForcesTo(csys[0].Xyz, csys[1].Xyz, csys[2].Xyz, forces);
        }


        public static Vector TranformForcesVector(Vector[] csys, double[] forces)
        {
            return new Vector(TranformForces(csys[0].Xyz, csys[1].Xyz, csys[2].Xyz, forces), false);
        }


        /// <summary>
        /// A shape mismatch returns null rather than throwing, and answer starts at zero from array
        /// allocation, which the += accumulation depends on.
        /// </summary>
        public static double[,] MultiplyMatrixes(double[,] matrixA, double[,] matrixB)
        {
            //Multiplicable x columns must be equal to y rows
            if (matrixA.GetLength(1) != matrixB.GetLength(0))
                return null;

            var answer = new double[matrixA.GetLength(0), matrixB.GetLength(1)];

            for (int x = 0; x < matrixA.GetLength(0); x++)
            {
                //loop through B's columns
                for (int y = 0; y < matrixB.GetLength(1); y++)
                {
                    //loop through A's columns
                    for (int z = 0; z < matrixA.GetLength(1); z++)
                    {
                        answer[x, y] += matrixA[x, z] * matrixB[z, y];
                    }
                }
            }

            return answer;
        }

        /// <summary>
        /// Unlike MultiplyMatrixes, a length mismatch here throws.
        /// </summary>
        public static double[] MultiplyMatrixonVector(double[,] matrixA, double[] vectorB)
        {
            int aRows = matrixA.GetLength(0);
            int aCols = matrixA.GetLength(1);
            var bLength = vectorB.Length;

            if (aCols != bLength)
                throw new Exception("Non-conformable matrices in MatrixProduct");

            var result = new double[aRows];
            for (var i = 0; i <= aRows - 1; i++)
            {
                for (var k = 0; k <= aCols - 1; k++)
                {
                    result[i] += matrixA[i, k] * vectorB[k];
                }
            }
            return result;
        }

        /// <summary>
        /// Each array becomes a row; only indices 0 to 2 are read, so shorter arrays throw and
        /// extra elements are ignored.
        /// </summary>
        public static double[,] SetMatrixFromVectors(double[] v1, double[] v2, double[] v3)
        {
            var retArr = new double[3, 3];

            retArr[0, 0] = v1[0];
            retArr[0, 1] = v1[1];
            retArr[0, 2] = v1[2];

            retArr[1, 0] = v2[0];
            retArr[1, 1] = v2[1];
            retArr[1, 2] = v2[2];

            retArr[2, 0] = v3[0];
            retArr[2, 1] = v3[1];
            retArr[2, 2] = v3[2];
            return retArr;
        }

        public static double[,] TransposeMatrix(double[,] inputMatrix)
        {
            int i;
            int nrow = inputMatrix.GetLength(0);
            int ncol = inputMatrix.GetLength(1);

            // Dimensions are swapped, so an nrow by ncol input gives an ncol by nrow result.
            double[,] RsltMatrix = new double[ncol, nrow];

            // Loop through the rows
            for (i = 0; i < nrow; i++)
            {
                int j = 0;

                // Loop through the columns
                while (j < ncol)
                {
                    // Assign i,j to j,i
                    RsltMatrix[j, i] = inputMatrix[i, j];
                    j++; // go to the next col
                }
            }

            return RsltMatrix;

        }

        /// <summary>
        /// After normalizing all six axes, returns From transposed times To, whose entry [i,j] is
        /// the sum over k of fromAxis_k[i] * toAxis_k[j]; two identical orthonormal frames give the
        /// identity.
        /// </summary>
        public static double[,] GetRotationalMatrix(double[] xAxisFrom, double[] yAxisFrom, double[] zAxisFrom, double[] xAxisTo, double[] yAxisTo, double[] zAxisTo)
        {
            Vector.NormalizeVector(ref xAxisFrom);
            Vector.NormalizeVector(ref yAxisFrom);
            Vector.NormalizeVector(ref zAxisFrom);

            Vector.NormalizeVector(ref xAxisTo);
            Vector.NormalizeVector(ref yAxisTo);
            Vector.NormalizeVector(ref zAxisTo);



            var tMatrix = SetMatrixFromVectors(xAxisFrom, yAxisFrom, zAxisFrom);

            var toMatrix = SetMatrixFromVectors(xAxisTo, yAxisTo, zAxisTo);

            var tMatrixTransp = TransposeMatrix(tMatrix);
            var resultProd = MultiplyMatrixes(tMatrixTransp, toMatrix);


            return resultProd;
        }
    }
}
