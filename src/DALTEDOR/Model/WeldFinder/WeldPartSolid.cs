/*
 * Describes a weld part built from solid (volume) elements, and derives its local frame, length,
 * thickness, free faces and hot-spot points from the mesh. GetCoordinateSystem builds the
 * three-vector frame and caches it in _csys as {z, y, x}, where y is the normal of a free face
 * that touches at least two weld nodes. GetPlaneNormal and CalculateLength read that frame, and so
 * does the hot-spot code through CoordinateSystemVectors, so the frame must exist before they run.
 * CalculateLength and GetWeldPartThickness measure in the same way. When the part has as many
 * nodes as the parent weld and all of them belong to it, they project the nodes onto one frame
 * axis and take the widest spread. Otherwise they work on node groups from SolidWeldFinderHelper.
 * GetFaceId lazily fills a per-element cache of the free faces that lie along the weld line.
 */
using DALTEDOR.Model.Recognition;
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Entity.Elements;
using ModelInterface;
using DALTEDOR.Collections.Collections.Entity;
using ModelInterface.Node;
using ModelInterface.Polygon;
using ModelInterface.Weld_Finder;
using ModelInterface.Elements;
using SharedResources;
using SharedResources.Message;
using CommonInterfaces;
using System.Xml.Serialization;

namespace DALTEDOR.Model.WeldFinder
{
    /// <summary>
    /// Weld part whose elements are solids; all geometric queries go through the model's nodes and
    /// elements looked up by the stored ids.
    /// </summary>
    public class WeldPartSolid : WeldPart
    {
        public WeldPartSolid(int id) : base(id)
        {
        }

        public WeldPartSolid(IEntityIdTitle source) : base(source)
        {
        }

        /// <summary>
        /// Passes the node and element lists through to the base constructor together with the
        /// welded flag and description.
        /// </summary>
        public WeldPartSolid(int id, string title, IWeld parentWeld, List<int> nodeIds, List<int> elementIds, bool isWelded, string description = "")
            : base(id, title, parentWeld, elementIds, nodeIds, isWelded, description)
        {
        }

