using DALTEDOR.Collections.Collections;
using DALTEDOR.Collections.Collections.Entity;

namespace ModelInterface.Beam_Member_Finders_Obsolete
{
    /// <summary>
    /// Class that represents an old single beam member finder that was created during the user existence in the application.
    /// </summary>
    public interface IBeamMemberFinderObsolete : ISave, IEntityIdTitle
    {
        /// <summary>
        /// Gets the criteria for beams selection.
        /// </summary>
        ISelectionRule Selection { get; }

        /// <summary>
        /// Gets collection of all beam members (with sub-members).
        /// </summary>
        ICollectionIdTitle<IBeamMemberObsolete> BeamMembers { get; }

        /// <summary>
        /// Gets break joint 2Dy.
        /// </summary>
        bool BreakJoint2Dy { get; }

        /// <summary>
        /// Flags choosing which joint kinds ended a member in the old finder.
        /// </summary>
        bool BreakJoint1D { get; }
        bool BreakJoint2Dz { get; }
        bool BreakPlateJoint { get; }
        bool BreakJoint3D { get; }
        bool BreakJointUndefined { get; }
        BeamMemberLengthType LengthType { get; }
        InertiaToUse InertiaToUse { get; }

        /// <summary>
        /// Remaps stored element ids to the current model.
        /// </summary>
        void UpdateElementsIds(IModel model);
    }
}
