/*
 * Wraps Femap's interactive selection dialogs, each called on the model object given to the
 * constructor. Each method returns the picked data only when Femap reports FE_OK. A cancel or
 * failure gives the fallback named in the class summary. Any exception is logged through Logger
 * and turned into that same fallback, so a pick never passes an exception to its caller.
 */
using System;
using femap;
using DALTEDOR.ApplicationLevel;

namespace DALTEDOR.FemapAPI
{
    /// <summary>
    /// Interactive picks in Femap. A cancelled pick gives 0, an empty array or null.
    /// </summary>
    public class FemapSelector : FemapBase
    {
        private readonly model _femap;

        public FemapSelector(model femap, bool embed)
        {
            _femap = femap;
        }

        public int SelectEntity(zDataType type, string title)
        {
            try
            {
                var set = _femap.feSet;
                // The id is returned only on FE_OK, so 0 means nothing was picked.
                return set.SelectID(type, title, out int id) == zReturnCode.FE_OK ? id : 0;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return 0;
            }
        }

        public int[] SelectEntities(zDataType type, string title)
        {
            try
            {
                var set = _femap.feSet;
                if (set.Select(type, true, title) != zReturnCode.FE_OK)
                    return new int[0];
                // GetArray hands the ids back as an untyped object. It is cast only when count is
                // above zero, so an empty selection becomes an empty int array.
                set.GetArray(out int count, out object ids);
                return count > 0 ? (int[])ids : new int[0];
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return new int[0];
            }
        }

        /// <summary>
        /// Nodes in the order they are picked; the pick starts from the current ids.
        /// </summary>
        public int[] SelectSortEntities(string caption, int[] currentIds)
        {
            try
            {
                var sortSet = _femap.feSort;
                // The current ids are added first so the pick dialog opens with them already in
                // the list; null skips this step.
                if (currentIds != null)
                    foreach (var id in currentIds)
                        sortSet.Add(id);
                if (sortSet.SelectMultiID(zDataType.FT_NODE, 1, caption) != zReturnCode.FE_OK)
                    return new int[0];
                sortSet.GetArray(out int count, out object ids);
                return count > 0 ? (int[])ids : new int[0];
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return new int[0];
            }
        }

        /// <summary>
        /// The picked direction, or null.
        /// </summary>
        public double[] SelectVector(string caption)
        {
            try
            {
                // Only the direction output is kept; the other two outputs are discarded.
                if (_femap.feVectorPick(caption, true, out double _, out object _, out object direction) != zReturnCode.FE_OK)
                    return null;
                return (double[])direction;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return null;
            }
        }

        /// <summary>
        /// The picked location, or null.
        /// </summary>
        public double[] SelectCoords(string caption)
        {
            try
            {
                // A cancelled pick gives null rather than a zero vector.
                return _femap.feCoordPick(caption, out object xyz) == zReturnCode.FE_OK ? (double[])xyz : null;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return null;
            }
        }
    }
}
