/*
 * Finds structural connections in the model and keeps them in Connections. FindConnections takes
 * the node ids from Settings.Selection and keeps only those that JointFinder reports as 2D or 3D
 * joints. It groups nearby nodes into clusters and collects the tube and I-beam elements at each
 * cluster, plus the elements along the line between its two farthest nodes. It then builds a
 * connection typed by the element sections. A cluster that fails the applicability check is
 * rebuilt node by node, braces spread over several planes give one connection per plane, and cross
 * connections with equal parameters get an extra swapped copy. Clone and Edit copy results between
 * finders, and UpdateElements re-checks stored connections against a changed model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ModelInterface;
using ModelInterface.ConnectionFinders.Braces;
using ModelInterface.ConnectionFinders.Connections;
using Common;
using DALTEDOR.Collections.Collections;
using ModelInterface.ConnectionFinders;
using ModelInterface.Elements;
using ModelInterface.Node;
using ModelInterface.Property;
using ModelInterface.Shape;
using SharedResources.Message;
using DALTEDOR.Entities.Items;
using DALTEDOR.Model.ConnectionFinders.Connections;
using DALTEDOR.Model.Recognition;
using DALTEDOR.Model.Selection;
using DALTEDOR.Model.Joints;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.ApplicationLevel;
using SharedResources.Properties;


namespace DALTEDOR.Model.ConnectionFinders
{
    /// <summary>
    /// Through IEntitiesByElementId it also maps element ids to the ids of the stored connections
    /// that use those elements.
    /// </summary>
    public class ConnectionFinder : IConnectionFinder, ICloneable, IEntitiesByElementId
    {
        /// <summary>
        /// Set once in the constructor and passed on to clones, so a clone works on the same
        /// recognition tools and model.
        /// </summary>
        private readonly IRecognitionTools _recognitionTools;

        /// <summary>
        /// Read through the recognition tools on every access, so it always reflects the model
        /// those tools currently hold.
        /// </summary>
        private IModel Model
        {
            get { return _recognitionTools.Model; }
        }

        /// <summary>
        /// Settings used to search connections.
        /// </summary>
        public ConnectionFinderSettings Settings { get; set; }

        /// <summary>
        /// All found connections.
        /// </summary>
        public ICollectionIdTitle<IBaseConnection> Connections { get; set; } =
            new CollectionIdTitle<IBaseConnection>();

        /// <summary>
        /// The connections that were found, but manually removed by a user.
        /// </summary>
        public HashSet<IBaseConnection> ConnectionsRemoved { get; private set; } = new HashSet<IBaseConnection>();

        public ConnectionFinder(IRecognitionTools recognitionTools)
        {
            _recognitionTools = recognitionTools;
            // The default selection is built from the recognition tools' model with MeshType.Node.
            // Edit can later replace it with a copy of another finder's settings.
            Settings = new ConnectionFinderSettings(SelectionRule.GetAllEntitiesSelection(recognitionTools.Model, recognitionTools, MeshType.Node));
        }
        /// <summary>
        /// Find all connections, which are in Model satisfying requirements from Settings.
        /// </summary>
        public void FindConnections()
        {
            // Both lists are emptied, so a new search discards earlier results and also forgets
            // which connections the user removed.
            Connections.Clear();
            ConnectionsRemoved.Clear();
            // The selection items are used as node ids. They are intersected with joint nodes and
            // then grouped by distance.
            List<int> connectionNodes = Settings.Selection.Items().ToList();
            // Computed once per search and used as the filter both for elements at the cluster
            // nodes and for chord elements found between nodes.
            var allElementIds = GetAllSupportedBeamElementsIds(Model);
            List<int> only2D3DJoints = GetOnly2Dand3DJoints(connectionNodes);

            // Each set is one cluster of joint nodes. Each node appears in at most one cluster,
            // and every kept joint node starts or joins one.
            List<HashSet<int>> circularNodesByDistance = CombineCircularNodesByDistance(only2D3DJoints, Settings.MaxNodesDistance, Settings.UseCustomDistance);

            foreach (HashSet<int> jointNodes in circularNodesByDistance)
            {
                try
                {
                    List<int> connectionElements = new List<int>();
                    // Only elements that touch the cluster nodes and also have a supported tube or
                    // I-beam section are kept.
                    connectionElements.AddRange(allElementIds.GetCommonIDs(Model.GetElementsByNodes(jointNodes)));
                    List<int> chordElements = new List<int>();
                    // The returned bool is not used. chordElements stays empty for a single-node
                    // cluster, or when either chosen node id is 0.
                    AreJointsConnected(jointNodes.ToList(), 0, ref chordElements, allElementIds);
                    connectionElements.AddRange(chordElements);
                    // Chord elements can also touch the cluster nodes, so duplicates are removed
                    // before the count check below.
                    connectionElements = connectionElements.Distinct().ToList();

                    // Clusters with fewer than two distinct elements produce no connection.
                    if (connectionElements.Count < 2)
                    {
                        continue;
                    }

                    // The id and the title number both come from Connections.FollowingId, so with
                    // FollowingId 5 the title is the report word followed by " 5". A None type
                    // makes CreateConnectionByType return null, and the cluster is then skipped.
                    BaseConnection connection = CreateConnectionByType(
                        GetConnectionType(connectionElements),
                        Connections.FollowingId,
                        Resources.Report_Connection + " " + Connections.FollowingId, "",
                        connectionElements, jointNodes, Settings.MaximumChordCurvationAngle);
                    if (connection == null)
                    {
                        continue;
                    }
                    connection.CalculateParameters(Model, true, Settings.MaximumChordCurvationAngle);
                    // A connection that reports no braces is dropped without any message.
                    if (connection.GetBraces().Any())
                    {
                        // When the whole cluster is not applicable, each of its joint nodes is
                        // rebuilt as a separate connection. The continue at the end then skips the
                        // cluster-level handling below.
                        if (!connection.IsConnectionApplicable(Model))
                        {
                            foreach (int joint in jointNodes)
                            {
                                // These elements are taken straight from the node and are not
                                // filtered by supported section. Any unshaped element that is not
                                // a spring, mass or rigid makes the type None, and the node is
                                // then skipped.
                                List<int> localConnectionElements =
                                    Model.GetElementsByNodes(new List<int>() { joint }).ToList();
                                BaseConnection localConnection = CreateConnectionByType(
                                    GetConnectionType(localConnectionElements),
                                    Connections.FollowingId,
                                    Resources.Report_Connection + " " + Connections.FollowingId, "",
                                    localConnectionElements, new HashSet<int>() { joint }, Settings.MaximumChordCurvationAngle);
                                if (localConnection == null)
                                {
                                    continue;
                                }
                                localConnection.CalculateParameters(Model, true, Settings.MaximumChordCurvationAngle);
                                // Brace ids are grouped using the AngleOnePlane tolerance. A
                                // single group keeps the per-node connection as it is, and several
                                // groups create one connection per group.
                                List<List<int>> planeIds = localConnection.GetBracesByPlanes(Model, Settings.AngleOnePlane, Settings.MaximumChordCurvationAngle);
                                if (planeIds.Count == 1)
                                {
                                    // A node with no chord is skipped without a message.
                                    if (localConnection.GetChord() == null)
                                    {
                                        continue;
                                    }
                                    if (localConnection.GetChord().Elements.Count > 0)
                                    {
                                        // Parameters are calculated again after ClearUpperBraces
                                        // so that they match the reduced brace set before the
                                        // connection is stored.
                                        localConnection.ClearUpperBraces();
                                        localConnection.CalculateParameters(Model, true, Settings.MaximumChordCurvationAngle);
                                        Connections.Add(localConnection);
                                        // When the cross check holds, a second connection with the
                                        // same elements and node is added, with its chord and
                                        // braces exchanged (see AddSwappedConnection).
                                        if (localConnection.IsCrossConnectionEqualParameters(Model, Settings.MaximumChordCurvationAngle))
                                        {
                                            AddSwappedConnection(Model, Settings.MaximumChordCurvationAngle, localConnectionElements, Connections, new HashSet<int> { joint }, localConnection);
                                        }
                                    }
                                }
                                else
                                {
                                    if (localConnection.GetChord() == null)
                                    {
                                        continue;
                                    }
                                    foreach (List<int> planeId in planeIds)
                                    {
                                        // Each plane connection combines the chord ids of the
                                        // per-node connection with that plane's brace ids. For
                                        // example, chord [10, 11] and plane [20, 21] give [10, 11,
                                        // 20, 21].
                                        List<IShapeElement> chords = localConnection.GetChord().Elements;
                                        List<int> braceElementIds = chords.Select(t => t.Id).ToList();
                                        braceElementIds.AddRange(planeId);
                                        BaseConnection localConnection2 = CreateConnectionByType(
                                            GetConnectionType(braceElementIds),
                                            Connections.FollowingId,
                                            Resources.Report_Connection + " " + Connections.FollowingId, "",
                                            braceElementIds, new HashSet<int>() { joint }, Settings.MaximumChordCurvationAngle);
                                        if (localConnection2 == null)
                                        {
                                            continue;
                                        }
                                        localConnection2.CalculateParameters(Model, true, Settings.MaximumChordCurvationAngle);
                                        
                                        // The chord is checked again because the new element set
                                        // can give a different chord.
                                        if (localConnection2.GetChord() == null)
                                        {
                                            continue;
                                        }
                                        if (localConnection2.GetChord().Elements.Count > 0)
                                        {

                                            Connections.Add(localConnection2);
                                            if (localConnection2.IsCrossConnectionEqualParameters(Model, Settings.MaximumChordCurvationAngle))
                                            {
                                                AddSwappedConnection(Model, Settings.MaximumChordCurvationAngle, braceElementIds, Connections, new HashSet<int> { joint }, localConnection2);
                                            }
                                        }
                                        else
                                        {
                                            // A plane connection whose chord has no elements is
                                            // reported by its IdTitle and not stored.
                                            Msg.Errors(localConnection2.IdTitle);
                                        }
                                    }
                                }
                            }
                            // Leaves this cluster so that the cluster-level connection is not also
                            // stored.
                            continue;
                        }
                        // The same plane splitting is applied to the whole cluster, and all of its
                        // joint nodes are kept as the connection nodes.
                        List<List<int>> connection4Ids = connection.GetBracesByPlanes(Model, Settings.AngleOnePlane, Settings.MaximumChordCurvationAngle);

                        if (connection4Ids.Count == 1)
                        {
                            if (connection.GetChord() == null)
                            {
                                continue;
                            }
                            if (connection.GetChord().Elements.Count > 0)
                            {
                                connection.ClearUpperBraces();
                                connection.CalculateParameters(Model, true, Settings.MaximumChordCurvationAngle);
                                Connections.Add(connection);
                                if (connection.IsCrossConnectionEqualParameters(Model, Settings.MaximumChordCurvationAngle))
                                {
                                    AddSwappedConnection(Model, Settings.MaximumChordCurvationAngle, connectionElements, Connections, jointNodes, connection);
                                }
                            }
                        }
                        else
                        {
                            if (connection.GetChord() == null)
                            {
                                continue;
                            }
                            foreach (List<int> plane in connection4Ids)
                            {
                                List<IShapeElement> chords = connection.GetChord().Elements;
                                List<int> braceElementIds = chords.Select(t => t.Id).ToList();
                                braceElementIds.AddRange(plane);
                                BaseConnection localConnection2 = CreateConnectionByType(
                                    GetConnectionType(braceElementIds),
                                    Connections.FollowingId,
                                    Resources.Report_Connection + " " + Connections.FollowingId, "",
                                    braceElementIds, jointNodes, Settings.MaximumChordCurvationAngle);
                                if (localConnection2 == null)
                                {
                                    continue;
                                }
                                localConnection2.CalculateParameters(Model, true, Settings.MaximumChordCurvationAngle);
                                // At cluster level, both a missing chord and an empty chord are
                                // reported. In the per-node path above, a missing chord is skipped
                                // silently.
                                if (localConnection2.GetChord() != null)
                                {
                                    if (localConnection2.GetChord().Elements.Count > 0)
                                    {
                                        Connections.Add(localConnection2);
                                        if (localConnection2.IsCrossConnectionEqualParameters(Model, Settings.MaximumChordCurvationAngle))
                                        {
                                            AddSwappedConnection(Model, Settings.MaximumChordCurvationAngle, braceElementIds, Connections, jointNodes, localConnection2);

                                        }
                                    }
                                    else
                                    {
                                        Msg.Errors(localConnection2.IdTitle);
                                    }
                                }
                                else
                                {
                                    Msg.Errors(localConnection2.IdTitle);
                                }
                            }
                        }

                    }
                }
                catch (Exception e)
                {
                    // A failure in one cluster is logged and shown, and the loop goes on with the
                    // next cluster. Connections already added from the failing cluster stay in the
                    // list.
                    Logger.Log(e);
                    Msg.Errors("Find connections error" + Environment.NewLine + e.Message);
                }
            }
        }


        /// <summary>
        /// Get ids of all beam elements from model, which have supported shape types.
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        private static EntitySet GetAllSupportedBeamElementsIds(IModel model)
        {
            EntitySet result = new EntitySet(model.Elements.FollowingId);
            List<int> intersectWithElementsId = new List<int>();
            foreach (IElement element in model.Elements)
            {
                // Elements without a shaped property or without ShapeA are left out. Only circle
                // tubes, rectangular tubes and I-beams are kept.
                if (element.Property is IShapedProperty prop && prop.ShapeA != null)
                {
                    if (prop.ShapeA.DaltedorSectionType != DaltedorShapeType.CircleTube && 
                        prop.ShapeA.DaltedorSectionType != DaltedorShapeType.RectangularTube && 
                        prop.ShapeA.DaltedorSectionType != DaltedorShapeType.Ibeam)
                        continue;
                    intersectWithElementsId.Add(element.Id);
                }
            }
            // All matching ids are added to the set in one call after the scan.
            result.Add(intersectWithElementsId);
            return result;
        }

        /// <summary>
        /// Function returns from the nodes to be checked only those that are in 2D or 3D joints.
        /// </summary>
        /// <param name="jointNodesToBeChecked"></param>
        /// <returns></returns>
        private List<int> GetOnly2Dand3DJoints(List<int> jointNodesToBeChecked)
        {

            // The joint search runs over the whole model with UseConstraints off, and only
            // afterwards is the result narrowed to the requested nodes.
            JointFinder jointFinder = new JointFinder(Model, _recognitionTools) { UseConstraints = false };
            jointFinder.FindAllJoints();
            var joints = jointFinder.GetOriginal2Dand3DJoints();
            // Intersect keeps the joint list's order and drops duplicates. This order decides
            // which node starts each cluster in CombineCircularNodesByDistance.
            return joints.Intersect(jointNodesToBeChecked).ToList();
        }
        /// <summary>
        /// Get lists of nodes, which should be grouped into one set by maxNodesDistance. 
        /// </summary>
        /// <param name="circularJointNodes"></param>
        /// <param name="maxNodesDistance"></param>
        /// <param name="useCustomDistance"></param>
        /// <returns></returns>
        private List<HashSet<int>> CombineCircularNodesByDistance(
            List<int> circularJointNodes, double maxNodesDistance, bool useCustomDistance)
        {
            List<HashSet<int>>
                circularNodesByDistance = new List<HashSet<int>>();
            // One set of used nodes is shared by all clusters, so a node taken by an earlier
            // cluster is never added to a later one.
            EntitySet usedNodes = new EntitySet(Model.Nodes.FollowingId);
            foreach (int node in circularJointNodes)
            {
                if (usedNodes.Contains(node))
                {
                    continue;
                }
                // Grouping chains through neighbours. For example, with a limit of 0.15, A to B at
                // 0.1 and B to C at 0.1 put A, B and C in one cluster, even though A to C is 0.2.
                List<int> innerNodes = new List<int>() { node };
                usedNodes.Add(new int[] { node });
                GetRelatedNodesByDistance(Model, node, circularJointNodes, ref innerNodes, ref usedNodes, maxNodesDistance, useCustomDistance);
                circularNodesByDistance.Add(new HashSet<int>(innerNodes));
            }
            return circularNodesByDistance;
        }
        /// <summary>
        /// Searches for the connected points/nodes to the source point/node with specified distance 
        /// between. Recursively calls itself while it finds new nodes
        /// that are connected to already processed ones.
        /// </summary>
        /// <param name="model"></param>
        /// <param name="nodeId"></param>
        /// <param name="circularJointNodes"></param>
        /// <param name="relatedNodes"></param>
        /// <param name="usedNodes"></param>
        /// <param name="maxNodesDistance"></param>
        /// <param name="useCustomDistance"></param>
        private void GetRelatedNodesByDistance(IModel model, int nodeId,
            List<int> circularJointNodes, ref List<int> relatedNodes, ref EntitySet usedNodes, double maxNodesDistance, bool useCustomDistance)
        {
            // An unknown node id ends this branch without being marked as used.
            INode currYshapeNode = model.Nodes.GetById(nodeId);
            if (currYshapeNode == null)
                return;
            usedNodes.Add(new int[] { currYshapeNode.Id });
            for (int i = 0; i <= circularJointNodes.Count - 1; i++)
            {
                INode localNode = model.Nodes.GetById(circularJointNodes[i]);
                if (localNode == null)
                {
                    continue;
                }
                if (usedNodes.Contains(localNode.Id))
                {
                    continue;
                }
                // With a custom distance the fixed limit applies. Otherwise the limit is a quarter
                // of the largest section size at the current node: a largest size of 0.6 gives
                // 0.15.
                double localMaxNodesDistance = maxNodesDistance;
                if (!useCustomDistance)
                {
                    // Only elements at the current node set the limit, so the limit can change as
                    // the search moves from node to node.
                    double maxSize = GetMaxDistance(model, model.ElementsInNode[nodeId]);
                    localMaxNodesDistance = Math.Round(maxSize / 4, 6);
                }

                double localDistance = Math.Round(
                    Math.Sqrt(Math.Pow(currYshapeNode.X - localNode.X, 2) +
                              Math.Pow(currYshapeNode.Y - localNode.Y, 2) +
                              Math.Pow(currYshapeNode.Z - localNode.Z, 2)), 6);

                // The comparison is strict, so a node exactly at the limit is excluded. Both
                // values are rounded to 6 decimals first. If GetMaxDistance returns 0, the limit
                // is 0 and no node can join.
                if (!(localDistance < localMaxNodesDistance))
                    continue;
                relatedNodes.Add(localNode.Id);
                // Depth-first: each node that is added is searched from at once, so the cluster
                // grows through its own members.
                GetRelatedNodesByDistance(model, localNode.Id,
                        circularJointNodes, ref relatedNodes, ref usedNodes, 
                        maxNodesDistance, useCustomDistance);

            }
        }

        /// <summary>
        /// Searches elements for them max diameter or heights.
        /// </summary>
        /// <param name="model"></param>
        /// <param name="elements"></param>
        /// <returns></returns>
        private static double GetMaxDistance(IModel model, IEnumerable<int> elements)
        {
            // Stays 0 when no element at the node has a shaped property with ShapeA.
            double maxDistance = 0;
            foreach (int elementId in elements)
            {
                IElement element = model.Elements.GetById(elementId);
                if (!(element?.Property is IShapedProperty elementProp) ||
                     elementProp.ShapeA == null)
                {
                    continue;
                }
                // Each section counts by the larger of its height and width, which covers tube
                // diameters and I-beam depths alike.
                double localDistance = Math.Max(elementProp.ShapeA.Height, elementProp.ShapeA.Width);
                maxDistance = Math.Max(localDistance, maxDistance);
            }
            return maxDistance;
        }

        /// <summary>
        /// Get chord element ids to check are the joints connected by line elements.
        /// </summary>
        /// <param name="chordNodes"></param>
        /// <param name="minimumDistance"></param>
        /// <param name="chordElements"></param>
        /// <param name="elementsFilter"></param>
        /// <returns></returns>
        private bool AreJointsConnected(IReadOnlyList<int> chordNodes, double minimumDistance,
            ref List<int> chordElements, EntitySet elementsFilter)
        {
            // Zero or one node needs no chord. chordElements is left as it was, and the result is
            // true.
            if (chordNodes.Count <= 1)
            {
                return true;
            }
            int chordNode1;
            int chordNode2;
            // Two nodes are used directly. For more nodes, all pairs are compared to find the
            // farthest two.
            if (chordNodes.Count == 2)
            {
                chordNode1 = chordNodes[0];
                chordNode2 = chordNodes[1];
            }
            else
            {
                double maxDistance = Vector.Length(Model.Nodes.GetById(chordNodes[0]).Xyz, Model.Nodes.GetById(chordNodes[1]).Xyz);
                chordNode1 = chordNodes[0];
                chordNode2 = chordNodes[1];
                // The search starts from the first pair. Only a strictly larger distance replaces
                // the pair, so among equal distances the earliest pair wins.
                for (int i = 0; i <= chordNodes.Count - 2; i++)
                {
                    int k = i + 1;
                    while (k <= chordNodes.Count - 1)
                    {
                        double localDistance = Vector.Length(Model.Nodes.GetById(chordNodes[i]).Xyz, Model.Nodes.GetById(chordNodes[k]).Xyz);
                        if (localDistance <= maxDistance)
                        {
                            k += 1;
                            continue;
                        }
                        maxDistance = localDistance;
                        chordNode1 = chordNodes[i];
                        chordNode2 = chordNodes[k];
                        k += 1;
                    }
                }
            }
            // A node id of 0 is treated as no node. The method then returns false and leaves
            // chordElements unchanged.
            if (chordNode1 == 0 | chordNode2 == 0)
            {
                return false;
            }
            // Only elements that are in elementsFilter are returned, so the chord is built from
            // supported sections.
            chordElements = LineElementsRecognition.GetElementsBetween2Nodes(Model, _recognitionTools, chordNode1, chordNode2, elementsFilter);
            return true;
        }

        /// <summary>
        /// Shaped elements add their section type. Unshaped springs, masses and rigids are ignored,
        /// and any other unshaped element makes the result None at once. One distinct section gives
        /// its matching type; for example, [CircleTube, CircleTube, Ibeam] gives CombinedShapes.
        /// </summary>
        private ConnectionType GetConnectionType(List<int> elementIds)
        {
            var elements = Model.Elements.GetEntities(elementIds);
            List<DaltedorShapeType> shapeTypes = new List<DaltedorShapeType>();
            for (int i = 0; i < elements.Count; i++)
            {
                if (elements[i].Property is IShapedProperty prop && prop.ShapeA != null)
                {
                    shapeTypes.Add(prop.ShapeA.DaltedorSectionType);
                }
                else
                {
                    if (elements[i].Property.Type != FemPropertyType.DofSpring &&
                       elements[i].Property.Type != FemPropertyType.Mass &&
                       elements[i].Property.Type != FemPropertyType.Rigid)
                    {
                        return ConnectionType.None;
                    }
                }
            }
            shapeTypes = shapeTypes.Distinct().ToList();
            // A section type other than the three listed falls through to None. When no element is
            // shaped, the count is 0, so the else branch returns CombinedShapes.
            if (shapeTypes.Count == 1)
            {
                switch (shapeTypes[0])
                {
                    case DaltedorShapeType.CircleTube:
                        return ConnectionType.CircularOnly;
                    case DaltedorShapeType.Ibeam:
                        return ConnectionType.IbeamOnly;
                    case DaltedorShapeType.RectangularTube:
                        return ConnectionType.RectangularBoxOnly;
                }
            }
            else
            {
                return ConnectionType.CombinedShapes;
            }

            return ConnectionType.None;
        }

        /// <summary>
        /// Builds the connection class that matches the type, with its elements and joint nodes,
        /// and calculates its parameters once. None, or any other unlisted type, gives null.
        /// </summary>
        private BaseConnection CreateConnectionByType(ConnectionType connectionType, int id,
            string title, string description, List<int> elementIds,
            HashSet<int> jointNodesIds, double maximumChordCurvationAngle)
        {
            BaseConnection connection = null;
            switch (connectionType)
            {
                case ConnectionType.CircularOnly:
                    connection = new CircularConnection(id, title, description, elementIds, jointNodesIds);
                    break;
                case ConnectionType.IbeamOnly:
                    connection = new IbeamConnection(id, title, description, elementIds, jointNodesIds);
                    break;
                case ConnectionType.RectangularBoxOnly:
                    connection = new RectangularBoxConnection(id, title, description, elementIds, jointNodesIds);
                    break;
                case ConnectionType.CombinedShapes:
                    connection = new CombinedShapesConnection(id, title, description, elementIds, jointNodesIds);
                    break;
            }
            if (connection == null)
            {
                return null;
            }
            connection.CalculateParameters(Model, true, maximumChordCurvationAngle);

            return connection;
        }

        /// <summary>
        /// Builds an empty connection of the given type, without elements, joint nodes or parameter
        /// calculation. It returns null for types it does not handle.
        /// </summary>
        public static BaseConnection CreateConnection(ConnectionType connectionType, int id, string title, string description)
        {
            BaseConnection connection = null;
            switch (connectionType)
            {
                case ConnectionType.CircularOnly:
                    connection = new CircularConnection(id, title, description);
                    break;
                case ConnectionType.IbeamOnly:
                    connection = new IbeamConnection(id, title, description);
                    break;
                case ConnectionType.RectangularBoxOnly:
                    connection = new RectangularBoxConnection(id, title, description);
                    break;
                case ConnectionType.CombinedShapes:
                    connection = new CombinedShapesConnection(id, title, description);
                    break;
            }

            return connection;
        }

        /// <summary>
        /// Adds a connection that does not exactly match the original one, but is useful if a user
        /// wishes to consider it different because of wrong connection assumptions.
        /// </summary>
        /// <param name="model"></param>
        /// <param name="maximumChordCurvationAngle"></param>
        /// <param name="newJointElements"></param>
        /// <param name="connections"></param>
        /// <param name="combinedJoints"></param>
        /// <param name="localConnection2"></param>
        private void AddSwappedConnection(IModel model, double maximumChordCurvationAngle, List<int> newJointElements,
            ICollectionIdTitle<IBaseConnection> connections, HashSet<int> combinedJoints,
            BaseConnection localConnection2
            )
        {
            // Built from the same elements and joints as the original. Below, its chord is
            // replaced with the original's brace elements, and the original's chord ids are passed
            // to the recalculation.
            BaseConnection localConnectionCross = CreateConnectionByType(
                GetConnectionType(newJointElements),
                connections.FollowingId,
                Resources.Report_Connection + " " + connections.FollowingId, "",
                newJointElements, combinedJoints, maximumChordCurvationAngle);

            List<IShapeElement> elements = new List<IShapeElement>();
            for (int i = 0; i < localConnection2.GetBraces().Count; i++)
            {
                elements.Add(localConnection2.GetBraces()[i].Element);
            }
            // The original chord ids are read before the new connection's chord is changed.
            List<int> ids = localConnection2.GetChord().ElementsIDs;
            localConnectionCross.GetChord().UpdateChordElements(elements);
            localConnectionCross.GetChord().CalculateParameters(model);
            // The new connection takes the original's ElementIDs, so both connections cover the
            // same element set.
            localConnectionCross.SetConnectionElements(localConnection2.ElementIDs);
            localConnectionCross.IsConstantOverlappingSet = false;
            localConnectionCross.RecalculateConnectionParameters(model, localConnectionCross.GetChord(), ids, maximumChordCurvationAngle);
            // The flag is cleared again after RecalculateConnectionParameters, so the last
            // CalculateParameters call runs with it false.
            localConnectionCross.IsConstantOverlappingSet = false;
            localConnectionCross.CalculateParameters(model, true, maximumChordCurvationAngle);
            // FindConnections always passes its Connections list, so the swapped copy is stored
            // right after the original.
            connections.Add(localConnectionCross);

        }


        object ICloneable.Clone()
        {
            // Returns the typed clone so that ICloneable callers get a full ConnectionFinder.
            return Clone();
        }

        /// <summary>
        /// Create new instance of ConnectionFinder with all other instances cloned.
        /// </summary>
        public ConnectionFinder Clone()
        {
            // The clone shares _recognitionTools and the Updated subscribers. Connections, removed
            // connections and settings come from Edit.
            ConnectionFinder connectionFinder = new ConnectionFinder(_recognitionTools);
            connectionFinder.Edit(this);
            if (Updated != null)
            {
                connectionFinder.Updated = Updated;
            }
            return connectionFinder;
        }

        public void Edit(IConnectionFinder connectionFinder)
        {
            // Any other IConnectionFinder implementation is ignored, and this finder is left
            // unchanged.
            if (connectionFinder is ConnectionFinder cf)
            {
                Edit(cf);
            }
        }

        /// <summary>
        /// Copy all field from another ConnectionFinder, cloning all other instances.
        /// </summary>
        public void Edit(ConnectionFinder connectionFinder)
        {
            // The current contents are replaced with those of the source rather than merged.
            Connections.Clear();
            Connections.AddRange(connectionFinder.Connections.Clone());
            ConnectionsRemoved.Clear();
            foreach (IBaseConnection connectionRemoved in connectionFinder.ConnectionsRemoved)
            {
                // Each removed connection is copied with CloneDirectType, so the two finders do
                // not share these entries.
                ConnectionsRemoved.Add(connectionRemoved.CloneDirectType());
            }
            // The cast expects Settings.Clone to return a ConnectionFinderSettings.
            Settings = (ConnectionFinderSettings)connectionFinder.Settings.Clone();
        }

        public event ConnectionFinderEventHandler Updated;
        public void OnUpdated()
        {
            // Does nothing when no handler is subscribed.
            Updated?.Invoke();
        }


        /// <summary>
        /// Matches connections whose every element is among the given ids. For example, ids [1, 2,
        /// 3] match a connection with [1, 2] but not one with [2, 4]. A connection with no elements
        /// always matches.
        /// </summary>
        public IEnumerable<IBaseConnection> GetConnectionsByElementsIdsAllInConnections(int[] elementIds)
        {
            HashSet<int> elementsHash = new HashSet<int>(elementIds);
            return Connections.Where(connection => connection.ElementIDs.All(id => elementsHash.Contains(id))).ToList();
        }
        /// <summary>
        /// Matches connections that share at least one element with the given ids, so [2] matches
        /// both [1, 2] and [2, 4].
        /// </summary>
        public IEnumerable<IBaseConnection> GetConnectionsByElementsIdsAnyInConnections(int[] elementIds)
        {
            HashSet<int> elementsHash = new HashSet<int>(elementIds);
            return Connections.Where(connection => connection.ElementIDs.Any(id => elementsHash.Contains(id))).ToList();
        }

        /// <summary>
        /// Connections whose Update with the new model returns false are removed. msg is set only
        /// when some were removed, and it stays unchanged if an exception occurs.
        /// </summary>
        public void UpdateElements(IModel model, ref string msg)
        {
            try
            {
                HashSet<IBaseConnection> connectionsNotFound = new HashSet<IBaseConnection>();
                foreach (IBaseConnection connection in Connections)
                {
                    bool result = connection.Update(model);
                    if (!result)
                    {
                        connectionsNotFound.Add(connection);
                    }
                }

                // Removal waits until the loop has finished, so Connections is not changed while
                // it is being enumerated.
                Connections.RemoveRange(connectionsNotFound.ToArray());
                if (connectionsNotFound.Count > 0)
                {
                    string str = $"{connectionsNotFound.Count} not existing connection(s) were removed. Please, check Connection Finder Tool";
                    msg = str;
                    Msg.Errors(str);
                }

                HashSet<IBaseConnection> connectionsRemovedNotFound = new HashSet<IBaseConnection>();
                // Removed connections are checked the same way, but the ones that fail are dropped
                // without a message.
                foreach (IBaseConnection connection in ConnectionsRemoved)
                {
                    bool result = connection.Update(model);
                    if (!result)
                    {
                        connectionsRemovedNotFound.Add(connection);
                    }
                }
                // A separate set is used because removing items from a HashSet while enumerating
                // it throws.
                foreach (IBaseConnection connection in connectionsRemovedNotFound)
                {
                    ConnectionsRemoved.Remove(connection);
                }
                
            }
            catch (Exception e)
            {
                Logger.Log(e);
                Msg.Errors(e.Message);
            }
        }

        public IEnumerable<int> GetEntitiesByElementId(IEnumerable<int> elementIds)
        {
            // An element id used by several connections returns each of those connection ids. A
            // connection that shares several of the given elements is returned only once.
            return GetConnectionsByElementsIdsAnyInConnections(elementIds.ToArray())
                .Select(m => m.Id);
        }
    }
}
