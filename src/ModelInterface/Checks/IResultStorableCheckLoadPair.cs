using DALTEDOR.Collections.Collections.Entity;

namespace ModelInterface.Checks
{
    /// <summary>
    /// Represents a pair of <see cref="ICheck"/> and <see cref="ILoad"/>.
    /// </summary>
    public interface IResultStorableCheckLoadPair : IResultStorable
    {
        /// <summary>
        /// Gets indexes for the stored result.
        /// </summary>
        ResultIndexManager GetResultIndexes();
    }
}
