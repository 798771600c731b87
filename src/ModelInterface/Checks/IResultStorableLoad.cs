/*
 * Storable result owner for a load, keyed by job id and load type.
 */
namespace ModelInterface.Checks
{
    public interface IResultStorableLoad : IResultStorable
    {
        int JobId { get; }

        LoadType Type { get; }
    }
}
