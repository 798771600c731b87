/*
 * Finds welds in a solid mesh. Among the selected volume elements it pairs free faces of
 * neighbouring elements that share a node and meet at an angle, chains those shared nodes into
 * direction-continuous lines, and builds a WeldSolid with two WeldPartSolid parts for each line.
 * Find runs three stages in order: pairing, chaining and building. It names each stage through the
 * optional callback and returns an empty list if the callback is aborting between stages. The
 * node-to-pairs map from the first stage is walked by GetWeldsNodes into chains. Each chain is
 * then ordered, split into two element groups by GetPartElements, and measured through
 * GetPartNodes and AnalyzeParameters.
 */
using Common;
using ModelInterface;
using System;
using System.Collections.Generic;
using System.Linq;
using Entity.Elements;
using ModelInterface.Elements;
using ModelInterface.Node;
using ModelInterface.Weld_Finder;
using DALTEDOR.Collections.Collections.Entity;

namespace DALTEDOR.Model.WeldFinder
{
    public class SolidWeldFinder
    {
        /// <summary>
        /// Supplies the two angle tolerances in degrees, one for pairing faces and one for keeping
        /// a chain straight, and the title prefix given to each weld.
        /// </summary>
        public IWeldFinderSettings Settings { get; }
        public IModel Model { get; }

        public SolidWeldFinder(IModel model, IWeldFinderSettings wfSettings) : base()
        {
            Model = model;
            Settings = wfSettings;
        }

