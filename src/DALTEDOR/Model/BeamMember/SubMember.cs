/*
 * Represents one sub-member of a beam member: a run of line elements between a start node and an
 * end node, with its parent id, effective length factor, user length override, Cm type, support
 * type and deflection limit. After the mesh changes, UpdateElementsIDs and UpdateMesh re-derive
 * ElementsIds and the end node ids from the model's node-to-element map. The lengths, slenderness,
 * centres, support types and comparisons that follow all read that shared state. LoadData must
 * read fields in exactly the order Save writes them, and the trailing fields are read only when
 * the session's file version or update number is high enough.
 */
using DALTEDOR.ApplicationLevel;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Collections.Enums;
using SharedResources.Message;
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ModelInterface;
using Resources = SharedResources.Properties.Resources;
using ModelInterface.Node;
using ModelInterface.Elements;
using ModelInterface.Property;
using System.IO;
using ModelInterface.Beam_Member_Finders;
using ModelInterface.Beam_Member_Finders_Obsolete;
using ModelInterface.Joint_Finder;
using System.ComponentModel;
using DALTEDOR.Collections.Enums;

namespace DALTEDOR.Model.BeamMember
{
    public class SubMember : EntityIdTitle, ISubMember
    {
        /// <summary>
        /// Backing field for ParentId, assigned directly in the constructors, Edit and LoadData, so
        /// an override of the virtual ParentId setter is not called from those paths.
        /// </summary>
        private int _parentId;

        #region ISubMember

        /// <summary>
        /// Edit stores clones of the source locations, while LoadData writes X, Y and Z into the
        /// existing objects, so both locations must be non-null before LoadData reads a file with
        /// update number 88 or higher.
        /// </summary>
        public ILocation StartLocation { get; set; }

        public ILocation EndLocation { get; set; }

        /// <summary>
        /// Order matters: CalculateSlenderness takes the property of the first id, and Save writes
        /// ids in list order. LoadData appends to this list, so it must already exist.
        /// </summary>
        public List<int> ElementsIds { get; set; }

        /// <summary>
        /// A value of 0 means no node is assigned; UpdateElementsIDs sets both end ids to 0 when
        /// either node is missing from the mesh.
        /// </summary>
        public int StartNodeId { get; set; }

        public int EndNodeId { get; set; }

        public virtual int ParentId
        {
            get { return _parentId; }
            set { _parentId = value; }
        }

        public override EntityType EntityType { get { return EntityType.BeamMember; } }

        public override string EntityTypeDescription { get { return Resources.SubMember; } }

        /// <summary>
        /// Multiplies the length in CalculateSlenderness; CalculateEffectiveLengthFactor sets it to
        /// 1.0 or 2.0.
        /// </summary>
        public double LengthFactor { get; set; }

        /// <summary>
        /// When non-zero, CalculateLength and GetLengthDescription use this value in place of the
        /// summed element lengths.
        /// </summary>
        public double UserLength { get; set; }

        public virtual bool Modified { get; set; }

        /// <summary>
        /// GetValue reports this as the enum's integer value plus one.
        /// </summary>
        public CmCalculationTypeEnum CmCalculationType { get; set; } = CmCalculationTypeEnum.A;

        public string UserTitle { get; set; } = string.Empty;

        public double AllowableDeflectionLimit { get; set; } = 200d;

        /// <summary>
        /// The title is the resource name followed by "parent.id"; for example, parent 4 and id 2
        /// give "... 4.2". Node ids start at 0 until a mesh update fills them in.
        /// </summary>
        public SubMember(int id, int parentId, ILocation startLocation, ILocation endLocation) : base(id)
        {
            _parentId = parentId;
            Title = Resources.SubMember + " " + parentId + "." + id;
            ElementsIds = new List<int>();
            StartNodeId = 0;
            EndNodeId = 0;
            StartLocation = startLocation;
            EndLocation = endLocation;
        }

        /// <summary>
        /// The given element list is stored by reference, not copied, so later changes the caller
        /// makes to it also change this member.
        /// </summary>
        public SubMember(int id, int parentId, int startNodeId, int endNodeId, List<int> elementIds, ILocation startLocation, ILocation endLocation) : base(id)
        {
            _parentId = parentId;
            Title = Resources.SubMember + " " + parentId + "." + id;
            ElementsIds = elementIds;
            StartNodeId = startNodeId;
            EndNodeId = endNodeId;
            StartLocation = startLocation;
            EndLocation = endLocation;
        }

