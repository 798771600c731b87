namespace DALTEDOR.FEMInterface.Enums
{
    /// <summary>
    /// The various types of force that can be
    /// applied at a node.
    /// </summary>
    public enum ForceType : byte
    {
        /// <summary>
        /// A generic linear force.
        /// </summary>
        Force = 1,

        /// <summary>
        /// A generic moment.
        /// </summary>
        Moment = 2,

        /// <summary>
        /// A translational displacement.
        /// </summary>
        Displacement = 3,

        /// <summary>
        /// A rotational displacement.
        /// </summary>
        Rotation = 4
    }
}
