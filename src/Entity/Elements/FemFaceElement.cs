/*
 * Provides shared geometry for plate and solid finite elements: which nodes lie on each face,
 * whether a face is free (no other element touches all of its nodes), face normals, an upward
 * vector for solids, an in-plane stress X direction and the material orientation angle. Face
 * queries go through FaceNodes, which handles plane elements itself and passes solid faces to
 * abstract per-shape methods that subclasses implement. The free-face checks, normals and
 * point-in-element test all build on those node lists. Free-face checks take an array of
 * element-id lists indexed by node id and store unfiltered answers per face id in a private
 * dictionary, which Edit copies from its source. Faces are numbered from 1.
 */
using Common;
using Common.Geometry;
using ModelInterface;
using ModelInterface.Elements;
using ModelInterface.Node;
using ModelInterface.Property;
using DALTEDOR.ApplicationLevel;
using SharedResources;
using SharedResources.Message;
using System;
using System.Collections.Generic;
using System.Linq;
using CommonInterfaces;

namespace Entity.Elements
{
    [Serializable]
    public abstract class FemFaceElement : FemElement, IFaceElement, IEditable
    {
        /// <summary>
        /// Starts as a fresh instance, so it is non-null unless a caller assigns null.
        /// GetMaterialOrientationAngle treats null as no usable orientation and returns
        /// double.MaxValue.
        /// </summary>
        public MaterialOrientationData MaterialOrientation { get; set; } = new MaterialOrientationData();
        /// <summary>
        /// Explicit stress X direction, set only by the six-argument constructor or copied in Edit.
        /// When it is null, GetStressXDirection derives the direction from node positions.
        /// </summary>
        private double[] _orientationVector;

        #region Inherited members from IFaceElement

        public double Area { get; set; }

        public double PlateOffset { get; set; }

        /// <summary>
        /// Gets the plate property.
        /// </summary>
        /// <returns>
        /// The <see cref="IPlateProperty"/>.
        /// </returns>
        public IPlateProperty GetPlateProperty()
        {
            // The as cast yields null rather than throwing when the assigned property is not an
            // IPlateProperty.
            return Property as IPlateProperty;
        }

        #endregion

        /// <summary>
        /// Cache of free-face answers keyed by face id. FreeSolidFace and FreeFacePlate write to
        /// it; the filtered variants do not. The key ignores the elemsInNode argument, so once a
        /// face is cached, later calls return the same answer even if a different adjacency array
        /// is passed.
        /// </summary>
        private readonly Dictionary<int, bool> _elementFreeFace = new Dictionary<int, bool>();

        /// <summary>
        /// Surface element - Constructor
        /// </summary>
        /// <param name="id">Element's id</param>
        /// <param name="index">Element's index</param>
        /// <param name="topology">Element topology. Bar Shape , Plate Shape or Brick Shape </param>
        /// <param name="femProperty">Element's femProperty</param>
        /// <param name="nodes">Element's node list</param>
        public FemFaceElement(int id, int index, ElementTopology topology, IProperty femProperty, INode[] nodes) :
            base(id, index, topology, femProperty, nodes)
        {

        }

        /// <summary>
        /// Surface element - Constructor
        /// </summary>
        /// <param name="id">Element's id</param>
        /// <param name="index">Element's index</param>
        /// <param name="topology">Element topology. Bar Shape , Plate Shape or Brick Shape </param>
        /// <param name="femProperty">Element's femProperty</param>
        /// <param name="nodes">Element's node list</param>
        /// <param name="orientationVector">orientation vector</param>
        public FemFaceElement(int id, int index, ElementTopology topology, IProperty femProperty, INode[] nodes, double[] orientationVector) :
            this(id, index, topology, femProperty, nodes)
        {
            // Stored by reference without copying; GetStressXDirection hands back this same array.
            _orientationVector = orientationVector;
        }

        /// <summary>
        /// Get corner nodes of this element
        /// </summary>
        public override int CornerNodesCount
        {
            get
            {
                // Linear and higher-order variants of a shape share a count, so TriPlate6 reports
                // 3 like TriPlate. An unlisted topology yields 0, which makes FacePlateNodes skip
                // its fourth node.
                switch (Topology)
                {
                    case ElementTopology.Point:
                        return 2;
                    case ElementTopology.TriPlate:
                    case ElementTopology.TriPlate6:
                        return 3;
                    case ElementTopology.QuadPlate:
                    case ElementTopology.QuadPlate8:
                    case ElementTopology.Tetra10:
                    case ElementTopology.Tetra4:
                        return 4;
                    case ElementTopology.Weld15:
                    case ElementTopology.Weld:
                        return 6;
                    case ElementTopology.Brick20:
                    case ElementTopology.Brick:
                        return 8;
                    case ElementTopology.Piramid13:
                    case ElementTopology.Piramid5:
                        return 5;
                    default:
                        return 0;
                }
            }
        }