        /// <summary>
        /// Used by Clone; Edit copies every field, puts the ids in a new list and clones both
        /// locations, so the copy shares no list or location with this instance.
        /// </summary>
        private SubMember(ISubMember member) : base(member.Id)
        {
            Edit(member);
        }

        /// <summary>
        /// Builds a sub-member from the obsolete interface. Element ids go into a fresh list, and
        /// the caller supplies the locations. Modified, UserTitle, UserSupportType and
        /// AllowableDeflectionLimit keep their defaults.
        /// </summary>
        public SubMember(ISubBeamMemberObsolete subMember, ILocation startLocation, ILocation endLocation) : base(subMember.Id)
        {
            Title = subMember.Title;
            Description = subMember.Description;
            StartNodeId = subMember.StartNodeId;
            EndNodeId = subMember.EndNodeId;
            _parentId = subMember.ParentId;
            LengthFactor = subMember.LengthFactor;
            UserLength = subMember.UserLength;
            CmCalculationType = subMember.CmCalculationType;

            ElementsIds = new List<int>();
            ElementsIds.AddRange(subMember.ElementsIds);

            StartLocation = startLocation;
            EndLocation = endLocation;
        }

        /// <summary>
        /// Runs the base edit and, when the entity is also an ISubMember, the full field copy
        /// below.
        /// </summary>
        public override void Edit(IEntityId entity)
        {
            base.Edit(entity);

            ISubMember member = entity as ISubMember;
            if (member != null)
                Edit(member);
        }

        /// <summary>
        /// Gives this instance its own new element list and cloned locations, so later edits to the
        /// source do not reach it. Both source locations must be non-null for Clone to succeed.
        /// </summary>
        public void Edit(ISubMember member)
        {
            base.Edit(member);
            Title = member.Title;
            Description = member.Description;
            StartNodeId = member.StartNodeId;
            EndNodeId = member.EndNodeId;
            _parentId = member.ParentId;
            LengthFactor = member.LengthFactor;
            UserLength = member.UserLength;
            CmCalculationType = member.CmCalculationType;
            Modified = member.Modified;

            ElementsIds = new List<int>();
            ElementsIds.AddRange(member.ElementsIds);

            StartLocation = member.StartLocation.Clone();
            EndLocation = member.EndLocation.Clone();

            UserSupportType = member.UserSupportType;
            AllowableDeflectionLimit = member.AllowableDeflectionLimit;
        }

        /// <summary>
        /// Gives 2.0 only when the joint finder uses constraints and a joint exists at either node
        /// whose single type is Free. Otherwise it gives 1.0; for example, if UseConstraints is
        /// false the result is 1.0 whatever the joints are.
        /// </summary>
        public void CalculateEffectiveLengthFactor(IJointFinder jointFinder, int node1Id, int node2Id)
        {
            var node1Joint = jointFinder.GetJointByNodeId(node1Id);
            var node2Joint = jointFinder.GetJointByNodeId(node2Id);
            if (jointFinder.UseConstraints && ((node1Joint != null && node1Joint.GetSingleType() == ElementJointType.Free) || (node2Joint != null && node2Joint.GetSingleType() == ElementJointType.Free)))
            {
                LengthFactor = 2.0;
            }
            else
                LengthFactor = 1.0;
        }

        /// <summary>
        /// Returns the midpoint of the start and end nodes; for example, (0,0,0) and (4,2,0) give
        /// (2,1,0). If either node is missing, it returns a zero array of length three.
        /// </summary>
        public double[] CalculateBeamMemberCenter(IModel model)
        {
            INode node1 = model.Mesh.Nodes.GetById(StartNodeId);
            INode node2 = model.Mesh.Nodes.GetById(EndNodeId);
            if (node1 == null || node2 == null)
            {
                return new double[3];
            }
            return new double[] { (node2.X + node1.X) / 2.0, (node2.Y + node1.Y) / 2.0, (node2.Z + node1.Z) / 2.0 };
        }

