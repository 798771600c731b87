/*
 * Extends a typed connection with an overlap calculation over a given brace list, with flags for
 * constant overlapping and circular calculations.
 */
using CommonInterfaces;

using System.Collections.Generic;

namespace ModelInterface.ConnectionFinders.Connections
{
    /// <summary>
    /// Represents a hollow connection.
    /// </summary>
    public interface IHollowConnection<TBrace, TChord> : IConnection<TBrace, TChord>
    {
        void CalculateOverlapping(IModel model, List<TBrace> braces, bool isConstantOverlapping, bool useCicrularCalculations);
    }
}
