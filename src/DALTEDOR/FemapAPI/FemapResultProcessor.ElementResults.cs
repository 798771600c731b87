using System.Collections.Generic;
using System.Linq;
using Common;
using static FemapAPI2020.VectorTableReader;

namespace DALTEDOR.FemapAPI
{
    internal partial class FemapResultProcessor
    {
        /// <summary>
        /// Plate membrane forces X, Y, XY, bending moments X, Y, XY and transverse shear X, Y.
        /// </summary>
        private static readonly int[] PlaneForceVectorIds = { 7206, 7207, 7208, 7211, 7212, 7213, 7214, 7215 };

        /// <summary>
        /// Reads one vector of the output set.
        /// </summary>
        private ReadVector Reader(int outputSetId) =>
            (int vectorId, out double[] values, out int[] ids) => GetResultsFromOutput(outputSetId, vectorId, out values, out ids);

        private bool GetElemForces(int outputSetId, int[,] vectorIds, out int[] ids, out double[,][] values)
        {
            values = NewValues(vectorIds);
            return Read(vectorIds, Rows(vectorIds), Reader(outputSetId), out ids, values);
        }

        /// <summary>
        /// values[end, component] in the order of BeamElementForceVectorsIds. Ansys numbers the
        /// plane 1 and plane 2 moments the other way round, so those two are exchanged for it.
        /// </summary>
        public bool GetBeamElemForces(int outputSetId, ref int[] ids, ref double[,][] values)
        {
            if (!GetElemForces(outputSetId, BeamElementForceVectorsIds, out var forceIds, out var forces))
                return false;

            if (IsAnsysSolverUsed(outputSetId))
                for (var end = 0; end < forces.GetLength(0); end++)
                {
                    var plane1 = forces[end, 0];
                    forces[end, 0] = forces[end, 1];
                    forces[end, 1] = plane1;
                }

            ids = forceIds;
            values = forces;
            return true;
        }

        /// <summary>
        /// values[end, component] in the order of BarElementForceVectorsIds.
        /// </summary>
        public bool GetBarElemForces(int outputSetId, ref int[] ids, ref double[,][] values)
        {
            if (!GetElemForces(outputSetId, BarElementForceVectorsIds, out var forceIds, out var forces))
                return false;
            ids = forceIds;
            values = forces;
            return true;
        }

        /// <summary>
        /// values[0, component] holds the element forces of the given elements in their order,
        /// 0 for an element without a value.
        /// </summary>
        public bool GetPlaneElemenentForces(int outputSetId, int[] ids, ref double[,][] values)
        {
            var forces = new double[1, PlaneForceVectorIds.Length][];
            var isSuccess = false;
            for (var j = 0; j < PlaneForceVectorIds.Length; j++)
            {
                isSuccess |= GetResultsFromOutput(outputSetId, PlaneForceVectorIds[j], out var vectorValues, out var vectorIds);
                var byId = new Dictionary<int, double>();
                for (var k = 0; k < vectorIds.Length; k++)
                    byId[vectorIds[k]] = vectorValues[k];
                forces[0, j] = ids.Select(id => byId.TryGetValue(id, out var value) ? value : 0).ToArray();
            }

            if (isSuccess)
                values = forces;
            return isSuccess;
        }

        /// <summary>
        /// values[row, component] with rows for corners 1 to 4 of the top fibre, then of the bottom
        /// fibre; the nonlinear vectors are read when the first linear one is missing.
        /// </summary>
        private bool ReadCornerPlateResults(CategoryResultType category, int outputSet, out int[] ids, out double[,][] values, int[] topologies)
        {
            var vectorIds = category == CategoryResultType.Strain ? PlateCornerStrainVectorsIds : PlateCornerStressVectorsIds;
            if (!IsVectorExist(outputSet, vectorIds[0, 0]))
                vectorIds = category == CategoryResultType.Strain ? PlateCornerNonlinearStrainVectorsIds : PlateCornerNonlinearStressVectorsIds;

            values = NewValues(vectorIds);
            Read(vectorIds, PlateCornerRows(vectorIds, topologies), Reader(outputSet), out ids, values);
            return true;
        }

        /// <summary>
        /// values[corner, component] for the eight solid corners, one ids entry per corner.
        /// </summary>
        private bool ReadSolidStressCorner(CategoryResultType category, int outputSetId, List<int[]> ids, ref double[,][] values)
        {
            var vectorIds = category == CategoryResultType.Strain ? SolidCornerStrainVectorsIds : SolidCornerStressVectorsIds;
            if (!IsVectorExist(outputSetId, vectorIds[0, 0]))
                vectorIds = category == CategoryResultType.Strain ? SolidCornerNonlinearStrainVectorsIds : SolidCornerNonlinearStressVectorsIds;
            return ReadCorners(vectorIds, Reader(outputSetId), ids, out values);
        }

        /// <summary>
        /// values[0, component] at the solid centroids: the six vectors from the solid entry of the
        /// element type table (its nonlinear entry when the linear vector is missing).
        /// </summary>
        private bool ReadSolidStressCentroid(CategoryResultType category, int outputSetId, List<int[]> ids, ref double[,][] values)
        {
            var firstIds = category == CategoryResultType.Strain ? StrainVectorIdsByElementType : StressVectorIdsByElementType;
            var first = IsVectorExist(outputSetId, firstIds[4]) ? firstIds[4] : firstIds[6];
            var vectorIds = new int[1, 6];
            for (var j = 0; j < 6; j++)
                vectorIds[0, j] = first + j;
            return ReadCorners(vectorIds, Reader(outputSetId), ids, out values);
        }
    }
}