        public double GetValue(IModel model, BeamMemberValueType type)
        {
            switch (type)
            {
                // Length comes from CalculateLength, so a non-zero UserLength is returned as it
                // stands.
                case BeamMemberValueType.Lenght:
                    return CalculateLength(model);
                case BeamMemberValueType.LengthFactor:
                    return LengthFactor;
                case BeamMemberValueType.Slenderness:
                    return 0;
                case BeamMemberValueType.CmType:
                    return (int)CmCalculationType + 1;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Keeps only the ids that Mesh.Elements.GetEntities returns for the current list. The
        /// counter rises at most once per call: once if the element count changed, and once if an
        /// end node is gone, unless it already rose. For example, one deleted element plus a
        /// missing start node adds 1, not 2.
        /// </summary>
        public virtual void UpdateElementsIDs(IModel model, ref int problematicMembersCount)
        {
            try
            {
                // Snapshot used to tell whether this call has already counted the member.
                int problematicMembersCount0 = problematicMembersCount;

                int beforeUpdateElementsCount = ElementsIds.Count;
                ElementsIds = model.Mesh.Elements.GetEntities(ElementsIds).Select(element => element.Id).ToList();
                int currentElementsCount = ElementsIds.Count;
                if (currentElementsCount != beforeUpdateElementsCount) problematicMembersCount++;
                // When either end node no longer exists, both ids are reset to 0 so that later
                // code treats the member as unanchored.
                if (model.Mesh.Nodes.GetById(StartNodeId) == null || model.Mesh.Nodes.GetById(EndNodeId) == null)
                {
                    StartNodeId = 0;
                    EndNodeId = 0;
                    if (problematicMembersCount == problematicMembersCount0) problematicMembersCount++;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and shown without being rethrown, so the ids and counter
                // may be left partly updated.
                Logger.Log(ex);
                Msg.Errors(ex.Message, false);
            }
        }
        
        /// <summary>
        /// Re-derives the end nodes and ElementsIds after the mesh changes. If an end node is
        /// missing, the ends come from the ordered node chain of the current elements. If both ends
        /// exist, the method returns early when one element joins them. Otherwise it walks inward
        /// from both ends, collecting line elements aligned with the member.
        /// </summary>
        public virtual void UpdateMesh(IModel model, IJointFinder jointFinder)
        {
            // Update elements ids for member
            try
            {
                INode startNode = model.Mesh.Nodes.GetById(StartNodeId);
                INode endNode = model.Mesh.Nodes.GetById(EndNodeId);
                if (startNode == null || endNode == null)
                {
                    // The first and last entries of the ordered node chain become the new ends.
                    // With fewer than two nodes the ids stay unchanged, and the null check that
                    // follows ends the update.
                    var connectedNodeIds = model.GetNodesByElements(ElementsIds);
                    var orderedIdsList = model.GetOrderedNodes(connectedNodeIds, new HashSet<int>(ElementsIds));
                    if (orderedIdsList.Count >= 2)
                    {
                        StartNodeId = orderedIdsList[0];
                        EndNodeId = orderedIdsList[orderedIdsList.Count - 1];
                    }
                    startNode = model.Mesh.Nodes.GetById(StartNodeId);
                    endNode = model.Mesh.Nodes.GetById(EndNodeId);
                    if (startNode == null || endNode == null)
                        return;
                }
                else
                {
                    // one connecting elem
                    int[] elemIdsBetweenNodes = model.ElementsInNode[StartNodeId].Intersect(model.ElementsInNode[EndNodeId]).ToArray();
                    // Exactly one element shared by both end nodes means the member is that single
                    // element.
                    if (elemIdsBetweenNodes.Length == 1)
                    {
                        ElementsIds.Clear();
                        ElementsIds.Add(elemIdsBetweenNodes[0]);
                        return;
                    }
                    // Takes the member's own elements touching each end. If either end has more or
                    // fewer than one, the ends are ambiguous and are recomputed from the ordered
                    // chain.
                    int[] elemIdsStartInside = model.ElementsInNode[StartNodeId].Intersect(ElementsIds).ToArray();
                    int[] elemIdsEndInside = model.ElementsInNode[EndNodeId].Intersect(ElementsIds).ToArray();
                    if (elemIdsStartInside.Length != 1 || elemIdsEndInside.Length != 1)
                    {
                        var connectedNodeIds = model.GetNodesByElements(ElementsIds);
                        var orderedIdsList = model.GetOrderedNodes(connectedNodeIds, new HashSet<int>(ElementsIds));
                        if (orderedIdsList.Count >= 2)
                        {
                            StartNodeId = orderedIdsList[0];
                            EndNodeId = orderedIdsList[orderedIdsList.Count - 1];
                        }
                        startNode = model.Mesh.Nodes.GetById(StartNodeId);
                        endNode = model.Mesh.Nodes.GetById(EndNodeId);
                        if (startNode == null || endNode == null)
                            return;
                    }
                    else if (elemIdsStartInside[0] == elemIdsEndInside[0])
                    {
                        // A single member element at each end that is the same element means the
                        // member consists of that element alone.
                        ElementsIds.Clear();
                        ElementsIds.Add(elemIdsStartInside[0]);
                        return;
                    }
                }
                // The member's direction and straight end-to-end distance serve as filters for
                // every candidate element in the walk.
                double[] memberVector = Vector.GetVectorOfTwoPoints(startNode.Xyz, endNode.Xyz);
                double memberLength = Vector.Length(startNode.Xyz, endNode.Xyz);

                // Two cursors move toward each other: currentNodeId from the start and
                // desiredNodeId from the end. Each round, each cursor steps to the far node of
                // every accepted element. The walk stops after a round that accepts nothing, and
                // visited ids keep elements from being added twice or the walk from looping.
                int currentNodeId = startNode.Id;
                int desiredNodeId = endNode.Id;
                List<int> resultElemsIds = new List<int>();
                HashSet<int> alreadyVisitedElements = new HashSet<int>();
                while (true)
                {
                    List<int> elemsToAdd = new List<int>();
                    if (currentNodeId == 0 || desiredNodeId == 0)
                    {
                        Logger.Log("");
                    }
                    List<IElement> connectedElemsStart = model.Mesh.Elements.GetEntities(model.ElementsInNode[currentNodeId]);
                    foreach (IElement connectedElem in connectedElemsStart)
                    {
                        if (alreadyVisitedElements.Contains(connectedElem.Id))
                        {
                            continue;
                        }
                        ILineElement lineElement = connectedElem as ILineElement;
                        if (lineElement == null)
                        {
                            continue;
                        }
                        if (!IsLineElem(lineElement.Property.Type)) continue;
                        // Only elements that Vector.IsSameDirections finds aligned with the member
                        // vector are followed.
                        if (!Vector.IsSameDirections(lineElement.GetXAxis(), memberVector, 3)) continue;
                        // l is the distance from the element's nearer node to the end node, and it
                        // must be below the member length. For example, with a length of 10, an
                        // element behind the start whose nodes are 10 and 12 from the end gives l
                        // = 10 and is rejected.
                        double l = System.Math.Min(Vector.Length(lineElement.Nodes[0].Xyz, endNode.Xyz), Vector.Length(lineElement.Nodes[1].Xyz, endNode.Xyz));
                        if (l < memberLength)
                        {
                            elemsToAdd.Add(connectedElem.Id);
                            alreadyVisitedElements.Add(connectedElem.Id);
                            // The cursor moves during the foreach, but the candidates for this
                            // round were fetched before the move, so the next node's elements are
                            // seen only in the next round.
                            currentNodeId = connectedElem.NodesIDs.Except(new[] { currentNodeId }).FirstOrDefault();
                        }
                    }
                    // Mirrors the start-side step from the end cursor, measuring candidates
                    // against the start node instead.
                    List<IElement> connectedElemsEnd = model.Mesh.Elements.GetEntities(model.ElementsInNode[desiredNodeId]);
                    foreach (IElement connectedElem in connectedElemsEnd)
                    {
                        if (alreadyVisitedElements.Contains(connectedElem.Id))
                        {
                            continue;
                        }
                        ILineElement lineElement = connectedElem as ILineElement;
                        if (lineElement == null)
                        {
                            continue;
                        }
                        if (!IsLineElem(lineElement.Property.Type)) continue;
                        if (!Vector.IsSameDirections(lineElement.GetXAxis(), memberVector, 3)) continue;
                        double l = System.Math.Min(Vector.Length(lineElement.Nodes[0].Xyz, startNode.Xyz), Vector.Length(lineElement.Nodes[1].Xyz, startNode.Xyz));
                        if (l < memberLength)
                        {
                            elemsToAdd.Add(connectedElem.Id);
                            alreadyVisitedElements.Add(connectedElem.Id);
                            desiredNodeId = connectedElem.NodesIDs.Except(new[] { desiredNodeId }).FirstOrDefault();
                        }
                    }
                    
                    // Ids are stored round by round, start side before end side, so the result is
                    // not in chain order.
                    if (elemsToAdd.Count == 0)
                    {
                        break;
                    }
                    resultElemsIds.AddRange(elemsToAdd);
                }
                // ElementsIds is replaced only after the walk completes; an exception thrown
                // earlier leaves the previous list in place.
                ElementsIds.Clear();
                ElementsIds.AddRange(resultElemsIds);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                Msg.Errors(ex.Message, false);
            }
        }

        /// <summary>
        /// Property types that the UpdateMesh walk accepts as part of a member: Beam, Rod, Link and
        /// Plate.
        /// </summary>
        private bool IsLineElem(FemPropertyType propertyType)
        {
            return propertyType == FemPropertyType.Beam ||
                   propertyType == FemPropertyType.Rod || propertyType == FemPropertyType.Link ||
                   propertyType == FemPropertyType.Plate;
        }

        #endregion ISubMember

        #region IClone

        /// <summary>
        /// Returns an independent copy through the private constructor, with its own id list and
        /// cloned locations.
        /// </summary>
        public override IEntityId Clone()
        {
            SubMember member = new SubMember(this);
            return member;
        }

        #endregion IClone

        #region IDisposable Support

        /// <summary>
        /// After disposal ElementsIds is null, so methods that read it must not be called on a
        /// disposed member.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (ElementsIds != null)
                {
                    ElementsIds.Clear();
                    ElementsIds = null;
                }
            }
        }

        #endregion IDisposable Support

        #region ISaveBinaryCommon

        /// <summary>
        /// A user length is marked with a trailing "*"; for example, 3.5 gives "3.5*". Otherwise
        /// the computed length is shown.
        /// </summary>
        public virtual string GetLengthDescription(IModel model)
        {
            return UserLength.IsNotZero() ? UserLength + "*" : CalculateLength(model).ToString();
        }

        /// <summary>
        /// Gives "parent.id", for example "4.2", or only the id when ParentId is 0.
        /// </summary>
        public string GetIdDescription()
        {
            return ParentId != 0 ? ParentId + "." + Id : Id.ToString();
        }

        public string GetCmCalculationTypeDescription()
        {
            return CmCalculationType.ToString();
        }

        /// <summary>
        /// Midpoint of the two end nodes, or a zero array of length three when either node is
        /// missing.
        /// </summary>
        public double[] CalculateCenter(IModel model)
        {
            INode node1 = model.Mesh.Nodes.GetById(StartNodeId);
            INode node2 = model.Mesh.Nodes.GetById(EndNodeId);
            if (node1 == null || node2 == null)
            {
                return new double[3];
            }
            return new double[] { (node2.X + node1.X) / 2.0, (node2.Y + node1.Y) / 2.0, (node2.Z + node1.Z) / 2.0 };
        }

        /// <summary>
        /// A non-empty UserTitle takes precedence. The setter writes only the base title, so Save
        /// writes the displayed title, which may be UserTitle, in the Title slot.
        /// </summary>
        public override string Title
        {
            get
            {
                if (!string.IsNullOrEmpty(UserTitle))
                    return UserTitle;
                
                return base.Title;
            }
            set { base.Title = value; }
        }

        #endregion ISaveBinaryCommon

        #region Functions

        /// <summary>
        /// Walks from StartNodeId through the member's elements, recording the first unvisited end
        /// nodes of each element and the elements used. It returns the visited nodes for
        /// MeshType.Node and the used element ids otherwise. The node count of the elements caps
        /// the number of iterations, so a broken chain cannot loop forever.
        /// </summary>
        public List<int> GetSorted(IModel model, MeshType meshType = MeshType.Node)
        {
            int currentNode = StartNodeId;
            HashSet<int> alreadyVisitedNodes = new HashSet<int> { StartNodeId };
            int[] nodesNumber = model.GetNodesByElements(ElementsIds);
            HashSet<int> usedElemsIds = new HashSet<int>();
            bool someNodeAdded = false;

            HashSet<int> elementsIds = new HashSet<int>(ElementsIds);
            int iterationIndex = 0;
            // someNodeAdded starts false, so the loop body runs at least once even when the
            // current node already equals EndNodeId.
            while ((currentNode != EndNodeId || !someNodeAdded) && iterationIndex < nodesNumber.Length)
            {
                someNodeAdded = false;
                List<int> elementsWithCurrentNodeIds = model.ElementsInNode[currentNode];
                foreach (int elemId in elementsWithCurrentNodeIds)
                {
                    if (!usedElemsIds.Contains(elemId) && elementsIds.Contains(elemId))
                    {
                        IElement elem = model.Mesh.Elements.GetById(elemId);
                        // Only the first two nodes are used, which are the end nodes of a line
                        // element.
                        foreach (INode node in elem.Nodes.Take(2))
                        {
                            if (!alreadyVisitedNodes.Contains(node.Id))
                            {
                                alreadyVisitedNodes.Add(node.Id);
                                currentNode = node.Id;
                                usedElemsIds.Add(elemId);
                                someNodeAdded = true;
                            }
                        }
                    }
                }
                iterationIndex++;
            }

            if (meshType == MeshType.Node)
            {
                return alreadyVisitedNodes.ToList();
            }
            else
            {
                return usedElemsIds.ToList();
            }
        }

        /// <summary>
        /// Two sub-members are equal when they join the same pair of nodes in either direction; for
        /// example, 3→7 equals 7→3. Ids and element lists are not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            SubMember member = obj as SubMember;
            if (member == null) return false;

            if (StartNodeId == member.StartNodeId && EndNodeId == member.EndNodeId)
                return true;

            return StartNodeId == member.EndNodeId && EndNodeId == member.StartNodeId;
        }

