/*
 * Names weld kinds by joint shape (L, T, butt, cross) or Custom, each with Description display
 * text.
 */
using System.ComponentModel;

namespace ModelInterface.Selection.Enums
{
    public enum WeldByTypeConditionType
    {
        [Description("L Welds")]
        LWeld,

        [Description("T Welds")]
        TWeld,
        
        [Description("Butt Welds")]
        ButtWeld,

        [Description("Cross Welds")]
        CrossWeld,

        [Description("Custom")]
        Custom
    }
}
