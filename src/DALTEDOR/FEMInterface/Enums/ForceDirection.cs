namespace DALTEDOR.FEMInterface.Enums
{
    /// <summary>
    /// The direction in which a point load is acting.
    /// Important: The ordering of these values must
    /// remain the same as that of the FemForceType enum.
    /// </summary>
    public enum ForceDirection
    {
        /// <summary>
        /// First and Last share values with Fx and Moment, so parsing or printing 0 or 7 can yield
        /// either name.
        /// </summary>
        First = 0,
        Fx = 0,
        Fy = 1,
        Fz = 2,
        Force = 3,
        Mx = 4,
        My = 5,
        Mz = 6,
        Moment = 7,
        Last = 7
    }
}
