/*
 * Places thickness labels on a selection of shell elements in the FEM application's view. Preview
 * checks the element list, then partitions the elements into groups that share a plate property
 * and join across edges whose normals differ by less than Angle. It registers the elements as a
 * "ThicknessPlot" group, previews them, then puts one text per group at the group's label
 * position, coloured by its property. The nested CPropertyElementsGroup tracks each group's outer
 * edges and their element normals so that new elements can be matched to it. CElementEdgeLine
 * gives edges a direction-independent identity for that matching.
 */
using Common;
using Entity;
using ModelInterface;
using ModelInterface.Elements;
using ModelInterface.Node;
using ModelInterface.Property;
using ModelInterface.Selection;
using DALTEDOR.Collections.Collections;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Collections.Enums;
using DALTEDOR.FEM;
using DALTEDOR.FEMInterface;
using DALTEDOR.Model;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using MeshType = ModelInterface.MeshType;

namespace Entities
{
    public class ThicknessPlot : ICloneable
    {
        /// <summary>
        /// Offset added to FontId when calling PutTexts; for example, FontId 2 selects font 9.
        /// </summary>
        private const int FontStartId = 7;
        private readonly FemModel _model;
        private const bool Thickness = false;
        private List<int> _propIDs = new List<int>();
        private List<string> _texts = new List<string>();
        private ThicknessPlotType _plotType;
        private int _plotGroupId = 0, _elementGroupId = 0;
        private int[] _elemIDs;
        private bool _autoScale;
        private Axis _constValuesAxis;
        private bool _viewBased;
        private CoordinatePlane _drawingPlane;
        public IFemApplication FemApplication => Context.Get().FemApplication();

        public bool HasPlots { get; set; }

        public bool HasResults { get; set; }

        public bool HasTables { get; set; }

        public bool SingleLoad { get; set; }

        public int FontId { get; set; }

        public double Angle { get; set; }

        public ThicknessPlotType Type { get; set; }

        /// <summary>
        /// Converts degrees to radians; for example, Angle 10 gives about 0.1745. GetPropertyGroups
        /// compares edge normal angles against this threshold. The constructor does not set Angle,
        /// so it stays 0 until assigned.
        /// </summary>
        private double AngleInRadian => Angle * (Math.PI / 180.0);

        public bool ViewBased
        {
            get => _viewBased;
            set => _viewBased = value;
        }

        public CoordinatePlane DrawingPlane
        {
            get => _drawingPlane;
            set => _drawingPlane = value;
        }

        public double Tolerance { get; set; }

        public FemModel Model => _model;

        public ThicknessPlot(FemModel model, double tolerance, int[] elementsIds, 
            ThicknessPlotType type, int fontId)
        {
            _model = model;
            Tolerance = tolerance;
            // Looks up an existing group id up front; Preview later replaces it with the id
            // returned by PutGroup.
            _plotGroupId = GetThicknessGroupId();
            _elemIDs = elementsIds;
            _plotType = type;
            FontId = fontId;
        }

        /// <summary>
        /// GetIds and GetTitles are read as parallel arrays, so the method returns the id at the
        /// index of the first title exactly equal to "ThicknessPlot". With no such title the result
        /// is 0.
        /// </summary>
        private int GetThicknessGroupId()
        {
            int[] groupIDs = new int[0];
            string[] groupTitles = new string[0];
            ICollectionIdTitle<IEntityIdTitle> groups = FemApplication.GetGroups();
            groupIDs = groups.GetIds();
            groupTitles = groups.GetTitles();
            for (int i = 0; i < groupTitles.Length; i++)
            {
                if (groupTitles[i] == "ThicknessPlot")
                    return groupIDs[i];
            }
            return 0;
        }

        private void ClearParameters()
        {
            _propIDs.Clear();
            _texts.Clear();
        }

