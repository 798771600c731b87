/*
 * Builds welds on a partial weld-finder class from model geometry and marks elements as potential
 * welds. Connector regions become welds by pairing each region's nearest nodes and elements. A
 * list of node ids becomes one weld per connected corner-node group. Existing welds can be split
 * into two-node welds. Elements on shared corner-node edges are collected and plotted as potential
 * welds. Every weld-building path finishes with `CheckElementsOneNodeAttached`, which either
 * absorbs elements touching the weld at one corner or records them as tip elements, and then runs
 * `AnalyzeParameters`.
 */
using Common;
using ModelInterface;
using ModelInterface.Model;
using ModelInterface.Node;
using ModelInterface.Weld_Finder;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.Collections.Collections;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Entities.Items;
using DALTEDOR.FEM;
using DALTEDOR.Model.Recognition;
using SharedResources.Message;
using System;
using System.Collections.Generic;
using System.Linq;
using ModelInterface.Elements;
using ModelInterface.Enums;
using FEMContext = DALTEDOR.FEM.Context;

namespace DALTEDOR.Model.WeldFinder
{
    public partial class WeldFinder : EntityIdTitle, IWeldFinder
    {
        /// <summary>
        /// Builds one weld per connector from the nodes where its master and slave regions meet.
        /// Returns at once when the model has no connectors.
        /// </summary>
        private void FindWeldsConnectors2(IModel model, HashSet<int> wfSelectionSet)
        {
            if (model.Connectors.Count == 0)
                return;

            foreach (var weldsConnector in model.Connectors)
            {
                var masterRegion = weldsConnector.MasterRegion;
                var slaveRegion = weldsConnector.SlaveRegion;
                // The ids named master are the slave region's nodes that lie inside the master
                // region's bounding box. The slave ids are the master region's nodes inside the
                // slave box, so both lists come from the overlap of the two regions.
                var masterRegionNodes =
                    FilterNodes(model.Nodes.GetEntities(slaveRegion.AllNodeIds), masterRegion.BoundsBox).Select(node => node.Id)
                    .ToArray();
                var slaveRegionNodes =
                    FilterNodes(model.Nodes.GetEntities(masterRegion.AllNodeIds), slaveRegion.BoundsBox).Select(node => node.Id)
                    .ToArray();
                // Pairs each node of one list with its nearest unused node in the other list, in
                // both directions. The union then keeps every node that was some node's nearest
                // partner.
                var nodesMaster = GetClosestNodes(model.Nodes.GetEntities(masterRegionNodes),
                    model.Nodes.GetEntities(slaveRegionNodes));
                var nodesSlave = GetClosestNodes(model.Nodes.GetEntities(slaveRegionNodes),
                    model.Nodes.GetEntities(masterRegionNodes));
                // For each node of one side, picks the nearest element by centre among the
                // elements attached to the other side's nodes.
                var elementsMaster = GetClosestElements(model.Nodes.GetEntities(masterRegionNodes),
                    model.Elements.GetEntities(model.GetElementsByNodes(slaveRegionNodes)));
                var elementsSlave = GetClosestElements(model.Nodes.GetEntities(slaveRegionNodes),
                    model.Elements.GetEntities(model.GetElementsByNodes(masterRegionNodes)));
                var nodes = nodesMaster.Union(nodesSlave).Select(node => node.Id).ToArray();
                var allElements = elementsMaster.Union(elementsSlave).Select(node => node.Id).ToArray();
                var elements = allElements;
               // Keeps only nearest elements that belong to the master or slave region's own
               // element lists, so elements outside both regions are dropped.
               var a = masterRegion.ElementIds.Intersect(elements);
                var b = slaveRegion.ElementIds.Intersect(elements);
                var uni = a.Union(b).ToArray();
                  // A weld needs at least two nodes, so a connector whose overlap yields zero or
                  // one matched node adds nothing.
                  if(nodes.Length >1)
                  {
                      // The id comes from `Welds.FollowingId`. A connector without a title gets an
                      // empty one.
                      Weld parentWeld = new Weld( Welds.FollowingId, weldsConnector.IdTitle ?? "", uni.ToList(), nodes.ToList());
                      parentWeld.AnalyzeParameters(model, WeldFinderSettings.SetAllPartsWeldedIfDifferentPropertyIds, wfSelectionSet, false);
                    
                    Welds.Add(parentWeld);
                  }
            }
        }

