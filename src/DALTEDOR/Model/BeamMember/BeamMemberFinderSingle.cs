/*
 * Groups line elements of the finite-element model into beam members and sub members, stores the
 * break options that decide where a chain of collinear line elements is cut, and answers
 * per-element buckling queries from those members. A member is built by walking from one element
 * through neighbouring line elements in both directions across shared nodes. The walk stops where
 * no collinear candidate remains, where a joint at the node matches an enabled break option, or
 * where a break point is flagged to split. Each built member gets an effective length factor from
 * the joint finder and a title built from the parent finder's settings. GetResult lazily fills a
 * per-element cache of length, length factor and Cm type; ClearResults and UpdateElementsIds
 * discard it. LoadData reads fields in the same order Save writes them, and gates later fields on
 * the session's update number or on the bytes left in the stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common;
using Common.Exceptions;
using Entity;
using ModelInterface;
using ModelInterface.Beam_Member_Finders;
using ModelInterface.Beam_Member_Finders_Obsolete;
using ModelInterface.Elements;
using ModelInterface.Joint_Finder;
using ModelInterface.Node;
using ModelInterface.Property;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.Collections.Collections;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Entities.Items;
using DALTEDOR.FEM;
using DALTEDOR;
using SharedResources;
using SharedResources.Message;

namespace DALTEDOR.Model.BeamMember
{
    public class BeamMemberFinderSingle : EntityIdTitle, IBeamMemberFinderSingle
    {
        /// <summary>
        /// Model whose Elements, Nodes and ElementsInNode map are walked and queried. Edit replaces
        /// it and Dispose nulls it.
        /// </summary>
        private IModel _model;

        /// <summary>
        /// Supplies the joint finder used for joint lookups, the angle tolerance, fixity checks and
        /// effective length factors.
        /// </summary>
        private IRecognitionTools _recognitionTools;

        /// <summary>
        /// Cache indexed directly by element id. Each existing element gets three floats: length,
        /// length factor and Cm type. Null means not yet computed or invalidated.
        /// </summary>
        private float[][] _resultValues;

        /// <summary>
        /// Parent finder whose Settings supply the title prefix and the coordinate and property
        /// switches used by both title builders. It is set by the constructor and by
        /// SetParentMemberFinder.
        /// </summary>
        private IBeamMemberFinderMultiple _bmf;

        /// <summary>
        /// When true, CalculateLengthFactor gives a fixed factor to a member whose existing
        /// elements are all fixed, instead of asking the joint finder.
        /// </summary>
        public bool ModifyKfactorForFixedMembers { get; set; }

        public double AngleTolerance2D { get; set; }

        /// <summary>
        /// Top-level members only. Split members keep their pieces in their own SubMembers
        /// collection rather than here.
        /// </summary>
        public ICollectionIdTitleNoEvents<IBeamMember> BeamMembers { get; private set; }

        /// <summary>
        /// The object that every Break* property below reads and writes. Copying those properties,
        /// as Clone and Edit do, copies the options into the target's own instance.
        /// </summary>
        public BeamMemberBreakOptions BreakOptions { get; }

        public bool BreakJoint1D
        {
            get => BreakOptions.BreakJoint1D;
            set => BreakOptions.BreakJoint1D = value;
        }

        public bool BreakJoint2Dy
        {
            get => BreakOptions.BreakJoint2Dy;
            set => BreakOptions.BreakJoint2Dy = value;
        }

        public bool BreakJoint2Dz
        {
            get => BreakOptions.BreakJoint2Dz;
            set => BreakOptions.BreakJoint2Dz = value;
        }

        /// <summary>
        /// Forwards to the options' Break2Du member. LoadData, Save and
        /// GetLineElemByFirstNodeAndDirection use that name directly.
        /// </summary>
        public bool BreakJoint2Du
        {
            get => BreakOptions.Break2Du;
            set => BreakOptions.Break2Du = value;
        }

        public bool BreakJoint3D
        {
            get => BreakOptions.BreakJoint3D;
            set => BreakOptions.BreakJoint3D = value;
        }

        public bool BreakPlate2Dy
        {
            get => BreakOptions.BreakPlate2Dy;
            set => BreakOptions.BreakPlate2Dy = value;
        }

        public bool BreakPlate2Dz
        {
            get => BreakOptions.BreakPlate2Dz;
            set => BreakOptions.BreakPlate2Dz = value;
        }

        public bool BreakPlate2Du
        {
            get => BreakOptions.BreakPlate2Du;
            set => BreakOptions.BreakPlate2Du = value;
        }

        public bool BreakPlate3D
        {
            get => BreakOptions.BreakPlate3D;
            set => BreakOptions.BreakPlate3D = value;
        }

        public bool BreakBeamPlate
        {
            get => BreakOptions.BreakBeamPlate;
            set => BreakOptions.BreakBeamPlate = value;
        }

        public bool BreakUserJoints
        {
            get => BreakOptions.BreakUserJoints;
            set => BreakOptions.BreakUserJoints = value;
        }

        /// <summary>
        /// Chooses the direction label used in titles by GetDirectionDescription. It is separate
        /// from LengthType, which is the value that gets saved and set by SetBreakOptions.
        /// </summary>
        public BeamMemberLengthType Type { get; set; }

        /// <summary>
        /// Infers the length type from the current flags; the tests run in order and the first
        /// match wins. Example: 2Dy, 2Dz, 2Du and 3D joint breaks on, no plate breaks. Y fails
        /// because it needs 2Dz off, Z fails because it needs 2Dy off, so the result is Torsional.
        /// The 1D, beam-plate and user-joint flags never affect the result.
        /// </summary>
        public BeamMemberLengthType GetLengthType()
        {
            if(BreakJoint2Dy & BreakJoint3D & !BreakJoint2Dz & !BreakPlate2Dz)
            {
                return BeamMemberLengthType.Y;
            }
            
            if(BreakJoint2Dz & BreakJoint3D & !BreakJoint2Dy & !BreakPlate2Dy)
            {
                return BeamMemberLengthType.Z;
            }
            
            if(BreakJoint2Dz & BreakJoint3D & BreakJoint2Dy & BreakJoint2Du & !BreakPlate2Dy & !BreakPlate2Dz &
               !BreakPlate2Du & !BreakPlate3D)
            {
                return BeamMemberLengthType.Torsional;
            }
            
            return BeamMemberLengthType.Custom;
        }
        
        public override string EntityTypeDescription => SharedResources.Properties.Resources.BeamMemberFinder;

        public string AliasName { get; set; }

        /// <summary>
        /// Members removed by the user. They are kept apart from BeamMembers and are cloned,
        /// edited, saved and loaded along with it.
        /// </summary>
        public HashSet<IBeamMember> RemovedBeamMembers { get; private set; } = new HashSet<IBeamMember>();

        /// <summary>
        /// The saved length type. SetBreakOptions assigns it, and LoadData falls back to Custom
        /// when the stream ends before this field.
        /// </summary>
        public BeamMemberLengthType LengthType { get; set; } = BeamMemberLengthType.Y;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="model"></param>
        /// <param name="recognitionTools"></param>
        /// <param name="bmf"></param>
        /// <param name="nextId"></param>
        public BeamMemberFinderSingle(IModel model, IRecognitionTools recognitionTools, IBeamMemberFinderMultiple bmf, int nextId) : base(nextId)
        {
            _model = model;
            _bmf = bmf;
            _recognitionTools = recognitionTools;
            BeamMembers =  new CollectionIdTitleNoEvents<IBeamMember>();
            // BreakOptions has no setter, so this instance lives for the finder's lifetime. Later
            // changes go through its properties or through SetOptions.
            BreakOptions = new BeamMemberBreakOptions("Sub Member");
        }

        #region Interface methods

        /// <summary>
        /// Asks the user to pick elements and builds one member per picked element, grown through
        /// the whole chain it belongs to. Picking two elements of the same chain therefore produces
        /// one member; the second pick matches it in IsBeamMemberDefined and is only counted as
        /// skipped.
        /// </summary>
        public void FindBeamMemberByElement()
        {
            // searching for already exist beam members
            var selectedElements = new EntitySet(_model.Elements.MaximumId, _model.Elements.GetIds());

            var alreadyDefined = 0;
            var selectedIds = Context.Get().FemApplication().SelectElements("Select Line Element(s) (one element - one Beam Member)");

            if (selectedIds.Length != 0)
            {
                foreach (var id in selectedIds)
                {
                    // With no parent, no break options apply, so the chain ends only where no
                    // collinear neighbour is left.
                    var beamMember = (BeamMember) GetSingleBeamMember(id, selectedElements);
                    // Sub members are worked out before the duplicate check, so a skipped member
                    // is still fully built.
                    FindSubBeamMembers(beamMember);
                    if (IsBeamMemberDefined(beamMember))
                    {
                        alreadyDefined++;
                    }
                    else
                    {
                        BeamMembers.Add(beamMember);
                    }
                }
            }

            if (alreadyDefined > 0)
            {
                Msg.DefaultMessage(alreadyDefined + " beam member(s) already exist and was skipped" , true);
            }

        }

        
        /// <summary>
        /// A member with sub members is judged only by its sub members, never by its own element
        /// list. An empty collection yields true.
        /// </summary>
        public bool AllMembersHaveSameOrientation()
        {
            foreach (var member in BeamMembers)
            {
                if (member.SubMembers.Count == 0)
                {
                    if (!member.IsSameOrientationOfElements(_model))
                        return false;
                }
                else
                {
                    if (member.SubMembers.Any(subMember => !subMember.IsSameOrientationOfElements(_model)))
                    {
                        return false;
                    }
                }
            }

            return true;
        }
        
        /// <summary>
        /// A chain that splits into zero or one piece leaves SubMembers untouched. The member is
        /// then handled as a whole by Execute and the element lookups.
        /// </summary>
        public void FindSubBeamMembers(IBeamMember beamMember)
        {
            var subMembers = GetAllSubBeamMembers(beamMember);
            if (subMembers.Count > 1)
                beamMember.SetSubMembers(subMembers);
        }

        /// <summary>
        /// Rebuilds one member's pieces using its flagged break points instead of the break
        /// options. Unlike FindSubBeamMembers, it stores even a single piece. An unknown id does
        /// nothing.
        /// </summary>
        public void UpdateSubmembersByBreakPoints(int memberId)
        {
            var member = BeamMembers.GetById(memberId);
            if (member == null) return;
            var subMembers = GetAllSubMembersSplitByBreakPoints(member);

            foreach (var subMember in subMembers)
            {
                CalculateLengthFactor(subMember);
                subMember.Modified = true;
            }
            
            member.SetSubMembers(subMembers);
            // RemoveAllNotModifiedMembers keeps members carrying this flag, and
            // RecognizeSubMembers skips recomputing modified members.
            member.Modified = true;
        }

        /// <summary>
        /// Two members count as the same when their element counts match and their end nodes match
        /// in either orientation. The element ids themselves are not compared. Example: a new
        /// member from node 5 to node 9 with 3 elements matches an existing member from 9 to 5 with
        /// 3 elements.
        /// </summary>
        public bool IsBeamMemberDefined(IBeamMember beamMember)
        {
            foreach (var member in BeamMembers)
            {
                if (beamMember.ElementsIds.Count != member.ElementsIds.Count) continue;
                if (beamMember.StartNodeId == member.EndNodeId && beamMember.EndNodeId == member.StartNodeId)
                {
                    return true;
                }

                if (beamMember.StartNodeId == member.StartNodeId && beamMember.EndNodeId == member.EndNodeId)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Discards user overrides on each listed member (sub members, user length, length factor,
        /// Cm type, modified flag) and recomputes everything against the finder's own model.
        /// </summary>
        public void Update(IModel model, List<IBeamMember> beamMembersToUpdate)
        {
            foreach (var beamMember in beamMembersToUpdate)
            {
                beamMember.SubMembers.Clear();
                beamMember.Modified = false;
                beamMember.UserLength = 0d;
                beamMember.LengthFactor = 1.0;
                beamMember.CmCalculationType = CmCalculationTypeEnum.A;
                FindSubBeamMembers(beamMember);
                // Break points are found after the split, using the joint finder's current joints.
                beamMember.FindAllBreakPoints(_model, _recognitionTools.JointFinder.Joints);
                // Only an unsplit member needs its own factor here; sub members already got theirs
                // when they were built.
                if (beamMember.SubMembers.Count == 0)
                {
                    CalculateLengthFactor(beamMember);
                }
            }
        }

        /// <summary>
        /// Highlights the union of the members' element ids. Duplicates are removed so an element
        /// shared by several members appears once. An empty id list still triggers a highlight call
        /// with an empty list.
        /// </summary>
        public void PreviewBeamMembers(List<int> beamMemberIDs)
        {
            var elements = new List<int>();
            foreach (var memberId in beamMemberIDs)
            {
                elements.AddRange(BeamMembers.GetById(memberId).ElementsIds);
            }

            if (elements.Count > 0)
                elements = elements.Distinct().ToList();
            Context.Get().FemApplication().HighlightEntities(MeshType.Element, elements, null);
        }

        /// <summary>
        /// Records the given instances themselves as removed, then drops them from BeamMembers.
        /// </summary>
        public void RemoveMembers(List<IBeamMember> beamMembersToDelete)
        {
            foreach (var member in beamMembersToDelete)
            {
                RemovedBeamMembers.Add(member);
            }

            BeamMembers.RemoveRange(beamMembersToDelete);
        }

        /// <summary>
        /// Records clones of the members that exist, so ids with no member are left out of
        /// RemovedBeamMembers. All ids are still passed on to RemoveRange.
        /// </summary>
        public void RemoveMembers(IEnumerable<int> beamMembersIds)
        {
            var beamMembers = beamMembersIds.ToArray();
            var membersToCleanup = beamMembers
                .Select(id => BeamMembers.GetById(id))
                .Where(m => m != null)
                .ToArray();
            
            foreach (var member in membersToCleanup)
            {
                // The clone is taken before RemoveRange runs, while the member is still in the
                // collection.
                RemovedBeamMembers.Add((IBeamMember) member.Clone());   
            }

            BeamMembers.RemoveRange(beamMembers);
        }

        /// <summary>
        /// Clears both current and removed members. The result cache is left as it is.
        /// </summary>
        public void RemoveAllMembers()
        {
            BeamMembers.Clear();
            RemovedBeamMembers.Clear();
        }
        
        #endregion
        
        #region save/load

        /// <summary>
        /// Reads in Save's order: six break flags, the member count and members, then optional
        /// trailing fields. Fields marked in Save as added later are read only when the session's
        /// update number is high enough.
        /// </summary>
        public bool LoadData(BinaryReader binaryReader)
        {
            BreakOptions.BreakJoint2Dy = binaryReader.ReadBoolean();
            BreakOptions.BreakJoint2Dz = binaryReader.ReadBoolean();
            BreakOptions.Break2Du = binaryReader.ReadBoolean();
            BreakOptions.BreakJoint3D = binaryReader.ReadBoolean();
            BreakOptions.BreakBeamPlate = binaryReader.ReadBoolean();
            BreakOptions.BreakUserJoints = binaryReader.ReadBoolean();
            
            // Number of top-level member records that follow. Each record is read by
            // BeamMember.LoadData.
            var size = binaryReader.ReadInt32();

            var overLoaded = false;

            var beamMembers = new BeamMember[size];
            for (var i = 0; i < size; i++)
            {
                // A blank member with empty locations, filled by LoadData from the stream.
                var beamMember = new BeamMember(0, new Location(), new Location());
                beamMember.LoadData(binaryReader);
                // Under a demo licence, once the collection already holds five or more members,
                // each further record is still read, so the stream stays aligned, but it is
                // dropped. The error message is shown only once.
                if (ApplicationSession.GetInstance().IsDemoLicence)
                {
                    if (BeamMembers.Count >= 5)
                    {
                        if (!overLoaded)
                        {
                            Msg.Errors(Msg.Format(string.Format(SharedResources.Properties.Resources.DALTEDOR_NotLicensedCountLimited, SharedResources.Properties.Resources.BeamMembers), IdTitle), false);
                        }
                        overLoaded = true;
                        continue;
                    }
                }

                // Only top-level records are stored. Array slots for records that were not stored
                // stay null.
                if (beamMember.ParentId == 0)
                    beamMembers[i] = beamMember;
            }

            BeamMembers.AddRange((beamMembers));

            // Files may end after the member list. The remaining-length check avoids reading past
            // the end and falls back to Custom.
            if (binaryReader.BaseStream.Position < binaryReader.BaseStream.Length)
            {
                LengthType = (BeamMemberLengthType) binaryReader.ReadInt32();
            }
            else
            {
                LengthType = BeamMemberLengthType.Custom;
            }

            // The && short-circuits, so the flag is read only when bytes remain, and is false
            // otherwise.
            BreakOptions.BreakJoint1D = binaryReader.BaseStream.Position < binaryReader.BaseStream.Length && binaryReader.ReadBoolean();
            if (binaryReader.BaseStream.Position < binaryReader.BaseStream.Length)
                Title = binaryReader.ReadString();

            //in current (last) version
            if (DALTEDOR.ApplicationLevel.ApplicationSession.GetInstance().UpdateNumberInFile >= 45)
            {
                BreakOptions.BreakPlate2Dy = binaryReader.ReadBoolean();
                BreakOptions.BreakPlate2Dz = binaryReader.ReadBoolean();
                BreakOptions.BreakPlate2Du = binaryReader.ReadBoolean();
                BreakOptions.BreakPlate3D = binaryReader.ReadBoolean();
            }
            
            //in current (last) version
            if (DALTEDOR.ApplicationLevel.ApplicationSession.GetInstance().UpdateNumberInFile >= 68)
            {
                ModifyKfactorForFixedMembers = binaryReader.ReadBoolean();
                // From update 93 the removed-member list follows, as a count and then that many
                // member records.
                if (DALTEDOR.ApplicationLevel.ApplicationSession.GetInstance().UpdateNumberInFile >= 93)
                {
                    var removedSize = binaryReader.ReadInt32();
                    for (var i = 0; i < removedSize; i++)
                    {
                        var beamMember = new BeamMember(0, new Location(), new Location());
                        beamMember.LoadData(binaryReader);
                        RemovedBeamMembers.Add(beamMember);
                    }
                }
                
                // Files at update 68 or later report success once all trailing fields are read.
                return true;
            }

            return true;
        }

        /// <summary>
        /// Writes every field unconditionally, in the order LoadData reads them. Only members with
        /// ParentId 0 are written, and the removed list comes last.
        /// </summary>
        public bool Save(BinaryWriter binaryWriter)
        {
            var breakPoints = BreakOptions;

            binaryWriter.Write(breakPoints.BreakJoint2Dy);
            binaryWriter.Write(breakPoints.BreakJoint2Dz);
            binaryWriter.Write(breakPoints.Break2Du);
            binaryWriter.Write(breakPoints.BreakJoint3D);
            binaryWriter.Write(breakPoints.BreakBeamPlate);
            binaryWriter.Write(breakPoints.BreakUserJoints);

            // Uses the same ParentId filter as the loop below, so the written count equals the
            // number of records that follow.
            var size = BeamMembers.Count(member => member.ParentId == 0);

            binaryWriter.Write(size);
            foreach (var beamMember in BeamMembers.Where(member => member.ParentId == 0))
            {
                beamMember.Save(binaryWriter);
            }
            
            binaryWriter.Write((int) LengthType);
            binaryWriter.Write(breakPoints.BreakJoint1D);
            binaryWriter.Write(Title);
            //added from version: 45
            binaryWriter.Write(breakPoints.BreakPlate2Dy);
            binaryWriter.Write(breakPoints.BreakPlate2Dz);
            binaryWriter.Write(breakPoints.BreakPlate2Du);
            binaryWriter.Write(breakPoints.BreakPlate3D);
            //added from version: 68
            binaryWriter.Write(ModifyKfactorForFixedMembers);
            //added from version: 93
            binaryWriter.Write(RemovedBeamMembers.Count);
            foreach (var member in RemovedBeamMembers)
            {
                member.Save(binaryWriter);
            }
            
            return true;
        }

        #endregion
        
        #region clone/edit

        /// <summary>
        /// Keeps the same Id and shares the model, recognition tools and parent finder. Members and
        /// removed members are cloned one by one, so editing the copy's lists leaves this finder's
        /// lists untouched.
        /// </summary>
        public override IEntityId Clone()
        {
            var bmf = new BeamMemberFinderSingle(_model, _recognitionTools, _bmf, Id)
            {
                Title = Title,
                AliasName = AliasName,
                Description = Description,
                AngleTolerance2D = AngleTolerance2D,
                BreakJoint1D = BreakJoint1D,
                BreakJoint2Dy = BreakJoint2Dy,
                BreakJoint2Dz = BreakJoint2Dz,
                BreakJoint3D = BreakJoint3D,
                BreakJoint2Du = BreakJoint2Du,
                BreakBeamPlate = BreakBeamPlate,
                BreakUserJoints = BreakUserJoints,
                BreakPlate2Dy = BreakPlate2Dy,
                BreakPlate2Dz = BreakPlate2Dz,
                BreakPlate2Du = BreakPlate2Du,
                BreakPlate3D = BreakPlate3D,
                ModifyKfactorForFixedMembers = ModifyKfactorForFixedMembers,
                LengthType = LengthType,
                Type = Type
            };
            
            // Each member is cloned through its own Clone and cast to BeamMember.
            var beamMembers = BeamMembers.Select(member => (BeamMember) member.Clone()).ToArray();

            bmf.BeamMembers.AddRange(beamMembers);
            
            var removedBeamMembers = RemovedBeamMembers.Select(member => (BeamMember) member.Clone()).ToArray();

            foreach (var beamMember in removedBeamMembers)
            {
                bmf.RemovedBeamMembers.Add(beamMember);
            }
            
            return bmf;
        }

        /// <summary>
        /// Copies settings and member lists from another finder of this exact type; the cast fails
        /// for any other type. The parent finder reference and AliasName keep their current values.
        /// </summary>
        public override void Edit(IEntityId beamMemberFinder)
        {
            var bmf = (BeamMemberFinderSingle) beamMemberFinder;
            Id = bmf.Id;
            _model = bmf._model;
            _recognitionTools = bmf._recognitionTools;
            Title = bmf.Title;
            Description = bmf.Description;
            AngleTolerance2D = bmf.AngleTolerance2D;
            BreakJoint1D = bmf.BreakJoint1D;
            BreakJoint2Dy = bmf.BreakJoint2Dy;
            BreakJoint2Dz = bmf.BreakJoint2Dz;
            BreakJoint3D = bmf.BreakJoint3D;
            BreakJoint2Du = bmf.BreakJoint2Du;
            BreakBeamPlate = bmf.BreakBeamPlate;
            BreakPlate2Dy = bmf.BreakPlate2Dy;
            BreakPlate2Dz = bmf.BreakPlate2Dz;
            BreakPlate2Du = bmf.BreakPlate2Du;
            BreakPlate3D = bmf.BreakPlate3D;
            BreakUserJoints = bmf.BreakUserJoints;
            LengthType = bmf.LengthType;
            Type = bmf.Type;
            ModifyKfactorForFixedMembers = bmf.ModifyKfactorForFixedMembers;
            
            // Both lists are cleared first, so afterwards they hold only clones of the source's
            // members.
            BeamMembers.Clear();
            foreach (var member in bmf.BeamMembers)
            {
                BeamMembers.Add((IBeamMember) member.Clone());
            }

            RemovedBeamMembers.Clear();
            foreach (var removeBeamMember in bmf.RemovedBeamMembers)
            {
                RemovedBeamMembers.Add((IBeamMember) removeBeamMember.Clone());
            }
        }

        #endregion

        /// <summary>
        /// Label is based on Type, not LengthType. A value outside the four cases throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private string GetDirectionDescription()
        {
            switch (Type)
            {
                case BeamMemberLengthType.Y:
                    return "Y";
                case BeamMemberLengthType.Z:
                    return "Z";
                case BeamMemberLengthType.Custom:
                    return "Custom";
                case BeamMemberLengthType.Torsional:
                    return "T";
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        
        
        
        /// <summary>
        /// Builds a sub member title as prefix, parent id, dot, own id, and the direction label in
        /// parentheses. Example: prefix "BM", parent 3, id 2, Type Y, both switches off gives
        /// "BM3.2 (Y)". With both switches on, the coordinates of the end nodes' midpoint come
        /// first, then " - ", then the property text.
        /// </summary>
        private void SetTitleForMember(ISubMember sm)
        {
            if (!_bmf.Settings.IncludePropertiesInTitle && !_bmf.Settings.IncludeCoordinatesInTitle)
            {
                sm.Title =
                    $"{_bmf.Settings.BeamMemberTitle}{sm.ParentId}.{sm.Id} ({GetDirectionDescription()})";
            }
            else
            {
                var startNode = _model.Nodes.GetById(sm.StartNodeId);
                var endNode = _model.Nodes.GetById(sm.EndNodeId);
                // A temporary node at the midpoint of the two end nodes, used only to format its
                // coordinates.
                var newNode = new Node(1, (endNode.X + startNode.X) / 2, (endNode.Y + startNode.Y) / 2,
                    (endNode.Z + startNode.Z) / 2, 0);

                var properties = _model.GetPropertiesByElements(sm.ElementsIds);


                // A single property shows its IdTitle. Several are listed as "p" plus id,
                // comma-separated, for example "p1, p4".
                var propString = _bmf.Settings.IncludePropertiesInTitle
                    ? properties.Count == 1
                        ? properties[0].IdTitle
                        : properties.Select(p => $"p{p.Id}").Aggregate((a, b) => a + ", " + b)
                    : "";
                var coordString = _bmf.Settings.IncludeCoordinatesInTitle ? newNode.GetCoordinateDescription() ?? "" : "";
                var addString = _bmf.Settings.IncludeCoordinatesInTitle && _bmf.Settings.IncludePropertiesInTitle
                    ? " - "
                    : "";

                sm.Title =
                    $"{_bmf.Settings.BeamMemberTitle}{sm.ParentId}.{sm.Id} ({GetDirectionDescription()}, {coordString}{addString}{propString})";
            }
        }
        
        /// <summary>
        /// Same scheme as SetTitleForMember without the parent part. Example: prefix "BM", id 7,
        /// Type Z gives "BM7 (Z)".
        /// </summary>
        private void SetTitleForBeamMember(IBeamMember bm)
        {
            if (!_bmf.Settings.IncludePropertiesInTitle && !_bmf.Settings.IncludeCoordinatesInTitle)
            {
                bm.Title = $"{_bmf.Settings.BeamMemberTitle}{bm.Id} ({GetDirectionDescription()})";
            }
            else
            {
                var startNode = _model.Nodes.GetById(bm.StartNodeId);
                var endNode = _model.Nodes.GetById(bm.EndNodeId);
                var newNode = new Node(1, (endNode.X + startNode.X) / 2, (endNode.Y + startNode.Y) / 2,
                    (endNode.Z + startNode.Z) / 2, 0);

                var properties = _model.GetPropertiesByElements(bm.ElementsIds);

                var propString = _bmf.Settings.IncludePropertiesInTitle
                    ? properties.Count == 1
                        ? properties[0].IdTitle
                        : properties.Select(p => $"p{p.Id}").Aggregate((a, b) => a + ", " + b)
                    : "";
                var coordString = _bmf.Settings.IncludeCoordinatesInTitle ? newNode.GetCoordinateDescription() ?? "" : "";
                var addString = _bmf.Settings.IncludeCoordinatesInTitle && _bmf.Settings.IncludePropertiesInTitle
                    ? " - "
                    : "";

                bm.Title =
                    $"{_bmf.Settings.BeamMemberTitle}{bm.Id} ({GetDirectionDescription()}, {coordString}{addString}{propString})";
            }
        }

        /// <summary>
        /// Splits one member into chains using the break options. Only the member's line elements
        /// that still exist are walked, and each element ends up in exactly one piece. Example:
        /// elements 10, 11 and 12 with a breaking joint between 11 and 12 give pieces {10, 11} and
        /// {12}; 11 is skipped because it is already marked.
        /// </summary>
        private ICollectionIdTitleNoEvents<ISubMember> GetAllSubBeamMembers(IBeamMember beamMember)
        {
            var ids = new List<int>();
            var subMembers = new CollectionIdTitleNoEvents<ISubMember>();
            foreach (var id in beamMember.ElementsIds)
            {
                var elem = _model.Elements.GetById(id);
                if (elem == null)
                {
                    continue;
                }

                if (IsLineElem(elem.Property.Type))
                    ids.Add(elem.Id);
            }

            if (ids.Count == 0) return subMembers;

            // Restricts the walk to this member's own line elements.
            var selectedElements = new EntitySet(_model.Elements.MaximumId, ids.ToArray());
            // Marks elements already placed in a piece. It is sized by the largest id so every id
            // here fits.
            var truthTable = new EntitySet(ids.Max());
            foreach (var id in ids)
            {
                if (truthTable.Contains(id)) continue;
                // Piece ids come from this local collection's next free id, so they start over for
                // each parent.
                var subMember = GetSingleBeamMember(id, selectedElements, subMembers.FollowingId, beamMember);
                
                SetTitleForMember(subMember);
                subMembers.Add(subMember);
                truthTable.Add(subMember.ElementsIds);
            }

            return subMembers;
        }

        /// <summary>
        /// Same splitting as GetAllSubBeamMembers, but each walk stops only at the parent's break
        /// points flagged to split, not at joints chosen by the break options.
        /// </summary>
        private ICollectionIdTitleNoEvents<ISubMember> GetAllSubMembersSplitByBreakPoints(IBeamMember beamMember)
        {
            var ids = new List<int>();
            var subMembers = new CollectionIdTitleNoEvents<ISubMember>();
            foreach (var id in beamMember.ElementsIds)
            {
                var elem = _model.Elements.GetById(id);
                if (elem == null)
                {
                    continue;
                }

                if (IsLineElem(elem.Property.Type))
                    ids.Add(elem.Id);
            }

            if (ids.Count == 0) return subMembers;

            var selectedElements = new EntitySet(_model.Elements.MaximumId, ids.ToArray());
            var truthTable = new EntitySet(ids.Max());
            foreach (var id in ids)
            {
                if (truthTable.Contains(id)) continue;
                var subMember =
                    GetSingleBeamMemberBreakPoints(id, selectedElements, subMembers.FollowingId, beamMember);
                subMembers.Add(subMember);
                truthTable.Add(subMember.ElementsIds);
            }

            return subMembers;
        }

        /// <summary>
        /// Grows a chain from elemId. It first walks past the element's first node, then past its
        /// second node. The last node reached on each side becomes the start or end node. Element
        /// ids are kept in discovery order: start element, first-side elements, then second-side
        /// elements.
        /// </summary>
        private SubMember GetSingleBeamMember(int elemId, EntitySet elements, int subMemberId = 0,
            IBeamMember? parent = null)
        {
            /*
             * add all elements
             */
            var ids = new List<int>() {elemId};

            /* To Y direction */
            var currentElement = _model.Elements.GetById(elemId);
            // Example: element B runs n2 to n3 and element A runs n1 to n2. Starting at B, the
            // walk from n2 finds A and moves to n1, then finds nothing more. The chain is ids [B,
            // A] with start node n1.
            var currentFirstNode = currentElement.Nodes[0];
            while (true)
            {
                int id;
                    // With no parent, no break options are passed, so only geometry and the
                    // element set end the walk.
                    id = parent == null
                        ? GetLineElemByFirstNodeAndDirection(
                            _model,
                            currentElement,
                            currentFirstNode.Id,
                            elements)
                        : GetLineElemByFirstNodeAndDirection(
                            _model,
                            currentElement,
                            currentFirstNode.Id,
                            elements,
                            parent,
                            BreakOptions);

                if (id != 0)
                {
                    currentElement = _model.Elements.GetById(id);

                    // Steps to the far node of the element just reached, which is where the next
                    // search happens.
                    currentFirstNode =
                        currentFirstNode.Id == currentElement.Nodes[0].Id
                            ? currentElement.Nodes[1]
                            : currentElement.Nodes[0];
                    if (!ids.Contains(id))
                    {
                        ids.Add(id);
                    }
                    else
                    {
                        // Meeting an id already in the chain ends the walk, so a closed ring
                        // cannot loop forever.
                        break;
                    }
                }
                else
                {
                    break;
                }
            }

            // Restarts from the original element so the second walk begins from its own direction
            // and its second node.
            currentElement = _model.Elements.GetById(elemId);
            var nextFirstNode = currentElement.Nodes[1];
            /* To opposite Y direction */
            while (true)
            {
                int id;
                    id = parent == null
                        ? GetLineElemByFirstNodeAndDirection(
                            _model,
                            currentElement,
                            nextFirstNode.Id,
                            elements)
                        : GetLineElemByFirstNodeAndDirection(
                            _model,
                            currentElement,
                            nextFirstNode.Id,
                            elements,
                            parent,
                            BreakOptions);

                if (id != 0)
                {
                    currentElement = _model.Elements.GetById(id);

                    nextFirstNode = nextFirstNode.Id == currentElement.Nodes[0].Id
                        ? currentElement.Nodes[1]
                        : currentElement.Nodes[0];
                    
                    if (!ids.Contains(id))
                    {
                        ids.Add(id);
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    break;
                }
            }

            // Without a parent, a BeamMember gets the next free id in BeamMembers. Otherwise a
            // SubMember gets the given id and the parent's id.
            var subMember = parent == null
                ? new BeamMember(BeamMembers.FollowingId, "", ids, currentFirstNode.Id, nextFirstNode.Id,
                    new Location(currentFirstNode.Xyz), new Location(nextFirstNode.Xyz))
                : new SubMember(subMemberId, parent.Id, currentFirstNode.Id, nextFirstNode.Id, ids,
                    new Location(currentFirstNode.Xyz), new Location(nextFirstNode.Xyz));

            CalculateLengthFactor(subMember);
            SetTitleForMember(subMember);

            return subMember;
        }

        /// <summary>
        /// By default the joint finder computes the factor from the end nodes. With
        /// ModifyKfactorForFixedMembers on, the first existing element that is not fixed falls back
        /// to that computation. If every existing element is fixed, or none exist, the fixed factor
        /// below is assigned instead.
        /// </summary>
        private void CalculateLengthFactor(ISubMember member)
        {
            if (!ModifyKfactorForFixedMembers)
            {
                member.CalculateEffectiveLengthFactor(_recognitionTools.JointFinder, member.StartNodeId, member.EndNodeId);    
            }
            else
            {
                foreach (var elementsId in member.ElementsIds)
                {
                    var element = _model.Elements.GetById(elementsId);
                    if (element == null) continue;
                    
                    if (!_recognitionTools.JointFinder.IsElementFixed(elementsId, BreakOptions))
                    {
                        member.CalculateEffectiveLengthFactor(_recognitionTools.JointFinder, member.StartNodeId, member.EndNodeId);
                        return;
                    }
                }

                member.LengthFactor = 0.010;
            }
        }

        /// <summary>
        /// Same two-sided walk as GetSingleBeamMember, but neighbours come from the break-point
        /// lookup, so break options play no part.
        /// </summary>
        private SubMember GetSingleBeamMemberBreakPoints(int elemId, EntitySet elements, int subMemberId = 0,
            IBeamMember? parent = null)
        {
            /*
             * add all elements
             */
            var ids = new List<int>() {elemId};

            /* To Y direction */
            var currentElement = _model.Elements.GetById(elemId);
            var currentFirstNode = currentElement.Nodes[0];
            while (true)
            {
                int id;
                    id = parent == null
                        ? GetLineElemByFirstNodeAndDirectionBreakPoint(
                            _model,
                            currentElement,
                            currentFirstNode.Id,
                            elements)
                        : GetLineElemByFirstNodeAndDirectionBreakPoint(
                            _model,
                            currentElement,
                            currentFirstNode.Id,
                            elements,
                            parent);

                if (id != 0)
                {
                    currentElement = _model.Elements.GetById(id);

                    currentFirstNode =
                        currentFirstNode.Id == currentElement.Nodes[0].Id
                            ? currentElement.Nodes[1]
                            : currentElement.Nodes[0];
                    
                    if (!ids.Contains(id))
                    {
                        ids.Add(id);
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    break;
                }
            }

            currentElement = _model.Elements.GetById(elemId);
            var nextFirstNode = currentElement.Nodes[1];
            /* To opposite Y direction */
            while (true)
            {
                int id;

                    id = parent == null
                        ? GetLineElemByFirstNodeAndDirectionBreakPoint(
                            _model,
                            currentElement,
                            nextFirstNode.Id,
                            elements)
                        : GetLineElemByFirstNodeAndDirectionBreakPoint(
                            _model,
                            currentElement,
                            nextFirstNode.Id,
                            elements,
                            parent);

                if (id != 0)
                {
                    currentElement = _model.Elements.GetById(id);

                    nextFirstNode = nextFirstNode.Id == currentElement.Nodes[0].Id
                        ? currentElement.Nodes[1]
                        : currentElement.Nodes[0];
                    
                    if (!ids.Contains(id))
                    {
                        ids.Add(id);
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    break;
                }
            }

            var subMember = parent == null
                ? new BeamMember(BeamMembers.FollowingId, "", ids, currentFirstNode.Id, nextFirstNode.Id,
                    new Location(currentFirstNode.Xyz), new Location(nextFirstNode.Xyz))
                : new SubMember(subMemberId, parent.Id, currentFirstNode.Id, nextFirstNode.Id, ids,
                    new Location(currentFirstNode.Xyz), new Location(nextFirstNode.Xyz));

            CalculateLengthFactor(subMember);
            SetTitleForMember(subMember);
            return subMember;
        }

        /// <summary>
        /// Returns the id of the next line element at nodeId that continues elem's direction, or 0
        /// to end the walk. When both a parent and options are given, a joint at the node whose
        /// type matches an enabled option stops the walk first. Only joint entries whose id belongs
        /// to the parent count.
        /// </summary>
        private int GetLineElemByFirstNodeAndDirection(
            IModel model,
            IElement elem,
            int nodeId,
            EntitySet elements,
            IBeamMember? parent = null,
            BeamMemberBreakOptions? breakOptions = null)
        {
            var direction = CalculateDirection(elem);

            var ids = model.ElementsInNode[nodeId];

            var lineElements = new List<IElement>();
            var faceElements = new List<IFaceElement>();
            foreach (var id in ids)
            {
                if (id == elem.Id) continue;
                var current = model.Elements.GetById(id);
                if (IsLineElem(current.Property.Type))
                {
                    lineElements.Add(current);
                }

                // Plane elements that are face elements are kept for the beam-plate angle test
                // below.
                if (current.DaltedorTopology == DaltedorElementTopology.Plane)
                {
                    if (current is not IFaceElement faceElement) continue;
                    faceElements.Add(faceElement);
                }
            }

            // The non-short-circuit & evaluates both null checks. Break options are applied only
            // when both are present.
            if (breakOptions != null & parent != null)
            {
                if (_recognitionTools.JointFinder.GetJointByNodeId(nodeId) is IComplexJoint joint)
                {
                    foreach (var j2De in joint.Elements)
                    {
                        if (!parent.ElementsIds.Contains(j2De.Id)) continue;

                        if (breakOptions.BreakJoint1D && j2De.Type == ElementJointType.Joint1D) return 0;
                        if (breakOptions.BreakJoint2Dy && j2De.Type == ElementJointType.Joint2Dy) return 0;
                        if (breakOptions.BreakJoint2Dz && j2De.Type == ElementJointType.Joint2Dz) return 0;
                        if (breakOptions.Break2Du && j2De.Type == ElementJointType.Joint2Du) return 0;
                        if (breakOptions.BreakJoint3D && j2De.Type == ElementJointType.Joint3D) return 0;
                        if (breakOptions.BreakPlate2Dy && j2De.Type == ElementJointType.Plate2Dy) return 0;
                        if (breakOptions.BreakPlate2Dz && j2De.Type == ElementJointType.Plate2Dz) return 0;
                        if (breakOptions.BreakPlate2Du && j2De.Type == ElementJointType.Plate2Du) return 0;
                        if (breakOptions.BreakPlate3D && j2De.Type == ElementJointType.Plate3D) return 0;
                        if (breakOptions.BreakUserJoints && j2De.Type == ElementJointType.UserDefined) return 0;

                        // A beam-plate joint stops the walk when elem is not a line element. It
                        // also stops the walk when elem's axis lies within the tolerance of a face
                        // normal, either parallel or opposite.
                        if (breakOptions.BreakBeamPlate && j2De.Type == ElementJointType.BeamPlate)
                        {
                            if (elem is not ILineElement currentLineElement) return 0;

                            foreach (var fe in faceElements)
                            {
                                // The radians are converted to degrees to compare with the joint
                                // finder's tolerance. Example: with a tolerance of 5, angles of 2
                                // or 178 stop the walk, while 90 does not.
                                var angle =
                                    Vector.AngleBetweenVectorsInRadians(currentLineElement.GetXAxis(), fe.GetNormal()) *
                                    180 / System.Math.PI;
                                if (angle < _recognitionTools.JointFinder.AngleTolerance ||
                                    angle > 180 - _recognitionTools.JointFinder.AngleTolerance && angle <= 180)
                                {
                                    return 0;
                                }
                            }
                        }
                    }
                }
            }

            foreach (var lineElement in lineElements)
            {
                // Only elements in the allowed set can extend the chain.
                if (!elements.Contains(lineElement.Id)) continue;
                
                var lineElementDirection = CalculateDirection(lineElement);

                if (!Vector.IsSameDirections(lineElementDirection, direction, _recognitionTools.JointFinder.AngleTolerance)) continue;

                // Skips an element joining the same two nodes as elem, in either order, so the
                // walk never hops onto an overlapping element.
                if (lineElement.Nodes[0].Id == elem.Nodes[0].Id &&
                    lineElement.Nodes[1].Id == elem.Nodes[1].Id ||
                    lineElement.Nodes[1].Id == elem.Nodes[0].Id &&
                    lineElement.Nodes[0].Id == elem.Nodes[1].Id)
                    continue;

                // The first qualifying element, in the node's element order, is taken.
                return lineElement.Id;
            }

            return 0;
        }

        /// <summary>
        /// Neighbour lookup used when splitting by break points. The walk stops at a node where the
        /// parent has a break point flagged to split. Otherwise it applies the same element-set,
        /// direction and overlap tests as GetLineElemByFirstNodeAndDirection.
        /// </summary>
        private int GetLineElemByFirstNodeAndDirectionBreakPoint(IModel model, IElement elem, int nodeId,
            EntitySet elements, IBeamMember? parent = null)
        {
            var direction = CalculateDirection(elem);

            var ids = model.ElementsInNode[nodeId];

            var lineElements = new List<IElement>();
            var faceElements = new List<IElement>();
            foreach (var id in ids)
            {
                if (id == elem.Id) continue;
                var current = model.Elements.GetById(id);
                if (IsLineElem(current.Property.Type))
                {
                    lineElements.Add(current);
                }

                if(current.DaltedorTopology == DaltedorElementTopology.Plane)
                    faceElements.Add(current);
            }
            
            if (parent != null)
            {
                // The non-short-circuit & tests both conditions for every point. A point must
                // match the node and be flagged to split.
                if (parent.BreakPoints.Any(point => point.NodeId == nodeId & point.Split))
                {
                    return 0;
                }
            }
            
            foreach (var lineElement in lineElements)
            {
                if (!elements.Contains(lineElement.Id)) continue;
                
                var lineElementDirection = CalculateDirection(lineElement);

                if (!Vector.IsSameDirections(lineElementDirection, direction, _recognitionTools.JointFinder.AngleTolerance)) continue;

                if (lineElement.Nodes[0].Id == elem.Nodes[0].Id &&
                    lineElement.Nodes[1].Id == elem.Nodes[1].Id ||
                    lineElement.Nodes[1].Id == elem.Nodes[0].Id &&
                    lineElement.Nodes[0].Id == elem.Nodes[1].Id)
                    continue;

                return lineElement.Id;
            }
            
            return 0;
        }

        /// <summary>
        /// Shape elements use their x-axis with offsets applied. Other elements use the vector from
        /// the second node to the first. The result is compared only for direction within the angle
        /// tolerance.
        /// </summary>
        private static double[] CalculateDirection(IElement elem)
        {
            if (elem is IShapeElement shapeElement)
            {
                return new Vector(shapeElement.GetXAxisWithOffset(), true).Xyz;
            }

            var xyz = elem.Nodes[0].Xyz;
            var xyz2 = elem.Nodes[1].Xyz;
            return new Vector(xyz[0] - xyz2[0], xyz[1] - xyz2[1], xyz[2] - xyz2[2], true).Xyz;
        }

        private static bool IsLineElem(FemPropertyType propertyType)
        {
            // Rod, beam, tube and bar properties count as line elements; every other property type
            // is left out of walks.
            return propertyType == FemPropertyType.Rod | propertyType == FemPropertyType.Beam |
                   propertyType == FemPropertyType.Tube | propertyType == FemPropertyType.Bar;
        }

        /// <summary>
        /// Fills the per-element cache. It throws before the try when there are no members, returns
        /// at once when the cache exists, and clears the cache and returns false on any exception.
        /// Example: a two-element member with zero user length, computed length 6.0 and factor 0.7
        /// writes 6.0 and 0.7 for both elements.
        /// </summary>
        private bool Execute()
        {
            if (BeamMembers.Count == 0) throw new ExceptionCalculationError(string.Format(SharedResources.Properties.Resources.Load_IsEmpty, EntityTypeIdTitle));

            try
            {
                if (_resultValues != null)
                {
                    return true;
                }

                // Sized by the largest element id plus one so ids index directly. Only existing
                // elements get an entry, which starts at zeros.
                _resultValues = new float[_model.Elements.MaximumId + 1][];
                foreach (var element in _model.Elements)
                {
                    _resultValues[element.Id] = new float[3];
                }

                foreach (var member in BeamMembers)
                {
                    // Unsplit members write their own values. Split members write their sub
                    // members' values. An element listed in several members keeps the last write.
                    if (member.SubMembers.Count == 0)
                    {
                        foreach (var id in member.ElementsIds)
                        {
                            // A user length within 1e-10 of zero counts as unset, and the computed
                            // length is used instead.
                            _resultValues[id][0] = member.UserLength.IsZero(1e-10)
                                ? (float) member.CalculateLength(_model)
                                : (float) member.UserLength;
                            _resultValues[id][1] = (float) member.LengthFactor;
                            // The Cm type is stored as its numeric enum value in the float slot.
                            _resultValues[id][2] = (int) member.CmCalculationType;
                        }
                    }
                    else
                    {
                        foreach (var subMember in member.SubMembers)
                        {
                            foreach (var id in subMember.ElementsIds)
                            {
                                _resultValues[id][0] = subMember.UserLength.IsZero(1e-10)
                                    ? (float) subMember.CalculateLength(_model)
                                    : (float) subMember.UserLength;
                                _resultValues[id][1] = (float) subMember.LengthFactor;
                                _resultValues[id][2] = (int) subMember.CmCalculationType;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                _resultValues = null;
                return false;
            }


            return true;
        }

        public void ClearResults()
        {
            _resultValues = null;
        }
        
        /// <summary>
        /// Computes the cache on first use. The parameter is cast to an index into the three-value
        /// entry. Elements in no member return 0. A missing entry or an index outside the entry
        /// raises ExceptionCalculationError.
        /// </summary>
        public float GetResult(int elementId, BeamMemberParameter parameter)
        {
            if (_resultValues == null)
            {
                if (!Execute())
                    throw new ExceptionCalculationError("Beam Member Finder error");
            }

            if (_resultValues?[elementId] == null) throw new ExceptionCalculationError("Beam Member Finder error");
            try
            {
                return _resultValues[elementId][(int) parameter];
            }
            catch (Exception)
            {
                throw new ExceptionCalculationError("Beam Member Finder error");
            }
        }

        /// <summary>
        /// Refreshes every member's and sub member's element ids against the model. One running
        /// index is shared across all members and another across all sub members. Pieces and
        /// members left with no elements are then removed, and the cache is cleared.
        /// </summary>
        public void UpdateElementsIds(IModel model)
        {
            var memberItemIndex = 0;
            var subMemberItemIndex = 0;
            for (var i = 0; i < BeamMembers.Count; i++)
            {
                BeamMembers[i].UpdateElementsIDs(model, ref memberItemIndex);

                foreach (var member in BeamMembers[i].SubMembers)
                {
                    member.UpdateElementsIDs(model, ref subMemberItemIndex);
                }
            }

            var count = BeamMembers.Count;

            var notRelevant = new List<int>();
            // Iterates backwards and collects ids, so removal happens only after the scan.
            for (var i = count - 1; i >= 0; i--)
            {
                var count2 = BeamMembers[i].SubMembers.Count;
                var toRemove = new List<int>();
                for (var j = count2 - 1; j >= 0; j--)
                {
                    if (BeamMembers[i].SubMembers[j].ElementsIds.Count == 0)
                    {
                        toRemove.Add(BeamMembers[i].SubMembers[j].Id);
                    }
                }

                BeamMembers[i].SubMembers.RemoveRange(toRemove.Distinct().ToList());

                // A member with no elements of its own is removed even if some sub members still
                // hold elements.
                if (BeamMembers[i].ElementsIds.Count == 0)
                {
                    notRelevant.Add(BeamMembers[i].Id);
                }
            }

            BeamMembers.RemoveRange(notRelevant.Distinct().ToList());
            _resultValues = null;
        }

        /// <summary>
        /// Presets for non-Custom types. Y sets 2Dy, 3D and beam-plate breaks. Z sets 2Dz, 3D and
        /// beam-plate breaks. Torsional sets 2Dy, 2Dz, 2Du, 3D and beam-plate breaks. The 1D and
        /// user-joint breaks are cleared, and plate flags are left unchanged. Custom copies the
        /// given options, or keeps the current ones when none are given.
        /// </summary>
        public void SetBreakOptions(BeamMemberLengthType type, BeamMemberBreakOptions? options = null)
        {
            if (type != BeamMemberLengthType.Custom)
            {
                BreakOptions.BreakJoint1D = false;
                BreakOptions.BreakJoint2Dy = type == BeamMemberLengthType.Y | type == BeamMemberLengthType.Torsional;
                BreakOptions.BreakJoint2Dz = type == BeamMemberLengthType.Z | type == BeamMemberLengthType.Torsional;
                BreakOptions.Break2Du = type == BeamMemberLengthType.Torsional;
                BreakOptions.BreakJoint3D = true;
                BreakOptions.BreakBeamPlate = true;
                BreakOptions.BreakUserJoints = false;
            }
            else
            {
                if(options != null)
                    BreakOptions.SetOptions(options);
            }

            LengthType = type;
        }

        /// <summary>
        /// Releases the model, tools and member collection after the base disposal. BeamMembers
        /// becomes null.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            _model = null;
            _recognitionTools = null;
            if (BeamMembers == null) return;
            BeamMembers.Clear();
            BeamMembers = null;
        }

        /// <summary>
        /// Removes every member whose Modified flag is false. Removed ones are not added to
        /// RemovedBeamMembers.
        /// </summary>
        public void RemoveAllNotModifiedMembers()
        {
            var toDelete = new List<int>();
            for (var i = BeamMembers.Count - 1; i >= 0; i--)
            {
                if (!BeamMembers[i].Modified)
                    toDelete.Add(BeamMembers[i].Id);
            }

            BeamMembers.RemoveRange(toDelete);
        }

        /// <summary>
        /// Matches by the member type's Equals, not by reference or id.
        /// </summary>
        public IBeamMember? GetRelatedMember(IBeamMember member)
        {
            return BeamMembers.FirstOrDefault(current => current.Equals(member));
        }

        /// <summary>
        /// Top-level members that have a break point at the given node.
        /// </summary>
        public List<IBeamMember> GetJointRelatedMembers(int nodeId)
        {
            return BeamMembers
                    .Where(m => m.ParentId == 0)
                    .Where(member => member.IsBreakPointExist(nodeId))
                    .ToList()
                ;
        }

        /// <summary>
        /// Recognize all SUB members
        /// </summary>
        /// <param name="parentMembers"></param>
        /// <param name="joints"></param>
        public void RecognizeSubMembers(IEnumerable<IBeamMember> parentMembers,
            Dictionary<int, IComplexJoint> joints)
        {
            foreach (var member in parentMembers)
            {
                if (BeamMembers.Contains(member.Id)) continue;

                var beamMember = (BeamMember) member.Clone();
                if (!beamMember.Modified)
                {
                    FindSubBeamMembers(beamMember);
                    beamMember.FindAllBreakPoints(_model, joints);
                    if (beamMember.SubMembers.Count == 0)
                        CalculateLengthFactor(beamMember);
                }

                SetTitleForBeamMember(beamMember);
                BeamMembers.Add(beamMember);
            }
        }

        public event BeamMemberUpdatedEventHandler BeamMemberUpdated;

        /// <summary>
        /// Copies settings from an obsolete finder. Its undefined-joint flag becomes the 2Du break
        /// and its plate-joint flag becomes the beam-plate break. Members with a known id are
        /// merged into the existing member; others are created and then imported.
        /// </summary>
        public void Import(IBeamMemberFinderObsolete oldBeamMemberFinder)
        {
            Id = oldBeamMemberFinder.Id;
            Title = oldBeamMemberFinder.Title;
            Description = oldBeamMemberFinder.Description;
            BreakJoint1D = oldBeamMemberFinder.BreakJoint1D;
            BreakJoint2Dy = oldBeamMemberFinder.BreakJoint2Dy;
            BreakJoint2Dz = oldBeamMemberFinder.BreakJoint2Dz;
            BreakJoint2Du = oldBeamMemberFinder.BreakJointUndefined;
            BreakJoint3D = oldBeamMemberFinder.BreakJoint3D;
            BreakBeamPlate = oldBeamMemberFinder.BreakPlateJoint;
            LengthType = oldBeamMemberFinder.LengthType;

            foreach (var bm in oldBeamMemberFinder.BeamMembers)
            {
                if (BeamMembers.Contains(bm.Id))
                {
                    BeamMembers.GetById(bm.Id).Import(bm, true);
                }
                else
                {
                    Location startNode = null!;
                    Location endNode = null!;
                    // A node missing from the model gives a default location instead of failing.
                    startNode = _model.Nodes.GetById(bm.StartNodeId) != null
                        ? new Location(_model.Nodes.GetById(bm.StartNodeId).Xyz)
                        : new Location();
                    endNode = _model.Nodes.GetById(bm.EndNodeId) != null
                        ? new Location(_model.Nodes.GetById(bm.EndNodeId).Xyz)
                        : new Location();


                    var member = new BeamMember(bm.Id, bm.Title, bm.ElementsIds, bm.StartNodeId, bm.EndNodeId,
                        startNode, endNode);
                    member.Import(bm, true);

                    BeamMembers.Add(member);
                }
            }
        }

        /// <summary>
        /// Replaces all members with clones of the given ones, each with break points found from
        /// the given joints. Sub members are not recomputed here.
        /// </summary>
        public void SetParentMembers(IEnumerable<IBeamMember> beamMembers, Dictionary<int, IComplexJoint> joints)
        {
            BeamMembers.Clear();
            var temp = new List<IBeamMember>();
            foreach (var member in beamMembers)
            {
                var newMember = (BeamMember) member.Clone();
                newMember.FindAllBreakPoints(_model, joints);
                temp.Add(newMember);
            }

            BeamMembers.AddRange(temp);
        }

        /// <summary>
        /// Returns unsplit members, and pieces of split members, whose every element is in the
        /// given ids. A candidate with no elements also qualifies, because All is true for an empty
        /// list.
        /// </summary>
        public IEnumerable<ISubMember> GetMembersByElementsIdsAllInMember(int[] elementIds)
        {
            var elementsHash = new HashSet<int>(elementIds);
            var res = new List<ISubMember>();

            foreach (var member in BeamMembers)
            {
                if (member.SubMembers.Count == 0)
                {
                    if(member.ElementsIds.All(id => elementsHash.Contains(id)))
                        res.Add(member);
                }
                else
                {
                    res.AddRange(member.SubMembers.Where(subMember => subMember.ElementsIds.All(id => elementsHash.Contains(id))));
                }
            }
            

            return res;
        }

        /// <summary>
        /// Like GetMembersByElementsIdsAllInMember, but one shared element is enough. A candidate
        /// with no elements never qualifies.
        /// </summary>
        public IEnumerable<ISubMember> GetMembersByElementsIdsAnyInMember(int[] elementIds)
        {
            var elementsHash = new HashSet<int>(elementIds);
            var res = new List<ISubMember>();

            foreach (var member in BeamMembers)
            {
                if (member.SubMembers.Count == 0)
                {
                    if(member.ElementsIds.Any(id => elementsHash.Contains(id)))
                        res.Add(member);
                }
                else
                {
                    res.AddRange(member.SubMembers.Where(subMember => subMember.ElementsIds.Any(id => elementsHash.Contains(id))));
                }
            }
            

            return res;
        }

        /// <summary>
        /// Replaces the finder whose Settings drive the titles.
        /// </summary>
        public void SetParentMemberFinder(IBeamMemberFinderMultiple parentFinder)
        {
            _bmf = parentFinder;
        }

        /// <summary>
        /// Copies current node coordinates into the start and end locations of every member and sub
        /// member.
        /// </summary>
        public void UpdateLocations()
        {
            foreach (var member in BeamMembers)
            {
                UpdateMemberLocations(member);
                foreach (var subMember in member.SubMembers)
                {
                    UpdateMemberLocations(subMember);
                }
            }
        }

        /// <summary>
        /// Parent id 0 means a top-level lookup by id. Otherwise each member contributes its
        /// pieces, or itself when unsplit, and the first with a matching parent id and id is
        /// returned.
        /// </summary>
        public ISubMember GetSubMemberByIdAndParentId(int id, int parentId)
        {
            if (parentId == 0)
                return BeamMembers.GetById(id);
            
            return
                BeamMembers?.SelectMany(member =>
                    (member.SubMembers != null && member.SubMembers.Count != 0
                        ? member.SubMembers
                        : new CollectionIdTitle<ISubMember>() {member})
                    ).FirstOrDefault(member => member.ParentId == parentId && member.Id == id);
        }

        /// <summary>
        /// The join check uses the passed members, but the join itself acts on the instances held
        /// in BeamMembers, found by id.
        /// </summary>
        public void JoinMemers(IBeamMember member1, IBeamMember member2)
        {
            if (!member1.CanBeJoined(member2)) return;

            var m1 = BeamMembers.GetById(member1.Id);
            var m2 = BeamMembers.GetById(member2.Id);
            
            m1.Join(_model, m2);
        }

        /// <summary>
        /// A node missing from the model leaves that location unchanged.
        /// </summary>
        private void UpdateMemberLocations(ISubMember member)
        {
            var startNode = _model.Nodes.GetById(member.StartNodeId);
            if (startNode != null)
                member.StartLocation.Xyz = startNode.Xyz;

            var endNode = _model.Nodes.GetById(member.EndNodeId);
            if (endNode != null)
                member.EndLocation.Xyz = endNode.Xyz;
        }

        /// <summary>
        /// Ids of members or pieces that touch any given element. Unsplit members report their own
        /// id, split members report their pieces' ids.
        /// </summary>
        public IEnumerable<int> GetEntitiesByElementId(IEnumerable<int> elementIds)
        {
            var members = GetMembersByElementsIdsAnyInMember(elementIds.ToArray());
            return members.Select(m=>m.Id);
        }

    }
}
