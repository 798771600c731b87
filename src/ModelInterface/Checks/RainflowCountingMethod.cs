/*
 * Chooses the rainflow counting method; values 0 and 1 are set explicitly.
 */
using System.ComponentModel;

namespace ModelInterface.Checks
{
    public enum RainflowCountingMethod
    {
        [Description("Half Cycles")]
        HalfCycles = 0,
        [Description("Four Point")]
        FourPoint = 1
    }
}
