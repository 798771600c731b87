using System.Collections.Generic;
using Common;
using ModelInterface;
using static FemapAPI2020.VectorTableReader;

namespace FemapAPI2020
{
    public partial class FemapResultProcessorV20
    {
        /// <summary>
        /// Reads one element vector of the output set.
        /// </summary>
        private ReadVector ElementReader(int outputSetId) =>
            (int vectorId, out double[] values, out int[] ids) => GetResultsFromOutput(outputSetId, vectorId, out values, out ids, MeshType.Element);

        private bool GetElemForces(int outputSetId, int[,] vectorIds, ref int[] ids, ref double[,][] values)
        {
            var forces = NewValues(vectorIds);
            if (!Read(vectorIds, Rows(vectorIds), ElementReader(outputSetId), out var forceIds, forces))
                return false;
            ids = forceIds;
            values = forces;
            return true;
        }

        /// <summary>
        /// values[end, component] in the order of the Nastran beam force table; Ansys results are
        /// read through its own table so that the components come in the same order.
        /// </summary>
        public bool GetBeamElemForces(int outputSetId, ref int[] ids, ref double[,][] values)
        {
            var vectorIds = IsAnsysSolverUsed(outputSetId) ? BeamElementForceAnsysVectorsIds : BeamElementForceNastranVectorsIds;
            return GetElemForces(outputSetId, vectorIds, ref ids, ref values);
        }

        public bool GetBarElemForces(int outputSetId, ref int[] ids, ref double[,][] values)
        {
            return GetElemForces(outputSetId, BarElementForceVectorsIds, ref ids, ref values);
        }

        /// <summary>
        /// values[row, component] for the given elements, in the order of their set: row 0 the
        /// element (centroid) forces, rows 1 to 4 the forces at corners 1 to 4.
        /// </summary>
        public bool GetPlaneElemenentForces(int outputSetId, int[] ids, ref double[,][] values)
        {
            var vectorIds = new int[Plane4ElementForces.GetLength(0) + 1, Plane3ElementForces.Length];
            for (var j = 0; j < Plane3ElementForces.Length; j++)
            {
                vectorIds[0, j] = Plane3ElementForces[j];
                for (var corner = 0; corner < Plane4ElementForces.GetLength(0); corner++)
                    vectorIds[corner + 1, j] = Plane4ElementForces[corner, j];
            }

            var forces = NewValues(vectorIds);
            var isSuccess = false;
            for (var i = 0; i < vectorIds.GetLength(0); i++)
                for (var j = 0; j < vectorIds.GetLength(1); j++)
                    isSuccess |= GetResultsFromOutput(outputSetId, vectorIds[i, j], ids, out forces[i, j], MeshType.Element);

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
            var vectorIds = PlateCornerVectorsIds[category];
            if (!IsVectorExist(outputSet, vectorIds[0, 0]))
                vectorIds = PlateCornerNonlinearVectorsIds[category];

            values = NewValues(vectorIds);
            Read(vectorIds, PlateCornerRows(vectorIds, topologies), ElementReader(outputSet), out ids, values);
            return true;
        }

        /// <summary>
        /// values[corner, component] for the eight solid corners, one ids entry per corner.
        /// </summary>
        private bool ReadSolidStressCorner(CategoryResultType category, int outputSetId, List<int[]> ids, ref double[,][] values)
        {
            var vectorIds = SolidCornerVectorsIds[category];
            if (!IsVectorExist(outputSetId, vectorIds[0, 0]))
                vectorIds = SolidCornerNonlinearVectorsIds[category];
            return ReadCorners(vectorIds, ElementReader(outputSetId), ids, out values);
        }

        /// <summary>
        /// values[0, component] at the solid centroids (nonlinear vectors when the linear ones are
        /// missing).
        /// </summary>
        private bool ReadSolidStressCentroid(CategoryResultType category, int outputSetId, List<int[]> ids, ref double[,][] values)
        {
            var vectorIds = SolidCentriodVectorIds[category];
            if (!IsVectorExist(outputSetId, vectorIds[0, 0]))
                vectorIds = SolidCentriodNonlinearVectorIds[category];
            return ReadCorners(vectorIds, ElementReader(outputSetId), ids, out values);
        }
    }
}
