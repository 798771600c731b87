/*
 * Maps result ids to their positions in an id array, using either a dense array indexed by id or a
 * dictionary, whichever the constructor estimates as smaller. At most one of the two stores is set
 * at a time. Lookups check the array first and return -1 for an absent or non-positive id.
 * NecessaryMemory gives the same estimate without building anything, and Clone copies whichever
 * store is in use.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelInterface
{
    public class ResultIndexManager
    {
        /// <summary>
        /// Slot number id holds that id's position, or -1 where the id is absent.
        /// </summary>
        private int[] _arrayIndexes;
        private Dictionary<int, int> _dictionaryIndexes;

        public int GetIndexById(int id)
        {
            if (id <= 0)
                return -1;

            if (_arrayIndexes != null)
            {
                if (id < _arrayIndexes.Length)
                    return _arrayIndexes[id];
                return -1;
            }

            if (_dictionaryIndexes == null)
                return -1;

            if (_dictionaryIndexes.ContainsKey(id))
                return _dictionaryIndexes[id];

            return -1;
        }

        public int ResultsCount => _arrayIndexes?.Count(i => i != -1) ?? _dictionaryIndexes?.Count ?? 0;

        public bool IsEmpty => !(_arrayIndexes?.Any(i => i != -1) ?? (_dictionaryIndexes?.Count ?? 0) > 0);
        
        /// <summary>
        /// In array mode this returns the array length, which is one more than the
        /// maximumPossibleId given to the constructor.
        /// </summary>
        public int GetMaximumId()
        {
            if (_arrayIndexes != null)
                return _arrayIndexes.Length;
            var ids = _dictionaryIndexes?.Keys.ToArray() ?? new int[0];
            return ids.Length == 0 ? 0 : ids.Max();
        }

        /// <summary>
        /// True when the stored ids match the given ones, judged by equal count and every given id
        /// being present. With nothing stored, only an empty input matches.
        /// </summary>
        public bool IsMatchSelection(int[] ids)
        {
            var count = ResultsCount;

            if (count == 0)
                return ids.Length == 0;

            if (count != ids.Length)
                return false;

            if (_dictionaryIndexes != null)
                return ids.All(id=> _dictionaryIndexes.ContainsKey(id));
            // An id past the end of the array counts as absent.
            return !ids.Any(id => id >= _arrayIndexes.Length || _arrayIndexes[id] == -1);
        }

        /// <summary>
        /// The largest given id is first compared with GetMaximumId to reject out-of-range input;
        /// then every given id must be stored.
        /// </summary>
        public bool IsAllIdsIncluded(int[] ids)
        {
            var count = GetMaximumId();
            var maxId = ids.Length == 0 ? 0 : ids.Max();
            if (count == 0)
                return maxId == 0;

            if (maxId > count)
                return false;

            if (_dictionaryIndexes != null)
            {
                return ids.All(id => _dictionaryIndexes.ContainsKey(id));
            }
            return !ids.Any(id => id >= _arrayIndexes.Length || _arrayIndexes[id] == -1);
        }

        private ResultIndexManager() 
        {
        }
        
        public ResultIndexManager(int[] ids, int maximumPossibleId)
        {
            // An empty id list leaves both stores null, so the manager reports empty and every
            // lookup returns -1.
            if (ids.Length == 0) return;
            
            _arrayIndexes = null;
            _dictionaryIndexes = null;

            // Estimates four bytes per array slot against about twenty per dictionary entry. For
            // example, 1,000 ids with a maximum id of 4,000 give 16,000 against 20,000 bytes, so
            // the array is chosen. With a maximum id of 10,000 the dictionary is chosen instead.
            var necessaryMemoryArray = maximumPossibleId*4;
            var necessaryMemoryDictionary = ids.Length*(4+16);
            if (necessaryMemoryArray<=necessaryMemoryDictionary)
            {
                _arrayIndexes = Enumerable.Repeat(-1,maximumPossibleId+1).ToArray();
                for (int i = 0; i < ids.Length; i++)
                {
                    // Every id must lie between 0 and maximumPossibleId to fit the array. A
                    // repeated id keeps its last position.
                    _arrayIndexes[ids[i]] = i;
                }
            }
            else
            {
                _dictionaryIndexes = new Dictionary<int, int>();
                for (int i = 0; i < ids.Length; i++)
                {
                    // A repeated id makes Add throw in dictionary mode.
                    _dictionaryIndexes.Add(ids[i], i);
                }
            }
        }

        /// <summary>
        /// Returns the smaller of the constructor's two estimates, which is the size of the store
        /// it would choose.
        /// </summary>
        public static long NecessaryMemory(int[] ids, int maximumPossibleId)
        {
            var necessaryMemoryArray = maximumPossibleId * 4;
            var necessaryMemoryDictionary = ids.Length * (4 + 16);
            return necessaryMemoryArray <= necessaryMemoryDictionary ? necessaryMemoryArray : necessaryMemoryDictionary;
        }
        
        public void Clear()
        {
            _arrayIndexes = null;
            _dictionaryIndexes?.Clear();
            _dictionaryIndexes = null;
        }

        public ResultIndexManager Clone()
        {
            var rm = new ResultIndexManager();
            if (_arrayIndexes != null)
            {
                rm._arrayIndexes = new int[_arrayIndexes.Length];
                Array.Copy(_arrayIndexes, rm._arrayIndexes, _arrayIndexes.Length);
            }
            else if (_dictionaryIndexes != null)
            {
                rm._dictionaryIndexes = new Dictionary<int, int>();
                foreach (var pair in _dictionaryIndexes)
                {
                    rm._dictionaryIndexes.Add(pair.Key, pair.Value);
                }
            }
            return rm;
        }
    }
}
