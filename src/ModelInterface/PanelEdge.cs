/*
 * Represents a panel edge as an ordered chain of node ids, with a cached length and cached end
 * locations taken from a model. CalculateParameters fills the length and locations from the
 * model's nodes. Save and LoadData write and read the same field order, and Equals and GetHashCode
 * treat an edge and its reverse as equal. ConnectEges joins two edges that share an end node into
 * one chain.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Common;
using ModelInterface.Node;

namespace ModelInterface
{
    public class PanelEdge : ISave
    {
        public List<int> NodesIds = new List<int>();
        public float Length;
        /// <summary>
        /// An empty chain reports node id 0 for both ends.
        /// </summary>
        public int StartNodeId => NodesIds.Count == 0 ? 0 : NodesIds[0];
        public int EndNodeId => NodesIds.Count == 0 ? 0 : NodesIds[NodesIds.Count - 1];
        public ILocation StartLocation { get; set; }
        public ILocation EndLocation { get; set; }
        public PanelEdge()
        {}

        public PanelEdge(List<int> nodesIds)
        {
            NodesIds.AddRange(nodesIds);
        }

        /// <summary>
        /// Sums the straight distances between consecutive nodes; for example, nodes at (0,0,0),
        /// (3,0,0) and (3,4,0) give 3 + 4 = 7. If any node is missing, the method returns early and
        /// leaves Length and the locations as they were.
        /// </summary>
        public void CalculateParameters(IModel model)
        {
            double edgeLength = 0.0;
            for (int i = 0; i < NodesIds.Count - 1; i++)
            {
                var node1 = model.Nodes.GetById(NodesIds[i]);
                if (node1 == null) return;
                var node2 = model.Nodes.GetById(NodesIds[i + 1]);
                if (node2 == null) return;
                edgeLength += Vector.Length(node1.Location.Xyz, node2.Location.Xyz);
            }

            UpdateLocations(model);
            Length  = (float)edgeLength;
        }

        /// <summary>
        /// A missing end node gets a default Location rather than null.
        /// </summary>
        private void UpdateLocations(IModel model)
        {
            var nStart = model.Nodes.GetById(StartNodeId);
            var nEnd = model.Nodes.GetById(EndNodeId);
            StartLocation = nStart == null ? new Location() : new Location(nStart.Xyz);
            EndLocation = nEnd == null ? new Location() : new Location(nEnd.Xyz);
        }

        public PanelEdge Clone()
        {
            // The copy fills its own new id list from this edge's ids.
            PanelEdge pe = new PanelEdge(NodesIds) { Length = Length };
            pe.StartLocation = StartLocation?.Clone();
            pe.EndLocation = EndLocation?.Clone();
            return pe;
        }
        public List<Location> GetLocations(IModel model)
        {
            return model.Nodes.GetEntities(NodesIds).Select(node=>node.Location).ToList();
        }

        public Location GetMidPoint(IModel model)
        {
            var xyz = model.GetNodesAverageCoordinate(NodesIds, MeshType.Node);
            return new Location(xyz);
        }

        /// <summary>
        /// Reads locations from the model only when one is missing; locations already set are used
        /// as they are. Any exception gives a zero vector.
        /// </summary>
        public Vector GetDirectionVector(IModel model)
        {
            try
            {

                if (StartLocation == null || EndLocation == null)
                {
                    UpdateLocations(model);
                }
                // Start minus end, so the vector points from the end node toward the start node.
                var vectorBetweenPoints = (Location)StartLocation - (Location)EndLocation;
                return new Vector(vectorBetweenPoints.Xyz, false);
            }
            catch (Exception)
            {
                return new Vector(0, 0, 0, false);
            }
        }

        public void Dispose()
        {
            if (NodesIds != null)
            {
                NodesIds.Clear();
                NodesIds = null;
            }
            StartLocation = null;
            EndLocation = null;
        }

        public bool Save(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(Length);
            binaryWriter.WriteIntList(NodesIds);
            // A missing location is written as three zeros, so LoadData always finds two
            // coordinate lists.
            binaryWriter.WriteDoubleList(StartLocation?.Xyz ?? new double[3]);
            binaryWriter.WriteDoubleList(EndLocation?.Xyz ?? new double[3]);
            return true;
        }

        public bool LoadData(BinaryReader binaryReader)
        {
            Length = binaryReader.ReadSingle();
            NodesIds = binaryReader.ReadIntList();
            StartLocation = new Location(binaryReader.ReadDoubleList().ToArray());
            EndLocation = new Location(binaryReader.ReadDoubleList().ToArray());
            return true;
        }

        public bool UpdateNodes(IModel model, int[] panelNodeIds)
        {
            // Keeps only the ids whose node still exists in the model and returns whether any were
            // dropped.
            var newNodeIds = NodesIds.Where(t => model.Nodes.GetById(t) != null).ToList();
            var result = NodesIds.Count != newNodeIds.Count;
            NodesIds = newNodeIds;
            return result;
        }

        public override int GetHashCode()
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.Append(Math.Min(StartNodeId, EndNodeId).ToString());
            stringBuilder.Append(Math.Max(StartNodeId, EndNodeId).ToString());
            // The smaller and larger end ids come first, so a reversed edge gets the same hash,
            // matching Equals. The length is rounded to 4 decimals before it is appended.
            stringBuilder.Append(Length.Round(4).ToString(CultureInfo.InvariantCulture));
            stringBuilder.Append(NodesIds.Count);
            return stringBuilder.ToString().GetHashCode();
        }

        public override bool Equals(object obj)
        {
            var other = obj as PanelEdge;
            if (other == null) return false;
            // Direction and order are ignored: the ends must match in either order, along with the
            // rounded length, the id count and the presence of this edge's ids in the other.
            if (!AreNodesEnds(other.StartNodeId, other.EndNodeId)) return false;
            if (!Length.Round(4).IsEqual(other.Length.Round(4))) return false;
            if (NodesIds.Count != other.NodesIds.Count) return false;
            if (NodesIds.Intersect(other.NodesIds).Count()!= NodesIds.Count) return false;

            return true;
        }

        /// <summary>
        /// Reverses the input lists in place, so both edges passed in can end up with reversed node
        /// order. The first chain is turned so the shared node comes last and the second so it
        /// comes first, and Distinct then removes the repeated shared node. For example, [3,2,1]
        /// and [4,3] become [1,2,3] and [3,4] and join into [1,2,3,4].
        /// </summary>
        public static PanelEdge ConnectEges(PanelEdge edge1, PanelEdge edge2)
        {
            var nodesIds1 = edge1.NodesIds;
            var nodesIds2 = edge2.NodesIds;

            if (edge1.StartNodeId == edge2.StartNodeId || edge1.StartNodeId == edge2.EndNodeId)
            {
                nodesIds1.Reverse();
            }

            // StartNodeId and EndNodeId read the list, so this test already sees the first edge
            // after any reversal above.
            if (edge1.EndNodeId == edge2.EndNodeId || edge1.StartNodeId == edge2.EndNodeId)
            {
                nodesIds2.Reverse();
            }

            var joinedNodesIds = new List<int>(nodesIds1);
            joinedNodesIds.AddRange(nodesIds2);
            joinedNodesIds = joinedNodesIds.Distinct().ToList();

            return new PanelEdge(joinedNodesIds);
        }

        public bool AreNodesEnds(int node1Id, int node2Id)
        {
            return (StartNodeId == node1Id && EndNodeId == node2Id)
                    || (StartNodeId == node2Id && EndNodeId == node1Id);
        }

        public bool IsEndNode(int node1Id)
        {
            return StartNodeId == node1Id || EndNodeId == node1Id;
        }

        public bool ContainsNode(int nodeId)
        {
            return new HashSet<int>(NodesIds).Contains(nodeId);
        }

        /// <summary>
        /// True when either end of this edge equals either end of the input edge.
        /// </summary>
        public bool IsEdgeConnectedByOneCorner(PanelEdge inputEdge)
        {
            return StartNodeId == inputEdge.StartNodeId
                || StartNodeId == inputEdge.EndNodeId
                || EndNodeId == inputEdge.StartNodeId
                || EndNodeId == inputEdge.EndNodeId;
        }
    }
}