        /// <summary>
        /// Returns false unless the other object is a SubMember whose Modified flag, length factor,
        /// user length, Cm type and computed length all match. Only then are the end nodes compared
        /// in either direction.
        /// </summary>
        public virtual bool IsEqual(IModel model, ISubMember obj)
        {
            SubMember member = obj as SubMember;
            if (member == null) return false;

            if (Modified != member.Modified)
                return false;

            if (!LengthFactor.IsEqual(member.LengthFactor))
                return false;

            if (!UserLength.IsEqual(member.UserLength))
                return false;

            if (CmCalculationType != member.CmCalculationType)
                return false;

            double length = CalculateLength(model);
            double objLength = member.CalculateLength(model);
            if (!length.IsEqual(objLength))
                return false;

            if (StartNodeId == member.StartNodeId && EndNodeId == member.EndNodeId)
                return true;

            return StartNodeId == member.EndNodeId && EndNodeId == member.StartNodeId;
        }

        /// <summary>
        /// A non-zero UserLength wins. Otherwise the method sums the lengths of non-rigid elements,
        /// returns 0 as soon as an id is not a line element, and rounds to three decimals; for
        /// example, 1.2341 + 2.0 gives 3.234.
        /// </summary>
        public double CalculateLength(IModel model)
        {
            if (UserLength.IsNotZero()) return UserLength;

            double length = 0;
            foreach (int elemId in ElementsIds)
            {
                // member has only beams!
                ILineElement elem = model.Mesh.Elements.GetById(elemId) as ILineElement;
                if (elem == null) return 0;
                if (elem.StiffnessBehavior == BeamStiffnessBehaviorType.Rigid) continue;
                length += elem.Length;
            }

            return System.Math.Round(length, 3);
        }

