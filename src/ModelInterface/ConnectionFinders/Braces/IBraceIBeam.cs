
namespace ModelInterface.ConnectionFinders.Braces
{
    /// <summary>
    /// Represents an I-beam element that is used in the connection finder for the brace element.
    /// </summary>
    public interface IBraceIBeam
    {
        /// <summary>
        /// Section sizes of an I-beam brace.
        /// </summary>
        double Height { get; set; }

        double Width { get; set; }

        double FlangeThickness { get; set; }

        double WebThickness { get; set; }
    }
}