        /// <summary>
        /// Elements are visited in the given order, and each one joins the groups found so far, so
        /// groups grow element by element. Ids that are not face elements, have no normal, or do
        /// not have plane topology are skipped. Any exception discards all the work and yields an
        /// empty list, so Preview then places no texts.
        /// </summary>
        public List<CPropertyElementsGroup> GetPropertyGroups(int[] elemIDs)
        {
            try
            {
                List<CPropertyElementsGroup> peGroups = new List<CPropertyElementsGroup>();

                for (int i = 0; i <= elemIDs.Count() - 1; i++)
                {
                    IFaceElement elem = Model.Elements.GetById(elemIDs[i]) as IFaceElement;
                    if (elem == null) continue;//object is not a face element
                    double[] normal = elem.GetNormal();
                    if (normal == null) continue;//face element does not have a normal
                    Vector elemNormal = new Vector(normal);

                    if (elem.DaltedorTopology != DaltedorElementTopology.Plane) continue;//not a shell element

                    // A candidate group must have the same property and share at least one outer
                    // edge with the element. The normal stored for that shared edge must also be
                    // within AngleInRadian of the element's normal. The % Math.PI wraps an angle
                    // of exactly π (opposite normals) to 0, so flipped faces still match. For
                    // example, with Angle 10, two coplanar quads sharing an edge give angle 0,
                    // below 0.1745, so they join.
                    List<CPropertyElementsGroup> possibleConnectedGroups = peGroups.Where(peGroup =>
                        peGroup.PropertyId == elem.Property.Id).Select(peGroup =>
                        new { peGroup, commonEdgeIndex = peGroup.GetCommonOuterEdgeIndex(elem)
                        }).Where(d => d.commonEdgeIndex > -1).Where(d =>
                        ((Vector.AngleBetweenVectors(d.peGroup.EdgesElementsNormals[d.commonEdgeIndex],
                            elemNormal) % Math.PI) < AngleInRadian)).Select(d => d.peGroup).ToList();
                    // An element that bridges several groups merges them all into the first. The
                    // others are dropped from peGroups because their contents now live in that
                    // first group.
                    if (possibleConnectedGroups.Count > 0)
                    {
                        //merge element with all connected groups in one
                        //remove the rest of the groups from cPEGs
                        CPropertyElementsGroup.MergeGroupsOnElement(possibleConnectedGroups, elem);
                        for (int j = 1; j <= possibleConnectedGroups.Count - 1; j++)
                        {
                            peGroups.Remove(possibleConnectedGroups[j]);
                        }
                    }
                    else
                    {
                        // A new group takes its outer edges from this element alone.
                        peGroups.Add(new CPropertyElementsGroup(elem.Property.Id, elem));
                    }
                }
                return peGroups;
            }
            catch (Exception)
            {
                return new List<CPropertyElementsGroup>();
            }
        }

        public bool CalculateParameters(ref string errMessage)
        {
            // An empty selection stops Preview before anything is drawn, and the message is
            // returned through errMessage.
            if (!_elemIDs.Any())
            {
                errMessage = "Group is empty. Select Group with elements";
                return false;
            }

            ClearParameters();

            return true;
        }

        /// <summary>
        /// Maps a drawing plane to a three-value rotation. Xy gives all zeros, Yz gives -90, 0, 0,
        /// and every other plane falls to the default -90, 0, -90.
        /// </summary>
        private double[] GetRotation(CoordinatePlane coordinatePlane)
        {
            switch (coordinatePlane)
            {
                case CoordinatePlane.Xy:
                    return new double[3];
                case CoordinatePlane.Yz:
                    return new double[]{ -90, 0, 0 };
                default:
                    return new double[] { -90, 0, -90 };
            }
        }

