/*
 * Defines, for each solid topology, which corner nodes make up each numbered face and in what
 * order, and supplies the element's coordinate system. The four face methods override base hooks.
 * Each takes a 1-based face number and returns a new list of corner nodes. An unknown face number,
 * or a node list shorter than CornerNodesCount, yields an empty list. The coordinate system is
 * built on first request and cached in _coordinateSystem, which SetCoordinateSystem overwrites
 * directly.
 */
using System.Collections.Generic;
using System.Linq;
using ModelInterface;
using ModelInterface.Elements;
using ModelInterface.Node;
using ModelInterface.Property;
using DALTEDOR.Collections.Collections.Entity;

namespace Entity.Elements;

public class FemFaceElementAnsys : FemFaceElement
{
    public FemFaceElementAnsys(int id, int index, ElementTopology topology, IProperty femProperty, INode[] nodes) : base(id,index, topology, femProperty, nodes)
    {
    }
    
    public FemFaceElementAnsys(int id, int index, ElementTopology topology, IProperty femProperty, INode[] nodes, double[] orientationVector) : base(id, index, topology, femProperty, nodes, orientationVector)
    {
    }

    public override IEntityId Clone()
    {
        // The copy gets this element's Id and Index, and Edit is then called with this element as
        // its source.
        var newElement = new FemFaceElementAnsys(Id, Index, ElementTopology.Tetra10, null, new INode[]{});
        newElement.Edit(this);
        return newElement;
    }

