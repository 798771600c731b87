/*
 * Data holders for candidate hot spots: a weld node id with its list of adjacent nodes, and each
 * adjacent node with an id, an angle and a distance. The pair finder fills these with the angle to
 * its weld vector and the projected distance. Both types have public setters and a text form for
 * display.
 */
using DALTEDOR.Collections.Collections.Entity;
using System.Collections.Generic;
using System.Text;
using ModelInterface.HotSpotLocationFinder;

namespace DALTEDOR.Model.Tools
{
    public class HotSpotLocation : IHotSpotLocation
    {
        public int WeldNodeId { get; set; }

        public List<IAdjacentNode> AdjacentNodes { get; set; }

        /// <summary>
        /// The empty form uses weld node 0 and a new empty list, so AdjacentNodes is not null after
        /// construction.
        /// </summary>
        public HotSpotLocation()
        {
            WeldNodeId = 0;
            AdjacentNodes = new List<IAdjacentNode>();
        }

        public HotSpotLocation(int weldNodeId, List<IAdjacentNode> nearbyNodesToWeldNode)
        {
            WeldNodeId = weldNodeId;
            // Keeps the caller's list instance, so later changes to that list show up here.
            AdjacentNodes = nearbyNodesToWeldNode;
        }
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendLine($"{WeldNodeId} -> [");
            foreach (IAdjacentNode node in AdjacentNodes)
            {
                builder.AppendLine($"{node} ");
            }
            builder.AppendLine("]");
            return builder.ToString();
        }
    }

    public class AdjacentNode : IAdjacentNode
    {
        public int Id { get; set; }

        public double Angle { get; set; }

        public double Distance { get; set; }

        /// <summary>
        /// Angle and distance default to 0, which is what a lone neighbour from the one-node case
        /// ends up with.
        /// </summary>
        public AdjacentNode(int id, double angle = 0, double distance = 0)
        {
            Id = id;
            Angle = angle;
            Distance = distance;
        }

        public override string ToString()
        {
            // Distance is not printed, and the angle is rounded to two places, so 45.678 prints as
            // "45.68".
            return $"(Id: {Id}, Angle: {Angle:F2})";
        }
    }
}
