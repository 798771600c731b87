/*
 * Splits welds and previews weld elements in the FEM application; a weld is an ordered chain of
 * node IDs plus the element IDs it joins. SplitWeldsOnMeshChange and SplitWeldsOnIntersections
 * first choose break nodes: interior nodes where the element layout changes along the chain, or
 * where welds cross. Each weld is then cut into node pieces at those nodes, and each piece's
 * elements are rebuilt from model.GetElementsByNodes and narrowed by FilterElements.
 * SplitWeldsOnMeshChange and SplitWeldsOnIntersections return a new list renumbered from 1.
 * SplitWeldsByNodes instead writes the pieces into Welds and analyses them, then removes the
 * originals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Entity;
using ModelInterface;
using ModelInterface.Elements;
using ModelInterface.Weld_Finder;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.Collections.Collections;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Entities.Items;
using DALTEDOR.FEM;
using DALTEDOR.FEMInterface;
using SharedResources.Message;
using IMesh = ModelInterface.IMesh;
using Common;

namespace DALTEDOR.Model.WeldFinder
{
    public partial class WeldFinder : EntityIdTitle, IWeldFinder
    {
        public void PreviewOnlySelectedWelds(List<IWeld> welds)
        {
            // Element IDs shared by several welds are deduplicated so each element is highlighted
            // once.
            List<int> selectedElementIds = welds.SelectMany(weld => weld.ElementsIds).Distinct().ToList();

            if (selectedElementIds.Count == 0)
            {
                // With no elements, the FEM application is not called at all.
                return;
            }

            Context.Get().FemApplication().PreviewHighlightEntities(MeshType.Element, selectedElementIds, DisplayMethod.Highlight);
        }

        /// <summary>
        /// Preview not included in calculation welds
        /// </summary>
        /// <param name="model"></param>
        /// <param name="welds"></param>
        public void PreviewNotSupportedWelds(IModel model, List<IWeld> welds)
        {
            // Materialised to an array because it is enumerated several times below.
            IWeld[] notSupportedWelds = welds.Where(weld => !weld.IsWeldIncludedInCalculations(model)).ToArray();
            if (!notSupportedWelds.Any())
            {
                Msg.Simple("All welds are included in calculations");
                return;
            }

            // Elements used by both an unsupported and a supported weld are excluded, e.g.
            // unsupported {4,5,6} and supported {6,7} preview {4,5}.
            int[] notSupportedElements = notSupportedWelds.SelectMany(weld => weld.ElementsIds).Distinct().ToArray();
            // Supported welds are found by Id comparison against every unsupported weld.
            var supportedWelds = welds.Where(weld => notSupportedWelds.All(weld2 => weld2.Id != weld.Id));
            int[] supportedElements = supportedWelds.SelectMany(weld => weld.ElementsIds).Distinct().ToArray();
            notSupportedElements = notSupportedElements.Except(supportedElements).ToArray();

            // AddRelatedEntities makes the preview include entities related to these elements too.
            Context.Get().FemApplication().PreviewEntities(MeshType.Element, notSupportedElements, new PreviewOptions { AddRelatedEntities = true });
        }

        public void CopySettings(IWeldFinder weldFinder)
        {
            
            // Scalar settings are assigned one by one; Selection goes through Clone() rather than
            // direct assignment.
            WeldFinderSettings.AngleBetweenElementsInOneWeld = weldFinder.WeldFinderSettings.AngleBetweenElementsInOneWeld;
            WeldFinderSettings.SetAllPartsWeldedIfDifferentPropertyIds = weldFinder.WeldFinderSettings.SetAllPartsWeldedIfDifferentPropertyIds;
            WeldFinderSettings.WeldIfDifferentProperties = weldFinder.WeldFinderSettings.WeldIfDifferentProperties;
            WeldFinderSettings.AngleBetweenElementsOfOnePropertyAsWeld = weldFinder.WeldFinderSettings.AngleBetweenElementsOfOnePropertyAsWeld;
            WeldFinderSettings.Selection = weldFinder.WeldFinderSettings.Selection.Clone();

            // The target list is cleared and refilled, so it keeps its object and ends with
            // exactly the source's pairs, not a merge with old ones.
            WeldFinderSettings.NotWeldedPropertyPairs.Clear();
            WeldFinderSettings.NotWeldedPropertyPairs.AddRange(weldFinder.WeldFinderSettings.NotWeldedPropertyPairs);
        }

        /// <summary>
        /// Returns the face element of plane whose normal is closest in angle to attachedElement's,
        /// preferring elements that share an edge (two or more corner nodes) with it; null if no
        /// face element shares any node.
        /// </summary>
        private static IFaceElement GetCommonWeldElement(List<IElement> plane, IFaceElement attachedElement)
        {
            IFaceElement commonWeldElement = null;
            var attachedNodesSet = new HashSet<int>(attachedElement.GetCornerNodesIds());
            // Starts above any angle in degrees, so the first qualifying face element is taken.
            double minAngle = 361;

            foreach (IElement element in plane)
            {
                if (element.GetCornerNodesIds().Count(nodeId => attachedNodesSet.Contains(nodeId)) > 1)
                {
                    IFaceElement currentElement = element as IFaceElement;
                    double angle = Vector.AngleBetweenVectorsInDegrees(currentElement?.GetNormal(), attachedElement.GetNormal());
                     
                    // Non-face elements fail the null check; strict comparison keeps the earlier
                    // element on equal angles.
                    if (angle < minAngle && currentElement != null)
                    {
                        minAngle = angle;
                        commonWeldElement = currentElement;
                    }
                }
            }

            minAngle = 361;
            if (commonWeldElement == null)
            {
                // Fallback when no element shares an edge (two or more corner nodes) with the
                // attached element: consider elements sharing at least one node. Since minAngle is
                // reset to 361 just above, the element whose normal is closest in angle is
                // picked.
                foreach (IElement element in plane)
                {
                    if (element.GetCornerNodesIds().Any(nodeId => attachedNodesSet.Contains(nodeId)))
                    {
                        IFaceElement currentElement = element as IFaceElement;
                        double angle = Vector.AngleBetweenVectorsInDegrees(currentElement?.GetNormal(), attachedElement.GetNormal());

                        if (angle < minAngle && currentElement != null)
                        {
                            minAngle = angle;
                            commonWeldElement = currentElement;
                        }
                    }
                }
            }

            return commonWeldElement;
        }

        /// <summary>
        /// Finds interior nodes where the elements along a weld change and cuts the welds there;
        /// wfSelectionSet is the finder selection used only for part detection.
        /// </summary>
        private List<IWeld> SplitWeldsOnMeshChange(IModel model, List<IWeld> inputWelds, HashSet<int> wfSelectionSet)
        {
            // The union of all input welds' elements also becomes weldSelectionSet, which limits
            // the elements of rebuilt pieces.
            var weldArray = inputWelds.SelectMany(weld => weld.ElementsIds).Distinct().ToList();
            if (weldArray.Count == 0)
            {
                return inputWelds;
            }

            HashSet<int> weldSelectionSet = new HashSet<int>(weldArray);
            List<IWeld> newWelds = new List<IWeld>();
            HashSet<int> weldsToRemove = new HashSet<int>();
            HashSet<int> weldIdsToSplit = new HashSet<int>();

            // Shared across all welds: a node marked for one weld is skipped when a later weld
            // reaches it, and in the cutting stage any weld with it in its interior is cut there.
            EntitySet snappedNodes = new EntitySet(model.Nodes.FollowingId);

            foreach (IWeld weld in inputWelds)
            {
                List<int> nodesIDs = weld.NodeIDs;
                // Two nodes leave no interior node to test.
                if (nodesIDs.Count <= 2)
                {
                    continue;
                }

                var weldElementsSet = new HashSet<int>(weld.ElementsIds);
                for (int i = 1; i < nodesIDs.Count - 1; i++)
                {
                    if (snappedNodes.Contains(nodesIDs[i]))
                    {
                        continue;
                    }

                    var firstNode = nodesIDs[i - 1];
                    var currentNode = nodesIDs[i];
                    var lastNode = nodesIDs[i + 1];
                    // For interior node i, the weld elements touching both i-1 and i (segment
                    // before) are compared with those touching both i and i+1 (segment after).
                    var currentNodeElements = new HashSet<int>(model.ElementsInNode[currentNode]);
                    var currentFirstNodeElements = model.ElementsInNode[firstNode].Where(currentElemnt => weldElementsSet.Contains(currentElemnt) && currentNodeElements.Contains(currentElemnt)).ToList();
                    var currentLastNodeElements = model.ElementsInNode[lastNode].Where(currentElemnt => weldElementsSet.Contains(currentElemnt) && currentNodeElements.Contains(currentElemnt)).ToList();

                    // Differing counts mean the mesh changes across this node, e.g. two elements
                    // along the segment before and one after, so the node becomes a split point.
                    if (currentFirstNodeElements.Count != currentLastNodeElements.Count)
                    {
                        snappedNodes.Add(currentNode);
                        weldIdsToSplit.Add(weld.Id);
                        continue;
                    }

                    List<int> nodeElementsIds = new List<int>();
                    nodeElementsIds.AddRange(currentFirstNodeElements);
                    nodeElementsIds.AddRange(currentLastNodeElements);
                    // A temporary three-node weld around node i with id 0 and empty title, built
                    // only to count its parts.
                    Weld newWeld = new Weld(0, "", nodeElementsIds.Distinct().ToList(), new List<int> { nodesIDs[i - 1], nodesIDs[i], nodesIDs[i + 1] });
                    // CheckElementsOneNodeAttached runs with an empty set before FindWeldParts,
                    // and parts are found against wfSelectionSet.
                    CheckElementsOneNodeAttached(model, wfSelectionSet, newWeld, new HashSet<int>());
                    newWeld.FindWeldParts(model, wfSelectionSet);
                    // Fewer or more parts than elements per segment, e.g. three elements per side
                    // but two parts, also makes the node a split point.
                    if (newWeld.WeldParts.Count != currentFirstNodeElements.Count) 
                    {
                        snappedNodes.Add(currentNode);
                        weldIdsToSplit.Add(weld.Id);
                    }
                    
                    
                }
            }

            //------------Split welds on mesh control-------------

            var weldsToSplit = inputWelds.Where(weld => weldIdsToSplit.Contains(weld.Id)).ToList();
            var singleWelds = inputWelds.Where(weld => !weldIdsToSplit.Contains(weld.Id));

            foreach (var weld in weldsToSplit)
            {
                // Only interior nodes are matched, so a snapped node at a chain end never cuts
                // this weld.
                IList<int> weldCentralNodes = weld.GetNodeIdsWithoutFirstAndLast();
                HashSet<int> splitWeldsNodes = new HashSet<int>(snappedNodes.GetCommonIDs(weldCentralNodes));
                if (splitWeldsNodes.Count == 0)
                {
                    // Such a weld is not added to weldsToRemove and is kept whole at the end.
                    continue;
                }

                // Each split node closes the current piece and starts the next, so neighbours
                // share it: nodes [1,2,3,4,5] split at 3 give [1,2,3] and [3,4,5].
                var listOfNodesSeparatedbyNotWeldedNodes = new List<List<int>> { new List<int>() };

                foreach (int id in weld.NodeIDs)
                {
                    if (splitWeldsNodes.Contains(id))
                    {
                        listOfNodesSeparatedbyNotWeldedNodes[listOfNodesSeparatedbyNotWeldedNodes.Count - 1].Add(id);
                        listOfNodesSeparatedbyNotWeldedNodes.Add(new List<int>());
                    }

                    listOfNodesSeparatedbyNotWeldedNodes[listOfNodesSeparatedbyNotWeldedNodes.Count - 1].Add(id);
                }

                // A circular weld's last piece is closed back to the first node: [3,4,5] becomes
                // [3,4,5,1].
                if (weld.GetIsWeldCircular(model))
                {
                    if (listOfNodesSeparatedbyNotWeldedNodes.Count > 0)
                    {
                        listOfNodesSeparatedbyNotWeldedNodes[listOfNodesSeparatedbyNotWeldedNodes.Count - 1].Add(weld.NodeIDs[0]);
                    }
                }

                weldsToRemove.Add(weld.Id);
                foreach (List<int> nodes in listOfNodesSeparatedbyNotWeldedNodes)
                {
                    // A piece needs at least two nodes to span an element edge.
                    if (nodes.Count <= 1)
                    {
                        continue;
                    }

                    // Candidates come from every node of the piece and may belong to any input
                    // weld, not only this one; FilterElements then keeps those sharing an edge
                    // with the piece.
                    List<int> weldElementIDs = model.GetElementsByNodes(nodes).Where(weldSelectionSet.Contains).ToList();
                    weldElementIDs = FilterElements(model, weldElementIDs, nodes, weldSelectionSet);
                    if (!weldElementIDs.Any())
                    {
                        continue;
                    }

                    // Id and title follow creation order among new pieces; ids are reassigned
                    // below but titles keep this numbering.
                    newWelds.Add(new Weld(newWelds.Count + 1, "Weld " + (newWelds.Count + 1), weldElementIDs, nodes));
                }
            }

            // Result order is new pieces, then marked welds left uncut, then unmarked welds.
            newWelds.AddRange(weldsToSplit.Where(weld => !weldsToRemove.Contains(weld.Id)));
            newWelds.AddRange(singleWelds);

            for (int i = 0; i < newWelds.Count; i++)
            {
                // Ids become 1..n in final order, so input weld ids are not preserved.
                newWelds[i].Id = i + 1;
            }

            return newWelds;
        }

        private List<IWeld> SplitWeldsOnIntersections(IModel model, List<IWeld> welds)
        {
            List<int> intersectionNodeIDs = GetAllWeldsIntersections(welds, MeshType.Node);
            if (intersectionNodeIDs.Count == 0)
            {
                return welds;
            }

            // The EntitySet is sized by the largest intersection node ID.
            EntitySet intersectionNodeES = new EntitySet(intersectionNodeIDs.Max(), intersectionNodeIDs.ToArray());
            HashSet<int> weldIdsToSplit = new HashSet<int>();
            HashSet<int> newWeldsElements = new HashSet<int>();
            foreach (IWeld weld in welds)
            {
                // Only interior intersections mark a weld; one meeting others only at its ends
                // stays whole.
                List<int> nodeArray = intersectionNodeES.GetCommonIDs(weld.GetNodeIdsWithoutFirstAndLast());
                if (nodeArray.Count == 0)
                {
                    continue;
                }

                foreach (int nodeId in nodeArray)
                {
                    // Despite its name, this pools break node IDs from all welds;
                    // GetSplitWeldsByNodes tests each whole chain, ends included, against the
                    // pool.
                    newWeldsElements.Add(nodeId);
                }

                weldIdsToSplit.Add(weld.Id);
            }

            var weldsToSplit = welds.Where(weld => weldIdsToSplit.Contains(weld.Id)).ToList();
            var singleWelds = welds.Where(weld => !weldIdsToSplit.Contains(weld.Id));
            var newWelds = GetSplitWeldsByNodes(model, weldsToSplit, newWeldsElements);
            
            List<IWeld> newWeldsList = new List<IWeld>();
            // Unsplit welds come first, then pieces, and all are renumbered from 1.
            newWeldsList.AddRange(singleWelds);
            newWeldsList.AddRange(newWelds);

            for (int i = 0; i < newWeldsList.Count; i++)
            {
                newWeldsList[i].Id = i + 1;
            }

            return newWeldsList;
        }

        /// <summary>
        /// Cuts each weld at its nodes found in breakNodes and returns only the resulting pieces,
        /// numbered from 1 with WeldDefaultTitle.
        /// </summary>
        private List<IWeld> GetSplitWeldsByNodes(IModel model, List<IWeld> weldsToSplit, HashSet<int> breakNodes)
        {
            var weldArray = weldsToSplit.SelectMany(weld => weld.ElementsIds).ToList();
            if (weldArray.Count == 0)
            {
                // Without elements the input welds themselves are returned.
                return weldsToSplit;
            }

            var weldSelectionSet = new HashSet<int>(weldArray);
            var newWelds = new List<IWeld>();
            var weldsToRemove = new HashSet<int>();

            foreach (var weld in weldsToSplit)
            {
                // Any node, first and last included, counts; a break at the first node yields a
                // one-node first piece that is skipped below.
                var weldCentralNodes = new HashSet<int>(weld.NodeIDs.Where(breakNodes.Contains));
                if (weldCentralNodes.Count == 0)
                {
                    // A weld with no break node contributes nothing to the returned list.
                    continue;
                }

                var listOfNodesSeparatedNotWeldedToBreakNodes = new List<List<int>> { new List<int>() };
                foreach (int id in weld.NodeIDs)
                {
                    if (weldCentralNodes.Contains(id))
                    {
                        listOfNodesSeparatedNotWeldedToBreakNodes[listOfNodesSeparatedNotWeldedToBreakNodes.Count - 1].Add(id);
                        listOfNodesSeparatedNotWeldedToBreakNodes.Add(new List<int>());
                    }

                    listOfNodesSeparatedNotWeldedToBreakNodes[listOfNodesSeparatedNotWeldedToBreakNodes.Count - 1].Add(id);
                }

                if (weld.GetIsWeldCircular(model))
                {
                    if (listOfNodesSeparatedNotWeldedToBreakNodes.Count > 0)
                    {
                        listOfNodesSeparatedNotWeldedToBreakNodes[listOfNodesSeparatedNotWeldedToBreakNodes.Count - 1].Add(weld.NodeIDs[0]);
                    }
                }

                weldsToRemove.Add(weld.Id);
                foreach (var nodes in listOfNodesSeparatedNotWeldedToBreakNodes)
                {
                    if (nodes.Count <= 1)
                    {
                        continue;
                    }

                    // Unlike SplitWeldsOnMeshChange, candidates are limited to this weld's own
                    // elements as well as the selection set.
                    var weldElementIDs = model.GetElementsByNodes(nodes).Intersect(weld.ElementsIds).Where(weldSelectionSet.Contains).ToList();
                    weldElementIDs = FilterElements(model, weldElementIDs, nodes, weldSelectionSet);
                    if (!weldElementIDs.Any())
                    {
                        continue;
                    }

                    // Numbering runs across all pieces produced in this call, not per weld.
                    newWelds.Add(new Weld(newWelds.Count + 1, WeldFinderSettings.WeldDefaultTitle + " " + (newWelds.Count + 1), weldElementIDs, nodes));
                }
            }

            return newWelds;
        }

        /// <summary>
        /// Replaces weldsToSplit in Welds by their pieces; weldFinderSelection is passed to
        /// AnalyzeParameters.
        /// </summary>
        public void SplitWeldsByNodes(IModel model, List<IWeld> weldsToSplit, HashSet<int> breakNodes, HashSet<int> weldFinderSelection)
        {
            var newWelds = GetSplitWeldsByNodes(model, weldsToSplit, breakNodes);

            foreach (var weld in newWelds)
            {
                // Each piece takes Welds.FollowingId just before being added, then gets its
                // default title, UpdateTitle and parameter analysis with ordered nodes.
                weld.Id = Welds.FollowingId;
                weld.Title = string.Format("{0} {1}", WeldFinderSettings.WeldDefaultTitle, weld.Id);
                weld.UpdateTitle(model, WeldFinderSettings.WeldDefaultTitle);
                weld.AnalyzeParameters(model, WeldFinderSettings.SetAllPartsWeldedIfDifferentPropertyIds, weldFinderSelection, findOrderedNodes: true);
                Welds.Add(weld);
            }

            // Originals are removed only after all pieces are added.
            foreach (var weld in weldsToSplit)
            {
                Welds.Remove(weld);
            }
        }

        /// <summary>
        /// Keeps elements that share an edge with the node chain and stay connected within their
        /// plane group; on failure returns what was collected so far.
        /// </summary>
        private List<int> FilterElements(IModel model, List<int> elementsIDs, IList<int> weldNodesIDs, HashSet<int> weldSelectionSet)
        {
            var resultElementsIDs = new List<int>();
            try
            {
                if (weldNodesIDs.Count == 0)
                {
                    // An empty chain returns the input unfiltered.
                    return elementsIDs;
                }

                var weldNodesIDsSet = new HashSet<int>(weldNodesIDs);
                var alreadyCheckedElements = new HashSet<int>();
                for (int i = 0; i <= elementsIDs.Count - 1; i++)
                {
                    // Elements already grouped with an earlier element are not processed again.
                    if (alreadyCheckedElements.Contains(elementsIDs[i]))
                    {
                        continue;
                    }

                    var element = model.Elements.GetById(elementsIDs[i]);
                    var commonCornerIDs = element.GetCornerNodesIds().Where(weldNodesIDsSet.Contains).ToList();
                    // An element touching the chain at fewer than two corners shares no edge with
                    // it.
                    if (commonCornerIDs.Count < 2)
                    {
                        continue;
                    }

                    //get elements by adjacent welded nodes
                    //if one of elements is in weld selection - all elements will be checked for this column
                    //this is to include middle elements between columns in weld
                    List<int> elementsID = 
                        GetElementsFromNodesByElementsType(model, commonCornerIDs[0], commonCornerIDs[1], DaltedorElementTopology.None).
                        Select(adjacentElement => adjacentElement.Id).
                        Where(weldSelectionSet.Contains).
                        ToList();
                    // Only the first two common corners define the edge; all its neighbours in the
                    // selection are marked checked so the edge is handled once.
                    var relatedElements = model.Elements.GetEntities(elementsID.ToList());
                    alreadyCheckedElements.UnionWith(elementsID);
                    var elementPlanes = GetElementsByPlanes(relatedElements);
                    RemoveNotConnectedelementsToPlane(elementPlanes);
                    // Every element remaining in any plane group after the unconnected ones are
                    // removed is kept.
                    for (int j = 0; j < elementPlanes.Count; j++)
                    {
                        for (int k = 0; k < elementPlanes[j].Count; k++)
                        {
                            resultElementsIDs.Add(elementPlanes[j][k].Id);
                        }
                    }
                }

                // An element can come from several edge groups, hence Distinct.
                resultElementsIDs = resultElementsIDs.Distinct().ToList();
            }
            catch (Exception exception)
            {
                // After an exception the partial list is returned, possibly with duplicates since
                // Distinct was not reached.
                Logger.Log(exception);
                Msg.Errors(exception.ToString());
            }

            return resultElementsIDs;
        }

        /// <summary>
        /// Get adjacent elements by two nodes
        /// </summary>
        /// <param name="model">IModel.</param>
        /// <param name="firstNodeId">First node.</param>
        /// <param name="secondNodeId">Second node.</param>
        /// <param name="elementTopology">Element type in DaltedorElementTopology format; Unknown returns all elements</param>
        private IElement[] GetElementsFromNodesByElementsType(IModel model, int firstNodeId, int secondNodeId, DaltedorElementTopology elementTopology)
        {
            // Elements present in both nodes' lists share both nodes, i.e. for corner nodes they
            // share that edge; None returns them all, any other value keeps those with that
            // DaltedorTopology.
            var elementIDs = model.ElementsInNode[firstNodeId].Intersect(model.ElementsInNode[secondNodeId]).ToList();
            if (elementTopology == DaltedorElementTopology.None)
            {
                return model.Elements.GetEntities(elementIDs).ToArray();
            }

            IElement[] currentIElements = model.Elements.GetEntities(elementIDs).Where(el => el.DaltedorTopology == elementTopology).ToArray();
            return currentIElements;
        }
    }
}