        /// <summary>
        /// Creates one weld per connected group of the given corner nodes, splits them at
        /// intersections, attaches tip elements, then renumbers and analyzes them before adding
        /// them to `Welds`. Exceptions are logged and swallowed, and the callback is ended in
        /// `finally`.
        /// </summary>
        public void AddMultipleWeldsByNodes(IStructuralModel model, IProgressPercentCallback callBack, int[] nodeIds)
        {
            try
            {
                callBack?.Begin();
                callBack?.SetTaskName("Getting Connected Nodes Groups...");
                // A weld needs at least two nodes, so shorter input ends the task without changes.
                if (nodeIds.Length < 2)
                {
                    callBack?.End();
                    return;
                }

                // Only elements attached to the given nodes are considered later, and this set
                // also serves as the selection passed to analysis.
                var checkedElements = new HashSet<int>(model.Model.GetElementsByNodes(nodeIds));
                // Mid-side nodes are dropped so that grouping works on corner nodes only.
                var onlyCornerNodes = model.Model.GetCornerNodesByElementsHashSet(checkedElements);
                var onlyCornerIds = nodeIds.Where(n => onlyCornerNodes.Contains(n)).ToArray();
                var allNodesGroup = RecognitionMethods.GetConnectedNodesGroups(model.Model, onlyCornerIds, checkedElements, false);
                var weldsToBeAdd = new List<IWeld>();
                // These ids are temporary, because splitting can change the number of welds. Final
                // ids are reassigned further down.
                int currentAmountId = Welds.MaximumId + 1;
                foreach (var nodesGroup in allNodesGroup)
                {
                    var elements = FilterElements(model.Model, model.Model.GetElementsByNodes(nodesGroup).ToList(), nodesGroup, checkedElements);
                    var geometryTypes = model.Model.Elements.GetEntities(elements).Select(e => e.DaltedorTopology).Distinct().ToArray();
                    // Both branches give the same result. A group becomes a `WeldSolid` when any
                    // of its elements has Volume topology, and a plain `Weld` otherwise.
                    if (geometryTypes.Length > 1)
                    {
                        if (geometryTypes.Contains(DaltedorElementTopology.Volume))
                            weldsToBeAdd.Add(new WeldSolid(currentAmountId, $"Weld {currentAmountId}", elements, nodesGroup.ToList()));
                        else
                            weldsToBeAdd.Add(new Weld(currentAmountId, $"Weld {currentAmountId}", elements, nodesGroup.ToList()));
                    }
                    else
                    {
                        if (geometryTypes[0] == DaltedorElementTopology.Volume)
                            weldsToBeAdd.Add(new WeldSolid(currentAmountId, $"Weld {currentAmountId}", elements, nodesGroup.ToList()));
                        else
                            weldsToBeAdd.Add(new Weld(currentAmountId, $"Weld {currentAmountId}", elements, nodesGroup.ToList()));
                    }
                    currentAmountId++;
                }
                // Aborting returns before anything is added to `Welds`, so an aborted run leaves
                // the collection unchanged.
                if (callBack != null && callBack.IsAborting) return;

                // Splitting runs before tip search, so intersections are computed from the final
                // set of welds.
                weldsToBeAdd = SplitWeldsOnIntersections(model.Model, weldsToBeAdd);

                if (callBack != null && callBack.IsAborting) return;

                callBack?.SetTaskName("Search on Weld tips...");
                AddElementsWithOneNode(model.Model, weldsToBeAdd, checkedElements);

                callBack?.SetTaskName("Analyzing Welds...");
                // Renumbers sequentially after the current maximum. For example, with
                // `Welds.MaximumId` 7 and three welds after splitting, the ids become 8, 9 and 10.
                var previousMaxId = Welds.MaximumId;
                for (int i = 0; i < weldsToBeAdd.Count; i++)
                {
                    weldsToBeAdd[i].Id = previousMaxId + i + 1;
                    weldsToBeAdd[i].Title = $"{WeldFinderSettings.WeldDefaultTitle} {weldsToBeAdd[i].Id}";
                    weldsToBeAdd[i].UpdateTitle(model.Model, WeldFinderSettings.WeldDefaultTitle);
                    weldsToBeAdd[i].AnalyzeParameters(model.Model, WeldFinderSettings.SetAllPartsWeldedIfDifferentPropertyIds, checkedElements);

                    // A solid weld that analysis left without parts gets one part covering all its
                    // nodes and elements. It is then analyzed again so the new part is included.
                    if (weldsToBeAdd[i].WeldTopologyType == WeldTopologyType.Solid)
                    {
                        if (weldsToBeAdd[i].WeldParts.Count == 0)
                        {
                            weldsToBeAdd[i].WeldParts.Add(new WeldPartSolid(1, "Weld Part", weldsToBeAdd[i], weldsToBeAdd[i].NodeIDs, weldsToBeAdd[i].ElementsIds));
                            weldsToBeAdd[i].AnalyzeParameters(model.Model, WeldFinderSettings.SetAllPartsWeldedIfDifferentPropertyIds, checkedElements);
                        }
                    }
                }
                Welds.AddRange(weldsToBeAdd);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }
            finally
            {
                callBack?.End();
            }
        }

        

      
        
