/*
 * Labels groups of plane elements in a FEM view with their property's thickness, id or title.
 * GetPropertyGroups walks the selected elements and puts each plane face element into a
 * CPropertyElementsGroup with the same property, joining groups that share a boundary edge whose
 * stored normal lies within Angle degrees of the element's normal. Each group keeps only its
 * boundary edges, matched through ElementEdge equality, and puts its label at its average center
 * or, failing that, at the element center farthest from the boundary. Preview runs
 * CalculateParameters first, applies the view colored by property, then sends one text, color and
 * coordinate per group to PutTexts.
 */
using System;
using System.Globalization;
using Common;
using Entity;
using Entity.View;
using DALTEDOR.FemapAPI;
using DALTEDOR.Model.Selection;
using ModelInterface;
using ModelInterface.Elements;
using ModelInterface.Node;
using ModelInterface.Property;
using SharedResources;
using SharedResources.Properties;
using ModelInterface.Selection;
using ModelInterface.View;
using SharedResources.Message;
using System.Collections.Generic;
using System.Linq;

namespace DALTEDOR.Model
{
    public class ThicknessPlot : Collections.Collections.Entity.EntityIdTitle
    {
        public ThicknessPlotType Type { get; set; }
        public int FontId { get; set; }
        /// <summary>
        /// Offset added to FontId to give the font number passed to PutTexts; FontId 2 gives font
        /// 9.
        /// </summary>
        private const int FontStartId = 7;

        public override Collections.Enums.EntityType EntityType => Collections.Enums.EntityType.ThicknessPlot;
        public override string EntityTypeDescription => Resources.Menu_ThicknessPlots;
        private readonly IModel _model;
        public ISelectionRule Selection { get; set; }
        public IView View { get; set; }
        public double Angle { get; set; }
        private IModel Model => _model;
        /// <summary>
        /// Angle is held in degrees; 30 gives about 0.5236 radians, the bound GetPropertyGroups
        /// compares normal angles against.
        /// </summary>
        private double AngleInRadian => Angle * Math.PI / 180;
        public bool UseNumberFormat { get; set; }

        private const bool Thickness = false;
        private int[] _elemIDs;
        private List<int> _propIDs = new List<int>();
        private List<string> _texts = new List<string>();

        public ThicknessPlot(int id, string title, IModel model, IRecognitionTools recognitionTools, double tolerance,
            string description = "", bool useNumberFormat = false) : base(id, title, description)
        {
            _model = model;
            // The tolerance argument becomes Angle in degrees, the largest angle between normals
            // at which neighbouring elements of one property still join a group; the selection
            // rule is built for elements only.
            Angle = tolerance;
            Selection = new SelectionRule(model, recognitionTools, MeshType.Element);
            UseNumberFormat = useNumberFormat;
        }

        private void ClearParameters()
        {
            _propIDs.Clear();
            _texts.Clear();
        }

        /// <summary>
        /// Set of connected plane elements of one property. _edges holds only the group's boundary
        /// edges, and EdgesElementsNormals holds, at the same index, the normal of the element each
        /// edge came from; both lists must always be changed together.
        /// </summary>
        public class CPropertyElementsGroup
        {
            public int PropertyId { get; }
            private List<IElement> Elements { get; }
            private bool _isUpToDate;
            private Vector _labelCoord;
            private readonly List<ElementEdge> _edges;
            public readonly List<Vector> EdgesElementsNormals;

            /// <summary>
            /// Computed lazily: adding an element clears _isUpToDate, so the next read recomputes
            /// the position.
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

            public CPropertyElementsGroup(int propId, IFaceElement element)
            {
                PropertyId = propId;
                Elements = new List<IElement> { element };
                _labelCoord = new Vector();
                _isUpToDate = false;
                _edges = new List<ElementEdge>();
                EdgesElementsNormals = new List<Vector>();
                // Every edge of the first element is a boundary edge; the modulo closes the loop,
                // so a quad with nodes 1-2-3-4 yields edges 1-2, 2-3, 3-4 and 4-1.
                for (var i = 0; i <= element.Nodes.Count - 1; i++)
                {
                    _edges.Add(new ElementEdge(element.Nodes[i], element.Nodes[(i + 1) % element.Nodes.Count]));
                    EdgesElementsNormals.Add(new Vector(element.GetNormal(), false));
                }
            }

