/*
 * Finds weld node groups along mesh borders, answers lookups over the Welds collection, and draws
 * welds in the FEM application. GetConnectedNodes grows a node group one border edge at a time and
 * marks each accepted edge in both directions in bordersChecked. The lookup methods filter Welds
 * by element ids, by selection or by the IsWelded flag of their parts. PlotByType picks a plot
 * helper for the requested type, and some types also draw a throat overlay afterwards. Plot,
 * PlotLength and PlotThroatThickness collect element ids, colour values, labels and label
 * coordinates, and PlotText sends them all to the FEM application.
 */
using Common;
using DALTEDOR.FEMInterface;
using DALTEDOR.FEMInterface.Enums;
using ModelInterface;
using ModelInterface.Weld_Finder;
using DALTEDOR.Collections.Collections;
using DALTEDOR.Entities.Items;
using DALTEDOR.FEM;
using ModelInterface.Elements;
using ModelInterface.Node;
using System.Collections.Generic;
using System.Linq;
using FemContext = DALTEDOR.FEM.Context;

namespace DALTEDOR.Model.WeldFinder
{
    public partial class WeldFinder
    {
        /// <summary>
        /// Adds the border nodes of the element that are connected to the current node to the weld group
        /// </summary>
        private void GetConnectedNodes(
            IModel model
            , List<int>[] borders
            , ref List<bool>[] bordersChecked
            , HashSet<int> group
            , IElement element
            , int currentNodeId)
        {
            // Only the first CornerNodesCount entries of element.Nodes are visited, so any further
            // nodes in that list never join the group.
            for (int j = 0; j <= element.CornerNodesCount - 1; j++)
            {
                var node = element.Nodes[j];

                // borders[id] lists the border neighbours of a node. The IndexOf position is also
                // the index into bordersChecked, so the two lists must stay parallel. A result of
                // -1 means the pair does not share a border edge.
                var borderNodeId = borders[currentNodeId].IndexOf(node.Id);
                var borderCurrentNodeId = borders[node.Id].IndexOf(currentNodeId);
                // The edge must appear as a border from both ends before it is considered.
                if (borderNodeId >= 0 & borderCurrentNodeId >= 0)
                {
                    // An edge marked from both ends was taken by an earlier call and is skipped.
                    if (bordersChecked[currentNodeId][borderNodeId] && bordersChecked[node.Id][borderCurrentNodeId]) continue;

                    // Collects group members among the corner nodes of every element touching the
                    // current node, leaving out both ends of the edge being tested.
                    var nodeAndElementNodes = model.GetCornerNodesByElements(model.ElementsInNode[currentNodeId])
                        .Where(nodeId => group.Contains(nodeId) && nodeId != node.Id && nodeId != currentNodeId).ToList();

                    // Keeps only those group members that are themselves border neighbours of the
                    // current node, meaning the weld already reaches the current node through
                    // another edge.
                    var revisitedBorderNodes = nodeAndElementNodes.Where(nodeId => borders[nodeId].IndexOf(currentNodeId) >= 0).ToList();

                    // With more than one such neighbour, the current node already links two weld
                    // edges, so this edge is not added.
                    if (revisitedBorderNodes.Count > 1) continue;

                    // With no such neighbour, the edge is accepted at once. The return ends the
                    // whole loop, so this call adds at most this one edge.
                    if (!revisitedBorderNodes.Any())
                    {
                        if (!group.Contains(currentNodeId)) group.Add(currentNodeId);
                        if (!group.Contains(node.Id)) group.Add(node.Id);

                        bordersChecked[currentNodeId][borderNodeId] = true;
                        bordersChecked[node.Id][borderCurrentNodeId] = true;
                        return;//no need to check another option because this node is part of the Weld
                    }

                    // Exactly one group member already borders the current node. The new edge is
                    // kept only if it nearly continues that existing edge through the current
                    // node.
                    var trappedNodeId = revisitedBorderNodes[0];
                    if (trappedNodeId > 0)
                    {
                        if (trappedNodeId == currentNodeId) continue;//we come back to the node and did not find any other Weld solution
                        var trappedNode = model.Nodes.GetById(trappedNodeId); //a node that has been revisited
                        var borderPoint = new double[] { trappedNode.X, trappedNode.Y, trappedNode.Z };

                        var currentNode = model.Nodes.GetById(currentNodeId);
                        var currentPoint = new double[] { currentNode.X, currentNode.Y, currentNode.Z };

                        var nodeToCheck = model.Nodes.GetById(node.Id);//node defined by the ordered element node
                        var toCheckPoint = new double[] { nodeToCheck.X, nodeToCheck.Y, nodeToCheck.Z };

                        // Both vectors start at the current node: one points to the node already
                        // in the weld, the other to the candidate node.
                        var vectorTrappedCur = new double[] { borderPoint[0] - currentPoint[0], borderPoint[1] - currentPoint[1], borderPoint[2] - currentPoint[2] };
                        var vectorCheckCur = new double[] { toCheckPoint[0] - currentPoint[0], toCheckPoint[1] - currentPoint[1], toCheckPoint[2] - currentPoint[2] };

                        var angle = Vector.AngleBetweenVectorsInDegrees(vectorTrappedCur, vectorCheckCur);
                        // 180 minus the angle measures how far the path bends at the current node.
                        // For a straight continuation the vectors point in opposite directions, so
                        // the angle is 180 and the bend is 0. For a right-angle corner the bend is
                        // 90, and the edge is rejected if the setting is below 90.
                        angle = 180 - angle;
                        if(angle > WeldFinderSettings.AngleBetweenElementsInOneWeld) continue;
                    }

                    // Unlike the branch at 48, there is no return here, so the remaining corner
                    // nodes of the element are still tested.
                    if (!group.Contains(currentNodeId)) group.Add(currentNodeId);
                    if (!group.Contains(node.Id)) group.Add(node.Id);
                    bordersChecked[currentNodeId][borderNodeId] = true;
                    bordersChecked[node.Id][borderCurrentNodeId] = true;
                }
            }
        }