        /// <summary>
        /// Returns 0 unless every element shares one Beam or Rod property that has a ShapeA. The
        /// radius of gyration r = sqrt(I/A) uses Iyy unless Izz is requested; for example, I = 400
        /// and A = 100 give r = 2, and with length 6 and factor 2 the slenderness is 6.
        /// </summary>
        public double CalculateSlenderness(IModel model, InertiaToUse inertiaToUse)
        {
            if(inertiaToUse == InertiaToUse.None)
                return 0;
            if (ElementsIds.Count == 0)
                return 0;
            var firstElem = model.Mesh.Elements.GetById(ElementsIds[0]);
            if (firstElem == null) return 0;
            int firstPropertyId = firstElem.Property.Id;
            for (int i = 1; i <= ElementsIds.Count - 1; i++)
            {
                var elem = model.Mesh.Elements.GetById(ElementsIds[i]);
                if (elem == null || firstPropertyId != elem.Property.Id) return 0;
            }
            var property = model.Properties.GetById(firstPropertyId) as IShapedProperty;
            if (property?.ShapeA == null) return 0;
            if (property.Type != FemPropertyType.Beam && property.Type != FemPropertyType.Rod) return 0;
            double inertia = property.ShapeA.Iyy;
            if (inertiaToUse == InertiaToUse.Izz)
                inertia = property.ShapeA.Izz;
            double radiusOfGyration = System.Math.Sqrt(inertia / property.ShapeA.Area);
            if(radiusOfGyration.IsZero())
                return 0;
            double slenderness = CalculateLength(model) * LengthFactor / radiusOfGyration;
            return System.Math.Round(slenderness, 3);
        }
        