        /// <summary>
        /// Returns one WeldSolid per chain, numbered from 1 in the order the chains were found. The
        /// list is empty when the selection holds no volume FemFaceElement, or when the callback is
        /// aborting after the pairing or chaining stage.
        /// </summary>
        public List<WeldSolid> Find(ISelectionRule selection, IProgressPercentCallback callBack)
        {
            // Only elements with volume topology that are also FemFaceElement take part; other
            // selected elements are dropped here.
            var faceElements = Model.Elements.GetEntities(selection.Items(MeshType.Element))
                .Where(e => e.DaltedorTopology == DaltedorElementTopology.Volume)
                .OfType<FemFaceElement>().ToArray();
            if (!faceElements.Any())
                return new List<WeldSolid>();
            //Find all free faces of the mesh
            var dic = GetFreeFacesSolids(Model, faceElements, callBack);

            // result maps a node id to every face pair found at that node. WeldElementsIds
            // collects the elements of every accepted pair and is later passed to GetOrderedNodes.
            var result = new Dictionary<int, List<PairData>>();
            var usedElementsIds = new HashSet<int>();
            callBack?.SetTaskName("Find Solid Welds Pair");
            var WeldElementsIds = new HashSet<int>();

            //Find weld elements and all nodes axes them 
            foreach (var data in dic.Values)
            {
                foreach (var freeFaceId in data.Item2)
                {
                    var faceNodes = data.Item1.FaceNodes(freeFaceId);
                    var normalToFace = data.Item1.NormalToFace(freeFaceId);
                    var avrXyz = Model.GetNodesAverageCoordinate(faceNodes.Select(n => n.Id));

                    // The source element is marked before its neighbours are scanned, so it is
                    // never tested against an element processed earlier. Each pair of elements is
                    // therefore matched from one side only, with the earlier element as Source.
                    usedElementsIds.Add(data.Item1.Id);

                    foreach (var node in faceNodes)
                    {                       
                        foreach (IElement element in node.Elements)
                        {
                            if (usedElementsIds.Contains(element.Id)) continue;
                            // Neighbours without free faces are absent from the map and cannot
                            // form a pair.
                            if (!dic.ContainsKey(element.Id)) continue;
                            var testData = dic[element.Id];
                            foreach (var testingValues in testData.Item2)
                            {
                                var hashSet = testData.Item1.FaceNodeIds(testingValues).ToHashSet();
                                // Only free faces of the neighbour that contain this same node are
                                // tested, so both faces of a pair share at least this node.
                                if (!hashSet.Contains(node.Id)) continue;
                                var testingNormal = testData.Item1.NormalToFace(testingValues);
                                var angle = Vector.AngleBetweenVectorsInDegrees(normalToFace, testingNormal);
                                // Nearly parallel or opposite faces are skipped. With a tolerance
                                // of 10 degrees, a pair is kept only when the angle between the
                                // normals is from 10 to 170 degrees inclusive.
                                if (angle < Settings.AngleBetweenElementsOfOnePropertyAsWeld ||
                                    angle > 180 - Settings.AngleBetweenElementsOfOnePropertyAsWeld) continue;

                                var avrTestXyz = Model.GetNodesAverageCoordinate(hashSet);

                                // v1 runs from the neighbour face's centre to the source face's
                                // centre, and reverseV1 the other way. v1 is then projected by the
                                // neighbour's normal and reverseV1 by the source normal.
                                var v1 = new Vector(avrXyz[0] - avrTestXyz[0], avrXyz[1] - avrTestXyz[1],
                                    avrXyz[2] - avrTestXyz[2]);
                                v1.NormalizeVector();

                                var reverseV1 = -1 * v1;

                                var planeNormal = new Vector(normalToFace);
                                var testingPlaneNormal = new Vector(testingNormal);
                                v1 = testingPlaneNormal.GetProjection(v1);
                                reverseV1 = planeNormal.GetProjection(reverseV1);
                                v1.NormalizeVector();
                                reverseV1.NormalizeVector();
                                // The pair is accepted only when, after normalising, projected
                                // reverseV1 equals the source normal and projected v1 equals the
                                // neighbour normal, component by component within IsEqual.
                                if (planeNormal.X.IsEqual(reverseV1.X) &&
                                    planeNormal.Y.IsEqual(reverseV1.Y) &&
                                    planeNormal.Z.IsEqual(reverseV1.Z) &&
                                    testingPlaneNormal.X.IsEqual(v1.X) &&
                                    testingPlaneNormal.Y.IsEqual(v1.Y) &&
                                    testingPlaneNormal.Z.IsEqual(v1.Z)
                                   )
                                {
                                    WeldElementsIds.Add(data.Item1.Id);
                                    WeldElementsIds.Add(testData.Item1.Id);
                                    var pair = new PairData()
                                    {
                                        Node = node,
                                        Source = new SolidWeldElementWrapper(data.Item1, freeFaceId),
                                        Target = new SolidWeldElementWrapper(testData.Item1, testingValues),
                                    };
                                    if (result.ContainsKey(node.Id)) result[node.Id].Add(pair);
                                    else result.Add(node.Id, new List<PairData>() {pair});
                                }
                            }
                        }
                    }
                }
            }

            if (callBack != null && callBack.IsAborting) return new List<WeldSolid>();
            callBack?.SetTaskName("Find Solid Welds Nodes");
            
            // allSelectedNodes shrinks as walks absorb nodes, so a node starts a new walk only if
            // no earlier walk reached it.
            var allSelectedNodes = result.Select(k => k.Key).ToHashSet();
            var resultNodes = new List<(HashSet<int>, List<int>)>();
            var checkedNodes = new HashSet<int>();

            foreach (var pair in result)
            {
                if (!allSelectedNodes.Contains(pair.Key)) continue;

                // The default tuple and null direction make the first step from this node open a
                // new chain.
                GetWeldsNodes(pair.Key, result, resultNodes, checkedNodes, default);
                allSelectedNodes.ExceptWith(checkedNodes);
            }

            if (callBack != null && callBack.IsAborting) return new List<WeldSolid>();
            callBack?.SetTaskName("Build Solid Welds");

            var weldCounter = 1;

            var welds = new List<WeldSolid>();
            foreach (var weldsElementsAndNodes in resultNodes)
            {
                //Get all weld elements from weld axes nodes
                var s1 = new HashSet<int>();
                var s2 = new HashSet<int>();

                // The first and last ids returned by GetOrderedNodes are treated as the two ends
                // of the weld.
                var sortedModelNodes = Model.GetOrderedNodes(weldsElementsAndNodes.Item2, WeldElementsIds);
                var firstNodeId = sortedModelNodes.First();
                // At each end, the pair used is the first whose two elements both belong to this
                // chain; First throws if none does.
                var firstNodeData = result[firstNodeId].First(p =>
                    weldsElementsAndNodes.Item1.Contains(p.Target.SolidElement.Id) &&
                    weldsElementsAndNodes.Item1.Contains(p.Source.SolidElement.Id));
                var lastNodeId = sortedModelNodes.Last();
                var lastNodeData = result[lastNodeId].First(p =>
                    weldsElementsAndNodes.Item1.Contains(p.Target.SolidElement.Id) &&
                    weldsElementsAndNodes.Item1.Contains(p.Source.SolidElement.Id));
                var firstNodeIds = result[firstNodeId]
                    .SelectMany(p => new[] {p.Target.SolidElement.Id, p.Source.SolidElement.Id}).ToHashSet();
                var lastNodeIds = result[lastNodeId]
                    .SelectMany(p => new[] {p.Target.SolidElement.Id, p.Source.SolidElement.Id}).ToHashSet();

                firstNodeIds.IntersectWith(lastNodeIds);
                // For example, three ordered nodes whose end nodes share elements 7 and 9 give
                // onePart true, while a chain of two nodes never does.
                var onePart = sortedModelNodes.Count > 2 && firstNodeIds.Count > 1;

                // oneElementsData maps each element id to the face wrappers it has at the chain's
                // nodes. At the two end nodes, unless onePart is set, only elements in the chain's
                // own set are admitted, so other pairs at those ends are left out.
                var oneElementsData = new Dictionary<int, List<SolidWeldElementWrapper>>();
                foreach (var nodeId in sortedModelNodes)
                {
                    foreach (var plates in result[nodeId].SelectMany(p => new[] {p.Target, p.Source}))
                    {
                        var isWeldNodes = nodeId == firstNodeId || nodeId == lastNodeId;
                        if (!onePart && isWeldNodes)
                        {
                            if (weldsElementsAndNodes.Item1.Contains(plates.SolidElement.Id))
                            {
                                if (oneElementsData.ContainsKey(plates.SolidElement.Id))
                                    oneElementsData[plates.SolidElement.Id].Add(plates);
                                else oneElementsData.Add(plates.SolidElement.Id, new List<SolidWeldElementWrapper>() {plates});
                            }
                        }
                        else
                        {
                            if (oneElementsData.ContainsKey(plates.SolidElement.Id))
                                oneElementsData[plates.SolidElement.Id].Add(plates);
                            else oneElementsData.Add(plates.SolidElement.Id, new List<SolidWeldElementWrapper>() {plates});
                        }
                    }
                }

                // joinNodes is the weld axis; the flood fill never passes through these nodes,
                // which keeps the two sides apart.
                var joinNodes = new HashSet<int>(sortedModelNodes);

                // Side one grows from the Target of the first end's pair and side two from its
                // Source. The two sets are built independently and may share elements.
                s1.Add(firstNodeData.Target.SolidElement.Id);
                GetPartElements(firstNodeData.Target, joinNodes, oneElementsData, s1);

                s2.Add(firstNodeData.Source.SolidElement.Id);
                GetPartElements(firstNodeData.Source, joinNodes, oneElementsData, s2);

                // solidElements lists s1 then s2, so an element present in both appears twice.
                var solidElements = new List<int>();
                solidElements.AddRange(s1);
                solidElements.AddRange(s2);

                // The title is WeldDefaultTitle followed by the counter and " (solid)"; for
                // example, weld 3 gets the prefix plus " 3 (solid)".
                var weldSolid = new WeldSolid(weldCounter,
                    Settings.WeldDefaultTitle + string.Format(" {0} (solid)", weldCounter), solidElements,
                    sortedModelNodes);


                var part1 = new WeldPartSolid(index: 1,
                    title: "Solid Weld Part 1",
                    parent: weldSolid,
                    weldNodes: GetPartNodes(s1, sortedModelNodes),
                    solidElements: s1.ToList()
                );

                var part2 = new WeldPartSolid(index: 2,
                    title: "Solid Weld Part 2",
                    parent: weldSolid,
                    weldNodes: GetPartNodes(s2, sortedModelNodes),
                    solidElements: s2.ToList()
                );
                part1.AnalyzeParameters(Model);
                part2.AnalyzeParameters(Model);

                weldSolid.WeldParts.Add(part1);
                weldSolid.WeldParts.Add(part2);
                weldCounter++;
                welds.Add(weldSolid);
            }

            return welds;
        }