        /// <summary>
        /// Returns all Welds elements Ids
        /// </summary>
        public List<int> GetAllWeldsElements(IModel model)
        {
            // Gathers the element ids of every weld into one EntitySet built from
            // model.Elements.FollowingId and returns its selected ids.
            var set = new EntitySet(model.Elements.FollowingId);
            for (int i = 0; i <= Welds.Count - 1; i++)
            {
                set.Add(Welds[i].ElementsIds);
            }
            return set.GetSelectedIDs();
        }

        /// <summary>
        /// Takes parts from every weld whose IsWelded equals the flag. There is no Distinct, so an
        /// element listed in two matching parts appears twice in the result.
        /// </summary>
        public List<int> GetAllWeldNonWeldedPartElements(bool isWelded)
        {
            return Welds.SelectMany(weld => weld.WeldParts).Where(weldPart => weldPart.IsWelded == isWelded)
                .SelectMany(weldPart => weldPart.ElementIds).ToList();
        }

        public List<IWeld> GetWeldsByElement(int elementId)
        {
            // Uses a linear IndexOf for each weld and returns every weld that contains the
            // element, not just the first one.
            return Welds.Where(weld => weld.ElementsIds.IndexOf(elementId) >= 0).Select(weld => weld).ToList();
        }

        public IEnumerable<IWeld> GetWeldsByElementsIdsAllInWeld(int[] elementIds)
        {
            // Duplicate ids in the input collapse in the set. A weld with no elements matches,
            // because All is true for an empty sequence.
            HashSet<int> elementsHash = new HashSet<int>(elementIds);
            return Welds.Where(weld => weld.ElementsIds.All(id => elementsHash.Contains(id))).ToList();
        }

        public IEnumerable<IWeld> GetWeldsByElementsIdsAnyInWeld(int[] elementIds)
        {
            // A weld matches if it shares at least one element with the input. A weld with no
            // elements never matches.
            HashSet<int> elementsHash = new HashSet<int>(elementIds);
            return Welds.Where(weld => weld.ElementsIds.Any(id => elementsHash.Contains(id))).ToList();
        }

        public List<IWeld> GetWeldsOnSelection(ISelectionRule selection)
        {
            HashSet<int> selectionItems = new HashSet<int>(selection.Items());

            // When the selection holds as many distinct items as the model has elements, every
            // weld is returned without a per-element check. Only the counts are compared.
            if (selectionItems.Count == selection.Model.Elements.Count)
                return Welds.ToList();

            return Welds.Where(weld => weld.ElementsIds.Any(elem => selectionItems.Contains(elem))).Select(weld => weld).ToList();
        }

        public List<IWeldPart> GetWeldPartsOnSelection(ISelectionRule selection)
        {
            HashSet<int> selectionItems = new HashSet<int>(selection.Items());

            // Same count shortcut as GetWeldsOnSelection, but it returns every weld part.
            // Otherwise a part is kept if any of its own elements is selected, whatever the rest
            // of its weld covers.
            if (selectionItems.Count == selection.Model.Elements.Count)
                return GetAllWeldParts();

            return Welds.SelectMany(welds => welds.WeldParts.Where(weldPart => weldPart.ElementIds.Any(id => selectionItems.Contains(id)))).ToList();
        }

