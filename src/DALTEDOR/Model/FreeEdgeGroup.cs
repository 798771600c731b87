using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ModelInterface;
using ModelInterface.Elements;
using SharedResources.Properties;

namespace DALTEDOR.Model
{
	public class FreeEdgeGroup
	{
		private readonly List<FreeEdgeItem> _freeEdges;
		private readonly HashSet<IElement> _elements;

		public FreeEdgeGroup()
		{
			_freeEdges = new List<FreeEdgeItem>();
			_elements = new HashSet<IElement>();
		}

		/// <summary>
		/// Adds a FreeEdgeItem to the FreeEdgeGroup.
		/// </summary>
		/// <param name="item">The FreeEdgeItem to add.</param>
		public void AddFreeEdgeItem(FreeEdgeItem item)
		{
			// New items go to the front of the list, so the newest edge is checked first.
			_freeEdges.Insert(0, item);
			_elements.UnionWith(item.Elements);
		}

		/// <summary>
		/// Checks if the FreeEdgeGroup is touching another FreeEdgeItem.
		/// </summary>
		/// <param name="item">The FreeEdgeItem to check against.</param>
		/// <returns>True if the FreeEdgeGroup is touching the FreeEdgeItem, false otherwise.</returns>
		public bool IsTouching(FreeEdgeItem item)
		{
			// The tolerance scales with the length of the new edge: 0.0001 of it.
			double distanceTolerance = 0.0001 * Vector.Length(item.Node1.Xyz, item.Node2.Xyz);

			bool isTouching = false;

			if (_freeEdges.Count == 0)
			{
				// Groups are always built with at least one item, so an empty group here breaks
				// that rule.
				throw new Exception("Group is empty");
			}

			// An edge equal to one already in the group never counts as touching, so it starts a
			// new group instead.
			foreach (FreeEdgeItem freeEdge in _freeEdges)
				if (FreeEdgeItem.AreSameEdges(freeEdge, item))
					return false; // If the edges are the same there is no need to add this item

			if (!isTouching)
			{
				foreach (FreeEdgeItem freeEdge in _freeEdges)
					if (!(freeEdge.Node1 != item.Node1 && freeEdge.Node1 != item.Node2 && freeEdge.Node2 != item.Node1 && freeEdge.Node2 != item.Node2 &&
					     !(Vector.Length(freeEdge.Node1.Xyz, item.Node1.Xyz) <= distanceTolerance) && !(Vector.Length(freeEdge.Node1.Xyz, item.Node2.Xyz) <= distanceTolerance) &&
					     !(Vector.Length(freeEdge.Node2.Xyz, item.Node1.Xyz) <= distanceTolerance)) || Vector.Length(freeEdge.Node2.Xyz, item.Node2.Xyz) <= distanceTolerance)
					{
						isTouching = true;
						break;
					}
			}

			return isTouching;
		}

		/// <summary>
		/// Merges multiple FreeEdgeGroups into a single FreeEdgeGroup.
		/// </summary>
		/// <param name="freeEdgeGroups">The list of FreeEdgeGroups to merge.</param>
		/// <returns>The merged FreeEdgeGroup.</returns>
		public static FreeEdgeGroup MergeGroups(List<FreeEdgeGroup> freeEdgeGroups)
		{
			FreeEdgeGroup newGroup = new FreeEdgeGroup();
			foreach (FreeEdgeGroup group in freeEdgeGroups)
			{
				// Items and elements of all groups are combined; the element set drops duplicates.
				newGroup._freeEdges.AddRange(group._freeEdges);
				newGroup._elements.UnionWith(group._elements);
			}
			return newGroup;
		}

		/// <summary>
		/// Returns a string representation of the FreeEdgeGroup.
		/// </summary>
		/// <returns>A string representation of the FreeEdgeGroup.</returns>
		public override string ToString()
		{
			// The title shows the number of distinct elements, not the number of edges.
			return string.Format(Resources.FreeEdgeGroupTitle, _elements.Count);
		}

		/// <summary>
		/// Gets a list of IDs for each element in the collection.
		/// </summary>
		/// <returns>A list of integers representing the IDs of each element.</returns>
		public List<int> Ids
		{
			get { return _elements.ToList().ConvertAll(entry => entry.Id); }
		}

	}

}
