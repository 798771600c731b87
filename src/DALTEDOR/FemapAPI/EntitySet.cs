using System.Collections.Generic;
using System.Linq;

namespace DALTEDOR.FemapAPI
{
    /// <summary>
    /// Utility class that allows to handle interseccion and availability of collections of objects.
    /// When using this class the items of all the lists will be virtually added into one single "EntitySet"
    /// and it will help you to find the common items between the items in the list, as well as the available items of a list,
    /// or the numbers that will be use in the next available ID.
    /// </summary>
    internal class EntitySet
    {
        /// <summary>
        /// Flag per id: index n is true when id n is taken. Ids above the maximum given to the
        /// constructor are never stored.
        /// </summary>
        private bool[] _entityIDs;
        public EntitySet(int maxId)
        {
            // Sized maxId + 1 so that maxId itself is a valid index; with maxId 5 the ids 0 to 5
            // fit.
            _entityIDs = new bool[maxId + 1];
        }

        public EntitySet(int maxId, int[] ids)
        {
            _entityIDs = new bool[maxId + 1];
            Add(ids);

        }
        public void Add(int[] ids)
        {
            // Ids beyond the maximum are silently skipped rather than growing the array.
            foreach (var id in ids.Where(id => id < _entityIDs.Length))
            {
                _entityIDs[id] = true;
            }
        }

        public void Add(List<int> ids)
        {
            foreach (var id in ids.Where(item => item < _entityIDs.Length))
            {
                _entityIDs[id] = true;
            }
        }

        public void Remove(int[] ids)
        {
            foreach (var id in ids.Where(id => id < _entityIDs.Length))
            {
                _entityIDs[id] = false;
            }
        }

        public bool Contains(int id)
        {
            return id < _entityIDs.Length && _entityIDs[id];
        }

        /// <summary>
        /// Returns the ids that are present in this <see cref="EntitySet"/> among the the other ids
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public List<int> GetCommonIDs(int[] ids)
        {
            // Keeps input order and duplicates; out-of-range ids are dropped, never reported as
            // common.
            return ids.Where(t => t < _entityIDs.Length)
                .Where(t => _entityIDs[t])
                .ToList();
        }

        public List<int> GetCommonIDs(List<int> ids)
        {
            return ids.Where(t => t < _entityIDs.Length)
                .Where(t => _entityIDs[t])
                .ToList();
        }

        /// <summary>
        /// Return the ids that are not availabe in this <see cref="EntitySet"/> among the the other ids
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public List<int> GetIDsExcept(int[] ids)
        {
            // Out-of-range ids are dropped here too, so they never count as free.
            return ids.Where(t => t < _entityIDs.Length)
                .Where(t => !_entityIDs[t])
                .ToList();
        }

        public List<int> GetIDsExcept(List<int> ids)
        {
            return ids.Where(t => t < _entityIDs.Length)
                .Where(t => !_entityIDs[t])
                .ToList();
        }

        /// <summary>
        /// Returns the first of the given ids, in their order, that is not marked. Returns 0 when
        /// every in-range id is marked or the input is empty, so 0 means both "none" and the id 0.
        /// </summary>
        public int GetFirstAvailableId(int[] ids)
        {
            return ids.Where(t => t < _entityIDs.Length)
                .FirstOrDefault(t => !_entityIDs[t]);
        }

        public int GetFirstAvailableId(List<int> ids)
        {
            return ids.Where(t => t < _entityIDs.Length)
                .FirstOrDefault(t => !_entityIDs[t]);
        }

        public void Dispose()
        {
            _entityIDs = null;
        }
    }
}