        #region Face API

        /// <summary>
        /// Returns a collection of node ids on a particular face of this element.
        /// </summary>
        /// <param name="faceId">the face for which to the find the node ids</param>
        public IEnumerable<int> FaceNodeIds(int faceId)
        {
            var nodes = FaceNodes(faceId);
            var nodeIds = nodes.Select(n => n.Id);
            return nodeIds;
        }

        /// <summary>
        /// Returns a collection of nodes on a particular face of this element.
        /// </summary>
        /// <param name="faceId">The face for which to the find the nodes.</param>
        public List<INode> FaceNodes(int faceId)
        {
            // Plane elements get two plate sides from FacePlateNodes, and volume elements dispatch
            // by shape to the abstract methods. Any other combination, including a volume with an
            // unlisted topology, reaches the empty list at the end.
            switch (DaltedorTopology)
            {
                case DaltedorElementTopology.Plane:
                    return FacePlateNodes(faceId);
                case DaltedorElementTopology.Volume:
                    switch (Topology)
                    {
                        case ElementTopology.Tetra10:
                        case ElementTopology.Tetra4:
                            return FaceTetraNodes(faceId);
                        case ElementTopology.Weld15:
                        case ElementTopology.Weld:
                            return FaceWedgeNodes(faceId);
                        case ElementTopology.Brick20:
                        case ElementTopology.Brick:
                            return FaceBrickNodes(faceId);
                        case ElementTopology.Piramid13:
                        case ElementTopology.Piramid5:
                            return FacePiramidNodes(faceId);
                    }
                    break;
            }
            return new List<INode>();
        }

        /// <summary>
        /// Subclasses return the nodes of the given face for each solid shape. The solid free-face
        /// check reads the first node and the normal reads the first three, so the returned lists
        /// need at least that many entries.
        /// </summary>
        protected abstract List<INode> FaceTetraNodes(int faceId);

        protected abstract List<INode> FaceBrickNodes(int faceId);

        protected abstract List<INode> FaceWedgeNodes(int faceId);

        protected abstract List<INode> FacePiramidNodes(int faceId);

        /// <summary>
        /// Get the number of free faces of this element.
        /// 
        /// Examples:
        /// [PLATE]
        ///   1
        /// .------.
        ///   2
        /// 
        /// [SOLID]
        ///   3
        /// .------.
        ///   4
        ///      \
        ///   2 ->|  <- 1 (side)
        ///      /
        ///   5
        /// </summary>
        public int FaceCount
        {
            get
            {
                // Callers number faces 1..FaceCount, and a plate counts its two sides as separate
                // faces. An unlisted topology or dimension yields 0, which makes the loops in
                // GetAllFreeFaceNodeIds and IsPointInsideElement run zero times.
                switch (DaltedorTopology)
                {
                    case DaltedorElementTopology.Plane:
                        return 2;
                    case DaltedorElementTopology.Volume:
                        switch (Topology)
                        {
                            case ElementTopology.Brick:
                            case ElementTopology.Brick20:
                                return 6;
                            case ElementTopology.Weld15:
                            case ElementTopology.Weld:
                                return 5;
                            case ElementTopology.Tetra4:
                            case ElementTopology.Tetra10:
                                return 4;
                            case ElementTopology.Piramid13:
                            case ElementTopology.Piramid5:
                                return 5;
                        }
                        break;
                }
                return 0;
            }
        }

        /// <summary>
        /// Gets node ids on free faces
        /// </summary>
        public IEnumerable<int> GetAllFreeFaceNodeIds(List<int>[] elementInNode)
        {
            var nodeIds = new HashSet<int>();
            // Face ids are 1-based, hence i + 1. The HashSet keeps a node shared by two free faces
            // only once.
            for (int i = 0; i < FaceCount; i++)
            {
                if (FreeFace(i + 1, elementInNode))
                {
                    nodeIds.UnionWith(FaceNodeIds(i + 1));
                }
            }
            return nodeIds;
        }

