using System;

namespace DALTEDOR.ApplicationLevel
{
    /// <summary>
    /// Selection of output vector, single value or resultant.
    /// Used to add this data to report.
    /// </summary>
    [Serializable]
    public class OutputVectorSelection
    {
        /// <summary>
        /// In panel / in top menu header.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Output vector internal ids.
        /// </summary>
        public int[] Ids { get; set; }

        /// <summary>
        /// Stores the ids array reference as given; it is not copied.
        /// </summary>
        public OutputVectorSelection(string title, int[] ids)
        {
            Title = title;
            Ids = ids;
        }
    }
}
