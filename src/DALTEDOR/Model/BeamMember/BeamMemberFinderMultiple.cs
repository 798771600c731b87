/*
 * Groups the model's beam and tube elements into beam members by following chains of connected
 * elements that point the same way. It also keeps three per-direction finders (Y, Z and torsional)
 * that split those parent members into sub-members. Recognition first builds parent members into
 * BeamMembers and finds their break points at joints from the recognition tools, then asks each of
 * the three finders to recognise sub-members over the whole collection. Removal, joining, merging,
 * renaming and element-ID updates are applied to BeamMembers and repeated on each finder's copy
 * with the same member ID, so the collections stay matched by ID. Save writes parent members, then
 * the three finders, then removed members, and LoadData reads them back in that order, gated by
 * the file's update number.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Entity;
using ModelInterface;
using ModelInterface.Beam_Member_Finders;
using ModelInterface.Beam_Member_Finders_Obsolete;
using ModelInterface.Elements;
using ModelInterface.Joint_Finder;
using ModelInterface.Node;
using ModelInterface.Property;
using DALTEDOR.Entities.Items;
using Common;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.Collections.Collections;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Model.BeamMember;
using DALTEDOR.Model.Joints;
using DALTEDOR.Model.Selection;
using SharedResources.Message;
using SharedResources.Properties;


namespace DALTEDOR.Model.BeamMember
{ 
    /// <summary>
    /// Parent-member finder that owns the three direction finders in _finders and the shared member
    /// and removed-member collections they are kept in step with.
    /// </summary>
    public class BeamMemberFinderMultiple : IBeamMemberFinderMultiple, ISave, ISaveBase, IAnsysTreeNodeAttributes, ICloneable, IEntitiesByElementId
    {
        #region Data

        /// <summary>
        /// Used for element and node lookups during chain search, titling and merging; Copy rebinds
        /// it and Dispose nulls it.
        /// </summary>
        private IModel _model;
        /// <summary>
        /// Supplies the joint finder, whose joints drive break points and whose AngleTolerance
        /// decides which neighbouring elements count as continuing a member.
        /// </summary>
        private IRecognitionTools _recognitionTools;

        public IBeamMemberFinderSettings Settings { get; set; }
        
        /// <summary>
        /// Backed by slot 0 of _finders; the private setter lets the constructor and Clone place a
        /// finder in that slot.
        /// </summary>
        public IBeamMemberFinderSingle LengthY
        {
            get => _finders[0];
            private set => _finders[0] = value;
        }
        public IBeamMemberFinderSingle LengthZ
        {
            get => _finders[1];
            private set => _finders[1] = value;
        }
        public IBeamMemberFinderSingle LengthTorsional
        {
            get => _finders[2];
            private set => _finders[2] = value;
        }

        /// <summary>
        /// Fixed slot order Y, Z, Torsional is relied on by GetFinderIndex and by positional
        /// Import, which maps oldFinders[0..2] onto these slots.
        /// </summary>
        private readonly IBeamMemberFinderSingle[] _finders = new IBeamMemberFinderSingle[3];
        public IBeamMemberFinderSingle[] Finders => _finders;

        /// <summary>
        /// Carried over by Clone and Copy.
        /// </summary>
        public double AngleTolerance2D { get; set; }

        /// <summary>
        /// Rule whose Items() gives the candidate element IDs for recognition.
        /// </summary>
        public ISelectionRule Selection { get; set; }

        /// <summary>
        /// Parent members; new ones take their ID from FollowingId.
        /// </summary>
        public ICollectionIdTitleNoEvents<IBeamMember> BeamMembers { get; set; } 

        #endregion

        /// <summary>
        /// Builds the three direction finders with IDs 1, 2 and 3 and selects every element by
        /// default.
        /// </summary>
        public BeamMemberFinderMultiple(IModel model, IRecognitionTools recognitionTools)
        {
            _model = model;
            _recognitionTools = recognitionTools;

            BeamMembers = new CollectionIdTitleNoEvents<IBeamMember>();

            // Y and Z finders get ModifyKfactorForFixedMembers set true, while the torsional
            // finder has it false.
            LengthY = new BeamMemberFinderSingle(model, recognitionTools, this, 1) { Title = "Length Y" };
            LengthY.SetBreakOptions(BeamMemberLengthType.Y, null);
            LengthY.Type = BeamMemberLengthType.Y;
            LengthY.ModifyKfactorForFixedMembers = true;
            LengthZ = new BeamMemberFinderSingle(model, recognitionTools, this, 2) { Title = "Length Z" };
            LengthZ.SetBreakOptions(BeamMemberLengthType.Z, null);
            LengthZ.Type = BeamMemberLengthType.Z;
            LengthZ.ModifyKfactorForFixedMembers = true;
            LengthTorsional = new BeamMemberFinderSingle(model, recognitionTools, this, 3) { Title = "Length Torsional" };
            LengthTorsional.SetBreakOptions(BeamMemberLengthType.Torsional, null);
            LengthTorsional.Type = BeamMemberLengthType.Torsional;
            LengthTorsional.ModifyKfactorForFixedMembers = false;

            // Default settings; Clone copies the source's values onto this instance through Edit.
            Settings = new BeamMemberFinderSettings();

            Selection = new SelectionRule(model, _recognitionTools, MeshType.Element);
            // With AddAll, a fresh finder recognises over the whole mesh until the selection is
            // narrowed.
            Selection.AddAll();
        }

        #region Methods

        /// <summary>
        /// Returns the number of new parent members added in this run, not the total held in
        /// BeamMembers.
        /// </summary>
        public int FindBeamMembers()
        {
            // Elements already in an existing member are dropped, so a repeat run only builds
            // members from elements that are still free.
            var selectedElementIDs = GetSelectedElementIdsForRecognition();
            var lineElementIds = GetOnlyLineElements(selectedElementIDs);

            // Stops here when no beam or tube element is left, which also keeps the Max() call
            // below off an empty list.
            if (lineElementIds.Count == 0)
                return 0;

            // Pool of elements that the chain search may walk through, sized to the model's
            // highest element ID.
            var elements = new EntitySet(_model.Elements.MaximumId, lineElementIds.ToArray());
            var used = new EntitySet(lineElementIds.Max());
            var elementsFromExistingMembers = GetElementsFromExistingMembers();
            used.Remove(elementsFromExistingMembers.ToArray());

            var count = 0;
            // Each unclaimed element seeds a chain. For example, if elements 4, 5 and 6 are
            // collinear and connected, seed 4 yields a member of [4, 5, 6], and 5 and 6 are then
            // skipped as used.
            foreach (var elemId in lineElementIds)
            {
                // Under a demo licence the loop stops once five members exist, even if elements
                // remain.
                if (!BeamMemberCanBeAdded())
                {
                    break;
                }

                if (used.Contains(elemId))
                    continue;

                var member = (BeamMember)FindParentMemberByElement(elemId, elements);

                // Titles are set only in this path; GetCustomBeamMembers leaves the title given by
                // the constructor.
                SetTitleForMember(member);
                BeamMembers.Add(member);
                count++;

                // Break points are worked out per member before the three finders run, and the
                // member's elements are then marked used.
                member.FindAllBreakPoints(_model, _recognitionTools.JointFinder.Joints);

                used.Add(member.ElementsIds.ToArray());
            }

            // Each finder is run over the whole BeamMembers collection, including members from
            // earlier runs.
            LengthY.RecognizeSubMembers(BeamMembers, _recognitionTools.JointFinder.Joints);
            LengthZ.RecognizeSubMembers(BeamMembers, _recognitionTools.JointFinder.Joints);
            LengthTorsional.RecognizeSubMembers(BeamMembers, _recognitionTools.JointFinder.Joints);

            return count;
        }

        /// <summary>
        /// Builds parent members the same way as FindBeamMembers, but treats the caller's nodes as
        /// the joints and splits with custom break options. The split result comes from a temporary
        /// finder (ID 0) that is not stored in _finders, while the new parent members do stay in
        /// BeamMembers.
        /// </summary>
        public List<IBeamMember> GetCustomBeamMembers(IList<int> jointNodes, BeamMemberBreakOptions breakOptions)
        {
            var selectedElementIDs = GetSelectedElementIdsForRecognition();
            var lineElementIds = GetOnlyLineElements(selectedElementIDs);

            if (lineElementIds.Count == 0)
                return new List<IBeamMember>();

            var elements = new EntitySet(lineElementIds.ToArray());
            var used = new EntitySet(lineElementIds.Max());
            var elementsFromExistingMembers = GetElementsFromExistingMembers();
            used.Remove(elementsFromExistingMembers.ToArray());

            // Each joint node becomes a ComplexJoint keyed by NodeId; a node listed twice makes
            // ToDictionary throw an ArgumentException.
            var jointsDictionary = jointNodes.Select<int, IComplexJoint>(node => new ComplexJoint(node)).ToList().ToDictionary(complex => complex.NodeId);
            foreach (var elemId in lineElementIds)
            {
                if (!BeamMemberCanBeAdded())
                {
                    break;
                }

                if (used.Contains(elemId))
                    continue;

                var member = (BeamMember)FindParentMemberByElement(elemId, elements);
                BeamMembers.Add(member);

                member.FindAllBreakPoints(_model, jointsDictionary);

                used.Add(member.ElementsIds.ToArray());
            }

            // Temporary finder with ID 0, so GetFinderIndex never finds it.
            var beamMemberFinderSingle = new BeamMemberFinderSingle(_model, _recognitionTools, this, 0);
            beamMemberFinderSingle.SetBreakOptions(BeamMemberLengthType.Custom, breakOptions);
            beamMemberFinderSingle.RecognizeSubMembers(BeamMembers, jointsDictionary);

            return beamMemberFinderSingle.BeamMembers.ToList();
        }

        /// <summary>
        /// Flat list of every element in every parent member, with repeats kept;
        /// IsDuplicateElements and GetDuplicateGroups depend on those repeats.
        /// </summary>
        private List<int> GetElementsFromExistingMembers()
        {
            var elementsFromExistingMembers = new List<int>();
            foreach (var member in BeamMembers)
            {
                elementsFromExistingMembers.AddRange(member.ElementsIds);
            }

            return elementsFromExistingMembers;
        }

        /// <summary>
        /// Takes the Selection items minus every element already owned by a parent member.
        /// </summary>
        private int[] GetSelectedElementIdsForRecognition()
        {
            var selectedElementIDs = Selection.Items();
            var elementsFromExistingMembers = new List<int>();
            foreach (var member in BeamMembers)
            {
                elementsFromExistingMembers.AddRange(member.ElementsIds);
            }
            selectedElementIDs = selectedElementIDs.Except(elementsFromExistingMembers).ToArray();

            return selectedElementIDs;
        }

        /// <summary>
        /// Skips IDs the model no longer has (GetById returns null) and keeps only elements whose
        /// property type is Beam or Tube.
        /// </summary>
        private List<int> GetOnlyLineElements(int[] selectedElementIDs)
        {
            var lineElements = new List<int>();

            foreach (var id in selectedElementIDs)
            {
                var element = _model.Elements.GetById(id);
                if (element == null)
                {
                    continue;
                }

                if (IsLineElem(element.Property.Type))
                    lineElements.Add(element.Id);
            }

            return lineElements;
        }

        /// <summary>
        /// Under a demo licence, at five or more parent members it shows the licence-limit error
        /// and refuses further additions.
        /// </summary>
        private bool BeamMemberCanBeAdded()
        {
            if (ApplicationSession.GetInstance().IsDemoLicence)
            {
                if (BeamMembers.Count >= 5)
                {
                    Msg.Errors(string.Format(Resources.DALTEDOR_NotLicensedCountLimited, Resources.BeamMembers), true);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// With both options off, a BeamMemberTitle of "BM" and Id 7 give "BM7". With coordinates
        /// only, the result is "BM7 (coords)"; with both, "BM7 (coords - props)". A single property
        /// shows its IdTitle, and several show as "p3, p8".
        /// </summary>
        private void SetTitleForMember(IBeamMember bm)
        {
            if (!Settings.IncludePropertiesInTitle && !Settings.IncludeCoordinatesInTitle)
                bm.Title = $"{Settings.BeamMemberTitle}{bm.Id}";
            else
            {
                var start = _model.Nodes.GetById(bm.StartNodeId);
                var end = _model.Nodes.GetById(bm.EndNodeId);
                // Midpoint of the member's end nodes, built as a temporary node only to produce
                // the coordinate text.
                var center = new Node(1, (end.X + start.X) / 2, (end.Y + start.Y) / 2, (end.Z + start.Z) / 2, 0);

                var properties = _model.GetPropertiesByElements(bm.ElementsIds);
                var propertiesString = Settings.IncludePropertiesInTitle ? properties.Count == 1 ? properties[0].IdTitle : properties.Select(p => $"p{p.Id}").Aggregate((a, b) => a + ", " + b) : "";
                var coor = Settings.IncludeCoordinatesInTitle ? center.GetCoordinateDescription() ?? "" : "";
                var comma = Settings.IncludeCoordinatesInTitle & Settings.IncludePropertiesInTitle ? " - " : "";
                bm.Title = $"{Settings.BeamMemberTitle}{bm.Id} ({coor}{comma}{propertiesString})";
            }
        }

        /// <summary>
        /// Walks outward from the seed element, first past its node 0 and then past its node 1,
        /// adding each continuing element until no continuation exists or an element repeats. The
        /// last node reached on each side becomes the member's start or end node. The result is
        /// built as a BeamMember, and callers cast it back to that type.
        /// </summary>
        private SubMember FindParentMemberByElement(int elemId, EntitySet elements)
        {
            var elements1 = new List<int> { elemId };


            //Find beam memeber by btm node
            var startElement = _model.Elements.GetById(elemId);
            // Start node of the backward walk; after the loop it holds the member's start node.
            var startNode = startElement.Nodes[0];
            while (true)
            {
                var inElem = GetLineElemByFirstNodeAndDirection(_model, startElement, startNode.Id, elements);

                if (inElem == 0)
                    break;

                startElement = _model.Elements.GetById(inElem);
                // Moves to the far node of the element just entered, so the next search looks
                // beyond it.
                startNode = startNode.Id == startElement.Nodes[0].Id ? startElement.Nodes[1] : startElement.Nodes[0];

                // A chain that closes on itself (a loop of aligned elements) would otherwise go
                // round forever; the check comes after the node advance, so the end node still
                // moves onto the repeated element.
                if (elements1.Contains(inElem))
                    break;

                elements1.Add(inElem);
            }

            //Find beam memeber by top node
            var endElem = _model.Elements.GetById(elemId);
            // Forward walk from the seed's node 1; after the loop, startNode2 holds the member's
            // end node.
            var startNode2 = endElem.Nodes[1];
            while (true)
            {
                var inElem = GetLineElemByFirstNodeAndDirection(_model, endElem, startNode2.Id, elements);

                if (inElem == 0)
                    break;

                endElem = _model.Elements.GetById(inElem);
                startNode2 = startNode2.Id == endElem.Nodes[0].Id ? endElem.Nodes[1] : endElem.Nodes[0];

                if (elements1.Contains(inElem))
                    break;

                elements1.Add(inElem);
            }

            // New member's ID is FollowingId, and its end locations are copied from the final
            // nodes of the two walks.
            var member = new BeamMember(BeamMembers.FollowingId, Settings.BeamMemberTitle, elements1, startNode.Id, startNode2.Id, new Location(startNode.Xyz), new Location(startNode2.Xyz));
            // Effective length factor is computed from the joints found at the two end nodes.
            member.CalculateEffectiveLengthFactor(_recognitionTools.JointFinder, member.StartNodeId, member.EndNodeId);

            return member;
        }

        /// <summary>
        /// Returns the first element at nodeId that is not elem, is a beam or tube, is in the
        /// candidate pool, points the same way within the joint finder's AngleTolerance, and does
        /// not share both nodes with elem. When several qualify, the order of ElementsInNode
        /// decides. A result of 0 means none was found, so callers treat 0 as the end of a chain.
        /// </summary>
        private int GetLineElemByFirstNodeAndDirection(IModel model, IElement elem, int nodeId, EntitySet elements)
        {
            var dirElem1 = CalculateDirection(elem);

            var nodeInElems = model.ElementsInNode[nodeId];
            var lineElems = new List<IElement>();
            foreach (var id in nodeInElems)
            {
                if (id == elem.Id)
                    continue;

                var lineElem = model.Elements.GetById(id);
                if (IsLineElem(lineElem.Property.Type))
                {
                    lineElems.Add(lineElem);
                }
            }

            foreach (var lineElem in lineElems)
            {
                if (!elements.Contains(lineElem.Id))
                    continue;

                var dirElem2 = CalculateDirection(lineElem);
                var angle = Vector.IsSameDirections(dirElem2, dirElem1, _recognitionTools.JointFinder.AngleTolerance);
                if (!angle)
                {
                    continue;
                }

                // An element on the same two nodes is a coincident copy rather than a
                // continuation, so it is skipped.
                if (lineElem.Nodes[0].Id == elem.Nodes[0].Id && lineElem.Nodes[1].Id == elem.Nodes[1].Id ||
                    lineElem.Nodes[1].Id == elem.Nodes[0].Id && lineElem.Nodes[0].Id == elem.Nodes[1].Id)
                    continue;

                return lineElem.Id;
            }
            return 0;
        }

        /// <summary>
        /// Clones of the removed members are kept in RemovedBeamMembers before removal, and the
        /// same IDs are removed from every finder, even IDs missing from BeamMembers.
        /// </summary>
        public void RemoveMembers(IEnumerable<int> beamMembersIds)
        {
            var ids = beamMembersIds.ToList();
            var members = ids.Select(id => BeamMembers.GetById(id)).Where(m => m != null).ToArray();
            foreach (var member in members)
            {
                RemovedBeamMembers.Add((IBeamMember)member.Clone());
            }
            BeamMembers.RemoveRange(ids);
            foreach (var finder in Finders)
            {
                finder.RemoveMembers(ids);
            }
        }

        /// <summary>
        /// Reads a count and that many members, then the three finders, then removed members,
        /// matching the order Save writes. Files with an update number below 39 hold no finder
        /// data, so only the finder titles are reset. For example, with update number 50 the
        /// finders are read but the removed-member block is not.
        /// </summary>
        public bool LoadData(BinaryReader binaryReader)
        {
            var beamMembersCount = binaryReader.ReadInt32();
            var beamMembers = new BeamMember[beamMembersCount];
            for (var i = 0; i < beamMembersCount; i++)
            {
                var beamMember = new BeamMember(0, new Location(), new Location());
                // Every member is read even when it will be dropped, so the reader stays lined up
                // for the data after it.
                beamMember.LoadData(binaryReader);

                if (ApplicationSession.GetInstance().IsDemoLicence)
                {
                    // Demo limit: once existing members plus those kept so far reach five, later
                    // members are read but discarded.
                    if (BeamMembers.Count + beamMembers.Count(member => member != null) >= 5)
                    {
                        continue;
                    }
                }

                // Only top-level members (ParentId 0) are kept.
                if (beamMember.ParentId == 0)
                    beamMembers[i] = beamMember;
            }
            BeamMembers.AddRange(beamMembers.Where(member => member != null).ToArray());

            if (ApplicationSession.GetInstance().UpdateNumberInFile >= 39)
            {
                LengthY.LoadData(binaryReader);
                LengthZ.LoadData(binaryReader);
                LengthTorsional.LoadData(binaryReader);

                if (ApplicationSession.GetInstance().UpdateNumberInFile >= 93)
                {
                    var removedCount = binaryReader.ReadInt32();
                    for (var i = 0; i < removedCount; i++)
                    {
                        var removedMember = new BeamMember(0, new Location(), new Location());
                        removedMember.LoadData(binaryReader);
                        RemovedBeamMembers.Add(removedMember);
                    }
                }
            }
            else
            {
                LengthY.Title = "Length Y";
                LengthZ.Title = "Length Z";
                LengthTorsional.Title = "Length Torsional";
            }

            return true;
        }

        /// <summary>
        /// Writes only parent members (ParentId 0), then each finder, then the removed members, so
        /// output always carries the block that LoadData reads for update numbers 93 and above.
        /// </summary>
        public bool Save(BinaryWriter binaryWriter)
        {
            var count = BeamMembers.Count(member => member.ParentId == 0);
            binaryWriter.Write(count);
            foreach (var member in BeamMembers)
            {
                if (member.ParentId == 0)
                    member.Save(binaryWriter);
            }

            LengthY.Save(binaryWriter);
            LengthZ.Save(binaryWriter);
            LengthTorsional.Save(binaryWriter);

            binaryWriter.Write(RemovedBeamMembers.Count);
            foreach (var member in RemovedBeamMembers)
            {
                member.Save(binaryWriter);
            }

            return true;
        }

        /// <summary>
        /// The non-generic ICloneable entry point forwards to the typed Clone.
        /// </summary>
        object ICloneable.Clone() => Clone();

        /// <summary>
        /// Sets UserTitle to "title id" on the member and "title parentId.id" on its sub-members;
        /// for example, "Column" on member 4 with sub-member 2 gives "Column 4" and "Column 4.2".
        /// The same change is repeated on each finder's copy with that ID.
        /// </summary>
        public void RenameMember(int memberid, string title)
        {
            var beamMember = BeamMembers.GetById(memberid);
            if (beamMember != null)
            {
                beamMember.UserTitle = $"{title} {beamMember.Id}";
                foreach (var subMember in beamMember.SubMembers)
                {
                    subMember.UserTitle = $"{title} {subMember.ParentId}.{subMember.Id}";
                }
            }
            foreach (var finder in Finders)
            {
                beamMember = finder.BeamMembers.GetById(memberid);
                if (beamMember != null)
                {
                    beamMember.UserTitle = $"{title} {beamMember.Id}";
                    foreach (var subMember in beamMember.SubMembers)
                    {
                        subMember.UserTitle = $"{title} {subMember.ParentId}.{subMember.Id}";
                    }
                }
            }
        }

        public void UpdateLocations()
        {
            foreach (var finder in Finders)
            {
                finder.UpdateLocations();
            }
        }

        public event BeamMemberUpdatedEventHandler BeamMemberUpdated;

        /// <summary>
        /// Finder results are cleared before subscribers are told, so handlers see no results left
        /// over from before the change.
        /// </summary>
        public void OnBeamMemberUpdated()
        {
            ClearResults();
            BeamMemberUpdated?.Invoke();
        }

        public event EventHandler DeflectionDataUpdated;

        public void OnDeflectionDataUpdated()
        {
            DeflectionDataUpdated?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// A member without sub-members is returned whole if any of its elements match; otherwise
        /// only its matching sub-members are returned. For example, element 12 that lies only in
        /// sub-member 2 of member 4 returns that sub-member and not member 4.
        /// </summary>
        public List<ISubMember> GetMembersByElementsIdsAnyInMember(int[] elementIds)
        {
            var elementsHash = new HashSet<int>(elementIds);
            var finalMembers = new List<ISubMember>();

            foreach (IBeamMember member in BeamMembers)
            {
                if (member.SubMembers.Count == 0)
                {
                    if (member.ElementsIds.Any(id => elementsHash.Contains(id)))
                        finalMembers.Add(member);
                }
                else
                {
                    finalMembers.AddRange(member.SubMembers.Where(subMember =>
                        subMember.ElementsIds.Any(id => elementsHash.Contains(id))));
                }
            }

            return finalMembers;
        }

        /// <summary>
        /// Returns false with nothing changed when CanBeJoined rejects the pair. Otherwise the
        /// stored instances from BeamMembers are joined, and each finder joins its own copies.
        /// </summary>
        public bool JoinMembers(IBeamMember member1, IBeamMember member2)
        {
            if (!member1.CanBeJoined(member2))
                return false;

            var mem1 = BeamMembers.GetById(member1.Id);
            var mem2 = BeamMembers.GetById(member2.Id);

            mem1.Join(_model, mem2);

            LengthY.JoinMemers(member1, member2);
            LengthZ.JoinMemers(member1, member2);
            LengthTorsional.JoinMemers(member1, member2);

            return true;
        }

        /// <summary>
        /// Copies only the three finders' data from the source; members and settings are left
        /// alone.
        /// </summary>
        public void Edit(IBeamMemberFinderMultiple source)
        {
            LengthY.Edit(source.LengthY);
            LengthZ.Edit(source.LengthZ);
            LengthTorsional.Edit(source.LengthTorsional);
        }

        /// <summary>
        /// Deep-copies members, the selection and removed members. The cloned finders are pointed
        /// at the new instance with SetParentMemberFinder, so they do not refer back to the source.
        /// Event handlers are shared, so the source's subscribers also receive events raised by the
        /// copy.
        /// </summary>
        public IBeamMemberFinderMultiple Clone()
        {
            var finder = new BeamMemberFinderMultiple(_model, _recognitionTools)
            {
                AngleTolerance2D = AngleTolerance2D,
                Selection = (SelectionRule)Selection.Clone()
            };

            // The clones are added to the empty collection created by the constructor, so IDs are
            // kept as they are.
            var members = BeamMembers.Select(member => (BeamMember)member.Clone()).ToArray();
            finder.BeamMembers.AddRange(members);

            finder.LengthY = (BeamMemberFinderSingle)LengthY.Clone();
            finder.LengthY.SetParentMemberFinder(finder);
            finder.LengthZ = (BeamMemberFinderSingle)LengthZ.Clone();
            finder.LengthZ.SetParentMemberFinder(finder);
            finder.LengthTorsional = (BeamMemberFinderSingle)LengthTorsional.Clone();
            finder.LengthTorsional.SetParentMemberFinder(finder);

            if (BeamMemberUpdated != null)
                finder.BeamMemberUpdated = BeamMemberUpdated;
            if (DeflectionDataUpdated != null)
                finder.DeflectionDataUpdated = DeflectionDataUpdated;

            if (Settings != null)
            {
                // Settings are copied field by field onto the defaults the constructor made,
                // rather than sharing the source's object.
                finder.Settings.Edit(Settings);
            }

            var removedBeamMembers = RemovedBeamMembers.Select(member => (BeamMember)member.Clone()).ToArray();
            foreach (var removedMember in removedBeamMembers)
            {
                finder.RemovedBeamMembers.Add(removedMember);
            }

            return finder;
        }

        /// <summary>
        /// Overwrites this instance in place and rebinds it to the given model and tools. Finders
        /// are updated through Edit rather than replaced, so their parent link stays on this
        /// object. Results are cleared at the end.
        /// </summary>
        public void Copy(IBeamMemberFinderMultiple beamMemberFinder, IModel model, IRecognitionTools recognitionTools)
        {
            var f = beamMemberFinder;
            _model = model;
            _recognitionTools = recognitionTools;
            AngleTolerance2D = f.AngleTolerance2D;
            Selection = f.Selection.Clone();

            BeamMembers.Clear();
            foreach (var member in f.BeamMembers)
            {
                BeamMembers.Add((IBeamMember)member.Clone());
            }

            LengthY.Edit(beamMemberFinder.LengthY);
            LengthZ.Edit(beamMemberFinder.LengthZ);
            LengthTorsional.Edit(beamMemberFinder.LengthTorsional);

            Settings.Edit(beamMemberFinder.Settings);

            RemovedBeamMembers.Clear();
            foreach (var removedMember in f.RemovedBeamMembers)
            {
                RemovedBeamMembers.Add((IBeamMember)removedMember.Clone());
            }

            ClearResults();
        }

        /// <summary>
        /// Shape elements use their offset local X axis; other elements use the vector from node 1
        /// to node 0.
        /// </summary>
        private static double[] CalculateDirection(IElement elem)
        {
            if (elem is IShapeElement shapeElem)
            {
                return new Vector(shapeElem.GetXAxisWithOffset(), true).Xyz;
            }

            var start = elem.Nodes[0].Xyz;
            var end = elem.Nodes[1].Xyz;
            return new Vector(start[0] - end[0], start[1] - end[1], start[2] - end[2], true).Xyz;
        }
        /// <summary>
        /// Only Tube and Beam property types take part in member recognition.
        /// </summary>
        private static bool IsLineElem(FemPropertyType propertyType)
        {
            return propertyType == FemPropertyType.Tube ||
                   propertyType == FemPropertyType.Beam;
        }

        /// <summary>
        /// Updates element IDs in the finders first, then in parent members and their sub-members,
        /// counting members that lost elements missing from the model. msg is set only when that
        /// count is above zero, and the duplicate warning is appended to it and also shown.
        /// </summary>
        public void UpdateElementsIds(IModel model, ref string msg)
        {
            foreach (var finder in Finders)
            {
                finder.UpdateElementsIds(model);
            }

            var countWithNotExistingElemets = 0;

            foreach (var member in BeamMembers)
            {
                member.UpdateElementsIDs(model, ref countWithNotExistingElemets);

                foreach (var subMember in member.SubMembers)
                {
                    subMember.UpdateElementsIDs(model, ref countWithNotExistingElemets);
                }
            }

            var countRemoved = 0;
            var count = BeamMembers.Count;
            var removedIds = new List<int>();
            // Iterates backwards and collects IDs, then removes sub-members with no elements and
            // members with no elements in batches, so nothing is removed while the loop is still
            // indexing.
            for (var i = count - 1; i >= 0; i--)
            {
                var subMembersCount = BeamMembers[i].SubMembers.Count;
                var removedSubIds = new List<int>();
                for (var j = subMembersCount - 1; j >= 0; j--)
                {
                    if (BeamMembers[i].SubMembers[j].ElementsIds.Count == 0)
                    {
                        removedSubIds.Add(BeamMembers[i].SubMembers[j].Id);
                    }
                }
                BeamMembers[i].SubMembers.RemoveRange(removedSubIds.Distinct().ToList());

                if (BeamMembers[i].ElementsIds.Count==0)
                {
                    removedIds.Add(BeamMembers[i].Id);
                }
            }
            countRemoved += removedIds.Count;
            BeamMembers.RemoveRange(removedIds.Distinct().ToList());

            // With a count of 3 and 1 removed, this gives "Not existing elements were removed in 3
            // beam member(s). 1 beam member(s) were removed".
            if (countWithNotExistingElemets > 0)
                msg = $"Not existing elements were removed in {countWithNotExistingElemets} beam member(s). " +
                      $"{(countRemoved > 0 ? $"{countRemoved} beam member(s) were removed" : "")}";

            if (IsDuplicateElements())
            {
                var warning = "Duplicated elements that exist in more than one beam member have been found. " +
                              "It is recommended to remove all beam members and run recognition on Beam Member Finder Tool to avoid inappropriate results.";

                msg = $"{msg}\n{warning}";
                Msg.Errors(warning, false);
            }
        }

        /// <summary>
        /// True when some element appears in more than one parent member (the distinct count is
        /// lower than the total); false when no member has elements.
        /// </summary>
        public bool IsDuplicateElements()
        {
            var elementsFromExistingMembers = GetElementsFromExistingMembers();
            int check1 = elementsFromExistingMembers.Count;
            elementsFromExistingMembers = elementsFromExistingMembers.Distinct().ToList();
            int check2 = elementsFromExistingMembers.Count;
            return check2 != check1 && check1 != 0;
        }

        /// <summary>
        /// Groups parent members that share elements with an earlier member. Each unvisited member
        /// collects every later unvisited member that overlaps its own elements. Overlap is checked
        /// against the first member only: for A{1,2}, B{2,3} and C{3,4}, the result is [A,B], and C
        /// stays ungrouped until groups are built again after merging.
        /// </summary>
        public List<List<IBeamMember>> GetDuplicateGroups()
        {
            var elementsFromExistingMembers = GetElementsFromExistingMembers();
            int check1 = elementsFromExistingMembers.Count;
            elementsFromExistingMembers = elementsFromExistingMembers.Distinct().ToList();
            int check2 = elementsFromExistingMembers.Count;
            // Returns no groups when no element repeats.
            if (check2 == check1 && check1 != 0)
                return new List<List<IBeamMember>>();

            var duplicateGroups = new List<List<IBeamMember>>();

            try
            {
                var visitedMembers = new HashSet<int>();
                for (int i = 0; i < BeamMembers.Count - 1; i++)
                {
                    if (visitedMembers.Contains(BeamMembers[i].Id))
                        continue;

                    var elemSet = new HashSet<int>(BeamMembers[i].ElementsIds);
                    var duplicateMemebrs = new List<IBeamMember>();
                    for (int j = i + 1; j < BeamMembers.Count; j++)
                    {
                        if (visitedMembers.Contains(BeamMembers[j].Id))
                            continue;

                        if (BeamMembers[j].ElementsIds.Any(elemSet.Contains))
                        {
                            duplicateMemebrs.Add(BeamMembers[j]);
                            visitedMembers.Add(BeamMembers[j].Id);
                        }
                    }

                    if (duplicateMemebrs.Count > 0)
                    {
                        duplicateMemebrs.Insert(0, BeamMembers[i]);
                        visitedMembers.Add(BeamMembers[i].Id);
                        duplicateGroups.Add(duplicateMemebrs);
                    }
                }

                return duplicateGroups;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                Msg.Errors(ex.Message, false);
                return new List<List<IBeamMember>>();
            }
        }

        /// <summary>
        /// Repeats passes: in each group, it finds the first member with mergeable partners, merges
        /// them, drops the absorbed IDs from the group, and then moves to the next group. After a
        /// pass, the absorbed IDs are removed from BeamMembers and all three finders, and groups
        /// are rebuilt. The loop ends when a pass merges nothing or the callback is aborting.
        /// </summary>
        public void MergeDuplicates(IProgressCallback callBack, bool isAllDuplicates)
        {
            try
            {
                var duplicateGroups = GetDuplicateGroups();

                var beamMembersToRemove = new HashSet<int>();

                while (true)
                {
                    foreach (var group in duplicateGroups)
                    {
                        for (int i = 0; i < group.Count; i++)
                        {
                            // Abort only exits this loop, and every later group's loop exits at
                            // once too; the removals after the outer loop still apply what this
                            // pass collected.
                            if (callBack.IsAborting)
                            {
                                break;
                            }
                            var membersToMerge = new List<IBeamMember>();

                            if (!isAllDuplicates)
                            {
                                var beamMemberLengthY1 = LengthY.BeamMembers.GetById(group[i].Id);
                                var beamMemberLengthZ1 = LengthZ.BeamMembers.GetById(group[i].Id);
                                var beamMemberLengthTorsional1 = LengthTorsional.BeamMembers.GetById(group[i].Id);
                                for (int j = i + 1; j < group.Count; j++)
                                {
                                    // In selective mode a partner must equal the member and also
                                    // equal it in each of the three finders' copies.
                                    if (group[i].IsEqual(_model, group[j]))
                                    {
                                        var beamMemberLengthY2 = LengthY.BeamMembers.GetById(group[j].Id);
                                        var beamMemberLengthZ2 = LengthZ.BeamMembers.GetById(group[j].Id);
                                        var beamMemberLengthTorsional2 = LengthTorsional.BeamMembers.GetById(group[j].Id);
                                        if (beamMemberLengthY1.IsEqual(_model, beamMemberLengthY2) && beamMemberLengthZ1.IsEqual(_model, beamMemberLengthZ2) &&
                                            beamMemberLengthTorsional1.IsEqual(_model, beamMemberLengthTorsional2))
                                        {
                                            membersToMerge.Add(group[j]);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // In all-duplicates mode the whole group is merged, including
                                // group[i] itself, so nothing is inserted later.
                                membersToMerge.AddRange(group);
                            }

                            if (membersToMerge.Count > 0)
                            {
                                if (!isAllDuplicates)
                                    membersToMerge.Insert(0, group[i]);

                                MergeDuplicateMemebrs(membersToMerge, beamMembersToRemove);
                                // Only one merge per group per pass; the group is rebuilt on the
                                // next pass.
                                break;
                            }
                        }

                        group.RemoveAll(memebr => beamMembersToRemove.Contains(memebr.Id));
                    }
                    if (beamMembersToRemove.Count == 0 || callBack.IsAborting)
                    {
                        break;
                    }
                    BeamMembers.RemoveRange(beamMembersToRemove.ToList());
                    LengthY.BeamMembers.RemoveRange(beamMembersToRemove.ToList());
                    LengthZ.BeamMembers.RemoveRange(beamMembersToRemove.ToList());
                    LengthTorsional.BeamMembers.RemoveRange(beamMembersToRemove.ToList());
                    beamMembersToRemove.Clear();
                    duplicateGroups = GetDuplicateGroups();
                }
                BeamMembers.RemoveRange(beamMembersToRemove.ToList());
                LengthY.BeamMembers.RemoveRange(beamMembersToRemove.ToList());
                LengthZ.BeamMembers.RemoveRange(beamMembersToRemove.ToList());
                LengthTorsional.BeamMembers.RemoveRange(beamMembersToRemove.ToList());
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                Msg.Errors(ex.Message, false);
            }
        }

        /// <summary>
        /// Sorted by ID, the lowest-ID member is the default survivor. Scanning from the highest
        /// ID, the first qualifying member becomes the survivor instead. A member without
        /// sub-members qualifies when Modified is set and the lowest-ID member has non-zero start
        /// and end nodes. A member with sub-members qualifies when one of its modified sub-members
        /// has both end nodes non-zero. For example, with IDs 3, 7 and 9 where only 7 qualifies, 7
        /// survives and 3 and 9 are marked for removal.
        /// </summary>
        public void MergeDuplicateMemebrs(List<IBeamMember> beamMembers, HashSet<int> beamMembersToRemove)
        {
            beamMembers = beamMembers.OrderBy(memebr => memebr.Id).ToList();

            var mainMember = beamMembers[0];
            var idToMain = -1;
            for (int i = beamMembers.Count - 1; i >= 0; i--)
            {
                if (beamMembers[i].SubMembers.Count == 0)
                {
                    if (beamMembers[i].Modified && mainMember.StartNodeId != 0 && mainMember.EndNodeId != 0)
                    {
                        idToMain = i;
                        break;
                    }
                }
                else
                {
                    if (beamMembers[i].SubMembers.Any(memebr => memebr.Modified && memebr.StartNodeId != 0 && memebr.EndNodeId != 0))
                    {
                        idToMain = i;
                        break;
                    }
                }
            }

            if (idToMain != -1)
                mainMember = beamMembers[idToMain];

            var memebrsIdsToMerge = beamMembers.Select(member => member.Id).Distinct().ToList();
            // The same merge is applied to the parent members and to each finder's copies with the
            // same IDs.
            MergeLocalMembers(mainMember, beamMembers);

            var beamMemberLengthY1 = LengthY.BeamMembers.GetById(mainMember.Id);
            var beamMemberLengthY2 = LengthY.BeamMembers.GetEntities(memebrsIdsToMerge);
            MergeLocalMembers(beamMemberLengthY1, beamMemberLengthY2);

            var beamMemberLengthZ1 = LengthZ.BeamMembers.GetById(mainMember.Id);
            var beamMemberLengthZ2 = LengthZ.BeamMembers.GetEntities(memebrsIdsToMerge);
            MergeLocalMembers(beamMemberLengthZ1, beamMemberLengthZ2);

            var beamMemberLengthTorsional1 = LengthTorsional.BeamMembers.GetById(mainMember.Id);
            var beamMemberLengthTorsional2 = LengthTorsional.BeamMembers.GetEntities(memebrsIdsToMerge);
            MergeLocalMembers(beamMemberLengthTorsional1, beamMemberLengthTorsional2);

            // Every member except the survivor is queued; the actual removal happens in
            // MergeDuplicates.
            var removedsIds = beamMembers.Where(member => !(member.Id == mainMember.Id)).Select(member => member.Id).ToList();
            foreach (var id in removedsIds)
            {
                beamMembersToRemove.Add(id);
            }
        }

        /// <summary>
        /// Replaces the main member's elements with the distinct union of all given members'
        /// elements, and its break points with clones of the union, then rebuilds its mesh. The
        /// main member is in the list, so its own elements and break points are kept.
        /// </summary>
        private void MergeLocalMembers(IBeamMember mainMember, List<IBeamMember> beamMembers)
        {
            var elementsIds = beamMembers.SelectMany(gr => gr.ElementsIds).Distinct().ToList();
            var breakPoints = beamMembers.SelectMany(gr => gr.BreakPoints).
                Select(point => point.Clone() as BreakPoint).Distinct().ToList();

            mainMember.ElementsIds.Clear();
            mainMember.ElementsIds.AddRange(elementsIds);
            mainMember.BreakPoints.Clear();
            foreach (var point in breakPoints)
            {
                mainMember.BreakPoints.Add(point.Clone() as BreakPoint);
            }
            mainMember.UpdateMesh(_model, _recognitionTools.JointFinder);
        }

        /// <summary>
        /// Removes parent members whose copies in all three finders are unmodified, matched by
        /// position, which relies on the finder collections holding members in the same order as
        /// BeamMembers.
        /// </summary>
        public void RemoveAllNotModifiedMembers()
        {
            var ids = new List<int>();
            for (int i = BeamMembers.Count - 1; i >= 0; i--)
            {
                if (LengthY.BeamMembers[i].Modified == false &
                    LengthZ.BeamMembers[i].Modified == false &
                    LengthTorsional.BeamMembers[i].Modified == false)
                {
                    ids.Add(BeamMembers[i].Id);
                }
            }

            RemoveMembers(ids);
        }

        /// <summary>
        /// Returns the slot of the finder with the given ID, or -1; with the constructor's IDs, 2
        /// gives slot 1.
        /// </summary>
        public int GetFinderIndex(int id)
        {
            var index = -1;
            for (int i = 0; i < Finders.Length; i++)
            {
                if (Finders[i].Id == id)
                {
                    index = i;
                    break;
                }
            }

            return index;
        }

        #endregion

        #region Dispose (protected)

        /// <summary>
        /// Drops the model, tools and member collection, clearing the collection first.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            _model = null;
            _recognitionTools = null;
            BeamMembers?.Clear();
            BeamMembers = null;
        }

        #endregion

        /// <summary>
        /// Clones of removed members; they are saved, cloned and restored with this finder.
        /// </summary>
        public HashSet<IBeamMember> RemovedBeamMembers { get; private set; } = new HashSet<IBeamMember>();

        /// <summary>
        /// Return a list of records representing how the selectedMember will be split by different finders if the breakpoint is applied.
        /// </summary>
        public List<IJointSplitData> GetJointsSplitInfo(IBeamMember selectedMember)
        {
            var jointsSplitData = new List<IJointSplitData>();

            foreach (var point in selectedMember.BreakPoints)
            {
                var member1 = LengthY.BeamMembers.GetById(selectedMember.Id);
                var member2 = LengthZ.BeamMembers.GetById(selectedMember.Id);
                var member3 = LengthTorsional.BeamMembers.GetById(selectedMember.Id);

                var splitForY = member1.IsSplitOnBreakPoint(point.NodeId);
                var splitForZ = member2.IsSplitOnBreakPoint(point.NodeId);
                var splitForLb = member3.IsSplitOnBreakPoint(point.NodeId);

                jointsSplitData.Add(new JointSplitData(point.NodeId, member1, member2, member3, splitForY, splitForZ, splitForLb));
            }

            return jointsSplitData;
        }

        /// <summary>
        /// Also clears every removed-member list through ClearRemovedBeamMembers.
        /// </summary>
        public void RemoveAll()
        {
            BeamMembers.Clear();
            LengthY.BeamMembers.Clear();
            LengthZ.BeamMembers.Clear();
            LengthTorsional.BeamMembers.Clear();
            ClearRemovedBeamMembers();
        }

        public void ClearRemovedBeamMembers()
        {
            RemovedBeamMembers.Clear();
            LengthY.RemovedBeamMembers.Clear();
            LengthZ.RemovedBeamMembers.Clear();
            LengthTorsional.RemovedBeamMembers.Clear();
        }

        public void UpdateSubmembersByBreakPoints(IBeamMember selectedMember)
        {
            // Each finder rebuilds its own sub-members of this member from its break points.
            LengthY.UpdateSubmembersByBreakPoints(selectedMember.Id);
            LengthZ.UpdateSubmembersByBreakPoints(selectedMember.Id);
            LengthTorsional.UpdateSubmembersByBreakPoints(selectedMember.Id);
        }

        /// <summary>
        /// Finds joints if none exist yet, then turns the obsolete members into parent members.
        /// Members whose ID already exists are updated in place, and the rest are added. User
        /// length is reset, the length factor is set to 1, the Cm type to A, and break points are
        /// recomputed. The finders then take those parents and import their own data, by length
        /// type or by position.
        /// </summary>
        public void Import(IBeamMemberFinderObsolete[] oldFinders, bool importByType = true)
        {
            if (_recognitionTools.JointFinder.Joints.Count == 0)
                _recognitionTools.JointFinder.FindAllJoints();
            foreach (var finder in oldFinders)
            {
                foreach (IBeamMemberObsolete member in finder.BeamMembers)
                {
                    var exists = BeamMembers.Contains(member.Id);
                    var startNode = _model.Nodes.GetById(member.StartNodeId);
                    // A node missing from the model gives a default Location instead of failing.
                    var startLocation = startNode != null ? new Location(startNode.Xyz) : new Location();
                    var endNode = _model.Nodes.GetById(member.EndNodeId);
                    var endLocation = endNode != null ? new Location(endNode.Xyz) : new Location();

                    var gr = exists ? BeamMembers.GetById(member.Id) : new BeamMember(member.Id, member.Title,
                        member.ElementsIds, member.StartNodeId, member.EndNodeId, startLocation, endLocation);

                    gr.Import(member, false);
                    gr.UserLength = 0;
                    gr.CalculateLength(_model);
                    gr.LengthFactor = 1;
                    gr.CmCalculationType = CmCalculationTypeEnum.A;
                    gr.FindAllBreakPoints(_model, _recognitionTools.JointFinder.Joints);
                    if (!exists)
                        BeamMembers.Add(gr);
                }
            }

            // Finders must get the parent members before Import, so imported data has members to
            // attach to.
            foreach (var finder in Finders)
            {
                finder.SetParentMembers(BeamMembers, _recognitionTools.JointFinder.Joints);
            }

            if (importByType)
            {
                foreach (var oldFinder in oldFinders)
                {
                    if (oldFinder.LengthType == BeamMemberLengthType.Y)
                    {
                        LengthY.Import(oldFinder);
                    }

                    if (oldFinder.LengthType == BeamMemberLengthType.Z)
                    {
                        LengthZ.Import(oldFinder);
                    }

                    if (oldFinder.LengthType == BeamMemberLengthType.Torsional)
                    {
                        LengthTorsional.Import(oldFinder);
                    }
                }
            }
            else
            {
                // Positional import: with two old finders, [0] goes to Y and [1] to Z, and the
                // torsional finder is left unchanged.
                if (oldFinders.Length != 0 && oldFinders[0] != null)
                    LengthY.Import(oldFinders[0]);
                if (oldFinders.Length > 1 && oldFinders[1] != null)
                    LengthZ.Import(oldFinders[1]);
                if (oldFinders.Length > 2 && oldFinders[2] != null)
                    LengthTorsional.Import(oldFinders[2]);
            }

            // Break points are recomputed for finder members that ended up with sub-members after
            // import.
            foreach (var finder in _finders)
            {
                var beamMembers = finder.BeamMembers.Where(bm => bm.SubMembers.Count > 0);
                foreach (var member in beamMembers)
                {
                    member.FindAllBreakPoints(_model, _recognitionTools.JointFinder.Joints);
                }
            }
        }

        private void ClearResults()
        {
            foreach (var beamMemberFinderSingle in Finders)
            {
                beamMemberFinderSingle.ClearResults();
            }
        }

        /// <summary>
        /// Exposes a single attribute, MembersCount, the number of parent members.
        /// </summary>
        public Dictionary<string, string> GetAttributes()
        {
            var dict = new Dictionary<string, string>();
            dict["MembersCount"] = BeamMembers.Count.ToString();
            return dict;
        }
        /// <summary>
        /// Maps element IDs to the IDs of the parent members or sub-members that contain them, as
        /// GetMembersByElementsIdsAnyInMember selects them.
        /// </summary>
        public IEnumerable<int> GetEntitiesByElementId(IEnumerable<int> elementIds) => GetMembersByElementsIdsAnyInMember(elementIds.ToArray()).Select(m => m.Id);
    }
}
