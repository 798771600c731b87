/*
 * Builds candidate hot-spot locations around a weld node by walking the mesh one and two steps
 * outward through element corner nodes that are not in the weld-node list. FindCandidateHotSpots
 * drives the walk and hands each path to a one-node or two-node handler. The handler measures
 * angles against WeldVector and projected distances, then keeps or drops the path. Derived classes
 * define the wrong-direction measure and the projection through the two abstract methods. Model
 * and WeldVector are settable state read by every geometric helper, so both must be set before
 * searching.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DALTEDOR.Collections.Collections.Entity;
using Common;
using ModelInterface;
using ModelInterface.HotSpotLocationFinder;

namespace DALTEDOR.Model.Tools
{
    public abstract class CandidatePairsFinderBase
    {
        /// <summary>
        /// Upper bound applied both to the derived wrong-direction measure and to the bend angle,
        /// in degrees, between the two sides of a two-node path.
        /// </summary>
        protected const double WrongDirectionTreshold = 70;

        protected const double WarningTreshold = 5;

        public IModel Model { get; set; }

        /// <summary>
        /// Reference direction that every ComputeAngle call measures against.
        /// </summary>
        public double[] WeldVector { get; set; }

        protected CandidatePairsFinderBase(IModel model, double[] weldVector)
        {
            Model = model;
            WeldVector = weldVector;
        }

        /// <summary>
        /// A first-level neighbour that has second-level neighbours yields one entry per
        /// second-level node, each repeating the first node. A neighbour with no further neighbours
        /// yields at most one entry. With no neighbours at all the list is empty.
        /// </summary>
        public List<IHotSpotLocation> FindCandidateHotSpots(
            int weldNodeId,
            List<int> allWeldNodes)
        {
            var candidatePairs = new List<IHotSpotLocation>();
            var nearbyNodeIds = FindAdjacent(weldNodeId, allWeldNodes);
            foreach (var adjacentId in nearbyNodeIds)
            {
                // Ids in allWeldNodes are excluded again at this second level.
                var secondLevelIds = FindAdjacent(adjacentId, allWeldNodes);
                if (secondLevelIds.Count > 0)
                {
                    foreach (var secondLevelAdjId in secondLevelIds)
                    {
                        HandleTwoNodesData(adjacentId, weldNodeId, secondLevelAdjId, candidatePairs);
                    }
                }
                else // if find only one node
                {
                    HandleOneNodeData(adjacentId, weldNodeId, candidatePairs);
                }
            }
            return candidatePairs;
        }

        private void HandleTwoNodesData(int adjacentId, int weldNodeId, int secondLevelAdjId, ICollection<IHotSpotLocation> candidatePairs)
        {
            var angleDegreesFirst = ComputeAngle(weldNodeId, adjacentId);
            var distanceFirst = ComputePerpDistance(weldNodeId, adjacentId, angleDegreesFirst);
            var adjacentNodeFirst = new AdjacentNode(adjacentId, angleDegreesFirst, distanceFirst);

            var angleDegreesSecond = ComputeAngle(adjacentId, secondLevelAdjId);
            var distanceSecond = ComputePerpDistance(adjacentId, secondLevelAdjId, angleDegreesSecond);
            // The second node stores the accumulated distance, first step plus second step;
            // projected steps of 2 and 3 give a Distance of 5.
            var adjacentNodeSecond = new AdjacentNode(secondLevelAdjId, angleDegreesSecond, distanceFirst + distanceSecond);

            // The whole path is dropped when the first node points the wrong way; a measure
            // exactly at the threshold still passes this check.
            if (GetWrongDirectionMeasure(adjacentNodeFirst) > WrongDirectionTreshold)
                return;
            var adjacentNodes = new List<IAdjacentNode>() { adjacentNodeFirst };
            // This is the turn at the first node between the weld-to-first side and the
            // first-to-second side.
            var directionAngle = AngleBetweenSideVectors(weldNodeId, adjacentId, secondLevelAdjId);
            // The second node is added only if both its own measure and the bend are strictly
            // below the threshold; otherwise the location still holds the first node alone.
            if (GetWrongDirectionMeasure(adjacentNodeSecond) < WrongDirectionTreshold &&
                directionAngle < WrongDirectionTreshold)
            {
                adjacentNodes.Add(adjacentNodeSecond);
            }
            candidatePairs.Add(new HotSpotLocation(weldNodeId, adjacentNodes));
        }

        private void HandleOneNodeData(int adjacentId, int weldNodeId, List<IHotSpotLocation> candidatePairs)
        {
            // Distance stays at its default of 0 because no projection is computed for a lone
            // neighbour.
            var adjacentNodeFirst = new AdjacentNode(adjacentId, ComputeAngle(weldNodeId, adjacentId));
            var adjacentNodes = new List<IAdjacentNode>();
            // Written as a negated less-than, so a measure equal to the threshold drops the node,
            // unlike the first-node check in the two-node case.
            if (!(GetWrongDirectionMeasure(adjacentNodeFirst) < WrongDirectionTreshold))
                return;
            adjacentNodes.Add(adjacentNodeFirst);
            candidatePairs.Add(new HotSpotLocation(weldNodeId, adjacentNodes));
        }

        /// <summary>
        /// Computes the angle between two side vectors
        /// </summary>
        private double AngleBetweenSideVectors(int weldNodeId, int adjacentId, int secondLevelAdjId)
        {
            var weldNode = Model.Nodes.GetById(weldNodeId);
            var adjacentNode = Model.Nodes.GetById(adjacentId);
            var secondLevelAdjNode = Model.Nodes.GetById(secondLevelAdjId);
            // The first side runs from the weld node to the adjacent node and the second from the
            // adjacent node to the second-level node, so the result is the turn at the adjacent
            // node.
            var sideVector = new[]
            {
                adjacentNode.X - weldNode.X,
                adjacentNode.Y - weldNode.Y,
                adjacentNode.Z - weldNode.Z
            };
            var secondSideVector = new[]
            {
                secondLevelAdjNode.X - adjacentNode.X,
                secondLevelAdjNode.Y - adjacentNode.Y,
                secondLevelAdjNode.Z - adjacentNode.Z
            };
            return Vector.AngleBetweenVectorsInDegrees(sideVector, secondSideVector);
        }

        /// <summary>
        /// Computes the angle between the weld vector and the pseudo side vector
        /// </summary>
        private double ComputeAngle(int weldNodeId, int adjacentNodeId)
        {
            var weldNode = Model.Nodes.GetById(weldNodeId);
            var adjacentNode = Model.Nodes.GetById(adjacentNodeId);
            var pseudoSideVector = new[]
            {
                adjacentNode.X - weldNode.X,
                adjacentNode.Y - weldNode.Y,
                adjacentNode.Z - weldNode.Z
            };
            return Vector.AngleBetweenVectorsInDegrees(WeldVector, pseudoSideVector);
        }

        /// <summary>
        /// Computes the distance between two nodes projected using the angle
        /// </summary>
        private double ComputePerpDistance(int weldNodeId,
            int adjacentNodeId, double angleDegrees)
        {
            var weldNode = Model.Nodes.GetById(weldNodeId);
            var adjacentNode = Model.Nodes.GetById(adjacentNodeId);
            var pseudoSideVector = new[]
            {
                adjacentNode.X - weldNode.X,
                adjacentNode.Y - weldNode.Y,
                adjacentNode.Z - weldNode.Z
            };
            // Euclidean length of the side; nodes at (0,0,0) and (3,4,0) give 5, which is then
            // handed with the angle to ApplyProjection.
            var sideLength = Math.Sqrt(pseudoSideVector[0] * pseudoSideVector[0] +
                pseudoSideVector[1] * pseudoSideVector[1] +
                pseudoSideVector[2] * pseudoSideVector[2]);
            return ApplyProjection(sideLength, angleDegrees);
        }

        /// <summary>
        /// The base keeps a node only when this score is below WrongDirectionTreshold. Nodes from
        /// the one-node case arrive with Distance 0.
        /// </summary>
        protected abstract double GetWrongDirectionMeasure(IAdjacentNode node);

        /// <summary>
        /// Turns the straight side length and its angle to WeldVector into the distance stored on
        /// the node.
        /// </summary>
        protected abstract double ApplyProjection(double sideLength, double angleDegrees);

        private List<int> FindAdjacent(int nodeId, IEnumerable<int> allWeldNodes)
        {
            var weldNode = Model.Nodes.GetById(nodeId);

            // Only the first CornerNodesCount nodes of each element are taken. For elements with
            // at most three nodes in total, every corner counts; larger elements must report the
            // corner as a neighbour of nodeId. Distinct removes repeats from elements that share a
            // node.
            var adjacentNodeIds = weldNode.Elements
                .SelectMany(elem => elem.Nodes.Take(elem.CornerNodesCount),
                    (elem, nd) => new { elem, nd })
                .Where(a => ((a.elem.Nodes.Count <= 3) || a.elem.AreNodesNeighbours(nodeId, a.nd.Id)) &&
                    !allWeldNodes.Contains(a.nd.Id))
                .Select(a => a.nd.Id)
                .Distinct()
                .ToList();

            return adjacentNodeIds;
        }
    }
}