            public void AddElement(IFaceElement element)
            {
                Elements.Add(element);
                _isUpToDate = false;
                var normal = new Vector(element.GetNormal(), false);
                // An edge already in the list is shared with a group element, so it becomes
                // interior and is removed with its normal; a new one is added. Two quads sharing
                // one edge start with 4 edges, the shared one is removed and 3 are added, leaving
                // 6 boundary edges.
                for (var i = 0; i <= element.Nodes.Count - 1; i++)
                {
                    var edge = new ElementEdge(element.Nodes[i], element.Nodes[(i + 1) % element.Nodes.Count]);
                    var edgeIndex = _edges.IndexOf(edge);
                    if (edgeIndex == -1)
                    {
                        _edges.Add(edge);
                        EdgesElementsNormals.Add(normal);
                    }
                    else
                    {
                        _edges.RemoveAt(edgeIndex);
                        EdgesElementsNormals.RemoveAt(edgeIndex);
                    }
                }
            }

            /// <summary>
            /// groups must not be empty; groups[0] absorbs the elements, edges and normals of the
            /// rest, then the connecting element is added so its edges shared with any of them drop
            /// out of the boundary. The caller removes groups[1..] from its own list.
            /// </summary>
            public static void MergeGroupsOnElement(List<CPropertyElementsGroup> groups, IFaceElement connectingElement)
            {
                for (var i = 1; i <= groups.Count - 1; i++)
                {
                    groups[0].Elements.AddRange(groups[i].Elements);
                    groups[0]._edges.AddRange(groups[i]._edges);
                    groups[0].EdgesElementsNormals.AddRange(groups[i].EdgesElementsNormals);
                }

                groups[0].AddElement(connectingElement);
            }


            /// <summary>
            /// Only plane elements can contain the point. For each node triple, the product of the
            /// edge with the direction to the point is compared with its product with the direction
            /// to the node after next; a negative cosine puts the point on the far side of that
            /// edge, so it counts as outside.
            /// </summary>
            private bool IsPointInsideOfElement(Vector point, IElement elem)
            {
                if (elem.DaltedorTopology != DaltedorElementTopology.Plane)
                {
                    return false;
                }

                for (var i = 0; i <= elem.Nodes.Count - 1; i++)
                {
                    var firstNodeVector = new Vector(elem.Nodes[i].Xyz, false);
                    var secondNodeVector = new Vector(elem.Nodes[(i + 1) % elem.Nodes.Count].Xyz, false);
                    var thirdNodeVector = new Vector(elem.Nodes[(i + 2) % elem.Nodes.Count].Xyz, false);
                    var diffVector1 = (secondNodeVector - firstNodeVector) * (point - firstNodeVector);
                    var diffVector2 = (secondNodeVector - firstNodeVector) * (thirdNodeVector - firstNodeVector);
                    if (Vector.CosinusBetweenVectors(diffVector1, diffVector2) < 0)
                    {
                        return false;
                    }
                }

                return true;
            }