        /// <summary>
        /// Returns welds elements nodes 
        /// </summary>
        public List<int> GetAllWeldsNodes(IModel model)
        {
            // Same gathering as GetAllWeldsElements, but over weld node ids and a set built from
            // model.Nodes.FollowingId.
            var set = new EntitySet(model.Nodes.FollowingId);
            for (int i = 0; i <= Welds.Count - 1; i++)
            {
                set.Add(Welds[i].NodeIDs);
            }
            return set.GetSelectedIDs();
        }

        public ResultWithErrorMsg<bool> PlotByType(IModel model, List<IWeld> selectedWelds, WeldFinderPlotType plotType, bool isWeldIdsLabelsOnWeldedPlot, bool isFromReport, bool showWeldPartThroat = false)
        {
            // The result stays true for the types whose helpers return nothing. Only some branches
            // replace it.
            var result = ResultWithErrorMsg.Create(true);
            
            switch (plotType)
            {
                // These two types draw the same plot. They differ only in the throat block at 217,
                // where WeldsInColors previews the elements first.
                case WeldFinderPlotType.ColorsOnly:
                case WeldFinderPlotType.WeldsInColors:
                    Plot(model, selectedWelds, isFromReport, false);
                    break;
                case WeldFinderPlotType.ColorsAndLabelsOfIds:
                    Plot(model, selectedWelds, isFromReport, true);
                    break;
                case WeldFinderPlotType.ColorsAndLabelsOfLengths:
                    PlotLength(model, selectedWelds, isFromReport, true);
                    break;
                case WeldFinderPlotType.ColorsAndLabelsOfThicknesses:
                    PlotThroatThickness(model, selectedWelds, isFromReport, true);
                    break;
                case WeldFinderPlotType.WeldParts:
                    // Only these result-returning branches can report a failure and still reach
                    // the throat block below.
                    result = PlotWeldParts(model, selectedWelds, isFromReport);
                    break;
                case WeldFinderPlotType.WeldedNonWelded:
                    result = PlotWeldedNotWelded(model, selectedWelds, isWeldIdsLabelsOnWeldedPlot, isFromReport);
                    break;
                case WeldFinderPlotType.WeldTypes:
                case WeldFinderPlotType.WeldTypesAndLabelsOfValues:
                    result = PlotWeldPartTypes(model, selectedWelds, isFromReport);
                    break;
                case WeldFinderPlotType.CoordynateSystem:
                    // PlotPartCoordinateSystems calls back into PlotByType with WeldParts and no
                    // throat, so the call nests only one level deep. Its result is discarded here.
                    PlotPartCoordinateSystems(model, selectedWelds.SelectMany(x => x.WeldParts).ToList());
                    break;
                case WeldFinderPlotType.WeldPartThroat:
                    // Distinct keeps elements shared by several selected welds from being
                    // previewed twice.
                    var elemIds = selectedWelds.SelectMany(weld => weld.ElementsIds).Distinct().ToList();
                    // WeldPartThroat shows only the weld elements and does not draw a group plot. The
                    // throat overlay is always added.
                    FemContext.Get().FemApplication().PreviewEntities(MeshType.Element, elemIds, new global::Entity.PreviewOptions { EntityIds = elemIds, PopupFemApp = false});
                    AddToPlotWeldPartThroat(model, selectedWelds);
                    FemContext.Get().FemApplication().BringToTop(toTop: true);
                    // Returns early, so the showWeldPartThroat block below is never applied and
                    // the overlay is not drawn twice.
                    return result;
                case WeldFinderPlotType.WeldedNonWeldedAndThroat:
                    result = PlotWeldedNotWelded(model, selectedWelds, isWeldIdsLabelsOnWeldedPlot, isFromReport);
                    AddToPlotWeldPartThroat(model, selectedWelds);
                    FemContext.Get().FemApplication().BringToTop(toTop: true);
                    // Also returns early, for the same reason.
                    return result;
                case WeldFinderPlotType.ReferencePointDistanceRelatedToThickness:
                    // These hot-spot types return the helper's result directly and skip the throat
                    // block. Null parts are filtered out before the call.
                    return PlotHotSpotIsRefPointRelatedToThickness(model, selectedWelds.SelectMany(x => x.WeldParts).Where(x=> x!=null).ToList(), false,  isFromReport);
                case WeldFinderPlotType.MeshValidityState:
                    return PlotHotSpotMeshState(model, selectedWelds.SelectMany(x => x.WeldParts).Where(x=> x!=null).ToList(), false, isFromReport);
                case WeldFinderPlotType.ReferencePointInSameElements:
                    return PlotHotSpotLocationsInSameElement(model, selectedWelds.SelectMany(x => x.WeldParts).Where(x=> x!=null).ToList(), false, isFromReport);
                case WeldFinderPlotType.WeldPartsAndReferencePoints:
                    PlotHotSpotLocations(model, selectedWelds.SelectMany(x => x.WeldParts).Where(x=> x!=null).ToList(), true, false, isFromReport, isText: false);
                    break;
                case WeldFinderPlotType.WeldPartsAndReferencePointsAndThroat:
                    PlotHotSpotLocations(model, selectedWelds.SelectMany(x => x.WeldParts).Where(x=> x!=null).ToList(), true, true, false, isText: false);
                    break;
            }

            // Reached only by the types that break out of the switch. The overlay is drawn after
            // the main plot, and the FEM window is then raised.
            if (showWeldPartThroat)
            {
                if (plotType == WeldFinderPlotType.WeldsInColors)  //Color by Weld
                {
                    var elemIds = selectedWelds.SelectMany(weld => weld.ElementsIds).Distinct().ToList();
                    FemContext.Get().FemApplication().PreviewEntities(MeshType.Element, elemIds, new global::Entity.PreviewOptions { EntityIds = elemIds, PopupFemApp = false });
                }
                AddToPlotWeldPartThroat(model, selectedWelds);
                FemContext.Get().FemApplication().BringToTop(toTop: true);
            }
            return result;
        }

