/*
 * Lists the kinds of recognition selection: components, beam sections or element IDs.
 */
namespace DALTEDOR.Model.SelectionListCondition.RecognitionTools
{
    public enum RecognitionSelectionType
    {
        Components,
        BeamSections,
        ElementIds
    }
}
