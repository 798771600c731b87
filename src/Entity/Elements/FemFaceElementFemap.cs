/*
 * Maps face ids of tetra, brick, wedge and pyramid elements to ordered lists of corner nodes, and
 * builds the element's local axes from centres of those faces. GetCoordinateSystem caches its
 * result in _coordinateSystem on the first call. Shell elements take their axes from the normal
 * and the stress x direction. Solids go through GetElementSolidCoordinateSystem, which averages
 * face nodes with GetCenter and passes three direction vectors to GetNearestCoordinateSystem.
 * GetStressCoordinateSystem then chooses between those axes, the global axes and axes supplied by
 * the material orientation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ModelInterface;
using ModelInterface.Elements;
using ModelInterface.Node;
using ModelInterface.Property;
using DALTEDOR.Collections.Collections.Entity;


namespace Entity.Elements
{
    public class FemFaceElementFemap : FemFaceElement
    {
        public FemFaceElementFemap(int id, int index, ElementTopology topology, IProperty femProperty, INode[] nodes)
         : base(id, index, topology, femProperty, nodes)
        {
        }

        public FemFaceElementFemap(int id, int index, ElementTopology topology, IProperty femProperty, INode[] nodes, double[] orientationVector) 
            : base(id, index, topology, femProperty, nodes, orientationVector)
        {

        }

        public override IEntityId Clone()
        {
            // The placeholder Brick topology, null property and empty node array are only there to
            // satisfy the constructor; Edit(this) is relied on to overwrite them with this
            // element's state.
            var fem = new FemFaceElementFemap(Id, Index, ElementTopology.Brick, null, new INode[0]);
            fem.Edit(this);
            return fem;
        }

        protected override List<INode> FaceTetraNodes(int faceId)
        {
            List<INode> faceNodes = new List<INode>();

            // With fewer nodes than the corner count, an empty list is returned instead of
            // indexing out of range. A caller that averages it through GetCenter gets NaN
            // coordinates, because 0.0 / 0 is NaN.
            if (Nodes.Count < CornerNodesCount)
            {
                return faceNodes;
            }

            // Order within each list matters: it sets the winding, so a normal built from the
            // points in this order flips sign if two of them are swapped. Face ids other than 1 to
            // 4 fall through and return an empty list.
            switch (faceId)
            {
                    //            v
                    //	2---1
                    //   / \ /
                    //  0---3---> u
                case 1:
                    faceNodes.Add(Nodes[0]);
                    faceNodes.Add(Nodes[2]);
                    faceNodes.Add(Nodes[1]);
                    break;

                case 2:
                    faceNodes.Add(Nodes[1]);
                    faceNodes.Add(Nodes[3]);
                    faceNodes.Add(Nodes[0]);
                    break;

                case 3:
                    faceNodes.Add(Nodes[1]);
                    faceNodes.Add(Nodes[2]);
                    faceNodes.Add(Nodes[3]);
                    break;

                case 4:
                    faceNodes.Add(Nodes[0]);
                    faceNodes.Add(Nodes[3]);
                    faceNodes.Add(Nodes[2]);
                    break;

            }
            return faceNodes;
        }

        protected override List<INode> FaceBrickNodes(int faceId)
        {
            List<INode> faceNodes = new List<INode>();
            // This is the same under-populated guard as in the tetra method.
            if (Nodes.Count < CornerNodesCount) return faceNodes;

            switch (faceId)
            {
                    //            v
                    //
                    //	3---2
                    //  /|  /|
                    //  0---1  |---->u
                    //  | 7-|-6 
                    //  |/  |/
                    //  4---5
                    //     /
                    //    w

                case 1:
                    // The top face 3,2,1,0 runs the opposite way round to the bottom face 4,5,6,7.
                    // Seen from outside the element, both therefore wind the same way. Ids outside
                    // 1 to 6 return an empty list.
                    faceNodes.Add(Nodes[3]);
                    faceNodes.Add(Nodes[2]);
                    faceNodes.Add(Nodes[1]);
                    faceNodes.Add(Nodes[0]);
                    break;
                case 2:
                    faceNodes.Add(Nodes[4]);
                    faceNodes.Add(Nodes[5]);
                    faceNodes.Add(Nodes[6]);
                    faceNodes.Add(Nodes[7]);
                    break;
                case 3:
                    faceNodes.Add(Nodes[0]);
                    faceNodes.Add(Nodes[1]);
                    faceNodes.Add(Nodes[5]);
                    faceNodes.Add(Nodes[4]);
                    break;
                case 4:
                    faceNodes.Add(Nodes[6]);
                    faceNodes.Add(Nodes[5]);
                    faceNodes.Add(Nodes[1]);
                    faceNodes.Add(Nodes[2]);
                    break;
                case 5:
                    faceNodes.Add(Nodes[6]);
                    faceNodes.Add(Nodes[2]);
                    faceNodes.Add(Nodes[3]);
                    faceNodes.Add(Nodes[7]);
                    break;
                case 6:
                    faceNodes.Add(Nodes[0]);
                    faceNodes.Add(Nodes[4]);
                    faceNodes.Add(Nodes[7]);
                    faceNodes.Add(Nodes[3]);
                    break;
            }

            return faceNodes;
        }

        protected override List<INode> FaceWedgeNodes(int faceId)
        {
            List<INode> faceNodes = new List<INode>();

            if (Nodes.Count < CornerNodesCount)
            {
                return faceNodes;
            }

            switch (faceId)
            {
                    //     w
                    //     |
                    //
                    //            v
                    //	2------1
                    //   / \     |
                    //  /   \    |
                    // 0-----3---+---u
                    // |\    |\
                    // | \   | \
                    // |  5--|--4
                    // | /   | /
                    // |/    |/
                    //  ------
                    //
                case 1:
                    // Faces 1 and 2 are the two triangles (0,2,1 and 5,3,4), so nodes 0/3, 1/4 and
                    // 2/5 are the pairs that link them. Faces 3 to 5 are the quads between those
                    // edges. Ids outside 1 to 5 return an empty list.
                    faceNodes.Add(Nodes[0]);
                    faceNodes.Add(Nodes[2]);
                    faceNodes.Add(Nodes[1]);
                    break;
                case 2:
                    faceNodes.Add(Nodes[5]);
                    faceNodes.Add(Nodes[3]);
                    faceNodes.Add(Nodes[4]);
                    break;
                case 3:
                    faceNodes.Add(Nodes[0]);
                    faceNodes.Add(Nodes[1]);
                    faceNodes.Add(Nodes[4]);
                    faceNodes.Add((Nodes[3]));
                    break;
                case 4:
                    faceNodes.Add(Nodes[1]);
                    faceNodes.Add(Nodes[2]);
                    faceNodes.Add(Nodes[5]);
                    faceNodes.Add((Nodes[4]));
                    break;
                case 5:
                    faceNodes.Add(Nodes[0]);
                    faceNodes.Add(Nodes[3]);
                    faceNodes.Add(Nodes[5]);
                    faceNodes.Add((Nodes[2]));
                    break;
            }
            return faceNodes;
        }

        protected override List<INode> FacePiramidNodes(int faceId)
        {
            List<INode> faceNodes = new List<INode>();

            if (Nodes.Count < CornerNodesCount)
            {
                return faceNodes;
            }

            switch (faceId)
            {
                    //     w
                    //     |
                    //
                    //	3---2
                    //  | 4-|-| ---->u
                    //  0---1 /
                    //     \/
                    //     /
                    //    v
                case 1:
                    // Face 1 is the quad base. Faces 2 to 5 are triangles, each made of one base
                    // edge plus apex node 4, walked round the base in order 0-1, 1-2, 2-3, 3-0.
                    faceNodes.Add(Nodes[3]);
                    faceNodes.Add(Nodes[2]);
                    faceNodes.Add(Nodes[1]);
                    faceNodes.Add(Nodes[0]);
                    break;
                case 2:
                    faceNodes.Add(Nodes[0]);
                    faceNodes.Add(Nodes[1]);
                    faceNodes.Add(Nodes[4]);
                    break;
                case 3:
                    faceNodes.Add(Nodes[1]);
                    faceNodes.Add(Nodes[2]);
                    faceNodes.Add(Nodes[4]);
                    break;
                case 4:
                    faceNodes.Add(Nodes[2]);
                    faceNodes.Add(Nodes[3]);
                    faceNodes.Add(Nodes[4]);
                    break;
                case 5:
                    faceNodes.Add(Nodes[3]);
                    faceNodes.Add(Nodes[0]);
                    faceNodes.Add(Nodes[4]);
                    break;

            }
            return faceNodes;
        }

        private IElementCoordinateSystem GetElementSolidCoordinateSystem()
        {
            switch (Topology)
            {
                case ElementTopology.Brick20:
                case ElementTopology.Brick:
                    {
                        // Three directions between centres of opposite faces; the third
                        // becomes the normal, the first gives the in-plane x, and the second only
                        // sets the sign of y.
                        var center01 = GetCenter(FaceNodes(6));
                        // In the brick lists above, faces 6 and 4, 3 and 5, and 1 and 2 share no
                        // node. Each vector therefore spans the element between opposite faces.
                        var center23 = GetCenter(FaceNodes(4));
                        var center02 = GetCenter(FaceNodes(3));
                        var center13 = GetCenter(FaceNodes(5));
                        var center03 = GetCenter(FaceNodes(1));
                        var center12 = GetCenter(FaceNodes(2));
                        var v1 = new Vector(Vector.GetVectorOfTwoPoints(center01, center23), true);
                        var v2 = new Vector(Vector.GetVectorOfTwoPoints(center02, center13), true);
                        var v3 = new Vector(Vector.GetVectorOfTwoPoints(center03, center12), true);

                        return GetNearestCoordinateSystem(v1, v2, v3);
                    }
                case ElementTopology.Weld15:
                case ElementTopology.Weld:
                    {
                        // In the wedge lists, faces 1 and 2 are the opposite triangles. v1 points
                        // from the base triangle's centre to the other triangle's centre.
                        var faceSide = FaceNodes(2);
                        var faceBase = FaceNodes(1);
                        var v1 = new Vector(Vector.GetVectorOfTwoPoints(GetCenter(faceBase), GetCenter(faceSide)), true);
                        v1.NormalizeVector();
                        // These are the midpoints of the three edges joining the triangles (node
                        // pairs 0/3, 1/4, 2/5). They form the mid-section triangle whose normal is
                        // taken next.
                        var center13 = GetCenter(new[] { Nodes[0], Nodes[3] });
                        var center25 = GetCenter(new[] { Nodes[1], Nodes[4] });
                        var center36 = GetCenter(new[] { Nodes[2], Nodes[5] });
                        var normal = Vector.GetSurfaceNormal(center13, center25, center36);
                        // The mid-section normal is negated unless IsSameDirections accepts it
                        // against v1 with tolerance 89. The normal thus points to the same side as
                        // v1.
                        var n = Vector.IsSameDirections(normal, v1.Xyz, 89) ? new Vector(normal) : new Vector(-normal[0], -normal[1], -normal[2]);
                        n.NormalizeVector();
                        // v3 is the normalised sum of two unit vectors, so it bisects the angle
                        // between the mid-section normal and v1. It becomes the element z axis.
                        var v3 = n + v1;
                        v3.NormalizeVector();
                        // The two in-plane candidates run from the first edge midpoint to the
                        // other two and are projected with respect to v3. The first sets x and the
                        // second only decides the sign of y.
                        var v = new Vector(Vector.GetVectorOfTwoPoints(center13, center25), true).ProjectOnSurface(v3);
                        var v4 = new Vector(Vector.GetVectorOfTwoPoints(center13, center36), true).ProjectOnSurface(v3);
                        return GetNearestCoordinateSystem(v, v4, v3);
                    }
                case ElementTopology.Piramid13:
                case ElementTopology.Piramid5:
                    {
                        // Face ids 1 to 5 are requested, which the pyramid method knows; any
                        // other id yields an empty list, and GetCenter of an empty list
                        // divides by zero, giving NaN coordinates.
                        var center36 = GetCenter(FaceNodes(2));
                        var center34 = GetCenter(FaceNodes(4));
                        var center35 = GetCenter(FaceNodes(3));
                        var center25 = GetCenter(FaceNodes(5));
                        var center11 = GetCenter(FaceNodes(1));
                        // center22 repeats center36 (both come from face 2). v3 therefore runs
                        // from the base centre to the centre of the side triangle 0,1,4.
                        var center22 = GetCenter(FaceNodes(2));
                        // Faces 2 and 4 (0,1,4 and 2,3,4) are opposite side triangles, as are
                        // faces 3 and 5. v1 and v2 each cross the pyramid between one such pair.
                        var v1 = new Vector(Vector.GetVectorOfTwoPoints(center36, center34), true);
                        var v2 = new Vector(Vector.GetVectorOfTwoPoints(center35, center25), true);
                        var v3 = new Vector(Vector.GetVectorOfTwoPoints(center11, center22), true);

                        return GetNearestCoordinateSystem(v1, v2, v3);
                    }
                case ElementTopology.Tetra10:
                case ElementTopology.Tetra4:
                default:
                    {
                        // Tetrahedra, and any topology not listed above, get the global axes
                        // unchanged.
                        return new ElementCoordinateSystem(new double[] { 1.0, 0.0, 0.0 }, new double[] { 0.0, 1.0, 0.0 }, new double[] { 0.0, 0.0, 1.0 });
                    }
            }
        }

        private IElementCoordinateSystem GetNearestCoordinateSystem(Vector v1, Vector v2, Vector v3)
        {
            // x is v1 projected with respect to v3. Any part of v1 along v3 is dropped, so x comes
            // out perpendicular to the z axis.
            var v = v1.ProjectOnSurface(v3);
            // Without the flip below, z × x gives y with (x, y, z) right-handed. The flip only
            // makes y point to the same side as v2.
            var v5 = Vector.CrossProductVector3D(v3.Xyz, v.Xyz);
            if (!Vector.IsSameDirections(v2.Xyz, v5, 89))
            {
                v5 = new[] { -v5[0], -v5[1], -v5[2] };
            }
            // Lengths are irrelevant until here, so all three axes are normalised together just
            // before the system is built.
            v.NormalizeVector();
            Vector.NormalizeVector(ref v5);
            v3.NormalizeVector();
            return new ElementCoordinateSystem(v.Xyz, v5, v3.Xyz);
        }

        private double[] GetCenter(IEnumerable<INode> nodes)
        {
            // Converting to an array once keeps the three sums from enumerating a lazy sequence
            // three times.
            var iNodes = nodes as INode[] ?? nodes.ToArray();
            int cnt = iNodes.Count();
            // This is the arithmetic mean of the coordinates. For example, (0,0,0), (2,0,0),
            // (2,2,0) and (0,2,0) give (1,1,0). An empty input gives 0.0 / 0, which is NaN in each
            // coordinate.
            return new[] { iNodes.Sum(n => n.X) / cnt, iNodes.Sum(n => n.Y) / cnt, iNodes.Sum(n => n.Z) / cnt };
        }

        protected override IElementCoordinateSystem GetCoordinateSystem()
        {
            // Once set, the field is returned without recomputing, so later node changes are not
            // reflected here unless something clears it.
            if (_coordinateSystem == null)
            {
                if (IsShellElement)
                {
                    // y is normal × stress x, which gives a right-handed (x, y, normal) set.
                    // GetNormal and GetStressXDirection are each called twice here.
                    var v3 = Vector.CrossProductVector3D(GetNormal(), GetStressXDirection());
                    _coordinateSystem = new ElementCoordinateSystem(GetStressXDirection(), v3, GetNormal());
                }
                else
                {
                    _coordinateSystem = GetElementSolidCoordinateSystem();
                }
            }

            return _coordinateSystem;
        }

        protected override IElementCoordinateSystem GetStressCoordinateSystem()
        {
            // Shells always use the element system, whatever the material orientation says.
            if (IsShellElement)
            {
                return this.CoordinateSystem;
            }
            
            // With no orientation, or one set by angle, the element system is used; the angle
            // itself is not read here. Type None gives the global axes. Coordinate-system
            // orientation needs all three vectors with exactly three components each. A null
            // vector makes ?.Length null, which is != 3, so it also falls back to the element
            // system. Any other type throws ArgumentOutOfRangeException.
            return MaterialOrientation == null
                   ? this.CoordinateSystem
                   : MaterialOrientation.Type == MaterialOrientationType.None
                   ? new ElementCoordinateSystem(Vector.GlobalXVector, Vector.GlobalYVector, Vector.GlobalZVector)
                   : MaterialOrientation.Type == MaterialOrientationType.OrientedByAngle
                   ? this.CoordinateSystem
                   : MaterialOrientation.Type == MaterialOrientationType.OrientedByCoordinateSystem
                   ? MaterialOrientation.CoordinateSystemXVector?.Length != 3 ||
                     MaterialOrientation.CoordinateSystemYVector?.Length != 3 ||
                     MaterialOrientation.CoordinateSystemZVector?.Length != 3
                   ? this.CoordinateSystem
                   : new ElementCoordinateSystem(MaterialOrientation.CoordinateSystemXVector,
                                                 MaterialOrientation.CoordinateSystemYVector,
                                                 MaterialOrientation.CoordinateSystemZVector)
                   : throw new ArgumentOutOfRangeException();
        }
    }
}
