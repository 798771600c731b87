/*
 * Finds the node chains where the free faces of solid and planar elements meet at an angle, and
 * builds WeldSolid objects from them. GetAllWeldNodesAndRelatedSolidElements runs first: it pairs
 * each free solid face with touching free faces of other elements in the set whose normals differ
 * enough, returns those faces as wrappers, and outputs their shared nodes as weld nodes.
 * GetWeldsByPlanes takes those wrappers already split into per-plane lists, groups them into
 * connected elements, and chains their weld nodes with GetConnectedNodesGroupsFreeFaceV2. That
 * method splits each chain at sharp corners. GetWeldsByPlanes also adds to the caller's
 * solidsWithFreeFaces set, so later calls see the solids found by earlier ones.
 */
using Entity;
using Entity.Elements;
using ModelInterface;
using ModelInterface.Elements;
using ModelInterface.Weld_Finder;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Model.Recognition;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace DALTEDOR.Model.WeldFinder
{
    public partial class WeldFinder : EntityIdTitle, IWeldFinder
    {
        /// <summary>
        /// Returns one weld per node chain found on each plane. Side effect: every solid found by
        /// GetSolidsWithOneNodeConnected is added to solidsWithFreeFaces, so the caller's set grows
        /// across iterations and calls.
        /// </summary>
        private List<IWeld> GetWeldsByPlanes(
            IModel model,
            List<List<SolidWeldElementWrapper>> solidElementsByPlabes, 
            HashSet<int> weldNodes,
            HashSet<int> selectionSet,
            HashSet<int> solidWeldElementsSet,
            HashSet<SolidWeldElementWrapper> solidsWithFreeFaces
            )
        {
            var weldsByParts = new List<IWeld>();

            foreach(var solidElementsByPlabe in solidElementsByPlabes)
            {
                // The same plane's element ids are passed both as the start set and as the filter,
                // so connected groups never leave this plane list.
                var connectedEls = GetConnectedElementGroupsFreeFace(model, weldNodes, solidElementsByPlabe.Select(p => p.SolidElement.Id), new HashSet<int>(solidElementsByPlabe.Select(p => p.SolidElement.Id)));

                foreach(var connectedEl in connectedEls) 
                {
                    
                    HashSet<int> elementSet = connectedEl.ToHashSet();

                    // Wrappers are re-filtered to the connected group, so each later normal and
                    // node lookup sees only that group.
                    var solidsWithFreeFacesByPlane = solidElementsByPlabe.Where(p => elementSet.Contains(p.SolidElement.Id)).ToArray();

                    // The first wrapper's normal stands for the whole group. An empty group has no
                    // normal and is skipped, so no weld is built from it.
                    var normalVector = solidsWithFreeFacesByPlane.FirstOrDefault()?.GetNormal();

                    if (normalVector == null)
                    {
                        continue;
                    }

                    // Only faces holding at least two weld nodes give nodes, so a face that
                    // touches the chain at a single node adds nothing. Distinct keeps nodes shared
                    // by neighbouring faces from being counted twice.
                    var wholeWeldNodes = solidsWithFreeFacesByPlane.Where(p=> p.GetFaceNodesIds().Count(weldNodes.Contains) >= 2).SelectMany(p => p.GetFaceNodesIds().Where(weldNodes.Contains)).Distinct().ToArray();

                    // The filter is limited to this group's elements, so chaining can only pass
                    // through free faces of these wrappers.
                    var nodeGroups = GetConnectedNodesGroupsFreeFaceV2(model, wholeWeldNodes, wholeWeldNodes.ToHashSet(), new HashSet<int> (solidsWithFreeFacesByPlane.Select(p => p.SolidElement.Id)));

                    foreach(var nodeGroup in nodeGroups)
                    {
                        // Elements around the chain are limited to the selection set, so
                        // unselected elements never become parts of the weld.
                        var nodeGroupElements = new HashSet<int>(model.GetElementsByNodes(nodeGroup).Where(e => selectionSet.Contains(e)).ToList());

                        HashSet<int> weldNodesSet = new HashSet<int>(nodeGroup);

                        var plateElementIds = new List<int>();

                        var elementsInNodeGroup = model.Elements.GetEntities(nodeGroupElements).OfType<IFaceElement>();

                        HashSet<int> plates = new HashSet<int>();

                        foreach (var element in elementsInNodeGroup)
                        {
                            for(int i = 0; i < element.FaceCount; i++)
                            {
                                // Faces are 1-based in FreeFace, FaceNormal and FaceNodes, hence
                                // i+1. Only free (exterior) faces can border the weld.
                                if (!element.FreeFace(i+1,model.ElementsInNode))
                                {
                                    continue;
                                }

                                var normalToElement = element.NormalToFace(i+1);

                                var angle = Common.Vector.AngleBetweenVectorsInDegrees(normalVector,normalToElement);

                                // The limit here is a fixed 5 degrees, not a setting. A face
                                // tilted 3 degrees from the plane normal is kept; one tilted 10
                                // degrees is skipped.
                                if (angle > 5)
                                {
                                    continue;
                                }

                                var faceNodes = element.FaceNodes(i+1);

                                var nodesInWeld = faceNodes.Where(n => weldNodesSet.Contains(n.Id)).ToArray();
                                
                                if (nodesInWeld.Any())
                                {
                                    // An element from the solid weld set counts as a weld part
                                    // only when at least two of its face nodes lie on the chain.
                                    // Any other touching element, including a solid-set element
                                    // touching at one node, goes to plates for the next step.
                                    if(solidWeldElementsSet.Contains(element.Id) && nodesInWeld.Length >= 2)
                                    {
                                        plateElementIds.Add(element.Id);
                                    }
                                    else
                                    {
                                        plates.Add(element.Id);
                                    }
                                   
                                    // Only the first matching face of an element is used, so each
                                    // element lands in at most one of the two lists.
                                    break;
                                }
                            }
                        }

                        // The plates and the current parts are passed to
                        // GetSolidsWithOneNodeConnected, and the solids it returns become extra
                        // parts of this weld.
                        var solids = GetSolidsWithOneNodeConnected(model, plates, nodeGroup, plateElementIds, solidsWithFreeFaces);

                        // The found solids are written back into the caller's set before the next
                        // node group, so later groups and planes can see them.
                        solidsWithFreeFaces.UnionWith(solids);
                        plateElementIds.AddRange(solids.Select(e => e.SolidElement.Id));

                        // A node chain with no part elements at all produces no weld.
                        if (!plateElementIds.Any())
                        {
                            continue;
                        }

                        // Each weld keeps its part element ids and the node ids of the chain in
                        // the order the grouping produced them.
                        weldsByParts.Add(new WeldSolid(1, "", plateElementIds, nodeGroup.ToList()));
                    }
                }
            }

            return weldsByParts;
        }

        /// <summary>
        /// For every free face of each solid, it looks for a free face of another planar element in
        /// solidElementsSet that shares at least two nodes with it. If their normals meet at a
        /// weld-like angle, both faces are recorded as wrappers and the shared nodes are added to
        /// weldNodes. weldNodes is created fresh on each call.
        /// </summary>
        private HashSet<SolidWeldElementWrapper> GetAllWeldNodesAndRelatedSolidElements(IModel model, FemFaceElement[] solidsOnly,
           HashSet<int> solidElementsSet ,out HashSet<int> weldNodes)
        {
            HashSet<SolidWeldElementWrapper> solidsWithFreeFace = new HashSet<SolidWeldElementWrapper>();

            weldNodes = new HashSet<int>();

            foreach (var solid in solidsOnly)
            {
                // Corner nodes are used below to spot neighbours that share a whole face with this
                // solid, such as the next solid in the same mesh.
                HashSet<int> nodeIds = new HashSet<int>(solid.GetCornerNodesIds());

                for (int i = 0; i < solid.FaceCount; i++)
                {
                    var faceNumber = i + 1;

                    if (!solid.FreeFace(faceNumber, model.ElementsInNode))
                    {
                        continue;
                    }

                    var nodes = new HashSet<int>(solid.FaceNodes(faceNumber).Select(n => n.Id));

                    // Neighbours are found through node adjacency, so elements that touch the face
                    // at only one node are included at this stage.
                    var commonElementsIds = nodes.SelectMany(id => model.ElementsInNode[id].Where(solidElementsSet.Contains)).Distinct().ToArray();

                
                    var normalVectorOfSolid = solid.NormalToFace(faceNumber);

                    // Only elements whose DaltedorTopology is Plane and that expose faces are
                    // compared.
                    var surfaceEls = model.Elements.GetEntities(commonElementsIds).Where(e => e.DaltedorTopology == DaltedorElementTopology.Plane).OfType<IFaceElement>().ToArray();

                    List<IFaceElement> freeSurfaceEls = new List<IFaceElement>();

                    foreach(var surface in surfaceEls)
                    {
                        // A neighbour that has a face made only of this solid's corner nodes is
                        // glued face-to-face to it. It is dropped, because no angle can form
                        // between them.
                        bool isAllNodesInSolid = false;

                        for(int j = 0; j < surface.FaceCount;j++)
                        {
                            int numberFase = j + 1;

                            var ids = surface.FaceNodes(numberFase).Select(n=> n.Id);

                            if (ids.All(nodeIds.Contains))
                            {
                                isAllNodesInSolid = true;
                                break;
                            }
                        }

                        if (!isAllNodesInSolid)
                        {
                            freeSurfaceEls.Add(surface);
                        }
                    }

                    // Centre of the solid's free face. It serves as the first point of the line
                    // used in the side test below.
                    var sourceCoordinates = model.GetNodesAverageCoordinate(nodes, MeshType.Node);

                    foreach(var freeSurface in freeSurfaceEls)
                    {
                        // The solid may be among its own neighbours, because it touches every node
                        // of its face.
                        if (freeSurface.Id == solid.Id)
                        {
                            continue;
                        }

                        
                        for(int j = 0; j < freeSurface.FaceCount; j++)
                        {
                            var faceNum = j + 1;
                            if (!freeSurface.FreeFace(faceNum, model.ElementsInNode))
                            {
                                continue;
                            }

                            var halfNodeId = freeSurface.FaceNodes(faceNum).Select(n => n.Id).ToArray();

                            var halfNodes = halfNodeId.Where(nodes.Contains).ToArray(); //ноды которые есть на грани solid 
                           

                            // A single shared node is only a point contact, and at least two are
                            // needed to form a seam edge.
                            if (halfNodes.Length <= 1)
                            {
                                continue;
                            }
                            var normalVector = freeSurface.NormalToFace(faceNum);

                            // Only the first two shared nodes define the seam midpoint, even when
                            // more are shared.
                            var n1 = model.Nodes.GetById(halfNodes[0]);
                            var n2 = model.Nodes.GetById(halfNodes[1]);

                            var middlePoint = (n1.Location + n2.Location) / 2;

                            var coords = model.GetNodesAverageCoordinate(halfNodeId, MeshType.Node);

                            // The seam midpoint is run through ProjectPointOnLine together with
                            // the two face centres. The normalized offset from the midpoint gives
                            // the direction in which the two faces lie from the seam.
                            var nearsetPoint = new ModelInterface.Node.Location(RecognitionMethods.ProjectPointOnLine(middlePoint.Xyz, sourceCoordinates,coords));

                            var vector = (nearsetPoint - middlePoint).Xyz;

                            Common.Vector.NormalizeVector(ref vector);

                            // The sum of the two face normals, normalized, points along their
                            // bisector. For normals (1,0,0) and (0,1,0) it is about
                            // (0.707,0.707,0).
                            var normalToNormals = (new ModelInterface.Node.Location(normalVectorOfSolid) + new ModelInterface.Node.Location(normalVector)).Xyz;

                            Common.Vector.NormalizeVector(ref normalToNormals);

                            var angleBetweenNormals = Common.Vector.AngleBetweenVectorsInDegrees(normalVector, normalVectorOfSolid);

                            // A negative dot product means the faces lie on the far side of the
                            // bisector from the offset direction. That pair is rejected, so both
                            // face orientations of a given angle are not accepted.
                            var dotProduct = Common.Vector.GetDotProduct3D(vector, normalToNormals);

                            if (dotProduct < 0)
                            {
                                continue;
                            }

                            

                            // A symmetric band is used. With a setting of 30, angles from 30 to
                            // 150 degrees are accepted, while faces close to parallel (near 0) or
                            // anti-parallel (near 180) are rejected.
                            if (angleBetweenNormals >= WeldFinderSettings.AngleBetweenElementsOfOnePropertyAsWeld && angleBetweenNormals <= 180 - WeldFinderSettings.AngleBetweenElementsOfOnePropertyAsWeld)
                            {
                                // Both sides of the joint are recorded with their face numbers.
                                // HashSet equality on the wrapper decides whether a face already
                                // found from another solid is added twice.
                                solidsWithFreeFace.Add(new SolidWeldElementWrapper(freeSurface, faceNum));
                                solidsWithFreeFace.Add(new SolidWeldElementWrapper(solid, faceNumber));

                                weldNodes.UnionWith(halfNodes);
                            }
                        }
                    }
                }

            }

            return solidsWithFreeFace;
        }

        

        /// <summary>
        /// Runs in two phases. First it flood-fills sourceNodes into chains linked through free
        /// faces in elementsFilter. Then it splits each chain at corner nodes and calls itself on
        /// what remains. allWeldNodes is passed down unchanged, while sourceNodes shrinks with each
        /// recursion.
        /// </summary>
        private List<int[]> GetConnectedNodesGroupsFreeFaceV2(IModel model, IEnumerable<int> sourceNodes, HashSet<int> allWeldNodes, HashSet<int> elementsFilter)
        {
            var sourceNodesSet = new HashSet<int>(sourceNodes);
            var groupedConnectedIds = new List<int[]>();
            var checkedNodes = new HashSet<int>();

            // checkedNodes only ever holds source nodes, so the loop ends once each source node
            // belongs to some chain.
            while (checkedNodes.Count != sourceNodesSet.Count)
            {
                var referneceNodeId = sourceNodesSet.FirstOrDefault(nodeId => !checkedNodes.Contains(nodeId));

                // FirstOrDefault gives 0 when no unchecked node remains, so ids of zero or below
                // stop the grouping.
                if (referneceNodeId <= 0)
                {
                    break;
                }

                var referenceNode = model.Nodes.GetById(referneceNodeId);

                if (referenceNode is null)
                {
                    break;
                }

                var group = new List<int>() { referneceNodeId };

                int previousGroup = 0;

                var groupForLastIteration = new List<int>();
                groupForLastIteration.AddRange(group);

                var allCheckedNodeIds = new List<int>(groupedConnectedIds.SelectMany(gr => gr).Distinct());
                // Grows the chain one ring at a time from the last added nodes, and stops when a
                // pass adds nothing.
                while (previousGroup != group.Count)
                {
                    previousGroup = group.Count;

                    // Neighbours come from RecognitionMethods.GetAttachedEntities. Only unchecked
                    // source nodes can join, so a node already taken by an earlier chain never
                    // joins a second one.
                    var candidateNodes = RecognitionMethods
                        .GetAttachedEntities(model, groupForLastIteration, MeshType.Node)
                        .Where(nodeId => sourceNodesSet.Contains(nodeId) && !checkedNodes.Contains(nodeId) && nodeId != referneceNodeId)
                        .ToArray();
                    // Only elements inside elementsFilter can link a candidate to the chain.
                    var elsByCandidates = model.Elements.GetEntities(model.GetElementsByNodes(candidateNodes).Where(elementsFilter.Contains)).OfType<IFaceElement>();

                    var validNodes = new HashSet<int>();

                    foreach (var element in elsByCandidates)
                    {
                        for (int i = 0; i < element.FaceCount; i++)
                        {
                            if (!element.FreeFace(i + 1, model.ElementsInNode))
                            {
                                continue;
                            }

                            var faceNodes = element.FaceNodes(i + 1).Select(n => n.Id).ToArray();

                            var faceNodesInFilter = faceNodes.Where(sourceNodesSet.Contains).ToArray();

                            // A free face links nodes only if it holds at least two source nodes
                            // and at least one of them is already in the chain.
                            if (faceNodesInFilter.Length < 2)
                            {
                                continue;
                            }

                            if (!faceNodesInFilter.Any(group.Contains))
                            {
                                continue;
                            }

                            validNodes.UnionWith(faceNodesInFilter);
                        }
                    }

                    // Rejected candidates stay unchecked, so they can still start or join a later
                    // chain.
                    candidateNodes = candidateNodes.Where(validNodes.Contains).ToArray();

                    groupForLastIteration.Clear();

                    // Only accepted candidates and the start node are marked. The start node is
                    // marked here, after its first pass.
                    foreach (var candidateNode in candidateNodes)
                    {
                        checkedNodes.Add(candidateNode);
                    }

                    checkedNodes.Add(referneceNodeId);
                    groupForLastIteration.AddRange(candidateNodes);

                    group.AddRange(candidateNodes);

                }

                // Second phase. Every first-phase chain is tested for corner nodes.
                groupedConnectedIds.Add(group.ToArray());
            }
            
            var result = new List<int[]>();

            foreach (var group in groupedConnectedIds)
            {

                HashSet<int> allCorners = new HashSet<int>();

                var nodesInGroup = new HashSet<int>();

                for (int i = 0; i < group.Length; i++)
                {
                    var node = model.Nodes.GetById(group[i]);

                    nodesInGroup.Add(node.Id);

                    // For each chain node, the other source nodes that share a free face with it
                    // are gathered as its neighbours along the chain.
                    var elByNode = model.Elements.GetEntities(model.ElementsInNode[node.Id].Where(elementsFilter.Contains)).OfType<IFaceElement>().ToArray();

                    var attachedNodeIds = new List<int>();

                    foreach (var el in elByNode)
                    { 
                        for(int j = 0; j < el.FaceCount; j++)
                        {
                            if (!el.FreeFace(j + 1, model.ElementsInNode))
                            {
                                continue;
                            }

                            var nodes = el.FaceNodes(j + 1);

                            var allInheresctingFaceNodeIds = nodes.Select(n => n.Id).Where(id => sourceNodesSet.Contains(id)).ToArray();

                            if (allInheresctingFaceNodeIds.Contains(group[i]))
                            {
                                var nodeIds = nodes.Where(n => n.Id != group[i]).Select(n => n.Id).Where(id=> sourceNodesSet.Contains(id)).ToArray();

                                attachedNodeIds.AddRange(nodeIds);

                                nodesInGroup.UnionWith(nodeIds);
                            }
                        }

                    
                    }

                    // End nodes with fewer than two neighbours can never be corners.
                    if(attachedNodeIds.Count < 2)
                    {
                        continue;
                    }

                    // 361 is above any folded angle, so the first pair always replaces it.
                    double minAngle = 361;
                    
                    for(int j = 0; j < attachedNodeIds.Count; j++)
                    {
                        var upperAttached = model.Nodes.GetById(attachedNodeIds[j]);
                        // Neighbour pairs wrap around cyclically, so the last neighbour is paired
                        // with the first.
                        var lowerAttached = model.Nodes.GetById(attachedNodeIds[j == attachedNodeIds.Count - 1 ? 0 : j+1]);

                        var angle = Common.Vector.AngleByThreePointsInDegrees(upperAttached.Xyz, lowerAttached.Xyz, node.Xyz);

                        // Folding maps any angle into 0 to 90, so a straight line and a reversal
                        // both count as small. For example, 170 becomes 10 and 90 stays 90.
                        if (angle >= 90) 
                            angle = 180 - angle;

                        if (angle < minAngle)
                        {
                            minAngle = angle;
                        }
                
                    }

                    // A node is a corner only if every neighbour pair bends more than the setting.
                    // With a setting of 10, a right-angle turn (90) is a corner and a nearly
                    // straight run (5) is not.
                    if(minAngle > WeldFinderSettings.AngleBetweenElementsInOneWeld)
                    {
                        allCorners.Add(node.Id);
                    }
                }

                if (allCorners.Any())
                {
                    // Corners are taken out and the rest is regrouped, so the chain breaks into
                    // straight runs between corners.
                    var groupWithoutBoundNodes = group.Where(id => !allCorners.Contains(id)).ToArray();

                    // The recursive call works only on the remaining nodes, so corners found here
                    // are not seen again inside it.
                    var notBoundGroups = GetConnectedNodesGroupsFreeFaceV2(model, groupWithoutBoundNodes, allWeldNodes,elementsFilter);
                   
                    foreach (var notBoundGroup in notBoundGroups)
                    {
                        var groupAsList = new List<int>(notBoundGroup);
                        var els = model.Elements.GetEntities(model.GetElementsByNodes(notBoundGroup).Where(elementsFilter.Contains)).OfType<IFaceElement>();

                        // A run of one node gets every corner on the free faces of its elements
                        // attached, with no angle check.
                        if (notBoundGroup.Length < 2)
                        {
                            foreach (var el in els)
                            {
                                var boundNodeIds = el.GetAllFreeFaceNodeIds(model.ElementsInNode).Where(allCorners.Contains).ToArray();

                                if (!boundNodeIds.Any())
                                {
                                    continue;
                                }

                                foreach (var boundNodeId in boundNodeIds)
                                {
                                    groupAsList.Add(boundNodeId);
                                }
                            }

                            result.Add(groupAsList.ToArray());

                            continue;
                        }
                        // The first two nodes of the run set its direction. A corner is attached
                        // only if it lies about in line with them.
                        var n1 = model.Nodes.GetById(notBoundGroup[0]);
                        var n2 = model.Nodes.GetById(notBoundGroup[1]);
                        
                        foreach(var el in els) 
                        { 
                            var boundNodeIds = el.GetAllFreeFaceNodeIds(model.ElementsInNode).Where(allCorners.Contains).ToArray();

                            if (!boundNodeIds.Any())
                            {
                                continue;
                            }

                            foreach(var boundNodeId in boundNodeIds)
                            {
                                var boundNode = model.Nodes.GetById(boundNodeId);

                                // The folded angle is compared with the same setting as above, so
                                // a corner within 10 degrees of the run direction, for a setting
                                // of 10, is attached to the run.
                                var angleBetweenNodes = Common.Vector.AngleByThreePointsInDegrees(boundNode.Xyz, n2.Xyz, n1.Xyz);

                                if (angleBetweenNodes >= 90)
                                    angleBetweenNodes = 180 - angleBetweenNodes;

                                if (angleBetweenNodes <= WeldFinderSettings.AngleBetweenElementsInOneWeld)
                                {
                                    groupAsList.Add(boundNode.Id);
                                }
                            }
                        }

                        result.Add(groupAsList.ToArray());
                    }
                    // Also emits short segments that join two corners directly, which no straight
                    // run covers.
                    var elementsWithTouchingFree = model.Elements.GetEntities(model.GetElementsByNodes(allCorners).Where(elementsFilter.Contains)).OfType<IFaceElement>();

                    foreach(var element in elementsWithTouchingFree)
                    {
                        for(int i = 0; i < element.FaceCount;i++)
                        {
                            if (!element.FreeFace(i + 1, model.ElementsInNode))
                            {
                                continue;
                            }

                            var nodes = element.FaceNodes(i + 1);

                            var commonNodeIds = nodes.Select(n => n.Id).Where(allWeldNodes.Contains).Intersect(allCorners).ToArray();

                            // Only a free face holding exactly two corner weld nodes, and no other
                            // weld node, gives a corner-to-corner pair.
                            if(commonNodeIds.Length == 2)
                            {
                                int count = nodes.Select(n => n.Id).Count(allWeldNodes.Contains);
                                
                                if(count <= 2) result.Add(commonNodeIds);
                            }
                        }
                    }
                }
                else
                {
                    // Chains without corners are returned unchanged.
                    result.Add(group);
                }
            }

            // Chains in the result can overlap, because corner nodes may be attached to several
            // runs and to corner pairs.
            return result;
        }
    }
}