        private static void AddToPlotWeldPartThroat(IModel model, List<IWeld> selectedWelds)
        {
            List<DrawEntityInfo> list = new List<DrawEntityInfo>();
            foreach (IWeld weld in selectedWelds)
            {
                // Only welds of the concrete Weld type contribute draw data. Any other IWeld makes
                // the as-cast null and is skipped.
                var drawPlotData = (weld as Weld)?.GetDrawPlotData(model, FemColor.White);
                if (drawPlotData != null)
                {
                    list.AddRange(drawPlotData);
                }
            }

            // Draw is called even when the list is empty.
            FemContext.Get().FemApplication().Draw(list);
        }

        /// <summary>
        /// needs to create a plot for the weldpart, existing implementation does not work if reusing elements on the model
        /// </summary>
        public ResultWithErrorMsg<bool> PlotPartCoordinateSystems(IModel model, List<IWeldPart> selectedWeldParts)
        {
            List<double> listOrigin = new List<double>();
            List<double> listReferenceVector = new List<double>();
            List<double> listMagnitude = new List<double>();
            List<ArrowColor> listColor = new List<ArrowColor>();
            List<int> _weldIds = new List<int>();

            foreach (IWeldPart wpItem in selectedWeldParts)
            {
                // Records the parent weld of each part so those welds can be drawn beneath the
                // arrows at 289.
                _weldIds.Add(wpItem.ParentWeld.Id);

                double[] anchorPoint = wpItem.Origin;

                // The arrow length is the average length per element of the part. For example, a
                // part 30 long over 3 elements gets arrows 10 long.
                float usedLength = wpItem.Length / wpItem.ElementIds.Count;

                var vectors = wpItem.CoordinateSystemVectors;

                int i = 0;
                foreach (var vector in vectors)
                {
                    // Each arrow appends its origin, its direction and one magnitude. The three
                    // arrays therefore advance together, one arrow at a time, and DrawArrows reads
                    // them in step.
                    listOrigin.AddRange(anchorPoint);
                    listReferenceVector.AddRange(vector.Xyz);
                    listMagnitude.Add(usedLength);

                    // The first vector is drawn red, the second green and the third blue.
                    if (i == 0)
                    {
                        listColor.Add(ArrowColor.Red);
                    }
                    else if (i == 1)
                    {
                        listColor.Add(ArrowColor.Green);
                    }
                    else if (i == 2)
                    {
                        listColor.Add(ArrowColor.Blue);
                    }
                    i++;
                }
            }

            // Distinct plots each parent weld once, even when several of its parts are selected.
            List<IWeld> welds = Welds.GetEntities(_weldIds.Distinct().ToList());
            var resultByType = PlotByType(model, welds, WeldFinderPlotType.WeldParts, false, false, false);
            // The arrows are drawn after the weld-part plot so they are added on top of it.
            FemContext.Get().FemApplication().DrawArrows(listOrigin.ToArray(), listReferenceVector.ToArray(), listMagnitude.ToArray(), listColor.ToArray());
            return resultByType;
        }

