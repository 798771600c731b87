namespace ModelInterface.Elements
{
    /// <summary>
    /// Values count from 0; the later ones stand for special element kinds.
    /// </summary>
    public enum BeamStiffnessBehaviorType
    {
        /// <summary>
        /// Flexible is 0, so a field not set reads as Flexible.
        /// </summary>
        Flexible = 0,
        Rigid,
        Beam,
        RigidBeam,
        SuperElement,
        /// <summary>
        /// 5 byte - ELE_BEAM56. FSI only.
        /// </summary>
        Gasek,
        /// <summary>
        /// 6 byte - ELE_RIGID_BEAM. TOP's Beam Known as "STIFF"
        /// </summary>
        StiffBeam,
    }
}
