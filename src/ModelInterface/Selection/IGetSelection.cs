/*
 * Exposes one selection rule that can be both read and replaced.
 */
using ModelInterface.Selection;

namespace ModelInterface.Selection
{
    public interface IGetSelection
    {
        ISelectionRule Selection { get; set; }
    }
}
