/*
 * Reuses `ConditionAddAttached` unchanged (Add-only operation, no editing, only the operation
 * saved), but reports a different condition type and its own description texts. Its type value is
 * what tells it apart from the parent in `Equals`.
 */
using ModelInterface;
using ModelInterface.Selection;
using SharedResources.Properties;

namespace DALTEDOR.Model.Selection
{
    public class ConditionAddAttachedByAllNodes : ConditionAddAttached
    {
        public override ConditionType Type => ConditionType.AddAttachedByAllNodes;

        public ConditionAddAttachedByAllNodes(IModel model)
            : base(model)
        {
        }

        public override string GetDescription(bool skipFirstSign, IRecognitionTools recognitionTools)
        {
            return Resources.Selector_PlusAttachedByAllNodes;
        }

        public override string GetItemDescription(bool skipFirstSign, IRecognitionTools recognitionTools)
        {
            return Resources.Selector_AddAttachedByAllNodes;
        }

        /// <summary>
        /// It builds its own type rather than relying on the parent's `Clone`. Otherwise a copy
        /// would become a plain `ConditionAddAttached` with a different `Type` and would not
        /// compare equal.
        /// </summary>
        public override object Clone()
        {
            return new ConditionAddAttachedByAllNodes(Model)
            {
                Operation = Operation
            };
        }
    }
}
