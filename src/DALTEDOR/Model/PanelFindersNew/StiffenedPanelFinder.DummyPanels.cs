/*
 * Finds straight runs of border nodes inside the plane elements of a section and, when enough of a
 * run is real border rather than bridged gap or extension, records the run as beam borders.
 * FindDummyPanels reads and then mutates the borders and borderTypes arrays, which are indexed by
 * node id and hold parallel lists of neighbour ids and border types. Border nodes are grouped into
 * connected, axis-sorted lines and merged into straight groups. Each group is then joined across
 * its gaps, stretched toward edges returned by GetAllIntersectedEdges and scored by the share of
 * its length that is neither gap nor extension. Accepted lines also reshape the extension paths of
 * later groups, so group order matters. Only at the end are they written back as BeamBorder links
 * in both directions.
 */
using ModelInterface;
using ModelInterface.Node;
using SharedResources;
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.Model.Recognition;

namespace DALTEDOR.Model.PanelFindersNew
{
    public partial class StiffenedPanelFinder
    {
        /// <summary>
        /// Expects borders and borderTypes to be indexed by node id, with borderTypes[n][i]
        /// describing the link from n to borders[n][i]. lengthPercentage is compared against the
        /// percentage of a candidate line's length that remains after gap, extension and constant
        /// lengths are subtracted. For example, 50 means more than half of the line must be real
        /// border. sectionElements limits which elements are searched.
        /// </summary>
        public void FindDummyPanels(IModel model, List<int>[] borders, List<PanelFinderBorderType>[] borderTypes,
            int lengthPercentage, int[] sectionElements)
        {
            // Any exception is logged and swallowed, so the caller cannot tell a failed run from
            // one that found nothing. Links already written to borders before the failure stay in
            // place.
            try
            {
                // Only plane elements of the section are kept. Every later path search and
                // neighbour test is restricted to this set.
                var planeElements = new System.Collections.Generic.HashSet<int>(model.GetElementsByTopology(
                    DaltedorElementTopology.Plane | DaltedorElementTopology.Plane | DaltedorElementTopology.Plane |
                    DaltedorElementTopology.Plane,
                    sectionElements));
                // Nodes of the plane elements. Border links that leave this set are ignored
                // throughout.
                var panelNodes = new System.Collections.Generic.HashSet<int>(model.GetNodesByElements(planeElements));
                // Border nodes are the targets of border links to other panel nodes, except
                // thickness and different-property links.
                var allBorderNodesIds = new System.Collections.Generic.HashSet<int>();
                // Targets of predefined girder links. Later, extension paths are cut at the first
                // of these nodes that is not already on the line.
                var rectNodes = new System.Collections.Generic.HashSet<int>();

                // Find all border nodes that are not gap node
                foreach (var nodeId in panelNodes)
                {
                    // Nodes without a border list are skipped. borderTypes[nodeId] is read with
                    // the same index, so both lists must have the same length.
                    if (borders[nodeId] == null || !borders[nodeId].Any()) continue;

                    for (int i = 0; i < borders[nodeId].Count; i++)
                    {
                        var borderId = borders[nodeId][i];
                        // Links that leave the panel are dropped, so only borders inside this
                        // section's plane elements count.
                        if (!panelNodes.Contains(borderId)) continue;

                        var borderType = borderTypes[nodeId][i];
                        // A thickness or property change does not make a node a border node for
                        // dummy panels. Such a link can still mark a girder corner below only if
                        // its type is PredefinedGirderBorder, which it is not.
                        if (borderType != PanelFinderBorderType.ThicknessBorder &&
                            borderType != PanelFinderBorderType.DifferentPropertyBorder)
                            allBorderNodesIds.Add(borderId);

                        // Girder targets are tracked separately because extension paths must stop
                        // at them rather than run past a corner.
                        if (borderType == PanelFinderBorderType.PredefinedGirderBorder)
                            rectNodes.Add(borderId);
                    }
                }

                // Both sets are reduced to nodes that belong to the panel before grouping.
                allBorderNodesIds = allBorderNodesIds.Distinct().Where(x => panelNodes.Contains(x)).ToHashSet();
                rectNodes = rectNodes.Distinct().Where(panelNodes.Contains).ToHashSet();
                // Gap nodes that have less than two neighbours
                var lessThenTwoNeighbours =
                    allBorderNodesIds.Where(x => borderTypes[x].Count < 2).ToHashSet();

                // Collects nodes from lessThenTwoNeighbours that no other border node reaches
                // through a shared plane element. These nodes are then removed from that set.
                var onlyTwoNeighbours = new List<int>();

                // For each node with fewer than two border links, the loop looks for another
                // border node that is not already one of its links but is a neighbour through a
                // plane element. Only nodes that have such a node stay in lessThenTwoNeighbours.
                // Their link lengths later count as constant lengths.
                foreach (var oneElementGap in lessThenTwoNeighbours)
                {
                    // The node's own border links are excluded from the attached-node test.
                    var neighbours = borders[oneElementGap].ToHashSet();

                    // elementsInNode is a lazy query and is evaluated again for each attached node
                    // inside Any.
                    var node = model.Nodes.GetById(oneElementGap);
                    // Elements contain only current node
                    var elementsInNode =
                        node.Elements.Where(el => planeElements.Contains(el.Id));

                    // Check if node attached to any other nodes that are border nodes
                    var attachedNodes = RecognitionMethods
                        .GetAttachedEntities(model, oneElementGap.GetArray(), MeshType.Node).Where(
                            n => (allBorderNodesIds.Contains(n) && !neighbours.Contains(n)));

                    // Check if any node is neighbour with current gap node
                    bool haveNodesInBetween = attachedNodes.Any(x =>
                        elementsInNode.Any(el => el.AreNodesNeighbours(x, oneElementGap)));

                    // When no qualifying neighbour exists, the node is queued for removal rather
                    // than removed here, because lessThenTwoNeighbours is being enumerated.
                    if (!haveNodesInBetween)
                        onlyTwoNeighbours.Add(oneElementGap);
                }

                // Remove single element nodes that have only two neighbours
                for (int i = 0; i < onlyTwoNeighbours.Count; i++)
                    lessThenTwoNeighbours.Remove(onlyTwoNeighbours[i]);

                // No border nodes found or set of line nodes are empty
                if (!allBorderNodesIds.Any()) return;
                // Lines accepted so far. Later groups trim their extension paths against these
                // lines, and the final loop writes them into borders.
                var result = new List<int[]>();
                // All edges of the plane elements. They are used to decide whether a line end
                // already sits on a panel edge, to measure the longest edge, and to find edges
                // crossing the line's extension.
                var panelEdges = PanelFinderRecognitionMethods.GetAllEdges(model, planeElements, 0);

                // Splits the border nodes into connected groups whose nodes are ordered by
                // neighbourhood over plane elements.
                var groups = RecognitionMethods.GetConnectedNeighbourSortedNodesGroups
                    (model, allBorderNodesIds.ToList(), new HashSet<int>(), false, planeElements);

                // Holds the pieces produced by SplitConnectedGroups from every connected group,
                // before they are sorted and merged into straight groups.
                var splitGroups = new List<int[]>();

                foreach (var group in groups)
                {
                    // Each connected group may yield several pieces, and all of them are sorted in
                    // the next loop.
                    var newGroups = SplitConnectedGroups(group.ToList(), model, planeElements);
                    splitGroups.AddRange(newGroups);
                }

                // Sort each straight line of nodes
                for (int i = 0; i < splitGroups.Count; i++)
                {
                    // Vector that represents the straight that formed by the coordinates of nodes
                    var vector = Vector.GetVectorOfTwoPoints(
                        model.Nodes.GetById(splitGroups[i][0]).Xyz.Select(x => x).ToArray(),
                        model.Nodes.GetById(splitGroups[i][splitGroups[i].Length - 1]).Xyz.Select(x => x).ToArray());

                    // The dominant axis is the coordinate with the largest absolute change between
                    // the piece's first and last node. For example, a vector of (3, -5, 1) gives
                    // absolute values (3, 5, 1), so the piece is sorted by Y.
                    var absVector = vector.Select(Math.Abs).ToList();
                    // Taken from the absolute values, so a large negative change is treated the
                    // same as a large positive one.
                    var maxValue = absVector.Max();

                    // Stays 0 when first and last nodes coincide (all components zero), so such a
                    // piece is sorted by X.
                    var index = 0;
                    for (int j = 0; j < absVector.Count; j++)
                    {
                        // The comparison uses a tolerance, and the loop stops at the first match.
                        // A tie such as (2, 2, 0) therefore picks X over Y.
                        if (Math.Abs(absVector[j] - maxValue) < 1e-9)
                        {
                            index = j;
                            break;
                        }
                    }

                    // The vector has three components, so index is 0, 1 or 2 and no default case
                    // is needed.
                    switch (index)
                    {
                        // 0 is X
                        case 0:
                            // Sorting by the dominant coordinate puts the piece's nodes in order
                            // along the line from its low end to its high end.
                            splitGroups[i] = splitGroups[i].Select((x) => x).Select(x => model.Nodes.GetById(x))
                                .OrderBy(xPoint => xPoint.X).Select(x => x.Id).ToArray();
                            break;
                        // 1 is Y
                        case 1:
                            // The same ordering along Y, the dominant axis of this piece.
                            splitGroups[i] = splitGroups[i].Select((x) => x).Select(x => model.Nodes.GetById(x))
                                .OrderBy(xPoint => xPoint.Y).Select(x => x.Id).ToArray();
                            break;
                        // 2 is Z
                        case 2:
                            // The same ordering along Z, the dominant axis of this piece.
                            splitGroups[i] = splitGroups[i].Select((x) => x).Select(x => model.Nodes.GetById(x))
                                .OrderBy(xPoint => xPoint.Z).Select(x => x.Id).ToArray();
                            break;
                    }

                }

                // Line between two border nodes will be straight only if there are some nodes between them
                var straightNodesGroups = GetStraightGroupsOfNodes(splitGroups, model, panelEdges, panelNodes);

                // Nothing is written to borders when no straight group holds any node.
                if (straightNodesGroups == null ||
                    straightNodesGroups.SelectMany(x => x).ToList().Count == 0) return;



                // For each straight line of nodes create a "dummy" fill plates and concat all gap nodes with
                // plates border nodes
                foreach (var group in straightNodesGroups)
                {
                    // Receives the group's nodes flattened and ordered, and is later reused for
                    // the full candidate line including its extension paths.
                    var tempList = new List<int>();
                    // A straight group is a list of parts. Its direction runs from the first node
                    // of the first part to the last node of the last part.
                    var lastPart = group[group.Count - 1];
                    var vector = Vector.GetVectorOfTwoPoints(model.Nodes.GetById(group[0][0]).Xyz.Select(x => x)
                            .ToArray(),
                        model.Nodes.GetById(lastPart[lastPart.Length - 1]).Xyz.Select(x => x).ToArray());

                    // The dominant axis is chosen here as it was for each piece. The same index is
                    // reused below to sort the ordered subgroups.
                    var absVector = vector.Select(x => Math.Abs(x)).ToList();
                    var maxValue = absVector.Max();

                    // Zero by default, so a group whose end nodes coincide is sorted by X.
                    var index = 0;
                    for (int i = 0; i < absVector.Count; i++)
                    {
                        // The first axis within 1e-9 of the maximum wins, so ties resolve in X, Y,
                        // Z order.
                        if (Math.Abs(absVector[i] - maxValue) < 1e-9)
                        {
                            index = i;
                            break;
                        }
                    }

                    // Several parts are flattened and sorted along the dominant axis. A single
                    // part is sorted by X, then Y, then Z, so equal inputs always give the same
                    // order.
                    if (group.Count > 1)
                        switch (index)
                        {
                            // 0 is X
                            case 0:
                                // Flattening the parts and sorting them along X lays them end to
                                // end along the line.
                                tempList = group.SelectMany(x => x).Select(x => model.Nodes.GetById(x))
                                    .OrderBy(xPoint => xPoint.X)
                                    .Select(x => x.Id).ToList();
                                break;
                            // 1 is Y
                            case 1:
                                // The same flattening and sorting of the parts, along the dominant
                                // Y axis.
                                tempList = group.SelectMany(x => x).Select(x => model.Nodes.GetById(x))
                                    .OrderBy(xPoint => xPoint.Y)
                                    .Select(x => x.Id).ToList();
                                break;
                            // 2 is Z
                            case 2:
                                // The same flattening and sorting of the parts, along the dominant
                                // Z axis.
                                tempList = group.SelectMany(x => x).Select(x => model.Nodes.GetById(x))
                                    .OrderBy(xPoint => xPoint.Z)
                                    .Select(x => x.Id).ToList();
                                break;
                        }
                    else
                        // Makes ordered group consistent
                        tempList = group.SelectMany(x => x).Select(x => model.Nodes.GetById(x))
                            .OrderBy(xPoint => xPoint.X)
                            .ThenBy(yPoint => yPoint.Y)
                            .ThenBy(zPoint => zPoint.Z)
                            .Select(x => x.Id).ToList();

                    // Regrouping by connectivity shows whether the sorted nodes form one chain or
                    // several disconnected runs that must be bridged.
                    var orderedGroups = RecognitionMethods.GetConnectedNeighbourSortedNodesGroups
                        (model, tempList, new HashSet<int>(), false, planeElements);

                    // Skips the group when no connected run comes back from the regrouping.
                    if (!orderedGroups.Any()) continue;

                    // Accumulates length that is not real border: bridges between runs, added gap
                    // nodes and extension paths. It is subtracted from the total before scoring.
                    double lengthOfGapsLength = 0;
                    // Holds the length of links from remaining low-link nodes that no non-plane
                    // element covers as neighbours. It is also subtracted before scoring.
                    double constantLengths = 0;
                    // Only this group's nodes that kept their place in lessThenTwoNeighbours
                    // contribute to constantLengths.
                    var nodesFromLessThenTwo = new List<int>(group.SelectMany(x => x).Where(lessThenTwoNeighbours.Contains));
                    foreach (var oneElementGap in nodesFromLessThenTwo)
                    {
                        // Each border link of the node is tested on its own in the loop below.
                        var neighbours = borders[oneElementGap].ToHashSet();

                        // Its elements are searched, outside the plane set, for one that has the
                        // node and the link target as neighbours.
                        var node = model.Nodes.GetById(oneElementGap);

                        // Each border link of the node is checked separately against the node's
                        // non-plane elements.
                        foreach (var neighbourId in neighbours)
                        {
                            // Check if node attached to any other nodes that are border nodes
                            bool haveNodesInBetween = node.Elements.Any(el =>
                                (!planeElements.Contains(el.Id) && el.AreNodesNeighbours(oneElementGap, neighbourId)));

                            // A link not shared by a non-plane element adds its full length.
                            if (!haveNodesInBetween)
                                constantLengths += GetDistanceBetweenPoints(node.Xyz, model.Nodes.GetById(neighbourId).Xyz);
                        }
                    }
                    // A link whose two end nodes are both in the list is added once from each end,
                    // so halving counts it once. A link reached from one end counts half.
                    constantLengths /= 2;

                    // With one connected run this is the whole line. Otherwise later runs are
                    // appended with the bridges between them.
                    var borderNodes = new List<int>(orderedGroups[0]);
                    // Fix possible fold lines of border nodes so fill plate will be draw correctly
                    if (orderedGroups.Count > 1)
                    {
                        // Sort each straight line of nodes
                        for (int i = 0; i < orderedGroups.Count; i++)
                        {
                            // Vector that represents the straight that formed by the coordinates of nodes
                            switch (index)
                            {
                                // 0 is X
                                case 0:
                                    // Each run is re-sorted along the group's dominant axis. After
                                    // this, the last node of run i faces the first node of run i +
                                    // 1.
                                    orderedGroups[i] = orderedGroups[i].Select((x) => x).Select(x => model.Nodes.GetById(x))
                                        .OrderBy(xPoint => xPoint.X).Select(x => x.Id).ToArray();
                                    break;
                                // 1 is Y
                                case 1:
                                    // Each run is re-sorted along Y, the group's dominant axis, so
                                    // adjacent runs face each other.
                                    orderedGroups[i] = orderedGroups[i].Select((x) => x).Select(x => model.Nodes.GetById(x))
                                        .OrderBy(xPoint => xPoint.Y).Select(x => x.Id).ToArray();
                                    break;
                                // 2 is Z
                                case 2:
                                    // Each run is re-sorted along Z, the group's dominant axis, so
                                    // adjacent runs face each other.
                                    orderedGroups[i] = orderedGroups[i].Select((x) => x).Select(x => model.Nodes.GetById(x))
                                        .OrderBy(xPoint => xPoint.Z).Select(x => x.Id).ToArray();
                                    break;
                            }
                        }
                        // Bridges each pair of adjacent runs through the plane elements and counts
                        // the bridge length as gap length.
                        for (int i = 0; i < orderedGroups.Count - 1; i++)
                        {
                            // First node as last node
                            var node1 = model.Nodes.GetById(orderedGroups[i].LastOrDefault());

                            // Last node as first node
                            var node2 = model.Nodes.GetById(orderedGroups[i + 1].FirstOrDefault());

                            // The path includes both end nodes. Its consecutive segment lengths
                            // are summed into lengthOfGapsLength.
                            var closestPath = RecognitionMethods.GetClosestBorderPath(model, node1.Id, node2.Id, planeElements.ToArray());
                            for (int j = 0; j < closestPath.Length - 1; j++)
                            {
                                // Each segment of the bridge path adds its length to the gap
                                // length.
                                lengthOfGapsLength += GetDistanceBetweenPoints(model.Nodes.GetById(closestPath[j]).Xyz, model.Nodes.GetById(closestPath[j + 1]).Xyz);
                            }

                            // Add all nodes that connected two parts of straight line
                            borderNodes.AddRange(closestPath);
                            // The bridge and the next run are appended in order. Duplicate end
                            // nodes are removed below.
                            borderNodes.AddRange(orderedGroups[i + 1]);
                        }
                        // Bridge end nodes also appear in the runs, so duplicates are dropped
                        // before reordering.
                        borderNodes = borderNodes.Distinct().ToList();
                        // Later length sums walk consecutive entries, so the merged list is put
                        // back into a connected order over the plane elements.
                        borderNodes = model.GetOrderedNodes(borderNodes, planeElements);
                    }

                    // The ends of the ordered line are where extension toward panel edges may
                    // start.
                    var leftBorderNode = model.Nodes.GetById(borderNodes[0]);
                    var rightBorderNode = model.Nodes.GetById(borderNodes[borderNodes.Count - 1]);
                    // Count how many other straight groups already contain each end node.
                    int leftCount = 0;
                    int rightCount = 0;

                    // List<T> uses reference equality, so Except removes exactly this group
                    // instance and keeps any other group with the same nodes.
                    foreach (var otherGroup in straightNodesGroups.Except(new List<List<int[]>> { group }))
                    {
                        var groupNodes = otherGroup.SelectMany(x => x).ToHashSet();
                        // Counts another straight group that already contains the left end node.
                        if (groupNodes.Contains(leftBorderNode.Id))
                            leftCount++;
                        // Counts another straight group that already contains the right end node.
                        if (groupNodes.Contains(rightBorderNode.Id))
                            rightCount++;
                    }

                    // Check if left border node are at the end of the panel
                    bool leftAtEnd = panelEdges.Any(x => x.ContainsNode(leftBorderNode.Id)) || leftCount > 0;

                    // Check if right border node are at the end of the panel
                    bool rightAtEnd = panelEdges.Any(x => x.ContainsNode(rightBorderNode.Id)) || rightCount > 0;

                    // 0 when there are no edges. Otherwise it is the longest edge length, passed
                    // on to limit the intersected edge search.
                    float maxLength = panelEdges.Any() ? panelEdges.Max((edge) => edge.Length) : 0;

                    // Candidate edges are computed once from the original end nodes and are not
                    // recomputed when gap nodes extend the ends below.
                    var intersectedEdges = GetAllIntersectedEdges(panelEdges, leftBorderNode, rightBorderNode, maxLength);

                    // Edges usable from the left end. Despite the name, they are filled for the
                    // left side and paired with leftBorderNode below.
                    var canExtendEdgesRight = new List<PanelEdge>();
                    // Edges usable from the right end. Despite the name, they are filled for the
                    // right side and paired with rightBorderNode below.
                    var canExtendEdgesLeft = new List<PanelEdge>();

                    // Starts as a zero vector so the segment directions can be summed into it.
                    double[] averageGapNodesDirection = new double[3];

                    // For joined runs the bridge segments may turn, so the end-to-end vector is
                    // used instead of the per-segment average.
                    if (orderedGroups.Count > 1)
                    {
                        // Joined parts of the line: the line between its end nodes gives the direction
                        averageGapNodesDirection = Vector.GetVectorOfTwoPoints(leftBorderNode.Xyz, rightBorderNode.Xyz);
                    }
                    else
                    {
                        // Sums the direction of every consecutive pair in the single run.
                        for (int i = 0; i < borderNodes.Count - 1; i++)
                        {
                            // Each consecutive pair of nodes contributes one segment direction to
                            // the sum.
                            var direction = Vector.GetVectorOfTwoPoints(
                                model.Nodes.GetById(borderNodes[i]).Xyz,
                                model.Nodes.GetById(borderNodes[i + 1]).Xyz
                                );

                            // Each component is added separately because the direction is a plain
                            // three-element array.
                            averageGapNodesDirection[0] += direction[0];
                            averageGapNodesDirection[1] += direction[1];
                            averageGapNodesDirection[2] += direction[2];
                        }

                        // Dividing by the segment count gives the mean direction. It is then
                        // normalized, so only the direction is used afterwards.
                        averageGapNodesDirection[0] /= (borderNodes.Count - 1);
                        averageGapNodesDirection[1] /= (borderNodes.Count - 1);
                        averageGapNodesDirection[2] /= (borderNodes.Count - 1);

                        // Normalizing in place leaves a unit vector, so only the direction of the
                        // line is used when the end gap nodes are searched.
                        Vector.NormalizeVector(ref averageGapNodesDirection);
                    }

                    // Check direction of left and right border nodes
                    var borderVector = Vector.GetVectorOfTwoPoints(leftBorderNode.Xyz, rightBorderNode.Xyz);

                    // Both sides start from the mean direction and are replaced only when a gap
                    // node is added on that side.
                    var leftVectorDirection = averageGapNodesDirection;
                    var rightVectorDirection = averageGapNodesDirection;


                    // A free left end of a line without bends is stepped outward by one gap node
                    // in the line's direction, if GetFirstGapNode finds one.
                    if (!leftAtEnd && !CheckIfNodesGroupHaveBending(model, borderNodes.ToArray()))
                    {
                        // Searches from the left end along the line's mean direction. The returned
                        // id is 0 when no gap node is found.
                        var first = GetFirstGapNode(model, leftBorderNode, averageGapNodesDirection, true);

                        // Got gap node
                        if (first != 0)
                        {
                            // The found gap node becomes the new left end of the line.
                            var firstNode = model.Nodes.GetById(first);
                            // The step to the new node defines the direction used to pick crossing
                            // edges on the left side.
                            leftVectorDirection = Vector.GetVectorOfTwoPoints(leftBorderNode.Xyz, firstNode.Xyz);
                            // Add new gap node to list of existing gap nodes
                            var tempBorderNodes = new List<int>(borderNodes.Count + 1) { first };
                            // The new node is prepended so the line stays ordered from left to
                            // right.
                            tempBorderNodes.AddRange(borderNodes);
                            borderNodes = tempBorderNodes;

                            // The step is counted as gap length, so it does not raise the score.
                            lengthOfGapsLength += GetDistanceBetweenPoints(leftBorderNode.Xyz, firstNode.Xyz);

                            // Later edge and path searches on the left side start from the new
                            // end.
                            leftBorderNode = firstNode;

                            // The count is reset because the left end moved, and it is counted
                            // again for the new node.
                            leftCount = 0;

                            // Counts the other straight groups that already contain the new left
                            // end.
                            foreach (var otherGroup in straightNodesGroups.Except(new List<List<int[]>> { group }))
                            {
                                var groupNodes = otherGroup.SelectMany(x => x).ToHashSet();
                                if (groupNodes.Contains(leftBorderNode.Id))
                                    leftCount++;
                            }

                            // The new end may lie on a panel edge or another line, which would
                            // stop any further extension on this side.
                            leftAtEnd = panelEdges.Any(x => x.ContainsNode(leftBorderNode.Id)) || leftCount > 0;
                        }
                    }

                    // Checked after the left step, so a prepended gap node takes part in the bend
                    // test. The right search uses borderVector, which was taken between the
                    // original ends.
                    if (!rightAtEnd && !CheckIfNodesGroupHaveBending(model, borderNodes.ToArray()))
                    {
                        // Searches from the right end along borderVector. The returned id is 0
                        // when no gap node is found.
                        var last = GetFirstGapNode(model, rightBorderNode, borderVector, false);

                        // Got gap node
                        if (last != 0)
                        {
                            // The found gap node becomes the new right end of the line.
                            var lastNode = model.Nodes.GetById(last);
                            // The step to the new node defines the direction used to pick crossing
                            // edges on the right side.
                            rightVectorDirection = Vector.GetVectorOfTwoPoints(rightBorderNode.Xyz, lastNode.Xyz);

                            // Add new gap node to list of existing gap nodes
                            var tempBorderNodes = new List<int>(borderNodes.Count + 1);
                            // The existing nodes are copied first so the new node lands at the end
                            // of the line.
                            tempBorderNodes.AddRange(borderNodes);
                            // The new node is appended so the line stays ordered from left to
                            // right.
                            tempBorderNodes.Add(last);
                            // The extended list replaces borderNodes for the path searches and
                            // scoring below.
                            borderNodes = tempBorderNodes;

                            // The step is counted as gap length, so it does not raise the score.
                            lengthOfGapsLength += GetDistanceBetweenPoints(rightBorderNode.Xyz, lastNode.Xyz);

                            // Later edge and path searches on the right side start from the new
                            // end.
                            rightBorderNode = lastNode;

                            // The count is reset because the right end moved, and it is counted
                            // again for the new node.
                            rightCount = 0;

                            // Counts the other straight groups that already contain the new right
                            // end.
                            foreach (var otherGroup in straightNodesGroups.Except(new List<List<int[]>> { group }))
                            {
                                var groupNodes = otherGroup.SelectMany(x => x).ToHashSet();
                                // Counts another straight group that already contains the new
                                // right end.
                                if (groupNodes.Contains(rightBorderNode.Id))
                                    rightCount++;
                            }

                            // The right end is at an end when it lies on a panel edge or in
                            // another group, which stops extension on this side.
                            rightAtEnd = panelEdges.Any(x => x.ContainsNode(rightBorderNode.Id)) || rightCount > 0;
                        }
                    }

                    // Find edges that can be used to extend plane
                    foreach (var edge in intersectedEdges)
                    {
                        // Each edge's direction is compared with the extension direction of each
                        // side.
                        var direction = edge.GetDirectionVector(model).Xyz;
                        // An angle between 30 and 150 degrees means the edge is not within 30
                        // degrees of parallel to the line, so it can close the line off. For
                        // example, an edge at 90 degrees qualifies and one at 10 degrees does not.
                        var angle = Vector.AngleBetweenVectorsInDegrees(direction, leftVectorDirection);

                        // Found edge that can be used to extend plane in vector direction
                        if (angle >= 30 && angle <= 150)
                        {
                            // An edge touching the opposite end cannot close this side. A side
                            // already at an end collects no edges.
                            if (!leftAtEnd &&
                                !edge.ContainsNode(rightBorderNode.Id))
                            {
                                // Collected for the left end, even though the list is named for
                                // the right.
                                canExtendEdgesRight.Add(edge);
                            }
                        }

                        // The same edge is tested again against the right side's direction.
                        angle = Vector.AngleBetweenVectorsInDegrees(direction, rightVectorDirection);
                        // Found edge that can be used to extend plane in vector direction
                        if (angle >= 30 && angle <= 150)
                        {
                            // An edge touching the left end cannot close the right side, and a
                            // right end already at an end collects no edges.
                            if (!rightAtEnd &&
                                !edge.ContainsNode(leftBorderNode.Id))
                            {
                                // Collected for the right end, even though the list is named for
                                // the left.
                                canExtendEdgesLeft.Add(edge);
                            }
                        }
                    }

                    // Find closest edge  
                    var closestEdgeEnd = GetClosestEdge(canExtendEdgesRight, leftBorderNode);
                    // The node on the chosen edge where the left extension should finish.
                    var closestNodeStart = GetClosestBorderNode(model, closestEdgeEnd, leftBorderNode, leftVectorDirection);

                    // Find closest edge
                    var closestEdgeStart = GetClosestEdge(canExtendEdgesLeft, rightBorderNode);
                    // The node on the chosen edge where the right extension should finish.
                    var closestNodeEnd = GetClosestBorderNode(model, closestEdgeStart, rightBorderNode,
                        rightVectorDirection);

                    // An alternative route from end to end that avoids the line's own nodes. For a
                    // bent line it may replace an extension path when it is shorter.
                    var closestBorderPathToRight =
                        RecognitionMethods.GetClosestBorderPathWithFilter(model, leftBorderNode.Id,
                            rightBorderNode.Id, planeElements.ToArray(), new HashSet<int>(borderNodes)).
                               ToList();

                    // Stays 0 unless the route really connects both ends, and a 0 disables the
                    // replacement below.
                    double closestDistance = 0;
                    // Calculate lengths that achieved by passing through border edges
                    if (closestBorderPathToRight.Count > 1 && closestBorderPathToRight.Any(x => x == leftBorderNode.Id) && closestBorderPathToRight.Any(x => x == rightBorderNode.Id))
                    {
                        // Sums the segment lengths of the route from the left end to the right
                        // end.
                        for (int j = 0; j < closestBorderPathToRight.Count - 1; j++)
                        {
                            var node1 = model.Nodes.GetById(closestBorderPathToRight[j]);
                            var node2 = model.Nodes.GetById(closestBorderPathToRight[j + 1]);
                            // Adds the length of one segment of the route.
                            closestDistance += Vector.Length(node1.Xyz, node2.Xyz);
                        }
                    }


                    // Two closest nodes are end of the same edge
                    if (closestNodeStart == null || closestNodeEnd == null) continue;

                    // Both extensions target the same node. The end nearer to it keeps it, and the
                    // other end chooses again among intersected edges that avoid it. For example,
                    // dist1 = 2 and dist2 = 5 keep the node for the left end.
                    if (closestNodeStart.Id == closestNodeEnd.Id)
                    {
                        // Distance from the left end to the shared node.
                        var dist1 = Vector.Length(leftBorderNode.Xyz, closestNodeStart.Xyz);
                        // Distance from the right end to the shared node.
                        var dist2 = Vector.Length(rightBorderNode.Xyz, closestNodeStart.Xyz);

                        // These edges are taken from all intersected edges, not only from the
                        // angle-filtered lists.
                        var filteredEdges = intersectedEdges.Where(edge => !edge.ContainsNode(closestNodeEnd.Id)).ToList();
                        if (dist1 < dist2)
                        {
                            // The left end keeps the shared node, so the right end chooses again
                            // from the filtered edges.
                            var edge = GetClosestEdge(filteredEdges, rightBorderNode);
                            // The new target for the right end, looked up along the right
                            // extension direction.
                            closestNodeEnd = GetClosestBorderNode(model, edge, rightBorderNode, rightVectorDirection);
                            // No edge found 
                            if (closestNodeEnd == null) continue;
                        }
                        else
                        {
                            // The right end keeps the shared node, so the left end chooses again
                            // from the filtered edges.
                            var edge = GetClosestEdge(filteredEdges, leftBorderNode);
                            // The new target for the left end, looked up along the left extension
                            // direction.
                            closestNodeStart = GetClosestBorderNode(model, edge, leftBorderNode, leftVectorDirection);
                            // No edge found
                            if (closestNodeStart == null) continue;
                        }
                    }




                    // The candidate line starts as the border nodes, and the extension paths are
                    // appended to it.
                    tempList = new List<int>(borderNodes);


                    // Set when the end-to-end route replaces the left extension. The right
                    // extension is then skipped because the route already reaches that end.
                    bool rightPathFound = false;

                    // Find closest path to the right of the pane and add it to group of border lines
                    if (!leftAtEnd)
                    {
                        // Path from the left end to its target node through the plane elements.
                        var closestPathToRight =
                            RecognitionMethods.GetClosestBorderPathStraightest(model, leftBorderNode.Id,
                                closestNodeStart.Id, planeElements.ToArray()).ToList();

                        // Most likely got closest lengths to add border to the left
                        if (closestPathToRight.Count < 2) continue;

                        // Fix path of border nodes so it wont pass for corner nodes
                        int closestCornerIndex = 0;


                        // Finds the first girder corner on the path that is not already part of
                        // the line.
                        for (int i = 0; i < closestPathToRight.Count; i++)
                        {
                            // The corner set is rebuilt on each pass because
                            // rectNodes.Except(borderNodes) is evaluated anew.
                            if (rectNodes.Except(borderNodes).ToHashSet().Contains(closestPathToRight[i]))
                            {
                                // Position of the first corner that is not already on the line.
                                closestCornerIndex = i;
                                break;
                            }
                        }

                        // Index 0 also means no corner was found, so a corner at the path's start
                        // does not cut it. For example, path [a, b, c, d] with corner c becomes
                        // [a, b, c].
                        if (closestCornerIndex > 0)
                            closestPathToRight = closestPathToRight.Take(closestCornerIndex + 1).ToList();

                        // Each accepted line's leading and trailing non-border nodes are its
                        // extensions. When this path touches one, it follows that extension from
                        // there, so lines meet instead of running side by side.
                        foreach (var group1 in result)
                        {
                            // Nodes at the start of the accepted line, taken up to its first
                            // border node.
                            var beforeCenter = group1.TakeWhile(x => !allBorderNodesIds.Contains(x)).ToArray();
                            // Nodes at the end of the accepted line, taken from the last node
                            // backwards up to its last border node.
                            var afterCenter = group1.AsEnumerable().Reverse().TakeWhile(x => !allBorderNodesIds.Contains(x)).ToArray();

                            // Follows the leading extension of the accepted line, starting where
                            // the path first touches it.
                            for (int i = 0; i < beforeCenter.Length; i++)
                            {
                                // Position of this extension node on the path, or -1 when the path
                                // does not touch it.
                                var pathIndex = closestPathToRight.IndexOf(beforeCenter[i]);
                                // Skips extension nodes that the path does not touch.
                                if (pathIndex == -1) continue;
                                // For example, beforeCenter [p, q, r] and path [a, b, q, x] give
                                // [a, b, q, r]: the path is cut at q and continues with the nodes
                                // after q.
                                closestPathToRight = closestPathToRight.Take(pathIndex + 1).Concat(beforeCenter.Skip(i + 1).Take(beforeCenter.Length - i - 1)).ToList();
                            }

                            // Follows the trailing extension of the accepted line in the same way
                            // as the leading one.
                            for (int i = 0; i < afterCenter.Length; i++)
                            {
                                // Position of this extension node on the path, or -1 when the path
                                // does not touch it.
                                var pathIndex = closestPathToRight.IndexOf(afterCenter[i]);
                                // Skips extension nodes that the path does not touch.
                                if (pathIndex == -1) continue;
                                // The path is cut at the touched node and continues with the
                                // extension nodes after it.
                                closestPathToRight = closestPathToRight.Take(pathIndex + 1).Concat(afterCenter.Skip(i + 1).Take(afterCenter.Length - i - 1)).ToList();
                            }
                        }

                        // Calculate lengths that achieved by passing through border edges
                        double distance = 0;
                        // Sums the segment lengths of the final left extension path.
                        for (int j = 0; j < closestPathToRight.Count - 1; j++)
                        {
                            var node1 = model.Nodes.GetById(closestPathToRight[j]);
                            var node2 = model.Nodes.GetById(closestPathToRight[j + 1]);
                            // Adds the length of one segment of the extension path.
                            distance += Vector.Length(node1.Xyz, node2.Xyz);
                        }

                        // For a bent line, a shorter end-to-end route replaces the path. When the
                        // route is not shorter, the path is kept and its length is not counted as
                        // gap.
                        if (CheckIfNodesGroupHaveBending(model, borderNodes.ToArray()))
                        {
                            // The end-to-end route is used only if it exists and is shorter than
                            // this path.
                            if (closestDistance > 0 && distance > closestDistance)
                            {
                                // The replacement already reaches the right end.
                                closestPathToRight = closestBorderPathToRight;
                                // The route's length is counted as gap, so it does not raise the
                                // score.
                                lengthOfGapsLength += closestDistance;
                                // Stops the right extension, because the route already reaches
                                // that end.
                                rightPathFound = true;
                            }
                        }
                        else
                        {
                            // For a straight line, the whole extension path counts as gap.
                            lengthOfGapsLength += distance;
                        }

                        // The extension path is added to the candidate line.
                        tempList.AddRange(closestPathToRight);
                        // The path is merged, and the line is put back into a connected order for
                        // the length sum.
                        tempList = model.GetOrderedNodes(tempList, planeElements);
                    }

                    // Find closest path to the left of the pane and add it to group of border lines
                    if (!rightAtEnd)
                    {
                        // Skipped when the end-to-end route already connects both ends.
                        if (!rightPathFound)
                        {
                            // Path from the right end to its target node through the plane
                            // elements.
                            var closestPathToLeft =
                                RecognitionMethods.GetClosestBorderPathStraightest(model, rightBorderNode.Id,
                                    closestNodeEnd.Id, planeElements.ToArray()).ToList();

                            // Most likely got closest lengths to add border to the left
                            if (closestPathToLeft.Count < 2) continue;

                            // Fix path of border nodes so it wont pass for corner nodes

                            int closestCornerIndex = 0;

                            // Finds the first girder corner on the path that is not already part
                            // of the line.
                            for (int i = 0; i < closestPathToLeft.Count; i++)
                            {
                                // The corner set is rebuilt on each pass because
                                // rectNodes.Except(borderNodes) is evaluated anew.
                                if (rectNodes.Except(borderNodes).ToHashSet().Contains(closestPathToLeft[i]))
                                {
                                    // Position of the first corner that is not already on the
                                    // line.
                                    closestCornerIndex = i;
                                    break;
                                }
                            }

                            // Index 0 also means no corner, so the path is cut only at a corner
                            // after its first node.
                            if (closestCornerIndex > 0)
                                closestPathToLeft = closestPathToLeft.Take(closestCornerIndex + 1).ToList();

                            // Accepted lines reshape this path as they did the left one, so it
                            // joins their extensions.
                            foreach (var group2 in result)
                            {
                                // Nodes at the start of the accepted line, taken up to its first
                                // border node.
                                var beforeCenter = group2.TakeWhile(x => !allBorderNodesIds.Contains(x)).ToArray();
                                // Nodes at the end of the accepted line, taken from the last node
                                // backwards up to its last border node.
                                var afterCenter = group2.AsEnumerable().Reverse().TakeWhile(x => !allBorderNodesIds.Contains(x)).ToArray();

                                // Follows the leading extension of the accepted line, starting
                                // where the path first touches it.
                                for (int i = 0; i < beforeCenter.Length; i++)
                                {
                                    // Position of this extension node on the path, or -1 when the
                                    // path does not touch it.
                                    var pathIndex = closestPathToLeft.IndexOf(beforeCenter[i]);
                                    // Skips extension nodes that the path does not touch.
                                    if (pathIndex == -1) continue;
                                    // The path is cut at the touched node and continues with the
                                    // extension nodes after it.
                                    closestPathToLeft = closestPathToLeft.Take(pathIndex + 1).Concat(beforeCenter.Skip(i + 1).Take(beforeCenter.Length - i - 1)).ToList();
                                }

                                // Follows the trailing extension of the accepted line in the same
                                // way as the leading one.
                                for (int i = 0; i < afterCenter.Length; i++)
                                {
                                    // Position of this extension node on the path, or -1 when the
                                    // path does not touch it.
                                    var pathIndex = closestPathToLeft.IndexOf(afterCenter[i]);
                                    // Skips extension nodes that the path does not touch.
                                    if (pathIndex == -1) continue;
                                    // The path is cut at the touched node and continues with the
                                    // extension nodes after it.
                                    closestPathToLeft = closestPathToLeft.Take(pathIndex + 1).Concat(afterCenter.Skip(i + 1).Take(afterCenter.Length - i - 1)).ToList();
                                }
                            }
                            // Holds the summed length of the right extension path.
                            double distance = 0;
                            // Calculate lengths that achieved by passing through border edges
                            for (int j = 0; j < closestPathToLeft.Count - 1; j++)
                            {
                                // Each pair of consecutive path nodes gives one segment.
                                var node1 = model.Nodes.GetById(closestPathToLeft[j]);
                                // Second node of the segment being measured.
                                var node2 = model.Nodes.GetById(closestPathToLeft[j + 1]);
                                // Adds the length of one segment of the extension path.
                                distance += Vector.Length(node1.Xyz, node2.Xyz);
                            }

                            // As on the left, a shorter end-to-end route replaces the path only
                            // for a bent line.
                            if (CheckIfNodesGroupHaveBending(model, borderNodes.ToArray()))
                            {
                                // The end-to-end route is used only if it exists and is shorter
                                // than this path.
                                if (closestDistance > 0 && distance > closestDistance)
                                {
                                    // The end-to-end route is used in place of the right extension
                                    // path.
                                    closestPathToLeft = closestBorderPathToRight;
                                    // The route's length is counted as gap, so it does not raise
                                    // the score.
                                    lengthOfGapsLength += closestDistance;
                                }
                            }
                            else
                            {
                                // For a straight line, the whole extension path counts as gap.
                                lengthOfGapsLength += distance;
                            }

                            // The extension path is added to the candidate line.
                            tempList.AddRange(closestPathToLeft);
                            // Order nodes without bending, that is result of getting closestBorder path
                            tempList = model.GetOrderedNodes(tempList, planeElements);
                        }
                    }

                    // Total length of the ordered candidate line.
                    double sumLengths = 0;
                    // Calculate lengths that achieved by passing through border edges
                    for (int j = 0; j < tempList.Count - 1; j++)
                    {
                        // Each pair of consecutive line nodes gives one segment.
                        var node1 = model.Nodes.GetById(tempList[j]);
                        // Second node of the segment being measured.
                        var node2 = model.Nodes.GetById(tempList[j + 1]);
                        // Adds the length of one segment of the candidate line.
                        sumLengths += Vector.Length(node1.Xyz, node2.Xyz);
                    }

                    // Real border length left after gaps, extensions and constant lengths are
                    // removed. For example, a total of 10 with 3 of gaps and 1 constant gives 6,
                    // which is 60 percent and passes a threshold of 50.
                    var sl = sumLengths - lengthOfGapsLength - constantLengths;
                    // A total of zero gives NaN or an infinity here, and neither is greater than
                    // the threshold, so such a line is never added.
                    if (sl / sumLengths * 100 > lengthPercentage)
                        result.Add(tempList.ToArray());
                }

                // Every accepted line is written back into borders as links between its
                // consecutive nodes.
                foreach (var arr in result)
                {
                    // Each consecutive pair of nodes is written as a link in both directions.
                    for (var i = 0; i < arr.Length - 1; i++)
                    {
                        // First node of the consecutive pair.
                        var nodeFrom = arr[i];
                        // Second node of the consecutive pair.
                        var nodeWhere = arr[i + 1];
                        // Requires a border list for every node on the line. A null list throws,
                        // and the exception is logged in the catch below.
                        var index = borders[nodeFrom].IndexOf(nodeWhere);

                        // Add a missing border - we have already found it in this
                        if (index == -1)
                        {
                            // A new link is appended to both parallel lists together, so their
                            // indexes stay aligned.
                            borders[nodeFrom].Add(nodeWhere);
                            // New links are marked as BeamBorder.
                            borderTypes[nodeFrom].Add(PanelFinderBorderType.BeamBorder);
                        }
                        // Set a type of this border as already found
                        else
                        {
                            // Predefined girder and beam types are kept. Any other type on an
                            // existing link becomes BeamBorder.
                            if (borderTypes[nodeFrom][index] != PanelFinderBorderType.PredefinedGirderBorder &&
                                borderTypes[nodeFrom][index] != PanelFinderBorderType.BeamBorder)
                                borderTypes[nodeFrom][index] = PanelFinderBorderType.BeamBorder;
                        }

                        // Same process: check if we already have a border type
                        // Either index2 is -1, and we add a border node to a list of border types
                        var index2 = borders[nodeWhere].IndexOf(nodeFrom);

                        // We don't have border types yet
                        if (index2 == -1)
                        {
                            // The reverse link is added so the border relation stays symmetric.
                            borders[nodeWhere].Add(nodeFrom);
                            // The reverse link is also marked as BeamBorder.
                            borderTypes[nodeWhere].Add(PanelFinderBorderType.BeamBorder);
                        }
                        // Set a type of this border as already found
                        else
                        {
                            // The reverse link keeps a girder or beam type. Any other type becomes
                            // BeamBorder.
                            if (borderTypes[nodeWhere][index2] != PanelFinderBorderType.PredefinedGirderBorder &&
                                borderTypes[nodeWhere][index2] != PanelFinderBorderType.BeamBorder)
                                borderTypes[nodeWhere][index2] = PanelFinderBorderType.BeamBorder;
                        }
                    }
                }

            }
            catch (Exception exp)
            {
                // Logging here ends the search without rethrowing, so any partial updates to
                // borders stay in place.
                Logger.Log(exp);
            }
        }
    }
}
