/*
 * Brace section kinds with display text; None is -1 with an empty description, so CHS is 0.
 */
using System.ComponentModel;

namespace ModelInterface.ConnectionFinders.Braces
{
    /// <summary>
    /// Represents elements of brace.
    /// </summary>
    public enum BraceElementType
    {
        [Description("")]
        None = -1,
        [Description("Circular Tube")]
        CHS,
        [Description("Rectangular Tube")]
        RHS,
        [Description("I-beam")]
        IBeam
    }
}
