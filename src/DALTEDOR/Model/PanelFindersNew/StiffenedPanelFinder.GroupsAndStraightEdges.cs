/*
 * Prepares the data a stiffened-panel search works on. InitializePanelProperties selects the panel
 * elements and fills node-indexed border lists (borders) with a parallel list of border types.
 * AnalyzeAllSections grows connected groups of section elements from those borders.
 * GetStraightGroupsOfNodes joins node groups that lie along one straight line, using
 * IsNodeInSectionSegment as a strip test. GetBorderNodes reads the same borders and borderTypes
 * arrays to collect the nodes reached over plate or predefined-girder borders.
 */
using DALTEDOR.Collections.Collections.Entity;
using ModelInterface;
using SharedResources.Message;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DALTEDOR.Collections.Collections;

using Common;
using DALTEDOR.Model.Recognition;
using static SharedResources.Extention;
using ModelInterface.Node;
using ModelInterface.Elements;
using DALTEDOR.ApplicationLevel;


namespace DALTEDOR.Model.PanelFindersNew
{
    public partial class StiffenedPanelFinder : EntityIdTitle, IStiffenedPanelFinder
    {
        #region PropertiesPanel

        /// <summary>
        /// Returns false only when no panel elements remain after filtering. In that case
        /// panelElementsExist is empty and borders and borderTypes stay null. Otherwise it returns
        /// true, whether or not border recognition produced any borders. elementGroups is only
        /// created empty here.
        /// </summary>
        bool InitializePanelProperties(IModel model, int[] elementsOfPanel, out List<List<int>> elementGroups, out List<int>[] borders, out List<PanelFinderBorderType>[] borderTypes, out int[] panelItems, out HashSet<int> panelElementsExist)
        {
            // The selection starts from elementsOfPanel. When the settings ask for it, it is then
            // reselected against the user selection, and elements of the 2D family type are
            // excluded by a condition.
            ISelectionRule selectRule = new Selection.SelectionRule(model, RecognitionTools);
            selectRule.AddElements(elementsOfPanel, true);
            if (PanelFinderSettings.UseSelection)
                selectRule.ReselectElements(PanelFinderSettings.Selection.Items(), false);
            int[] girdersItems =  GetPredefinedGirderItems();
            int[] stiffenersItems = GetPredefinedStiffenerItems();
            selectRule.AddConditionByFamilyType(ModelInterface.Selection.ConditionOperation.Exclude, ModelInterface.Selection.PropertyFamilyType.Family2D);
            elementGroups = new List<List<int>>();
            borders = null;
            borderTypes = null;
            // Line-topology elements that are predefined girders or stiffeners are removed, so
            // panelItems keeps only the panel's own elements.
            panelItems = selectRule.Items().Except(model.GetElementsByTopology(DaltedorElementTopology.Line, girdersItems))
                .Except(model.GetElementsByTopology(DaltedorElementTopology.Line, stiffenersItems)).ToArray();
            if (panelItems.Length == 0)
            {
                panelElementsExist = new HashSet<int>();
                // default for bool is false, which tells the caller there is nothing to build a
                // panel from.
                return default;
            }
            panelElementsExist = new HashSet<int>(panelItems);
            var predefinedItems = stiffenersItems.Union(girdersItems).ToArray();
            var girdersHashSet = new HashSet<int>(girdersItems);
            var stiffenersHashSet = new HashSet<int>(stiffenersItems);
            var elementsRecognitionSet = GetElementsRecognitionSet();
            // Predefined girders and stiffeners are removed from the recognition set, so
            // FindBordersCustom sees them only through the two hash sets.
            elementsRecognitionSet = new HashSet<int>(elementsRecognitionSet.Except(predefinedItems));
            // 1. Fill borders
            PanelFinderRecognitionMethods.FindBordersCustom(model, ref borders, ref borderTypes,
                panelItems, girdersHashSet, stiffenersHashSet, elementsRecognitionSet,
                PanelFinderSettings.SplitPlateIfDifferentThickness, PanelFinderSettings.SplitPlateIfDifferentPropertyIds,
                PanelFinderSettings.MaximumAngleBetweenInclinedSections);
            // FindBordersCustom can leave borders null. Extra borders for section cuts are added
            // only when it produced some.
            if (borders == null)
                return true;
            // 2. Add extra borders: those connected with section cuts
            AddExtraBorders(borders, borderTypes);
            return true;
        }

