
namespace ModelInterface.ConnectionFinders.Braces
{
    /// <summary>
    /// Represents a rectangular tube element that is used in the connection finder for the brace element.
    /// </summary>
    public interface IBraceRectangularTube
    {
        /// <summary>
        /// Section sizes of a rectangular tube brace.
        /// </summary>
        double Height { get; set; }

        double Width { get; set; }

        double Thickness { get; set; }
    }
}
