using DALTEDOR.Collections.Collections.Entity;
using ModelInterface.Checks;

namespace ModelInterface.StandardTools
{
    /// <summary>
    /// Provides methods to interact with standard tool.
    /// </summary>
    public interface IStandardTool : IResultStorableTool, IResultStorableCheckLoadPair, IResultStorable, IEntityIdTitle
    {
        /// <summary>
        /// Alternative name for the tool.
        /// </summary>
        string AliasName { get; set; }

        /// <summary>
        /// Gets count of attached results.
        /// </summary>
        int ResultsCount { get; }

        /// <summary>
        /// Gets whether result exists for the check and load pair.
        /// </summary>
        bool IsResultExist(ICheckLoadResultPair resultPair);

        /// <summary>
        /// Attaches result of the check and load pair.
        /// </summary>
        void AttachResult(ICheckLoadResultPair resultPair);
    }
}
