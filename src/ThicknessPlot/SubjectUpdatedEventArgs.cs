namespace ThicknessPlot
{
  /// <summary>
  /// Delivers content to event handler.
  /// </summary>
    public class SubjectUpdatedEventArgs : System.EventArgs
    {

    private readonly int _id;
        private readonly int _index;

    /// <summary>
    /// The position of the changed item in the list.
    /// </summary>
    public int Index => _index;

    /// <summary>
    /// For replacements, this is the ID the item had before it was replaced.
    /// </summary>
    public int Id => _id;

    /// <summary>
    /// Shows the changing from subject.
    /// </summary>
    /// <param name="id">
    /// Id of changed subject.
    /// </param>
    /// <param name="index">
    /// Index of changed subject.
    /// </param>
    public SubjectUpdatedEventArgs(int id, int index)
        {
            _id = id;
            _index = index;
        }
    }
}
