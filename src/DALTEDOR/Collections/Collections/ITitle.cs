namespace DALTEDOR.Collections.Collections
{
    /// <summary>
    /// <see langword="interface"/> for entity that has title
    /// </summary>
    public interface ITitle : IGetTitle
    {
        /// <inheritdoc cref="IGetTitle.Title" />
        new string Title { get; set; }
    }
}
