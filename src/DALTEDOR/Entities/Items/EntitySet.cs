/*
 * Keeps a set of non-negative integer IDs as a bool array where index n is true when ID n is in
 * the set. The array length, fixed at construction as the largest ID plus one, is the capacity:
 * Add and Remove silently skip IDs at or beyond it, and Clear keeps it. Dispose replaces the array
 * with null, after which any member that reads the array throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace DALTEDOR.Entities.Items
{
	public class EntitySet
	{
		#region Constructors

        public EntitySet(int maxId)
        {
            if (maxId < 0) throw new ArgumentOutOfRangeException(MaxIdCannotBeNegative);
            IncludedIDs = new bool[maxId + 1];
        }

        public EntitySet(int maxId, IEnumerable<int> ids)
        {
            if (maxId < 0) throw new ArgumentOutOfRangeException(MaxIdCannotBeNegative);
            if (ids == null) throw new ArgumentNullException(IdCannotBeNull);
            IncludedIDs = new bool[maxId + 1];
            Add(ids);
        }

        public EntitySet(IEnumerable<int> ids)
        {
            if (ids == null) throw new ArgumentNullException(IdCannotBeNull);
            var value = ids.ToArray();
            // An empty sequence gives maxId 0, so the set still has one slot.
            var maxId = value.Any() ?value.Max():0;
            IncludedIDs = new bool[maxId+1];
            Add(value);
        }

		#endregion

        #region Constants

        private const string MaxIdCannotBeNegative = "Max Id cannot be negative.";
        private const string IdCannotBeNegative = "Id cannot be negative.";
        private const string IdCannotBeNull = "Ids cannot be null.";

        #endregion
        public bool[] IncludedIDs;

		#region Methods

        public void Add(IEnumerable<int> ids)
        {
            // The capacity filter runs before the sign check, so a negative ID reaches the throw;
            // because the sequence is processed lazily, IDs before it stay set. Example: capacity
            // 6 and ids {2, 7, -1, 3} set 2, skip 7, then throw, leaving 3 unset.
            foreach (var id in ids.Where(item => item < IncludedIDs.Length))
            {
                if (id < 0) throw new ArgumentOutOfRangeException(IdCannotBeNegative);
                IncludedIDs[id] = true;
            }
        }

        public void Add(int id)
        {
            if (id < 0) throw new ArgumentOutOfRangeException(IdCannotBeNegative);
            if (id >= IncludedIDs.Length) return;
            IncludedIDs[id] = true;
        }

        public void Remove(IEnumerable<int> ids)
        {
            foreach (var id in ids.Where(id => id < IncludedIDs.Length))
            {
                if (id < 0) throw new ArgumentOutOfRangeException(IdCannotBeNegative);
                IncludedIDs[id] = false;
            }
        }

        public void Clear()
        {
            IncludedIDs = new bool[IncludedIDs.Length];
        }

        public bool Contains(int id)
        {
            return id < IncludedIDs.Length && id >= 0 && IncludedIDs[id];
        }

        public List<int> GetCommonIDs(IEnumerable<int> ids)
        {
            // Keeps the input order and duplicates; -1 is skipped explicitly, along with IDs past
            // capacity.
            return ids.Where(t => t != -1 && t < IncludedIDs.Length && IncludedIDs[t]).ToList();
        }
        public List<int> GetSelectedIDs()
        {
            var returnIDs = new List<int>();
            for (int i = 0; i < IncludedIDs.Length; i++)
            {
                if (IncludedIDs[i])
                {
                    returnIDs.Add(i);
                }
            }
            return returnIDs;
        }

        public List<int> GetIDsExcept(IEnumerable<int> ids)
        {
            // IDs at or beyond capacity are dropped instead of being reported as absent.
            return ids.Where(t => t < IncludedIDs.Length && IncludedIDs[t]==false).ToList();
        }

        public void Dispose()
        {
            IncludedIDs = null;
        }

		#endregion

		#region Methods

		public List<int> GetIds()
		{
			var setIds = new List<int>();
			// Starts at index 1, so unlike GetSelectedIDs this never returns ID 0, and
			// Remove(EntitySet) therefore never clears ID 0.
			for (int i = 1; i < IncludedIDs.Length; i++)
			{
				if (IncludedIDs[i]) setIds.Add(i);
			}
			return setIds;
		}

		public void Remove(EntitySet set)
		{
			Remove(set.GetIds().ToArray());
        }

        #endregion
    }
}
