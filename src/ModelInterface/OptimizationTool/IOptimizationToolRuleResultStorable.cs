/*
 * Describes a rule result that can be stored to a file, optionally freeing memory, and restored
 * later; errors are reported through ref strings.
 */
namespace ModelInterface.OptimizationTool
{
    public interface IOptimizationToolRuleResultStorable
    {
        int Id { get; }
        IResultInfo GetResultInfo(bool includeFileName);
        long GetReleasedMemory();
        string FilePath { get; }
        string GetUniqueShortName();
        bool Store(ref long releasedMemory, ref string errMessage, bool freeMemory);
        bool Restore(ref string errMessage);
    }
}
