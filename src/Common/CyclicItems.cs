/*
 * Hands out a sequence's items round and round: Next returns the current item and, at the end,
 * resets the enumerator to wrap, so [a, b, c] gives a, b, c, a. The source's enumerator must
 * support Reset.
 */
using System.Collections.Generic;

namespace Common
{
    public class CyclicItems<T>
    {
        private readonly IEnumerator<T> _enumerator;

        public CyclicItems(IEnumerable<T> source)
        {
            _enumerator = source.GetEnumerator();
            _enumerator.MoveNext();
        }

        public T Next()
        {
            T ret = _enumerator.Current;
            bool isNotLast = _enumerator.MoveNext();

            if (!isNotLast)
            {
                _enumerator.Reset();
                _enumerator.MoveNext();
            }

            return ret;
        }
    }
}