        /// <summary>
        /// A part found from solid elements is welded.
        /// </summary>
        public WeldPartSolid(int index, string title, IWeld parent, List<int> weldNodes, List<int> solidElements)
            : this(index, title, parent, weldNodes, solidElements, true)
        {
        }
        /// <summary>
        /// Cache from element id to the ids of that element's free faces along the weld line,
        /// filled by GetFaceId or supplied by SetElementToFaceIdMap; once non-null it is never
        /// rebuilt.
        /// </summary>
        private Dictionary<int, List<int>> _elementIdToFaceId;
        /// <summary>
        /// Replaces the cache wholesale; GetFaceId then answers from this map and skips its own
        /// search.
        /// </summary>
        public void SetElementToFaceIdMap(Dictionary<int, List<int>> elementIdToFaceId)
        {
            _elementIdToFaceId = elementIdToFaceId;
        }
        /// <summary>
        /// Returns the cached free faces of one element that border the weld nodes, building the
        /// cache for all elements on the first call; isClosed only matters on that first call.
        /// Unknown elements give an empty list.
        /// </summary>
        public List<int> GetFaceId(IModel model, int elementId, bool isClosed = false)
        {
            if (_elementIdToFaceId == null)
            {
                _elementIdToFaceId = new Dictionary<int, List<int>>();
                // Only volume-topology elements of type FemFaceElement are examined; other element
                // ids of the part never get an entry.
                var solidElements = model.Elements.GetEntities(ElementIds).Where(e => e.DaltedorTopology == DaltedorElementTopology.Volume).OfType<FemFaceElement>().ToArray();
                // The cache stays an empty dictionary here, so every later call also returns an
                // empty list instead of retrying.
                if (!solidElements.Any())
                    return new List<int>();
                var coreNodeSetFull = new HashSet<int>(NodeIds);
                // For an open line with more than two nodes the end nodes are dropped, so a face
                // touching only an end node is ignored; for example NodeIds [1,2,3,4] give the
                // core set {2,3}.
                var coreNodeSet = new HashSet<int>(NodeIds);
                if (!isClosed && NodeIds.Count > 2)
                {
                    coreNodeSet.Remove(NodeIds.First());
                    coreNodeSet.Remove(NodeIds.Last());
                }
                // Maps each element id to a tuple of the element and the ids of its free faces;
                // elements with no entry are skipped below.
                var tempResult = SolidWeldFinder.GetFreeFacesSolids(model, solidElements);
                foreach (var elementId0 in ElementIds)
                {
                    if (!tempResult.ContainsKey(elementId0))
                        continue;
                    var item = tempResult[elementId0];
                    var solidElement = item.Item1;
                    var freeFacesIds = item.Item2;
                    foreach (var freeFaceId in freeFacesIds)
                    {
                        // Rule for longer lines: a free face qualifies if it touches any core
                        // node. After an element's first qualifying face, a face that holds more
                        // than one node of the full set goes to the front and any other face goes
                        // to the end. With core {2,3}, face nodes {2,3,5,6} are inserted at index
                        // 0 and {3,7,8,9} are appended.
                        var faceNodeIds = solidElement.FaceNodeIds(freeFaceId).ToHashSet();
                        if (NodeIds.Count > 2)
                        {
                            if (faceNodeIds.Any(coreNodeSet.Contains))
                            {
                                if (_elementIdToFaceId.ContainsKey(elementId0))
                                {
                                    if (faceNodeIds.Count(n => coreNodeSetFull.Contains(n)) > 1)
                                        _elementIdToFaceId[elementId0].Insert(0, freeFaceId);
                                    else
                                        _elementIdToFaceId[elementId0].Add(freeFaceId);
                                }
                                else
                                    _elementIdToFaceId.Add(elementId0, new List<int>() { freeFaceId });
                            }
                        }
                        else
                        {
                            // With only one or two weld nodes a face qualifies only if it contains
                            // both the first and the last node.
                            if (faceNodeIds.Contains(NodeIds.First()) && faceNodeIds.Contains(NodeIds.Last()))
                            {
                                if (_elementIdToFaceId.ContainsKey(elementId0))
                                {
                                    _elementIdToFaceId[elementId0].Add(freeFaceId);
                                }
                                else
                                    _elementIdToFaceId.Add(elementId0, new List<int>() { freeFaceId });
                            }
                        }
                    }
                }
            }
            // Lists are returned by reference from the cache, so callers that change them change
            // the cache.
            return _elementIdToFaceId.ContainsKey(elementId) ? _elementIdToFaceId[elementId] : new List<int>();
        }

        /// <summary>
        /// Ensures the frame exists, then returns its second axis, the free-face normal chosen in
        /// GetCoordinateSystem; a null second axis yields the zero vector.
        /// </summary>
        public override double[] GetPlaneNormal(IModel model)
        {
            GetCoordinateSystem(model);
            return _csys[1]?.Xyz ?? new double[]{0, 0, 0};
        }

