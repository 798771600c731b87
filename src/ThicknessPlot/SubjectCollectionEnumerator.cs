using System;
using System.Collections;
using System.Collections.Generic;

namespace ThicknessPlot
{
    /// <summary>
    /// This subroutine is used to iterate over the values of the subject (T) collection. It may not be required to have a deeper understanding of this subroutine.
    /// </summary>
    /// <typeparam name="T">
    /// An entity such as geometrical data.
    /// </typeparam>

    public class SubjectCollectionEnumerator<T> : System.Collections.Generic.IEnumerator<T>
        where T : ISubject
    {
        
        private SubjectCollection<T> _collection;
        public SubjectCollectionEnumerator(SubjectCollection<T> collection)
        {
            _collection = collection;
            _currentIndex = -1;
            _currentSubject = default(T);
        }

        /// <summary>
        /// Reads through the collection indexer on each step, so items added or removed during
        /// enumeration affect the iteration.
        /// </summary>
        public bool MoveNext()
        {
            _currentIndex = _currentIndex + 1;
            // Uses greater-than-or-equal, so a call after the end has been reached, or after items
            // were removed, keeps returning false.
            if (_currentIndex >= _collection.Count)
                return false;
            _currentSubject = _collection[_currentIndex];
            return true;
        }

        public void Reset()
        {
            // Only the index is reset. The last item read is kept until the next MoveNext.
            _currentIndex = -1;
        }

        T IEnumerator<T>.Current
        {
            get
            {
                // A null current item throws, so before the first MoveNext, or when a null item is
                // stored, reading Current fails.
                if (_currentSubject == null)
                {
                    throw new InvalidOperationException();
                }

                return _currentSubject;
            }
        }

        public void Dispose()
        {
            _collection = null;
        }

        public object Current
        {
            get
            {
                if (_currentSubject == null)
                {
                    throw new InvalidOperationException();
                }

                return _currentSubject;
            }
        }

        private int _currentIndex;
        private T _currentSubject;
    }
}
