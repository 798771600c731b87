using System.Collections.Generic;
using ModelInterface.Model;
using ModelInterface.Save;

namespace ModelInterface.SelectionListCondition
{
    /// <summary>
    /// Provides methods to get selection rules, any condition represents as result from model.
    /// </summary>
    public interface ISelectionListCondition : ISaveStructuralModelItem
    {
        /// <summary>
        /// The model the selections are taken from.
        /// </summary>
        IStructuralModel StructuralModel { get; set; }
        SelectionListConditionType Type { get; }

        string Title { get; }
        /// <summary>
        /// The selections depend on the mesh type passed in.
        /// </summary>
        IEnumerable<ISelectionRule> GetSelections(MeshType meshType);
        ISelectionListCondition Clone();

        /// <summary>
        /// Copies the settings from conditionSource into this condition.
        /// </summary>
        void Edit(ISelectionListCondition conditionSource);
    }
}
