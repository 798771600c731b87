/*
 * Selects every entity by returning the selector's complete id list and reporting that everything
 * is selected. The operation is copied on `Clone` but cannot be edited through this class. The
 * description text depends on whether the leading sign is shown.
 */
using ModelInterface;
using ModelInterface.Selection;
using SharedResources.Properties;

namespace DALTEDOR.Model.Selection
{
    /// <summary>
    /// Condition for set all entites.
    /// </summary>
    public class ConditionAll : ConditionBase
    {
        #region Properties

        public override bool Editable
        {
            get { return false; }
        }

        public override ConditionType Type
        {
            get { return ConditionType.All; }
        }

        #endregion

        public ConditionAll(IModel model) 
            : base(model)
        {
        }

        #region Clonable

        public override object Clone()
        {
            return new ConditionAll(Model)
            {
                Operation = Operation
            };
        }

        #endregion

        /// <summary>
        /// This is the only condition in these files that reports true, so callers can treat the
        /// result as the whole model.
        /// </summary>
        public override bool AllSelected(MeshType meshType, IRecognitionTools recognitionTools)
        {
            return true;
        }

        public override int[] Entities(MeshType meshType, EntityIndexSelector entitySelector, IRecognitionTools recognitionTools)
        {
            // It returns the selector's own `Ids` array for both elements and nodes, without
            // filtering or copying it here.
            return entitySelector.Ids;
        }

        public override string GetDescription(bool skipFirstSign, IRecognitionTools recognitionTools)
        {
            // When `skipFirstSign` is true it uses the text without the leading plus, for example
            // when this is the first condition in the tree.
            return skipFirstSign ? Resources.Selector_AddAllEntities : Resources.Selector_PlusAllEntities;
        }

        public override string GetItemDescription(bool skipFirstSign, IRecognitionTools recognitionTools)
        {
            // Both trees show the same text, because the item description delegates to the
            // condition description.
            return GetDescription(skipFirstSign, recognitionTools);
        }
    }
}
