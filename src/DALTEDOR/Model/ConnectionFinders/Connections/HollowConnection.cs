/*
 * Decides whether a hollow connection overlaps by reading the IsOverlapping flag of its upper and
 * lower braces, which come from the base Connection. The checks only read these flags and never
 * set them, so the answer reflects whatever state the braces hold at call time.
 */
using System.Collections.Generic;
using System.Linq;
using ModelInterface;
using ModelInterface.ConnectionFinders.Braces;
using ModelInterface.ConnectionFinders.Chords;

namespace DALTEDOR.Model.ConnectionFinders.Connections
{
    /// <summary>
    /// Represents a connection between multiple upper and lower braces.
    /// </summary>
    /// <typeparam name="TBrace">A brace type that implements IHollowBrace.</typeparam>
    /// <typeparam name="TChord">A chord type that implements IChord.</typeparam>
    public class HollowConnection<TBrace, TChord> : Connection<TBrace, TChord>,
        IHollowConnection<TBrace, TChord>
        where TBrace : IHollowBrace
        where TChord : IChord
    {
        #region Construction

        /// <summary>
        /// Hands the element IDs and joint nodes straight to the base constructor and stores
        /// nothing extra here.
        /// </summary>
        public HollowConnection(int id, string title, string description, List<int> elementIDs, HashSet<int> jointNodes) : base(
            id, title, description, elementIDs, jointNodes)
        {
        }

        public HollowConnection(int id, string title, string description) : base(id, title, description)
        {
        }

        #endregion

        #region Methods

        #region Algorithm

        public virtual void CalculateOverlapping(IModel model, List<TBrace> braces, bool isConstantOverlapping,
            bool useCicrularCalculations)
        {
        }

        #endregion

        #region Is Functions

        /// <summary>
        /// The upper braces are checked first, and because || short-circuits, the lower braces are
        /// scanned only when no upper brace overlaps.
        /// </summary>
        public override bool GetIsConnectionOverlapping()
        {
            return GetIsUpperBracesOverlapping() || GetIsLowerBracesOverlapping();
        }

        public virtual bool GetIsUpperBracesOverlapping()
        {
            // Returns false when there are no upper braces, since Any on an empty sequence is
            // false.
            return UpperBraces.Any(t => t.IsOverlapping);
        }

        public virtual bool GetIsLowerBracesOverlapping()
        {
            return LowerBraces.Any(t => t.IsOverlapping);
        }

        #endregion

        #endregion
    }
}