        /// <summary>
        /// Greedy nearest-neighbour matching. Each node of `nodeEntities`, in order, takes the
        /// closest node of `polygon` that no earlier node has taken. For example, if targets P and
        /// Q are both closest to A then B, A gets P and B gets Q. The result has at most as many
        /// nodes as the smaller list, and it is empty when `polygon` is empty.
        /// </summary>
        private List<INode> GetClosestNodes (List<INode> nodeEntities, List<INode> polygon)
        {
            var exceptIds = new HashSet<int>();
            List<INode> finalNodes = new List<INode>();

            foreach (var nodeEntity in nodeEntities)
            {
                double closestDistance = Double.MaxValue;
                INode closestNode = null;
                foreach (var node in polygon)
                {
                    // Skipping taken targets keeps the match one-to-one.
                    if (exceptIds.Contains(node.Id))
                            continue;
                    
                    double currentDistance = Vector.Length(nodeEntity.Xyz, node.Xyz);

                    if (currentDistance < closestDistance)
                    {
                        closestDistance = currentDistance;
                        closestNode = node;
                    }
                }
                if (closestNode != null)
                {
                    finalNodes.Add(closestNode);
                    exceptIds.Add(closestNode.Id);
                }
            }


            return finalNodes.Distinct().ToList();
        }
        
        /// <summary>
        /// Finds, for each node, the element whose centre is nearest. Unlike `GetClosestNodes`, the
        /// same element may be chosen by several nodes, and `Distinct` collapses those repeats.
        /// </summary>
        private List<IElement> GetClosestElements(List<INode> nodeEntities, List<IElement> polygon)
        {
            List<IElement> finalNodes = new List<IElement>();

            foreach (var nodeEntity in nodeEntities)
            {
                double closestDistance = Double.MaxValue;
                IElement closestNode = null;
                foreach (var node in polygon)
                {
                    double currentDistance = Vector.Length(nodeEntity.Xyz, node.GetCenterArray);

                    if (currentDistance < closestDistance)
                    {
                        closestDistance = currentDistance;
                        closestNode = node;
                    }
                }
                if (closestNode != null)
                {
                    finalNodes.Add(closestNode);
                }
            }

            return finalNodes.Distinct().ToList();
        }

