/*
 * Extension methods that fold a sequence of sequences into one set by intersection or union.
 */
using System.Collections.Generic;

namespace SharedResources {
    public static class EnumerableExtention {
        public static HashSet<T> IntersectAll<T>(this IEnumerable<IEnumerable<T>> lists) {
            HashSet<T> hashSet = null;
            foreach (var list in lists) {
                if (hashSet == null) {
                    // The first sequence seeds the set. An empty outer sequence leaves it null, so
                    // an empty set is returned.
                    hashSet = new HashSet<T>(list);
                } else {
                    hashSet.IntersectWith(list);
                }
            }
            return hashSet ?? new HashSet<T>();
        }

        public static HashSet<T> UnionAll<T>(this IEnumerable<IEnumerable<T>> lists) {
            var hashSet = new HashSet<T>();
            foreach (var list in lists) {
                hashSet.UnionWith(list);
            }
            return hashSet;
        }
    }
}
