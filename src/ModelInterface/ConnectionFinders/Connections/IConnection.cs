using System.Collections.Generic;

namespace ModelInterface.ConnectionFinders.Connections
{
    /// <summary>
    /// Represents a connection.
    /// </summary>
    public interface IConnection<TBrace, TChord> : IBaseConnection
    {
        /// <summary>
        /// The chord, typed by the connection.
        /// </summary>
        TChord Chord { get; set; }

        /// <summary>
        /// Gets the upper braces connections.
        /// </summary>
        List<TBrace> UpperBraces { get; }

        /// <summary>
        /// Gets the lower braces connections.
        /// </summary>
        List<TBrace> LowerBraces { get; }

        /// <summary>
        /// Returns all braces, upper and lower.
        /// </summary>
        List<TBrace> Braces();
    }
}
