/*
 * Analysis kinds with display labels. NormalModes has no explicit value and takes 4, one past
 * NonlinearStatic, so it moves if a member is inserted before it.
 */
using System.ComponentModel;

namespace Common.Enums
{
    public enum DaltedorAnalysisType
    {
        [Description("Linear Static")]
        Linear = 0,
        [Description("Linear Buckling")]
        Buckling = 1,
        [Description("Custom (Imported Results)")]
        Custom = 2, 
        [Description("Nonlinear Static")]
        NonlinearStatic = 3,
        [Description("Normal Modes")]
        NormalModes,
    }
}