        public bool Preview(ref string errMessage, bool reportMode)
        {
            if (!CalculateParameters(ref errMessage))
                return false;

            // Grouping runs on the constructor's element ids, not on the registered group.
            List<CPropertyElementsGroup> peGroups = GetPropertyGroups(_elemIDs);
            if (peGroups == null) return false;

            // Registering and previewing happen before any property is checked, so a later false
            // return still leaves the group and the preview in place.
            _plotGroupId = FemApplication.PutGroup("ThicknessPlot", MeshType.Element, _elemIDs);
            PreviewOptions previewOptions = new PreviewOptions
            {
                PopupFemApp = !reportMode,
                FromReport = reportMode
            };
            Context.Get().FemApplication().PreviewEntities(MeshType.Element, _elemIDs, previewOptions);

            _texts.Clear();
            var colors = new List<int>();
            var alignments = new List<int>();
            var positions = new List<double[]>();

            foreach (CPropertyElementsGroup peGroup in peGroups)
            {
                IThickness prop = Model.Properties.GetById(peGroup.PropertyId) as IThickness;
                // A group whose property is not IThickness stops the method with false before
                // PutTexts, so no labels are placed for any group.
                if (prop == null) return false;

                // Label text follows _plotType from the constructor; the public Type property is
                // not read here.
                switch (_plotType)
                {
                    case ThicknessPlotType.Thickness:
                        _texts.Add(prop.T1.ToString(CultureInfo.InvariantCulture));
                        break;
                    case ThicknessPlotType.Id:
                        _texts.Add(Model.Properties.GetById(peGroup.PropertyId).Id.ToString(CultureInfo.InvariantCulture));
                        break;
                    case ThicknessPlotType.IdTitle:
                        _texts.Add(Model.Properties.GetById(peGroup.PropertyId).IdTitle);
                        break;
                    case ThicknessPlotType.IdTitleThickness:
                        // Here the thickness is formatted with the current culture, unlike the
                        // other cases, which use the invariant culture.
                        _texts.Add(Model.Properties.GetById(peGroup.PropertyId).IdTitle +
                                   Environment.NewLine + prop.T1.ToString());
                        break;
                    default:
                        _texts.Add(prop.T1.ToString(CultureInfo.InvariantCulture));
                        break;
                }

                // Reading LabelCoord computes each group's position on first access.
                Vector labelCoord = peGroup.LabelCoord;
                var color = Model.Properties.GetById(peGroup.PropertyId).Color;
                colors.Add(color);
                // colors, alignments, positions and _texts grow together, so index i of each list
                // describes the same group's label.
                alignments.Add(0);
                positions.Add(labelCoord.Xyz);
            }


            FemApplication.PutTexts(_texts.ToArray(), positions.ToArray(), colors.ToArray(), null,
                alignments.ToArray(), FontStartId + FontId, true);
          

            return true;

        }

        /// <summary>
        /// The copy is built through the constructor, so it re-reads the group id. Its _propIDs and
        /// _texts are the same list references as this instance's. Angle, Type, SingleLoad and the
        /// Has flags are not copied.
        /// </summary>
        public virtual object Clone()
        {
            ThicknessPlot res = new ThicknessPlot(_model, Tolerance, _elemIDs, _plotType, FontId)
            {
                _propIDs = _propIDs,
                _texts = _texts,
                _constValuesAxis = _constValuesAxis,
                _viewBased = _viewBased,
                _drawingPlane = _drawingPlane
            };
            return res;
        }

        /// <summary>
        /// An undirected edge between two nodes. The constructor stores the lower-id node first, so
        /// an edge built from A,B equals one built from B,A. Equality compares node references with
        /// ==, and List.IndexOf relies on Equals to find shared edges.
        /// </summary>
        public class CElementEdgeLine
        {

            public INode Node1 { get; set; }
            public INode Node2 { get; set; }

            public CElementEdgeLine(INode n1, INode n2)
            {
                if (n1.Id < n2.Id)
                {
                    Node1 = n1;
                    Node2 = n2;
                }
                else
                {
                    Node1 = n2;
                    Node2 = n1;
                }
            }

