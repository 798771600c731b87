
namespace ModelInterface.ConnectionFinders.Braces
{
    /// <summary>
    /// Represents the Overlap and Q parameters for the specific type of joints - "KK" or "KT".
    /// </summary>
    public interface IOverlappingJointParameters
    {
        /// <summary>
        /// Values used in the overlap calculation.
        /// </summary>
        double LFormula { get; set; }

        double L1Formula { get; set; }

        double L2Formula { get; set; }

        double Ov { get; set; }

        double Q { get; set; }
    }
}