        /// <summary>
        /// Keeps nodes inside an axis-aligned box laid out as [minX, minY, minZ, maxX, maxY, maxZ],
        /// with the bounds included.
        /// </summary>
        private List<INode> FilterNodes(List<INode> nodeEntities, double[] boundingBox )
        {
            List<INode> result = new List<INode>();
            double minX = boundingBox[0];
            double maxX = boundingBox[3];
            double minY = boundingBox[1];
            double maxY = boundingBox[4];
            double minz = boundingBox[2];
            double maxz = boundingBox[5];

            foreach (var nodeEntity in nodeEntities)
            {
                // Both the coordinate and the bound are rounded to 5 decimals, giving a small
                // tolerance. For example, X = 1.000004 rounds to 1.0 and passes a maximum of 1.0.
                bool isX = (Math.Round(nodeEntity.X,5) >= Math.Round(minX,5)) && (Math.Round(nodeEntity.X,5) <= Math.Round(maxX,5));
                bool isY = (Math.Round(nodeEntity.Y,5) >= Math.Round(minY,5)) && (Math.Round(nodeEntity.Y,5) <= Math.Round(maxY,5));
                bool isZ = (Math.Round(nodeEntity.Z,5) >= Math.Round(minz,5)) && (Math.Round(nodeEntity.Z,5) <= Math.Round(maxz,5));
          
            
                if (isX & isY & isZ)
                {
                   result.Add(nodeEntity);
                }
            }

            return result;
        }

        /// <summary>
        /// Replaces every weld with two-node welds, one for each pair of its nodes that shares
        /// selected weld elements. The new ids start at 1.
        /// </summary>
        public void SplitWeldsOnSmallParts(IModel model)
        {
            var newWelds = new List<IWeld>();
            var wfSelection = new HashSet<int>(WeldFinderSettings.Selection.Items());
            var weldMaxPartWeights = new Dictionary<int, float>();
            int currentId = 1;
            foreach (var weld in Welds)
            {
                var weldElementsSet = new EntitySet(weld.ElementsIds);
                // Every pair i<j is tried, not only neighbouring nodes. A weld with n nodes is
                // therefore checked n(n-1)/2 times, and pairs with no shared element are skipped.
                for (int i = 0; i < weld.NodeIDs.Count - 1; i++)
                {
                    for (int j = i + 1; j < weld.NodeIDs.Count; j++)
                    {
                        var nodes = new List<int>() { weld.NodeIDs[i], weld.NodeIDs[j] };
                        // The candidates are elements attached to both nodes of the pair that also
                        // belong to the original weld, narrowed by `FilterElements` against the
                        // settings selection.
                        var elements = weldElementsSet.GetCommonIDs(model.GetElementsByNodes(nodes));
                        elements = FilterElements(model, elements, nodes, wfSelection);
                        if (elements.Count == 0)
                            continue;
                        newWelds.Add(new Weld(currentId, "", elements, nodes));
                        // Keeps the longest part length of the original weld under the new id, so
                        // it can be restored after analysis.
                        weldMaxPartWeights.Add(currentId, weld.WeldParts.Max(part => part.Length));
                        currentId++;
                    }
                }
            }
            // Tips are computed on the new welds before they replace the old ones, so
            // intersections are taken between the split welds.
            AddElementsWithOneNode(model, newWelds, wfSelection);
            Welds.Clear();
            Welds.AddRange(newWelds);
            for (int i = 0; i < Welds.Count; i++)
            {
                var weld = Welds[i];
                weld.Title = $"{WeldFinderSettings.WeldDefaultTitle} {weld.Id}";
                weld.UpdateTitle(model, WeldFinderSettings.WeldDefaultTitle);
                weld.AnalyzeParameters(model, WeldFinderSettings.SetAllPartsWeldedIfDifferentPropertyIds, wfSelection);
                // The lookup works because each weld keeps the id assigned in the loop above.
                // Every part then gets the original weld's longest part length in place of the
                // length analysis computed for the short segment.
                float weldPartFullLength = weldMaxPartWeights[weld.Id];
                foreach(var part in weld.WeldParts)
                {
                    part.Length = weldPartFullLength;
                }
            }
        }