            private void RecalculateLabelCoords()
            {
                // Average of the element centers; for an L-shaped group it can fall outside every
                // element.
                var groupCenter = new Vector();
                groupCenter = Elements.Aggregate(groupCenter, (current, elem) => current + elem.Center);
                groupCenter /= Elements.Count;

                var isGroupCenterOnOneOfElements = Elements.Any(elem => IsPointInsideOfElement(groupCenter, elem));
                if (isGroupCenterOnOneOfElements)
                {
                    _labelCoord = groupCenter;
                }
                else
                {
                    // For each element, the smallest distance from its center to the first node of
                    // any boundary edge is measured, and the element with the largest such
                    // distance, the one deepest inside the group, gets the label. The appended 1e6
                    // keeps Min from throwing when there are no boundary edges.
                    var maxDist = 0.0;
                    var elementForLabel = Elements.First();
                    foreach (var elem in Elements)
                    {
                        var shortestEdgeLength = (from edge in _edges
                                                  select Math.Sqrt(Math.Pow(Convert.ToDouble(edge.Node1.X - elem.Center.X), 2)
                                                     + Math.Pow(Convert.ToDouble(edge.Node1.Y - elem.Center.Y), 2)
                                                     + Math.Pow(Convert.ToDouble(edge.Node1.Z - elem.Center.Z), 2))
                                                     ).Concat(new[] { 1e6 }).Min();

                        // Only a strictly larger distance replaces the choice, so on ties the
                        // earlier element wins.
                        if (!(shortestEdgeLength > maxDist))
                        {
                            continue;
                        }

                        maxDist = shortestEdgeLength;
                        elementForLabel = elem;
                    }

                    _labelCoord = new Vector(elementForLabel.Center.X, elementForLabel.Center.Y,
                        elementForLabel.Center.Z, false);
                }

                _isUpToDate = true;
            }

            /// <summary>
            /// Returns the index of the first edge of element that is also a boundary edge of the
            /// group, or -1; the same index points to that edge's normal in EdgesElementsNormals.
            /// </summary>
            public int GetCommonOuterEdgeIndex(IElement element)
            {
                for (var i = 0; i <= element.Nodes.Count - 1; i++)
                {
                    var tEdge = new ElementEdge(element.Nodes[i], element.Nodes[(i + 1) % element.Nodes.Count]);
                    var edgeIndex = _edges.IndexOf(tEdge);

                    if (edgeIndex > -1)
                    {
                        return edgeIndex;
                    }
                }

                return -1;
            }
        }

        /// <summary>
        /// Undirected edge: the node with the smaller Id is stored first, so edges built from nodes
        /// (a, b) and (b, a) compare equal. Equals, which List.IndexOf uses to find edges, compares
        /// the stored nodes with ==.
        /// </summary>
        public class ElementEdge // Edge
        {
            public INode Node1 { get; set; }
            public INode Node2 { get; set; }

            public ElementEdge(INode n1, INode n2)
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

            public static bool operator ==(ElementEdge edge1, ElementEdge edge2)
            {
                return edge1.Node1 == edge2.Node1 && edge1.Node2 == edge2.Node2;
            }

            public static bool operator !=(ElementEdge edge1, ElementEdge edge2)
            {
                return edge1.Node1 != edge2.Node1 || edge1.Node2 != edge2.Node2;
            }
            public override bool Equals(Object obj)
            {
                var other = (ElementEdge)obj;
                return Node1 == other.Node1 && Node2 == other.Node2;
            }
        }

