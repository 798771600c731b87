/*
 * Declares a cloneable selection condition with a type, a settable operation, and id-based and
 * editable flags. Entities returns int ids for a mesh type and AllSelected returns a bool for one;
 * both take recognition tools.
 */
using System;
using ModelInterface.Selection;

namespace ModelInterface
{
    public interface ICondition: ICloneable   
    {
        bool IdBased { get; }
        ConditionType Type { get; }
        ConditionOperation Operation { get; set; }
        bool Editable { get; }

        void Update();
        string GetDescription(bool skipFirstSign, IRecognitionTools recognitionTools);
        string GetItemDescription(bool skipFirstSign, IRecognitionTools recognitionTools);
        bool AllSelected(MeshType meshType, IRecognitionTools recognitionTools);
        int[] Entities(MeshType meshType, EntityIndexSelector entitySelector, IRecognitionTools recognitionTools);
        void Edit(ICondition condition);
    }
}