        /// <summary>
        /// Clears welds according to `weldsActionType`, finds potential weld elements in the
        /// settings selection minus user-defined weld elements, and shows them in the FEM
        /// application as a group plus a plot. Errors are logged and reported as a message.
        /// </summary>
        public void FindPotentialWeldsCallBack(IModel model, IProgressPercentCallback callBack, bool isFromPanelFinder, RecogntionPreRemoveAction weldsActionType)
        {
            try
            {
                ClearWelds(weldsActionType);
                WeldExceptionElementIds.Clear();

                var allElementsSelection = WeldFinderSettings.Selection.Clone();
                allElementsSelection.RemoveEntities(GetUserDefinedWeldElements());

                int[] anyElementSelection = allElementsSelection.Items();
                // Nothing is searched or plotted when the selection is empty after removing
                // user-defined weld elements. The welds and exception ids have already been
                // cleared by then.
                if (anyElementSelection.Length == 0)
                {
                    return;
                }

                var potentialWeldElementIds = GetPotentialWeldElementIds(model, anyElementSelection, callBack);

                // Every potential element gets the criterion value 1, so the plot simply marks
                // them.
                double[] values = Enumerable.Repeat(1d, potentialWeldElementIds.Length).ToArray();
                FEMContext.Get().FemApplication().PutGroup("Potential welds", MeshType.Element, potentialWeldElementIds);
                FEMContext.Get()
                    .FemApplication()
                    .PlotElementCriteria("1", "1", potentialWeldElementIds.ToArray(), values, model.Elements.GetIds(), true);
            }
            catch (Exception ex)
            {
                DALTEDOR.ApplicationLevel.Logger.Log(ex);
                Msg.Errors(ex.Message, false);
            }
        }