        /// <summary>
        /// Weld length. When the part covers the parent weld's nodes, it is the spread of the nodes
        /// along the frame's first axis. Otherwise it is the summed nearest-neighbour path of each
        /// connected node group. Returns 0 when there is no frame or nothing could be measured.
        /// </summary>
        public override double CalculateLength(IModel model, List<int> weldedNodeIds)
        {
            if (IsCsysEmpty)
                return 0;

            var length = 0.0;
            // Core ids are the part's nodes and elements that also belong to the parent weld.
            var coreNodeIds = NodeIds.Intersect(ParentWeld.NodeIDs).ToArray();
            var coreElementsIds = ElementIds.Intersect(ParentWeld.ElementsIds).ToArray();

            var lengths = new List<double>();
            // Corners found at a 45 degree threshold among the welded nodes decide below whether
            // the longest or the shortest group length wins.
            var corners = RecognitionMethods.GetCorners(model, 45.0, weldedNodeIds, new HashSet<int>(coreElementsIds), true);

            // True when the part has as many nodes as the parent weld and every one of them is in
            // the parent weld.
            if (NodeIds.Count == ParentWeld.NodeIDs.Count && coreNodeIds.Length == NodeIds.Count)
            {
                // Two points 1000 units either side of Origin along axis 0 define the line onto
                // which every node is projected.
                var lowPoint = new Location(Origin) + new Location(_csys[0].Xyz) * 1000.0;
                var highPoint = new Location(Origin) - new Location(_csys[0].Xyz) * 1000.0;
                var projection = new List<double[]>();
                foreach (var nodeId in NodeIds)
                {
                    var node = model.Nodes.GetById(nodeId);
                    var projectionCoords = RecognitionMethods.ProjectPointOnLine(node.Xyz, highPoint.Xyz, lowPoint.Xyz);
                    projection.Add(projectionCoords);
                }

                // Largest pairwise distance between projections, rounded to 6 decimals;
                // projections at 0, 3 and 5 along the axis give 5. Fewer than two nodes leaves
                // MinValue and adds nothing.
                var maxDistance = double.MinValue;
                for (var i = 0; i < projection.Count - 1; i++)
                    for (var j = i + 1; j < projection.Count; j++)
                    {
                        var dist = Vector.Length(projection[i], projection[j]).Round(6);
                        if (dist > maxDistance)
                        {
                            maxDistance = dist;
                        }
                    }

                if (maxDistance.IsNotEqual(double.MinValue))
                {
                    lengths.Add(maxDistance);
                }
            }
            else
            {
                // Splits the core nodes into connected groups on free faces with a 45 degree angle
                // limit; each group is measured on its own.
                var group1 =
                    SolidWeldFinderHelper.GetConnectedNodesGroupsFreeFaceV2(model, coreNodeIds, new HashSet<int>(coreNodeIds),
                        new HashSet<int>(coreElementsIds), 45.0);

                foreach (var ids in group1)
                {
                    if (ids.Length <= 1)
                        continue;
                    var firstId = ids[0];
                    HashSet<int> checkedNodes = new HashSet<int>() { firstId };
                    var currentStep = 0.0;
                    // Grows a visited set from the group's first node through mesh-adjacent nodes
                    // of the same group. Each newly reached node adds its distance to the nearest
                    // node visited so far. Nodes at 0, 1 and 2 on a line give 1 + 1 = 2. If the
                    // group is not connected through the mesh, the loop stops early and the
                    // partial sum is kept.
                    while (checkedNodes.Count != ids.Length)
                    {
                        var candidates = RecognitionMethods.GetAttachedEntities(model, checkedNodes, MeshType.Node).Where(id =>
                            !checkedNodes.Contains(id)).Intersect(ids).ToArray();
                        if (candidates.Length == 0)
                            break;
                        foreach (var candidate in candidates)
                        {
                            var node = model.Nodes.GetById(candidate);
                            var minLength = double.MaxValue;
                            // The visited set grows inside the candidate loop, so later candidates
                            // of the same round can measure to earlier ones.
                            foreach (var nodeId in checkedNodes)
                            {
                                var node1 = model.Nodes.GetById(nodeId);
                                var distance = Vector.Length(node.Xyz, node1.Xyz);
                                if (distance < minLength)
                                    minLength = distance;
                            }
                            if (minLength < double.MaxValue)
                                currentStep += minLength;

                            checkedNodes.Add(candidate);
                        }
                    }
                    lengths.Add(currentStep);
                }
            }

            if (!lengths.Any())
                return 0;
            // With no corners the longest group is taken, otherwise the shortest; the value is
            // rounded to 7 decimals and then truncated to 6.
            length = (corners.Count == 0 ? lengths.Max() : lengths.Min()).Round(7).Truncate(6);
            return length;
        }