        /// <summary>
        /// Reads the fields in the order Save writes them; fields beyond the original layout depend
        /// on the session's file version or update number. Element ids are appended, not replaced.
        /// Several optional fields are also skipped when the stream has no bytes left.
        /// </summary>
        public virtual bool LoadData(BinaryReader binaryReader)
        {
            Id = binaryReader.ReadInt32();
            Title = binaryReader.ReadString();
            Description = binaryReader.ReadString();
            StartNodeId = binaryReader.ReadInt32();
            EndNodeId = binaryReader.ReadInt32();
            _parentId = binaryReader.ReadInt32();
            int elemCount = binaryReader.ReadInt32();
            for (int j = 0; j < elemCount; j++)
            {
                ElementsIds.Add(binaryReader.ReadInt32());
            }
            
            // Read and discarded, so the reader stays aligned with the placeholder that Save
            // writes.
            int reserved = binaryReader.ReadInt32();
            // Files at version 3050 or lower carry no length factor, so it defaults to 1.0.
            LengthFactor = ApplicationSession.GetInstance().FileVersion > 3050d ? binaryReader.ReadDouble() : 1.0d;
            if (ApplicationSession.GetInstance().FileVersion >= 3500d && binaryReader.BaseStream.Position < binaryReader.BaseStream.Length)
            {
                UserLength = binaryReader.ReadDouble();
            }

            if (ApplicationSession.GetInstance().UpdateNumberInFile >= 29)
            {
                CmCalculationType = (CmCalculationTypeEnum)binaryReader.ReadInt32();
            }

            if (ApplicationSession.GetInstance().UpdateNumberInFile >= 41 && binaryReader.BaseStream.Position < binaryReader.BaseStream.Length)
            {
                Modified = binaryReader.ReadBoolean();
            }

            if (ApplicationSession.GetInstance().UpdateNumberInFile >= 87 && binaryReader.BaseStream.Position < binaryReader.BaseStream.Length)
            {
                UserTitle = binaryReader.ReadString();
            }

            // Values are written into the existing location objects rather than new ones.
            if (ApplicationSession.GetInstance().UpdateNumberInFile >= 88 && binaryReader.BaseStream.Position < binaryReader.BaseStream.Length)
            {
                StartLocation.X = binaryReader.ReadDouble();
                StartLocation.Y = binaryReader.ReadDouble();
                StartLocation.Z = binaryReader.ReadDouble();
                EndLocation.X = binaryReader.ReadDouble();
                EndLocation.Y = binaryReader.ReadDouble();
                EndLocation.Z = binaryReader.ReadDouble();
            }

            if (ApplicationSession.GetInstance().UpdateNumberInFile >= 96 && binaryReader.BaseStream.Position < binaryReader.BaseStream.Length)
            {
                UserSupportType = (MemberSupportType)binaryReader.ReadInt32();
                AllowableDeflectionLimit = binaryReader.ReadDouble();
            }

            return true;
        }

