using DALTEDOR.Model;
using System;
using ModelInterface.Elements;

namespace ModelInterface.ConnectionFinders.Braces
{
    /// <summary>
    /// Represents a brace.
    /// </summary>
    public interface IBrace : ISaveModelItem, ICloneable
    {
        /// <summary>
        /// gets or sets the brace element id.
        /// </summary>
        int ElementId { get; set; }

        /// <summary>
        /// gets or sets the brace element.
        /// </summary>
        /// <remarks>
        /// this is either <see cref="CShape"/> or <see cref="IShapeRectangularTube"/>.
        /// </remarks>
        IShapeElement Element { get; set; }

        /// <summary>
        /// Brace angle in degrees; BraceAngleInRadians converts it.
        /// </summary>
        double BraceAngle { get; set; }

        double BraceAngleInRadians { get; }

        /// <summary>
        /// The angle as first found, kept apart from BraceAngle, which may be changed.
        /// </summary>
        double BraceAngleOriginal { get; set; }

        double BraceAngleOriginalInRadians { get; }

        int EndNodeId { get; set; }

        double[] EndNodeOffset { get; set; }

        /// <summary>
        /// Force after transformation, used in the check.
        /// </summary>
        double TransformedForceToCheck { get; set; }

        string BraceAngleDescription { get; }

        BraceElementType Type { get; }

        string BraceTypeDescription { get; }

        /// <summary>
        /// This height is equal to the height of the brace element.
        /// </summary>
        double GetHeight();

        /// <summary>
        /// This width is equal to the width of the brace element.
        /// </summary>
        double GetWidth();

        /// <summary>
        /// This chord is linked to this brace.
        /// </summary>
        Connections.IBaseConnection OwnerConnection { get; set; }

        string GetDescription();

        /// <summary>
        /// Share of each brace type for this brace.
        /// </summary>
        double[] BraceTypesPercentage { get; set; }
    }
}
