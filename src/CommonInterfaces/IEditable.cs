namespace CommonInterfaces
{
    /// <summary>
    /// Object whose content can be overwritten with the content of another object of the same kind.
    /// </summary>
    public interface IEditable
    {
        /// <summary>
        /// Copies the content of the source into this object.
        /// </summary>
        /// <param name="source">The object to copy from.</param>
        void Edit(IEditable source);
    }
}