        /// <summary>
        /// Get node ids on not free faces
        /// </summary>
        public IEnumerable<int> GetAllExceptFreeFaceNodeIds(List<int>[] elementInNode)
        {
            var nodeIds = new HashSet<int>();
            // This is the per-face complement of GetAllFreeFaceNodeIds. A node lying on both a
            // free and a non-free face still appears in both results.
            for (int i = 0; i < FaceCount; i++)
            {
                if (!FreeFace(i + 1, elementInNode))
                {
                    nodeIds.UnionWith(FaceNodeIds(i + 1));
                }
            }
            return nodeIds;
        }

        /// <summary>
        /// Checks if the element's face is free face
        /// </summary>
        /// <param name="faceId">Face Id</param>
        /// <param name="elemsInNode">Element's in node array</param>
        public bool FreeFace(int faceId, List<int>[] elemsInNode)
        {
            // A cached answer is returned without recomputation. Only the unfiltered checks
            // reached from here fill this cache.
            if (_elementFreeFace.ContainsKey(faceId))
            {
                return _elementFreeFace[faceId];
            }

            // Dimensions other than plane or volume return false and nothing is cached.
            switch (DaltedorTopology)
            {
                case DaltedorElementTopology.Plane:
                    return FreeFacePlate(faceId, elemsInNode);
                case DaltedorElementTopology.Volume:
                    return FreeSolidFace(faceId, elemsInNode);
            }
            return false;
        }

        /// <summary>
        /// Checks if the element's face is free face
        /// </summary>
        /// <param name="faceId">Face Id</param>
        /// <param name="elemsInNode">Element's in node array</param>
        /// <param name="elementsFilter">List of elements that filter, only elements from the filter are taken into consideration</param>
        public bool FreeFaceByFilter(int faceId, List<int>[] elemsInNode, HashSet<int> elementsFilter)
        {
            // Unlike FreeFace, this neither reads nor writes the cache, because the answer depends
            // on the filter.
            switch (DaltedorTopology)
            {
                case DaltedorElementTopology.Plane:
                    return FreeFacePlateFilter(faceId, elemsInNode, elementsFilter);
                case DaltedorElementTopology.Volume:
                    return FreeSolidFaceFilter(faceId, elemsInNode, elementsFilter);
            }
            return false;
        }

        /// <summary>
        /// Checks if it's free solid face by it's number
        /// </summary>
        private bool FreeSolidFace(int faceId, IReadOnlyList<List<int>> elemsInNode)
        {
            // elemsInNode is indexed by node id and lists the element ids attached to that node,
            // so it needs an entry for every node id on the face.
            var nodes = FaceNodes(faceId);
            var count = 0;

            // Each element attached to the first face node is checked for presence at every other
            // face node; an element found at all of them touches the whole face. One such match is
            // allowed, so the face is free when at most one element touches all its nodes.
            // Example: face nodes 10, 11, 12, 13 with elemsInNode[10] = {5, 9}. If both 5 and 9
            // also appear in the lists of 11, 12 and 13, count reaches 2 and the face is not free.
            for (var i = 0; i <= (elemsInNode[nodes[0].Id].Count - 1); i++)
            {
                var findInAll = true;
                for (var x = 1; x < nodes.Count; x++)
                {
                    if (!elemsInNode[nodes[x].Id].Contains(elemsInNode[nodes[0].Id][i]))
                        findInAll = false;
                }
                if (findInAll)
                {
                    count++;
                }

                // Returns as soon as a second match is found. Dictionary.Add throws on an existing
                // key; the cache check in FreeFace before dispatch keeps that from happening.
                if (count > 1)
                {
                    _elementFreeFace.Add(faceId, false);
                    return false;
                }
            }
            _elementFreeFace.Add(faceId, true);
            return true;
        }

        /// <summary>
        /// Checks if it's free solid face by it's number + by element's in filter list
        /// </summary>
        /// <param name="faceId"></param>
        /// <param name="elemsInNode"></param>
        /// <param name="elementsFilter">List of elements that filter, only elements from the filter are taken into consideration</param>
        private bool FreeSolidFaceFilter(int faceId, IReadOnlyList<List<int>> elemsInNode, HashSet<int> elementsFilter)
        {
            var nodes = FaceNodes(faceId);
            var count = 0;

            // The first node's list and each other node's list are narrowed to elements in the
            // filter before matching. Elements outside the filter therefore never count toward
            // sharing. The narrowed sequences are deferred and re-evaluated for every candidate
            // element.
            var enumerable = elemsInNode[nodes[0].Id].Where(
                    elementsFilter.Contains);
            foreach (var nodeElement in enumerable)
            {
                var findInAll = true;
                for (var x = 1; x < nodes.Count; x++)
                {
                    var t = elemsInNode[nodes[x].Id].Where(
                            elementsFilter.Contains);

                    if (!t.Contains(nodeElement))
                        findInAll = false;
                }
                if (findInAll)
                {
                    count++;
                }

                if (count > 1)
                {
                    return false;
                }
            }
            // Nothing is cached here, so repeated calls recompute.
            return true;
        }

