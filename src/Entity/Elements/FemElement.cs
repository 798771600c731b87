/*
 * Models one finite element as an ordered node list, a topology and a property reference, and
 * derives from them its result category, stress indexing, length, area, centre and node adjacency.
 * Most answers that depend on the element type are handed to Property, which falls back to a
 * shared placeholder when none is set. Geometry is computed from node coordinates on demand. Only
 * the centre is cached, and Edit clears that cache whenever it replaces the node list. Clone
 * builds a placeholder element and fills it through Edit, so cloning and editing share one copying
 * path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using CommonInterfaces;
using ModelInterface;
using ModelInterface.Elements;
using ModelInterface.Material;
using ModelInterface.Node;
using ModelInterface.Property;
using DALTEDOR.Collections.Collections.Entity;

namespace Entity.Elements
{
  /// <summary>
  ///   Represents element class for all types of stresses
  /// </summary>
  [Serializable]
  public class FemElement : EntityId, IElement, IEditable, ICloneable
  {

    /// <summary>
    /// Shared by all elements whose property was never set or was set to null; the Property getter
    /// returns it in place of null.
    /// </summary>
    private static readonly IProperty FakeProperty = new Props.FemProperty(0,"Emtpy","Empty Property for elements without property, e.g. Plot Only Elements");


    private ElementTopology _topology;
    private Vector _center;
    private IProperty _property;
    protected IElementCoordinateSystem _coordinateSystem;

    public int Layer { get; set; }

    /// <summary>
    /// The base class counts every node as a corner. An override that returns fewer makes
    /// GetCornerNodes, GetCornerNodesIds, GetCornerNodeIndexInElement and AreNodesNeighbours ignore
    /// the trailing nodes.
    /// </summary>
    public virtual int CornerNodesCount => Nodes.Count;

    /// <summary>
    ///   Zero based index in Element List, used for Results
    /// </summary>
    public int Index { get; private set; }

    /// <summary>
    ///   Changed Internally by FEM Property
    /// </summary>
    public bool HasOrietantionAxis
    {
      get
      {
        if (Property == null) return false;

        // Only these four property types report an orientation axis; every other type, including
        // plates, returns false.
        return Property.Type == FemPropertyType.Solid || Property.Type == FemPropertyType.Beam ||
               Property.Type == FemPropertyType.CurvedBeam || Property.Type == FemPropertyType.Bar;
      }
    }

    /// <summary>
    ///   Changed Internally by FEM Property
    /// </summary>
    public DaltedorElementTopology DaltedorTopology => Property?.DaltedorTopology ?? DaltedorElementTopology.None;


    /// <summary>
    /// Hands the conversion to the property and returns -1 when there is no property.
    /// </summary>
    public int ConvertStressDirectionToIndex(StressDirection direction)
    {
      if (Property == null)
        return -1;

      return Property.ConvetStressDirectionToIndex(direction);
    }

    /// <summary>
    ///   Check if stress is available for the specific side
    /// </summary>
    /// <param name="direction"> </param>
    /// <returns> True/False </returns>
    public bool IsStressAvaible(StressDirection direction)
    {
      return Property != null && Property.IsStressAvaible(direction);
    }

    public int ConvertStressIndexToDirection(int index)
    {
      if (Property != null)
        return (int) Property.ConvertStressIndexToDirection(index);

      return -1;
    }

    /// <summary>
    ///   Converts Stress Count to Results Defined in Core
    /// </summary>
    /// <returns> </returns>
    public ResultElementType ResultType()
    {
      // Types not listed in the switch fall through to the same out-of-range value -1 that is
      // returned here for a missing property.
      if (Property == null)
        return (ResultElementType)(-1);
      switch (Property.Type)
      {
        case FemPropertyType.Beam:
        case FemPropertyType.Bar:
        case FemPropertyType.CurvedBeam:
          return ResultElementType.Beam;
        case FemPropertyType.Plate:
        case FemPropertyType.ShearPanel:
        case FemPropertyType.Laminate:
        case FemPropertyType.Membrane:
          return ResultElementType.Plate;
        case FemPropertyType.Rod:
          return ResultElementType.RodTube;
        case FemPropertyType.Solid:
          return ResultElementType.Solid;
        // Spring and DOF-spring properties report Bar results, while a Bar property itself reports
        // Beam results.
        case FemPropertyType.SpringDamper:
        case FemPropertyType.DofSpring:
          return ResultElementType.Bar;
      }

      return (ResultElementType)(-1);
    }

    /// <summary>
    /// The count depends on both the property and this element's topology, so elements sharing a
    /// property can report different counts.
    /// </summary>
    public int PointOfInterestCount => Property?.PointOfInterestCount(_topology) ?? 0;

    public int StressResultCount => Property?.StressResultCount ?? 0;

    public FemPropertyType Type => Property?.Type ?? FemPropertyType.None;

    public bool IsLineElement => Property is ILineProperty;

    public bool IsShellElement => Property is IPlateProperty;

    public ElementTopology Topology =>_topology;

    public IMaterial Material => Property?.Material;

    /// <summary>
    ///   Element Length - applicable only for line element, in other cases returns zero.
    /// </summary>
    public double Length
    {
      get
      {
        // Only the first two nodes are used. For nodes at (0,0,0) and (3,4,0) the length is 5.
        if (DaltedorTopology == DaltedorElementTopology.Line && Nodes.Count > 1)
          return Vector.Length(Convert.ToDouble(Nodes[1].X - Nodes[0].X), Nodes[1].Y - Nodes[0].Y,
            Convert.ToDouble(Nodes[1].Z - Nodes[0].Z));

        return 0d;
      }
    }

    /// <summary>
    ///   Reference to MeshProperty which holds the element Property, this class do not hold Properties, so the class must be
    ///   set.
    /// </summary>
    public IProperty Property
    {
      get
      {
        // Because of this fallback the getter does not return null, so callers can read
        // Property.Type and similar members directly.
        return _property ?? FakeProperty;
      }

      set => _property = value;
    }

    /// <summary>
    /// Computes the arithmetic mean of all node coordinates. Nodes (0,0,0) and (2,4,6) give
    /// (1,2,3).
    /// </summary>
    private Vector CalculateCenter()
    {
      var vector = new Vector();

      foreach (var node in Nodes)
      {
        vector.X += node.X;
        vector.Y += node.Y;
        vector.Z += node.Z;
      }

      vector.X /= Nodes.Count;
      vector.Y /= Nodes.Count;
      vector.Z /= Nodes.Count;

      return vector;
    }

    public double[] GetCenterArray
    {
      get
      {
        // Calculated on first access and then reused until Edit clears it, so changing node
        // positions in place does not update the cached centre.
        if (_center == null)
        {
          _center = CalculateCenter();
        }

        return _center.Xyz;
      }
    }

    public Vector Center => _center ?? (_center = CalculateCenter()); //  sum of Nodes center / count

    /// <summary>
    ///   All Nodes of the Element
    /// </summary>
    public List<INode> Nodes { get; private set; }

    public int[] NodesIDs => Nodes.Select(t => t.Id).ToArray();

    public FemElement(int id, int index, ElementTopology topology, IProperty femProperty, INode[] nodes) : base(id)
    {
      _topology = topology;
      Index = index;
      Property = femProperty;

      // Any() is called on nodes, so a null array throws. The nodes are copied into a new list, so
      // later changes to the caller's array are not seen here.
      Nodes = nodes.Any() ? nodes.ToList() : new List<INode>();
    }

    public bool ElementByCoordinate(Axis axis, double coordinate, double tolerance = 0.000001)
    {
      // The bounds are exclusive. With coordinate 5 and the default tolerance, a node at exactly
      // 5.000001 fails. An element with no nodes returns true.
      return Nodes.All(t => (coordinate - tolerance < t.Xyz[(int) axis]) && (t.Xyz[(int) axis] < coordinate + tolerance));
    }

    public bool PointExist(int index)
    {
      if (Property != null)
      {
        return Property.IsPointOfInterestExist(_topology, index);
      }

      return false;
    }

    public IEnumerable<int> GetCornerNodesIds()
    {
      // Keeps the first CornerNodesCount IDs, relying on corner nodes being stored before mid-side
      // nodes.
      return Nodes.Count <= CornerNodesCount ? NodesIDs : NodesIDs.Where((id,i)=>i<CornerNodesCount);
    }
    public INode[] GetCornerNodes()
    {
      return Nodes.Count <= CornerNodesCount ? Nodes.ToArray() : Nodes.GetRange(0, CornerNodesCount).ToArray();
    }
    
    public bool IsCoordinateConstant(Axis axis, double tolerance)
    {
      double val;
      // Fewer than two nodes gives false, even though a single node is trivially constant.
      if (Nodes.Count > 1)
      {
        val = Nodes[0].Location.Xyz[(int)axis];
      }
      else
      {
        return false;
      }

      for (int i = 1; i < Nodes.Count; i++)
      {
        // Each node is compared against the first node's coordinate within ±tolerance inclusive,
        // not against its neighbours.
        if (val < Nodes[i].Location.Xyz[(int)axis] - tolerance || val > Nodes[i].Location.Xyz[(int)axis] + tolerance)
        {
          return false;
        }
      }

      return true;
    }

    public double CalculateArea()
    {
      // For line elements the area is the property's cross-section area, not a geometric area; it
      // is 0 if the property is not a line property.
      if (DaltedorTopology == DaltedorElementTopology.Line)
      {
        return (Property as ILineProperty)?.Area ?? 0;
      }
      if (DaltedorTopology == DaltedorElementTopology.Plane)
      {
        // Only the first three or four nodes are used, so mid-side nodes of TriPlate6 or
        // QuadPlate8 do not affect the area.
        if (Topology == ElementTopology.TriPlate || Topology == ElementTopology.TriPlate6)
          return CalculateTriangleArea(Nodes[0].Xyz, Nodes[1].Xyz, Nodes[2].Xyz);
        return CalculatePolygon4(Nodes[0].Xyz, Nodes[1].Xyz, Nodes[2].Xyz, Nodes[3].Xyz);
      }

      return 0;
    }
    private double CalculateTriangleArea(double[] p1, double[] p2, double[] p3)
    {
      var a = Vector.Length(p1, p2);
      var b = Vector.Length(p2, p3);
      var c = Vector.Length(p3, p1);
      // Uses Heron's formula: sides 3, 4 and 5 give s = 6 and area sqrt(6·3·2·1) = 6.
      var s = (a + b + c) / 2;

      return Math.Sqrt(s * (s - a) * (s - b) * (s - c));
    }

    private double CalculatePolygon4(double[] p1, double[] p2, double[] p3, double[] p4)
    {
      // Splits the quad along the diagonal p2–p4. The unit square (0,0),(1,0),(1,1),(0,1) gives
      // 0.5 + 0.5 = 1.
      return CalculateTriangleArea(p1, p2, p4) + CalculateTriangleArea(p2, p3, p4);
    }

    public bool AreNodesNeighbours(int node1Id, int node2Id)
    {
      // Both IDs must belong to this element, otherwise the result is false before any topology
      // check.
      if (NodesIDs.All(id => id != node1Id) || NodesIDs.All(id => id != node2Id))
        return false;
      if (Topology == ElementTopology.TriPlate)
      {
        // In a three-node triangle every pair of nodes shares an edge.
        return true;
      }

      if (Topology == ElementTopology.QuadPlate)
      {
        // For QuadPlate the whole node list is treated as the ring of corners.
        var count = (Nodes.Count);
        return AreNodesNeighboursInternal(node1Id, node2Id, count);
      }

      return AreNodesNeighboursInternal(node1Id, node2Id, CornerNodesCount);
    }

    private bool AreNodesNeighboursInternal(int node1Id, int node2Id, int nodesCount)
    {
      // Keeps the last matching position. If node1 is not among the first nodesCount nodes, index
      // stays 0 and the check runs from the first node.
      int index = 0;
      for (int i = 0; i < nodesCount; i++)
      {
        if (Nodes[i].Id == node1Id)
        {
          index = i;
        }
      }

      // The ring wraps around. For nodes [10,20,30,40], node 10 neighbours 20 and 40, and node 40
      // neighbours 10 and 30.
      if (index == 0)
      {
        if (node2Id == Nodes[index + 1].Id)
        {
          return true;
        }

        return (node2Id == Nodes[nodesCount-1].Id);
      }

      if (index == nodesCount - 1)
      {
        if (node2Id == Nodes[0].Id)
        {
          return true;
        }

        return (node2Id == Nodes[index - 1].Id);
      }

      if (node2Id == Nodes[index + 1].Id)
      {
        return true;
      }

      return node2Id == Nodes[index - 1].Id;
    }

    public int GetNodeIndexInElement(int nodeId)
    {
      for (int i = 0; i < Nodes.Count; i++)
      {
        if (Nodes[i].Id == nodeId)
        {
          return i;
        }
      }

      return -1;
    }
    public int GetCornerNodeIndexInElement(int nodeId)
    {
      // Searches only the corner positions, so a mid-side node ID returns -1.
      for (int i = 0; i < CornerNodesCount; i++)
      {
        if (NodesIDs[i] == nodeId)
        {
          return i;
        }
      }

      return -1;
    }

    public int GetTopPointOfInterestIndexByNode(int nodeId)
    {
      var cornerIndex = GetCornerNodeIndexInElement(nodeId);
      switch (Topology)
      {
        case ElementTopology.TriPlate:
        case ElementTopology.TriPlate6:
        case ElementTopology.QuadPlate:
        case ElementTopology.QuadPlate8:
          // For quad corner index 3 this gives point of interest 4. A missing node gives -1, which
          // is below 3 and is returned unchanged.
          return (cornerIndex < 3) ? cornerIndex : cornerIndex + 1; //because POI 3, middle of edge1
        default:
          return cornerIndex;
      }
    }

    public bool ContainsNode(int nodeId)
    {
      return Nodes.Any(t => t.Id == nodeId);
    }

    public bool IsContentEqual(IElement obj)
    {
      var other = obj;

      // obj is dereferenced directly, so it must not be null.
      if (other.Type != Type)
        return false;

      if (other.Nodes.Count != Nodes.Count)
        return false;

      // Nodes are compared pairwise in order, so the same nodes listed in a different order make
      // the elements unequal.
      if (other.Nodes.Where((t, i) => !t.IsContentEqual(Nodes[i])).Any())
        return false;

      // Both sides are compared as equal here without checking property types.
      if (other.Property == null || Property == null) return true;

      return other.Property.Type == Property.Type;
    }

    /// <summary>
    ///   Return a list of corner nodes coordinates for the current element (depends on the topology)
    /// </summary>
    /// <returns> list of nodes </returns>
    public List<double[]> GetPlateNodesCoordinates()
    {
      var coordinates = new List<double[]>();
      if (DaltedorTopology == DaltedorElementTopology.Plane)
      {
        var currentTopology = Topology;
        int numberOfCornerNodes = 0;
        // Other plane topologies leave the count at 0, which gives an empty list.
        switch (currentTopology)
        {
          case ElementTopology.TriPlate: 
          case ElementTopology.TriPlate6: 
          {
            numberOfCornerNodes = 3;
            break;
          }
          case ElementTopology.QuadPlate:
          case ElementTopology.QuadPlate8:
          {
            numberOfCornerNodes = 4;
            break;
          }
        }

        for (int i = 0; i < numberOfCornerNodes; i++)
        {
          coordinates.Add(Nodes[i].Xyz);
        }
      }
      return coordinates;
    }

    public IElementCoordinateSystem CoordinateSystem => GetCoordinateSystem();
    public IElementCoordinateSystem StressCoordinateSystem => GetStressCoordinateSystem();

    /// <summary>
    /// The base implementation returns the protected field as it is. Subclasses can override this
    /// to compute a system, and the stress system follows this method unless it is overridden too.
    /// </summary>
    protected virtual IElementCoordinateSystem GetCoordinateSystem()
    {
      return _coordinateSystem;
    }

    protected virtual IElementCoordinateSystem GetStressCoordinateSystem()
    {
      return GetCoordinateSystem();
    }

    public override IEntityId Clone()
    {
      // The topology, null property and empty nodes are placeholders; Edit overwrites all of them
      // from this element.
      var clone = new FemElement(Id, Index, ElementTopology.QuadPlate8, null, new INode[0]);
      clone.Edit(this);
      return clone;
    }

    object ICloneable.Clone()
    {
      return Clone();
    }

    void IEditable.Edit(IEditable source)
    {
      // A source that is not a FemElement becomes null through the cast, so the call does nothing.
      Edit(source as FemElement);
    }

    public void Edit(FemElement source)
    {
      if (source != null)
      {
        _topology = source._topology;
        Index = source.Index;
        Id = source.Id;
        // Creates a new list holding the same node references, so node objects are shared with the
        // source while later changes to either list stay separate.
        Nodes = new List<INode>(source.Nodes);
        // Cleared because the cached centre belongs to the old node list. Layer and the coordinate
        // system field are not among the values copied here.
        _center = null;
        Property = source.Property;
      }
    }
  }
}
