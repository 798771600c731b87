/*
 * Chord section kinds with the same layout: None is -1 with empty text, so CHS starts at 0.
 */
using System.ComponentModel;

namespace ModelInterface.ConnectionFinders.Chords
{
    /// <summary>
    /// Represents chord element type.
    /// </summary>
    public enum ChordElementType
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
