namespace ModelInterface
{
    /// <summary>
    /// Enum for all types of values for beam members
    /// </summary>
    public enum BeamMemberValueType
    {
        /// <summary>
        /// Beam Member Length
        /// </summary>
        Lenght,

        /// <summary>
        /// Beam Member Length Factor
        /// </summary>
        LengthFactor,

        /// <summary>
        /// Beam Member Slenderness
        /// </summary>
        Slenderness,

        /// <summary>
        /// Beam Member Cm Type
        /// </summary>
        CmType,
    }

}
