namespace DALTEDOR.Collections.Collections
{
    /// <summary>
    /// <see langword="interface"/> for entity that has title
    /// </summary>
    public interface IGetTitle
    {
        /// <summary>
        /// Title property
        /// </summary>
        string Title { get; }
    }
}
