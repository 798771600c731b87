/*
 * Selects minimum or maximum; IWeldPart.GetWeldPartThickness takes this type.
 */
using System.ComponentModel;

namespace ModelInterface.Weld_Finder
{
    public enum MinMaxType
    {
        [Description("Minimum")]
        Min,
        [Description("Maximum")]
        Max
    };
}