    protected override List<INode> FaceTetraNodes(int faceId)
    {
        var faces = new List<INode>();
        // The guard keeps the index lookups below from throwing when corner nodes are missing.
        if (Nodes.Count < CornerNodesCount) return faces;

        // Faces 1 to 4 are triangles of corners 0 to 3; the listed order sets each face's winding,
        // e.g. face 1 runs 0, 2, 1.
        switch (faceId)
        {
            case 1:
                faces.Add(Nodes[0]);
                faces.Add(Nodes[2]);
                faces.Add(Nodes[1]);
                break;
            case 2:
                faces.Add(Nodes[1]);
                faces.Add(Nodes[3]);
                faces.Add(Nodes[0]);
                break;
            case 3:
                faces.Add(Nodes[1]);
                faces.Add(Nodes[2]);
                faces.Add(Nodes[3]);
                break;
            case 4:
                faces.Add(Nodes[0]);
                faces.Add(Nodes[3]);
                faces.Add(Nodes[2]);
                break;
        }
        return faces;
    }
    protected override List<INode> FacePiramidNodes(int faceId)
    {
        var faces = new List<INode>();
        if (Nodes.Count < CornerNodesCount) return faces;
        // Face 1 is the quadrilateral base 3, 2, 1, 0; faces 2 to 5 are triangles that each join
        // one base edge to apex node 4.
        switch (faceId)
        {
            case 1:
                faces.Add(Nodes[3]);
                faces.Add(Nodes[2]);
                faces.Add(Nodes[1]);
                faces.Add(Nodes[0]);
                break;
            case 2:
                faces.Add(Nodes[0]);
                faces.Add(Nodes[1]);
                faces.Add(Nodes[4]);
                break;
            case 3:
                faces.Add(Nodes[1]);
                faces.Add(Nodes[2]);
                faces.Add(Nodes[4]);
                break;
            case 4:
                faces.Add(Nodes[2]);
                faces.Add(Nodes[3]);
                faces.Add(Nodes[4]);
                break;
            case 5:
                faces.Add(Nodes[3]);
                faces.Add(Nodes[0]);
                faces.Add(Nodes[4]);
                break;
        }
        return faces;
    }
    protected override List<INode> FaceWedgeNodes(int faceId)
    {
        var faces = new List<INode>();
        if (Nodes.Count < CornerNodesCount) return faces;
        // Faces 1 and 5 are the triangles 0, 2, 1 and 5, 3, 4; faces 2 to 4 are quadrilaterals
        // joining them. Case order in the switch does not affect the result.
        switch (faceId)
        {
            case 1:
                faces.Add(Nodes[0]);
                faces.Add(Nodes[2]);
                faces.Add(Nodes[1]);
                break;
            case 5:
                faces.Add(Nodes[5]);
                faces.Add(Nodes[3]);
                faces.Add(Nodes[4]);
                break;
            case 2:
                faces.Add(Nodes[0]);
                faces.Add(Nodes[1]);
                faces.Add(Nodes[4]);
                faces.Add(Nodes[3]);
                break;
            case 3:
                faces.Add(Nodes[1]);
                faces.Add(Nodes[2]);
                faces.Add(Nodes[5]);
                faces.Add(Nodes[4]);
                break;
            case 4:
                faces.Add(Nodes[0]);
                faces.Add(Nodes[3]);
                faces.Add(Nodes[5]);
                faces.Add(Nodes[2]);
                break;
        }
        return faces;
    }
    protected override List<INode> FaceBrickNodes(int faceId)
    {
        var faces = new List<INode>();
        if (Nodes.Count < CornerNodesCount) return faces;
        // Faces 1 and 6 are the opposite quads 3, 2, 1, 0 and 4, 5, 6, 7; faces 2 to 5 are the
        // sides, each using two nodes from each of those quads.
        switch (faceId)
        {
            case 1:
                faces.Add(Nodes[3]);
                faces.Add(Nodes[2]);
                faces.Add(Nodes[1]);
                faces.Add(Nodes[0]);
                break;
            case 6:
                faces.Add(Nodes[4]);
                faces.Add(Nodes[5]);
                faces.Add(Nodes[6]);
                faces.Add(Nodes[7]);
                break;
            case 2:
                faces.Add(Nodes[0]);
                faces.Add(Nodes[1]);
                faces.Add(Nodes[5]);
                faces.Add(Nodes[4]);
                break;
            case 3:
                faces.Add(Nodes[6]);
                faces.Add(Nodes[5]);
                faces.Add(Nodes[1]);
                faces.Add(Nodes[2]);
                break;
            case 4:
                faces.Add(Nodes[6]);
                faces.Add(Nodes[2]);
                faces.Add(Nodes[3]);
                faces.Add(Nodes[7]);
                break;
            case 5:
                faces.Add(Nodes[0]);
                faces.Add(Nodes[4]);
                faces.Add(Nodes[7]);
                faces.Add(Nodes[3]);
                break;
        }
        return faces;
    }

    protected override IElementCoordinateSystem GetCoordinateSystem()
    {
        // Once set, the cached system is returned unchanged until SetCoordinateSystem replaces it.
        if (_coordinateSystem == null)
        {
            if (IsShellElement)
            {
                //Здесь направление Y находится путем векторного произведения
                double[] newYVector = Common.Vector.CrossProductVector3D(GetNormal(), GetStressXDirection());
                // With the normal as Z and the stress X direction as X, the product Z × X gives Y
                // and completes the right-handed triple.
                _coordinateSystem = new ElementCoordinateSystem(GetStressXDirection(), newYVector, GetNormal());
            }
            else
            {
                // Non-shell elements use the global axes.
                _coordinateSystem = new ElementCoordinateSystem(new[] {1.0, 0, 0}, new[] {0.0, 1, 0}, new[] {0.0, 0, 1});
            }
        }
        return _coordinateSystem;
    }
    public void SetCoordinateSystem(double[] x, double[] y, double[] z)
    {
        // Input is silently ignored unless all three axes are given with exactly three components,
        // so the previous system stays in place.
        if (x == null || x.Length != 3 || y == null || y.Length != 3 || z == null || z.Length != 3)
            return;

        _coordinateSystem = new ElementCoordinateSystem(x, y, z);
    }
}
