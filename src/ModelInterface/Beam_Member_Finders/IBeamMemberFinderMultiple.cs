/*
 * Declares the contract for a beam member finder built from single finders: one each for the Y, Z
 * and torsional lengths, plus a Finders array. It also holds shared settings, a selection rule,
 * the resulting member collection and a set of removed members. Change notifications go through
 * two events, each paired with an On... raiser method.
 */
using DALTEDOR.Collections.Collections;
using System;
using System.Collections.Generic;
using DALTEDOR.Collections;

namespace ModelInterface.Beam_Member_Finders
{
    public interface IBeamMemberFinderMultiple : ISave, IAnsysTreeNodeAttributes
    {
        IBeamMemberFinderSingle LengthY { get; }

        IBeamMemberFinderSingle LengthZ { get; }

        IBeamMemberFinderSingle LengthTorsional { get; }

        IBeamMemberFinderSingle[] Finders { get; }

        IBeamMemberFinderSettings Settings { get; set; }

        double AngleTolerance2D { get; set; }

        ISelectionRule Selection { get; set; }

        ICollectionIdTitleNoEvents<IBeamMember> BeamMembers { get; set; }

        /// <summary>
        /// Exposed as a mutable HashSet with no setter; ClearRemovedBeamMembers is the interface's
        /// own way to empty it.
        /// </summary>
        HashSet<IBeamMember> RemovedBeamMembers { get; }

        void ClearRemovedBeamMembers();

        int FindBeamMembers();

        void RemoveMembers(IEnumerable<int> beamMembersIds);

        /// <summary>
        /// msg is passed by ref so the implementation can hand a message back to the caller.
        /// </summary>
        void UpdateElementsIds(IModel model, ref string msg);

        /// <summary>
        /// Raiser for the BeamMemberUpdated event declared below.
        /// </summary>
        void OnBeamMemberUpdated();

        void OnDeflectionDataUpdated();

        void RemoveAllNotModifiedMembers();

        int GetFinderIndex(int id);

        event BeamMemberUpdatedEventHandler BeamMemberUpdated;

        event EventHandler DeflectionDataUpdated;

        List<IJointSplitData> GetJointsSplitInfo(IBeamMember selectedMember);

        void RemoveAll();

        void UpdateSubmembersByBreakPoints(IBeamMember selectedMember);

        /// <summary>
        /// importByType defaults to true, so callers passing only the old finders get that import
        /// mode.
        /// </summary>
        void Import(Beam_Member_Finders_Obsolete.IBeamMemberFinderObsolete[] oldFinders, bool importByType = true);

        void Copy(IBeamMemberFinderMultiple beamMemberFinder, IModel model, IRecognitionTools recognitionTools);

        bool IsDuplicateElements();

        List<List<IBeamMember>> GetDuplicateGroups();

        void MergeDuplicates(IProgressCallback callBack, bool isAllDuplicates);

        void MergeDuplicateMemebrs(List<IBeamMember> beamMembers, HashSet<int> beamMembersToRemove);

        void Edit(IBeamMemberFinderMultiple source);

        IBeamMemberFinderMultiple Clone();

        void RenameMember(int memberid, string title);

        void UpdateLocations();

        List<ISubMember> GetMembersByElementsIdsAnyInMember(int[] elementsIds);

        bool JoinMembers(IBeamMember member1, IBeamMember member2);
    }
}