        #endregion PropertiesPanel

        #region PrepareData

        /// <summary>
        /// For each unprocessed section element, grows one connected group through repeated
        /// FindAttachedElementsModified calls and appends it to elementsGroups. Skips depend on
        /// resultElementsGroups, which the shown code only reads and shrinks. Any exception is
        /// logged and shown to the user. Groups built before the failure stay in elementsGroups.
        /// </summary>
        void AnalyzeAllSections(IModel model,
            List<List<int>> elementsGroups,
            int[] sectionElements,
            List<int>[] borders,
            List<PanelFinderBorderType>[] borderTypes,
            HashSet<int> sectionElementsExist)
        {
            // resultElementsGroups spans the whole run and marks processed elements. nextElements
            // collects the current group and is cleared after each group.
            var resultElementsGroups = new HashSet<int>();
            var nextElements = new HashSet<int>();
            try
            {
                foreach (var elem in sectionElements) // main loop
                {
                    if (resultElementsGroups.Contains(elem)) // element is already processed
                        continue;
                    var element = model.Elements.GetById(elem);
                    var nextElementsSet = new List<int>();
                    FindAttachedElementsModified(ref resultElementsGroups, nextElements,
                                                        borders, borderTypes,
                                                        element, model, sectionElements,
                                                        sectionElements,
                                                        sectionElementsExist);
                    // Breadth-wise growth that stops once a pass adds nothing new. Example: the
                    // first call puts 3 elements in nextElements; indices 0..2 are copied and
                    // processed, growing nextElements to 5. The next pass copies indices 3..4 and
                    // reruns the list, skipping processed elements.
                    while (nextElementsSet.Count < nextElements.Count)
                    {

                        // Only the newly added tail of nextElements is appended, so
                        // nextElementsSet keeps its earlier entries and its count tracks how much
                        // of nextElements has been seen.
                        for (int temp = nextElementsSet.Count; temp <= nextElements.Count - 1; temp++)
                            nextElementsSet.Add(nextElements.ElementAt(temp));

                        foreach (var nextElem in nextElementsSet) // additional loop
                        {
                            if (resultElementsGroups.Contains(nextElem)) // element is already processed
                                continue;
                            FindAttachedElementsModified(ref resultElementsGroups, nextElements,
                                                        borders, borderTypes,
                                                        model.Elements.GetById(nextElem), 
                                                        model,
                                                        sectionElements, sectionElements,
                                                        sectionElementsExist);
                        }
                    }
                    if (nextElements.Count > 0)
                    {
                        elementsGroups.Add(new List<int>());
                        elementsGroups[elementsGroups.Count - 1].AddRange(nextElements);
                        int pipesCount = model.Elements.GetEntities(nextElements)
                            .Count(x=>x.DaltedorTopology == DaltedorElementTopology.Line);

                        // A group made only of line-topology elements is dropped. Its elements are
                        // also unmarked in resultElementsGroups, so a later element of
                        // sectionElements can start a new group with them.
                        if (pipesCount == nextElements.Count)
                        {
                            if(elementsGroups.Count > 0)
                            {
                                resultElementsGroups.ExceptWith(elementsGroups[elementsGroups.Count - 1]);
                                elementsGroups.RemoveAt(elementsGroups.Count - 1);
                            }
                        }

                        // Clearing nextElements here starts the next main-loop element with an
                        // empty group.
                        nextElements.Clear();
                    }
                    nextElementsSet.Clear();
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                Msg.Errors(ex.Message);
            }
        }

        #endregion PrepareData

        #region Finding sections of straight edges

        /// <summary>
        /// Splits groupsOfConnectedNodes into straight groups. Each result starts with one
        /// non-dummy group and adds every dummy-only group whose nodes lie in that group's line
        /// strip. Groups with fewer than two nodes, or without an outside neighbour node or edge
        /// end points, are dropped. An empty input returns one empty group. An exception logs and
        /// returns an empty list, dropping partial results.
        /// </summary>
        List<List<int[]>> GetStraightGroupsOfNodes(List<int[]> groupsOfConnectedNodes,
            IModel model,
            List<PanelEdge> edges,
            HashSet<int> sectionNodes)
        {
            try
            {
                var nodeGroups = new List<List<int[]>>();

                if(groupsOfConnectedNodes.Count<1)
                {
                    nodeGroups.Add(groupsOfConnectedNodes);
                    return nodeGroups;
                }
                var edgesNodesHashSet = edges.SelectMany(x => x.NodesIds).ToHashSet();
                var groupsOfDummyNodes = new List<int[]>();
                for (int i = 0; i < groupsOfConnectedNodes.Count; i++)
                {
                    // A group is dummy-only when every node has Dummy topology. Such groups never
                    // start a straight group; they can only be attached to one.
                    if (groupsOfConnectedNodes[i].All(x=>model.Nodes.GetById(x).DaltedorTopology == DaltedorNodeTopology.Dummy))
                    {
                        groupsOfDummyNodes.Add(groupsOfConnectedNodes[i]);
                    }
                }
                // tempList keeps the non-dummy groups. List.Remove matches arrays by reference,
                // which works because the same array instances are stored in both lists.
                var tempList = new List<int[]>(groupsOfConnectedNodes);
                for(int i = 0; i < groupsOfDummyNodes.Count;i++)
                {
                    tempList.Remove(groupsOfDummyNodes[i]);
                }
                var edgeNodes = model.Nodes.GetEntities(edgesNodesHashSet);
                // SelectMany over Xyz takes every coordinate component, so maxEdgeX is the largest
                // x, y or z value of any edge node.
                var edgeXValues = edgeNodes.SelectMany(x => x.Xyz);
                double maxEdgeX = edgeXValues.Max();
                var toleranceForDummyPanels = new List<float>();

                var groupHashSet = groupsOfConnectedNodes.SelectMany(x => x).ToHashSet();
                // Each group, dummy ones included, contributes the smallest
                // MinDistanceToClosestConnectedPanel of its nodes' first attached panels. Values
                // equal to MinToleranceForDummyPanels are ignored, and MinToleranceForDummyPanels
                // itself is the fallback.
                foreach (int[] group in groupsOfConnectedNodes)
                {
                    var groupNodes = model.Nodes.GetEntities(group);
                    var connectedElementsNodes = groupNodes.Select(x => x.GetFirstAttachedElementsByClass<IPanel>())
                        .Where(x => x != null).ToArray();
                    var allOtherDistances = connectedElementsNodes.Select(x => x.MinDistanceToClosestConnectedPanel)
                            .Where(x => !MinToleranceForDummyPanels.IsEqual(x)).ToList();
                    float newMin;
                    if (allOtherDistances.Count > 0)
                        newMin = (float)allOtherDistances.Min();
                    else newMin = (float)MinToleranceForDummyPanels;
                    
                    toleranceForDummyPanels.Add(newMin);
                }
                // Every line uses the single smallest tolerance. Min cannot see an empty list here
                // because the input has at least one group.
                float toleranceToLine = toleranceForDummyPanels.Min();

                while (tempList.Count > 0)
                {
                    // take first group
                    var groupNodeIds = tempList[0];
                    // A line needs two distinct end nodes, so single-node groups are discarded.
                    if (groupNodeIds.Length < 2)
                    {
                        tempList.RemoveAt(0);
                        continue;
                    }
                    var groupNodesList = model.Nodes.GetEntities(groupNodeIds);

                    var groupIdsHashSet = groupNodeIds.ToHashSet();
                    var leftNode = groupNodesList[0];
                    var rightNode = groupNodesList[groupNodesList.Count - 1];
                    var tempNodesIds = RecognitionMethods.GetAttachedEntities(model, leftNode.Id.GetArray(), MeshType.Node);
                    // The edge node is the first node attached to the left end that is outside the
                    // group. It fixes which side the in-plane normal points to.
                    var edgeNodeId = tempNodesIds.FirstOrDefault(x => !groupIdsHashSet.Contains(x));
                    var edgeNode = model.Nodes.GetById(edgeNodeId);
                    if (edgeNode== null)
                    {
                        tempList.Remove(groupNodeIds);
                        continue;
                    }

                    // The line through the group's end nodes is extended to the closest edge in
                    // each direction. If no intersection is found, an end node that already lies
                    // on an edge is used instead.
                    Location startLocation = (Location)GetIntersectionPointOfLineToClosestEdge(edges,
                        leftNode.Xyz, rightNode.Xyz, (float)maxEdgeX, true);
                    if (startLocation == null && edgesNodesHashSet.Contains(leftNode.Id))
                        startLocation = new Location(leftNode.Xyz);

                    Location endLocation = (Location)GetIntersectionPointOfLineToClosestEdge(edges,
                        leftNode.Xyz, rightNode.Xyz, (float)maxEdgeX, false);
                    if (endLocation == null && edgesNodesHashSet.Contains(rightNode.Id))
                        endLocation = new Location(rightNode.Xyz);

                    // Without both ends the strip cannot be built, so the group is dropped.
                    if (startLocation == null || endLocation == null)
                    {
                        tempList.Remove(groupNodeIds);
                        continue;
                    }

                    var finalVector = Vector.GetVectorOfTwoPoints(startLocation.Xyz,
                        endLocation.Xyz);
                    Vector.NormalizeVector(ref finalVector);
                    var normalized = new Location(finalVector);

                    // The line is lengthened by the tolerance at both ends. Example: start
                    // (0,0,0), end (10,0,0), tolerance 0.5 gives (-0.5,0,0) and (10.5,0,0).
                    var firstPoint = startLocation - normalized * toleranceToLine;
                    var secondPoint = endLocation + normalized * toleranceToLine;

                    // The normal runs from the edge node's projection on the line toward the edge
                    // node, so it is perpendicular to the line and lies in the plane of the line
                    // and the edge node.
                    var projectedNode = RecognitionMethods.ProjectPointOnLine(edgeNode.Xyz, firstPoint.Xyz, secondPoint.Xyz);
                    var normalToLine = Vector.GetVectorOfTwoPoints(projectedNode, edgeNode.Xyz);
                    Vector.NormalizeVector(ref normalToLine);

                    //make recognition of nodes which belongs to group
                    List<int[]> firstGroupToAdd = new List<int[]>() { groupNodeIds };
                    // Dummy-only groups whose nodes all lie within this line's strip join this straight group.
                    var toAdd = new List<int[]>(groupsOfDummyNodes
                        .Where(x => x.All(n => IsNodeInSectionSegment(model.Nodes.GetById(n).Xyz, firstPoint.Xyz, secondPoint.Xyz, toleranceToLine, normalToLine))));
                    // The group list is cloned before firstGroupToAdd is emptied below, so the
                    // stored result stays intact.
                    firstGroupToAdd.AddRange(toAdd);
                    nodeGroups.Add(firstGroupToAdd.CloneList());
                
                    // Removing the starting group from tempList lets the outer loop advance.
                    // Removing matched dummy groups means each dummy group joins at most one
                    // straight group.
                    while (firstGroupToAdd.Count > 0)
                    {
                        tempList.Remove(firstGroupToAdd[0]);
                        groupsOfDummyNodes.Remove(firstGroupToAdd[0]);
                        firstGroupToAdd.RemoveAt(0);
                    }
                }

                return nodeGroups;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return new List<List<int[]>>();
            }
        }

        /// <summary>
        /// Euclidean distance in 3D. Example: (0,0,0) to (3,4,0) gives sqrt(9+16+0) = 5. Both
        /// arrays need at least three components.
        /// </summary>
        double GetDistanceBetweenPoints(double[] from, double[] to)
        {
            return Math.Sqrt(Math.Pow(from[0] - to[0], 2) +
                Math.Pow(from[1] - to[1], 2) + Math.Pow(from[2] - to[2], 2));
        }

        #endregion ...

        #region Write section to model

        /// <summary>
        /// Check whether node lies above section cut (Line with normal that was founded through line's ends)
        /// normalToLine - specifies section cut width
        /// </summary>
        /// <param name="nodeLocation">node</param>
        /// <param name="lineStart">start of line</param>
        /// <param name="lineEnd">end of line</param>
        /// <param name="normalToLine">noraml to line on plane</param>
        bool IsNodeInSectionSegment(double[] nodeLocation, double[] lineStart, double[] lineEnd,
            double tolerance, double[] normalToLine)
        {
            Location start = new Location(lineStart);
            Location end = new Location(lineEnd);

            Location normal = new Location(normalToLine);

            // The four corners are offset by ±tolerance along the normal, giving a rectangle
            // 2·tolerance wide spanning exactly lineStart to lineEnd.
            var firstPoint = start + normal * tolerance;
            var secondPoint = start - normal * tolerance;
            var thirdPoint = end + normal * tolerance;
            var forthPoint = end - normal * tolerance;

            // The node is projected onto the rectangle's plane first, so its distance out of plane
            // does not matter. Example: line (0,0,0)-(10,0,0), normal (0,1,0), tolerance 0.5: node
            // (5,0.3,2) projects to (5,0.3,0), which is inside.
            var projected = Vector.ProjectPointOnSurface(firstPoint.Xyz,
                                                 thirdPoint.Xyz, forthPoint.Xyz,
                                                 nodeLocation);
            // Corners go in perimeter order (start+, end+, end-, start-), so the polygon is a
            // rectangle rather than a crossed quadrilateral.
            var polygonForCurrentGroup = new ModelInterface.Polygon.Polygon3D(new[] { firstPoint, thirdPoint, forthPoint, secondPoint });
            var isInside = polygonForCurrentGroup.IsPointInsidePolygon(projected);
            if (isInside)
                return true;
            else return false;
        }

        #endregion Write section to model

        #region Additional borders


        /// <summary>
        /// Get a borders of all associated nodes, for each node.
        /// Including borders that associated and have a border type
        /// BorderOfPanel and PanelCut
        /// </summary>
        List<int> GetBorderNodes(IModel model, int[] sectionElements, List<int>[] borders,
            List<PanelFinderBorderType>[] borderTypes)
        {
            // Only nodes of line-topology section elements are considered, as both border start
            // and border target.
            var elementsSet = new HashSet<int>(model.GetElementsByTopology(DaltedorElementTopology.Line, sectionElements));

            var nodesSet = new HashSet<int>(model.GetNodesByElements(elementsSet));
            var result = new List<int>();

            foreach (var node in nodesSet)
            {
                // borders and borderTypes are indexed by node id. borderTypes[node][i] gives the
                // type of the link to borders[node][i].
                if (borders[node] == null)
                    continue;
                if (!borders[node].Any())
                    continue;
                for (int i = 0; i < borders[node].Count; i++)
                {
                    int nodeNext = borders[node][i];
                    if (!nodesSet.Contains(nodeNext))
                        continue;
                    // Only PlateBorder and PredefinedGirderBorder links are kept. The neighbour
                    // node is added, not the node being scanned.
                    PanelFinderBorderType borderType = borderTypes[node][i];
                    if ((borderType == PanelFinderBorderType.PlateBorder) 
                        ||(borderType == PanelFinderBorderType.PredefinedGirderBorder))
                        result.Add(nodeNext);
                }
            }
            // A node reached from several neighbours is listed once.
            return result.Distinct().ToList();
        }

        #endregion Additional borders
    }
}