        /// <summary>
        /// The weld nodes, then the nodes of the part's inner faces along the weld (not free, with
        /// two or more weld nodes). These lie across the plate from the toe, and the part's
        /// thickness is measured to them.
        /// </summary>
        private List<int> GetPartNodes(HashSet<int> partElementIds, List<int> weldNodes)
        {
            // Face indices run from 1 to FaceCount, the same 1-based ids FreeFace receives in
            // GetFreeFacesSolids.
            var innerFaces = Model.Elements.GetEntities(partElementIds).OfType<IFaceElement>().SelectMany(e =>
                Enumerable.Range(1, e.FaceCount).Where(f => !e.FreeFace(f, Model.ElementsInNode)).Select(e.FaceNodeIds));
            // A node can be listed more than once, both within the inner-face part and when it is
            // already a weld node.
            return weldNodes.Concat(innerFaces.Where(f => f.Count(weldNodes.Contains) > 1).SelectMany(f => f)).ToList();
        }

        /// <summary>
        /// Recursive flood fill. From each face node of the wrapper that is off the weld axis, it
        /// adds every element in allWeldElements touching that node, then continues from all of
        /// that element's wrappers. elementSet doubles as the visited set, so the recursion stops
        /// once no new element is reached.
        /// </summary>
        static void GetPartElements(SolidWeldElementWrapper weldElementWrapper
            , HashSet<int> weldAxisNodeSet
            , Dictionary<int, List<SolidWeldElementWrapper>> allWeldElements
            , HashSet<int> elementSet)
        {
            foreach (var node in weldElementWrapper.GetFaceNodes())
            {
                if (weldAxisNodeSet.Contains(node.Id))
                    continue;
                foreach (IElement element in node.Elements)
                {
                    if (allWeldElements.ContainsKey(element.Id) && !elementSet.Contains(element.Id))
                    {
                        elementSet.Add(element.Id);
                        var elements = allWeldElements[element.Id];
                        foreach (var item in elements)
                        {
                            GetPartElements(item, weldAxisNodeSet, allWeldElements, elementSet);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Recursively groups pair nodes into chains stored in result, each a set of element ids
        /// and a list of node ids. It steps from nodeId to unchecked pair nodes shared by both
        /// faces of a pair. nodeToNode is the direction that reached nodeId and lastResult is the
        /// chain being extended. A step passing IsAnglePass extends lastResult; any other step
        /// opens a new two-node chain.
        /// </summary>
        private void GetWeldsNodes(int nodeId
            , Dictionary<int, List<PairData>> pairDataNodeMap
            , List<(HashSet<int>, List<int>)> result
            , HashSet<int> checkedNodes
            , (HashSet<int> Item1, List<int> Item2) lastResult
            , Vector nodeToNode = null
        )
        {
            // Nodes with no pairs end the walk before being marked as checked.
            if (!pairDataNodeMap.ContainsKey(nodeId)) return;
            checkedNodes.Add(nodeId);

            var nodeData = pairDataNodeMap[nodeId];
            var pairIds = new Dictionary<int, HashSet<int>>();
            var nodesToJoin = new HashSet<int>();

            foreach (var data in nodeData)
            {
                // Only nodes lying on both faces of a pair are candidates for the next step.
                var s1 = data.Source.GetFaceNodesIds().ToHashSet();
                var s2 = data.Target.GetFaceNodesIds().ToHashSet();
                s1.IntersectWith(s2);
                foreach (var n in s1)
                {
                    if (!checkedNodes.Contains(n) && pairDataNodeMap.ContainsKey(n))
                    {
                        nodesToJoin.Add(n);
                        if (pairIds.ContainsKey(n))
                        {
                            pairIds[n].Add(data.Target.SolidElement.Id);
                            pairIds[n].Add(data.Source.SolidElement.Id);
                        }
                        else pairIds.Add(n, new HashSet<int>() {data.Target.SolidElement.Id, data.Source.SolidElement.Id});    
                    }  
                }
            }

            var startNode = Model.Nodes.GetById(nodeId);
            foreach (var nextNodeId in nodesToJoin)
            {
                var node = Model.Nodes.GetById(nextNodeId);
                var v1 = new Vector(node.Xyz[0] - startNode.Xyz[0],
                    node.Xyz[1] - startNode.Xyz[1],
                    node.Xyz[2] - startNode.Xyz[2],
                    true);
                
                // At a walk's start nodeToNode is null, so IsAnglePass fails and a new chain is
                // opened.
                var sPass = IsAnglePass(nodeToNode, v1);
                var isChecked = checkedNodes.Contains(nextNodeId);
                (HashSet<int> Item1, List<int> Item2) current;

                if (sPass)
                {
                    lastResult.Item2.Add(nextNodeId);
                    lastResult.Item1.UnionWith(pairIds[nextNodeId]);
                    GetWeldsNodes(nextNodeId, pairDataNodeMap, result, checkedNodes, lastResult, v1);         
                    current = lastResult;
                }
                else
                {
                    result.Add((pairIds[nextNodeId], new List<int>() {nodeId, nextNodeId}));
                    // At a node reached without a direction, the first new chain becomes the
                    // reference. Later neighbours of that node whose step is collinear with it, in
                    // either sense, are appended to that chain instead of opening their own.
                    if (nodeToNode == null)
                    {
                        nodeToNode = v1;
                        lastResult = result.LastOrDefault();
                    }

                    GetWeldsNodes(nextNodeId, pairDataNodeMap, result, checkedNodes, result.LastOrDefault(), v1);     
                    current = result.LastOrDefault();
                }

                // If another step had already reached the next node, a different chain may end
                // there. When that chain's last segment is collinear with v1 within tolerance, it
                // is merged into the current chain and removed from result.
                if (isChecked)
                {
                    var duplicated = result.FirstOrDefault(l => l != current && l.Item2.Last() == nextNodeId);
                    if (duplicated.Item2?.Count > 1)
                    {
                        var dNode = Model.Nodes.GetById(nextNodeId);
                        var predNode = Model.Nodes.GetById(duplicated.Item2[duplicated.Item2.Count - 2]);
                        var vv1 = new Vector(predNode.Xyz[0] - dNode.Xyz[0],
                            predNode.Xyz[1] - dNode.Xyz[1],
                            predNode.Xyz[2] - dNode.Xyz[2],
                            true);
                        if (IsAnglePass(vv1, v1))
                        {
                            current.Item1.UnionWith(duplicated.Item1);
                            current.Item2.AddRange(duplicated.Item2);
                            result.Remove(duplicated);
                        }
                    }
                }
                
            }
        }

        /// <summary>
        /// Returns false when either vector is missing; otherwise it passes nearly parallel or
        /// opposite vectors. With a tolerance of 10 degrees, angles up to 10 or from 170 pass,
        /// while 90 fails.
        /// </summary>
        private bool IsAnglePass(Vector v1, Vector v2)
        {
            if (v1 == null || v2 == null) return false;
            var angle = Vector.AngleBetweenVectorsInDegrees(v1, v2);
            return angle <= Settings.AngleBetweenElementsInOneWeld || angle >= 180f - Settings.AngleBetweenElementsInOneWeld;
        }

        /// <summary>
        /// Maps each element id to the element and its 1-based free face ids. Elements with no free
        /// face are left out, so membership in the map means the element has at least one free
        /// face.
        /// </summary>
        public static Dictionary<int, (FemFaceElement element, List<int> freeFaces)> GetFreeFacesSolids(IModel model, FemFaceElement[] solidElements, IProgressPercentCallback callBack = null)
        {
            var dic = new Dictionary<int, (FemFaceElement element, List<int> freeFaces)>();
            foreach (var se in solidElements)
            {
                var freeFaces = new List<int>();
                for (int faceInternalId = 0; faceInternalId < se.FaceCount; faceInternalId++)
                {
                    var faceId = faceInternalId + 1;
                    if (se.FreeFace(faceId, model.ElementsInNode))
                    {
                        freeFaces.Add(faceId);
                    }
                }

                if (freeFaces.Count > 0)
                {
                    dic.Add(se.Id, (se, freeFaces));
                }
            }

            return dic;
        }

        /// <summary>
        /// One matched face pair at a node: Source is the face of the element processed first and
        /// Target the neighbour's face, each wrapping one element and one face id.
        /// </summary>
        private class PairData
        {
            public INode Node { get; set; }
            public SolidWeldElementWrapper Source { get; set; }
            public SolidWeldElementWrapper Target { get; set; }
        }
    }
}
