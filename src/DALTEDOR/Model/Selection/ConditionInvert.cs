/*
 * Marks an inversion step in a selection: Operation is fixed to Invertion, the condition can't be
 * edited, its text is a shared resource string, and it never reports everything as selected.
 */
using ModelInterface;
using ModelInterface.Selection;
using System.IO;

namespace DALTEDOR.Model.Selection
{
    public class ConditionInvert : ConditionBase
    {
        public override bool Editable => false;

        /// <summary>
        /// The empty setter discards assigned values, so the Operation initializer in Clone has no
        /// effect.
        /// </summary>
        public override ConditionOperation Operation { get => ConditionOperation.Invertion; set { } }

        public override ConditionType Type
        {
            get
            {
                return ConditionType.Invert;
            }
        }

        public override string GetItemDescription(bool skipFirstSign, IRecognitionTools recognitionTools)
        {
            return GetDescription(skipFirstSign, recognitionTools);
        }

        public ConditionInvert(IModel model) : base(model)
        {
        }

        public override bool AllSelected(MeshType meshType, IRecognitionTools recognitionTools)
        {
            return false;
        }

        public override string GetDescription(bool skipFirstSign, IRecognitionTools recognitionTools)
        {
            return SharedResources.Properties.Resources.Selector_Invert;
        }

        public override bool Save(BinaryWriter binaryWriter)
        {
            // Only the base data is written; this condition stores nothing of its own.
            base.Save(binaryWriter);
            return true;
        }

        public override object Clone()
        {
            return new ConditionInvert(Model) { Operation = Operation };
        }
    }
}
