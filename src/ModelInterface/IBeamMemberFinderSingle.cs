/*
 * Declares a finder that builds and maintains a collection of beam members, alongside a set of
 * removed members, break options and a length type. It can find members by element, find and
 * recognize sub-members, update and remove members, and preview members by id. It also reports
 * per-element results for a BeamMemberParameter as a float. Changes are announced through the
 * BeamMemberUpdated event.
 */
using System;
using System.Collections.Generic;
using ModelInterface.Beam_Member_Finders;
using ModelInterface.Beam_Member_Finders_Obsolete;
using ModelInterface.Joint_Finder;
using DALTEDOR.Collections.Collections;
using DALTEDOR.Collections.Collections.Entity;

namespace ModelInterface
{
    
public interface IBeamMemberFinderSingle : IEntityIdTitle, ISave, IEntitiesByElementId
    {
        bool ModifyKfactorForFixedMembers { get; set; }
        double AngleTolerance2D { get; set; }
        
        ICollectionIdTitleNoEvents<IBeamMember> BeamMembers { get; }
        HashSet<IBeamMember> RemovedBeamMembers { get; }

        BeamMemberBreakOptions BreakOptions { get; }
       
        /// <summary>
        /// These eleven flags match by name every ElementJointType member except None and Free.
        /// </summary>
        bool BreakJoint1D { get; set; }
        bool BreakJoint2Dy { get; set; }
        bool BreakJoint2Du { get; set; }
        bool BreakJoint2Dz { get; set; }
        bool BreakJoint3D { get; set; }
        bool BreakPlate2Dy { get; set; }
        bool BreakPlate2Du { get; set; }
        bool BreakPlate2Dz { get; set; }
        bool BreakPlate3D { get; set; }
        bool BreakBeamPlate { get; set; }
        bool BreakUserJoints { get; set; }
         
        BeamMemberLengthType LengthType { get; set; }
        string AliasName { get; set; }

        /// <summary>
        /// Type and LengthType are both settable BeamMemberLengthType properties, and GetLengthType
        /// returns that same enum type.
        /// </summary>
        BeamMemberLengthType Type { get; set; } 
        BeamMemberLengthType GetLengthType();
        void FindBeamMemberByElement();
        void FindSubBeamMembers(IBeamMember beamMember);
        void UpdateSubmembersByBreakPoints(int memberId);
        bool IsBeamMemberDefined(IBeamMember beamMember);
        void Update(IModel model, List<IBeamMember> beamMembersToUpdate);
 
        void PreviewBeamMembers(List<int> beamMemberIDs);
        void RemoveMembers(List<IBeamMember> beamMembersToDelete);
        /// <summary>
        /// RemoveMembers has two overloads, one taking member objects and one taking member ids.
        /// </summary>
        void RemoveMembers(IEnumerable<int> beamMembersIds);
        void RemoveAllMembers();
        void ClearResults();
        float GetResult(int elementId, BeamMemberParameter parameter);
        void UpdateElementsIds(IModel model);
        /// <summary>
        /// The options argument is optional and defaults to null, so callers may pass only the
        /// length type.
        /// </summary>
        void SetBreakOptions(BeamMemberLengthType type, BeamMemberBreakOptions options = null);

        event BeamMemberUpdatedEventHandler BeamMemberUpdated;
        void RemoveAllNotModifiedMembers();
        IBeamMember GetRelatedMember(IBeamMember member);
        List<IBeamMember> GetJointRelatedMembers(int nodeId);
        /// <summary>
        /// Both this method and SetParentMembers take the int-keyed IComplexJoint dictionary, the
        /// same shape IJointFinder.Joints exposes.
        /// </summary>
        void RecognizeSubMembers(IEnumerable<IBeamMember> parentMembers, Dictionary<int, IComplexJoint> joints);

        void Import(IBeamMemberFinderObsolete oldBeamMemberFinder);
        void SetParentMembers(IEnumerable<IBeamMember> beamMembers, Dictionary<int, IComplexJoint> joints);
        /// <summary>
        /// The two element-id lookups share a signature, taking an int array and returning
        /// sub-members; they differ only by the AllInMember and AnyInMember suffixes.
        /// </summary>
        IEnumerable<ISubMember> GetMembersByElementsIdsAllInMember(int[] elementIds);
        IEnumerable<ISubMember> GetMembersByElementsIdsAnyInMember(int[] elementIds);
        void SetParentMemberFinder(IBeamMemberFinderMultiple newBeamMemberFinder);
        void UpdateLocations();
        ISubMember GetSubMemberByIdAndParentId(int id, int parentId);
        void JoinMemers(IBeamMember member1, IBeamMember member2);
        bool AllMembersHaveSameOrientation();
    }
}
