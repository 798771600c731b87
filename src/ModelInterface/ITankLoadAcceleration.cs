using Common;
using DALTEDOR.Collections.Collections.Entity;

namespace ModelInterface
{
    /// <summary>
    /// Interface representing tank load acceleration
    /// </summary>
    public interface ITankLoadAcceleration : IEntityIdTitle
    {
        /// <summary>
        /// Gets or sets the rotation center.
        /// </summary>
        /// <value>
        /// The rotation center.
        /// </value>
        Vector RotationCenter { get; set; }

        /// <summary>
        /// Gets or sets the acceleration.
        /// </summary>
        /// <value>
        /// The acceleration.
        /// </value>
        Vector Acceleration { get; set; }

        /// <summary>
        /// Gets or sets the rotation acceleration.
        /// </summary>
        /// <value>
        /// The rotation acceleration.
        /// </value>
        Vector RotationAcceleration { get; set; }

        /// <summary>
        /// Copies the values.
        /// </summary>
        /// <param name="source">The source.</param>
        void CopyValues(ITankLoadAcceleration source);
    }
}