        /// <summary>
        /// Weld thickness, taken as the largest of the measured distances across the part; returns
        /// 0 when nothing was measured.
        /// </summary>
        public override double GetWeldPartThickness(IModel model, MinMaxType minMaxType)
        {
            var lengths = new List<double>();
            var coreNodeIds = NodeIds.Intersect(ParentWeld.NodeIDs).ToList();
            var coreElementsIds = ElementIds.Intersect(ParentWeld.ElementsIds).ToList();
            // Same test as in CalculateLength; here the nodes are projected onto the frame's
            // second axis, the face normal, and the widest spread is used.
            if (NodeIds.Count == ParentWeld.NodeIDs.Count && coreNodeIds.Count == NodeIds.Count)
            {
                var lowPoint = new Location(Origin) + new Location(_csys[1].Xyz) * 1000.0;
                var highPoint = new Location(Origin) - new Location(_csys[1].Xyz) * 1000.0;
                var projection = new List<double[]>();
                foreach (var nodeId in NodeIds)
                {
                    var node = model.Nodes.GetById(nodeId);
                    var projectionCoords = RecognitionMethods.ProjectPointOnLine(node.Xyz, highPoint.Xyz, lowPoint.Xyz);
                    projection.Add(projectionCoords);
                }

                var maxDistance = double.MinValue;
                for (var i = 0; i < projection.Count - 1; i++)
                    for (var j = i + 1; j < projection.Count; j++)
                    {
                        var dist = Vector.Length(projection[i], projection[j]).Round(6);
                        if (dist > maxDistance)
                        {
                            maxDistance = dist;
                        }
                    }

                if (maxDistance.IsNotEqual(double.MinValue))
                {
                    lengths.Add(maxDistance);
                }
            }
            else
            {
                // Otherwise the core nodes are grouped with the same 45 degree rule used for the
                // length.
                var tangentialGroups = SolidWeldFinderHelper.GetConnectedNodesGroupsFreeFaceV2(model, coreNodeIds.ToArray(),
                        new HashSet<int>(coreNodeIds), new HashSet<int>(coreElementsIds), 45.0);
                // With a single group, each group node is measured against the part's nodes
                // outside that group; if there are no such nodes, the result is 0.
                if (tangentialGroups.Count == 1)
                {
                    var exceptNodes = NodeIds.Except(tangentialGroups[0]).ToArray();
                    if (exceptNodes.Any())
                    {
                        for (int j = 0; j < tangentialGroups.Count; j++)
                        {
                            var connectedNodesPath = tangentialGroups[j];
                            foreach (var id in connectedNodesPath)
                            {
                                var node = model.Nodes.GetById(id);
                                var distances = new Dictionary<int, double>();
                                foreach (var exceptNodeId in exceptNodes)
                                {
                                    if (exceptNodeId == node.Id)
                                        continue;

                                    if (distances.ContainsKey(exceptNodeId))
                                        continue;
                                    var exceptNode = model.Nodes.GetById(exceptNodeId);
                                    var pairDist = Vector.Length(exceptNode.Xyz, node.Xyz).Round(6).Round(6);
                                    distances.Add(exceptNode.Id, pairDist);
                                }

                                // Takes the two farthest outside nodes and measures the
                                // perpendicular distance from the group node to the line through
                                // them. A node at (0,1,0) and a line through (0,0,0) and (1,0,0)
                                // give 1. Fewer than two outside nodes skip the node.
                                var orderedDict = distances.OrderByDescending(p => p.Value).ToDictionary(
                                    p => p.Key,
                                    p => p.Value
                                );
                                if (orderedDict.Count < 2)
                                    continue;

                                var firstNode = model.Nodes.GetById(orderedDict.ElementAt(0).Key);
                                var secondNode = model.Nodes.GetById(orderedDict.ElementAt(1).Key);
                                var projection = RecognitionMethods.ProjectPointOnLine(node.Xyz, firstNode.Xyz, secondNode.Xyz)
                                    .Round(6);
                                lengths.Add(Vector.Length(projection, node.Xyz).Round(6));
                            }
                        }
                    }
                }
                else
                {
                    // With several groups, each node of every group but the last is measured
                    // against the nodes of all later groups.
                    for (int i = 0; i < tangentialGroups.Count - 1; i++)
                    {
                        var group = tangentialGroups[i];
                        foreach (var id in group)
                        {
                            var node = model.Nodes.GetById(id);
                            var distances = new Dictionary<int, double>();
                            for (var j = i + 1; j < tangentialGroups.Count; j++)
                            {
                                var tempGroup = tangentialGroups[j];
                                foreach (var id2 in tempGroup)
                                {
                                    if (id2 == node.Id)
                                        continue;

                                    if (distances.ContainsKey(id2))
                                        continue;
                                    var node2 = model.Nodes.GetById(id2);
                                    var pairDist = Vector.Length(node2.Xyz, node.Xyz).Round(6);
                                    distances.Add(node2.Id, pairDist);
                                }
                            }

                            // Here the two nearest nodes of the later groups define the line, and
                            // the perpendicular distance to it is recorded.
                            var orderedDict = distances.OrderBy(p => p.Value).ToDictionary(
                                p => p.Key,
                                p => p.Value
                            );
                            if (orderedDict.Count < 2)
                                continue;

                            var firstNode = model.Nodes.GetById(orderedDict.ElementAt(0).Key);
                            var secondNode = model.Nodes.GetById(orderedDict.ElementAt(1).Key);
                            var projection = RecognitionMethods.ProjectPointOnLine(node.Xyz, firstNode.Xyz, secondNode.Xyz)
                                .Round(6);
                            lengths.Add(Vector.Length(projection, node.Xyz).Round(6));
                        }
                    }
                }
            }

            if (!lengths.Any())
                return 0;
            // Largest measured distance, rounded to 7 decimals and then truncated to 6.
            var length = lengths.Max().Round(7).Truncate(6);
            return length;
        }

