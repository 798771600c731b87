/*
 * Chooses how PreviewHighlightEntities shows ids: highlight them, or show only them.
 */
namespace DALTEDOR.FEMInterface
{
    using System.ComponentModel;

    public enum DisplayMethod
    {
        [Description("Highlight")]
        Highlight,
        
        [Description("Display Only Selected")]
        DisplayOnlySelected
    }
}
