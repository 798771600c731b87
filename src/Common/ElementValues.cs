/*
 * Two get-only lists, Ids and Values, that start empty.
 */
using System.Collections.Generic;

namespace Common
{
    public class ElementValues
    {
        public List<int> Ids { get; } = new List<int>();

        public List<double> Values { get; } = new List<double>();
    }
}
