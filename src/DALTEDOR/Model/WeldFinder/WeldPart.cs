/*
 * Models one segment of a weld, the part that lies on a single group of mesh elements, and derives
 * its geometry from the model. AnalyzeParameters is the main entry point: it finds the welded
 * nodes, builds the local axes, sums the length, reads the min and max plate thickness and places
 * the origin, then rebuilds the title from that origin. Hot-spot stress points are built per
 * element corner from HotSpotParameters and the third local axis. GetHotSpotReferencePoints caches
 * them until the parameters are replaced or a recalculation is forced. Edit copies every stored
 * field; Clone and the source constructor both go through it.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using Common;
using Common.Geometry;
using CommonInterfaces;
using Entity.Elements;
using Entity.Shapes;
using ModelInterface;
using ModelInterface.Elements;
using ModelInterface.HotSpotLocationFinder;
using ModelInterface.Node;
using ModelInterface.Weld_Finder;
using DALTEDOR.Collections.Collections;
using DALTEDOR.Collections.Collections.Entity;
using SharedResources;
using SharedResources.Properties;
using ModelInterface.Property;
using DALTEDOR.Model.Tools;

namespace DALTEDOR.Model.WeldFinder
{
	public class WeldPart : EntityIdTitle, IWeldPart, ICloneable
	{
		#region Public properties

		public bool IsUserModified { get; set; }

		public bool IsWelded { get; set; }

		public SingleFilletWeldSide SingleFilletWeldSide { get; set; }

		#endregion
		public IWeld ParentWeld { get; set; }

		public float WeldPartOriginalThickness { get; set; }

		public bool IsUserDefinedLength { get; set; }

		public float Length { get; set; }

		/// <summary>
		/// Prints Length.Truncate(3) unless that result is zero, in which case the raw Length is
		/// printed so a tiny nonzero length is not shown as zero. A user-defined length gets a
		/// trailing "*".
		/// </summary>
		public string LengthDescription
		{
			get
			{
				return IsUserDefinedLength
					? ((Length.Truncate(3)).IsZero() ? Length.ToString() : Length.Truncate(3).ToString()) + "*"
					: (Length.Truncate(3)).IsZero() ? Length.ToString() : Length.Truncate(3).ToString();
			}
		}

		/// <summary>
		/// Distinct element ids of this part, filled by the full constructor. UpdateElementsIDs
		/// replaces this list with a new instance, so code holding the old reference will not see
		/// later changes.
		/// </summary>
		public List<int> ElementIds { get; set; } = new List<int>();

		public List<int> NodeIds { get; set; } = new List<int>();

		/// <summary>
		/// -1 means no user override; GetWeldPartThickness then falls back to
		/// WeldPartOriginalThickness. Every reset path restores -1.
		/// </summary>
		public float WeldPartUserDefinedThickness { get; set; } = -1f;

		public WeldType WeldType { get; set; } = WeldType.None;

		private double[] _origin = new double[3];
		/// <summary>
		/// Returns the live array, so a caller that writes into it moves the origin without going
		/// through SetOrigin and without updating Title.
		/// </summary>
		public double[] Origin { get { return _origin; } }

		/// <summary>
		/// Local axes in fixed slots. The order depends on how GetCoordinateSystem built them, but
		/// slot 2 is always read as the axis along which origin shifts and hot-spot points are laid
		/// out.
		/// </summary>
		protected Vector[] _csys = new Vector[3];

		public Vector[] CoordinateSystemVectors { get { return _csys; } }

		/// <summary>
		/// True when the array is missing, has a length other than 3, or has any null slot. The
		/// reset methods make it true because they replace _csys with a new array of three nulls.
		/// </summary>
		public bool IsCsysEmpty => !(_csys != null && _csys.Length == 3) || _csys.Any(cs => cs == null);

		/// <summary>
		/// Coordinates are rounded to two decimals. This short form is built into Title by
		/// UpdateTitle.
		/// </summary>
		public string OriginShortDescritpion => "[" + Math.Round(_origin[0], 2) + "; " + Math.Round(_origin[1], 2) + "; " + Math.Round(_origin[2], 2) + "]";
		public string OriginFullDescritpion => "[X=" + Math.Round(_origin[0], 2) + "; Y=" + Math.Round(_origin[1], 2) + "; Z=" + Math.Round(_origin[2], 2) + "]";

		private IHotSpotParameters _hotSpotParameters = null;

		/// <summary>
		/// Keyed by weld node id. Each value's [0] and [1] entries are adjacent nodes, and an Id of
		/// 0 in [1] marks that entry as absent (see GetHotSpotLocation).
		/// </summary>
		public IDictionary<int, IAdjacentNode[]> HotSpotNodesData { get; set; } = new Dictionary<int, IAdjacentNode[]>();

		public bool ІsSingleThickness => _isSingleThickness;

		/// <summary>
		/// Replacing the parameters clears the cache flag, so the next GetHotSpotReferencePoints
		/// call recomputes instead of returning points built from the old parameters.
		/// </summary>
		public IHotSpotParameters HotSpotParameters
		{
			get => _hotSpotParameters;
			set
			{
				_hotSpotParameters = value;
				_hotSpotDataCalculated = false;
			}
		}

		#region WeldPartDescription
		/// <summary>
		/// With an override the text shows the user value followed by the original value in
		/// brackets. Otherwise it shows the bare original when all elements share one thickness.
		/// When they don't, it adds the minimum label, because AnalyzeParameters stores the minimum
		/// in WeldPartOriginalThickness.
		/// </summary>
		public string WeldPartThicknessDescription
		{
			get
			{
				if (WeldPartUserDefinedThickness != -1f)
				{
					return (string.Format("{0} ({1}: {2})", WeldPartUserDefinedThickness, Resources.PF_Original, Convert.ToString(WeldPartOriginalThickness)));

				}
				if (_isSingleThickness)
				{
					return Convert.ToString(WeldPartOriginalThickness);
				}
				return Resources.PF_Min + " = " + Convert.ToString(WeldPartOriginalThickness);
			}
		}

		public string WeldTypeDescription
		{
			get
			{
				switch (WeldType)
				{
					case WeldType.None:
						return "None";
					case WeldType.DoubleFullPenetration:
						return "Double full penetration";
					case WeldType.DoublePartialPenetration:
						return "Double partial penetration";
					case WeldType.DoubleFillet:
						return "Double fillet";
					case WeldType.SingleFillet:
						return "Single fillet";
					default:
						return "";
				}
			}
		}

		/// <summary>
		/// The side is only meaningful for single fillet welds. Every other type yields an empty
		/// string, even though SingleFilletWeldSide keeps its stored value.
		/// </summary>
		public string SingleFilletWeldSideDescription
		{
			get
			{
				switch (WeldType)
				{
					case WeldType.SingleFillet:
						return SingleFilletWeldSide.GetDescription();
					default:
						return "";
				}
			}
		}

		public string CsysDescription
		{
			get
			{
				// Assumes all three axes are present. After a reset, _csys holds nulls until
				// GetCoordinateSystem or SetCoordinateSystem refills it.
				double[] euler=CoordinateSystemConverter.GetEulerAnglesByRotationalAxesDegrees(_csys);
				return "Rotation [" + euler[0] + "; " + euler[1] + "; " + euler[2] + "]";
			}
		}
		
		#endregion

		#region Weld Dimensions

		private float _throatThickness = 0.0f;

		private float _r = 0.0f;

		private float _s = 0.0f;

		private float _h = 0.0f;

		private float _alpha = 0.0f;

		public float R
		{
			get
			{
				return _r;
			}
			set
			{
				_r = value;
			}
		}


		public float S
		{
			get
			{
				return _s;
			}
			set
			{
				_s = value;
			}
		}


		public float H
		{
			get
			{
				return _h;
			}
			set
			{
				_h = value;
			}
		}


		public float Alpha
		{
			get
			{
				return _alpha;
			}
			set
			{
				_alpha = value;
			}
		}

		/// <summary>
		/// Degrees to radians: 45 gives about 0.785.
		/// </summary>
		public float AlphainRadians
		{
			get
			{
				return (float)(_alpha * Math.PI / 180);
			}
		}


		public float ThroatThickness
		{
			get
			{
				return _throatThickness;
			}
			set
			{
				_throatThickness = value;
			}
		}
		#endregion

		/// <summary>
		/// The effective thickness: the user override when one is set (anything other than -1),
		/// otherwise the value derived from the elements.
		/// </summary>
		public float GetWeldPartThickness()
		{
			if (WeldPartUserDefinedThickness == -1f)
				return WeldPartOriginalThickness;
			else
				return WeldPartUserDefinedThickness;
		}

		/// <summary>
		/// The user branch drops the override back to -1 when it matches the original within
		/// IsEqualPercents and the part has a single thickness. For example, original 10, single
		/// thickness, user 10 stores -1, and the description shows plain 10. The non-user branch
		/// replaces the original and always clears the override.
		/// </summary>
		public void SetWeldPartThickness(bool isUserDefined, float value)
		{
			if (isUserDefined)
			{
				WeldPartUserDefinedThickness = value;
				if (WeldPartUserDefinedThickness.IsEqualPercents(WeldPartOriginalThickness) && _isSingleThickness)
				{
					WeldPartUserDefinedThickness = -1f;
				}
			}
			else
			{
				WeldPartOriginalThickness = value;
				WeldPartUserDefinedThickness = -1f;
			}
		}

		/// <summary>
		/// Vacuously true for a part with no elements that resolve in the model, since All on an
		/// empty list returns true.
		/// </summary>
		public bool GetIsPartLinear(IModel model)
		{
			List<IElement> elements = model.Elements.GetEntities(ElementIds);
			return elements.All(element => element.IsLineElement);
		}

		public string IsWeldedDescription => IsWelded ? Resources.Yes : Resources.No;

		public WeldPart(int id) : base(id)
		{
			for (int i = 0; i < _csys.Length; i++)
			{
				_csys[i] = new Vector();
			}
		}

		/// <summary>
		/// Fields come only from Edit. If the source is not a WeldPart, Edit copies nothing beyond
		/// the base, and the axis slots stay null.
		/// </summary>
		public WeldPart(IEntityIdTitle source) : base(source.Id)
		{
			Edit(source as IEntityId);
		}

		/// <summary>
		/// Duplicate ids are removed before storing, so ElementIds and NodeIds hold each id once.
		/// </summary>
		public WeldPart(int id, string title, IWeld parentWeld, List<int> elementIds, List<int> nodeIds, bool isWelded, string description = "")
			: base(id, title, description)
		{
			ParentWeld = parentWeld;
			ElementIds.AddRange(elementIds.Distinct());
			NodeIds.AddRange(nodeIds.Distinct());
			IsWelded = isWelded;
			// Starts each axis as a separate default Vector so none of the slots is null.
			for (int i = 0; i < _csys.Length; i++)
			{
				_csys[i] = new Vector();
			}
		}

		/// <summary>
		/// The order of steps matters. The welded nodes are the corner nodes of this part's
		/// elements that also belong to the parent weld. Only more than two of them need ordering
		/// into a chain, because CalculateLength sums consecutive pairs. Min and max thickness set
		/// the single-thickness flag. The title is rebuilt last because it embeds the origin
		/// computed just before.
		/// </summary>
		public void AnalyzeParameters(IModel model)
		{
			HashSet<int> weldNodesSet = new HashSet<int>(ParentWeld.NodeIDs);
			List<int> weldedNodeIds = model.GetCornerNodesByElements(ElementIds).Where(nodeId => weldNodesSet.Contains(nodeId)).ToList();

			if (weldedNodeIds.Count > 2)
			{
				weldedNodeIds = model.GetOrderedNodes(weldedNodeIds, new HashSet<int>(ElementIds));
			}
			GetCoordinateSystem(model);
			Length = (float)CalculateLength(model, weldedNodeIds);
			WeldPartOriginalThickness = (float)GetWeldPartThickness(model, MinMaxType.Min);
			float value = (float)GetWeldPartThickness(model, MinMaxType.Max);
			_isSingleThickness = WeldPartOriginalThickness.IsEqual(value);
			CalculateOrigin(model, weldedNodeIds);
			UpdateTitle();
		}

		/// <summary>
		/// Only acts on shell-topology welds. It moves the origin along local axis 2 by half the
		/// mean thickness of the perpendicular sibling parts. For example, perpendicular
		/// thicknesses 10 and 14 give a mean of 12 and a 6-unit shift. With no perpendicular parts
		/// the shift is 0, but the origin is still rounded and the title rebuilt through SetOrigin.
		/// </summary>
		public void ShiftOriginOnNeighborPartsThickness(IModel model)
		{
			if (ParentWeld.WeldTopologyType == WeldTopologyType.Shell)
			{
				IWeldPart[] perpendWeldParts = ParentWeld.GetPerpendicularWeldParts(this, model).ToArray();
				float medianThickness = perpendWeldParts.Length != 0 ? perpendWeldParts.Average(wp => wp.WeldPartOriginalThickness) / 2 : 0;
				SetOrigin((new Location(_origin) + new Location(CoordinateSystemVectors[2].Xyz) * medianThickness).Xyz.Round(6));
			}
		}

		/// <summary>
		/// The origin is the average of the welded node coordinates. For face elements that have a
		/// plate offset, each element's normal scaled by its offset is averaged separately and
		/// added on top. For example, one element with normal (0,0,1) and offset 2 raises the
		/// origin by (0,0,2). Elements with zero offset are excluded, so they do not dilute the
		/// average.
		/// </summary>
		public void CalculateOrigin(IModel model, List<int> weldedNodeIds)
		{
			double[] weldOrigin = model.GetNodesAverageCoordinate(weldedNodeIds, ModelInterface.MeshType.Node);

			//смещение узлов сварки из-за плоскостности элементов
			Vector[] planeWeldOffsets = model.Elements.GetEntities(ElementIds)
				.OfType<FemFaceElement>()
				.Where(e => e.PlateOffset.IsNotZero())
				.Select(fe => new Vector(fe.GetNormal(), false) * fe.PlateOffset)
				.ToArray();
			if (!planeWeldOffsets.Any())
			{
				_origin = weldOrigin;
				return;
			}
			double xOffset = planeWeldOffsets.Average(a => a.X);
			double yOffset = planeWeldOffsets.Average(a => a.Y);
			double zOffset = planeWeldOffsets.Average(a => a.Z);
			_origin = new[]
			{
				weldOrigin[0] + xOffset,
				weldOrigin[1] + yOffset,
				weldOrigin[2] + zOffset
			};
		}

		/// <summary>
		/// Clears dimensions, weld type, length, thickness and geometry before recomputing. Any
		/// user edits to these are lost.
		/// </summary>
		public void ReAnalyzeParameters(IModel model)
		{
			ResetParameters();
			AnalyzeParameters(model);
		}

		/// <summary>
		/// Unlike ResetParameters, this keeps WeldType, the R/S/H/Alpha/throat dimensions and
		/// Length.
		/// </summary>
		public void ResetDimensionsAndCsys()
		{
			_origin = new double[3];
			_csys = new Vector[3];
			_isSingleThickness = false;
			WeldPartOriginalThickness = 0;
			WeldPartUserDefinedThickness = -1f;
			IsUserModified = false;
			IsUserDefinedLength = false;
		}

		private void ResetParameters()
		{
			IsUserModified = false;
			IsUserDefinedLength = false;
			WeldType = WeldType.None;
			R = 0;
			S = 0;
			H = 0;
			Alpha = 0;
			ThroatThickness = 0;
			Length = 0;
			WeldPartOriginalThickness = 0;
			WeldPartUserDefinedThickness = -1f;
			_origin = new double[3];
			// Leaves three null slots. AnalyzeParameters fills them again through
			// GetCoordinateSystem.
			_csys = new Vector[3];
			_isSingleThickness = false;
		}

		private void UpdateTitle()
		{
			Title = "Weld Part " + ParentWeld.Id + "." + Id + " " + OriginShortDescritpion;
		}

		/// <summary>
		/// Sums straight-line distances between consecutive nodes in list order, so the list must
		/// already be ordered along the weld. For example, (0,0,0) → (3,4,0) → (3,4,12) gives 5 +
		/// 12 = 17. Fewer than two nodes gives 0.
		/// </summary>
		public virtual double CalculateLength(IModel model, List<int> weldedNodeIds)
		{
			double length = 0;
			for (int i = 0; i < weldedNodeIds.Count - 1; i++)
			{
				INode node1 = model.Nodes.GetById(weldedNodeIds[i]);
				INode node2 = model.Nodes.GetById(weldedNodeIds[i + 1]);
				length += Vector.Length(node1.Xyz, node2.Xyz);
			}
			return length;
		}

		/// <summary>
		/// Collects T1 from thickness properties, or the shape thickness for shaped properties
		/// whose first shape supports it. Elements that are missing from the model or have neither
		/// property are skipped. For example, values 10, 8 and 12 give 8 for Min and 12 for Max. No
		/// usable values give 0.
		/// </summary>
		public virtual double GetWeldPartThickness(IModel model, MinMaxType minMaxType)
		{
			List<double> thicknessValue = new List<double>();
			foreach (int elementId in ElementIds)
			{
				IElement el = model.Elements.GetById(elementId);
				if (el == null)
				{
					continue;
				}
				IThickness thk = el.Property as IThickness;
				if (thk != null)
				{
					thicknessValue.Add((float)thk.T1);
				}
				else
				{
					IWeldedShapeThickness shapeThickness = (el.Property as IShapedProperty)?.ShapeA as IWeldedShapeThickness;
					if (shapeThickness != null)
					{
						thicknessValue.Add(shapeThickness.GetThickness());
					}
				}
			}
			if (thicknessValue.Count == 0)
				return 0;
			if (minMaxType == MinMaxType.Max)
				return thicknessValue.Max();
			return thicknessValue.Min();
		}

		/// <summary>
		/// Axis 0 always runs along the whole parent weld, pointing from its last node towards its
		/// first.
		/// </summary>
		public virtual void GetCoordinateSystem(IModel model)
		{
			//ищем одну из боковых координатных осей, касательную к линии сварного шва
			Vector emptyVector = new Vector(0, 0, 0, false);
			// Line-element parts have no plane of their own. The normal comes from the first other
			// part of the same weld, giving axes {weld direction, cross product, borrowed normal}.
			// A part that is the only one in its weld gets three zero axes.
			if (GetIsPartLinear(model))
			{
				List<IWeldPart> otherParts = ParentWeld.WeldParts.Where(part => part.Id != Id).ToList();
				if (otherParts.Count == 0)
				{
					// All three slots refer to the same zero Vector instance.
					_csys = new[] { emptyVector, emptyVector, emptyVector };
					return;
				}
				INode neighborNode0 = model.Nodes.GetById(ParentWeld.NodeIDs[0]);
				INode neighborNode1 = model.Nodes.GetById(ParentWeld.NodeIDs[ParentWeld.NodeIDs.Count - 1]);
				Vector v0 = new Vector(neighborNode0.X - neighborNode1.X, neighborNode0.Y - neighborNode1.Y,
															 neighborNode0.Z - neighborNode1.Z, true);
				Vector vNormal = new Vector(otherParts[0].GetPlaneNormal(model), false);
				Vector vCross = new Vector(CFunctionsCurvesAndPoints.CrossProductVector3D(v0.Xyz, vNormal.Xyz), true);
				_csys = new[] { v0, vCross, vNormal };
				return;
			}
			// For face elements, the code looks for an in-plane direction perpendicular to the
			// weld that points from the weld line towards the element's off-weld corner nodes.
			HashSet<int> parentNodesSet = new HashSet<int>(ParentWeld.NodeIDs);
			INode node0 = model.Nodes.GetById(ParentWeld.NodeIDs[0]);
			INode node1 = model.Nodes.GetById(ParentWeld.NodeIDs[ParentWeld.NodeIDs.Count - 1]);
			Vector v0_ = new Vector(node0.X - node1.X, node0.Y - node1.Y, node0.Z - node1.Z, true);
			int[] weldNodeIds = model.GetCornerNodesByElements(ElementIds)
				.Where(nodeId => !parentNodesSet.Contains(nodeId)).ToArray();
			// Every corner node lies on the weld, so no side direction exists. Three zero axes are
			// stored, again as one shared instance.
			if (weldNodeIds.Length == 0)
			{
				_csys = new[] { emptyVector, emptyVector, emptyVector };
				return;
			}
			Vector v0Side = new Vector();
			// Only elements with exactly two corner nodes on the weld qualify. The first off-weld
			// corner is projected onto that edge line. For example, edge nodes t2 = (0,0,0) and t1
			// = (1,0,0) with off-weld corner w = (0.3,2,0) give a foot point of (0.3,0,0) and a
			// side vector along +Y.
			foreach (int weldElementId in ElementIds)
			{
				IElement weldElement = model.Elements.GetById(weldElementId);
				int[] tempNodes = weldElement.GetCornerNodesIds().Where(nodeId => parentNodesSet.Contains(nodeId)).ToArray();
				if (tempNodes.Length != 2) continue;
				int[] weldNodes = weldElement.GetCornerNodesIds().Except(tempNodes).ToArray();
				if (weldNodes.Length == 0)
				{
					continue;
				}
				INode tnode1 = model.Nodes.GetById(tempNodes[0]);
				INode tnode2 = model.Nodes.GetById(tempNodes[1]);
				INode wNode = model.Nodes.GetById(weldNodes[0]);
				Vector tv1 = new Vector(tnode1.X - tnode2.X, tnode1.Y - tnode2.Y, tnode1.Z - tnode2.Z, true);
				Vector half = new Vector(wNode.X - tnode2.X, wNode.Y - tnode2.Y, wNode.Z - tnode2.Z, true);
				double tempAngle = Vector.AngleBetweenVectorsInDegrees(tv1, half);
				// Rejects off-weld corners lying almost on the edge line (within 1° of it). Their
				// foot point would nearly coincide with the corner, leaving a degenerate side
				// vector.
				if (!(tempAngle > 1 && tempAngle < 179)) continue;
				double angle = tempAngle * (Math.PI / 180);
				double endlessCorrValue = Vector.Length(wNode.Xyz, tnode2.Xyz) * Math.Cos(angle);
				Vector endlessVector = new Vector(tv1[0] * endlessCorrValue, tv1[1] * endlessCorrValue,
																					tv1[2] * endlessCorrValue, false);
				double[] endCoord = { tnode2.X + endlessVector.X, tnode2.Y + endlessVector.Y, tnode2.Z + endlessVector.Z };
				v0Side = new Vector(wNode.X - endCoord[0], wNode.Y - endCoord[1], wNode.Z - endCoord[2], true);
				double tempAngle2 = Vector.AngleBetweenVectorsInDegrees(v0Side, v0_);
				// The side vector is accepted only if it is within 0.1° of perpendicular to the
				// weld direction. Otherwise it is zeroed and the next element is tried, so the
				// first good element wins.
				if (tempAngle2 < 89.9 || tempAngle2 > 90.1)
				{
					v0Side = emptyVector;
				}
				else
				{
					break;
				}
			}

			// No element gave a usable side direction, so the first shell element's plane normal
			// is used instead. Note the slot order {weld, normal, cross} differs from the side
			// case {weld, cross, side}. Axis 2 is therefore the in-plane cross direction here and
			// the side direction otherwise.
			if (v0Side.X.IsZero() && v0Side.Y.IsZero() && v0Side.Z.IsZero())
			{
				double[] normalVector = GetPlaneNormal(model);
				Vector vNormal = new Vector(normalVector, false);
				Vector vCross = new Vector(CFunctionsCurvesAndPoints.CrossProductVector3D(v0_.Xyz, vNormal.Xyz), true);
				_csys = new[] { v0_, vNormal, vCross };

			}
			else
			{
				Vector vCross = new Vector(CFunctionsCurvesAndPoints.CrossProductVector3D(v0Side.Xyz, v0_.Xyz), true);
				_csys = new[] { v0_, vCross, v0Side };
			}

			// Rounds each axis to six decimals so near-zero noise does not show in the Euler
			// description or break IsContentEqual comparisons.
			foreach (var vector in _csys)
			{
				vector.RoundValues(6);
			}
		}

		/// <summary>
		/// Arrays of any length other than 3 are ignored silently. Each vector is cloned, so later
		/// changes to the caller's vectors do not reach this part.
		/// </summary>
		public void SetCoordinateSystem(Vector[] csys)
		{
			if (csys.Length != 3) return;
			for (int i = 0; i < _csys.Length; i++)
			{
				_csys[i] = csys[i].Clone();
			}
		}

		/// <summary>
		/// Copies the values into the existing origin array and rebuilds Title, since the title
		/// embeds the origin. Arrays of any length other than 3 are ignored.
		/// </summary>
		public void SetOrigin(double[] origin)
		{
			if (origin.Length != 3) return;
			for (int i = 0; i < _csys.Length; i++)
			{
				_origin[i] = origin[i];
			}
			UpdateTitle();
		}

		#region Overrides of EntityIdTitle

		/// <summary>
		/// base.Edit runs first for the inherited fields. A subject that is not a WeldPart stops
		/// there. The id lists and the origin are copied into this object's existing instances.
		/// Axes and hot-spot parameters are cloned, so the two parts share no mutable geometry.
		/// Assigning HotSpotParameters through its setter also marks the cached hot-spot data as
		/// stale.
		/// </summary>
		public override void Edit(IEntityId subject)
		{
			base.Edit(subject);
			WeldPart source = subject as WeldPart;
			if (source == null) return;
			Title = source.Title;
			Description = source.Description;
			ParentWeld = source.ParentWeld;
			IsWelded = source.IsWelded;
			ThroatThickness = source.ThroatThickness;
			R = source.R;
			S = source.S;
			H = source.H;
			Alpha = source.Alpha;
			_isSingleThickness = source._isSingleThickness;
			WeldPartUserDefinedThickness = source.WeldPartUserDefinedThickness;
			WeldPartOriginalThickness = source.WeldPartOriginalThickness;
			Length = source.Length;
			WeldType = source.WeldType;
			IsUserModified = source.IsUserModified;
			IsUserDefinedLength = source.IsUserDefinedLength;
			ElementIds.Clear();
			ElementIds.AddRange(source.ElementIds);
			NodeIds.Clear();
			NodeIds.AddRange(source.NodeIds);
			for (int i = 0; i < _origin.Length; i++)
			{
				_origin[i] = source.Origin[i];
			}
			for (int i = 0; i < CoordinateSystemVectors.Length; i++)
			{
				CoordinateSystemVectors[i] = source.CoordinateSystemVectors[i]?.Clone();
			}
			HotSpotParameters = source.HotSpotParameters?.CloneDirectT();
			SingleFilletWeldSide = source.SingleFilletWeldSide;
		}

		/// <summary>
		/// Copies only the user-facing dimensions, type and flags. Geometry, thickness and element
		/// lists stay as they are, so dimensions can be carried over to a part with a different
		/// shape.
		/// </summary>
		public void CopyDimensions(IWeldPart sourceWeldPart)
		{
			WeldType = sourceWeldPart.WeldType;
			R = sourceWeldPart.R;
			S = sourceWeldPart.S;
			H = sourceWeldPart.H;
			ThroatThickness = sourceWeldPart.ThroatThickness;
			Alpha = sourceWeldPart.Alpha;
			IsWelded = sourceWeldPart.IsWelded;
			IsUserModified = sourceWeldPart.IsUserModified;
			IsUserDefinedLength = sourceWeldPart.IsUserDefinedLength;
			Length = sourceWeldPart.Length;

		}

		/// <summary>
		/// Parts that are not welded always count as complete. Welded ones need a weld type, a
		/// nonzero throat thickness and a nonzero length.
		/// </summary>
		public bool IsDimensionsSet()
		{
			if (!IsWelded) return true;
			return WeldType != WeldType.None
				&& ThroatThickness.IsNotZero()
				&& Length.IsNotZero();
		}


		/// <summary>
		/// Returns the normal of the first element in ElementIds that is a face element and a
		/// shell. When none qualifies it returns a zero vector, which callers then use as a
		/// direction.
		/// </summary>
		public virtual double[] GetPlaneNormal(IModel model)
		{
			foreach (int elementId in ElementIds)
			{
				IFaceElement element = model.Elements.GetById(elementId) as IFaceElement;
				if (element == null)
				{
					continue;
				}
				if (element.IsShellElement)
				{
					return element.GetNormal();
				}
			}
			return new double[3];
		}
		#endregion


		/// <summary>
		/// Builds a blank part with id 0 and fills it through Edit, so the copy carries exactly
		/// what Edit copies.
		/// </summary>
		public override IEntityId Clone()
		{
			WeldPart ret = new WeldPart(0);
			ret.Edit((IEditable)this);
			return ret;
		}

		public void Edit(IEditable source)
		{
			Edit(source as IEntityId);
		}

		object ICloneable.Clone()
		{
			return Clone();
		}

		/// <summary>
		/// Recomputes only the single-thickness flag. It compares the stored minimum with the
		/// current maximum from the model, without refreshing the minimum itself.
		/// </summary>
		public void RefreshAutomaticOptions(IModel model)
		{
			float value = (float)GetWeldPartThickness(model, MinMaxType.Max);
			_isSingleThickness = WeldPartOriginalThickness.IsEqual(value);
		}

		/// <summary>
		/// Ids the model no longer resolves are dropped from the list. Any change in count bumps
		/// the caller's problem counter once for this part. Thickness and the single-thickness flag
		/// are then refreshed from the remaining elements.
		/// </summary>
		public void UpdateElementsIDs(IModel model, ref int problematicWeldsCount)
		{
			int elemCountBeforeUpdate = ElementIds.Count;
			ElementIds = model.Elements.GetEntities(ElementIds).Select(elem => elem.Id).ToList();
			if (elemCountBeforeUpdate != ElementIds.Count)
			{
				problematicWeldsCount++;
			}
			WeldPartOriginalThickness = (float)GetWeldPartThickness(model, MinMaxType.Min);
			float value = (float)GetWeldPartThickness(model, MinMaxType.Max);
			_isSingleThickness = WeldPartOriginalThickness.IsEqual(value);
		}

		public void UpdateParameters(IModel model)
		{
			WeldPartOriginalThickness = (float)GetWeldPartThickness(model, MinMaxType.Min);
			float value = (float)GetWeldPartThickness(model, MinMaxType.Max);
			_isSingleThickness = WeldPartOriginalThickness.IsEqual(value);
		}

		/// <summary>
		/// Floats are compared with IsEqual, so tiny numeric differences pass. Id lists must match
		/// in count, and every local id must also occur in the source. Axis slots must be null in
		/// the same places, with coordinates compared only where both are present.
		/// </summary>
		public bool IsContentEqual(IWeldPart source)
		{
			if (source == null) return false;
			if (ParentWeld?.Id != source.ParentWeld?.Id) return false;
			if (IsWelded != source.IsWelded) return false;
			if (!R.IsEqual(source.R) || !S.IsEqual(source.S) || !H.IsEqual(source.H) || !Alpha.IsEqual(source.Alpha) ||
					!ThroatThickness.IsEqual(source.ThroatThickness)) return false;
			if (!Length.IsEqual(source.Length)) return false;
			if (_isSingleThickness != source.ІsSingleThickness) return false;
			if (!WeldPartUserDefinedThickness.IsEqual(source.WeldPartUserDefinedThickness)) return false;
			if (!WeldPartOriginalThickness.IsEqual(source.WeldPartOriginalThickness)) return false;
			if (WeldType != source.WeldType) return false;
			if (SingleFilletWeldSide != source.SingleFilletWeldSide) return false;
			if (IsUserModified != source.IsUserModified) return false;
			if (IsUserDefinedLength != source.IsUserDefinedLength) return false;
			if (ElementIds.Count != source.ElementIds.Count) return false;
			if (NodeIds.Count != source.NodeIds.Count) return false;
			if (_origin.Length != source.Origin.Length) return false;
			if (CoordinateSystemVectors.Length != source.CoordinateSystemVectors.Length) return false;
			for (int i = 0; i < _origin.Length; i++)
			{
				if (!_origin[i].IsEqual(source.Origin[i])) return false;
			}
			for (int i = 0; i < CoordinateSystemVectors.Length; i++)
			{
				if ((CoordinateSystemVectors[i] is null) != (source.CoordinateSystemVectors[i] is null)) return false;
				if (CoordinateSystemVectors[i] is null) continue;
				if (!CoordinateSystemVectors[i].X.IsEqual(source.CoordinateSystemVectors[i].X)) return false;
				if (!CoordinateSystemVectors[i].Y.IsEqual(source.CoordinateSystemVectors[i].Y)) return false;
				if (!CoordinateSystemVectors[i].Z.IsEqual(source.CoordinateSystemVectors[i].Z)) return false;
			}
			if (ElementIds.Intersect(source.ElementIds).Count() != ElementIds.Count) return false;
			if (NodeIds.Intersect(source.NodeIds).Count() != NodeIds.Count) return false;

			return true;
		}
		
		
		/// <summary>
		/// Получить расположения опорных точек для двух узлов элемента, принадлежащих сварному шву
		/// </summary>
		/// <param name="model">текущая модель</param>
		/// <param name="elemId">id элемента вдоль сварного щова, для которого определяется расположения точек</param>
		/// <returns>
		///  [0] - расположение для первого узла сварного шва на элементе,
		///  [1] - расположение для второго узла сварного шва на элементе;
		///  null, если элемент не принадлежит участку или данные об опорных узлах отсутствуют
		/// </returns>
		public IElementNodeHotSpotLocation[] GetHotSpotLocation(IModel model, int elemId)
		{
			// Returns null when the element is not in this part or when hot-spot node data is
			// missing for either weld node. The structural problems below throw instead.
			IElementNodeHotSpotLocation[] ret = new IElementNodeHotSpotLocation[2];
			if (!ElementIds.Contains(elemId))
				return null;

			IElement element = model.Elements.GetById(elemId);
			INode[] elementCornerNodes = element.Nodes
				.Where(node => ParentWeld.NodeIDs.Contains(node.Id))
				.ToArray();
			if (elementCornerNodes.Length != 2)
			{

				throw new NotImplementedException(
					$"Elemend with id {elemId} doen not have two nodes belonging to weld.");
			}
			IAdjacentNode[] hsl1;
			IAdjacentNode[] hsl2;
			if (!HotSpotNodesData.TryGetValue(elementCornerNodes[0].Id, out hsl1) ||
			    !HotSpotNodesData.TryGetValue(elementCornerNodes[1].Id, out hsl2))
			{
				return null;
			}

			// At least one weld node must carry a real second adjacent node (Id not 0). The
			// adjacent element is the first model element containing both first adjacent nodes
			// plus that second node.
			if (hsl1[1].Id == 0 && hsl2[1].Id == 0)
				throw new NotImplementedException("Adjacent element cannot be determined by only 2 nodes.");
			IElement adjElement = hsl1[1].Id != 0
				? model.Elements.FirstOrDefault(el => el.NodesIDs.Contains(hsl1[0].Id) &&
				                                      el.NodesIDs.Contains(hsl2[0].Id) &&
				                                      el.NodesIDs.Contains(hsl1[1].Id))
				: model.Elements.FirstOrDefault(el => el.NodesIDs.Contains(hsl1[0].Id) &&
				                                      el.NodesIDs.Contains(hsl2[0].Id) &&
				                                      el.NodesIDs.Contains(hsl2[1].Id));

			if (adjElement == null) throw new NotImplementedException("Adjacent element is not found.");

			// Each result pairs a weld node on this element with its adjacent nodes and the shared
			// adjacent element, in the same order as the element's own node list.
			ret[0] = new ElementNodeHotSpotLocation(elementCornerNodes[0].Id, element.Id, hsl1[0].Id, adjElement.Id,
				hsl1[1].Id);
			ret[1] = new ElementNodeHotSpotLocation(elementCornerNodes[1].Id, element.Id, hsl2[0].Id, adjElement.Id,
				hsl2[1].Id);
			return ret;
		}

		/// <summary>
		/// Picks the one of the two locations whose weld node matches nodeId. An id not on this
		/// element throws an ArgumentException.
		/// </summary>
		public IElementNodeHotSpotLocation GetHotSpotLocation(IModel model, int elemId, int nodeId)
		{
			IElementNodeHotSpotLocation[] hsls = GetHotSpotLocation(model, elemId);
			if (hsls[0].WeldNodeId == nodeId)
				return hsls[0];
			else if (hsls[1].WeldNodeId == nodeId)
				return hsls[1];
			else throw new ArgumentException($"Incorrect argument: weld node id {nodeId}");
		}

		/// <summary>
		/// Рассчитать координаты трех точек, на заданном реальном разстоянии от края сварного шва
		/// </summary>
		/// <param name="element"></param>
		/// <param name="point"></param>
		/// <param name="model"></param>
		/// <returns>
		/// [0] - координаты точки 1
		/// [1] - координаты точки 2
		/// [2] - координаты точки 3 если есть
		/// </returns>
		public virtual List<ILocation> GetHotSpotStressPoints(IElement element, int point, IModel model)
		{
			// Point indices 0–3 are the corner nodes projected to the bottom face and 4–7 the same
			// corners projected to the top face. Triangles lack corner 3, so points 3 and 7 give
			// nothing. An empty list is returned whenever there are no parameters, no face normal,
			// or the corner is not on the parent weld.
			List<ILocation> locations = new List<ILocation>();
			if (HotSpotParameters == null) return locations;
			INode[] cornerNodes = element.GetCornerNodes();
			double[] elementNormal = (element as IFaceElement)?.GetNormal();
			if (elementNormal == null) return locations;
			if (element.CornerNodesCount == 3 &&
					(point == 3 || point == 7)) return locations;
			INode node;
			bool isBottomProjectionDirection; // направление проекции точек толщины на элемент сварного шва
			if (point < 4)
			{
				node = cornerNodes[point];
				isBottomProjectionDirection = true;
			}
			else
			{
				node = cornerNodes[point - 4];
				isBottomProjectionDirection = false;
			}
			HashSet<int> currentPartNodeSet = new HashSet<int>(ParentWeld.NodeIDs);
			if (!currentPartNodeSet.Contains(node.Id)) return locations; // не берем в расчет точки ,не принадлежащие участку сварки
			Vector neutralVector = CoordinateSystemVectors[2];
			Vector partialProjectionVector = new Vector(elementNormal, false);
			// Each other part of the weld becomes a candidate. Its axis 2 is projected with
			// GetProjection against the element normal. A zero projection counts only when that
			// part's thickness differs. Otherwise the projection's side of the element (angle
			// below 90°) must match the requested face, bottom or top.
			List<Tuple<IWeldPart, double>> weldPartToAngleOrdered = new List<Tuple<IWeldPart, double>>();

			// для не сонаправленных векторов в ParentWeld.WeldParts(участков сварки) нужно найти векторы, проекция которых близка к текущей проекции Neutral 
			foreach (var iweldPart in ParentWeld.WeldParts.Where(p => p.Id != Id))
			{
				Vector projVector = partialProjectionVector.GetProjection(iweldPart.CoordinateSystemVectors[2]);
				Vector neutralDirectVector = iweldPart.CoordinateSystemVectors[2];

				if (projVector.LengthProp.IsZero())// если у нас толщина перпендикулярна элементу, 
				{
					if ((GetWeldPartThickness()).IsNotEqual(iweldPart.GetWeldPartThickness()))
					{
						double angle = Vector.AngleBetweenVectorsInDegrees(neutralVector, neutralDirectVector);
						weldPartToAngleOrdered.Add(new Tuple<IWeldPart, double>(iweldPart, angle));
					}
				}
				else if (Vector.AngleBetweenVectorsInDegrees(projVector, partialProjectionVector) < 90)
				{
					if (isBottomProjectionDirection)
					{
						double angle = Vector.AngleBetweenVectorsInDegrees(neutralVector, neutralDirectVector);
						weldPartToAngleOrdered.Add(new Tuple<IWeldPart, double>(iweldPart, angle));
					}
				}
				else
				{
					if (!isBottomProjectionDirection)
					{
						double angle = Vector.AngleBetweenVectorsInDegrees(neutralVector, neutralDirectVector);
						weldPartToAngleOrdered.Add(new Tuple<IWeldPart, double>(iweldPart, angle));
					}
				}
			}
			if (!weldPartToAngleOrdered.Any()) return locations;

			// The candidate whose axis 2 is closest in angle to this part's axis 2 is the
			// neighbouring plate. Half its thickness sets how far the points start from the weld
			// line.
			List<Tuple<IWeldPart, double>> angleOrdered = weldPartToAngleOrdered.OrderBy(x => x.Item2).ToList();
			IWeldPart closestToCurrLinearByAngle = angleOrdered.FirstOrDefault()?.Item1;
			if (closestToCurrLinearByAngle == null) return locations;

			//координаты начальной точки исходя из толщины для точки1
			Vector projectionVector = closestToCurrLinearByAngle.CoordinateSystemVectors[2];
			float currentThickness = closestToCurrLinearByAngle.GetWeldPartThickness() / 2f;
			// When RelatedToThickness is set, the point distances are multiples of this part's
			// thickness. Otherwise the factor is 1, so they are absolute lengths.
			float thickness = HotSpotParameters.RelatedToThickness ? GetWeldPartThickness() : 1;
			// Start from the weld node moved half this part's thickness towards the requested
			// face: along the element normal for bottom points, against it for top points.
			double[] lineOrtStartNodesCoordinates = Vector.MovePointAlongVector((isBottomProjectionDirection ? partialProjectionVector : -1 * partialProjectionVector), node.Xyz, GetWeldPartThickness() / 2f);
			float lineOffset = H;
			// For a single fillet, H is added only on the face where the weld sits. That face
			// depends on SingleFilletWeldSide and on whether axis 1 points to the same side as the
			// element normal. On the other face the offset is 0.
			if (WeldType == WeldType.SingleFillet)
			{
				var partCurrentVector = Vector.AngleBetweenVectorsInDegrees(CoordinateSystemVectors[1], partialProjectionVector) < 90;
				if (partCurrentVector)//для односторонней угловой сварки, слипшихся деталей
				{
					if (isBottomProjectionDirection) lineOffset = SingleFilletWeldSide == SingleFilletWeldSide.PlusY ? H : 0;
					else lineOffset = SingleFilletWeldSide == SingleFilletWeldSide.PlusY ? 0 : H;
				}
				else
				{
					if (!isBottomProjectionDirection) lineOffset = SingleFilletWeldSide == SingleFilletWeldSide.PlusY ? H : 0;
					else lineOffset = SingleFilletWeldSide == SingleFilletWeldSide.PlusY ? 0 : H;
				}
			}
			// Each point is moved along axis 2 by distance × thickness + half neighbour thickness
			// + line offset. For example, with distance 0.4, thickness 10, a neighbour of 12 and H
			// 5, it moves 4 + 6 + 5 = 15. A third point is added only when PointData3 exists.
			locations.Add(new Location(Vector.MovePointAlongVector(neutralVector, lineOrtStartNodesCoordinates, HotSpotParameters.PointData1.Distance * thickness + currentThickness + lineOffset)));
			locations.Add(new Location(Vector.MovePointAlongVector(neutralVector, lineOrtStartNodesCoordinates, HotSpotParameters.PointData2.Distance * thickness + currentThickness + lineOffset)));
			if (HotSpotParameters.PointData3 != null)
			{
				locations.Add(new Location(Vector.MovePointAlongVector(neutralVector, lineOrtStartNodesCoordinates, HotSpotParameters.PointData3.Distance * thickness + currentThickness + lineOffset)));
			}

			return locations;
		}

		/// <summary>
		/// Проверка, что опорные точки не лежат на элементах участка сварного шва
		/// </summary>
		/// <param name="weldPartLocations">координаты точек</param>
		/// <param name="model">модель</param>
		/// <returns>true - ни одна точка не лежит на элементах участка, false - если хотя бы одна точка лежит на элементе участка</returns>
		public bool IsHotSpotMeshValid(IEnumerable<ILocation> weldPartLocations, IModel model)
		{
			// A single point that falls inside any element of this part makes the whole set
			// invalid.
			var elems = model.Elements.GetEntities(ElementIds);
			foreach (var location in weldPartLocations)
			{
				foreach (var elem in elems)
				{
					if (HotSpotHelper.IsElementsContainingPoint(elem, location.Xyz))
					{
						return false;
					}
				}
			}
			return true;
		}

		public IElement[] GetElementsByRadius(double radius,
			IModel model,
			HashSet<IElement> elementsToExclude = null,
			bool isAnyNodeOnElementFits = true)
		{
			// The search is seeded with the elements touching this part's nodes. Distances are
			// measured from those same nodes.
			var wendPartNodes = model.Nodes.GetEntities(NodeIds).ToArray();
			List<IElement> elements = model.Elements.GetEntities(model.GetElementsByNodes(NodeIds));
			List<IElement> ret = GetAttachedElementsByRadius(elements.ToArray(), elementsToExclude ?? new HashSet<IElement>(),
				wendPartNodes, radius, isAnyNodeOnElementFits);
			return ret.ToArray();
		}

		/// <summary>
		/// Grows outwards through shared corner nodes. Each newly reached element is marked
		/// processed, so it is visited once. It is kept if a corner is within the radius of any
		/// part node, or of all part nodes when isAnyNodeOnElementFits is false. Only kept elements
		/// seed the next round, and the recursion stops when a round keeps none.
		/// </summary>
		private List<IElement> GetAttachedElementsByRadius(IElement[] inputElements,
			HashSet<IElement> processedElements,
			INode[] neutralLineNodes,
			double radius,
			bool isAnyNodeOnElementFits = true)
		{
			// Ends the recursion once a round contributes no new elements.
			if (!inputElements.Any()) return new List<IElement>();
			var elementsWithinRadius = new List<IElement>();
			var attachedElementsToProcess = inputElements.SelectMany(e => e.GetCornerNodes())
				.SelectMany(n => n.Elements)
				.Except(processedElements)
				.Distinct()
				.ToArray();
			foreach (var element in attachedElementsToProcess)
			{
				processedElements.Add(element);
				INode[] elementCornerNodes = element.GetCornerNodes();
				for (int i = 0; i < elementCornerNodes.Length; i++)
				{
					var cornerNode = elementCornerNodes[i];
					if (isAnyNodeOnElementFits)
					{
						if (neutralLineNodes.Any(partNode => Vector.Length(partNode.Xyz, cornerNode.Xyz) <= radius))
						{
							elementsWithinRadius.Add(element);
							break;
						}
					}
					else
					{
						if (neutralLineNodes.All(partNode => Vector.Length(partNode.Xyz, cornerNode.Xyz) <= radius))
						{
							elementsWithinRadius.Add(element);
							break;
						}
					}
				}
			}
			elementsWithinRadius.AddRange(GetAttachedElementsByRadius(elementsWithinRadius.ToArray(),
				processedElements, neutralLineNodes, radius, isAnyNodeOnElementFits));

			return elementsWithinRadius;
		}

		/// <summary>
		/// Проверка, что хотя бы две группы горячих точек определены на одном и том же элементе
		/// </summary>
		/// <param name="elements">элементы для проверки</param>
		/// <param name="pointData1Locations">горячая точка 1</param>
		/// <param name="pointData2Locations">горячая точка 2</param>
		/// <param name="pointData3Locations">горячая точка 3</param>
		/// <returns>true - хотя бы две группы горячих точек определены на одном и том же элементе</returns>
		public bool IsHotSpotLocationsOnSameElement(IEnumerable<IElement> elements, List<ILocation> pointData1Locations,
			List<ILocation> pointData2Locations, List<ILocation> pointData3Locations = null)
		{
			// Returns true as soon as one element holds points from at least two of the groups. A
			// null third group simply never matches.
			foreach (var element in elements)
			{
				var isPointData1 = pointData1Locations.Any(point => HotSpotHelper.IsElementsContainingPoint(element, point.Xyz));
				var isPointData2 = pointData2Locations.Any(point => HotSpotHelper.IsElementsContainingPoint(element, point.Xyz));
				var isPointData3 = pointData3Locations != null ? 
					pointData3Locations.Any(point => HotSpotHelper.IsElementsContainingPoint(element, point.Xyz)) 
					: false;
				if ((isPointData1 && isPointData2) || (isPointData2 && isPointData3) || (isPointData1 && isPointData3))
				{
					return true;
				}
			}
			return false;
		}

		#region Private Fields

		/// <summary>
		/// Set by GetHotSpotReferencePoints and cleared by the HotSpotParameters setter. It marks
		/// _hotSpotData as current, even when that result is null.
		/// </summary>
		private bool _hotSpotDataCalculated = false;

		private HotSpotLocationsAndMeshCheck _hotSpotData;

		/// <summary>
		/// True when the min and max element thicknesses match. It controls the thickness
		/// description and whether a user override equal to the original is dropped.
		/// </summary>
		private bool _isSingleThickness;
		#endregion Private Fields

		/// <summary>
		/// Returns the cached result unless a recalculation is forced. The flag is set before the
		/// null-parameters check, so a null result is also cached until the parameters change.
		/// </summary>
		public IHotSpotLocationsAndMeshCheck GetHotSpotReferencePoints(IModel model, bool forceRecalculate = false)
		{
			if (!forceRecalculate && _hotSpotDataCalculated)
			{
				return _hotSpotData;
			}
			_hotSpotDataCalculated = true;
			if (HotSpotParameters == null)
			{
				_hotSpotData = null;
				return _hotSpotData;
			}
			List<IElement> elements = model.Elements.GetEntities(ElementIds);

			List<ILocation> pointData1Locations = new List<ILocation>(), pointData2Locations = new List<ILocation>(),
				pointData3Locations = new List<ILocation>();
			foreach (var element in elements)
			{
				// Tries all eight point slots on every element and keeps only results with at
				// least two points. The first, second and optional third points go into separate
				// groups.
				for (int point = 0; point < 8; point++)
				{
					if (!element.PointExist(point)) continue; // условие для треугольных элементов - 3-я и 7-я точки не существуют
					var locations = GetHotSpotStressPoints(element, point, model);
					if ((locations?.Count ?? 0) <= 1) continue;

					pointData1Locations.Add(locations[0]);
					pointData2Locations.Add(locations[1]);
					if (locations.Count == 3)
					{
						pointData3Locations.Add(locations[2]);
					}
				}
			}
			// The mesh check runs on all three groups before the third group is set to null when
			// PointData3 is absent.
			var isMeshValid = IsHotSpotMeshValid(pointData1Locations.Union(pointData2Locations).Union(pointData3Locations),
				model);
			if (HotSpotParameters.PointData3 == null) pointData3Locations = null;
			var weldPartNodes = model.Nodes.GetEntities(NodeIds);
			// The search radius is the distance from the farthest point of the outermost group to
			// its nearest weld-part node. For each point, its nearest node distance is taken, then
			// the largest of those. The third group is used when it has points, otherwise the
			// second.
			double maxRadius = 0;
			if (pointData3Locations?.Any() == true)
			{
				maxRadius = pointData3Locations.Any()
					? pointData3Locations.Max(l => weldPartNodes.Min(node => Vector.Length(l.Xyz, node.Xyz)))
					: 0;
			}
			else
			{
				maxRadius = pointData2Locations.Any()
					? pointData2Locations.Max(l => weldPartNodes.Min(node => Vector.Length(l.Xyz, node.Xyz)))
					: 0;
			}
			// Elements within that radius of the weld nodes are then tested for holding points of
			// two different groups.
			var elementsByRadius = GetElementsByRadius(maxRadius, model, null, true);
			// проверить находятся ли точки на области вблизи нод
			var isSameElements = IsHotSpotLocationsOnSameElement(elementsByRadius, pointData1Locations, pointData2Locations, pointData3Locations);

			_hotSpotData = new HotSpotLocationsAndMeshCheck()
			{
				IsMeshOk = isMeshValid,
				IsSameElements = isSameElements,
				Locations1 = pointData1Locations,
				Locations2 = pointData2Locations,
				Locations3 = pointData3Locations
			};

			return _hotSpotData;
		}
	}
}