        /// <summary>
        /// Elements are taken in selection order; elements that are not face elements, have no
        /// normal or are not plane are skipped. A group qualifies when it has the element's
        /// property and shares a boundary edge whose stored normal is within AngleInRadian of the
        /// element normal; the remainder by π turns an angle of exactly π into 0, so flipped
        /// normals still join. With Angle 10, normals 5° apart join and 20° apart do not. Any
        /// exception yields an empty list.
        /// </summary>
        public List<CPropertyElementsGroup> GetPropertyGroups(ISelectionRule selection)
        {
            try
            {
                var propertyGroups = new List<CPropertyElementsGroup>();
                var ids = selection.GetEntitiesIDs(MeshType.Element);

                for (var i = 0; i <= ids.Count() - 1; i++)
                {
                    if (Model.Elements.GetById(ids[i]) is IFaceElement elem)
                    {
                        var normal = elem.GetNormal();

                        if (normal == null || !(elem.DaltedorTopology == DaltedorElementTopology.Plane))
                        {
                            continue;
                        }

                        var elemNormal = new Vector(normal, false);

                        var commonPropertyGroups = (from peGroup in propertyGroups
                                                    where peGroup.PropertyId == elem.Property.Id
                                                    select new { peGroup, commonEdgeIndex = peGroup.GetCommonOuterEdgeIndex(elem) }
                                                    into a
                                                    where a.commonEdgeIndex > -1
                                                    let elemPropAngle = Vector.AngleBetweenVectors(a.peGroup.EdgesElementsNormals[a.commonEdgeIndex], elemNormal)
                                                    where (elemPropAngle % Math.PI) < AngleInRadian
                                                    select a.peGroup).ToList();

                        // One match takes the element; several matches are merged into the first,
                        // and the others are dropped from the list since their contents now live
                        // there.
                        if (commonPropertyGroups.Count > 0)
                        {
                            CPropertyElementsGroup.MergeGroupsOnElement(commonPropertyGroups, elem);
                            for (var j = 1; j <= commonPropertyGroups.Count - 1; j++)
                            {
                                propertyGroups.Remove(commonPropertyGroups[j]);
                            }
                        }
                        else
                        {
                            // No matching neighbour, so the element starts a new group.
                            propertyGroups.Add(new CPropertyElementsGroup(elem.Property.Id, elem));
                        }
                    }
                }
                return propertyGroups;
            }
            catch (Exception)
            {
                return new List<CPropertyElementsGroup>();
            }
        }