        /// <summary>
        /// Marks elements as potential welds by checking each edge between consecutive corner
        /// nodes, including the closing edge back to the first corner. The elements considered are
        /// the selected elements that hold both nodes of that edge.
        /// </summary>
        private int[] GetPotentialWeldElementIds(IModel model, int[] elementIds, IProgressPercentCallback callBack)
        {
            var potentialWeldElementIds = new List<int>();
            var elementEntities = model.Elements.GetEntities(elementIds);
            // Progress is reported in thousands of elements. For example, 25,000 elements are
            // shown as 25 tasks with the suffix "K".
            callBack?.SetGeneralNumberOfTask(elementEntities.Count / 1000);
            callBack?.SetEntityCountSuffix("K");

            HashSet<int> idsHashSet = new HashSet<int>(elementIds);

            for (int elementIndex = 0; elementIndex < elementEntities.Count; elementIndex++)
            {
                var elementEntity = elementEntities[elementIndex];

                // The abort flag is polled only every 100 elements, so an abort can lag by up to
                // 99 elements.
                if ((elementIndex % 100 == 0) && callBack != null && callBack.IsAborting)
                {
                    break;
                }
                if (elementIndex % 100 == 0 && elementIndex > 0)
                {
                    callBack?.SetSubTaskName("");
                }

                // Percent of elements done. For example, index 500 of 2,000 steps to 25.
                callBack?.StepTo((int)(100d / elementEntities.Count * elementIndex));

                for (int i = 0; i < elementEntity.GetCornerNodesIds().ToArray().Length; i++)
                {
                    var node = elementEntity.GetCornerNodesIds().ToArray()[i];
                    var elementsInNode = model.ElementsInNode[node];
                    // The last corner pairs with the first, so a four-corner element checks four
                    // edges, from 0-1 to 3-0.
                    var nextElements = (i != elementEntity.GetCornerNodesIds().ToArray().Length - 1) ?
                        model.ElementsInNode[elementEntity.GetCornerNodesIds().ToArray()[i + 1]] :
                        model.ElementsInNode[elementEntity.GetCornerNodesIds().ToArray()[0]];
                    var commonElementIds = elementsInNode.Intersect(nextElements).Where(commonId => idsHashSet.Contains(commonId)).ToArray();
                    // Three or more selected elements on one edge form a junction, and all of them
                    // count as potential welds.
                    if (commonElementIds.Length > 2)
                    {
                        potentialWeldElementIds.AddRange(commonElementIds);
                    }
                    else if (commonElementIds.Length == 2)
                    {
                        var element1 = model.Elements.GetById(commonElementIds[0]) as IFaceElement;
                        var element2 = model.Elements.GetById(commonElementIds[1]) as IFaceElement;
                        var propertiesByelementIds = model.GetPropertiesByElements(commonElementIds);
                        if (propertiesByelementIds.Count == 1)
                        {
                            // The condition is true when either element is not a face element or
                            // is a line element. Such pairs are taken without an angle check.
                            if (element1?.IsLineElement != false || element2?.IsLineElement != false)
                            {
                                potentialWeldElementIds.AddRange(commonElementIds);
                            }
                            else
                            {
                                var angle = Vector.AngleBetweenVectorsInDegrees(element1.GetNormal(), element2.GetNormal());
                                // Same-property faces count only when bent enough. For example,
                                // with a setting of 30, a 90 degree angle is taken, while 10 or
                                // 170 (nearly coplanar either way) is not.
                                if (angle >= this.WeldFinderSettings.AngleBetweenElementsOfOnePropertyAsWeld && angle <= 180 - this.WeldFinderSettings.AngleBetweenElementsOfOnePropertyAsWeld)
                                {
                                    potentialWeldElementIds.AddRange(commonElementIds);
                                }
                            }
                        }
                        else if (propertiesByelementIds.Count == 2)
                        {
                            // Both orders are checked because excluded property pairs may be
                            // stored either way round.
                            var pairProp = new KeyValuePair<int, int>(propertiesByelementIds[0].Id, propertiesByelementIds[1].Id);
                            var pairPropReverse = new KeyValuePair<int, int>(propertiesByelementIds[1].Id, propertiesByelementIds[0].Id);

                            if (this.WeldFinderSettings.NotWeldedPropertyPairs.Contains(pairProp) || this.WeldFinderSettings.NotWeldedPropertyPairs.Contains(pairPropReverse))
                                continue;
                            potentialWeldElementIds.AddRange(commonElementIds);
                        }
                    }
                }
            }
            return potentialWeldElementIds.Distinct().ToArray();
        }

        /// <summary>
        /// Collects the nodes where welds intersect once, so that tip elements at intersection
        /// nodes can be skipped for every weld.
        /// </summary>
        private void AddElementsWithOneNode(IModel model, List<IWeld> welds, HashSet<int> weldFinderSelection)
        {
            var allWeldsIntersections = new HashSet<int>(GetAllWeldsIntersections(welds, MeshType.Node));
            foreach (var weld in welds)
            {
                CheckElementsOneNodeAttached(model, weldFinderSelection, weld, allWeldsIntersections);
            }
        }