        private bool FreeFacePlate(int faceId, IReadOnlyList<List<int>> elemsInNode)
        {
            var nodes = FacePlateNodes(faceId);
            int count = 0;
            // A face id other than 1 or 2 gives an empty node list and is reported as not free,
            // without caching.
            if (nodes.Count == 0)
                return false;
            // Uses the same whole-face match count as FreeSolidFace, applied to one side of a
            // plate. Both sides hold the same set of nodes, and matching needs presence at all of
            // them, so for a given elemsInNode sides 1 and 2 give the same answer.
            for (int i = 0; i <= elemsInNode[nodes[0].Id].Count - 1; i++)
            {
                bool findInAll = true;

                for (int x = 1; x <= nodes.Count - 1; x++)
                {
                    if (!elemsInNode[nodes[x].Id].Contains(elemsInNode[nodes[0].Id][i]))
                        findInAll = false;
                }
                if (findInAll)
                {
                    count++;
                }

                if (count > 1)
                {
                    _elementFreeFace.Add(faceId, false);
                    return false;
                }
            }
            _elementFreeFace.Add(faceId, true);
            return true;
        }

        private bool FreeFacePlateFilter(int faceId, IReadOnlyList<List<int>> elemsInNode, HashSet<int> elementsFilter)
        {
            // Filtered counterpart of FreeFacePlate. An empty node list here also returns false.
            var nodes = FacePlateNodes(faceId);
            int count = 0;
            if (nodes.Count == 0)
                return false;

            var enumerable = elemsInNode[nodes[0].Id].Where(
                    elementsFilter.Contains);

            foreach (var nodeElement in enumerable)
            {
                var findInAll = true;
                for (var x = 1; x < nodes.Count; x++)
                {
                    var t = elemsInNode[nodes[x].Id].Where(
                            elementsFilter.Contains);

                    if (!t.Contains(nodeElement))
                        findInAll = false;
                }
                if (findInAll)
                {
                    count++;
                }

                if (count > 1)
                {
                    return false;
                }
            }
            return true;
        }

        private List<INode> FacePlateNodes(int faceId)
        {
            var nodes = new List<INode>();
            // Both sides use the first three corners, with side 2 a cyclic rotation (2, 0, 1) of
            // side 1. A rotation keeps the winding, so both sides give the same cross-product
            // direction, and FaceNormalPlate sets the sign by face id. A fourth corner is appended
            // when CornerNodesCount exceeds 3, and nodes beyond index 3 are not included. Any
            // other face id returns an empty list.
            switch (faceId)
            {
                case 1:
                    nodes.Add(Nodes[0]);
                    nodes.Add(Nodes[1]);
                    nodes.Add(Nodes[2]);
                    if (CornerNodesCount > 3)
                    {
                        nodes.Add(Nodes[3]);
                    }
                    break;

                case 2:
                    nodes.Add(Nodes[2]);
                    nodes.Add(Nodes[0]);
                    nodes.Add(Nodes[1]);
                    if (CornerNodesCount > 3)
                    {
                        nodes.Add(Nodes[3]);
                    }
                    break;
            }
            return nodes;
        }

        /// <summary>
        /// Returns the normal to face.
        /// </summary>
        public double[] NormalToFace(int faceId)
        {
            // Elements that are neither plane nor volume get null here, while GetNormal returns a
            // zero vector for them.
            switch (DaltedorTopology)
            {
                case DaltedorElementTopology.Plane:
                    return FaceNormalPlate(faceId).ToArray();
                case DaltedorElementTopology.Volume:
                    return FaceNormalSolid(faceId).ToArray();
            }
            return null;
        }

