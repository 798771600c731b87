
namespace ModelInterface.ConnectionFinders.Chords
{
    /// <summary>
    /// Represents a rectangular tube element that is used in the connection finder for the chord element.
    /// </summary>
    public interface IChordRectangularTube
    {
        /// <summary>
        /// Section sizes of a rectangular tube chord.
        /// </summary>
        double Height { get; set; }

        double Width { get; set; }

        double Thickness { get; set; }
    }
}
