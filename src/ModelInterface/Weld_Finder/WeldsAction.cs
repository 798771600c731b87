/*
 * Lists three actions, Remove all, Keep only modified and Keep all existing, with implicit values
 * 0 to 2.
 */
using System.ComponentModel;

namespace ModelInterface.Weld_Finder
{
    public enum WeldsAction
    {
        [Description("Remove all")]
        RemoveAll,
        [Description("Keep only modified")]
        KeepModified,
        [Description("Keep all existing")]
        KeepAllExisting
    }
}
