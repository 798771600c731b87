/*
 * Models a beam member as a list of element ids between a start node and an end node, with
 * optional sub-members and break points at interior nodes. Break points are rebuilt from the nodes
 * of the member's elements by FindAllBreakPoints or UpdateMesh, and a break point's Split flag
 * marks a node where a sub-member starts or ends. Save writes every field in a fixed order, and
 * LoadData reads that order back, reading trailing fields only when the session's file version or
 * update number allows and bytes remain. Clone deep-copies through the private constructor, Edit
 * copies another member in place, and Join merges a member that shares an endpoint.
 */
using ModelInterface;
using ModelInterface.Beam_Member_Finders;
using ModelInterface.Beam_Member_Finders_Obsolete;
using ModelInterface.Joint_Finder;
using ModelInterface.Node;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.Collections.Collections;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Collections.Enums;
using SharedResources.Message;
using SharedResources.Properties;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace DALTEDOR.Model.BeamMember
{
    public class BeamMember : SubMember, IBeamMember
    {
        public override EntityType EntityType => EntityType.BeamMember;

        public override string EntityTypeDescription => Resources.BeamMemberType;

        private bool _modified;
        public override bool Modified
        {
            get
            {
                // With no sub-members this returns the stored flag; otherwise it is true when any
                // sub-member is modified, and the stored flag is ignored, so setting false still
                // reads true while a sub-member is modified.
                return SubMembers.Count == 0 ? _modified : SubMembers.Any(s => s.Modified);
            }
            set
            {
                _modified = value;
            }
        }

        /// <summary>
        /// Interior nodes of the member, each with a node id and a Split flag; start and end nodes
        /// are kept out by FindAllBreakPoints and UpdateMesh.
        /// </summary>
        public List<BreakPoint> BreakPoints { get; } = new List<BreakPoint>();

        /// <summary>
        /// Replaced wholesale by SetSubMembers and set to null by Dispose.
        /// </summary>
        public ICollectionIdTitleNoEvents<ISubMember> SubMembers { get; private set; } =
            new CollectionIdTitleNoEvents<ISubMember>();

        /// <summary>
        /// Parent id is 0, and the title is the type name followed by the id, so id 7 gives the
        /// type name then "7".
        /// </summary>
        public BeamMember(int id, ILocation startLocation, ILocation endLocation)
            : base(id, 0, startLocation, endLocation)
        {
            Title = $@"{Resources.BeamMemberType} {id}";
        }
        public BeamMember(int id, string title, List<int> elementIds, int startNodeId, int endNodeId, ILocation startLocation, ILocation endLocation)
        : base(id, 0, startNodeId, endNodeId, elementIds, startLocation, endLocation)
        {
            Title = title;
        }
        /// <summary>
        /// Builds an independent copy: element ids go into a new list, and each break point and
        /// sub-member is cloned, so editing the copy's lists leaves the source untouched.
        /// </summary>
        private BeamMember(IBeamMember beamMember) : base(beamMember.Id, beamMember.ParentId, beamMember.StartLocation.Clone(), beamMember.EndLocation.Clone())
        {
            Title = beamMember.Title;
            Description = beamMember.Description;
            StartNodeId = beamMember.StartNodeId;
            EndNodeId = beamMember.EndNodeId;
            LengthFactor = beamMember.LengthFactor;
            UserLength = beamMember.UserLength;
            CmCalculationType = beamMember.CmCalculationType;
            // Takes the source's computed Modified, which reflects its sub-members when it has
            // any.
            _modified = beamMember.Modified;
            ElementsIds = new List<int>();
            UserTitle = beamMember.UserTitle;
            UserSupportType = beamMember.UserSupportType;
            AllowableDeflectionLimit = beamMember.AllowableDeflectionLimit;
            ElementsIds.Clear();
            foreach (var id in beamMember.ElementsIds)
            {
                ElementsIds.Add(id);
            }
            BreakPoints.Clear();
            foreach (BreakPoint breakPoint in beamMember.BreakPoints)
            {
                BreakPoints.Add((BreakPoint)breakPoint.Clone());
            }
            SubMembers.Clear();
            foreach (ISubMember subMember in beamMember.SubMembers)
            {
                SubMembers.Add((ISubMember)((SubMember)subMember.Clone()));
            }
            StartLocation = beamMember.StartLocation.Clone();
            EndLocation = beamMember.EndLocation.Clone();
        }
        /// <summary>
        /// Base fields are copied first, then element ids, break points and sub-members are
        /// replaced; break points and sub-members are cloned, so this member owns its own
        /// instances.
        /// </summary>
        public void Edit(IBeamMember member)
        {
            base.Edit(member);
            ElementsIds.Clear();
            ElementsIds.AddRange(member.ElementsIds);
            BreakPoints.Clear();
            foreach (BreakPoint breakPoint in member.BreakPoints)
            {
                BreakPoints.Add((BreakPoint)breakPoint.Clone());
            }
            SubMembers.Clear();
            foreach (ISubMember subMember in member.SubMembers)
            {
                SubMembers.Add((ISubMember)subMember.Clone());
            }
        }
        /// <summary>
        /// Copies fields from the obsolete form and clears Modified. Sub-members are added only
        /// when findSubMembers is set, each given the next free id, which is written back onto the
        /// source sub-member, and default locations. SubMembers is not cleared first, and break
        /// points are left as they were.
        /// </summary>
        public void Import(IBeamMemberObsolete beamMember, bool findSubMembers)
        {
            Id = beamMember.Id;
            ParentId = beamMember.ParentId;
            Title = beamMember.Title;
            Description = beamMember.Description;
            StartNodeId = beamMember.StartNodeId;
            EndNodeId = beamMember.EndNodeId;
            LengthFactor = beamMember.LengthFactor;
            UserLength = beamMember.UserLength;
            CmCalculationType = beamMember.CmCalculationType;
            Modified = false;
            ElementsIds = new List<int>();
            ElementsIds.AddRange(beamMember.ElementsIds);
            if (findSubMembers)
            {
                foreach (ISubBeamMemberObsolete subMember in beamMember.SubMembers)
                {
                    subMember.Id = SubMembers.FollowingId;
                    SubMembers.Add(new SubMember(subMember, new Location(), new Location()));
                }
            }
        }

        /// <summary>
        /// Clears the current collection, then adopts the given collection by reference only when
        /// it is non-null and does not hold exactly one entry; passing one sub-member leaves the
        /// member with none, and passing three adopts all three.
        /// </summary>
        public void SetSubMembers(ICollectionIdTitleNoEvents<ISubMember> subMembers)
        {
            SubMembers.Clear();
            if (subMembers != null)
                if (subMembers.Count != 1)
                    SubMembers = subMembers;
        }


        /// <summary>
        /// Without sub-members a nonzero UserLength is shown with an asterisk, such as "4.5*", and
        /// otherwise the calculated length is shown in invariant culture. With sub-members the text
        /// is the sum of their calculated lengths, so 2.5 and 3 give "5.5" and UserLength is
        /// ignored.
        /// </summary>
        public override string GetLengthDescription(IModel model)
        {
            if (SubMembers.Count == 0)
            {
                return UserLength.IsNotZero() ? $"{UserLength}*" : CalculateLength(model).ToString(CultureInfo.InvariantCulture);
            }

            return SubMembers.Sum(submember => submember.CalculateLength(model)).ToString(CultureInfo.InvariantCulture);
        }
        public int[] GetAllNodesIds(IModel model)
        {
            return model.GetNodesByElements(ElementsIds);
        }

        /// <summary>
        /// Rebuilds the list from scratch, skipping the start and end nodes. A node that has a
        /// joint in the dictionary, which is keyed by node id, always becomes a break point, split
        /// when a sub-member ends there; a node without a joint is added only when it is split.
        /// </summary>
        public void FindAllBreakPoints(IModel model, Dictionary<int, IComplexJoint> joints)
        {
            BreakPoints.Clear();
            int[] nodesIds = model.GetNodesByElements(ElementsIds);

            foreach (int nodeId in nodesIds.Where(nodeId => nodeId != StartNodeId && nodeId != EndNodeId))
            {
                if (joints.ContainsKey(nodeId))
                {
                    BreakPoints.Add(new BreakPoint(nodeId, IsBreakOnNode(nodeId)));
                }
                else
                {
                    if (IsBreakOnNode(nodeId))
                    {
                        BreakPoints.Add(new BreakPoint(nodeId, true));
                    }
                }
            }
        }

        /// <summary>
        /// True when any sub-member starts or ends at the node.
        /// </summary>
        private bool IsBreakOnNode(int nodeId)
        {
            return SubMembers.Any(subMember => nodeId == subMember.StartNodeId || nodeId == subMember.EndNodeId);
        }
        /// <summary>
        /// Builds one text entry for each break point: "[Local]" when no joint is found at the
        /// node, the joint's description in brackets for a single-type joint, and otherwise text
        /// the joint builds from this member's element ids.
        /// </summary>
        public string BreakPointsDescription(IJointFinder jointFinder)
        {
            StringBuilder builder = new StringBuilder();
            foreach (BreakPoint breakPoint in BreakPoints)
            {
                IComplexJoint joint = jointFinder.GetJointByNodeId(breakPoint.NodeId);
                if (joint == null)
                {
                    // Local Break Point
                    builder.Append(breakPoint.NodeId + "[Local] ");
                    continue;
                }
                if (joint.IsSingleType())
                {
                    builder.Append(breakPoint.NodeId + "[" + joint.GetSingleTypeDescription() + "] ");
                }
                else
                {
                    builder.Append(breakPoint.NodeId + joint.GetSingleTypeOnElementsDescription(ElementsIds, true));
                }
            }

            return builder.ToString();
        }

        public bool IsBreakPointExist(int nodeId)
        {
            return BreakPoints.Any(n => n.NodeId == nodeId);
        }
        /// <summary>
        /// True only when a break point exists at the node and its Split flag is set.
        /// </summary>
        public bool IsSplitOnBreakPoint(int nodeId)
        {
            return BreakPoints.Any(n => n.NodeId == nodeId && n.Split);
        }


        public override IEntityId Clone()
        {
            return new BeamMember(this);
        }

        /// <summary>
        /// Clears and nulls ElementsIds and SubMembers, so the object must not be used afterwards,
        /// since Modified, Save and the other members dereference them without null checks.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Free any other managed objects here.
                if (ElementsIds != null)
                {
                    ElementsIds.Clear();
                    ElementsIds = null;
                }

                if (SubMembers != null)
                {
                    SubMembers.Clear();
                    SubMembers = null;
                }
            }
        }

        /// <summary>
        /// Equal when both hold the same number of element ids, every id of this member is found in
        /// the other, and the endpoints match in either direction, so a 1→5 member equals a 5→1
        /// member over the same elements.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is BeamMember member)) return false;
            if (ElementsIds?.Count != member.ElementsIds?.Count) return false;
            if ((ElementsIds?.Intersect(member.ElementsIds ?? new List<int>()).Count()) != ElementsIds?.Count) return false;
            return StartNodeId == member.StartNodeId & EndNodeId == member.EndNodeId || StartNodeId == member.EndNodeId & EndNodeId == member.StartNodeId;
        }

        /// <summary>
        /// Compares the Modified state, sub-member and break point counts, length settings, Cm
        /// type, calculated lengths and endpoints in either direction; element ids and break point
        /// contents are not compared.
        /// </summary>
        public override bool IsEqual(IModel model, ISubMember obj)
        {
            if (!(obj is BeamMember member)) return false;
            if (Modified != member.Modified) return false;
            if (SubMembers.Count != member.SubMembers.Count) return false;
            if (!LengthFactor.IsEqual(member.LengthFactor)) return false;
            if (!UserLength.IsEqual(member.UserLength)) return false;
            if (CmCalculationType != member.CmCalculationType) return false;
            if (BreakPoints.Count != member.BreakPoints.Count) return false;

            var thisLength = CalculateLength(model);
            var otherLength = member.CalculateLength(model);
            if (!thisLength.IsEqual(otherLength)) return false;

            return StartNodeId == member.StartNodeId & EndNodeId == member.EndNodeId || StartNodeId == member.EndNodeId & EndNodeId == member.StartNodeId;
        }

        /// <summary>
        /// Reads fields in the order Save writes them, and appends to ElementsIds, SubMembers and
        /// BreakPoints without clearing, so it expects a freshly built member.
        /// </summary>
        public override bool LoadData(BinaryReader binaryReader)
        {
            Id = binaryReader.ReadInt32();
            Title = binaryReader.ReadString();
            Description = binaryReader.ReadString();

            StartNodeId = binaryReader.ReadInt32();
            EndNodeId = binaryReader.ReadInt32();

            // Reads past the stored parent id, so ParentId is not restored here.
            binaryReader.ReadInt32();

            var nElements = binaryReader.ReadInt32();
            int nIds;
            ISubMember[] subMembers;
            int nBreakPoints;
            for (int e = 0; e < nElements; e++)
            {
                ElementsIds.Add(binaryReader.ReadInt32());
            }

            nIds = binaryReader.ReadInt32();
            subMembers = new ISubMember[nIds];
            for (int s = 0; s < nIds; s++)
            {
                // Each sub-member gets this member's Id as parent and reads its own data; all of
                // them are added together after the loop.
                var subMember = new SubMember(SubMembers.FollowingId, Id, new Location(), new Location());
                subMember.LoadData(binaryReader);
                subMembers[s] = subMember;
            }
            SubMembers.AddRange(subMembers);

            nBreakPoints = binaryReader.ReadInt32();
            for (int b = 0; b < nBreakPoints; b++)
            {
                var breakPoint = new BreakPoint();
                breakPoint.LoadData(binaryReader);
                BreakPoints.Add(breakPoint);
            }

            // Files at version 3050 or below have no length factor, so it defaults to 1.
            LengthFactor = ApplicationSession.GetInstance().FileVersion > 3050 ? binaryReader.ReadDouble() : 1;
            // Each optional field below is read only if its version or update-number threshold is
            // met and, except for the Cm type, bytes remain in the stream, so an older or shorter
            // file keeps the defaults.
            if (ApplicationSession.GetInstance().FileVersion >= 3500 & binaryReader.BaseStream.Position < binaryReader.BaseStream.Length)
            {
                UserLength = binaryReader.ReadDouble();
            }

            // The Cm type is gated on update number 29 only, with no check for remaining bytes.
            if (ApplicationSession.GetInstance().UpdateNumberInFile >= 29)
            {
                CmCalculationType = (CmCalculationTypeEnum)binaryReader.ReadInt32();
            }

            if (binaryReader.BaseStream.Position < binaryReader.BaseStream.Length)
            {
                Modified = binaryReader.ReadBoolean();
            }

            if (ApplicationSession.GetInstance().UpdateNumberInFile >= 87 &&
                binaryReader.BaseStream.Position < binaryReader.BaseStream.Length)
            {
                UserTitle = binaryReader.ReadString();
            }

            // Update 88 added both end locations as six doubles, start X, Y, Z then end X, Y, Z.
            if (ApplicationSession.GetInstance().UpdateNumberInFile >= 88 &&
                binaryReader.BaseStream.Position < binaryReader.BaseStream.Length)
            {
                StartLocation.X = binaryReader.ReadDouble();
                StartLocation.Y = binaryReader.ReadDouble();
                StartLocation.Z = binaryReader.ReadDouble();

                EndLocation.X = binaryReader.ReadDouble();
                EndLocation.Y = binaryReader.ReadDouble();
                EndLocation.Z = binaryReader.ReadDouble();
            }

            // Update 96 added the support type and deflection limit as a pair.
            if (ApplicationSession.GetInstance().UpdateNumberInFile >= 96 &&
                binaryReader.BaseStream.Position < binaryReader.BaseStream.Length)
            {
                UserSupportType = (MemberSupportType)binaryReader.ReadInt32();
                AllowableDeflectionLimit = binaryReader.ReadDouble();
            }

            return true;
        }

        /// <summary>
        /// Always writes every field, including the optional ones, in the exact order LoadData
        /// reads them; the two methods must be kept in step.
        /// </summary>
        public override bool Save(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(Id);
            binaryWriter.Write(Title);
            binaryWriter.Write(Description);

            binaryWriter.Write(StartNodeId);
            binaryWriter.Write(EndNodeId);

            // Written so the layout matches, though LoadData discards it.
            binaryWriter.Write(ParentId);

            binaryWriter.Write(ElementsIds.Count); // N Of Elements
            foreach (int elementId in ElementsIds)
            {
                binaryWriter.Write(elementId);
            }

            binaryWriter.Write(SubMembers.Count); // N of Ids
            foreach (var subMember in SubMembers)
            {
                subMember.Save(binaryWriter);
            }

            binaryWriter.Write(BreakPoints.Count); // N of BreakPoints
            foreach (BreakPoint breakPoint in BreakPoints)
            {
                breakPoint.Save(binaryWriter);
            }

            binaryWriter.Write(LengthFactor);
            binaryWriter.Write(UserLength);
            binaryWriter.Write((int)CmCalculationType);
            binaryWriter.Write(Modified);
            binaryWriter.Write(UserTitle);

            binaryWriter.Write(StartLocation.X);
            binaryWriter.Write(StartLocation.Y);
            binaryWriter.Write(StartLocation.Z);
            binaryWriter.Write(EndLocation.X);
            binaryWriter.Write(EndLocation.Y);
            binaryWriter.Write(EndLocation.Z);

            binaryWriter.Write((int)UserSupportType);
            binaryWriter.Write(AllowableDeflectionLimit);

            return true;
        }
        /// <summary>
        /// After the base update, this drops break points whose node is no longer on the member's
        /// elements and zeroes both endpoints if either node is gone from the model. The member is
        /// counted as problematic at most once per call, by comparing the counter with its value
        /// before the call: 3 before, base leaves 3, an endpoint missing makes it 4, and removed
        /// break points then add nothing.
        /// </summary>
        public override void UpdateElementsIDs(IModel model, ref int problematicMembersCount)
        {
            var problematicMembersCountTemp = problematicMembersCount;

            base.UpdateElementsIDs(model, ref problematicMembersCount);
            try
            {
                if (BreakPoints.Count == 0 || ElementsIds.Count == 0)
                {
                    return;
                }

                var nodesIds = model.GetNodesByElementsHashSet(ElementsIds);
                var removeIndexesBreakPoints = new List<int>();
                for (int i = 0; i < BreakPoints.Count; i++)
                {
                    BreakPoint breakPoint = BreakPoints[i];
                    if (!nodesIds.Contains(breakPoint.NodeId))
                    {
                        removeIndexesBreakPoints.Add(i);
                    }
                }
                // Removing from the highest index down keeps lower indices valid; for indices 1
                // and 3, index 3 goes first, then index 1.
                removeIndexesBreakPoints.Sort();
                for (int i = removeIndexesBreakPoints.Count - 1; i >= 0; i--)
                {
                    BreakPoints.RemoveAt(removeIndexesBreakPoints[i]);
                }

                if (model.Nodes.GetById(StartNodeId) == null ||
                    model.Nodes.GetById(EndNodeId) == null)
                {
                    StartNodeId = 0;
                    EndNodeId = 0;
                    if (problematicMembersCount == problematicMembersCountTemp) problematicMembersCount += 1;
                }
                if (removeIndexesBreakPoints.Count > 0)
                {
                    if (problematicMembersCount == problematicMembersCountTemp)
                    {
                        problematicMembersCount += 1;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and shown to the user, not rethrown, so the caller carries on
                // with whatever was updated before the failure.
                Logger.Log(ex);
                Msg.Errors(ex.Message);
            }
        }

        /// <summary>
        /// After the base update, this removes break points at the endpoints or off the elements,
        /// adds an unsplit break point at each interior node that has a joint and no break point
        /// yet, then updates each sub-member. Split flags on surviving break points are kept.
        /// </summary>
        public override void UpdateMesh(IModel model, IJointFinder jointFinder)
        {
            base.UpdateMesh(model, jointFinder);
            try
            {
                var nodesIds = model.GetNodesByElementsHashSet(ElementsIds);
                var removeIndexesBreakPoints = new List<int>();
                for (int i = 0; i < BreakPoints.Count; i++)
                {
                    BreakPoint breakPoint = BreakPoints[i];
                    if (breakPoint.NodeId == StartNodeId
                        || breakPoint.NodeId == EndNodeId
                        || !nodesIds.Contains(breakPoint.NodeId))
                    {
                        removeIndexesBreakPoints.Add(i);
                    }
                }
                removeIndexesBreakPoints.Sort();
                for (int i = removeIndexesBreakPoints.Count - 1; i >= 0; i--)
                {
                    BreakPoints.RemoveAt(removeIndexesBreakPoints[i]);
                }

                foreach (int nodeId in nodesIds)
                {
                    if (nodeId == StartNodeId || nodeId == EndNodeId)
                    {
                        continue;
                    }

                    IComplexJoint joint = jointFinder.GetJointByNodeId(nodeId);
                    if (joint == null)
                    {
                        continue;
                    }

                    if (!IsBreakPointExist(nodeId)) BreakPoints.Add(new BreakPoint(nodeId, false));
                }

                foreach (ISubMember member in SubMembers)
                {
                    member.UpdateMesh(model, jointFinder);
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                Msg.Errors(ex.Message);
            }
        }

        /// <summary>
        /// Sets the flag on the first break point at the node, or adds a new one with that flag if
        /// none exists.
        /// </summary>
        public void UpdateBreakPoint(int nodeId, bool split)
        {
            foreach (BreakPoint breakPoint in BreakPoints)
            {
                if (breakPoint.NodeId == nodeId)
                {
                    breakPoint.Split = split;
                    return;
                }
            }

            BreakPoints.Add(new BreakPoint(nodeId, split));
        }

        /// <summary>
        /// Needs a shared endpoint, which CanBeJoined tests; checks run start-start, start-end,
        /// end-start, end-end, and the shared end is replaced by the second member's far end. For
        /// this 1→5 and second 5→9, node 5 becomes a split break point and this becomes 1→9.
        /// Without a shared endpoint both ends stay and a break point at node 0 is added.
        /// </summary>
        public void Join(IModel model, IBeamMember secondMember)
        {
            ElementsIds.AddRange(secondMember.ElementsIds);
            int splitNodeId = 0;
            if (StartNodeId == secondMember.StartNodeId)
            {
                splitNodeId = StartNodeId;
                StartNodeId = secondMember.EndNodeId;
            }
            else if (StartNodeId == secondMember.EndNodeId)
            {
                splitNodeId = StartNodeId;
                StartNodeId = secondMember.StartNodeId;
            }
            else if (EndNodeId == secondMember.StartNodeId)
            {
                splitNodeId = EndNodeId;
                EndNodeId = secondMember.EndNodeId;
            }
            else if (EndNodeId == secondMember.EndNodeId)
            {
                splitNodeId = EndNodeId;
                EndNodeId = secondMember.StartNodeId;
            }
            BreakPoints.Add(new BreakPoint(splitNodeId, true));
            // Adds the second member's break point objects themselves, not clones.
            BreakPoints.AddRange(secondMember.BreakPoints);

            foreach (ISubMember member in secondMember.SubMembers)
            {
                if (member.Clone() is ISubMember cloneMember)
                {
                    // Clones get fresh ids in this collection and this member as parent.
                    cloneMember.Id = SubMembers.FollowingId;
                    cloneMember.ParentId = Id;
                    SubMembers.Add(cloneMember);
                }
            }
            Modified = true;
            CalculateLength(model);
        }

        /// <summary>
        /// True when any endpoint of this member equals any endpoint of the other.
        /// </summary>
        public bool CanBeJoined(ISubMember member)
        {
            if (StartNodeId != member.StartNodeId
                && StartNodeId != member.EndNodeId
                && EndNodeId != member.StartNodeId
                && EndNodeId != member.EndNodeId) return false;
            return true;
        }
    }
}
