namespace Common
{
    /// <summary>
    /// None turns filtering off, through FilterEnabled.
    /// </summary>
    public enum ColumnHeaderFilterType
    {
        None,
        InputField,
        Show
    }
}