        /// <summary>
        /// Loads the selected element IDs into _elemIDs and clears earlier texts. An empty
        /// selection sets errMessage; a missing View instead shows an error message and leaves
        /// errMessage unchanged; both return false.
        /// </summary>
        public bool CalculateParameters(ref string errMessage)
        {
            _elemIDs = Selection.GetEntitiesIDs(MeshType.Element);

            if (_elemIDs.Count() == 0)
            {
                errMessage = Convert.ToString(Resources.Selection_IsEmpty);
                return false;
            }

            ClearParameters();

            if (View == null)
            {
                Msg.Errors(Msg.Format(Resources.ViewIsMissing, IdTitle), false);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Three angles per coordinate plane: zeros for Xy, -90, 0, -90 for Yz, and -90, 0, 0 for
        /// any other plane.
        /// </summary>
        private double[] GetRotation(CoordinatePlane coordinatePlane)
        {
            switch (coordinatePlane)
            {
                case (CoordinatePlane.Xy):
                    return new double[] { 0, 0, 0 };
                case (CoordinatePlane.Yz):
                    return new double[] { -90, 0, -90 };
                default:
                    return new double[] { -90, 0, 0 };
            }
        }

        /// <summary>
        /// CalculateParameters must succeed first, since it fills _elemIDs, which ApplyView and
        /// PreviewEntities use. In report mode the FEM application is not popped up.
        /// </summary>
        public bool Preview(ref string errMessage, bool reportMode, IModel model, bool useNumberFormatSettings = false)
        {
            if (!CalculateParameters(ref errMessage))
                return false;

            var propGroups = GetPropertyGroups(Selection);

            if (propGroups == null)
                return false;
            if (View == null)
            {
                errMessage = Resources.ViewIsMissing;
                return false;
            }

            var loadedView = GetView();
            DALTEDOR.FEM.Context.Get().FemApplication().ApplyView(loadedView, ResultGroup.General, _elemIDs);
            var previewOptions = new PreviewOptions { PopupFemApp = !reportMode, FromReport = reportMode };
            DALTEDOR.FEM.Context.Get().FemApplication().PreviewEntities(MeshType.Element, _elemIDs, previewOptions);

            _texts.Clear();
            var colors = new List<int>();
            var subCases = new List<int>();
            var labelsCoords = new List<double[]>();
            // One label per group: text, property color, subcase 0 and label coordinate are added
            // in step, so the arrays passed to PutTexts line up by index.
            foreach (var group in propGroups)
            {
                // Properties that are not IThickness give a thickness of 0.0.
                var t1 = Model.Properties.GetById(group.PropertyId) is IThickness Thick ? Thick.T1 : 0.0;
                switch (Type)
                {
                    case ThicknessPlotType.Thickness:
                        // Without number-format settings the thickness is written with the
                        // invariant culture, so 0.5 becomes "0.5"; with them it is converted
                        // through the Forces category settings.
                        if (!useNumberFormatSettings)
                        {
                            _texts.Add(t1.ToString(CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            var stringText = global::Entity.Settings.CategorySettings.ConvertAndFixIfZero(t1, ResultGroup.Forces, false);
                            _texts.Add(stringText);
                        }
                        break;
                    case ThicknessPlotType.Id:
                        _texts.Add(Model.Properties.GetById(group.PropertyId).Id.ToString(CultureInfo.InvariantCulture));
                        break;
                    case ThicknessPlotType.IdTitle:
                        _texts.Add(Model.Properties.GetById(group.PropertyId).IdTitle);
                        break;
                    case ThicknessPlotType.IdTitleThickness:
                        if (!useNumberFormatSettings)
                        {
                            // Title and thickness go on separate lines; this thickness uses
                            // ToString without a culture, so the current culture applies.
                            _texts.Add(Model.Properties.GetById(group.PropertyId).IdTitle + Environment.NewLine + t1.ToString());
                        }
                        else
                        {
                            var stringText = global::Entity.Settings.CategorySettings.ConvertAndFixIfZero(t1, ResultGroup.Forces, false);
                            _texts.Add(Model.Properties.GetById(group.PropertyId).IdTitle + Environment.NewLine + stringText);
                        }
                        break;
                    // Any other type falls back to the thickness text.
                    default:
                        if (!useNumberFormatSettings)
                        {
                            _texts.Add(t1.ToString(CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            var stringText = global::Entity.Settings.CategorySettings.ConvertAndFixIfZero(t1, ResultGroup.Forces, false);
                            _texts.Add(stringText);
                        }
                        break;
                }
                var labelLocation = group.LabelCoord;
                var color = Model.Properties.GetById(group.PropertyId).Color;
                colors.Add(color);
                subCases.Add(0);
                labelsCoords.Add(labelLocation.Xyz);
            }

            // The font number is FontStartId plus FontId, so FontId 0 uses font 7.
            DALTEDOR.FEM.Context.Get().FemApplication().PutTexts(_texts.ToArray(), labelsCoords.ToArray(), colors.ToArray(), null, subCases.ToArray(), FontStartId + FontId, true);
            return true;
        }

        /// <summary>
        /// A FemapView is copied with element color set to Properties so elements show their
        /// property colors, the same colors the labels use; other views are returned unchanged.
        /// </summary>
        private IView GetView()
        {
            if (View is FemapView femapView)
            {
                var loadedView = new FemapView(femapView, View.Id) { ElementColor = ElementColorMode.Properties };
                return loadedView;
            }
            return View;
        }

        public override Collections.Collections.Entity.IEntityId Clone()
        {
            // The copy is built from Angle and the selection's recognition tools, then Edit copies
            // the remaining state.
            var thicknessPlot = new ThicknessPlot(Id, Title, _model, Selection.RecognitionTools, Angle, Description);
            thicknessPlot.Edit(this);
            return thicknessPlot;
        }

        /// <summary>
        /// Selection is cloned, but _elemIDs, _propIDs and _texts are assigned by reference, so the
        /// copy shares them with the source and clearing them in one empties them in the other.
        /// </summary>
        public override void Edit(Collections.Collections.Entity.IEntityId sourceEntity)
        {
            base.Edit(sourceEntity);
            var source = (ThicknessPlot)sourceEntity;
            View = source.View;
            Selection = source.Selection.Clone();
            _elemIDs = source._elemIDs;
            _propIDs = source._propIDs;
            _texts = source._texts;
            Angle = source.Angle;
            Type = source.Type;
            FontId = source.FontId;
            UseNumberFormat = source.UseNumberFormat;
        }
    }
}
