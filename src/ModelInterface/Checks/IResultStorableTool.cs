/*
 * Storable check-load pair whose kind is given by a StandardToolType.
 */
using DALTEDOR.Checks.Enums;

namespace ModelInterface.Checks
{
    public interface IResultStorableTool : IResultStorableCheckLoadPair
    {
        StandardToolType Type { get; }
    }
}
