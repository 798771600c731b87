/*
 * Describes a saveable recognition selection that reports its type and a text description, lists
 * the selected entities as integers, and clones itself.
 */
using System.Collections.Generic;
using ModelInterface.Save;

namespace DALTEDOR.Model.SelectionListCondition.RecognitionTools
{
    public interface IRecognitionSelection : ISaveStructuralModelItem
    {
        string GetSelectedItemsDesctiption { get; }
        RecognitionSelectionType Type { get; }

        IEnumerable<int> GetEntities();
        IRecognitionSelection Clone();
    }
}
