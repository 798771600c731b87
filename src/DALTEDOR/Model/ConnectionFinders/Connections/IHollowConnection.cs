/*
 * Declares a hollow connection that extends the generic brace and chord connection with an overlap
 * calculation. The calculation runs over a given model and list of braces, with flags for constant
 * overlapping and circular calculations.
 */
using System.Collections.Generic;
using ModelInterface.ConnectionFinders.Braces;
using ModelInterface.ConnectionFinders.Chords;
using ModelInterface.ConnectionFinders.Connections;

namespace DALTEDOR.Model.ConnectionFinders.Connections
{
    public interface IHollowConnection<TBrace, TChord> : IConnection<TBrace, TChord>
            where TChord : IChord
        where TBrace : IBrace
    {
        void CalculateOverlapping(ModelInterface.IModel model, List<TBrace> braces, bool isConstantOverlapping, bool useCicrularCalculations);
    }
}
