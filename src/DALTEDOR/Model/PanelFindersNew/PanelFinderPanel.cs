/*
 * Holds one panel of a section: the model element ids it covers and the plates, stiffeners,
 * girders, welds, edges and dummy stiffener node chains derived from them. Analyze builds per-node
 * border lists, clears the derived collections and runs AnalyzePanel. AnalyzePanel finds edges
 * first, then dummy stiffeners, whose node pairs FindPlates adds as borders, then plates by
 * spreading across element sides that are not borders, then line-element members and their
 * relations. Edit, Clone, UpdateElements and UpdateReferences keep copies, element ids and owner
 * links consistent, and Dispose nulls every collection.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DALTEDOR.ApplicationLevel;
using Common;
using DALTEDOR.FEMInterface;
using DALTEDOR.FEMInterface.Enums;
using ModelInterface.Entity_Comparer;
using ModelInterface.Property;
using DALTEDOR.Collections.Collections;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Model.Recognition;
using SharedResources.Message;
using Msg = SharedResources.Message.Msg;

using ModelInterface;
using ModelInterface.Elements;
using ModelInterface.Node;
using ModelInterface.Stiffened_Panel_Finder;
using ModelInterface.Weld_Finder;
using DALTEDOR.Model.PanelFinders;
using SharedResources.Properties;
using RecognitionMethods = DALTEDOR.Model.Recognition.RecognitionMethods;

namespace DALTEDOR.Model.PanelFindersNew
{
    /// <summary>
    /// A panel entity whose derived items are rebuilt by Analyze and whose ids and titles are
    /// formed as "section.panel.item".
    /// </summary>
    public class PanelFinderPanel : EntityIdTitle, IPanelFinderPanel
    {
        #region Fields

        /// <summary>
        /// Plates of this panel; its FollowingId supplies the next free id when new plates are
        /// created.
        /// </summary>
        private ICollectionIdTitleNoEvents<IPanelFinderPlate> _plates = new CollectionIdTitleNoEvents<IPanelFinderPlate>();
        /// <summary>
        /// Boundary edges of the panel, filled by FindPanelEdges; empty until edges are computed or
        /// copied by Edit.
        /// </summary>
        public List<PanelEdge> Edges { get; set; }
        /// <summary>
        /// The "Removed" lists are only cleared here or replaced by clones in Edit; this class adds
        /// nothing to them itself.
        /// </summary>
        private List<IPanelFinderPlate> _platesRemoved = new List<IPanelFinderPlate>();
        private ICollectionIdTitleNoEvents<IPanelFinderStiffener> _stiffeners = new CollectionIdTitleNoEvents<IPanelFinderStiffener>();
        private List<IPanelFinderStiffener> _stiffenersRemoved = new List<IPanelFinderStiffener>();
        private ICollectionIdTitleNoEvents<IPanelFinderGirder> _girders = new CollectionIdTitleNoEvents<IPanelFinderGirder>();
        private List<IPanelFinderGirder> _girdersRemoved = new List<IPanelFinderGirder>();
        /// <summary>
        /// Welds use the collection type with events, unlike the other item collections, and Edit
        /// replaces them wholesale instead of syncing by id.
        /// </summary>
        private ICollectionIdTitle<IWeld> _welds = new CollectionIdTitle<IWeld>();
        private List<IWeld> _weldsRemoved = new List<IWeld>();

        // dummy stiffeners subgroups
        public List<int[]> DummyStiffenerGroups { get; set; } = new List<int[]>();
        #endregion

        /// <summary>
        /// The panel's element ids; the constructor and Edit copy into this list, and
        /// UpdateElements replaces it with the subset still present in the model.
        /// </summary>
        public List<int> ElementsIds { get; set; } = new List<int>();

        /// <summary>
        /// The user title takes precedence over the generated title in the Title getter, and
        /// CorrectTitle leaves the title alone while it is set.
        /// </summary>
        public string UserTitle
        {
            get => _userTitle;
            set
            {
                // A value equal to the current Title is ignored, so re-entering the displayed name
                // does not pin it as a user title; for example, with Title "Panel 1.2", setting
                // "Panel 1.2" keeps _userTitle empty and later renumbering can still change it.
                if (string.Equals(value, Title))
                    return;
                _userTitle = value;
        } }

        public override string EntityTypeDescription => Resources.PF_Panel;

        /// <summary>
        /// Set by the constructor, SetOwnerSection and Edit; its Id is the first part of every
        /// title built here.
        /// </summary>
        public IPanelFinderSection OwnerSection { get; private set; }

        #region Constructors

        // New Constructor with elements IDs list
        public PanelFinderPanel(IReadOnlyCollection<int> elements, IPanelFinderSection ownerSection) : base(0)
        {
            // Ids are copied one by one, so later changes to ElementsIds do not touch the caller's
            // collection.
            foreach (int element in elements)
            {
                ElementsIds.Add(element);
            }

            OwnerSection = ownerSection;
            // Edges start empty, which makes GetVertices compute them on first use.
            Edges = new List<PanelEdge>();
        }
        #endregion
        #region Properties

        public override string Title
        {
            // An empty user title falls back to the base title set through the setter or by
            // CorrectTitle.
            get => !string.IsNullOrEmpty(UserTitle) ? UserTitle : base.Title;
            set
            {
                // Writes only the base title; it is visible only while UserTitle is empty.
                base.Title = value;
            }
        }

        private string _userTitle = "";
        
        public bool IsUserDefined { get; set; }
        public ICollectionIdTitleNoEvents<IPanelFinderPlate> Plates => _plates;
        public List<IPanelFinderPlate> PlatesRemoved => _platesRemoved;
        public ICollectionIdTitleNoEvents<IPanelFinderStiffener> Stiffeners => _stiffeners;
        public List<IPanelFinderStiffener> StiffenersRemoved => _stiffenersRemoved;
        public ICollectionIdTitleNoEvents<IPanelFinderGirder> Girders => _girders;
        public List<IPanelFinderGirder> GirdersRemoved => _girdersRemoved;
        public ICollectionIdTitle<IWeld> Welds => _welds;
        public List<IWeld> WeldsRemoved => _weldsRemoved;

        #endregion



        #region Dummy Stiffeners

        /// <summary>
        /// Returns the distinct corner locations of the panel edges, in the order first met while
        /// walking Edges. For example, edges 1→2, 2→3, 3→1 give the locations of nodes 1, 2 and 3,
        /// once each.
        /// </summary>
        public List<ILocation> GetVertices(IModel model, double angleTolerance)
        {
            // Edges are computed lazily with the given tolerance; if that still yields no edges,
            // the result is an empty list.
            if (Edges.Count == 0)
            {
                FindPanelEdges(model, angleTolerance);
            }
            // Uniqueness is by node id, not by location, so two distinct nodes at the same point
            // both appear.
            HashSet<int> uniqueVertices = new HashSet<int>();
            List<ILocation> vertices = new List<ILocation>();
            foreach (var edge in Edges)
            {
                if (!uniqueVertices.Contains(edge.StartNodeId))
                {
                    vertices.Add(edge.StartLocation);
                    uniqueVertices.Add(edge.StartNodeId);
                }
                if (!uniqueVertices.Contains(edge.EndNodeId))
                {
                    vertices.Add(edge.EndLocation);
                    uniqueVertices.Add(edge.EndNodeId);
                }
            }
            return vertices;
        }


        #endregion

        #region Methods

        #region Analyze




        /// <summary>
        /// True when the panel itself, any plate or any stiffener is user defined; girders are not
        /// checked. Each item is cast to IPanelFinderSectionEntity, which throws if an item does
        /// not implement it.
        /// </summary>
        public bool CheckIfIsUserDefinedItems()
        {
            return (IsUserDefined || Plates.Any(t => ((IPanelFinderSectionEntity) t).IsUserDefined) ||
                    Stiffeners.Any(st => ((IPanelFinderSectionEntity) st).IsUserDefined));
        }


        /// <summary>
        /// Full re-analysis: border data is built for the available elements, every derived
        /// collection is emptied, and AnalyzePanel rebuilds plates, stiffeners and relations from
        /// scratch.
        /// </summary>
        public void Analyze(IModel model, IPanelFinderSettings panelFinderSettings, int[] predefinedGirdersIds,
            int[] predefinedStiffenersIds)
        {
            // initializing panel properties
            List<int>[] borders;
            List<PanelFinderBorderType>[] borderTypes;
            // With UseSelection only the selected element ids may take part in border recognition;
            // otherwise every model element does.
            HashSet<int> elementsAvailable =
                panelFinderSettings.UseSelection ? new HashSet<int>(panelFinderSettings.Selection.Items()) : new HashSet<int>(model.Elements.GetIds());
            // Produces borders and borderTypes indexed by node id, where borders[n] lists
            // neighbour node ids across which a border runs and borderTypes[n] holds the matching
            // type at the same index.
            PanelFinderRecognitionMethods.InitializePanelProperties(model, panelFinderSettings, out borders,
                out borderTypes, OwnerSection, elementsAvailable, panelFinderSettings.Selection.RecognitionTools);

            // Must come before AnalyzePanel, which skips plane elements already in a plate;
            // without clearing, previously found plates would block re-detection.
            ClearAllItems();

            AnalyzePanel(model, panelFinderSettings, borders, borderTypes, predefinedGirdersIds, predefinedStiffenersIds);

        }

        #endregion

        // for dummy stiffeners
        #region Dummy Stiffeners

        #region Draw Dummy Stiffeners

        public IEnumerable<DrawEntityInfo> GetDummyStiffenersDrawPlotData(IModel model)
        {
            // Draws each dummy stiffener as a strip of quads straddling the panel surface; with no
            // dummy groups an empty list is returned without touching the model.
            List<DrawEntityInfo> dummyStiffenersDraws = new List<DrawEntityInfo>();
            if (DummyStiffenerGroups.Count == 0) return dummyStiffenersDraws;
            try
            {
                // The average normal of the panel elements sets the direction in which the strip
                // is offset from the nodes.
                var normalVector = new Location(RecognitionMethods.GetAverageNormal(model, ElementsIds));
                // The largest original plate thickness sets the strip size; with no plates or zero
                // thickness, 0.1 is used so the strip still has height.
                double thickness = Plates.Count > 0 ? Plates.Max(plate => plate.OriginalThickness) : 0;
                if (thickness.IsZero())
                {
                    thickness = 0.1;
                }

                // Each node is pushed out by four times the thickness along the normal on both
                // sides; with thickness 0.1 that is 0.4 times the normal up and down.
                Location normalAdd = normalVector * thickness * 4;
                foreach (var dummyStiffenerGroup in DummyStiffenerGroups)
                {
                    // An empty group gives id 0 from FirstOrDefault; groups whose first or last
                    // node is not found are skipped entirely.
                    var startNode = model.Nodes.GetById(dummyStiffenerGroup.FirstOrDefault());
                    var endNode = model.Nodes.GetById(dummyStiffenerGroup.LastOrDefault());
                    if (startNode == null || endNode == null)
                        continue;
                    List<Location> lineNodeA = new List<Location>();
                    List<Location> lineNodeB = new List<Location>();
                    foreach (int id in dummyStiffenerGroup)
                    {
                        var node = model.Nodes.GetById(id);
                        lineNodeA.Add(node.Location + normalAdd);
                        lineNodeB.Add(node.Location - normalAdd);
                    }

                    // One quad per consecutive node pair, so a group of n nodes gives n − 1 quads;
                    // the point order A[j], A[j+1], B[j+1], B[j] walks the quad boundary in a
                    // loop.
                    for (int j = 0; j < lineNodeA.Count - 1; j++)
                    {
                        DrawEntityInfo stiffenerLine = new DrawEntityInfo();
                        stiffenerLine.Points.Add(lineNodeA[j].Xyz);
                        stiffenerLine.Points.Add(lineNodeA[j + 1].Xyz);
                        stiffenerLine.Points.Add(lineNodeB[j + 1].Xyz);
                        stiffenerLine.Points.Add(lineNodeB[j].Xyz);
                        stiffenerLine.Type = DrawEntityType.Quad4;
                        stiffenerLine.Color = FemColor.Purple;
                        dummyStiffenersDraws.Add(stiffenerLine);

                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and the quads built so far are still returned.
                Logger.Log(ex);
            }
            return dummyStiffenersDraws;
        }

        #endregion

        /// <summary>
        /// Finds straight chains of line-element nodes that stop short of the panel edges and
        /// records node paths from their free ends to the nearest edge as dummy stiffener groups. A
        /// chain is kept only if its length is at least lengthPercentage percent of the distance
        /// between the two border nodes it would connect. Needs Edges filled beforehand and appends
        /// to DummyStiffenerGroups without clearing it.
        /// </summary>
        private void FindDummyStiffeners(IModel model, List<int>[] borders, List<PanelFinderBorderType>[] borderTypes, int lengthPercentage)
        {
            // Only line elements that are part of this panel's element ids are considered as
            // stiffener carriers.
            HashSet<int> panelLineElementIds = new HashSet<int>(model.GetElementsByTopology(DaltedorElementTopology.Line, ElementsIds));
            HashSet<int> allNodesIds = new HashSet<int>(model.GetNodesByElements(panelLineElementIds));

            List<int> dummyStiffenerEndNodeIds = new List<int>();
            foreach (int nodeId in allNodesIds)
            {
                //all node in panel bordes, when plate is of of the plate in panel then border is not plate in panel
                if (borders[nodeId] == null)
                    continue;
                // Nodes with no border entries cannot start a dummy stiffener.
                if (!borders[nodeId].Any()) continue;
                for (int i = 0; i < borders[nodeId].Count; i++)
                {
                    var borderNode = borders[nodeId][i];
                    // Only border neighbours that are themselves on panel line elements are kept,
                    // so the chain follows the line elements.
                    if (!allNodesIds.Contains(borderNode))
                        continue;
                    PanelFinderBorderType borderNodeType = borderTypes[nodeId][i];
                    switch (borderNodeType)
                    {
                        // Thickness borders are excluded; every other border type makes its
                        // neighbour node a candidate.
                        case PanelFinderBorderType.ThicknessBorder:
                            break;
                        default:
                            dummyStiffenerEndNodeIds.Add(borderNode);
                            break;
                    }
                }
            }
            // A node can be reached from several neighbours, so duplicates are removed before
            // grouping.
            dummyStiffenerEndNodeIds = dummyStiffenerEndNodeIds.Distinct().ToList();
            HashSet<int> allowedElements = new HashSet<int>(ElementsIds);
            // Candidates are grouped into straight chains along panel line elements; 45 is passed
            // as the angle limit.
            var dummyStiffenerGroups = RecognitionMethods.GetStraightNodesGroupsByLineElements(model, dummyStiffenerEndNodeIds, allowedElements, 45);
            // get jont nodes > 2 // these cab also be 2D joints with parallel elements for example washboard
            HashSet<int> jointNodes = new HashSet<int>();
            foreach (var link in dummyStiffenerEndNodeIds)
            {
                // A node where more than two panel line elements meet is a joint; for example, a
                // straight run has 2 elements at a middle node and is not a joint, while a T
                // crossing has 3.
                var presentElements = model.ElementsInNode[link].Where(panelLineElementIds.Contains);
                if (presentElements.Count() > 2)
                {
                    jointNodes.Add(link);
                }
            }
            // maximum panel length
            float maximumPanelLength = Edges.Any() ? Edges.Max(edge => edge.Length) : 0;
            // Every node lying on any panel edge; chains touching these at an end need no
            // extension on that side.
            HashSet<int> edgeNodes = new HashSet<int>(Edges.SelectMany(edge => edge.NodesIds));
            foreach (var path in dummyStiffenerGroups)
            {
                // Chains lying entirely on panel edges are already bounded and are skipped.
                var nodeGroup = path.Where(id => !edgeNodes.Contains(id)).ToArray();
                if (!nodeGroup.Any()) continue;

                // Orders the chain along the allowed elements so that the first and last entries
                // are its true ends.
                var orderedNodes = model.GetOrderedNodes(path, allowedElements);
                if (orderedNodes.Count == 0)
                    continue;
                var startNode = model.Nodes.GetById(orderedNodes[0]);
                var endNode = model.Nodes.GetById(orderedNodes[orderedNodes.Count - 1]);
                // Chains ending at a joint connect to other members, so they are not treated as
                // free-ending stiffeners.
                if (jointNodes.Contains(startNode.Id) || jointNodes.Contains(endNode.Id))
                    continue;
                bool isStartNodePanelEdge = edgeNodes.Contains(startNode.Id);
                bool isEndNodePanelEdge = edgeNodes.Contains(endNode.Id);
                List<PanelEdge> notCollinearEdgesStart = new List<PanelEdge>();
                List<PanelEdge> notCollinearEdgesEnd = new List<PanelEdge>();
                // Direction from start to end, used to judge edge angles and to pick the border
                // node in line with the chain.
                double[] stiffenerDirection = Vector.GetVectorOfTwoPoints(startNode.Xyz, endNode.Xyz);

                // Candidate edges are those crossed by the chain's line extended far beyond the
                // panel.
                List<PanelEdge> intersectedEdges = GetAllIntersectedEdges(Edges, startNode, endNode, maximumPanelLength);

                foreach (PanelEdge edge in intersectedEdges)
                {
                    double[] edgeDirection = edge.GetDirectionVector(model).Xyz;
                    double angle = Vector.AngleBetweenVectorsInDegrees(edgeDirection, stiffenerDirection);
                    // Edges within 30° of parallel are ignored: for example, an edge at 20° or
                    // 165° to the chain is skipped and one at 90° is kept.
                    if (angle < 30 || angle > 150) continue;
                    // Edges that already contain the opposite end node are not targets for this
                    // end; an end already on an edge gets no target.
                    if (!isStartNodePanelEdge && !edge.ContainsNode(endNode.Id) )
                        notCollinearEdgesStart.Add(edge);
                    if (!isEndNodePanelEdge && !edge.ContainsNode(startNode.Id ))
                        notCollinearEdgesEnd.Add(edge);
                }

                // The nearest crossed edge is chosen for each free end, then the node on it most
                // nearly in line with the chain; an end with no edge keeps itself as its border
                // node.
                var closestEdge = GetClosestEdge(notCollinearEdgesStart, startNode);
                var closestNodeStart = GetClosestBorderNode(model, closestEdge, startNode, stiffenerDirection);

                var closestEdge1 = GetClosestEdge(notCollinearEdgesEnd, endNode);
                var closestNodeEnd = GetClosestBorderNode(model, closestEdge1, endNode, stiffenerDirection);

                // No usable border node on either side drops the chain.
                if (closestNodeStart == null || closestNodeEnd == null)
                    continue;
                // if the topj found closest node is equal just ignore one edge and try to find other edge 
                if (closestNodeStart.Id == closestNodeEnd.Id)
                {
                    // When both ends resolve to the same border node, that node stays with the
                    // nearer end and the farther end is searched again among edges that do not
                    // contain it.
                    double startNodeDistance = Vector.Length(startNode.Xyz, closestNodeStart.Xyz);
                    double endNodeDistance = Vector.Length(endNode.Xyz, closestNodeStart.Xyz);
                    var notCollinearEdges =
                        intersectedEdges.Where(edge => !edge.ContainsNode(closestNodeEnd.Id)).ToList();
                    if (startNodeDistance < endNodeDistance)
                    {
                        var closestEdgeNew = GetClosestEdge(notCollinearEdges, endNode);
                        closestNodeEnd = GetClosestBorderNode(model, closestEdgeNew, endNode, stiffenerDirection);
                        if (closestNodeEnd == null)
                            continue;
                    }
                    else
                    {
                        var closestEdgeNew = GetClosestEdge(notCollinearEdges, startNode);
                        closestNodeStart = GetClosestBorderNode(model, closestEdgeNew, startNode, stiffenerDirection);
                        if (closestNodeStart == null)
                            continue;
                    }
                }
                // Ratio of chain length to the span between its border nodes; for example, a chain
                // of 3 between border nodes 4 apart gives 75%, which is dropped when
                // lengthPercentage is 80.
                double panelDistance = Vector.Length(closestNodeStart.Xyz, closestNodeEnd.Xyz);
                double dummyStiffenerDistance = Vector.Length(startNode.Xyz, endNode.Xyz);
                var dummyLengthPercnetage = dummyStiffenerDistance / panelDistance * 100;
                if (dummyLengthPercnetage < lengthPercentage) continue;
                // For a free start, the path from the start node to its border node within the
                // panel elements becomes a group; a path shorter than two nodes drops the whole
                // chain, including its end side.
                if (!isStartNodePanelEdge)
                {
                    var groupStart = RecognitionMethods.GetClosestBorderPath(model, startNode.Id, closestNodeStart.Id, ElementsIds.ToArray());
                    if (groupStart.Length < 2) continue;
                    DummyStiffenerGroups.Add(groupStart);
                }
                // The end side is handled the same way; a path shorter than two nodes here drops
                // only this group.
                if (!isEndNodePanelEdge)
                {
                    var groupEnd = RecognitionMethods.GetClosestBorderPath(model, endNode.Id, closestNodeEnd.Id, ElementsIds.ToArray());
                    if (groupEnd.Length < 2) continue;
                    DummyStiffenerGroups.Add(groupEnd);
                }
            }
        }

        /// <summary>
        /// Chooses the node of the given edge whose direction to the stiffener end is most nearly
        /// parallel to the stiffener. A null edge returns the input node itself, and an edge with
        /// no nodes returns null.
        /// </summary>
        private INode GetClosestBorderNode(IModel model, PanelEdge closestEdge, INode node, double[] stiffenerDirection)
        {
            if (closestEdge == null)
                return node;
            double minAngle = 360;
            INode closestNode = null;
            foreach (int nodeId in closestEdge.NodesIds)
            {
                var foundNode = model.Nodes.GetById(nodeId);
                var borderNodeDirection = Vector.GetVectorOfTwoPoints(foundNode.Xyz, node.Xyz);
                var angle = Vector.AngleBetweenVectorsInDegrees(stiffenerDirection, borderNodeDirection);
                // Folds angles above 90° so that both directions along the line count alike, e.g.
                // 170° becomes 10°.
                if (angle > 90)
                    angle = 180 - angle;
                if (angle < minAngle)
                {
                    minAngle = angle;
                    closestNode = foundNode;
                }
            }
            return closestNode;
        }

        /// <summary>
        /// Returns the edge nearest to the node by PointToLineDistance measured against each edge's
        /// start and end locations; null for an empty list or on an exception, which is logged.
        /// </summary>
        private PanelEdge GetClosestEdge(List<PanelEdge> notCollinearEdges, INode node)
        {
            try
            {
                if (notCollinearEdges.Count == 0) return null;
                PanelEdge closestEdge = notCollinearEdges[0];
                var pointToLineDistance = RecognitionMethods.PointToLineDistance(closestEdge.StartLocation,
                    closestEdge.EndLocation, node.Location);
                double minDistance = pointToLineDistance;
                for (int i = 1; i < notCollinearEdges.Count; i++)
                {
                    var panelEdge = notCollinearEdges[i];
                    pointToLineDistance = RecognitionMethods.PointToLineDistance(panelEdge.StartLocation,
                        panelEdge.EndLocation, node.Location);
                    // The >= comparison means a later edge at an equal distance replaces the
                    // earlier one.
                    if (minDistance >= pointToLineDistance)
                    {
                        minDistance = pointToLineDistance;
                        closestEdge = panelEdge;
                    }
                }

                return closestEdge;
            }
            catch (Exception exception)
            {
                Logger.Log(exception);
                return null;
            }
        }

        /// <summary>
        /// Returns the edges that intersect a long segment centred on the start node along the
        /// chain direction. With a longest edge of 5, the segment runs from 15 behind to 15 ahead
        /// of the start node, so edges on both sides of the chain are found.
        /// </summary>
        private List<PanelEdge> GetAllIntersectedEdges(List<PanelEdge> notCollinearEdges, INode startNode, INode endNode, float longestEdgeDistance)
        {
            if (notCollinearEdges.Count == 0) return new List<PanelEdge>();
            double[] direction = (startNode.Location - endNode.Location).Xyz;
            // The direction is normalised so the scaling by the longest edge length gives a
            // distance in model units.
            Vector.NormalizeVector(ref direction);
            Location directionLocation = new Location(direction);
            Location longerSegmentEnd = startNode.Location + directionLocation * longestEdgeDistance * 3;
            Location longerSegmentEnd1 = startNode.Location - directionLocation * longestEdgeDistance * 3;
            List<PanelEdge> intersectedEdges = new List<PanelEdge>();
            foreach (var edge in notCollinearEdges)
            {
                var s = (Location)edge.StartLocation;
                var e = (Location)edge.EndLocation;
                var intersection =
                    RecognitionMethods.GetLineSegementsIntersection(longerSegmentEnd, longerSegmentEnd1, s, e);

                // An edge counts as crossed whenever GetLineSegementsIntersection returns an
                // intersection point.
                if (intersection != null)
                {
                    intersectedEdges.Add(edge);
                }
            }

            return intersectedEdges;
        }

        #endregion

        #region Panel

        /// <summary>
        /// Builds the plates, stiffeners and their relations of one panel from precomputed border
        /// data. Returns without changes when the panel has no elements, when every plane element
        /// is already in a plate, or when borders is null. Any exception is logged and reported to
        /// the user, leaving whatever was added before it.
        /// </summary>
        public void AnalyzePanel(IModel model, IPanelFinderSettings panelFinderSettings, List<int>[] borders, List<PanelFinderBorderType>[] borderTypes, int[] predefinedGirders, int[] predefinedStiffeners)
        {

            var elementsGroups = new List<List<int>>();
            if (ElementsIds.Count == 0)
                return;

            // Only plane elements not yet assigned to a plate are split into new plates.
            var platesElementsSet = new HashSet<int>(Plates.SelectMany(plate => plate.ElementsIds));
            var notAddedPlateElements = ElementsIds
                .Where(t => !platesElementsSet.Contains(t) && model.Elements.GetById(t)?.DaltedorTopology == DaltedorElementTopology.Plane)
                .ToList();
            if (notAddedPlateElements.Count == 0)
            {
                return;
            }

            if (borders == null)
            {
                return;
            }
            // Set of the candidate plate elements; FindPlates uses it to limit spreading to these
            // elements.
            var panelElementsSet = new HashSet<int>(notAddedPlateElements);

            try
            {
                // Edges come first because FindDummyStiffeners reads them for edge nodes, lengths
                // and intersections.
                FindPanelEdges(model, panelFinderSettings.MaximumPlateEdgeCurvationAngle);

                // Dummy stiffeners must be found before FindPlates, which adds their node pairs to
                // the borders so plates split along them.
                FindDummyStiffeners(model, borders, borderTypes, panelFinderSettings.MaximumPanelLengthPercentageForDummyStiffener);


                FindPlates(model, elementsGroups, notAddedPlateElements, borders, borderTypes, panelElementsSet);
                // The next id is taken once, and plateIndex advances only for kept plates, so kept
                // plates get consecutive ids: with FollowingId 5 and groups A, B, C where B is
                // skipped, A gets 5 and C gets 6.
                int followingId = Plates.FollowingId;
                var platesToAdd = new List<IPanelFinderPlate>();
                int plateIndex = 0;
                foreach (List<int> elementGroup in elementsGroups)
                {
                    if (!elementGroup.Any())
                        continue;
                    var plate = new PanelFinderPlate(followingId + plateIndex)
                    {
                        OwnerPanel = this,
                        ElementsIds = elementGroup,
                        Title = $"{Resources.PF_Plate} {OwnerSection.Id}.{Id}.{followingId + plateIndex}"

                    };
                    // Corner counts are read after this analysis, so it has to run before the skip
                    // checks.
                    plate.AnalyzeParameters(model, panelFinderSettings.MaximumPlateEdgeCurvationAngle, panelFinderSettings.IsCrshMethod);

                    // SkipNotFourCornered takes precedence; SkipTriangles is checked only when it
                    // is off.
                    if (panelFinderSettings.SkipNotFourCornered)
                    {
                        if (plate.CornerNodes.Count != 4)
                        {
                            continue;
                        }
                    }
                    else if (panelFinderSettings.SkipTriangles)
                    {
                        if (plate.CornerNodes.Count == 3)
                        {
                            continue;
                        }
                    }
                    plateIndex++;
                    platesToAdd.Add(plate);
                }
                Plates.AddRange(platesToAdd);

                // Creates stiffeners and girders from the panel's line elements not already in a
                // stiffener.
                AnalyzeGirdersStiffener(model, predefinedGirders, predefinedStiffeners, panelFinderSettings.SkipCurvedStiffeners, panelFinderSettings.MaximumStiffenerStraightnessAngle);
                // Relations are built after all items exist: girder–plate links, stiffener–plate
                // links with recalculated parameters, stiffener–girder links, then Lg values.
                GetRelatedGirdersPlates(model);
                FindRelatedStiffenersPlates(model, panelFinderSettings.MaximumStiffenerStraightnessAngle);
                FindRelatedGirdersToStiffeners(model);

                CalculateLgForStiffenres(model);

            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                Msg.Errors(ex.Message);
            }
            // The temporary element groups are cleared once plates are built or the attempt has
            // failed.
            elementsGroups.Clear();
        }

        /// <summary>
        /// Replaces Edges with the edges of the panel elements and computes each edge's parameters.
        /// An exception is logged and swallowed, so callers go on with whatever Edges then holds.
        /// </summary>
        private void FindPanelEdges(IModel model, double angleTolarance)
        {
            try
            {
                List<PanelEdge> panelEdges =
                    PanelFinderRecognitionMethods.GetAllEdges(model, new HashSet<int>(ElementsIds), angleTolarance);
                Edges.Clear();
                Edges.AddRange(panelEdges);
                foreach (PanelEdge edge in Edges)
                {
                    edge.CalculateParameters(model);
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }
        }


        /// <summary>
        /// One step of a flood fill over plane elements that ignores borders. Each side of the
        /// element is formed by consecutive corner nodes, the last wrapping to the first; unchecked
        /// plane elements in panelElementsExist sharing both side nodes are added to group. The
        /// element is marked checked, so repeated calls never revisit it.
        /// </summary>
        public void FindAttachedElementsNoBorders(ref HashSet<int> elemsChecked, HashSet<int> group, IElement element, IModel model, int[] panelElements,
            int[] panelPlatesElementsOnly, HashSet<int> panelElementsExist)
        {
            if (element == null)
                return;
            if (elemsChecked.Contains(element.Id))
            {
                return;
            }
            //plates topolgy can not be edge attached, only surface, so line elements are omitted
            if (element.DaltedorTopology == DaltedorElementTopology.Line)
            {
                return;
            }
            var foundElements = new List<int>();
            bool beam = false;
            for (var i = 0; i < element.CornerNodesCount; i++)
            {
                // The last corner pairs with the first, so a quad yields four sides and a triangle
                // three.
                if (i == element.CornerNodesCount - 1)
                {
                    // Elements attached to both side nodes share that side; line elements are
                    // skipped below because plates join only through surfaces.
                    var ind = model.ElementsInNode[element.Nodes[i].Id].Intersect(model.ElementsInNode[element.Nodes[0].Id]).Where(panelElementsExist.Contains);
                    foreach (var t in ind)
                    {
                        if (elemsChecked.Contains(t))
                            continue;
                        if (model.Elements.GetById(t).DaltedorTopology == DaltedorElementTopology.Line)
                            continue;
                        foundElements.Add(t);
                    }
                }
                else
                {
                    var ind = model.ElementsInNode[element.Nodes[i].Id].Intersect(model.ElementsInNode[element.Nodes[i + 1].Id]).ToArray().Where(panelElementsExist.Contains);
                    foreach (var t in ind)
                    {
                        if (elemsChecked.Contains(t))
                            continue;
                        if (model.Elements.GetById(t).DaltedorTopology == DaltedorElementTopology.Line)
                            continue;
                        foundElements.Add(t);
                    }
                }
            }
            // Marked before neighbours are added so later calls on those neighbours do not find
            // this element again.
            elemsChecked.Add(element.Id);
            for (int i = 0; i <= foundElements.Count - 1; i++)
            {
                if (group.Contains(foundElements[i]))
                    continue;
                group.Add(foundElements[i]);
                // The flag records that this call added at least one new neighbour.
                beam = true;
            }
            foundElements.Clear();
            //line check, unseless for elements
            if (beam) return;
            // The element itself is added only when this call added no new neighbour.
            if (!group.Contains(element.Id))
            {
                group.Add(element.Id);
            }
        }

        #endregion

        #region Girders Stiffeners

        /// <summary>
        /// Turns the panel's unassigned line elements into stiffener and girder members. Straight
        /// runs are split at 1D joints, then each run is classified by comparing its largest
        /// section dimension with that of connected runs, repeating until a pass leaves the
        /// candidate list unchanged. Members get consecutive ids from Stiffeners.FollowingId and
        /// titles with section, panel, id and centre coordinates before being added to Stiffeners.
        /// </summary>
        private void AnalyzeGirdersStiffener(IModel model, int[] predefinedGirders, int[] predefinedStiffeners, bool skipCurved, int maximumStiffenerStraightnessAngle)
        {
            var linesIds = model.Elements.GetEntities(model.GetElementsByTopology(DaltedorElementTopology.Line, ElementsIds));
            var existingElements = new HashSet<int>(Stiffeners.SelectMany(stiffener => stiffener.ElementsIds));
            // Elements already in a stiffener are excluded so re-analysis does not create
            // duplicates.
            linesIds = linesIds.Where(elem => !existingElements.Contains(elem.Id)).ToList();
            if (linesIds.Count == 0)
                return;
            var beamElementsIds = new HashSet<int>(linesIds.Select(elem => elem.Id).ToList());
            var nodesInBeamElements = model.GetCornerNodesByElementsHashSet(beamElementsIds);
            var beamNodesInPanelElements = model.GetCornerNodesByElementsHashSet(beamElementsIds);
            // Joints are corner nodes of the line elements where IsJoint finds a change of
            // direction or section size.
            var jointNodesIds = new HashSet<int>(beamNodesInPanelElements.Where(node => IsJoint(model, node, beamElementsIds)));
       
            // set of path with the same direction of the line
            var stiffenerGroupsToCheck = new List<List<int>>();
            var girdersGroupsToCheck = new List<List<int>>();
            // Line elements are chained into straight paths with 45 as the angle limit, then
            // broken at 1D joints.
            var straightPaths = RecognitionMethods.GetStraightLineElements(model, beamElementsIds, 45);
            straightPaths = RecognitionMethods.BreakLinesOn1DJoint(model, straightPaths);
            foreach (int[] path in straightPaths)
            {
                List<int> girdersList = new List<int>();
                List<int> intersectedStiffeners= new List<int>();
                // splitting on girders and and stiffeners
                SplitOnGirdersAndStiffeners(model, path, beamElementsIds, nodesInBeamElements, ref intersectedStiffeners, ref girdersList,
                    jointNodesIds);
                    if (girdersList.Count > 0)
                        stiffenerGroupsToCheck.Add(girdersList);
                    if (intersectedStiffeners.Count > 0)
                        girdersGroupsToCheck.Add(intersectedStiffeners);
            }


            var intersectedStiffenersBeamMembers =
                new List<List<int>>();
            int count = 0;
            var allGirdersEdgeIds = new HashSet<int>(stiffenerGroupsToCheck.SelectMany(gr => gr));
            // The loop repeats while the previous pass shrank the list: count holds the list size
            // at the start of each pass, so a pass removing nothing ends it.
            while (count < stiffenerGroupsToCheck.Count)
            {
                count = stiffenerGroupsToCheck.Count;
                var toBeDeleted = new List<int>();
                for (var index = 0; index < stiffenerGroupsToCheck.Count; index++)
                {
                    List<int> stiffenerCandidate = stiffenerGroupsToCheck[index];

                    ILineProperty[] propertiesCandidate =
                        model.GetPropertiesByElements(stiffenerCandidate).OfType<ILineProperty>().ToArray();
                    
                    // The candidate's size is the largest of width and height over its line
                    // properties, or 0 without properties.
                    double maximumPropertyParameterCandidate = propertiesCandidate.Any()
                        ? propertiesCandidate.Max(prop => Math.Max(prop.Width, prop.Height))
                        : 0;

                    var candidateEndNodesSet = new HashSet<int>(RecognitionMethods.GetLineElementSetStartEndNode(model, stiffenerCandidate));
                    // Connected elements from other candidates, excluding those touching the
                    // candidate's two end nodes, so only members crossing its interior are
                    // compared.
                    var attachedGroupElements = RecognitionMethods.GetOnlyConnectedEntities(model, stiffenerCandidate, MeshType.Element, allGirdersEdgeIds);
                    var attachedElements = attachedGroupElements.Where(elementId => !model.Elements.GetById(elementId).GetCornerNodesIds()
                        .Intersect(candidateEndNodesSet).Any()).ToArray();

                    
                    ILineProperty[] properties1 = model.GetPropertiesByElements(attachedElements).OfType<ILineProperty>().ToArray();
                    var maximumPropertyParameter1 = properties1.Length != 0
                        ? properties1.Max(prop => Math.Max(prop.Width, prop.Height))
                        : 0;

                    // Equal sizes leave the candidate for the next pass.
                    if (maximumPropertyParameterCandidate.IsEqual(maximumPropertyParameter1))
                        continue;
                    // A larger candidate with an interior joint is taken out as a through member
                    // placed in intersectedStiffenersBeamMembers.
                    if (maximumPropertyParameterCandidate > maximumPropertyParameter1)
                    {
                        var girderCandidatNodes = model.GetCornerNodesByElementsHashSet(stiffenerCandidate);
                        var intersectedNodes = girderCandidatNodes.Except(candidateEndNodesSet).Where(jointNodesIds.Contains);
                        if (intersectedNodes.Any())
                        {
                            intersectedStiffenersBeamMembers.Add(stiffenerCandidate);
                            toBeDeleted.Add(index);
                        }
                    }
                    else if (maximumPropertyParameterCandidate < maximumPropertyParameter1)
                    {
                        
                        var stiffenerElementsCandidate = new HashSet<int>(stiffenerCandidate);

                        //splitting into stiffeners
                        HashSet<int> stiff2 = new HashSet<int>();

                        //order the path from the start to the end to match the element order
                        List<int> orderedNodesCandidate = model.GetOrderedNodes(model.GetNodesByElements(stiffenerCandidate), stiffenerElementsCandidate);
                        foreach (int nodeId in orderedNodesCandidate)
                        {
                            // The first and last nodes are excluded, so cutting happens only at
                            // interior joints; for nodes 1–2–3–4–5 with a joint at 3, the pieces
                            // cover 1–3 and 3–5.
                            if (jointNodesIds.Contains(nodeId) && nodeId != orderedNodesCandidate[0] && nodeId != orderedNodesCandidate.Last())
                            {
                                stiff2.Add(nodeId);
                                // A piece keeps only candidate elements with exactly two corner
                                // nodes in the collected node set.
                                girdersGroupsToCheck.Add(model.GetElementsByNodes(stiff2)
                                    .Where(el => model.Elements.GetById(el).GetCornerNodesIds().Intersect(stiff2).Count() == 2).Where(stiffenerElementsCandidate.Contains).ToList());
                                stiff2.Clear();
                                stiff2.Add(nodeId);

                            }
                            else
                            {
                                stiff2.Add(nodeId);
                            }
                        }
                        girdersGroupsToCheck.Add(model.GetElementsByNodes(stiff2)
                            .Where(el => model.Elements.GetById(el).GetCornerNodesIds().Intersect(stiff2).Count() == 2).Where(stiffenerElementsCandidate.Contains).ToList());
                        toBeDeleted.Add(index);
                    }
                }
                // Indices are removed from highest to lowest so earlier removals do not shift
                // later ones.
                toBeDeleted.Sort();
                for (int i = toBeDeleted.Count - 1; i >= 0; i--)
                {
                    stiffenerGroupsToCheck.RemoveAt(toBeDeleted[i]);
                }
            }
            // Candidates left undecided are added whole, keeping elements with exactly two corner
            // nodes in the group's node set.
            foreach (List<int> gr in stiffenerGroupsToCheck)
            {
                var modelElements = new HashSet<int>(gr);
                var nodesOrdered = new HashSet<int>(model.GetOrderedNodes(model.GetNodesByElements(gr), modelElements));
                girdersGroupsToCheck.Add(model.GetElementsByNodes(nodesOrdered).Where(el => model.Elements.GetById(el).GetCornerNodesIds().Intersect(nodesOrdered).Count() == 2).Where(modelElements.Contains).ToList());
            }
            List<IPanelFinderStiffener> girdersToAdd = new List<IPanelFinderStiffener>();
            List<IPanelFinderStiffener> stiffenersToAdd = new List<IPanelFinderStiffener>();
            var predefinedStiffenersSet = new HashSet<int>(predefinedStiffeners);
            var predefinedGirdersSet = new HashSet<int>(predefinedGirders);
            //adding girderGroups ( beam continuodus in the stiffeners were not added since they are not stiffeners, but it is necessary to add them if we have an "inner" girder)
            foreach (var intersectedStiffener in intersectedStiffenersBeamMembers)
            {
                //stiffeners actually
                if (intersectedStiffener.Any(predefinedStiffenersSet.Contains))
                {
                    var interStiffiner = new PanelFinderBeamStiffener(Stiffeners.FollowingId, $"Predefined Stiffener {Stiffeners.FollowingId}",
                        intersectedStiffener, (float)RecognitionMethods.CalculateLineElementsLength(model, intersectedStiffener),
                        model.GetPropertiesByElements(intersectedStiffener), PanelFinderStiffenerOrGirder.Stiffener, this);
                    interStiffiner.CalculateStiffenerParameters(model, false, maximumStiffenerStraightnessAngle);
                    if (skipCurved && interStiffiner.IsCurved)
                    {
                        continue;
                    }
                    girdersToAdd.Add(interStiffiner);
                }
                else
                {
                    var interGirder = new PanelFinderBeamStiffener(Stiffeners.FollowingId, $"Girder {Stiffeners.FollowingId}",
                        intersectedStiffener, (float)RecognitionMethods.CalculateLineElementsLength(model, intersectedStiffener),
                        model.GetPropertiesByElements(intersectedStiffener), PanelFinderStiffenerOrGirder.Girder, this);
                    interGirder.CalculateStiffenerParameters(model, false, maximumStiffenerStraightnessAngle);
                    if (skipCurved && interGirder.IsCurved)
                    {
                        continue;
                    }
                    stiffenersToAdd.Add(interGirder);
                }
            }
            // Split pieces containing a predefined girder element become Girder type in
            // stiffenersToAdd; the rest become Stiffener type in girdersToAdd.
            foreach (var gir in girdersGroupsToCheck)
            {
                if (gir.Any(predefinedGirdersSet.Contains))
                {
                    var girder = new PanelFinderBeamStiffener(Stiffeners.FollowingId, $"Predefined Stiffener {Stiffeners.FollowingId}", gir,
                        (float) RecognitionMethods.CalculateLineElementsLength(model, gir), model.GetPropertiesByElements(gir),
                        PanelFinderStiffenerOrGirder.Girder, this);
                    girder.CalculateStiffenerParameters(model, false, maximumStiffenerStraightnessAngle);
                    if (skipCurved && girder.IsCurved)
                    {
                        continue;
                    }
                    stiffenersToAdd.Add(girder);
                }
                else
                {
                    var stiffener = new PanelFinderBeamStiffener(Stiffeners.FollowingId, $"Stiffener {Stiffeners.FollowingId}", gir,
                        (float) RecognitionMethods.CalculateLineElementsLength(model, gir), model.GetPropertiesByElements(gir),
                        PanelFinderStiffenerOrGirder.Stiffener, this);
                    stiffener.CalculateStiffenerParameters(model, false, maximumStiffenerStraightnessAngle);
                    if (skipCurved && stiffener.IsCurved)
                    {
                        continue;
                    }
                    girdersToAdd.Add(stiffener);
                }
            }
            //id and titles init
            var predefinedGirdersSet1 = new HashSet<int>(predefinedGirders);
            var predefinedStiffenersSet1 = new HashSet<int>(predefinedStiffeners);
            // Ids given at construction are replaced here with consecutive ids, stiffenersToAdd
            // first and then girdersToAdd; for example, with FollowingId 10, two items in the
            // first list and one in the second get 10, 11 and 12.
            var followingId = Stiffeners.FollowingId;
            foreach (var stiffener in stiffenersToAdd)
            {
                
                stiffener.Id = followingId;
                // The "Predefined" prefix needs every element of the member to be in the
                // predefined set, not just one.
                var stifferOrGirder = stiffener.ElementsIds.All(predefinedGirdersSet1.Contains) ? "Predefined Stiffener" : "Stiffener";
                var newTitle = $"{stifferOrGirder} {OwnerSection.Id}.{Id}.{followingId} {stiffener.GetCenterCoordindateDescription(model)}";
                stiffener.Title = newTitle;
                followingId++;
            }
            foreach (var girder in girdersToAdd)
            {
                girder.Id = followingId;
                var stifferOrGirder = girder.ElementsIds.All(predefinedStiffenersSet1.Contains) ? "Predefined Stiffener" : "Stiffener";
                var newTitle =
                    $"{stifferOrGirder} {OwnerSection.Id}.{Id}.{followingId} {girder.GetCenterCoordindateDescription(model)}";
                girder.Title = newTitle;
                followingId++;
            }
            Stiffeners.AddRange(stiffenersToAdd);
            Stiffeners.AddRange(girdersToAdd);
        }

        /// <summary>
        /// Puts a straight run either in membersToCheck, when it needs further comparison, or in
        /// stiffenersList. A run with any interior node that is both a beam node and a joint goes
        /// to membersToCheck. Otherwise the run's section size, the larger of its smallest height
        /// and smallest width, is compared with the members attached at its joint nodes.
        /// </summary>
        private void SplitOnGirdersAndStiffeners(IModel model, int[] member, HashSet<int> allBeamElements, HashSet<int> allBeamNodes, ref List<int> stiffenersList,
            ref List<int> membersToCheck, HashSet<int> allIntersectionNodes)
        {
            //number of shared nodes between girders and the member; if the number is > 0 does not need any spliting stiffenerelements are checked, else the line is considered girder
            var intersectedStiffeners = 0;
            int[] endNodesMember = RecognitionMethods.GetLineElementSetStartEndNode(model, member);
            var allCornerNodesMember = model.GetCornerNodesByElements(member).ToArray();
            // Interior corner nodes are those other than the run's two end nodes.
            var sharedNodesWithNodesInOtherLineElements = allCornerNodesMember.Except(endNodesMember);
            intersectedStiffeners = sharedNodesWithNodesInOtherLineElements.Where(allBeamNodes.Contains).Count(allIntersectionNodes.Contains);

            //count the number of nodes where two or more lines of same direction are intersecting

            if (intersectedStiffeners > 0)
            {
                membersToCheck.AddRange(member);
            }
            //if the element is already connected to girders need to split stiffeners
            else
            {
                // With no interior joints, only joint nodes among the run's corner nodes, such as
                // its ends, are compared.
                var sharedNodes = allCornerNodesMember.Where(allIntersectionNodes.Contains)
                    .Where(allBeamNodes.Contains);
                var properties = model.GetPropertiesByElements(member).OfType<IShapedProperty>().ToArray();
                if (properties.Length == 0)
                    Logger.Log("stiffener does not contain properties");
                // Missing properties give a size of 0, which makes any attached member with
                // properties count as not smaller.
                var maximumHeight = properties.Length != 0 ? properties.Min(prop => prop.Height) : 0;
                var maximumWidth = properties.Length != 0 ? properties.Min(prop => prop.Width) : 0;
                var maximumPropertyDimension = Math.Max(maximumHeight, maximumWidth);
                bool isIntersected = false;

                foreach (var sharedNode in sharedNodes)
                {
                    //count the number of lines that are connected to the node
                    //count not the one in the path 
                    var attachedElements = model.ElementsInNode[sharedNode].Where(allBeamElements.Contains).Except(member);

                    IShapedProperty[] attachedProperties =
                        model.GetPropertiesByElements(attachedElements).OfType<IShapedProperty>().ToArray();
                    if (attachedProperties.Length == 0)
                        if (attachedProperties.Length == 0)
                        {
                            Logger.Log("attached stiffener does not contain properties");
                            continue;
                        }
                    double maximumHeight1 = attachedProperties.Min(prop => prop.Height);
                    double maximumWidth1 = attachedProperties.Min(prop => prop.Width);
                    double maximumPropertyDimension1 = Math.Max(maximumHeight1, maximumWidth1);
                    // An attached member no larger than the run marks it as intersected; for
                    // example, a run of size 200 meeting one of size 150 goes to membersToCheck.
                    if (maximumPropertyDimension1 <= maximumPropertyDimension)
                    {
                        isIntersected = true;
                        break;
                    }
                }

                if (isIntersected)
                {
                    //add whole to check list
                    membersToCheck.AddRange(member);
                }
                else
                {
                    //current continous part is a stiffner (remaining stiffener after removing girders in his path) and shd reduced to stiffener
                    stiffenersList.AddRange(member);
                }
            }
        }
        #endregion
        /// <summary>
        /// Decides whether a node is a joint among the given line elements. A node that is not a
        /// corner of its only element is not a joint, and neither is a node of a single line
        /// element. Otherwise the node is a joint when attached elements differ in direction by 3°
        /// to 177° or, with more than one element, differ in their smallest section dimension.
        /// </summary>
        private bool IsJoint(IModel model, int nodeId, HashSet<int> panelLineElementIds)
        {
            var elementsInNode = model.ElementsInNode[nodeId];
            if (elementsInNode.Count==1)
            {
                var elem = model.Elements.GetById(elementsInNode[0]);
                if (elem != null && elem.GetCornerNodesIds().All(nid => nid != nodeId))
                    return false;
            }
            List<ILineElement> elements = new List<ILineElement>();
            List<INode> neighboursNodes = new List<INode>();
            foreach (var elementId in elementsInNode)
            {
                var elem = model.Elements.GetById(elementId);
                if (!(elem is ILineElement lineElement))
                {
                    continue;
                }
                if (!panelLineElementIds.Contains(elem.Id))
                    continue;
                elements.Add(lineElement);
                //finding neghbours ids
                foreach ( var nNode in elem.Nodes.Where(node => !neighboursNodes.Contains(node)))
                {
                    neighboursNodes.Add(nNode);
                }
            }
            if (elementsInNode.Count == 1 & elements.Count == 1)
                return false;
            // With exactly two elements in the node, both line elements, only direction matters:
            // 90° gives a joint, while 179° is treated as a straight continuation.
            if (elements.Count == 2 && elementsInNode.Count==2)
            {
                var angle = Vector.AngleBetweenVectorsInDegrees(CalculateDirection(elements[0]),CalculateDirection(elements[1]));
                
                if (angle>=3 && angle<=177)
                    return true;
                return false;
            }

            if (elements.Count > 1)
            {
                // The smallest section dimension is min(height, width) of each element's ShapeA;
                // differing values, e.g. 100 and 150, make the node a joint.
                var minShape = elements.Select(elem => (elem.Property as IShapedProperty)?.ShapeA)
                    .Min(shape => Math.Min(shape.Height, shape.Width));
                var maxShape = elements.Select(elem=>(elem.Property as IShapedProperty)?.ShapeA).Max(shape=>Math.Min(shape.Height, shape.Width));

                if (minShape.IsNotEqual(maxShape))
                    return true;
            }
            // Each element's direction is compared with the first one.
            for (var i = 1; i < elements.Count; i++)
            {
                var angle = Vector.AngleBetweenVectorsInDegrees(CalculateDirection(elements[0]),
                    CalculateDirection(elements[i]));
                if (angle >= 3 && angle <= 177)
                    return true;
            }
            return false;


        }
        /// <summary>
        /// Returns the unit direction from the second node to the first, with its sign chosen so
        /// the first non-zero component is positive. Both node orders of a line therefore give the
        /// same vector: (0, −2, 0) has norm 2, the X part is zero and Y is negative, so it becomes
        /// (0, 1, 0).
        /// </summary>
        private static double[] CalculateDirection(IElement elem)
        {
            double[] d = { Convert.ToDouble(elem.Nodes[0].X - elem.Nodes[1].X),
                Convert.ToDouble(elem.Nodes[0].Y - elem.Nodes[1].Y),
                Convert.ToDouble(elem.Nodes[0].Z - elem.Nodes[1].Z)};
            double longNorm = Math.Sqrt(d[0] * d[0] + d[1] * d[1] + d[2] * d[2]);
            if (d[0].IsNotZero())
            {
                if (d[0] < 0)
                    longNorm = -longNorm;
            }
            else if (d[1].IsNotZero())
            {
                if (d[1] < 0)
                    longNorm = -longNorm;
            }
            else
            {
                if (d[2] < 0)
                    longNorm = -longNorm;
            }
            d[0] /= longNorm;
            d[1] /= longNorm;
            d[2] /= longNorm;
            return d;
        }
        #region Getters

        /// <summary>
        /// Counts Girder-type members inside Stiffeners by StiffenerOrGirderDummy; the Girders
        /// collection is not counted.
        /// </summary>
        public int GetGirdersCount()
        {
            return Stiffeners.Count(t => t.StiffenerOrGirderDummy == PanelFinderStiffenerOrGirder.Girder);
        }

        public int GetStiffenersCount()
        {
            return Stiffeners.Count(t => t.StiffenerOrGirderDummy == PanelFinderStiffenerOrGirder.Stiffener);
        }

        #endregion

        #region Find Relations

        #region Stiffeners - Plates

        /// <summary>
        /// Links every stiffener to its plates, then recalculates parameters only for stiffeners
        /// not defined by the user so their manual values stay intact.
        /// </summary>
        public void FindRelatedStiffenersPlates(IModel model, double maximumStiffenerStraightnessAngle)
        {
            foreach (
                IPanelFinderStiffener stiffener in
                _stiffeners)
            {
                PanelFinderRecognitionMethods.FindRelatedStiffenersPlates(model, stiffener);

                if (!stiffener.IsUserDefined)
                {
                    stiffener.CalculateStiffenerParameters(model, false, maximumStiffenerStraightnessAngle);
                }
            }
        }

        /// <summary>
        /// Rebuilds each girder's related plates from scratch, relating a plate when it shares more
        /// than one corner node with the girder, so touching at a single corner is not enough.
        /// </summary>
        private void GetRelatedGirdersPlates(IModel model)
        {
            foreach (IPanelFinderGirder panelFinderPlate in _girders)
            {
                panelFinderPlate.RelatedPlates.Clear();
                //check if there are element ids to be added 
                var plateListToAdd = new List<IPanelFinderPlate>();
                for (int i = 0; i <= _plates.Count - 1; i++)
                {
                    // Node sets are rebuilt per plate; IntersectWith below changes plateNodes in
                    // place.
                    var plateNodes = model.GetCornerNodesByElementsHashSet(_plates[i].ElementsIds);
                    var girderNodes = model.GetCornerNodesByElementsHashSet(panelFinderPlate.Elements);
                    //getting intersected nodes
                    plateNodes.IntersectWith(girderNodes);
                    //if all the nodes are intersected add element ids to element
                    if (plateNodes.Count > 1)
                    {
                        plateListToAdd.Add(_plates[i]);
                    }
                }
                panelFinderPlate.RelatedPlates.AddRange(plateListToAdd);
            }
        }
        #endregion

        #region Stiffeners - Girders
        /// <summary>
        /// Pairs a stiffener with its corner nodes and a size equal to the larger of its smallest
        /// height and smallest width; heights 200 and 300 with widths 10 and 12 give max(200, 10) =
        /// 200. Without shaped properties the size is 0.
        /// </summary>
        private Tuple<IPanelFinderStiffener, HashSet<int>, double> GetTupleFromStiffener(IModel model, IPanelFinderStiffener stiffener)
        {
            var nodes = model.GetCornerNodesByElementsHashSet(stiffener.ElementsIds);
            IShapedProperty[] properties = stiffener.Properties.OfType<IShapedProperty>().ToArray();
            double maximumPropertyParameter = 0;
            if (properties.Length != 0)
            {
                double maximumHeight = properties.Min(prop => prop.Height);
                double maximumWidth = properties.Min(prop => prop.Width);
                maximumPropertyParameter = Math.Max(maximumHeight, maximumWidth);
            }

            var tuple = new Tuple<IPanelFinderStiffener, HashSet<int>, double>
                (stiffener, nodes, maximumPropertyParameter);
            return tuple;
        }

        public void FindRelatedGirdersToStiffeners(IModel model)
        {
            // All tuples are built before the loop so that each stiffener is matched against the
            // full set.
            var stiffenersNodes = Stiffeners.Select(stiffener => GetTupleFromStiffener(model, stiffener)).ToArray();
          
            foreach (var stiffenerNode in stiffenersNodes)
            {
                PanelFinderRecognitionMethods.FindRelatedGirders(model, stiffenerNode, stiffenersNodes);
            }
        }


        /// <summary>
        /// Computes Lg only for members not recognized as girders and not defined by the user.
        /// </summary>
        public void CalculateLgForStiffenres(IModel model)
        {
            foreach (var panel in Stiffeners)
            {
                if (panel.StiffenerOrGirderRecognized == PanelFinderStiffenerOrGirder.Girder || panel.IsUserDefined) continue;

                PanelFinderRecognitionMethods.CalculateLgForStiffeners(model, panel);
            }
        }
        #endregion

        #endregion

        #region Find Plates

        /// <summary>
        /// SPLITTING TO PLATES
        /// </summary>
        /// <param name="model"></param>
        /// <param name="elementsGroups"></param>
        /// <param name="panelElements"></param>
        /// <param name="borders"></param>
        /// <param name="borderTypes"></param>
        /// <param name="panelElementsExist"></param>
        public void FindPlates(IModel model, List<List<int>> elementsGroups, List<int> panelElements,
            List<int>[] borders, List<PanelFinderBorderType>[] borderTypes, HashSet<int> panelElementsExist)
        {
           // Groups are built by flood fill, so each plate is a set of plane elements reachable
           // from each other without crossing a border.
           var alreadyVisitedElementIds = new HashSet<int>();
            var subGroup = new HashSet<int>(); 
            
            //dummy stiffeners are connected to panel border to avoid of this one will need to update borders list
            foreach (var dummyStiffenerGroup in DummyStiffenerGroups)
            {
                // Each consecutive node pair of a dummy stiffener becomes a border in both
                // directions, typed BeamBorder unless it is already PredefinedGirderBorder or
                // BeamBorder; the caller's border arrays are changed in place.
                for (int i = 0; i < dummyStiffenerGroup.Length-1; i++)
                {
                    var nodeA = dummyStiffenerGroup[i];
                    var nodeB = dummyStiffenerGroup[i + 1];
                    var indexA = borders[nodeA].IndexOf(nodeB);
                    if (indexA == -1)
                    {
                        borders[nodeA].Add(nodeB);
                        borderTypes[nodeA].Add(PanelFinderBorderType.BeamBorder);
                    }
                    else
                    {
                        if (borderTypes[nodeA][indexA] != PanelFinderBorderType.PredefinedGirderBorder &&
                            borderTypes[nodeA][indexA] != PanelFinderBorderType.BeamBorder)
                            borderTypes[nodeA][indexA] = PanelFinderBorderType.BeamBorder;
                    }

                    var indexB = borders[nodeB].IndexOf(nodeA);
                    if (indexB == -1)
                    {
                        borders[nodeB].Add(nodeA);
                        borderTypes[nodeB].Add(PanelFinderBorderType.BeamBorder);
                    }
                    else
                    {
                        if (borderTypes[nodeB][indexB] != PanelFinderBorderType.PredefinedGirderBorder &&
                            borderTypes[nodeB][indexB] != PanelFinderBorderType.BeamBorder)
                            borderTypes[nodeB][indexB] = PanelFinderBorderType.BeamBorder;
                    }
                }           
            }
            try
            {
                // Each element not yet visited seeds a new group.
                foreach (int panelElementId in panelElements)
                {
                    //elements can already be varified if attached to previous element
                    if (alreadyVisitedElementIds.Contains(panelElementId))
                        continue;
                    IElement foundElement = model.Elements.GetById(panelElementId);
                    FindAttachedElementsNew(ref alreadyVisitedElementIds, subGroup, borders, foundElement, model, panelElementsExist);
                    // Passes over a snapshot of the group repeat until a pass adds nothing; the
                    // snapshot keeps the set being iterated separate from the set being grown.
                    while (true)
                    {
                        //setting found group to the 
                        var subGroupToAnalyse = new HashSet<int>(subGroup);
                        foreach (var subElement in subGroupToAnalyse)
                        {
                            FindAttachedElementsNew(ref alreadyVisitedElementIds, subGroup, borders,
                                model.Elements.GetById(subElement), model, panelElementsExist);
                        }

                        if (subGroupToAnalyse.Count >= subGroup.Count)
                        {
                            break;
                        }
                    }
                    // A non-empty group is stored as a plate candidate, and subGroup is cleared
                    // for the next seed.
                    if (subGroup.Count > 0)
                    {
                        elementsGroups.Add(new List<int>());
                        elementsGroups[elementsGroups.Count - 1].AddRange(subGroup);
                        subGroup.Clear();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                Msg.Errors(ex.Message);
            }
            
        }

        /// <summary>
        /// Same flood-fill step as FindAttachedElementsNoBorders, except a side is crossed only
        /// when borders of its first node do not list its second node. Since FindPlates records
        /// dummy stiffener pairs in both directions, a one-way check is enough for them.
        /// </summary>
        private void FindAttachedElementsNew(ref HashSet<int> elemsChecked, HashSet<int> group, List<int>[] borders, IElement element, IModel model, HashSet<int> panelElementsExist)
        {
            if (element == null)
                return;
            if (elemsChecked.Contains(element.Id))
            {
                return;
            }

            if (element.DaltedorTopology == DaltedorElementTopology.Line)
            {
                return;
            }

            var foundElements = new List<int>();
            bool beam = false;
            for (var i = 0; i < element.CornerNodesCount; i++)
            {
                if (i == element.CornerNodesCount - 1)
                {
                    // Borders are looked up by node id, so every corner node of a visited element
                    // needs a non-null entry in borders.
                    if (borders[element.Nodes[i].Id].IndexOf(element.Nodes[0].Id) == -1)
                    {
                        var ind = model.ElementsInNode[((INode)element.Nodes[i]).Id].Intersect(model.ElementsInNode[((INode)element.Nodes[0]).Id]).Where(panelElementsExist.Contains);
                        foreach (var t in ind)
                        {
                            if (elemsChecked.Contains(t))
                                continue;
                            if (model.Elements.GetById(t)?.DaltedorTopology == DaltedorElementTopology.Line)
                                continue;
                            foundElements.Add(t);
                        }
                    }
                }
                else
                {
                    if (borders[element.Nodes[i].Id].IndexOf(element.Nodes[i + 1].Id) == -1)
                    {
                        var ind = model.ElementsInNode[((INode)element.Nodes[i]).Id].Intersect(model.ElementsInNode[((INode)element.Nodes[i + 1]).Id]).Where(panelElementsExist.Contains);
                        foreach (var t in ind)
                        {
                            if (elemsChecked.Contains(t))
                                continue;
                            if (model.Elements.GetById(t).DaltedorTopology == DaltedorElementTopology.Line)
                                continue;
                            foundElements.Add(t);
                        }
                    }
                }
            }
            elemsChecked.Add(element.Id);
            for (int i = 0; i <= foundElements.Count - 1; i++)
            {
                if (group.Contains(foundElements[i]))
                    continue;
                group.Add(foundElements[i]);
                beam = true;
            }
            foundElements.Clear();
            //linecheck
            if (beam) return;
            if (!group.Contains(element.Id))
            {
                group.Add(element.Id);
            }
        }

        #endregion


        #region Add/Remove

        /// <summary>
        /// Builds and analyses a plate from the given elements with the next free plate id, but
        /// does not add it to Plates; returns null after logging if anything throws.
        /// </summary>
        public IPanelFinderPlate GetPlateFromElements(IModel model, IPanelFinderSettings panelFinderSettings, List<int> plateElements)
        {
            try
            {
                var panelFinderPlate = new PanelFinderPlate(Plates.FollowingId)
                {
                    OwnerPanel = this,
                    ElementsIds = plateElements,
                    Title = $"{Resources.PF_Plate} {OwnerSection.Id}.{Id}.{Plates.FollowingId}"
                };
                panelFinderPlate.AnalyzeParameters(model, panelFinderSettings.MaximumPlateEdgeCurvationAngle, panelFinderSettings.IsCrshMethod);
                return panelFinderPlate;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return null;
            }
        }

        /// <summary>
        /// Builds a Stiffener-type member with the next free id, links its plates and calculates
        /// its parameters, but does not add it to Stiffeners; returns null after logging if
        /// anything throws.
        /// </summary>
        public IPanelFinderStiffener GetStiffenerFromElements(IModel model, List<int> elementIds, double maximumStiffenerStraightnessAngle)
        {
            try
            {
                var newTitle = $"{Resources.PF_Stiffener} {OwnerSection.Id}.{Id}.{Stiffeners.FollowingId}";
                var stiffener = new PanelFinderBeamStiffener(Stiffeners.FollowingId, newTitle, elementIds,
                    (float) RecognitionMethods.CalculateLineElementsLength(model, elementIds),
                    model.GetPropertiesByElements(elementIds), PanelFinderStiffenerOrGirder.Stiffener, this);
                PanelFinderRecognitionMethods.FindRelatedStiffenersPlates(model, stiffener);
                stiffener.CalculateStiffenerParameters(model, false, maximumStiffenerStraightnessAngle);

                return stiffener;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return null;
            }
        }

        #endregion
        #endregion

        #region Cleaning

        /// <summary>
        /// Drops element ids no longer in the model and passes the update to edges and all child
        /// items. isChanged is only ever set to true here: it becomes true when the element count
        /// shrank, unless a child already set it.
        /// </summary>
        public void UpdateElements(IModel model, ref bool isChanged, IPanelFinderSettings settings)
        {
            var existingEntitiesIds = ElementsIds
                .Where(t => model.Elements.GetById(t) != null).ToList();

            // Edges are updated with the nodes of the remaining elements only.
            int[] nodesToAdd = model.GetNodesByElements(existingEntitiesIds);
            foreach (var edge in Edges)
            {
                edge.UpdateNodes(model, nodesToAdd);
            }
            foreach (var panel in Plates)
            {
                panel.UpdateElements(model, ref isChanged, settings);
            }

            foreach (var stiffener in Stiffeners)
            {
                stiffener.UpdateElements(model, ref isChanged, settings);
            }

            foreach (var girder in Girders)
            {
                girder.UpdateElements(model, ref isChanged, settings);
            }
            if (!isChanged)
            {
                isChanged = ElementsIds.Count != existingEntitiesIds.Count;
            }
            // The filtered list replaces ElementsIds only after it has been compared with the old
            // count.
            ElementsIds = existingEntitiesIds;
        }

        /// <summary>
        /// Points every plate, girder and stiffener back at this panel; stiffeners also refresh
        /// their own references.
        /// </summary>
        public void UpdateReferences()
        {
            foreach (var panel in Plates)
            {
                panel.OwnerPanel = this;
            }
            foreach (var panel in Girders)
            {
                panel.OwnerPanel = this;
            }
            foreach (var panel in Stiffeners)
            {
                panel.OwnerPanel = this;
                panel.UpdateReferences();
            }
            
        }

        /// <summary>
        /// Changing the section goes with a refresh of child owner links.
        /// </summary>
        public void SetOwnerSection(IPanelFinderSection ownerSection)
        {
            OwnerSection = ownerSection;
            UpdateReferences();
        }

        /// <summary>
        /// Empties every item collection and its removed list; ElementsIds, Edges and
        /// DummyStiffenerGroups are kept.
        /// </summary>
        public void ClearAllItems()
        {
            _plates.Clear();
            PlatesRemoved.Clear();
            _stiffeners.Clear();
            StiffenersRemoved.Clear();
            _girders.Clear();
            GirdersRemoved.Clear();
            _welds.Clear();
            WeldsRemoved.Clear();
        }

        /// <summary>
        /// Renumbers each collection and then regenerates titles so they carry the new ids; weld
        /// titles use the Weld resource text.
        /// </summary>
        public void RenumberAll(IModel model)
        {
            Plates.RenumberIds();
            foreach (var plate in Plates)
            {
                plate.CorrectTitle(model);
            }
            Stiffeners.RenumberIds();
            foreach (var item in Stiffeners)
            {
                item.CorrectTitle(model, true);
            }
            Girders.RenumberIds();
            foreach (var item in Stiffeners)
            {
                item.CorrectTitle(model, true);
            }
            Welds.RenumberIds();
            foreach (var item in Welds)
            {
                item.UpdateTitle(model, Resources.Weld);
            }
        }

        /// <summary>
        /// A user title blocks renaming; otherwise the title becomes "Panel section.panel", e.g.
        /// "Panel 2.5", or "Panel .5" when there is no owner section.
        /// </summary>
        public void CorrectTitle(IModel model)
        {
            if (!string.IsNullOrEmpty(_userTitle)) return;
            Title = $@"Panel {OwnerSection?.Id}.{Id}";

        }

        #endregion

        #region Edit

        /// <summary>
        /// Makes this panel match sourceEntity, which must be a PanelFinderPanel since the direct
        /// cast throws otherwise. Plates, girders and stiffeners are synced by id: shared ids are
        /// edited in place, ids only here are removed and ids only in the source are added as
        /// clones. Welds, edges and the removed lists are replaced with clones.
        /// </summary>
        public override void Edit(IEntityId sourceEntity)
        {
            base.Edit(sourceEntity);
            var panel = (PanelFinderPanel)sourceEntity;
            ElementsIds.Clear();
            ElementsIds.AddRange(panel.ElementsIds);

            DummyStiffenerGroups.Clear();
            // The dummy group arrays are added by reference, so both panels share the same int
            // arrays.
            foreach (var dummyStiffenerGroup in panel.DummyStiffenerGroups)
            {
                DummyStiffenerGroups.Add(dummyStiffenerGroup);
            }
            IsUserDefined = panel.IsUserDefined;
            OwnerSection = panel.OwnerSection;
            _userTitle = panel._userTitle;
            #region Plates

            int[] sameIds = panel.Plates.GetIds().Intersect(Plates.GetIds()).ToArray();
            int[] idsToRemove = Plates.GetIds().Except(panel.Plates.GetIds()).ToArray();
            int[] idsToAdd = panel.Plates.GetIds().Except(Plates.GetIds()).ToArray();

            foreach (int id in sameIds)
            {
                IPanelFinderPlate entityToEdit = panel.Plates.GetById(id);
                IPanelFinderPlate foundEntity = Plates.GetById(entityToEdit.Id);
                foundEntity?.Edit(entityToEdit);
            }

            //removing
            Plates.RemoveRange(idsToRemove);
            //adding

            Plates.AddRange(panel.Plates.GetEntities(idsToAdd).Select(panel => panel.CloneDirectType()).ToArray());
            // Clones and edited items are pointed at this panel as owner.
            foreach (IPanelFinderPlate plate in _plates)
            {
                plate.OwnerPanel = this;
            }
            #endregion

            #region Girders

            sameIds = panel.Girders.GetIds().Intersect(Girders.GetIds()).ToArray();
            idsToRemove = Girders.GetIds().Except(panel.Girders.GetIds()).ToArray();
            idsToAdd = panel.Girders.GetIds().Except(Girders.GetIds()).ToArray();

            foreach (int id in sameIds)
            {
                IPanelFinderGirder entityToEdit = panel.Girders.GetById(id);
                IPanelFinderGirder foundEntity = Girders.GetById(entityToEdit.Id);
                foundEntity?.Edit(entityToEdit);
            }

            //removing
            Girders.RemoveRange(idsToRemove);

            //adding
            Girders.AddRange(panel.Girders.GetEntities(idsToAdd).Select(panel => panel.CloneDirectType()).ToArray());
            foreach (IPanelFinderGirder girder in _girders)
            {
                girder.OwnerPanel = this;
            }

            #endregion

            #region Stiffeners
            sameIds = panel.Stiffeners.GetIds().Intersect(Stiffeners.GetIds()).ToArray();
            idsToRemove = Stiffeners.GetIds().Except(panel.Stiffeners.GetIds()).ToArray();
            idsToAdd = panel.Stiffeners.GetIds().Except(Stiffeners.GetIds()).ToArray();

            foreach (int id in sameIds)
            {
                IPanelFinderStiffener entityToEdit = panel.Stiffeners.GetById(id);
                IPanelFinderStiffener foundEntity = Stiffeners.GetById(entityToEdit.Id);
                foundEntity?.Edit(entityToEdit);
            }

            //removing
            Stiffeners.RemoveRange(idsToRemove);

            //adding
            Stiffeners.AddRange(panel.Stiffeners.GetEntities(idsToAdd).Select(panel => panel.CloneDirectType()).ToArray());
            foreach (var stiffener in _stiffeners)
            {
                stiffener.OwnerPanel = this;
                stiffener.UpdateReferences();
            }
            #endregion
            #region Welds

            // Welds are replaced entirely with a clone of the source collection.
            _welds.Clear();
            _welds.AddRange(panel.Welds.Clone());
            #endregion
            #region Edges

            Edges.Clear();
            foreach (var edge in panel.Edges)
            {
                Edges.Add(edge.Clone());
            }

            #endregion
            // Removed items are cloned and re-owned; removed welds have no owner to set.
            PlatesRemoved.Clear();
            var panelsRemoved = panel.PlatesRemoved.Select(t => t.CloneDirectType()).ToList();
            PlatesRemoved.AddRange(panelsRemoved);
            foreach (var plate in PlatesRemoved)
            {
                plate.OwnerPanel = this;
            }
            StiffenersRemoved.Clear();
            var stiffenersRemoved = panel.StiffenersRemoved.Select(t => t.CloneDirectType()).ToList();
            StiffenersRemoved.AddRange(stiffenersRemoved);
            foreach (var stiffener in StiffenersRemoved)
            {
                stiffener.OwnerPanel = this;
            }
            GirdersRemoved.Clear();
            var girdersRemoved = panel.GirdersRemoved.Select(t => t.CloneDirectType()).ToList();
            GirdersRemoved.AddRange(girdersRemoved);
            foreach (var girder in GirdersRemoved)
            {
                girder.OwnerPanel = this;
            }
            WeldsRemoved.Clear();
            var weldsRemoved = panel.WeldsRemoved.Select(t => t.CloneDirectType()).ToList();
            WeldsRemoved.AddRange(weldsRemoved);
        }
        #endregion

        #region Clone

        /// <summary>
        /// The constructor copies ElementsIds and the owner, then Edit copies the rest, including
        /// cloned child items.
        /// </summary>
        public override IEntityId Clone()
        {
            var newPanel = new PanelFinderPanel(ElementsIds, OwnerSection);
            newPanel.Edit(this);
            return newPanel;
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Runs only when disposing; every collection and Edges is nulled, so the panel cannot be
        /// used afterwards.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!disposing) return;
            base.Dispose(true);
            _plates?.Clear();
            _plates = null;
            _stiffeners?.Clear();
            _stiffeners = null;
            _girders?.Clear();
            _girders = null;
            _welds?.Clear();
            _welds = null;
            DummyStiffenerGroups?.Clear();
            DummyStiffenerGroups = null;
            if (Edges != null)
            {
                foreach (PanelEdge edge in Edges)
                {
                    edge?.Dispose();
                }
                Edges.Clear();
                Edges = null;
            }
            ElementsIds?.Clear();
            ElementsIds = null;
            _platesRemoved?.Clear();
            _platesRemoved = null;
            _stiffenersRemoved?.Clear();
            _stiffenersRemoved = null;
            _girdersRemoved?.Clear();
            _girdersRemoved = null;
            _weldsRemoved?.Clear();
            _weldsRemoved = null;
        }

        #endregion

        #region Hash Code

        /// <summary>
        /// Field Contains All Field as a String
        /// 
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // The hash uses only the owner section id, the panel id and the plate count; for
            // example, owner 2, id 5 and 3 plates hash the three lines "2", "5", "3". Panels with
            // those values equal hash alike whatever else differs.
            var table = new StringBuilder();
            table.AppendLine(OwnerSection?.Id.ToString());
            table.AppendLine(Id.ToString());
            table.AppendLine(Plates.Count.ToString());
            return table.ToString().GetHashCode();
        }

        /// <summary>
        /// Compares owner section ids, ids, element ids in order, edge counts, child ids and counts
        /// in order, then child content index by index. A null owner on both sides counts as equal.
        /// </summary>
        public bool IsContentEqual(IPanelFinderPanel inputPanel)
        {
            var panel1Owner = OwnerSection?.Id;
            var panel2Owner = inputPanel.OwnerSection?.Id;
            if (!(panel1Owner == panel2Owner))
                return false;
            if (Id != inputPanel.Id)
                return false;
            if (!ElementsIds.SequenceEqual(inputPanel.ElementsIds)) return false;
            if (Edges.Count != inputPanel.Edges.Count)
                return false;
            if (Plates.Count != inputPanel.Plates.Count)
                return false;
            if (!Plates.GetIds().SequenceEqual(inputPanel.Plates.GetIds()))
                return false;
            if (Stiffeners.Count != inputPanel.Stiffeners.Count)
                return false;
            if (!Stiffeners.GetIds().SequenceEqual(inputPanel.Stiffeners.GetIds()))
                return false;
            if (Girders.Count != inputPanel.Girders.Count)
                return false;
            if (!Girders.GetIds().SequenceEqual(inputPanel.Girders.GetIds()))
                return false;


            if (Welds.Count != inputPanel.Welds.Count)
                return false;
            if (!Welds.GetIds().SequenceEqual(inputPanel.Welds.GetIds()))
                return false;
            // Edges are matched by membership rather than position, so the same edges in a
            // different order still compare equal.
            foreach (var panelEdge in Edges)
            {
                if (!inputPanel.Edges.Any(edge => edge.Equals(panelEdge)))
                {
                    return false;
                }
            }
            // Plates are compared by position, which works because their id sequences were already
            // checked to match.
            for (int i = 0; i < Plates.Count; i++)
            {
                if (!Plates[i].IsContentEqual(inputPanel.Plates[i]))
                {
                    return false;
                }
            }
            for (int i = 0; i < Stiffeners.Count; i++)
            {
                if (!Stiffeners[i].IsContentEqual(inputPanel.Stiffeners[i]))
                {
                    return false;
                }
            }
            for (int i = 0; i < Girders.Count; i++)
            {
                if (!Girders[i].IsContentEqual(inputPanel.Girders[i]))
                {
                    return false;
                }
            }
            for (int i = 0; i < Welds.Count; i++)
            {
                if (!Welds[i].IsContentEqual(inputPanel.Welds[i]))
                {
                    return false;
                }
            }
            return true;
        }



        #endregion
    }
}