        /// <summary>
        /// Builds the frame as {z, y, x}. y is the unit normal of the first free face, in
        /// ElementIds order and face order, that holds at least two weld nodes. x is a unit vector
        /// in that face, pointing from an edge of the welded-node polygon toward the face centre. z
        /// is their cross product. Returns early and leaves _csys as it is when the frame is
        /// already complete, when there are fewer than two nodes, or when no free-face node lies
        /// off the weld.
        /// </summary>
        public override void GetCoordinateSystem(IModel model)
        {
            // A frame counts as complete only if it has three non-null vectors of non-zero length;
            // a partial frame is recomputed.
            if (this._csys != null && this._csys.Length == 3 && _csys.All(c => c != null && c.LengthProp.IsNotZero()))
                return;

            if (NodeIds.Count < 2)
                return;

            var weldPartNodesSet = new HashSet<int>(NodeIds.Intersect(ParentWeld.NodeIDs)); // Все конечные узлы части шва устройства
            // Every node of every free face of the part's face elements.
            var elementsSet = new HashSet<int>(
                model.Elements
                    .GetEntities(ElementIds)
                    .OfType<IFaceElement>()
                    .SelectMany<IFaceElement, int>(e => e.GetAllFreeFaceNodeIds(model.ElementsInNode)));
            var allWeldedFreeFaceNodes = new HashSet<int>(elementsSet.Where(weldPartNodesSet.Contains));
            // Free-face nodes that are not weld nodes; only their presence is used, as a condition
            // for building the frame.
            var endNodes =
                new HashSet<int>(elementsSet.Where(id => !weldPartNodesSet.Contains(id))); // Все узлы, кроме узлов части шва
            var yaxe = new Vector();
            var partCorners = new HashSet<int>();

            var center = new Location();

            var welded = new List<int>();
            foreach (var elementId in ElementIds)
            {
                if (!(model.Elements.GetById(elementId) is IFaceElement element))
                    continue;

                bool findFace = false;
                // Face ids are 1-based, so index i stands for face i + 1.
                for (int i = 0; i < element.FaceCount; i++)
                {
                    var faceId = i + 1;
                    if (!element.FreeFace(faceId, model.ElementsInNode))
                        continue;

                    var nodes = element.FaceNodeIds(faceId).Where(id => !partCorners.Contains(id) && allWeldedFreeFaceNodes.Contains(id))
                        .ToArray();
                    if (nodes.Count() < 2)
                        continue;

                    // The welded nodes, the normal and the node-average centre all come from the
                    // same face, so the later projections lie in that face's plane.
                    welded = new List<int>(nodes);
                    yaxe = new Vector(element.NormalToFace(faceId), true);
                    center = new Location(model.GetNodesAverageCoordinate(element.FaceNodeIds(faceId)));
                    findFace = true;
                    break;
                }

                if (findFace)
                {
                    break;
                }
            }
            var xaxe = new Vector(0.0, 0.0, 0.0, false);
            // A null node here means no free-face node lies off the weld, and the frame is not
            // built.
            var node = model.Nodes.GetById(endNodes.FirstOrDefault());
            if (node == null)
                return;

            var weldedNodes = model.Nodes.GetEntities(welded);
            var polygon = new Polygon3D(weldedNodes.Select(n => n.Location));
            var polygonPointsOrdered = polygon.PolygonPointsOrdered;

            Dictionary<int, double> distanceToCenter = new Dictionary<int, double>();
            foreach (var id in welded)
            {
                var wNode = model.Nodes.GetById(id);
                var distance = Vector.Length(center.Xyz, wNode.Xyz).Round(6);
                distanceToCenter.Add(wNode.Id, distance);
            }

            // Maps the polygon's ordered points back to the welded nodes by equal location, so
            // consecutive entries are neighbouring corners of the face's weld edge.
            var sortedNodes = polygonPointsOrdered
                .Select(l => weldedNodes.FirstOrDefault(l2 => l2.Location.Equals(l))).ToList();
            // Tries consecutive node pairs as the edge from which x is taken, dropping both nodes
            // of a rejected pair and moving on to the next two.
            while (sortedNodes.Count > 1)
            {
                var firstNode = sortedNodes[0];
                var secondNode = sortedNodes[1];
                var projection = RecognitionMethods
                    .ProjectPointOnLine(center.Xyz, firstNode.Xyz, secondNode.Xyz);
                // Unit vector from the centre's foot point on the edge line to the centre; it lies
                // in the face and points inward.
                var xVector = new Vector(Vector.GetVectorOfTwoPoints(projection, center.Xyz), true).Xyz;
                var angle = Vector.AngleBetweenVectorsInDegrees(xVector, yaxe.Xyz).Truncate(0);
                // The angle to the normal is truncated to whole degrees, so 90.4 passes and 89.7
                // does not. With fewer than four nodes left, the pair is accepted whatever its
                // angle, which means two or three welded nodes always give an x axis.
                if(angle.IsEqual(90.0) || sortedNodes.Count < 4)
                {
                    xaxe = new Vector(xVector, true);
                    break;
                }
                else
                {
                    sortedNodes.Remove(firstNode);
                    sortedNodes.Remove(secondNode);
                }
            }

            // If no pair was accepted, x stays the zero vector, a message is raised, and the frame
            // is still stored with a zero x and a zero z.
            if (xaxe.LengthProp.IsZero())
            {
                Msg.Important("!", false);
            }
            // Вычисляем координатную ось Z
            Vector zaxe = new Vector(Vector.CrossProductVector3D(xaxe.Xyz, yaxe.Xyz), true);

            // Order matters to callers: index 0 is used as the length axis, index 1 as the plane
            // normal, and index 2 as the direction in which hot-spot points are offset.
            _csys = new Vector[3] { zaxe, yaxe, xaxe };
        }
        /// <summary>
        /// The copy is created with id 0 and takes its data from Edit(this).
        /// </summary>
        public override IEntityId Clone()
        {
            var weldPart = new WeldPartSolid(0);
            weldPart.Edit(this);
            return weldPart;
        }
        /// <summary>
        /// Returns the hot-spot read-out points for one top point of interest of an element. The
        /// points are offset from the matching corner node along this part's third frame axis. An
        /// empty list is returned when parameters are missing, the point does not map to a corner,
        /// the corner is not a weld node, or no other weld part qualifies.
        /// </summary>
        public override List<ILocation> GetHotSpotStressPoints(IElement element, int point, IModel model)
        {
            var hsPoints = new List<ILocation>();

            if (HotSpotParameters == null)
                return hsPoints;

            // Corner nodes are keyed by their top point-of-interest index; two corners with the
            // same index would make Add throw.
            var cornerNodes = element.GetCornerNodes();
            var nodeToPoint = new Dictionary<int, INode>();
            foreach (var node in cornerNodes)
                nodeToPoint.Add(element.GetTopPointOfInterestIndexByNode(node.Id), node);

            INode refPointNode;
            if (nodeToPoint.ContainsKey(point))
                refPointNode = nodeToPoint[point];
            else
                return hsPoints;

            var weldedNodes = new HashSet<int>(ParentWeld.NodeIDs);
            if (!weldedNodes.Contains(refPointNode.Id))
                return hsPoints;

            var face = element as IFaceElement;
            var faceStepOverNormals = new List<Tuple<IWeldPart, double>>();
            var thisWeldNormal = CoordinateSystemVectors[2];

            // Free-face test and face lookups use 1-based face ids, hence faceId + 1.
            for (var faceId = 0; faceId < face.FaceCount; faceId++)
            {
                if (face.FreeFace(faceId + 1, model.ElementsInNode))
                {
                    var facenNodes = face.FaceNodeIds(faceId + 1).ToList();
                    if (facenNodes.Contains(refPointNode.Id))
                    {
                        var normal = face.NormalToFace(faceId + 1);

                        // For each free face at the reference node, every other part of the parent
                        // weld is a candidate, paired with the angle between this part's third
                        // axis and the other part's third axis. A candidate counts when the face
                        // normal projects onto the other part's third axis with zero length or
                        // lies within 90 degrees of that projection.
                        foreach (var weldPart in ParentWeld.WeldParts.Where(p => p.Id != Id))
                        {
                            var crest = new Vector(normal).GetProjection(weldPart.CoordinateSystemVectors[2]);
                            var top = weldPart.CoordinateSystemVectors[2];
                            if (crest.LengthProp.IsZero() || Vector.AngleBetweenVectorsInDegrees(crest, new Vector(normal)) <= 90.0)
                            {
                                var angle = Vector.AngleBetweenVectorsInDegrees(thisWeldNormal, top);
                                faceStepOverNormals.Add(new Tuple<IWeldPart, double>(weldPart, angle));
                            }
                        }
                    }
                }
            }

            if (!faceStepOverNormals.Any())
                return new List<ILocation>();

            // The candidate at the smallest angle is picked; the points below are produced only
            // when one exists.
            var probablyOtherWeld = faceStepOverNormals.OrderBy(x => x.Item2).ToList().FirstOrDefault()?.Item1;
            if (probablyOtherWeld == null)
                return new List<ILocation>();

            var otherNormal = probablyOtherWeld.CoordinateSystemVectors[2];
            // When distances are thickness-related they are scaled by the part's thickness,
            // otherwise by 1.
            var thickness = HotSpotParameters.RelatedToThickness ? GetWeldPartThickness() : 1.0f;
            // Each point lies at Distance × thickness + H from the reference node; for example
            // Distance 0.4, thickness 10 and H 2 place it 6 units away.
            hsPoints.Add(new Location(Vector.MovePointAlongVector(thisWeldNormal, refPointNode.Xyz, HotSpotParameters.PointData1.Distance * thickness + H)));
            hsPoints.Add(new Location(Vector.MovePointAlongVector(thisWeldNormal, refPointNode.Xyz, HotSpotParameters.PointData2.Distance * thickness + H)));
            // The third point is optional and is added only when its data is present.
            if (HotSpotParameters.PointData3 != null)
            {
                hsPoints.Add(new Location(Vector.MovePointAlongVector(thisWeldNormal, refPointNode.Xyz, HotSpotParameters.PointData3.Distance * thickness + H)));
            }

            return hsPoints;
        }
    }
}
