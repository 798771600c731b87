using System.ComponentModel;

namespace ModelInterface.ConnectionFinders.Connections
{
    /// <summary>
    /// Represents a shapes type of the connection element.
    /// </summary>
    public enum ConnectionType
    {
        /// <summary>
        /// None is -1 with an empty description.
        /// </summary>
        [Description("")]
        None = -1,
        [Description("Circular Tube")]
        CircularOnly,
        [Description("I-beam")]
        IbeamOnly,
        [Description("Rectangular Tube")]
        RectangularBoxOnly,
        [Description("Combined")]
        CombinedShapes
    }
}