            public static bool operator ==(CElementEdgeLine edge1, CElementEdgeLine edge2)
            {
                return edge1.Node1 == edge2.Node1 && edge1.Node2 == edge2.Node2;
            }

            public static bool operator !=(CElementEdgeLine edge1, CElementEdgeLine edge2)
            {
                return edge1.Node1 != edge2.Node1 || edge1.Node2 != edge2.Node2;
            }

            public override bool Equals(object obj)
            {
                var edge2 = (CElementEdgeLine)obj;
                return Node1 == edge2.Node1 && Node2 == edge2.Node2;
            }
        }

        /// <summary>
        /// A connected patch of elements sharing one property. Edges holds only boundary edges.
        /// EdgesElementsNormals is kept parallel to it, so index i gives the normal of the element
        /// that contributed edge i.
        /// </summary>
        public class CPropertyElementsGroup
        {
            private bool _isUpToDate = false;
            private Vector _labelCoord;

            public int PropertyId { get; set; }
            public List<IElement> Elements { get; set; }
            public List<CElementEdgeLine> Edges;
            public List<Vector> EdgesElementsNormals;


            /// <summary>
            /// Computed lazily; AddElement clears the up-to-date flag so the next read recomputes.
            /// </summary>
            public Vector LabelCoord
            {
                get
                {
                    if (!_isUpToDate)
                    {
                        RecalculateLabelCoords();
                    }

                    return _labelCoord;
                }
            }

            public CPropertyElementsGroup(int propId, IElement element)
            {
                PropertyId = propId;
                Elements = new List<IElement> { element };
               _labelCoord = new Vector();
                _isUpToDate = false;
                Edges = new List<CElementEdgeLine>();
                EdgesElementsNormals = new List<Vector>();
                // Edges run between consecutive nodes, with the modulo wrapping the last node back
                // to the first. A quad with nodes 1,2,3,4 yields 1-2, 2-3, 3-4 and 4-1.
                for (int i = 0; i <= element.Nodes.Count - 1; i++)
                {
                    Edges.Add(new CElementEdgeLine(element.Nodes[i], element.Nodes[(i + 1) % element.Nodes.Count]));
                    EdgesElementsNormals.Add(new Vector((element as IFaceElement)?.GetNormal()));
                }
            }

            /// <summary>
            /// Each edge of the new element toggles. If the group already has it, the edge becomes
            /// interior and is removed along with its normal; otherwise it is added as a boundary
            /// edge. For example, a quad joined by a second quad across one edge leaves 3 + 3 = 6
            /// outer edges.
            /// </summary>
            public void AddElement(IElement element)
            {
                Elements.Add(element);
                _isUpToDate = false;
                double[] nodalNormal = (element as IFaceElement)?.GetNormal();
                // An element without a normal still counts in Elements, but the edge set is left
                // unchanged.
                if (nodalNormal == null) return;
                Vector elemNormal = new Vector(nodalNormal);
                for (int i = 0; i <= element.Nodes.Count - 1; i++)
                {
                    CElementEdgeLine newEdge = new CElementEdgeLine(element.Nodes[i],
                        element.Nodes[(i + 1) % element.Nodes.Count]);
                    int edgeIndex = Edges.IndexOf(newEdge);
                    if (edgeIndex == -1)
                    {
                        Edges.Add(newEdge);
                        EdgesElementsNormals.Add(elemNormal);
                    }
                    else
                    {
                        Edges.RemoveAt(edgeIndex);
                        EdgesElementsNormals.RemoveAt(edgeIndex);
                    }
                }
            }

            /// <summary>
            /// groups[0] absorbs the elements, edges and normals of every other group. AddElement
            /// then adds the bridging element, removing each edge it shares with the combined
            /// boundary. The caller must discard groups 1 and later.
            /// </summary>
            public static void MergeGroupsOnElement(List<CPropertyElementsGroup> groups, IElement connectingElement)
            {
                for (int i = 1; i <= groups.Count - 1; i++)
                {
                    groups[0].Elements.AddRange(groups[i].Elements);
                    groups[0].Edges.AddRange(groups[i].Edges);
                    groups[0].EdgesElementsNormals.AddRange(groups[i].EdgesElementsNormals);
                }
                groups[0].AddElement(connectingElement);
            }

