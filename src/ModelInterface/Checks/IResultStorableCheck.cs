/*
 * Adds the standard id and load dependency to a storable check-load pair.
 */
namespace ModelInterface.Checks
{
    public interface IResultStorableCheck : IResultStorableCheckLoadPair
    {
        int StandardId { get; }

        CheckLoadDependency LoadDependency { get; }
    }
}