        /// <summary>
        /// Processes selected elements that touch the weld at exactly one corner and lie nearly
        /// parallel to a weld element. Elements running along the weld direction join the weld's
        /// elements, and the rest become tip elements. The tip nodes are then rebuilt from them.
        /// </summary>
        public void CheckElementsOneNodeAttached(IModel model, HashSet<int> weldFinderSelection, IWeld weld, HashSet<int> allWeldsIntersections)
        {
            // A weld with fewer than two nodes returns before its old tip lists are cleared.
            if (weld.NodeIDs.Count < 2)
                return;
            weld.WeldTipsElements.Clear();
            weld.WeldTipsNodes.Clear();
            var weldElementsSet = new HashSet<int>(weld.ElementsIds);
            var nearElements = GetElementsByPlanes(model.Elements.GetEntities(weld.ElementsIds));
            bool isWeldCircular = weld.GetIsWeldCircular(model);
            var weldNodesSet = new HashSet<int>(weld.NodeIDs);
            // `sourceElements` is built before the loop, so elements added to the weld below do
            // not change what is iterated.
            var sourceElements = model
                .GetElementsByNodes(weld.NodeIDs)
                .Where(itemId => weldFinderSelection.Contains(itemId)
                                 && !weldElementsSet.Contains(itemId)).ToList();

            foreach (var sourceElementId in sourceElements)
            {
                if (!(model.Elements.GetById(sourceElementId) is IFaceElement element))
                    continue;

                double[] normal = element.GetNormal();
                var cornerIdsOnWeld = element.GetCornerNodesIds().Where(nodeId => weldNodesSet.Contains(nodeId)).ToList();

                // Elements with zero corners or several corners on the weld are not one-node
                // attachments and are skipped.
                if (cornerIdsOnWeld.Count != 1) continue;
                foreach (var nearElementList in nearElements)
                {
                    if (nearElementList.Count == 0)
                        continue;
                    var commonWeldElement = GetCommonWeldElement(nearElementList, element);
                    if (commonWeldElement == null)
                        continue;

                    double[] nearElementNormal = commonWeldElement.GetNormal();
                    double angSquad = Vector.AngleBetweenVectorsInDegrees(nearElementNormal, normal);
                    // Normals within 10 degrees of parallel or antiparallel mean the element lies
                    // in nearly the same plane as the matching weld element, whichever way it
                    // faces.
                    if (angSquad < 10 || angSquad > 170)
                    {
                        var node = model.Nodes.GetById(cornerIdsOnWeld[0]);

                        double[] weldDirection = weld.GetWeldDirection(model, element);
                        if (weldDirection.Length == 0)
                            continue;
                        bool isOnWeldDirection = true;

                        // Only at the first or last node of a non-circular weld is the element
                        // tested against the weld direction. At interior nodes and on circular
                        // welds it is treated as on the direction and joins the weld.
                        if (!isWeldCircular && (cornerIdsOnWeld[0] == weld.NodeIDs[0] || cornerIdsOnWeld[0] == weld.NodeIDs[weld.NodeIDs.Count - 1]))
                        {
                            int notOnDirCount = 0;

                            foreach (var CornerNodeId in element.GetCornerNodesIds())
                            {
                                if (CornerNodeId == cornerIdsOnWeld[0]) continue;
                                var node2 = model.Nodes.GetById(CornerNodeId);
                                if (node2 == null)
                                    continue;
                                double[] vector = Vector.GetVectorOfTwoPoints(node2.Xyz, node.Xyz);
                                Vector.NormalizeVector(ref vector);
                                // Counts other corners whose vector between the corner and the
                                // weld node lies under 95 degrees from the weld direction. The
                                // element is on the direction only if every other corner passes,
                                // for example all 3 of a quad's other corners.
                                double ang = Vector.AngleBetweenVectorsInDegrees(weldDirection, vector);

                                if (ang < 95)
                                {
                                    notOnDirCount++;
                                }
                            }
                            isOnWeldDirection = notOnDirCount == element.CornerNodesCount - 1;
                        }

                        if (!isOnWeldDirection)
                        {
                            // Tips are not recorded at nodes where welds intersect.
                            if (allWeldsIntersections.Contains(cornerIdsOnWeld[0]))
                                continue;
                            weld.WeldTipsElements.Add(sourceElementId);
                        }
                        else
                        {
                            weld.ElementsIds.Add(sourceElementId);
                            // Once the element joins the weld, the remaining plane groups are not
                            // checked for it.
                            break;
                        }
                    }
                }
            }
            // Tip nodes are the corners of tip elements that are not also corners of any weld
            // element.
            weld.WeldTipsNodes.AddRange(
                model
                .GetCornerNodesByElements(weld.WeldTipsElements)
                .Except(model.GetCornerNodesByElements(weld.ElementsIds)).ToList());
        }
    }
}