            /// <summary>
            /// For each edge node1→node2, the product of the edge with the point's offset is
            /// compared with its product with the next node's offset. A negative
            /// CosinusBetweenVectors for any edge returns false. Non-plane elements never contain
            /// the point.
            /// </summary>
            private bool IsPointInsideOfElement(Vector point, IElement elem)
            {
                if (elem.DaltedorTopology != DaltedorElementTopology.Plane)
                {
                    return false;
                }

                for (int i = 0; i <= elem.Nodes.Count - 1; i++)
                {
                    Vector node1 = new Vector(elem.Nodes[i].Xyz);
                    Vector node2 = new Vector(elem.Nodes[(i + 1) % elem.Nodes.Count].Xyz);
                    Vector node3 = new Vector(elem.Nodes[(i + 2) % elem.Nodes.Count].Xyz);
                    Vector vector1 = (node2 - node1) * (point - node1);
                    Vector vector2 = (node2 - node1) * (node3 - node1);
                    if (Vector.CosinusBetweenVectors(vector1, vector2) >= 0)
                        continue;
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Uses the average of the element centres when it falls inside some element. Otherwise
            /// it picks the element centre whose nearest outer-edge start node is farthest away;
            /// for example, nearest distances 0.5 and 1.2 select the second element. The 1000000
            /// appended to each distance list keeps Min valid when Edges is empty.
            /// </summary>
            public void RecalculateLabelCoords()
            {
                var groupCenter = new Vector();
                groupCenter = Elements.Aggregate(groupCenter,
                    (current, elem) => current + new Vector(elem.Center.Xyz));
                groupCenter /= Elements.Count;

                bool insideElement = Elements.Any(elem => IsPointInsideOfElement(groupCenter, elem));
                if (insideElement)
                {
                    _labelCoord = groupCenter;
                }
                else
                {
                    double maxDistance = 0;
                    // Falls back to the first element when no centre has a positive distance,
                    // because maxDistance starts at 0 and only a strictly larger value replaces
                    // it.
                    IElement bestElement = Elements.First();
                    foreach (var elem in Elements)
                    {
                        var minDistance = Edges.Select(edge =>
                            Math.Sqrt(Math.Pow(System.Convert.ToDouble(edge.Node1.X - elem.Center.X), 2) +
                            Math.Pow(System.Convert.ToDouble(edge.Node1.Y - elem.Center.Y), 2) +
                            Math.Pow(System.Convert.ToDouble(edge.Node1.Z - elem.Center.Z), 2))).Concat(new[] { 1000000d }).Min();

                        if (minDistance <= maxDistance) continue;
                        
                        maxDistance = minDistance;
                        bestElement = elem;
                    }
                    _labelCoord = new Vector(bestElement.Center.X, bestElement.Center.Y, bestElement.Center.Z);
                }
                _isUpToDate = true;
            }

            /// <summary>
            /// Returns the index of the first of the element's edges found among the group's
            /// boundary edges. GetPropertyGroups uses that index to read the matching entry of
            /// EdgesElementsNormals. A result of -1 means the element does not touch the boundary.
            /// </summary>
            public int GetCommonOuterEdgeIndex(IElement element)
            {
                for (int i = 0; i <= element.Nodes.Count - 1; i++)
                {
                    CElementEdgeLine edge = new CElementEdgeLine(element.Nodes[i],
                        element.Nodes[(i + 1) % element.Nodes.Count]);
                    int edgeIndex = Edges.IndexOf(edge);
                    if (edgeIndex > -1)
                    {
                        return edgeIndex;
                    }
                }
                return -1;
            }
        }
    }
}
