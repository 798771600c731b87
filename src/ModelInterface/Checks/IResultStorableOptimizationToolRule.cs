/*
 * Identifies a rule result by load, job, load type, owning tool and rule; it extends no interface.
 */
namespace ModelInterface.Checks
{
    public interface IResultStorableOptimizationToolRule
    {
        int LoadId { get; }
        int JobId { get; }
        LoadType LoadType { get; }
        int OwnerToolId { get; }
        int RuleId { get; }
    }
}
