using DALTEDOR.Model;
using System;

namespace ModelInterface.ConnectionFinders.Braces
{
    /// <summary>
    /// Represents a brace.
    /// </summary>
    public interface IHollowBrace : IBrace, ISaveModelItem, ICloneable
    {
        /// <summary>
        /// Gets if the brace is overlapping or gapping and shifted.
        /// </summary>
        bool IsOverlapping { get; set; }

        /// <summary>
        /// Gets the value of the effective length of a brace.
        /// </summary>
        double EffectiveLength { get; set; }

        /// <summary>
        /// Overlap parameter.
        /// </summary>
        double Ov { get; set; }

        /// <summary>
        /// F-factor.
        /// </summary>
        double Q { get; set; }
    }
}
