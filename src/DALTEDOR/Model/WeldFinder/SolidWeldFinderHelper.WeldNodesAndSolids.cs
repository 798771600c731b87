/*
 * Detects weld seams between solid elements by comparing the free faces of neighbouring solids.
 * The public method walks every free face of each given solid and pairs it with free faces of
 * nearby solids that share at least an edge with it. Each pair whose normals meet within an angle
 * window is recorded as two face wrappers, and the shared nodes go into the weld-node set. The
 * private method takes a face-wrapper set and weld-node ids of the same shape as that output. It
 * looks for further free faces that lie almost parallel to a recorded free face of a neighbouring
 * solid and touch the weld at a node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Entity.Groups;
using ModelInterface;
using ModelInterface.Elements;
using ModelInterface.Enums;
using ModelInterface.Model;
using ModelInterface.Node;
using ModelInterface.Polygon;
using ModelInterface.Weld_Finder;
using SharedResources;
using Entity.Elements;
using DALTEDOR.Model.Recognition;

namespace DALTEDOR.Model.WeldFinder
{
    public static partial class SolidWeldFinderHelper
    {
        /// <summary>
        /// Returns one wrapper per qualifying free face of the analysed solids. A face qualifies if
        /// it is within 20 degrees of parallel to a recorded free face that shares a node with it,
        /// and it opens at most 85 degrees away from the weld line at a weld node.
        /// </summary>
        private static List<SolidWeldElementWrapper> GetSolidsWithOneNodeConnectedV2(IModel model, HashSet<int> elementsToAnalyze, IEnumerable<int> weldNodeIds, List<int> includedElements, HashSet<SolidWeldElementWrapper> solidsWithFreeFaces)
        {
            var connectedSolidsWithFreeFace = new List<SolidWeldElementWrapper>();

            // An empty analysis set yields an empty list without touching the model.
            if (elementsToAnalyze.Any())
            {
                var weldNodes = new HashSet<int>(weldNodeIds);
                foreach (var id in elementsToAnalyze)
                {
                    var solidElement = model.Elements.GetById(id) as IFaceElement;
                    if (solidElement == null) continue;

                    // Only attached elements that are also in includedElements are compared
                    // against this solid.
                    var commonWeldElementIds = new HashSet<int>(RecognitionMethods.GetAttachedEntities(model, solidElement.Id.GetArray(), MeshType.Element)
                        .Where(includedElements.Contains));

                    // Groups the recorded free faces by solid id, so each neighbouring solid maps
                    // to the array of its face numbers that were marked free.
                    var solidElementsSolidFreeFaces = solidsWithFreeFaces
                        .Where(wraper => commonWeldElementIds.Contains(wraper.SolidElement.Id)).GroupBy(s => s.SolidElement.Id)
                        .Where(gr => gr.Any()).Select(s => new { Key = s.First().SolidElement.Id, Value = s.Select(v => v.FreeFaceId).ToArray()}).ToDictionary(x => x.Key, x => x.Value);
                    
                    for (var i = 0; i < solidElement.FaceCount; ++i)
                    {
                        // Face numbers passed to the element API start at 1, so loop index 0 maps
                        // to face 1.
                        var item = i + 1;
                        if (!solidElement.FreeFace(item, model.ElementsInNode)) continue;

                        var currentFaceNodes = new HashSet<int>(solidElement.FaceNodes(item).Select(n => n.Id));
                        var currentFaceNormal = solidElement.NormalToFace(item);
                        // 361 is above any folded angle, so it means no matching face was found;
                        // it also fails the 20-degree test below.
                        var angleBetweenFaceOfCurrentElementAndFreeFaceOfAnotherElement = 361.0;                        
                        foreach (var pair in solidElementsSolidFreeFaces)
                        {
                            var anotherSolidId = pair.Key;
                            var anotherSolidElement = model.Elements.GetById(anotherSolidId) as IFaceElement;
                            if(anotherSolidElement == null) continue;
                            
                            for (int j = 0; j < pair.Value.Count(); ++j)
                            {
                                var itemAnother = pair.Value[j];
                                // A recorded face is checked again, because it must still be free
                                // in the current model.
                                if(!anotherSolidElement.FreeFace(itemAnother, model.ElementsInNode)) continue;                                
                                var anotherSolidFace = anotherSolidElement.FaceNodes(itemAnother).Select(n => n.Id);
                                // Faces that share no node with the current face are ignored.
                                if (anotherSolidFace.Count(currentFaceNodes.Contains) == 0) continue;

                                var anotherSolidNormal = anotherSolidElement.NormalToFace(itemAnother);
                                var angle = Vector.AngleBetweenVectorsInDegrees(currentFaceNormal, anotherSolidNormal);
                                // Folds the angle into 0..90 so that opposite normals count as
                                // parallel; for example, 170 degrees becomes 10.
                                if (angle > 90) angle = 180 - angle;                              
                                if (angle < angleBetweenFaceOfCurrentElementAndFreeFaceOfAnotherElement)
                                {
                                    angleBetweenFaceOfCurrentElementAndFreeFaceOfAnotherElement = angle;
                                }
                            }

                            // An exact zero cannot be improved, so the remaining neighbouring
                            // solids are skipped.
                            if (angleBetweenFaceOfCurrentElementAndFreeFaceOfAnotherElement.IsZero())
                            {
                                break;
                            }
                        }

                        // Only faces within 20 degrees of parallel to an adjacent recorded free
                        // face go on to the node test.
                        if (angleBetweenFaceOfCurrentElementAndFreeFaceOfAnotherElement <= 20)
                        {
                            // This is the first face node in the weld set; if there is none,
                            // FirstOrDefault gives 0.
                            var commonWeldNode = currentFaceNodes.FirstOrDefault(weldNodes.Contains);
                            var commonConnectedWeldNodes = RecognitionMethods.GetAttachedEntities(model, commonWeldNode.GetArray(), MeshType.Node).Where(weldNodes.Contains);
                            // These are the weld nodes attached to the common node, excluding
                            // itself; the angle is measured from each of them.
                            var ownWeldNodes = commonConnectedWeldNodes.Where(nodeId => nodeId != commonWeldNode).ToArray();
                            // Face nodes that are neither the common node nor attached weld nodes.
                            var outterWeldNodes = currentFaceNodes.Except(commonWeldNode.GetArray()).Except(ownWeldNodes).ToArray();

                            var commonNode = (model as IMesh).Nodes.GetById(commonWeldNode);
                            var sumAngle = 361.0;
                            foreach (var outterWeldNode in ownWeldNodes)
                            {
                                var localSumAngle = 361.0;
                                var mainWeldNode = (model as IMesh).Nodes.GetById(outterWeldNode);
                                if (commonNode != null && mainWeldNode != null)
                                {
                                    foreach (var otherNode in outterWeldNodes)
                                    {
                                        var otherWeldNode = (model as IMesh).Nodes.GetById(otherNode);
                                        // Keeps the smallest three-point angle found among the
                                        // attached weld node, each remaining face node and the
                                        // common node.
                                        var individualAngle = Vector.AngleByThreePointsInDegrees(mainWeldNode.Xyz, otherWeldNode.Xyz, commonNode.Xyz);
                                        if (individualAngle < localSumAngle)
                                        {
                                            localSumAngle = individualAngle;
                                        }
                                    }

                                    if (localSumAngle < sumAngle) sumAngle = localSumAngle;
                                }
                            }

                            // If no node pair was measured, sumAngle stays 361 and the face is
                            // rejected; otherwise the smallest angle must be 85 or less.
                            if (sumAngle < 361 && sumAngle <= 85)
                            {
                                connectedSolidsWithFreeFace.Add(new SolidWeldElementWrapper(solidElement, item));
                            }
                        }                        
                    }
                }
            }

            return connectedSolidsWithFreeFace;
        }
        
        /// <summary>
        /// Scans every free face of each solid against neighbouring solids' free faces. Both faces
        /// of an accepted pair are added to the result, and their shared nodes go into weldNodes;
        /// angleBetweenSameProperties sets how close to parallel a pair may be before it is
        /// rejected.
        /// </summary>
        public static HashSet<SolidWeldElementWrapper> GetAllWeldNodesAndRelatedSolidElements(IModel model, double angleBetweenSameProperties, FemFaceElement[] solidsOnly, HashSet<int> solidElementsSet, out HashSet<int> weldNodes)
        {
            var res = new HashSet<SolidWeldElementWrapper>();
            weldNodes = new HashSet<int>();
            
            foreach (var solid in solidsOnly)
            {
                var solidNodes = new HashSet<int>(solid.GetCornerNodesIds());
                for (int i = 0; i < solid.FaceCount; ++i)
                {
                    var item = i + 1;
                    if (!solid.FreeFace(item, model.ElementsInNode)) continue;

                    var currentFaceNodes = new HashSet<int>(solid.FaceNodes(item).Select(n => n.Id));
                    // These are solids from the given set attached at any node of this face, and
                    // they can include the current solid itself.
                    var neightboringSolidIds = currentFaceNodes.SelectMany(id => model.ElementsInNode[id].Where(solidElementsSet.Contains)).Distinct().ToArray();

                    var currentNormal = solid.NormalToFace(item);
                    // Only volume elements that expose faces are kept.
                    var listOfAllConnectedSolidElementWithFreeFaces = (model as IMesh).Elements.GetEntities(neightboringSolidIds).Where(e => e.DaltedorTopology == DaltedorElementTopology.Volume).OfType<IFaceElement>().ToArray();

                    var listForAnalysis = new List<IFaceElement>();

                    foreach (var neightSolid in listOfAllConnectedSolidElementWithFreeFaces)
                    {
                        var include = false;
                        for (int i1 = 0; i1 < neightSolid.FaceCount; ++i1)
                        {
                            var i2 = i1 + 1;
                            var cur = neightSolid.FaceNodes(i2).Select(n => n.Id);
                            // A neighbour that has a face made entirely of this solid's corner
                            // nodes shares a whole face with it, so it is not a weld partner.
                            if (cur.All(solidNodes.Contains))
                            {
                                include = true;
                                break;
                            }
                        }

                        if (!include)
                        {
                            listForAnalysis.Add(neightSolid);
                        }
                    }

                    var nodesAverage = model.GetNodesAverageCoordinate(currentFaceNodes, MeshType.Node);
                    foreach (var neightSolid in listForAnalysis)
                    {
                        // The solid never pairs with itself.
                        if (neightSolid.Id == solid.Id) continue;

                        for (int i1 = 0; i1 < neightSolid.FaceCount; ++i1)
                        {
                            var item2 = i1 + 1;
                            if (!neightSolid.FreeFace(item2, model.ElementsInNode)) continue;

                            var curFaceNodes = neightSolid.FaceNodes(item2).Select(n => n.Id).ToArray();
                            var weldNodesOfBoth = curFaceNodes.Where(currentFaceNodes.Contains).ToArray();
                            // The two faces must share at least two nodes, which means at least an
                            // edge; only the first two shared nodes are used to locate that edge.
                            if (weldNodesOfBoth.Length <= 1) continue;

                            var curNormal = neightSolid.NormalToFace(item2);

                            var node1 = (model as IMesh).Nodes.GetById(weldNodesOfBoth[0]);
                            var node2 = (model as IMesh).Nodes.GetById(weldNodesOfBoth[1]);

                            // The midpoint of the shared edge is the reference point for the side
                            // test.
                            var nodeOfEdge = (node1.Location + node2.Location) / 2;

                            var otherNodeAverage =
                                model.GetNodesAverageCoordinate(curFaceNodes, MeshType.Node);


                            // Projects the edge midpoint onto the line through the two face
                            // centroids, giving the direction from the edge toward the space
                            // between the faces.
                            var projected = new ModelInterface.Node.Location(RecognitionMethods.ProjectPointOnLine(nodeOfEdge.Xyz, nodesAverage, otherNodeAverage));
                            var directionToCenter = (projected - nodeOfEdge).Xyz;
                            Vector.NormalizeVector(ref directionToCenter);

                            var directionOfOutherSideNormals = (new ModelInterface.Node.Location(curNormal) + new ModelInterface.Node.Location(currentNormal)).Xyz;
                            Vector.NormalizeVector(ref directionOfOutherSideNormals);

                            var angle = Vector.AngleBetweenVectorsInDegrees(currentNormal, curNormal);
                            // Both vectors are normalized, so this dot product is the cosine
                            // between them; a negative value means the summed normals point away
                            // from the centroid line.
                            var angleBetweenNormalAndCenter = Vector.GetDotProduct3D(directionToCenter, directionOfOutherSideNormals);

                            if(angleBetweenNormalAndCenter < 0) continue;

                            // For example, with a threshold of 30, normals 90 degrees apart are
                            // accepted, while pairs at 10 or 175 degrees are rejected as
                            // near-parallel.
                            if (angle >= angleBetweenSameProperties && angle <= 180 - angleBetweenSameProperties)
                            {
                                res.Add(new SolidWeldElementWrapper(neightSolid, item2));
                                res.Add(new SolidWeldElementWrapper(solid, item));
                                // Every node shared by the two faces becomes a weld node, not only
                                // the two used for the edge midpoint.
                                weldNodes.UnionWith(weldNodesOfBoth);
                            }
                        }
                    }
                }
            }

            return res;
        }
    }
}