        /// <summary>
        /// Calculates normal to face of the element, if this is solid but not triangular solid
        /// </summary>
        /// <param name="faceId">Id of the face of the element</param>
        private List<double> FaceNormalSolid(int faceId)
        {
            var nodes = FaceNodes(faceId);
            var n1 = nodes[0];
            var n2 = nodes[1];
            var n3 = nodes[2];

            // Computes the unit vector of (n2 − n1) × (n3 − n1) from the first three face nodes,
            // so its direction follows the order the subclass lists them. Example: n1 (0,0,0), n2
            // (1,0,0), n3 (0,1,0) gives (0,0,1). Collinear or coincident nodes give length 0 and
            // NaN components.
            var nx = (n2.Y - n1.Y) * (n3.Z - n1.Z) - (n3.Y - n1.Y) * (n2.Z - n1.Z);
            var ny = (n2.Z - n1.Z) * (n3.X - n1.X) - (n3.Z - n1.Z) * (n2.X - n1.X);
            var nz = (n2.X - n1.X) * (n3.Y - n1.Y) - (n3.X - n1.X) * (n2.Y - n1.Y);
            var length = Math.Sqrt(nx * nx + ny * ny + nz * nz);

            return new List<double> { nx / length, ny / length, nz / length };
        }

        /// <summary>
        /// Calculates normal to face of the element, if this is plate
        /// </summary>
        /// <param name="faceId">Id of the face of the element</param>
        private List<double> FaceNormalPlate(int faceId)
        {
            var normalDirection = new List<double>();
            // Goes through FaceNodes, so for a volume element (as GetNormalCombinations may call
            // it with face 1) the nodes come from the solid face lists, not FacePlateNodes.
            var nodes = FaceNodes(faceId);
            double length;
            var n1 = nodes[0];
            var n2 = nodes[1];
            var n3 = nodes[2];
            //outer normal
            var outerNx = (n2.Y - n1.Y) * (n3.Z - n1.Z) - (n3.Y - n1.Y) * (n2.Z - n1.Z);
            var outerNy = (n2.Z - n1.Z) * (n3.X - n1.X) - (n3.Z - n1.Z) * (n2.X - n1.X);
            var outerNz = (n2.X - n1.X) * (n3.Y - n1.Y) - (n3.X - n1.X) * (n2.Y - n1.Y);

            //inner normal
            switch (faceId)
            {
                // For plates both sides produce the same cross product, so only the sign here
                // tells them apart: side 1 is negated and side 2 is kept. For nodes (0,0,0),
                // (1,0,0), (0,1,0), side 2 gives (0,0,1) and side 1 gives (0,0,-1).
                case 1:
                    length = Math.Sqrt(outerNx * outerNx + outerNy * outerNy + outerNz * outerNz);
                    normalDirection.Add(-outerNx / length);
                    normalDirection.Add(-outerNy / length);
                    normalDirection.Add(-outerNz / length);
                    return normalDirection;
                case 2:
                    length = Math.Sqrt(outerNx * outerNx + outerNy * outerNy + outerNz * outerNz);
                    normalDirection.Add(outerNx / length);
                    normalDirection.Add(outerNy / length);
                    normalDirection.Add(outerNz / length);
                    return normalDirection;
            }
            // Face ids other than 1 or 2 give an empty list, which NormalToFace turns into an
            // empty array.
            return normalDirection;
        }

        #endregion

        public double[] GetNormal()
        {
            switch (DaltedorTopology)
            {
                case DaltedorElementTopology.Plane:
                    // Plates report side 2, whose normal is the unnegated (N1 − N0) × (N2 − N0).
                    // Volumes use face 1 as ordered by the subclass. Other dimensions get a
                    // zero-filled array.
                    return FaceNormalPlate(2).ToArray();
                case DaltedorElementTopology.Volume:
                    return FaceNormalSolid(1).ToArray();
            }
            return new double[3];
        }

