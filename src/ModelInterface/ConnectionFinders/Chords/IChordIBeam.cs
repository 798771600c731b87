
namespace ModelInterface.ConnectionFinders.Chords
{
    /// <summary>
    /// Represents an I-beam element that is used in the connection finder for the chord element.
    /// </summary>
    public interface IChordIBeam
    {
        /// <summary>
        /// Section sizes of an I-beam chord.
        /// </summary>
        double Height { get; set; }

        double Width { get; set; }

        double FlangeThickness { get; set; }

        double WebThickness { get; set; }
    }
}
