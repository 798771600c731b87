using System.Collections.Generic;
using ModelInterface.SelectionListCondition;

namespace ModelInterface.Selection
{
    /// <summary>
    /// Use this interface for a <see cref="ISelectionListCondition"/> object, which uses selections.
    /// </summary>
    public interface IGetSelectionList
    {
        /// <summary>
        /// List selections.
        /// </summary>
        List<ISelectionListCondition> Selections { get; }
        /// <summary>
        /// Set list selections.
        /// </summary>
        /// <param name="selections"></param>
        void SetSelections(List<ISelectionListCondition> selections);
    }
}
