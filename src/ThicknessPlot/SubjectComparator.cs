using System.Collections.Generic;

namespace ThicknessPlot
{ /// <summary>
  /// This subroutine is used to compare the value of subject IDs. It also contributes to the sort function.
  /// </summary>
  /// <typeparam name="T">
  /// An entity such as geometrical data.
  /// </typeparam>
    public class SubjectComparator<T> : System.Collections.Generic.IComparer<T> where T : ISubject
    {
        /// <summary>
        /// This subroutine is used to compare the value of two subject IDs.
        /// </summary>
        /// <param name="x">
        /// A subject with an index.
        /// </param>
        /// <param name="y">
        /// A subject with an index.
        /// </param>
        /// <returns>
        /// A signed number that orders the two subjects by their IDs.
        /// </returns>
        public int Compare(T x, T y) { return x.ID.CompareTo(y.ID); }
    }
}
