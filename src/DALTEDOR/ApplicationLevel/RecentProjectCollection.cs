/*
 * Presents recent projects as an IList of (project, image) string pairs, backed by two parallel
 * lists: the StringCollection passed to the factory and a list of image strings of equal length.
 * Every mutator changes both lists in the same order, so index i pairs the same entries. One
 * static instance is shared: the first factory call wraps its argument, and later calls return
 * that instance and ignore theirs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace DALTEDOR.ApplicationLevel
{
    public class RecentProjectCollection : IList<Tuple<string, string>>
    {
        /// <summary>
        /// Holds the caller's StringCollection itself rather than a copy, so adds and removes made
        /// here show up in the collection the caller passed.
        /// </summary>
        private StringCollection _recentProject;
        private List<String> _stringImages;
        private static RecentProjectCollection _recentProjectCollection;

        public void Add(Tuple<string, string> item)
        {
            // A null item adds a null entry to both lists, which keeps their lengths equal.
            _recentProject.Add(item?.Item1);
            _stringImages.Add(item?.Item2);
        }

        public void Clear()
        {
            _recentProject.Clear();
            _stringImages.Clear();
        }

        public bool Contains(Tuple<string, string> item)
        {
            return IndexOf(item) >= 0;
        }

        public void CopyTo(Tuple<string, string>[] array, int arrayIndex)
        {
            if (array == null) throw new ArgumentNullException(nameof(array));
            for (int i = arrayIndex, j = 0; j < Count; i++, j++)
            {
                // Stops quietly at the end of the target array instead of throwing, so a short
                // array receives only the leading pairs.
                if (i >= array.Length) break;
                array[i] = this[j];
            }
        }

        public bool Remove(Tuple<string, string> item)
        {
            if (item == null) return false;
            if (!Contains(item)) return false;
            RemoveAt(IndexOf(item));
            return true;
        }

        public int IndexOf(Tuple<string, string> item)
        {
            if (item == null) return -1;
            for (int i = 0; i < _recentProject.Count; i++)
            {
                // Pairs match by the string values of both parts, so a new Tuple with equal
                // strings is found.
                if (_recentProject[i] == item.Item1 && _stringImages[i] == item.Item2) return i;
            }
            return -1;
        }

        public void Insert(int index, Tuple<string, string> item)
        {
            _recentProject.Insert(index, item?.Item1);
            _stringImages.Insert(index, item?.Item2);
        }

        public void RemoveAt(int index)
        {
            _recentProject.RemoveAt(index);
            _stringImages.RemoveAt(index);
        }

        public bool IsReadOnly { get; }
        public bool IsFixedSize { get; }

        public Tuple<string, string> this[int index]
        {
            get { return new Tuple<string, string>(_recentProject[index], _stringImages[index]); }
            set
            {
                _recentProject[index] = value.Item1;
                _stringImages[index] = value.Item2;
            }
        }

        public static RecentProjectCollection GetRecentProjectCollection(StringCollection recentProjects)
        {
            if (_recentProjectCollection == null)
            {
                _recentProjectCollection = new RecentProjectCollection(recentProjects);

            }
            return _recentProjectCollection;
        }

        private int index = -1;

        private RecentProjectCollection(StringCollection recentProjects)
        {
            _recentProject = recentProjects;
            // Starts with one null image per existing project, so both lists begin at the same
            // count.
            _stringImages = new string[_recentProject.Count].ToList();

        }

        
        /// <summary>
        /// MoveNext, Reset and Current keep their own cursor in index and are separate from
        /// GetEnumerator, which foreach uses.
        /// </summary>
        public  bool MoveNext()
        {
            index++;
            return index < _recentProject.Count;
        }
       
        public  void Reset()
        {
            index = -1;
        }

        public object Current => new Tuple<string, string>(_recentProject[index], _stringImages[index]);

        public IEnumerator<Tuple<string, string>> GetEnumerator()
        {
            for (int i = 0; i < _recentProject.Count; i++)
            {
                var project = _recentProject[i];
                yield return new Tuple<string, string>(project, _stringImages[i]);
                
                
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public int Count => _recentProject.Count;
        public object SyncRoot { get; }
        public bool IsSynchronized { get; }
    }
}