        public List<double[]> GetNormalCombinations()
        {
            List<double[]> normalsList = new List<double[]>();

            switch (DaltedorTopology)
            {
                case DaltedorElementTopology.Plane:
                case DaltedorElementTopology.Volume:
                    // Three-node elements and triangles give a single normal. Otherwise all four
                    // triangles from the first four nodes are used, so a warped quad can yield up
                    // to four distinct normals.
                    if (Nodes.Count == 3 || CornerNodesCount == 3)
                    {
                        // For plates, side 1 gives the negated normal, the reverse of what
                        // GetNormal returns.
                        normalsList.Add(FaceNormalPlate(1).ToArray());
                    }
                    else
                    {
                        List<int[]> triangles = new List<int[]>
                        {
                            new[] { 0, 1, 2 },
                            new[] { 0, 1, 3 },
                            new[] { 0, 2, 3 },
                            new[] { 1, 2, 3 }
                        };

                        // Each unit normal is (b − a) × (c − a) for its triangle of node indexes
                        // and is passed through Round(6), so this branch needs at least four
                        // entries in Nodes. For a flat unit square (0,0,0), (1,0,0), (1,1,0),
                        // (0,1,0), all four triangles give (0,0,1), and RemoveEqualItems reduces
                        // them to one.
                        normalsList.AddRange (
                            (from t in triangles
                             let nd1 = Nodes[t[0]]
                             let nd2 = Nodes[t[1]]
                             let nd3 = Nodes[t[2]]
                             let nx = (nd2.Y - nd1.Y) * (nd3.Z - nd1.Z) - (nd3.Y - nd1.Y) * (nd2.Z - nd1.Z)
                             let ny = (nd2.Z - nd1.Z) * (nd3.X - nd1.X) - (nd3.Z - nd1.Z) * (nd2.X - nd1.X)
                             let nz = (nd2.X - nd1.X) * (nd3.Y - nd1.Y) - (nd3.X - nd1.X) * (nd2.Y - nd1.Y)
                             let length = Math.Sqrt(nx * nx + ny * ny + nz * nz)
                             select new List<double> { nx / length, ny / length, nz / length })
                                .Select(norm => norm.ToArray().Round(6))
                        );
                    }
                    // Elements that are neither plane nor volume leave the list empty.
                    break;
            }

            RemoveEqualItems(ref normalsList);

            return normalsList;
        }

        private static void RemoveEqualItems(ref List<double[]> normalsList)
        {
            var indexesToRemove = new HashSet<int>();
            for (int i = 0; i < normalsList.Count; i++)
            {
                for (int j = i + 1; j < normalsList.Count; j++)
                {
                    // Components are compared by absolute value within 1e-6, so a normal and its
                    // reverse, such as (0,0,1) and (0,0,-1), count as equal. The later index j is
                    // dropped and the earlier one of each equal pair survives.
                    if (Math.Abs(Math.Abs(normalsList[i][0]) - Math.Abs(normalsList[j][0])) < 1.0E-06 && Math.Abs(Math.Abs(normalsList[i][1]) - Math.Abs(normalsList[j][1])) < 1.0E-06 && Math.Abs(Math.Abs(normalsList[i][2]) - Math.Abs(normalsList[j][2])) < 1.0E-06)
                    {
                        indexesToRemove.Add(j);
                    }
                }
            }
            // The ref parameter lets the filtered copy replace the caller's list.
            normalsList = normalsList.Where((normal, index) => !indexesToRemove.Contains(index)).ToList();
        }

        /// <summary>
        /// Checks if the solid element is volume element type, and then calculates up vector of the volume element.
        /// If this is plate or surface element, than return vector of normal of the element.
        /// </summary>
        /// <returns>Returns up vector as array</returns>
        public double[] GetVolumeUpwardVector()
        {
            // Pyramids and tetrahedra return the vector from the centroid of face 1 to a fixed
            // node (index 4 or 3). Bricks and wedges return the vector between two fixed nodes.
            // None of these is normalized, so the length reflects element size. Other topologies,
            // plates included, fall back to GetNormal.
            switch (Topology)
            {
                case ElementTopology.Piramid13:
                case ElementTopology.Piramid5:
                    {
                        var facenodes = FaceNodes(1);
                        var center = new Location (GetNodesAverageCoordinate(facenodes));
                        var locationBottom = Nodes[4].Location;
                        return (locationBottom - center).Xyz;
                    }
                case ElementTopology.Brick20:
                case ElementTopology.Brick:
                    return (Nodes[4].Location - Nodes[0].Location).Xyz;
                case ElementTopology.Weld15:
                case ElementTopology.Weld:
                    return (Nodes[3].Location - Nodes[0].Location).Xyz;
                case ElementTopology.Tetra10:
                case ElementTopology.Tetra4:
                    {
                        var facenodes = FaceNodes(1);
                        var center = new Location (GetNodesAverageCoordinate(facenodes));
                        var locationBottom = Nodes[3].Location;
                        return (locationBottom - center).Xyz;
                    }
                default:
                    return GetNormal();
            }
        }
        /// <summary>
        /// Calculate average of all entityIds coordinates in 3D (X, Y, Z)
        /// </summary>
        private double[] GetNodesAverageCoordinate(IList<INode> entityIds)
        {
            double[] averageCoordinates = new double[3];
            foreach (var entity in entityIds)
            {
                averageCoordinates[0] += entity.X;
                averageCoordinates[1] += entity.Y;
                averageCoordinates[2] += entity.Z;
            }
            // An empty list divides 0 by 0, giving NaN components.
            return new double[] { averageCoordinates[0] / entityIds.Count, averageCoordinates[1] / entityIds.Count, averageCoordinates[2] / entityIds.Count };
        }

