using DALTEDOR.Collections.Collections;
using ModelInterface.Beam_Member_Finders;

namespace ModelInterface.Beam_Member_Finders_Obsolete
{
    /// <summary>
    /// Class that represents an old beam member that was created during the user existence in the application.
    /// This represents the beam member after splitting it into several sub-members.
    /// </summary>
    public interface ISubBeamMemberObsolete : ISave, IBeamMemberBase
    {
        /// <summary>
        /// Id of the old parent member.
        /// </summary>
        int ParentId { get; }

        double UserLength { get; }

        CmCalculationTypeEnum CmCalculationType { get; }

        /// <summary>
        /// Unlike the newer sub-member, the old one needs the inertia choice passed in.
        /// </summary>
        double GetValue(IModel model, BeamMemberValueType type, InertiaToUse inertiaToUse);

        void UpdateElementsIDs(IModel model, ref int problematicMembersCount);

        double CalculateLength(IModel model);
    }

    /// <summary>
    /// Represents identifier of each parameter of <see cref="ISubMember"/> class.
    /// </summary>
    public enum BeamMemberParameter
    {
        /// <summary>
        /// Values are explicit, so they can be stored and read back by number.
        /// </summary>
        Length = 0,
        LengthFactor = 1,
        CmType = 2
    }
}
