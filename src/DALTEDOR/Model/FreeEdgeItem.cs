using System.Collections.Generic;
using Common;
using ModelInterface;
using ModelInterface.Elements;
using ModelInterface.Node;
using SharedResources.Properties;

namespace DALTEDOR.Model
{
	public class FreeEdgeItem
	{
		/// <summary>
		/// Relative tolerance: positions closer than this fraction of the edge length count as
		/// equal. Example: edge length 10 gives 0.001.
		/// </summary>
		private const double Epsilon = 0.0001;

		/// <summary>
		/// Gets the first node of the edge.
		/// </summary>
		/// <returns>The first node of the edge.</returns>
		public INode Node1 { get; }

		/// <summary>
		/// Gets the second node of the edge.
		/// </summary>
		public INode Node2 { get; }

		/// <summary>
		/// Gets the elements associated with the entity.
		/// </summary>
		/// <returns>A list of elements.</returns>
		public List<IElement> Elements { get; }

		/// <summary>
		/// Gets the type of the entity.
		/// </summary>
		/// <returns>The entity type of the free edge.</returns>
		public FreeEdgeType EntityType { get; }

		/// <summary>
		/// Checks if the given nodes are the same edge.
		/// </summary>
		/// <param name="node1">The first node.</param>
		/// <param name="node2">The second node.</param>
		/// <returns>True if the nodes are the same edge, otherwise false.</returns>
		public bool SameEdge(INode node1, INode node2)
		{
			// Check for the same exact IDs
			if (node1.Id == Node1.Id & node2.Id == Node2.Id || node1.Id == Node2.Id & node2.Id == Node1.Id) return true;

			// If not then check for distance
			double distTolerance = Epsilon * Vector.Length(Node1.Xyz, Node2.Xyz);
			if (Vector.Length(node1.Xyz, Node1.Xyz) <= distTolerance && Vector.Length(node2.Xyz, Node2.Xyz) <= distTolerance || // Check for same order
				 Vector.Length(node1.Xyz, Node2.Xyz) <= distTolerance && Vector.Length(node2.Xyz, Node1.Xyz) <= distTolerance // Check for same opposite
				) return true;

			return false;
		}

		/// <summary>
		/// Compares two FreeEdgeItems to check if they are the same edge.
		/// </summary>
		/// <param name="edge1">The first FreeEdgeItem to compare.</param>
		/// <param name="edge2">The second FreeEdgeItem to compare.</param>
		/// <returns>True if the edges are the same, otherwise false.</returns>
		public static bool AreSameEdges(FreeEdgeItem edge1, FreeEdgeItem edge2)
		{
			// Compare exact nodes
			if (edge1.Node1.Id == edge2.Node1.Id & edge1.Node2.Id == edge2.Node2.Id || edge1.Node1.Id == edge2.Node2.Id & edge1.Node2.Id == edge2.Node1.Id) return true;

			// Compare nodes near
			double distTolerance = Epsilon * Vector.Length(edge1.Node1.Xyz, edge1.Node2.Xyz);
			if (Vector.Length(edge1.Node1.Xyz, edge2.Node1.Xyz) <= distTolerance && Vector.Length(edge1.Node2.Xyz, edge2.Node2.Xyz) <= distTolerance || // Check for same order
				 Vector.Length(edge1.Node1.Xyz, edge2.Node2.Xyz) <= distTolerance && Vector.Length(edge1.Node2.Xyz, edge2.Node1.Xyz) <= distTolerance // Check for the same opposite
				) return true;

			return false;
		}

		public void AddElement(List<IElement> els)
		{
			foreach (IElement element in els)
			{
				Elements.Add(element);
			}
		}

		/// <summary>
		/// Gets the list of IDs for each element in the collection.
		/// </summary>
		/// <returns>A list of integers representing the IDs of each element.</returns>
		public List<int> Ids
		{
			get
			{
				// Edge items report element ids; coincident-node items report their two node ids.
				return EntityType == FreeEdgeType.EdgeWithHangingNodes || EntityType == FreeEdgeType.EdgeOfCoincidentNodes
				? Elements.ConvertAll(entry => entry.Id) : new List<int> { Node1.Id, Node2.Id };
			}
		}

		/// <summary>
		/// Returns a string representation of the FreeEdgeItem.
		/// </summary>
		/// <returns>A string representation of the FreeEdgeItem.</returns>
		public override string ToString()
		{
			return string.Format(Resources.FreeEdgeItemToString, Node1.Id, Node2.Id);
		}

		/// <summary>
		/// The list passed in is kept, not copied, so later AddElement calls change it.
		/// </summary>
		public FreeEdgeItem(FreeEdgeType type, INode node1, INode node2, List<IElement> elements)
		{
			EntityType = type;
			Node1 = node1;
			Node2 = node2;
			Elements = elements;
		}

		public FreeEdgeItem(INode node1, INode node2)
		{
			EntityType = FreeEdgeType.CoincidentNodes;
			Node1 = node1;
			Node2 = node2;
			Elements = new List<IElement>();
		}

	}

}