        /// <summary>
        /// Writes every field unconditionally, in the order LoadData reads them. A new field must
        /// be appended at the end here and read in LoadData behind its own update-number and
        /// stream-length checks.
        /// </summary>
        public virtual bool Save(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(Id);
            binaryWriter.Write(Title);
            binaryWriter.Write(Description);
            binaryWriter.Write(StartNodeId);
            binaryWriter.Write(EndNodeId);
            binaryWriter.Write(ParentId);
            binaryWriter.Write(ElementsIds.Count);
            foreach (int elemId in ElementsIds)
            {
                binaryWriter.Write(elemId);
            }
            int reserved = 0;
            // Zero placeholder that LoadData reads and ignores.
            binaryWriter.Write(reserved);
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

        #endregion Functions

        /// <summary>
        /// Also marks the member as modified. Passing 0 makes CalculateLength fall back to summing
        /// the elements.
        /// </summary>
        public void SetLength(double length)
        {
            UserLength = length;
            Modified = true;
        }

        /// <summary>
        /// None means the support type is derived from the joints at the end nodes.
        /// </summary>
        public MemberSupportType UserSupportType { get; set; }

        /// <summary>
        /// A user-set type is returned as it is. Otherwise an end counts as supported when a joint
        /// exists there and either is not a single type or its single type is not Free; an end with
        /// no joint counts as unsupported.
        /// </summary>
        public MemberSupportType GetSupportType(IJointFinder jointFinder)
        {
            if (UserSupportType != MemberSupportType.None)
                return UserSupportType;
            IComplexJoint startJoint = jointFinder.GetJointByNodeId(StartNodeId);
            IComplexJoint endJoint = jointFinder.GetJointByNodeId(EndNodeId);
            bool isStartSupported = startJoint != null && (!startJoint.IsSingleType() || startJoint.GetSingleType() != ElementJointType.Free);
            bool isEndSupported = endJoint != null && (!endJoint.IsSingleType() || endJoint.GetSingleType() != ElementJointType.Free);
            if (isStartSupported && isEndSupported)
                return MemberSupportType.BothSupported;
            if (isStartSupported)
                return MemberSupportType.StartNotSupported;
            if (isEndSupported)
                return MemberSupportType.EndNotSupported;
            return MemberSupportType.BothNotSupported;
        }

        /// <summary>
        /// Maps the user or derived support type to fixed English text, in which the one-end cases
        /// name a node id.
        /// </summary>
        public string GetSupportTypeDescription(IJointFinder jointFinder)
        {
            MemberSupportType supportType = GetSupportType(jointFinder);
            switch (supportType)
            {
                case MemberSupportType.BothSupported:
                    return "Both ends supported";
                case MemberSupportType.BothNotSupported:
                    return "Both ends unsupported";
                case MemberSupportType.EndNotSupported:
                    return $"Unsupported end (node {StartNodeId})";
                case MemberSupportType.StartNotSupported:
                    return $"Unsupported end (node {EndNodeId})";
                default:
                    return "Unrecognized support type";
            }
        }

        /// <summary>
        /// Returns false for an empty list or when no element is a shape element. Otherwise it
        /// returns true only if every element is a shape element whose orientation matches the
        /// first one's.
        /// </summary>
        public bool IsSameOrientationOfElements(IModel model)
        {
            if (ElementsIds == null || ElementsIds.Count == 0)
                return false;
            var firstShapeElem = ElementsIds.Select(elemId => new { elemId, element = model.Mesh.Elements.GetById(elemId) })
                .Select(a => a.element).FirstOrDefault(elem => elem is IShapeElement);
            if (firstShapeElem == null)
                return false;
            var firstShape = (IShapeElement)firstShapeElem;
            return ElementsIds.Select(elemId => new { elemId, element = model.Mesh.Elements.GetById(elemId) })
                .Select(a => a.element as IShapeElement)
                .All(shapeElem => shapeElem != null && IsSameDirection(shapeElem.Orientation, firstShape.Orientation));
        }

        /// <summary>
        /// Opposite orientations, at 180 degrees, count as different; only angles below 0.01
        /// degrees count as the same.
        /// </summary>
        private static bool IsSameDirection(double[] v1, double[] v2)
        {
            double angleInDegrees = Vector.AngleBetweenVectorsInDegrees(v1, v2);
            return angleInDegrees < 0.01;
        }
    }
}