        private void Plot(IModel model, List<IWeld> welds, bool isFromReport, bool isText)
        {
            var elemIDs = new List<int>();
            var elemValues = new List<double>();
            var coords = new List<double>();
            var texts = new List<string>();
            for (int i = 0; i < welds.Count; i++)
            {
                // Each weld gets one id label placed at its centre coordinate, so texts and coords
                // stay in step weld by weld.
                texts.Add(welds[i].Id.ToString());
                coords.AddRange(welds[i].GetCenterCoord(model));
               
                var ids = welds[i].ElementsIds;
                elemIDs.AddRange(ids);
                for (int j = 0; j < ids.Count; j++)
                {
                    // Colour values cycle through 1 to 12 by weld index: weld 0 gives 1, weld 11
                    // gives 12 and weld 12 gives 1 again. Every element of a weld shares its
                    // weld's value.
                    elemValues.Add((i % 12) + 1);
                }
            }

            PlotText(isFromReport, isText, elemIDs, elemValues, texts, coords);
        }

        private void PlotText(bool isFromReport, bool isText, List<int> elemIDs, List<double> elemValues, List<string> texts, List<double> coords)
        {
            // Existing text is cleared only when new labels will be written, so an unlabelled plot
            // keeps earlier labels.
            if (isText) FemContext.Get().FemApplication().DeleteText();
            // elemIDs and elemValues must have the same length, one value per element id. The last
            // argument is true except for report plots.
            FemContext.Get().FemApplication().PlotElementGroups(115, EntityTypeIdTitle, EntityTypeIdTitle, elemIDs.ToArray(), elemValues.ToArray(), !isFromReport);
            if (isText) FemContext.Get().FemApplication().PutMultipleText(texts.ToArray(), coords.ToArray(), true);
            SetPlotVisibilityOptions(elemIDs);
        }

        private void PlotLength(IModel model, List<IWeld> welds, bool isFromReport, bool isText)
        {
            var elemIDs = new List<int>();
            var elemValues = new List<double>();
            var coords = new List<double>();
            var texts = new List<string>();
            for (int weldCount = 0; weldCount < welds.Count; weldCount++)
            {
                // Labels, coordinates and colours here are per weld part rather than per weld.
                var partsLenght = welds[weldCount].WeldParts.Count;
                for (int partCount = 0; partCount < partsLenght; partCount++)
                {
                    texts.Add(welds[weldCount].WeldParts[partCount].LengthDescription);
                    // Each length label sits at the average coordinate of the nodes of that part's
                    // elements.
                    coords.AddRange(model.GetNodesAverageCoordinate(welds[weldCount].WeldParts[partCount].ElementIds));
                    var ids = welds[weldCount].WeldParts[partCount].ElementIds;
                    elemIDs.AddRange(ids);
                    for (int j = 0; j < ids.Count; j++)
                    {
                        // The colour value uses the sum of the weld and part indices. Weld 0 part
                        // 1 and weld 1 part 0 both get 2, so parts of different welds can share a
                        // colour.
                        elemValues.Add(((weldCount + partCount) % 12) + 1);
                    }
                }

            }
            PlotText(isFromReport, isText, elemIDs, elemValues, texts, coords);
        }

        private void PlotThroatThickness(IModel model, List<IWeld> welds, bool isFromReport, bool isText)
        {
            var elemIDs = new List<int>();
            var elemValues = new List<double>();
            var coords = new List<double>();
            var texts = new List<string>();
            for (int i = 0; i < welds.Count; i++)
            {
                var weld = welds[i];
                foreach (var weldPart in weld.WeldParts)
                {
                    // Only welded parts get a thickness label, so there can be fewer labels than
                    // parts.
                    if (!weldPart.IsWelded) { continue; }
                    texts.Add(weldPart.ThroatThickness.ToString());
                    coords.AddRange(model.GetNodesAverageCoordinate(weldPart.ElementIds));
                }

                // The colouring still covers every element of the weld, including those in
                // non-welded parts, and the value again cycles 1 to 12 by weld index.
                var ids = welds[i].ElementsIds;
                elemIDs.AddRange(ids);
                for (int j = 0; j < ids.Count; j++)
                {
                    elemValues.Add((i % 12) + 1);
                }
            }

            PlotText(isFromReport, isText, elemIDs, elemValues, texts, coords);
        }
    }
}
