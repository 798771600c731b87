using DALTEDOR.Collections.Collections;
using ModelInterface.Beam_Member_Finders;

namespace ModelInterface.Beam_Member_Finders_Obsolete
{
    /// <summary>
    /// Class that represents an old beam member that was created during the user existence in the application.
    /// This represents the beam member before splitting it into several sub-members.
    /// </summary>
    public interface IBeamMemberObsolete : ISubBeamMemberObsolete, IBeamMemberBase
    {
        /// <summary>
        /// The old member held its sub-members directly; newer members are split by the finders.
        /// </summary>
        ICollectionIdTitleNoEvents<ISubBeamMemberObsolete> SubMembers { get; }
    }
}
