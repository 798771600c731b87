/*
 * Declares a beam member that is also a sub-member and can be saved, holding break points and a
 * collection of sub-members. Break points are addressed by node id: callers can test whether one
 * exists, test whether it splits, and update its split flag. Node lookup and joining take the
 * model explicitly.
 */
using ModelInterface.Beam_Member_Finders;
using ModelInterface.Beam_Member_Finders_Obsolete;
using ModelInterface.Joint_Finder;
using DALTEDOR.Collections.Collections;

namespace ModelInterface
{
    public interface IBeamMember : ISubMember, ISave
        {
            void Edit(IBeamMember member);
            System.Collections.Generic.List<BreakPoint> BreakPoints { get; }
            ICollectionIdTitleNoEvents<ISubMember> SubMembers { get; }
            void Import(IBeamMemberObsolete beamMember, bool findSubMembers);
            void SetSubMembers(ICollectionIdTitleNoEvents<ISubMember> subMembers);

            int[] GetAllNodesIds(IModel model);

            /// <summary>
            /// Takes joints as an int-keyed dictionary of IComplexJoint, the same shape
            /// IJointFinder.Joints exposes.
            /// </summary>
            void FindAllBreakPoints(IModel model, System.Collections.Generic.Dictionary<int, IComplexJoint> joints);

            string BreakPointsDescription(IJointFinder jointFinder);
            
            bool IsBreakPointExist(int nodeId);

            bool IsSplitOnBreakPoint(int nodeId);

            void UpdateBreakPoint(int nodeId, bool split);
            void Join(IModel model, IBeamMember secondMember);
            bool CanBeJoined(ISubMember member);
            
        }
}
