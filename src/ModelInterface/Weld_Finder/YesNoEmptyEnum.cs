/*
 * Offers Yes and No with display text; Yes is 0 and is therefore the default.
 */
using System.ComponentModel;

namespace ModelInterface.Weld_Finder
{
    public enum YesNoEmptyEnum
    {
        [Description("Yes")]
        Yes,
        [Description("No")]
        No
    };
}
