/*
 * Selects the mesh elements whose nodes all lie in one plane parallel to a chosen coordinate
 * plane, within a tolerance, or returns the nodes of those elements. Entities chooses between the
 * element result and the node result, and the node result is built from the element pass. The
 * element pass takes the axis normal to the plane and reads the first node's coordinate on that
 * axis. It then requires every other node to fall strictly within Tolerance of that value. Plane
 * and Tolerance are copied by Edit and Clone, compared by Equals, and written by Save after the
 * base data in the same order LoadData reads them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ModelInterface;
using ModelInterface.Node;
using ModelInterface.Selection;

namespace DALTEDOR.Model.Selection
{
	public class ConditionPlane : ConditionBase
	{
		private double _tolerance;
		private CoordinatePlane _plane;

		public double Tolerance
		{
			get
			{
				return _tolerance;
			}
			set
			{
				_tolerance = value;
			}
		}

		public CoordinatePlane Plane
		{
			get
			{
				return _plane;
			}
			set
			{
				_plane = value;
			}
		}

		public override ConditionType Type
		{
			get
			{
				return ConditionType.Planes;
			}
		}

		public ConditionPlane(IModel model) : base(model)
		{

		}

		public override int[] Entities(MeshType meshType, EntityIndexSelector entitySelector, IRecognitionTools recognitionTools)
		{
			if (meshType == MeshType.Element)
				return GetElementIDs();
			else
				return GetNodeIDs();
		}

		/// <summary>
		/// Returns the axis normal to the plane, whose coordinate the nodes must share; for example
		/// Xy gives Z. Any other plane value falls back to X.
		/// </summary>
		private Axis GetAxis()
		{
			switch(Plane)
			{
			case CoordinatePlane.Xy:
				return Axis.Z;
			case CoordinatePlane.Xz:
				return Axis.Y;
			case CoordinatePlane.Yz:
				return Axis.X;
			default:
				return Axis.X;
			}
		}

		/// <summary>
		/// Collects the nodes of every selected element, so a node shared by several selected
		/// elements is added once per element.
		/// </summary>
		private int[] GetNodeIDs()
		{
			List<int> nodeIDs = new List<int>();
			int[] elementIDs = GetElementIDs();
			foreach(int elementId in elementIDs)
			{
				nodeIDs.AddRange(Model.Elements.GetById(elementId).Nodes.Select(node => node.Id));
			}

			return nodeIDs.ToArray();
		}

		private int[] GetElementIDs()
		{
			List<int> elementIDs = new List<int>();
			Axis axis = GetAxis();
			double coordinate = 0;
			foreach (var element in Model.Elements)
			{
				// Stays false for an element with only one node, so such an element is never
				// selected; any node outside the band clears it and stops the scan.
				bool badElem = false;
				foreach (INode node in element.Nodes)
				{
					if(node == element.Nodes.First())
					{
						// The first node sets the reference coordinate for the rest of this
						// element.
						coordinate = node.Xyz[(int)axis];
					}
					else
					if (NodeSatisfyCondition(node, axis, ComparisonOperation.Equal, coordinate))
					{
						badElem = true;
					}
					else
					{
						badElem = false;
						break;
					}
				}

				if (badElem)
					elementIDs.Add(element.Id);
			}

			return elementIDs.ToArray();
		}

		private bool NodeSatisfyCondition(INode node, Axis axis, ComparisonOperation compareOperation, double coordinate)
		{
			switch(compareOperation)
			{
			case ComparisonOperation.Equal:
				// The bounds are strict: with coordinate 5 and tolerance 0.1, a node matches only
				// if 4.9 < value < 5.1, so a tolerance of zero matches nothing.
				return (coordinate - _tolerance < node.Xyz[(int)axis] && node.Xyz[(int)axis] < coordinate + _tolerance);
			default:
				return false;
			}
		}

		private string GetPlaneDesctription()
		{
			switch (Plane)
			{
			case CoordinatePlane.Xy:
				return "XY";
			case CoordinatePlane.Yz:
				return "YZ";
			case CoordinatePlane.Xz:
				return "XZ";
			default:
				return "";
			}
		}

		public override string GetDescription(bool skipFirstSign, IRecognitionTools recognitionTools)
		{
			return String.Format(SharedResources.Properties.Resources.Selector_Plane, OperationToString, GetPlaneDesctription());
		}

		public override string GetItemDescription(bool skipFirstSign, IRecognitionTools recognitionTools)
		{
			return String.Format(SharedResources.Properties.Resources.Selector_Plane, OperationToString, GetPlaneDesctription());
		}

		public override void Edit(ICondition condition)
		{
			ConditionPlane conditionBar = (ConditionPlane)condition;
			Operation = conditionBar.Operation;
			Tolerance = conditionBar.Tolerance;
			Plane = conditionBar.Plane;
		}

		public override Object Clone()
		{
			ConditionPlane newObject = new ConditionPlane(Model);

			newObject.Operation = this.Operation;
			newObject._tolerance = this.Tolerance;
			newObject._plane = this.Plane;

			return newObject;
		}

		public override bool LoadData(BinaryReader binaryReader)
		{
			base.LoadData(binaryReader);

			Plane = (CoordinatePlane)binaryReader.ReadInt32();
			Tolerance = binaryReader.ReadDouble();

			return true;
		}

		public override bool Save(BinaryWriter binaryWriter)
		{
			base.Save(binaryWriter);

			binaryWriter.Write((int)Plane);
			binaryWriter.Write((double)Tolerance);

			return true;
		}

		public override bool Equals(object obj)
		{
			if (!base.Equals(obj))
			{
				return false;
			}
			ConditionPlane otherCondition = (ConditionPlane)obj;
			if (otherCondition.Tolerance != this.Tolerance) return false;
			if (otherCondition.Plane != this.Plane) return false;
			return true;
		}
	}
}
