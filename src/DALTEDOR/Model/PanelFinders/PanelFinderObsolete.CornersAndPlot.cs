/*
 * Finds the ordered outline and corner nodes of a panel made of plate elements, and plots groups
 * of plates. Both corner searches work the same way: they collect the border nodes reached from
 * the plates' corner nodes, start at the node with the lowest coordinate along the axis where
 * those nodes spread widest, and walk neighbour to neighbour with the recursive closed-region
 * search to get an ordered loop. They then measure the angle at each node of that loop and keep
 * the sharp ones as corners. PlotPlates gathers ids, colours and labels for the given plates, or
 * for every section, and passes them to the FEM application.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DALTEDOR.Collections;
using DALTEDOR.Collections.Collections;

using DALTEDOR.FEM;
using SharedResources;
using ModelInterface;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.ApplicationLevel;
using System.Windows.Forms;


namespace DALTEDOR.Model.PanelFinders
{
    public partial class PanelFinderObsolete : EntityIdTitle, ModelInterface.IPanelFinderObsolete
    {

        /// <summary>
        /// Fills cornerNodes and cornerAngles as parallel lists, in the order the nodes appear
        /// along the traced outline. borders is indexed by node id and must have an entry for each
        /// corner node of the plates. plateElements must yield at least one corner node, because
        /// Enumerable.Max throws on an empty sequence.
        /// </summary>
        private void SearchPanelCornerNodesAndAngles(IModel model, int[] plateElements, List<int>[] borders, List<int> cornerNodes, List<float> cornerAngles)
        {
            int i = 0;
            int[] panelNodes = model.GetCornerNodesByElements(plateElements).ToArray();
            System.Collections.Generic.HashSet<int> cornerNodesSet = new System.Collections.Generic.HashSet<int>();
            // Flag array indexed by node id, so each membership test is one array lookup instead
            // of a search.
            bool[] checkIfNode = new bool[panelNodes.Max() + 1];
            for (i = 0; i < panelNodes.Length; i++)
            {
                checkIfNode[panelNodes[i]] = true;
            }
            // Each corner node's border neighbours are combined with the panel-node flags, and the
            // resulting node ids are pooled in a set, so a node shared by several plates is stored
            // once.
            for (int j = 0; j < plateElements.Length; j++)
            {
                ModelInterface.Elements.IElement element = model.Elements.GetById(plateElements[j]);
                if (element == null)
                    continue;
                for (int k = 0; k < element.CornerNodesCount; k++)
                {
                    int[] nodeNeighbors = IntersecIntBoolArrays(borders[element.Nodes[k].Id].ToArray(), checkIfNode);
                    foreach (int nodeNeighbor in nodeNeighbors)
                    {
                        cornerNodesSet.Add(nodeNeighbor);
                    }
                }
            }
            ModelInterface.Node.INode firstNode = null;
            double val = 0;
            bool isFirst = true;
            List<int> listCornerNodes = cornerNodesSet.ToList();
            // The start node is the one with the smallest coordinate along the axis where the
            // candidate nodes spread widest. This gives the walk a fixed end of the panel to start
            // from.
            ModelInterface.Axis axis = GetDominantAxis(model, listCornerNodes.ToArray());
            for (i = 0; i <= listCornerNodes.Count - 1; i++)
            {
                ModelInterface.Node.INode nodeToCheck = model.Nodes.GetById(listCornerNodes[i]);
                if (nodeToCheck == null)
                    continue;
                if (isFirst)
                {
                    val = nodeToCheck.Xyz[(int)axis];
                    firstNode = nodeToCheck;
                }
                else
                {
                    // The test uses >=, so on a tie the later node in the list wins. For axis
                    // values 2.0, 1.0, 1.0 the third node is chosen. The list order comes from the
                    // hash set's enumeration, which is unspecified.
                    if (val >= nodeToCheck.Xyz[(int)axis])
                    {
                        val = nodeToCheck.Xyz[(int)axis];
                        firstNode = nodeToCheck;
                    }
                }
                isFirst = false;
            }
            List<int> borderNodesOrdered = new List<int>();
            // Ends with both output lists empty when none of the candidate ids resolves to a node.
            if (firstNode == null)
                return;
            int firstNodeId = firstNode.Id;
            borderNodesOrdered.Add(firstNodeId);
            // Both flag arrays are sized by the largest id, so every id in their lists is a valid
            // index.
            bool[] allBorderNodesExist = new bool[listCornerNodes.Max() + 1];
            for (i = 0; i <= listCornerNodes.Count - 1; i++)
            {
                allBorderNodesExist[listCornerNodes[i]] = true;
            }
            bool[] plateElementsExist = new bool[plateElements.Max() + 1];
            for (i = 0; i <= plateElements.Length - 1; i++)
            {
                plateElementsExist[plateElements[i]] = true;
            }
            // The start node is also passed as the current end of the path. The return value is
            // ignored, and borderNodesOrdered keeps whatever path was built, whether or not the
            // outline closed. Because the list is passed by ref, a successful branch may replace
            // it with a new list.
            IsClosedRegion(firstNodeId, model, borders, ref borderNodesOrdered, firstNodeId, allBorderNodesExist, plateElementsExist);
            if (borderNodesOrdered.Count >= 2)
            {
                // The outline is treated as a closed loop: the first node's predecessor is the
                // last node, and the last node's successor is the first. With exactly two nodes, a
                // and c are the same node, so the angle comes out as 0.
                for (i = 0; i <= borderNodesOrdered.Count - 1; i++)
                {
                    ModelInterface.Node.INode a, b, c;
                    if (i == 0)
                    {
                        a = model.Nodes.GetById(borderNodesOrdered[borderNodesOrdered.Count - 1]);
                        b = model.Nodes.GetById(borderNodesOrdered[0]);
                        c = model.Nodes.GetById(borderNodesOrdered[1]);
                    }
                    else if (i == borderNodesOrdered.Count - 1)
                    {
                        a = model.Nodes.GetById(borderNodesOrdered[i - 1]);
                        b = model.Nodes.GetById(borderNodesOrdered[i]);
                        c = model.Nodes.GetById(borderNodesOrdered[0]);
                    }
                    else
                    {
                        a = model.Nodes.GetById(borderNodesOrdered[i - 1]);
                        b = model.Nodes.GetById(borderNodesOrdered[i]);
                        c = model.Nodes.GetById(borderNodesOrdered[i + 1]);
                    }
                    if (a == null || b == null || c == null)
                        continue;
                    // Both vectors start at b, so a straight run of the outline gives 180 degrees.
                    // For a square corner, a=(0,1,0), b=(0,0,0) and c=(1,0,0) give (0,1,0) and
                    // (1,0,0), which is 90 degrees.
                    double[] vectorAB = new double[3] { a.X - b.X, a.Y - b.Y, a.Z - b.Z };
                    double[] vectorBC = new double[3] { c.X - b.X, c.Y - b.Y, c.Z - b.Z };
                    double angle = Common.Vector.AngleBetweenVectorsInRadians(vectorAB, vectorBC) * 180 / Math.PI;
                    // A lone plate keeps every outline node as a corner. For several plates, only
                    // angles between MinimumCornerAngle and 180 minus that value are kept. With a
                    // minimum of 10, for example, 10 to 170 degrees pass, so near-straight points
                    // along an edge are dropped.
                    if (plateElements.Length == 1)
                    {
                        cornerNodes.Add(b.Id);
                        cornerAngles.Add((float)angle);
                    }
                    else
                    {
                        if (angle >= MinimumCornerAngle && angle <= (180 - MinimumCornerAngle))
                        {
                            cornerNodes.Add(b.Id);
                            cornerAngles.Add((float)angle);
                        }
                    }

                }
            }
            cornerNodesSet.Clear();
            borderNodesOrdered.Clear();
        }

        /// <summary>
        /// Walks the border from lastNodeId and appends nodes to borderNodesOrdered until it gets
        /// back next to firstNodeId. It returns true when the outline closes. Candidate steps are
        /// the neighbours of the current node that are flagged as border nodes and not yet on the
        /// path. The start node is never excluded, so reaching it again can be detected.
        /// </summary>
        private bool IsClosedRegion(int firstNodeId, IModel model, List<int>[] borders, ref List<int> borderNodesOrdered, int lastNodeId, bool[] allBorderNodesExist, bool[] plateElementsExist)
        {
            bool ret = false;
            while (!ret)
            {
                int[] borderNeighbors = IntersecIntBoolArrays(borders[lastNodeId].ExcludeItems(borderNodesOrdered.ToList().ExcludeItems(new int[] { firstNodeId }).ToList()).ToArray(), allBorderNodesExist);
                int[] neighbors = borderNeighbors.ExcludeItems(new int[] { firstNodeId }).ToArray();
                // A dead end: the outline counts as closed only if the current node borders the
                // start node.
                if (borderNeighbors.Length == 0)
                {
                    if (borders[lastNodeId].ContainsItem(firstNodeId))
                        return true;
                    else
                        return false;
                }
                else
                {
                    // The only candidate left is the start node itself, so the loop is complete.
                    if (neighbors.Length == 0)
                        return true;
                    else if (neighbors.Length == 1)
                    {
                        // A single way forward. Unless the walk is still at the start, a neighbour
                        // that also touches the start closes the loop. Without the start check,
                        // the first step could close the loop at once.
                        if (lastNodeId != firstNodeId)
                        {
                            if (borders[neighbors[0]].ContainsItem(firstNodeId))
                            {
                                borderNodesOrdered.Add(neighbors[0]);
                                return true;
                            }
                        }
                        lastNodeId = neighbors[0];
                        borderNodesOrdered.Add(lastNodeId);
                        continue;
                    }
                    else
                    {
                        // A fork: each branch is tried only when the current node and that
                        // neighbour share exactly one element from this panel. That marks the pair
                        // as lying on the panel's outer edge rather than inside it.
                        for (int i = 0; i <= neighbors.Length - 1; i++)
                        {
                            if (IntersecIntBoolArrays(model.ElementsInNode[neighbors[i]].Intersect(model.ElementsInNode[lastNodeId]).ToArray(), plateElementsExist).Length == 1)
                            {
                                // Each branch works on its own copy of the path, so a failed
                                // branch leaves the caller's list untouched. Only a successful
                                // copy replaces it through the ref parameter.
                                List<int> borderNodesOrdered_child = new List<int>();
                                for (int j = 0; j <= borderNodesOrdered.Count - 1; j++)
                                {
                                    borderNodesOrdered_child.Add(borderNodesOrdered[j]);
                                }
                                borderNodesOrdered_child.Add(neighbors[i]);
                                if (IsClosedRegion(firstNodeId, model, borders, ref borderNodesOrdered_child, neighbors[i], allBorderNodesExist, plateElementsExist))
                                {
                                    borderNodesOrdered = borderNodesOrdered_child;
                                    return true;
                                }
                            }
                        }
                        // When no branch closes, the path so far counts as closed only if the
                        // current node borders the start node.
                        if (borders[lastNodeId].ContainsItem(firstNodeId))
                            return true;
                        else
                            return false;
                    }
                }

            }
            return false;
        }

        /// <summary>
        /// Same outline and corner search as SearchPanelCornerNodesAndAngles, with the same inputs
        /// and outputs. It traces the outline with IsClosedRegionNew and gets the angle directly in
        /// degrees. borderTypes is not read here.
        /// </summary>
        private void SearchPanelCornerNodesAndAnglesNew(IModel model, int[] plateElements, List<int>[] borders, List<int>[] borderTypes, List<int> cornerNodes, List<float> cornerAngles)
        {
            int i = 0;
            List<int> boundaryElements = new List<int>();
            int[] panelNodes = model.GetCornerNodesByElements(plateElements).ToArray();
            System.Collections.Generic.HashSet<int> cornerNodesSet = new System.Collections.Generic.HashSet<int>();
            bool[] checkIfNode = new bool[panelNodes.Max() + 1];
            for (i = 0; i <= panelNodes.Length - 1; i++)
            {
                checkIfNode[panelNodes[i]] = true;
            }
            for (int j = 0; j <= plateElements.Length - 1; j++)
            {
                ModelInterface.Elements.IElement element = model.Elements.GetById(plateElements[j]);
                if (element == null)
                    continue;
                for (int k = 0; k < element.CornerNodesCount; k++)
                {
                    // An element counts as a boundary element when any of its corner nodes has a
                    // border entry. The break keeps it from being added more than once.
                    if (borders[element.Nodes[k].Id].Any())
                    {
                        boundaryElements.Add(element.Id);
                        break;
                    }
                }
                for (int k = 0; k < element.CornerNodesCount; k++)
                {
                    int[] nodeNeighbors = IntersecIntBoolArrays(borders[element.Nodes[k].Id].ToArray(), checkIfNode);
                    foreach (int nodeNeighbor in nodeNeighbors)
                    {
                        cornerNodesSet.Add(nodeNeighbor);
                    }
                }
            }
            ModelInterface.Node.INode firstNode = null;
            double val = 0;
            bool isFirst = true;
            List<int> listCornerNodes = cornerNodesSet.ToList();
            // Candidate order and tie rules for the start node are the same as in the first
            // variant: ties on the axis value go to the later node.
            ModelInterface.Axis axis = GetDominantAxis(model, listCornerNodes.ToArray());
            for (i = 0; i <= listCornerNodes.Count - 1; i++)
            {
                ModelInterface.Node.INode nodeToCheck = model.Nodes.GetById(listCornerNodes[i]);
                if (nodeToCheck == null)
                    continue;
                if (isFirst)
                {
                    val = nodeToCheck.Xyz[(int)axis];
                    firstNode = nodeToCheck;
                }
                else
                {
                    if (val >= nodeToCheck.Xyz[(int)axis])
                    {
                        val = nodeToCheck.Xyz[(int)axis];
                        firstNode = nodeToCheck;
                    }
                }
                isFirst = false;
            }
            List<int> borderNodesOrdered = new List<int>();
            if (firstNode == null)
                return;
            int firstNodeId = firstNode.Id;
            borderNodesOrdered.Add(firstNodeId);
            bool[] allBorderNodesExist = new bool[listCornerNodes.Max() + 1];
            for (i = 0; i <= listCornerNodes.Count - 1; i++)
            {
                allBorderNodesExist[listCornerNodes[i]] = true;
            }
            bool[] plateElementsExist = new bool[plateElements.Max() + 1];
            for (i = 0; i <= plateElements.Length - 1; i++)
            {
                plateElementsExist[plateElements[i]] = true;
            }
            // The return value is ignored here as well. The ordered path built so far is used even
            // if the outline did not close.
            IsClosedRegionNew(firstNodeId, model, borders, ref borderNodesOrdered, firstNodeId, allBorderNodesExist, plateElementsExist);
            if (borderNodesOrdered.Count >= 2)
            {
                for (i = 0; i <= borderNodesOrdered.Count - 1; i++)
                {
                    ModelInterface.Node.INode a, b, c;
                    if (i == 0)
                    {
                        a = model.Nodes.GetById(borderNodesOrdered[borderNodesOrdered.Count - 1]);
                        b = model.Nodes.GetById(borderNodesOrdered[0]);
                        c = model.Nodes.GetById(borderNodesOrdered[1]);
                    }
                    else if (i == borderNodesOrdered.Count - 1)
                    {
                        a = model.Nodes.GetById(borderNodesOrdered[i - 1]);
                        b = model.Nodes.GetById(borderNodesOrdered[i]);
                        c = model.Nodes.GetById(borderNodesOrdered[0]);
                    }
                    else
                    {
                        a = model.Nodes.GetById(borderNodesOrdered[i - 1]);
                        b = model.Nodes.GetById(borderNodesOrdered[i]);
                        c = model.Nodes.GetById(borderNodesOrdered[i + 1]);
                    }
                    if (a == null || b == null || c == null)
                        continue;
                    double[] vectorAB = new double[3] { a.X - b.X, a.Y - b.Y, a.Z - b.Z };
                    double[] vectorBC = new double[3] { c.X - b.X, c.Y - b.Y, c.Z - b.Z };
                    // Gives the same 0 to 180 degree measure as the radian version after
                    // conversion, so the same MinimumCornerAngle filter applies.
                    double angle = Common.Vector.AngleBetweenVectorsInDegrees(vectorAB, vectorBC);
                    if (plateElements.Length == 1)
                    {
                        cornerNodes.Add(b.Id);
                        cornerAngles.Add((float)angle);
                    }
                    else
                    {
                        if ((angle >= MinimumCornerAngle) && (angle <= (180 - MinimumCornerAngle)))
                        {
                            cornerNodes.Add(b.Id);
                            cornerAngles.Add((float)angle);
                        }
                    }

                }
            }
            allBorderNodesExist = null;
            plateElementsExist = null;
            panelNodes = null;
            cornerNodesSet.Clear();
            boundaryElements.Clear();
            borderNodesOrdered.Clear();
        }
        /// <summary>
        /// Returns the axis along which the given nodes' bounding box is longest. Ids that do not
        /// resolve to a node are skipped. With no ids, or none that resolve, the box stays at zero
        /// and X is returned.
        /// </summary>
        private ModelInterface.Axis GetDominantAxis(IModel model, int[] nodesIDs)
        {
            if (nodesIDs.Length == 0)
                return ModelInterface.Axis.X;
            double[] minXYZ = new double[3];
            double[] maxXYZ = new double[3];
            bool isFirst = true;
            for (int i = 0; i <= nodesIDs.Length - 1; i++)
            {
                ModelInterface.Node.INode n = model.Nodes.GetById(nodesIDs[i]);
                if (n == null)
                    continue;
                if (isFirst)
                {
                    // The first resolved node sets both the minimum and the maximum, so the box
                    // does not start from zeros that may lie outside the real coordinates.
                    for (int j = 0; j <= 2; j++)
                    {
                        minXYZ[j] = n.Xyz[j];
                        maxXYZ[j] = n.Xyz[j];
                    }
                    isFirst = false;
                    continue;
                }
                for (int j = 0; j <= 2; j++)
                {
                    if (minXYZ[j] > n.Xyz[j]) { minXYZ[j] = n.Xyz[j]; }
                    if (maxXYZ[j] < n.Xyz[j]) { maxXYZ[j] = n.Xyz[j]; }
                }
            }
            ModelInterface.Axis dominantAxis = ModelInterface.Axis.X;
            // X is replaced only by a strictly longer Y extent, and the winner only by a strictly
            // longer Z extent, so ties go to the earlier axis. Extents of X=4, Y=6 and Z=6 give Y.
            if ((maxXYZ[0] - minXYZ[0]) < (maxXYZ[1] - minXYZ[1])) { dominantAxis = ModelInterface.Axis.Y; }
            if ((maxXYZ[(int)dominantAxis] - minXYZ[(int)dominantAxis]) < (maxXYZ[2] - minXYZ[2])) { dominantAxis = ModelInterface.Axis.Z; }
            return dominantAxis;
        }

        /// <summary>
        /// Same walk as IsClosedRegion, with one more exit at a fork. If a branch's recursive walk
        /// fails but that neighbour itself borders the start node, the neighbour is appended to the
        /// current path and the outline is taken as closed.
        /// </summary>
        private bool IsClosedRegionNew(int firstNodeId, IModel model, List<int>[] borders, ref List<int> borderNodesOrdered, int lastNodeId, bool[] allBorderNodesExist, bool[] plateElementsExist)
        {
            bool ret = false;
            while (!ret)
            {
                int[] borderNeighbors = IntersecIntBoolArrays(borders[lastNodeId].ExcludeItems(borderNodesOrdered.ToList().ExcludeItems(new int[] { firstNodeId }).ToList()).ToArray(), allBorderNodesExist);
                int[] neighbors = borderNeighbors.ExcludeItems(new int[] { firstNodeId }).ToArray();
                if (borderNeighbors.Length == 0)
                {
                    if (borders[lastNodeId].ContainsItem(firstNodeId))
                        return true;
                    else
                        return false;
                }
                else
                {
                    if (neighbors.Length == 0)
                        return true;
                    else if (neighbors.Length == 1)
                    {
                        if (lastNodeId != firstNodeId)
                        {
                            if (borders[neighbors[0]].ContainsItem(firstNodeId))
                            {
                                borderNodesOrdered.Add(neighbors[0]);
                                return true;
                            }
                        }
                        lastNodeId = neighbors[0];
                        borderNodesOrdered.Add(lastNodeId);
                        continue;
                    }
                    else
                    {
                        for (int i = 0; i <= neighbors.Length - 1; i++)
                        {
                            // The elements common to the two nodes are filtered down to this
                            // panel's plates. Exactly one shared plate means the pair forms an
                            // outer edge.
                            if (IntersecIntBoolArrays(model.ElementsInNode[neighbors[i]].IntersectWith(model.ElementsInNode[lastNodeId]).ToArray(), plateElementsExist).Length == 1)
                            {
                                List<int> borderNodesOrdered_child = new List<int>();
                                for (int j = 0; j <= borderNodesOrdered.Count - 1; j++)
                                {
                                    borderNodesOrdered_child.Add(borderNodesOrdered[j]);
                                }
                                borderNodesOrdered_child.Add(neighbors[i]);
                                if (IsClosedRegionNew(firstNodeId, model, borders, ref borderNodesOrdered_child, neighbors[i], allBorderNodesExist, plateElementsExist))
                                {
                                    borderNodesOrdered = borderNodesOrdered_child;
                                    return true;
                                }
                                // This exit appends to the current path, not to the failed branch
                                // copy. The nodes the branch explored are dropped and the loop is
                                // closed straight back to the start.
                                if (borders[neighbors[i]].ContainsItem(firstNodeId))
                                {
                                    borderNodesOrdered.Add(neighbors[i]);
                                    return true;
                                }
                            }
                        }
                        if (borders[lastNodeId].ContainsItem(firstNodeId))
                            return true;
                        else
                            return false;
                    }
                }

            }
            return false;
        }


        /// <summary>
        /// Returns false when plates is null, when the plates hold no element ids, or as soon as an
        /// element id appears a second time. For example, ids [3, 5, 3] fail at the second 3. A
        /// message is shown only when showMessage is true.
        /// </summary>
        private bool AreElementsUnique(List<IPanelMember> plates,bool showMessage)
        {
            if (plates == null)
                return false;
            List<int> allElements = new List<int>();
            for (int i = 0; i <= plates.Count - 1; i++)
            {
                allElements.AddRange(plates[i].ElementIDs);
            }
            if (allElements.Count == 0)
                return false;
            // The set is sized to the largest element id plus one, so every id can be stored and
            // checked in it.
            DALTEDOR.Entities.Items.EntitySet isDuplicateTest = new DALTEDOR.Entities.Items.EntitySet(allElements.Max() + 1);
            for (int i = 0; i <= allElements.Count - 1; i++)
            {
                if (isDuplicateTest.Contains(allElements[i]))
                {
                    if (showMessage)
                    {
                        DaltedorMessenger.DisplayInformationMessage(SharedResources.Properties.Resources.PF_CommonElementsInEntities);
                    }
                    return false;
                }
                isDuplicateTest.Add(new int[] { allElements[i] });
            }
            return true;
        }
        /// <summary>
        /// Convenience overload that always shows section ids.
        /// </summary>
        public void PlotPlates(IModel model, ModelInterface.PlatesLabelType labelType, List<IPanelMember> plates, bool isFromReport, bool bringToFront, bool showMessage)
        {
            PlotPlates(model, labelType, plates, isFromReport, bringToFront, showMessage,true);
   
        }
        /// <summary>
        /// The uniqueness check only decides whether the message appears. Its result is not used,
        /// so the plot is drawn either way.
        /// </summary>
        public void PlotPlates(IModel model, ModelInterface.PlatesLabelType labelType, List<IPanelMember> plates, bool isFromReport, bool bringToFront, bool showMessage,  bool showSectionIds = false)
        {
            AreElementsUnique(plates, showMessage);
            // i is passed by ref to every FillParameters call, so its value carries over from one
            // section to the next.
            int i = 0;
            List<int> ids = new List<int>();
            List<double> colors = new List<double>();
            List<double> strings_pos = new List<double>();
            List<string> strings = new List<string>();
            if (plates != null)
            {
                FillParameters(model, plates, labelType, strings, strings_pos, ref i, ids, colors, showSectionIds);
            }
            else
            {
                // With no plates given, every section is plotted, in the order X, Y, Z and then
                // custom, with all their data gathered into the same lists before a single plot
                // call.
                foreach (IPanelBuckling section in this.SectionsX)
                {
                    FillParameters(model, section.Plates.ToList(), labelType, strings, strings_pos, ref i, ids, colors, showSectionIds);
                }
                foreach (IPanelBuckling section in this.SectionsY)
                {
                    FillParameters(model, section.Plates.ToList(), labelType, strings, strings_pos, ref i, ids, colors, showSectionIds);
                }
                foreach (IPanelBuckling section in this.SectionsZ)
                {
                    FillParameters(model, section.Plates.ToList(), labelType, strings, strings_pos, ref i, ids, colors, showSectionIds);
                }
                foreach (IPanelBuckling section in this.SectionsCustom)
                {
                    FillParameters(model, section.Plates.ToList(), labelType, strings, strings_pos, ref i, ids, colors, showSectionIds);
                }
            }
            // The view is applied only for interactive plots, not for plots built for a report.
            if (isFromReport == false)
            {
                ApplyView();
            }
            if (labelType != PlatesLabelType.None)
            {
                // Old text is deleted only when new labels are about to be written. A colour-only
                // plot leaves existing text in place.
                Context.Get().FemApplication().DeleteText();
            }
            // The plot code is 100 plus the numeric value of labelType. The label text is placed
            // after the element groups are plotted, and the legend is then turned off.
            Context.Get().FemApplication().PlotElementGroups(Convert.ToInt32((PlatesLabelType)(100 + ((int)labelType))), SharedResources.Properties.Resources.PF_PlatesDimensions, GetPlotTitleByType(labelType), ids.ToArray(), colors.ToArray(), bringToFront);
            if (labelType != PlatesLabelType.None)
            {
                Context.Get().FemApplication().PutMultipleText(strings.ToArray(), strings_pos.ToArray(), true, 1);
            }
            Context.Get().FemApplication().DisplayLegend(false);
        }

        /// <summary>
        /// Maps each label type to its resource title. Any other value falls back to the general
        /// plot title.
        /// </summary>
        private string GetPlotTitleByType(ModelInterface.PlatesLabelType labelType)
        {
            switch (labelType)
            {
                case ModelInterface.PlatesLabelType.None:
                    return SharedResources.Properties.Resources.PF_PlatesColors;

                case ModelInterface.PlatesLabelType.Ids:
                    return SharedResources.Properties.Resources.PF_PlatesIDs;

                case ModelInterface.PlatesLabelType.CornerNumbers:
                    return SharedResources.Properties.Resources.PF_PlatesNumberofCorners;

                case ModelInterface.PlatesLabelType.Dimensions:
                    return SharedResources.Properties.Resources.PF_PlatesDimensions;

                default:                  
                    return SharedResources.Properties.Resources.PF_DALTEDORPlot;
       
            }
        }




    }//end class



}//end ns