        public double[] GetStressXDirection()
        {
            // An explicit vector skips the geometric calculation and is returned as the stored
            // array itself.
            if (_orientationVector != null)
            {
                return _orientationVector;
            }

            var xAxis = new double[3];
            try
            {
                if (Topology == ElementTopology.QuadPlate || Topology == ElementTopology.QuadPlate8)
                {
                    double[] pt1 = null;

                    // For quads, the diagonals 0–2 and 1–3 are intersected. When that call reports
                    // failure and leaves pt1 null, the first of the closest points between the two
                    // diagonal lines is used instead.
                    if (!CFunctionsCurvesAndPoints.LineLineIntersection(ref pt1, Nodes[0].Xyz, Nodes[2].Xyz, Nodes[1].Xyz, Nodes[3].Xyz))
                    {
                        if (pt1 == null)
                        {
                            double[] Pt1OnEdge = null;
                            double[] Pt2OnEdge = null;
                            CFunctionsCurvesAndPoints.ClosestPointsOnTwoLines(ref Pt1OnEdge, ref Pt2OnEdge, Nodes[0].Xyz, Nodes[2].Xyz, Nodes[1].Xyz, Nodes[3].Xyz);
                            pt1 = Pt1OnEdge;
                        }
                    }

                    //   Apex      *
                    //  /   \     / \
                    // /     \   /   \
                    // ---------------
                    //      Base
                    //  ' pt1 - intersection between apex's edgelines

                    var ptBotLeft = Nodes[1].Xyz;
                    var ptTopCenter = Nodes[2].Xyz;

                    // d1 and d2 are the distances from pt1 to nodes 1 and 2. The point that
                    // divides segment node1–node2 in ratio d1:d2, which is (d2·N1 + d1·N2)/(d1 +
                    // d2), lies on the bisector of the angle at pt1, so the result bisects the
                    // directions toward nodes 1 and 2. Example: square 0(0,0,0), 1(1,0,0),
                    // 2(1,1,0), 3(0,1,0) gives pt1 (0.5,0.5,0), d1 = d2 ≈ 0.707, ratio 1, midpoint
                    // (1,0.5,0), result (0.5,0,0), which is not normalized.
                    var d1 = Vector.Length(pt1, ptBotLeft);
                    var d2 = Vector.Length(pt1, ptTopCenter);

                    // When pt1 lies within 1e-10 of node 2 the ratio is undefined, so the code
                    // falls through to the first-edge direction.
                    if (d2.IsNotZero(1e-10))
                    {
                        var d3 = d1 / d2; //ratio
                        double[] midPoint =
                        {
                            (ptBotLeft[0] + d3 * ptTopCenter[0]) / (1 + d3),
                            (ptBotLeft[1] + d3 * ptTopCenter[1]) / (1 + d3),
                            (ptBotLeft[2] + d3 * ptTopCenter[2]) / (1 + d3)
                        };

                        return new double[]
                        {
                            midPoint[0] - pt1[0],
                            midPoint[1] - pt1[1],
                            midPoint[2] - pt1[2]
                        };
                    }
                }

                // Non-quad elements, and quads that hit the zero-distance case, use the
                // unnormalized edge from node 0 to node 1.
                xAxis[0] = Nodes[1].X - Nodes[0].X;
                xAxis[1] = Nodes[1].Y - Nodes[0].Y;
                xAxis[2] = Nodes[1].Z - Nodes[0].Z;

                return xAxis;
            }
            catch (Exception ex)
            {
                // Any exception is logged, passed to Msg.Errors, and turned into a null result, so
                // callers need to handle null.
                Logger.Log(ex);
                Msg.Errors("Error during calculation of element X-axis. See function: Public Function GetXAxis() As Double()", false);
                return null;
            }
        }

