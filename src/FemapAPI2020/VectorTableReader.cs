using System.Collections.Generic;
using System.Linq;

namespace FemapAPI2020
{
    /// <summary>
    /// Reads tables of output vector ids (rows such as ends, corners or fibres, columns the
    /// components) through a processor's own single vector reader.
    /// </summary>
    internal static class VectorTableReader
    {
        internal delegate bool ReadVector(int vectorId, out double[] values, out int[] ids);

        /// <summary>
        /// Reads the given rows of the table into values[row, column]. ids are those of the last
        /// vector that had data (all are taken to hold the same elements); true when any vector
        /// could be read.
        /// </summary>
        internal static bool Read(int[,] vectorIds, IEnumerable<int> rows, ReadVector read, out int[] ids, double[,][] values)
        {
            ids = new int[0];
            var isSuccess = false;
            foreach (var i in rows)
                for (var j = 0; j < vectorIds.GetLength(1); j++)
                {
                    isSuccess |= read(vectorIds[i, j], out var vectorValues, out var entityIds);
                    if (entityIds == null || entityIds.Length == 0)
                        continue;
                    ids = entityIds;
                    values[i, j] = vectorValues;
                }
            return isSuccess;
        }

        internal static IEnumerable<int> Rows(int[,] table) => Enumerable.Range(0, table.GetLength(0));

        internal static double[,][] NewValues(int[,] table) => new double[table.GetLength(0), table.GetLength(1)][];

        /// <summary>
        /// Rows of a plate corner table (corners 1 to 4 of the top fibre, then of the bottom one)
        /// that the topologies have: the fourth corner only with quadrilaterals.
        /// </summary>
        internal static IEnumerable<int> PlateCornerRows(int[,] table, int[] topologies)
        {
            var corners = topologies != null && topologies.Any(t => t == (int)femap.zTopologyType.FTO_QUAD4 || t == (int)femap.zTopologyType.FTO_QUAD8) ? 4 : 3;
            return Rows(table).Where(row => row % 4 < corners);
        }

        /// <summary>
        /// values[corner, component] with one ids entry per corner, since not every solid has all
        /// the corners.
        /// </summary>
        internal static bool ReadCorners(int[,] vectorIds, ReadVector read, List<int[]> ids, out double[,][] values)
        {
            values = NewValues(vectorIds);
            var isSuccess = false;
            foreach (var corner in Rows(vectorIds))
            {
                isSuccess |= Read(vectorIds, new[] { corner }, read, out var cornerIds, values);
                ids.Add(cornerIds);
            }
            return isSuccess;
        }
    }
}
