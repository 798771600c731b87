/*
 * Marks a selection condition that adds the elements attached to the current selection. The
 * condition is not editable, and its operation always reads back as Add. It keeps the base
 * `Entities`, which returns an empty array. It persists only the operation integer written by
 * `ConditionBase.Save`.
 */
using System.IO;
using ModelInterface;
using ModelInterface.Selection;
using SharedResources.Properties;

namespace DALTEDOR.Model.Selection
{
    /// <summary>
    /// Condition of selecting by attached elements to current selection.
    /// </summary>
    public class ConditionAddAttached : ConditionBase
    {
        public override bool Editable => false;

        public override ConditionOperation Operation
        {
            get => ConditionOperation.Add;
            // The setter ignores its value, so `Operation` stays Add after `Clone`, `Edit` or
            // `LoadData`. `LoadData` still consumes its integer, so later reads in the stream stay
            // aligned.
            set {}
        }

        public override ConditionType Type => ConditionType.AddAttached;

        public ConditionAddAttached(IModel model) 
            : base(model)
        {
        }

        /// <summary>
        /// It never reports that the whole model is selected, even if the attached elements would
        /// cover it.
        /// </summary>
        public override bool AllSelected(MeshType meshType, IRecognitionTools recognitionTools)
        {
            return false;
        }

        public override string GetDescription(bool skipFirstSign, IRecognitionTools recognitionTools)
        {
            return Resources.Selector_PlusAttached;
        }

        public override string GetItemDescription(bool skipFirstSign, IRecognitionTools recognitionTools)
        {
            return Resources.Selector_AddAttached;
        }

        /// <summary>
        /// It writes only the operation integer, which is what `ConditionBase.LoadData` reads back.
        /// On load, the no-op setter discards that value.
        /// </summary>
        public override bool Save(BinaryWriter binaryWriter)
        {
            base.Save(binaryWriter);
            return true;
        }

        public override object Clone()
        {
            return new ConditionAddAttached(Model)
            {
                Operation = Operation
            };
        }
    }
}