        /// <summary>
        /// Check if point is inside element
        /// </summary>
        /// <param name="point">Coordinates of a given point</param>
        public bool IsPointInsideElement(double[] point)
        {
            // Faces run 1..FaceCount, and each face's first three nodes define its surface. The
            // point must pass IsPointUnderSurface for every face. A topology with FaceCount 0
            // returns true because the loop never runs.
            for (int i = 1; i <= FaceCount; i++)
            {
                var face = FaceNodes(i);
                if (!SurfaceMethods.IsPointUnderSurface(face[0].Xyz, face[1].Xyz, face[2].Xyz, point))
                    return false;
            }
            return true;
        }

        public double[] FirstEdgeXDirection()
        {
            // Unlike the fallback in GetStressXDirection, this edge vector is normalized.
            var xAxis = new double[3];
            xAxis[0] = Nodes[1].X - Nodes[0].X;
            xAxis[1] = Nodes[1].Y - Nodes[0].Y;
            xAxis[2] = Nodes[1].Z - Nodes[0].Z;
            Vector.NormalizeVector(ref xAxis);
            return xAxis;
        }

        #region IEditable Members
        void IEditable.Edit(IEditable source)
        {
            // A source of another type becomes null through as, and Edit then returns without
            // changing anything.
            Edit(source as FemFaceElement);
        }

        public void Edit(FemFaceElement source)
        {
            if (source == null)
            {
                return;
            }

            // Base state is copied first. The orientation vector then goes through CloneArray, and
            // the free-face cache is replaced with the source's entries instead of being
            // recomputed.
            base.Edit(source);

            Area = source.Area;
            PlateOffset = source.PlateOffset;

            _orientationVector = source._orientationVector?.CloneArray<double>();

            _elementFreeFace.Clear();
            foreach (var pair in source._elementFreeFace)
            {
                _elementFreeFace.Add(pair.Key, pair.Value);
            }
        }
        #endregion
        public double GetMaterialOrientationAngle(bool isInDegrees = false)
        {
            double angle;

            // double.MaxValue marks a missing angle. It is returned for volumes, for a null
            // orientation, and for a coordinate-system orientation without an X vector.
            if (MaterialOrientation == null || DaltedorTopology == DaltedorElementTopology.Volume)
            {
                angle = double.MaxValue;
            }
            else
            {
                switch (MaterialOrientation.Type)
                {
                    case MaterialOrientationType.None:
                        angle = 0;
                        break;

                    case MaterialOrientationType.OrientedByAngle:

                        // Angle is read as degrees and converted to radians unless isInDegrees is
                        // set; 90 gives about 1.5708. The None case returns 0, which holds in
                        // either unit.
                        angle = !isInDegrees ? (MaterialOrientation.Angle * Math.PI) / 180
                        : MaterialOrientation.Angle;
                        break;

                    case MaterialOrientationType.OrientedByCoordinateSystem:

                        if (MaterialOrientation.CoordinateSystemXVector == null)
                        {
                            angle = double.MaxValue;
                        }
                        else
                        {
                            // The user X vector is projected into the element plane by removing
                            // its component along the face normal, u − (u·z)z. The signed rotation
                            // from that projection to the normalized first edge about z is then
                            // negated. This branch ignores isInDegrees and returns the angle in
                            // radians.
                            double[] XaxisMainElement = FirstEdgeXDirection();
                            double[] Zaxis = NormalToFace(1); // main axis
                            double[] userXVector = MaterialOrientation.CoordinateSystemXVector;
                            Vector.NormalizeVector(ref userXVector);
                            var gamma = Vector.AngleBetweenVectors(userXVector, Zaxis);
                            // A gamma outside [-π, π] switches to the normal of side 2. That
                            // includes NaN, which fails both comparisons.
                            if (!(gamma >= -Math.PI && gamma <= Math.PI))
                            {
                                Zaxis = NormalToFace(2); // main axis
                            }

                            var length = Vector.GetDotProduct3D(Zaxis, userXVector);
                            var uXProjectedOnPlate = new Vector(userXVector, false) - new Vector(Zaxis.Select(n => n * length).ToArray(), false);
                            var psiAngleInRadians = Vector.GetRotationalAngleInRadians(uXProjectedOnPlate.Xyz, XaxisMainElement, Zaxis);
                            angle = -psiAngleInRadians;
                        }
                        break;

                    default:
                        // Orientation types without a case here throw.
                        throw new ArgumentOutOfRangeException();
                }
            }
            return angle;
        }
    }
}
