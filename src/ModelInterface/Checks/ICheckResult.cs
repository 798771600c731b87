using CommonInterfaces;

namespace ModelInterface.Checks
{
    /// <summary>
    /// A check result that can be stored to a file to free memory and then restored.
    /// </summary>
    public interface ICheckResult
    {
        string FilePath { get; }

        CheckResultType ResultType { get; }

        bool HasResults { get; }

        bool IsResultAnalyzed { get; }

        bool IsResultCached { get; }

        ResultIndexManager ResultIndex { get; }

        /// <summary>
        /// Tells whether ResultIndex still matches the results held.
        /// </summary>
        bool IsIndicesMatchResults();

        /// <summary>
        /// Gets size of released memory by clearing checks results (but not FilePath).
        /// </summary>
        /// <remarks>
        /// This values is set only after <see cref="Store(ref long, ref string, bool)"/> was successfully called.
        /// </remarks>
        long GetReleasedMemory();

        void SetOwnerPair(ICheckLoadResultPair pair);

        void SetFileName(string fileName);

        /// <summary>
        /// deleteFile chooses whether the stored file is removed as well.
        /// </summary>
        void ClearResults(bool deleteFile);

        /// <summary>
        /// Extra indices default to 0 and the group parameter to Abs.
        /// </summary>
        float GetResult(IModel model, int id, TotalCalculationType calculationType, int point = 0, int direction = 0, int parameter = 0,
            int outputIndex = 0, LoadGroupParameter groupParameter = LoadGroupParameter.Abs);

        /// <summary>
        /// Returns false and sets errMessage when storing fails; with freeMemory set, the freed
        /// size is added to releasedMemory.
        /// </summary>
        bool Store(ref long releasedMemory, ref string errMessage, bool freeMemory);

        /// <summary>
        /// Returns false and sets errMessage when restoring fails.
        /// </summary>
        bool Restore(ref string errMessage);

        ICheckResult Clone();

        void Dispose();
    }
}
