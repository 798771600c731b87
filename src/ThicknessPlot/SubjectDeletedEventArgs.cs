namespace ThicknessPlot
{
    /// <summary>
    ///     Delivers content to eventhandler.
    /// </summary>
    public class SubjectDeletedEventArgs : System.EventArgs
    {
        public SubjectDeletedEventArgs(int id, int index)
        {
            _id = id;
            _index = index;
        }

        /// <summary>
        ///     Containes Id of deleted subject.
        /// </summary>
        private readonly int _id;

        /// <summary>
        ///     The last index of subject before getting deleted.
        /// </summary>
        private readonly int _index;

        /// <summary>
        /// The position the item had before it was removed.
        /// </summary>
        public int Index => _index;

        public int Id => _id;
    }
}
