/*
 * Marks an object that holds a settable recognition selection.
 */
namespace DALTEDOR.Model.SelectionListCondition.RecognitionTools
{
    public interface ISelectionListConditionRecognitionToolsOnSelection
    {
        IRecognitionSelection RecognitionSelection { get; set; }
    }
}
