/*
 * Splits the plate and laminate elements of a finite-element model into panels and measures each
 * panel. FindBordersNew walks the corner edges of every panel element and records border edges in
 * an array of neighbour lists indexed by node id. It decides which edges are borders from
 * neighbouring line elements, plot-only planes, the angle between normals, panel membership and,
 * optionally, a change of thickness. FindPlates then grows groups of elements by calling
 * FindAttachedElementsNew again and again; that method crosses only edges missing from the border
 * array, and a visited array shared across groups keeps each element in one group, so the borders
 * must be built before grouping. FindDimensions takes a panel's ordered corner nodes and derives
 * its length, width and direction vector, with PointToLineDistance supplying the perpendicular
 * distances.
 */
using Common;
using System;
using System.Collections.Generic;
using System.Linq;
using ModelInterface;
using DALTEDOR.Collections.Collections.Entity;
using SharedResources;
using SharedResources.Message;
using Entity.Props;
using DALTEDOR.Entities.Items;
using ModelInterface.Property;
using ModelInterface.Elements;
using ModelInterface.Node;
using DALTEDOR.ApplicationLevel;

namespace DALTEDOR.Model.PanelFinders
{
    public partial class PanelFinderObsolete : EntityIdTitle, IPanelFinderObsolete
    {
        /// <summary>
        /// Measures a panel from its ordered corner nodes: the longest side, closing side included,
        /// gives the length and a unit direction, and the plate node farthest from that side's line
        /// gives the width. panelLength and panelWidth are both read and written, so a side or
        /// distance must exceed the incoming value to be taken.
        /// </summary>
        private void FindDimensions(IModel model, List<int>[] borderNodes, List<int> cornerNodes, ref float[] directionVector, ref double panelWidth, ref double panelLength, IEnumerable<int> allPlateNodes)
        {
            // With two or fewer corners there is no outline to measure, so every ref output keeps
            // its incoming value.
            if (cornerNodes.Count <= 2)
            {// создается панель без углов или с двумя углами -> отбраковывается
                return;
            }

            INode n1, n2;
            List<double> lengths = new List<double>();
            List<int>[] cornerPairs = new List<int>[cornerNodes.Count];
            // Side i joins corner i to corner i+1; each length is rounded to 6 decimals before the
            // sides are compared.
            for (int i = 0; i <= cornerNodes.Count - 2; i++)
            {
                n1 = model.Nodes.GetById(cornerNodes[i]);
                n2 = model.Nodes.GetById(cornerNodes[i + 1]);
                double length = Math.Round(Math.Sqrt(Math.Pow(n2.X - n1.X, 2) + Math.Pow(n2.Y - n1.Y, 2) + Math.Pow(n2.Z - n1.Z, 2)), 6);
                lengths.Add(length);
                cornerPairs[i] = new List<int>() { cornerNodes[i], cornerNodes[i + 1] };
            }
            // The closing side from the first to the last corner fills the last slot, so lengths
            // and cornerPairs stay aligned index by index.
            n1 = model.Nodes.GetById(cornerNodes[0]);
            n2 = model.Nodes.GetById(cornerNodes[cornerNodes.Count - 1]);
            double lengthX = Math.Round(Math.Sqrt(Math.Pow(n2.X - n1.X, 2) + Math.Pow(n2.Y - n1.Y, 2) + Math.Pow(n2.Z - n1.Z, 2)), 6);
            lengths.Add(lengthX);
            cornerPairs[cornerNodes.Count - 1] = new List<int>() { cornerNodes[0], cornerNodes[cornerNodes.Count - 1] };
            // The strict > keeps the first of several equal longest sides. If no side exceeds the
            // incoming panelLength, locInd stays 0 and the first side still sets the direction.
            // Example: corners (0,0,0),(4,0,0),(4,2,0),(0,2,0) with panelLength 0 give lengths
            // 4,2,4,2, and index 0 is chosen.
            int locInd = 0;
            for (int i = 0; i <= lengths.Count - 1; i++)
            {
                if (lengths[i] > panelLength)
                {
                    panelLength = lengths[i];
                    locInd = i;
                }
            }
            n1 = model.Nodes.GetById(cornerPairs[locInd][0]);
            n2 = model.Nodes.GetById(cornerPairs[locInd][1]);
            // The direction runs from the pair's first node to its second; for the closing side,
            // that is from corner 0 towards the last corner.
            directionVector = new float[] { (float)(n2.X - n1.X), (float)(n2.Y - n1.Y), (float)(n2.Z - n1.Z) };
            Vector.NormalizeVector(ref directionVector);

            var a_node = model.Nodes.GetById(cornerPairs[locInd][0]);
            var b_node = model.Nodes.GetById(cornerPairs[locInd][1]);

            // Both ends of the chosen side are skipped, since their distance to it is zero;
            // distances and nodesDist stay parallel by index.
            var distances = new List<double>();
            var nodesDist = new List<INode>();
            foreach (int id in allPlateNodes)
            {
                if (id != a_node.Id && id != b_node.Id)
                {
                    INode p = model.Nodes.GetById(id);
                    distances.Add(PointToLineDistance(a_node, b_node, p));
                    nodesDist.Add(p);
                }
            }
            // In the rectangle example the two other corners both lie 2 from the x-axis, so the
            // width is 2 and pWidth is whichever comes first in allPlateNodes.
            INode pWidth = null;
            for (int i = 0; i <= distances.Count - 1; i++)
            {
                if (distances[i] > panelWidth)
                {
                    panelWidth = distances[i];
                    pWidth = nodesDist[i];
                }
            }
            // If the farthest node lies farther from the longest side than that side is long, the
            // two values swap and the direction is rebuilt across the old side. Example: a side of
            // 3 and a node 5 away give length 5 and width 3.
            double[] vert3;
            if (panelWidth > panelLength && pWidth != null)
            {
                double ab = panelLength;
                panelLength = panelWidth;
                panelWidth = ab;

                // pWidth's distance from a_node is the hypotenuse, and the new panelLength is
                // pWidth's perpendicular distance to the side. Pythagoras then gives c, the
                // distance along the side from a_node to the foot of that perpendicular.
                double length = Math.Sqrt(Math.Pow((pWidth.X - a_node.X), 2) + Math.Pow((pWidth.Y - a_node.Y), 2) + Math.Pow((pWidth.Z - a_node.Z), 2));
                length = Math.Round(length, 6);
                double c = Math.Sqrt(Math.Pow(length, 2) - Math.Pow(panelLength, 2));
                // Example: a_node at the origin, direction (1,0,0), pWidth at (3,5,0): length is
                // √34, panelLength is 5 and c is √(34−25) = 3, so vert3 is (3,0,0).
                vert3 = new double[] { a_node.X + c * directionVector[0], a_node.Y + c * directionVector[1], a_node.Z + c * directionVector[2] };
                // The new direction points from the foot vert3 to pWidth, (0,5,0) in the example;
                // it is not normalized here, so its length equals the new panelLength.
                directionVector = new float[] { (float)(pWidth.X - vert3[0]), (float)(pWidth.Y - vert3[1]), (float)(pWidth.Z - vert3[2]) };
            }

            lengths.Clear();
            distances.Clear();
        }


        /// <summary>
        /// Gets the perpendicular distance from p to the infinite line through a and b as
        /// |b−p|·|b−a|·sin θ divided by |b−a|, where θ is the angle at b between b→p and b→a,
        /// rounded to 6 decimals. Example: a(0,0,0), b(4,0,0), p(1,2,0) give |b−p| = √13 and sin θ
        /// = 2/√13, so the result is 2.
        /// </summary>
        private double PointToLineDistance(INode a, INode b, INode p)
        {
            double top = Math.Sqrt(Math.Pow(b.X - p.X, 2) + Math.Pow(b.Y - p.Y, 2) + Math.Pow(b.Z - p.Z, 2))
                * Math.Sqrt(Math.Pow(b.X - a.X, 2) + Math.Pow(b.Y - a.Y, 2) + Math.Pow(b.Z - a.Z, 2))
                * Math.Sin(Vector.AngleBetweenVectorsInRadians(new double[] { b.X - p.X, b.Y - p.Y, b.Z - p.Z }, new double[] { b.X - a.X, b.Y - a.Y, b.Z - a.Z }));
            double r = Math.Round(top / Math.Sqrt(Math.Pow(b.X - a.X, 2) + Math.Pow(b.Y - a.Y, 2) + Math.Pow(b.Z - a.Z, 2)), 6);
            return r;
        }


        /// <summary>
        /// Rebuilds borders as an array indexed by node id, where borders[n] lists every node m
        /// such that the edge n–m of some panel element is a border. Each link is stored in both
        /// nodes' lists. Only elements with Plate or Laminate properties are walked; if there are
        /// none, the method returns before borders is replaced.
        /// </summary>
        private void FindBordersNew(IModel model, ref List<int>[] borders, int[] panelElements)
        {
            List<int> panelElementsIDs = new List<int>();
            for (int i = 0; i <= panelElements.Length - 1; i++)
            {
                IElement elem = model.Elements.GetById(panelElements[i]);
                if (elem == null) continue;
                if (elem.Property.Type == FemPropertyType.Plate || elem.Property.Type == FemPropertyType.Laminate)
                {
                    panelElementsIDs.Add(elem.Id);
                }
            }
            if (panelElementsIDs.Count == 0)
                return;


            // Neighbours on an edge are looked up only among the selected elements when
            // UseSelection is set, and among all model elements otherwise.
            var panelElementsSet = new EntitySet(model.Elements.FollowingId);
            panelElementsSet.Add(UseSelection ? Selection.Items() : model.Elements.GetIds());

            // Sized by FollowingId so that node ids index the array directly; only ids of existing
            // nodes get an empty list, and the other slots stay null.
            borders = new List<int>[model.Nodes.FollowingId];
            for (int i = 0; i <= model.Nodes.Count - 1; i++)
            {
                borders[model.Nodes[i].Id] = new List<int>();
            }

            // panelElementsIDs is non-empty at this point, so maxId is always its largest id.
            // setPlateElemInModel holds only the panel plates and is used below to count how many
            // of an edge's neighbours are panel plates.
            int maxId = model.Elements.MaximumId;
            if (panelElementsIDs.Count > 0)
                maxId = panelElementsIDs.Max();
            var setPlateElemInModel = new EntitySet(maxId, panelElementsIDs.ToArray());

            for (int i = 0; i <= panelElementsIDs.Count - 1; i++)
            { // перебираем все элементы панелей
                // A panel element that is not a face element ends the whole method, leaving the
                // edges of the remaining elements unprocessed.
                if (!(model.Elements.GetById(panelElementsIDs[i]) is IFaceElement panelElement))
                {
                    return;
                }

                // Only the first three or four nodes are walked as the outline of triangles and
                // quads, so the extra nodes of TriPlate6 and QuadPlate8 do not form edges.
                int ambitusNodesCount;
                if (panelElement.Topology == ElementTopology.TriPlate || panelElement.Topology == ElementTopology.TriPlate6)
                {
                    ambitusNodesCount = 3;
                }
                else if (panelElement.Topology == ElementTopology.QuadPlate || panelElement.Topology == ElementTopology.QuadPlate8)
                {
                    ambitusNodesCount = 4;
                }
                else
                {
                    ambitusNodesCount = panelElement.CornerNodesCount;
                }

                // Edge j joins node j to node j+1, and the last edge wraps back to node 0; both
                // branches below apply the same rules to their edge.
                for (int j = 0; j <= ambitusNodesCount - 1; j++)
                { // перебор всех угловых узлов элемента
                    int[] commonPlateElements;

                    if (j == ambitusNodesCount - 1)
                    {  // последний угловой узел
                       // находим элементы у которых оба угловых узла принадлежат искомому элементу
                        commonPlateElements = panelElementsSet.GetCommonIDs(model.ElementsInNode[panelElement.Nodes[j].Id]
                            .Intersect(model.ElementsInNode[panelElement.Nodes[0].Id])).ToArray();

                        // With more than one element on the edge, the neighbours are checked in
                        // turn, and the first rule that marks a border stops the scan with break.
                        // The element itself shares the edge, so it is in the list too; its angle
                        // to itself is 0°, so it never marks a border by angle.
                        if (commonPlateElements.Length > 1)
                        {// если найдены, то исключаем связи по соседним линейным элементам
                            for (int k = 0; k <= commonPlateElements.Length - 1; k++)
                            {
                                IProperty prop = model.Elements.GetById(commonPlateElements[k])?.Property;
                                // A line element or line-plot element lying on the edge makes it a
                                // border whatever the geometry.
                                if (prop is ILineProperty || prop is FemLinePlotOnly)
                                {
                                    if (!borders[panelElement.Nodes[j].Id].ContainsItem(panelElement.Nodes[0].Id))
                                    { // что бы необходимые узлы не добавлялись несколько раз
                                        borders[panelElement.Nodes[j].Id].Add(panelElement.Nodes[0].Id);
                                        borders[panelElement.Nodes[0].Id].Add(panelElement.Nodes[j].Id);
                                    }
                                    break;
                                }

                                if (prop is FemPlanePlotOnly)
                                {
                                    IElement elem = model.Elements.GetById(commonPlateElements[k]);
                                    double[] surfNormal = Vector.GetSurfaceNormal(elem.Nodes[0].Xyz, elem.Nodes[1].Xyz, elem.Nodes[2].Xyz);
                                    double angle = Vector.AngleBetweenVectorsInDegrees(panelElement.GetNormal(), surfNormal);

                                    // A plot-only plane whose normal is 30–170° from the element's
                                    // normal marks a crease. Below 30° it counts as the same
                                    // surface, and above 170° as coplanar with a flipped normal.
                                    // Example: 90° marks a border, while 10° or 175° does not.
                                    if (angle >= 30 & angle <= 170)
                                    {
                                        if (!borders[panelElement.Nodes[j].Id].ContainsItem(panelElement.Nodes[0].Id))
                                        { // что бы необходимые узлы не добавлялись несколько раз
                                            borders[panelElement.Nodes[j].Id].Add(panelElement.Nodes[0].Id);
                                            borders[panelElement.Nodes[0].Id].Add(panelElement.Nodes[j].Id);
                                        }
                                        break;
                                    }
                                }

                                // если найдены элементы на оболочке и они находятся в одной плоскости 
                                // или находятся под углом <30 градусов к искомой панели -> строим связь
                                if (!(model.Elements.GetById(commonPlateElements[k]) is IFaceElement otherPanel))
                                {
                                    // Neighbours that are neither line, plot-only nor face
                                    // elements do not affect the edge.
                                    continue;
                                }

                                // если найденный элемент не на одной плоскости, то связь строить нельзя но..
                                double angle2 = Vector.AngleBetweenVectorsInDegrees(panelElement.GetNormal(), otherPanel.GetNormal());
                                // The same angle window is applied between shell normals: a shell
                                // meeting the edge at 45° splits the panel, while one at 5° or
                                // 178° lets it continue.
                                if (angle2 >= 30 & angle2 <= 170)
                                {
                                    if (!borders[panelElement.Nodes[j].Id].ContainsItem(panelElement.Nodes[0].Id))
                                    {
                                        borders[panelElement.Nodes[j].Id].Add(panelElement.Nodes[0].Id);
                                        borders[panelElement.Nodes[0].Id].Add(panelElement.Nodes[j].Id);
                                    }
                                    break;
                                }

                                // integ depends only on the edge, not on k. A count of 1 means
                                // only this element among the panel plates lies on the edge, so
                                // every other shell there is outside the panel and the edge bounds
                                // it.
                                var integ = setPlateElemInModel.GetCommonIDs(commonPlateElements).ToArray();
                                if (integ.Length == 1)
                                {
                                    borders[panelElement.Nodes[j].Id].Add(panelElement.Nodes[0].Id);
                                    borders[panelElement.Nodes[0].Id].Add(panelElement.Nodes[j].Id);
                                }
                                else if (SplitPlateIfDifferentThickness)
                                {
                                    // With the thickness option, the edge splits when exactly one
                                    // other panel plate shares it and its thickness T1 differs by
                                    // more than 1e-10. Example: T1 10 against 12 splits the edge,
                                    // while equal thicknesses keep the panel continuous.
                                    int[] exceptElems = integ.Except(panelElement.Id.GetArray()).ToArray();
                                    if (exceptElems.Length == 1)
                                    {
                                        IFaceElement element = model.Elements.GetById(exceptElems[0]) as IFaceElement;
                                        if (element != null)
                                        {
                                            double t1 = panelElement.GetPlateProperty().T1;
                                            double t2 = element.GetPlateProperty().T1;
                                            if (t1.IsNotEqual(t2, 1e-10))
                                            {
                                                if (!borders[panelElement.Nodes[j].Id].ContainsItem(panelElement.Nodes[0].Id))
                                                {
                                                    borders[panelElement.Nodes[j].Id].Add(panelElement.Nodes[0].Id);
                                                    borders[panelElement.Nodes[0].Id].Add(panelElement.Nodes[j].Id);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (commonPlateElements.Length != 0)
                        {
                            // A single element on the edge that is the element itself means a free
                            // edge of the model, which is always a border.
                            if (commonPlateElements[0] == panelElement.Id)
                            {
                                if (!borders[panelElement.Nodes[j].Id].ContainsItem(panelElement.Nodes[0].Id))
                                { // что бы необходимые узлы не добавлялись несколько раз
                                    borders[panelElement.Nodes[j].Id].Add(panelElement.Nodes[0].Id);
                                    borders[panelElement.Nodes[0].Id].Add(panelElement.Nodes[j].Id);
                                }
                            }
                        }
                    }
                    else
                    { // не последний угловой узел

                        // находим элементы у которых оба угловых узла принадлежат искомому элементу
                        commonPlateElements = panelElementsSet.GetCommonIDs(model.ElementsInNode[panelElement.Nodes[j].Id]
                            .Intersect(model.ElementsInNode[panelElement.Nodes[j + 1].Id])).ToArray();

                        // Same rules as for the closing edge, applied here to the edge from node j
                        // to node j+1.
                        if (commonPlateElements.Length > 1)
                        {// если найдены, то исключаем связи по соседним линейным элементам
                            for (int k = 0; k <= commonPlateElements.Length - 1; k++)
                            {
                                IProperty prop = model.Elements.GetById(commonPlateElements[k])?.Property;
                                if (prop is ILineProperty || prop is FemLinePlotOnly)
                                {
                                    if (!borders[panelElement.Nodes[j].Id].ContainsItem(panelElement.Nodes[j + 1].Id))
                                    { // что бы необходимые узлы не добавлялись несколько раз
                                        borders[panelElement.Nodes[j].Id].Add(panelElement.Nodes[j + 1].Id);
                                        borders[panelElement.Nodes[j + 1].Id].Add(panelElement.Nodes[j].Id);
                                    }
                                    break;
                                }

                                if (prop is FemPlanePlotOnly)
                                {
                                    IElement elem = model.Elements.GetById(commonPlateElements[k]);
                                    double[] surfNormal = Vector.GetSurfaceNormal(elem.Nodes[0].Xyz, elem.Nodes[1].Xyz, elem.Nodes[2].Xyz);
                                    double angle = Vector.AngleBetweenVectorsInDegrees(panelElement.GetNormal(), surfNormal);

                                    if (angle >= 30 & angle <= 170)
                                    {
                                        if (!borders[panelElement.Nodes[j].Id].ContainsItem(panelElement.Nodes[j + 1].Id))
                                        { // что бы необходимые узлы не добавлялись несколько раз
                                            borders[panelElement.Nodes[j].Id].Add(panelElement.Nodes[j + 1].Id);
                                            borders[panelElement.Nodes[j + 1].Id].Add(panelElement.Nodes[j].Id);
                                        }
                                        break;
                                    }
                                }

                                // если найдены элементы на оболочке и они находятся в одной плоскости 
                                // или находятся под углом <30 градусов к искомой панели -> строим связь
                                if (!(model.Elements.GetById(commonPlateElements[k]) is IFaceElement otherPanel))
                                {
                                    continue;
                                }

                                // если найденный элемент не на одной плоскости, то связь строить нельзя но..
                                double angle2 = Vector.AngleBetweenVectorsInDegrees(panelElement.GetNormal(), otherPanel.GetNormal());
                                if (angle2 >= 30 & angle2 <= 170)
                                {
                                    if (!borders[panelElement.Nodes[j].Id].ContainsItem(panelElement.Nodes[j + 1].Id))
                                    {
                                        borders[panelElement.Nodes[j].Id].Add(panelElement.Nodes[j + 1].Id);
                                        borders[panelElement.Nodes[j + 1].Id].Add(panelElement.Nodes[j].Id);
                                    }
                                    break;
                                }

                                var integ = setPlateElemInModel.GetCommonIDs(commonPlateElements).ToArray();
                                if (integ.Length == 1)
                                {
                                    borders[panelElement.Nodes[j].Id].Add(panelElement.Nodes[j + 1].Id);
                                    borders[panelElement.Nodes[j + 1].Id].Add(panelElement.Nodes[j].Id);
                                }
                                else if (SplitPlateIfDifferentThickness)
                                {
                                    int[] exceptElems = integ.Except(panelElement.Id.GetArray()).ToArray();
                                    if (exceptElems.Length == 1)
                                    {
                                        IFaceElement element = model.Elements.GetById(exceptElems[0]) as IFaceElement;
                                        if (element != null)
                                        {
                                            double t1 = panelElement.GetPlateProperty().T1;
                                            double t2 = element.GetPlateProperty().T1;
                                            if (t1.IsNotEqual(t2, 1e-10))
                                            {
                                                if (!borders[panelElement.Nodes[j].Id].ContainsItem(panelElement.Nodes[j + 1].Id))
                                                {
                                                    borders[panelElement.Nodes[j].Id].Add(panelElement.Nodes[j + 1].Id);
                                                    borders[panelElement.Nodes[j + 1].Id].Add(panelElement.Nodes[j].Id);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (commonPlateElements.Length != 0)
                        {
                            if (commonPlateElements[0] == panelElement.Id)
                            {
                                if (!borders[panelElement.Nodes[j].Id].ContainsItem(panelElement.Nodes[j + 1].Id))
                                { // что бы необходимые узлы не добавлялись несколько раз
                                    borders[panelElement.Nodes[j].Id].Add(panelElement.Nodes[j + 1].Id);
                                    borders[panelElement.Nodes[j + 1].Id].Add(panelElement.Nodes[j].Id);
                                }
                            }
                        }
                    }
                }
                // завершение перебора всех угловых узлов одного элемента
            }
        }


        /// <summary>
        /// Groups panel elements into connected panels and appends each group's element ids to
        /// elementsGroups. borders must come from FindBordersNew, and panelElementsExist flags, by
        /// element id, which elements may join a group.
        /// </summary>
        private void FindPlates(IModel model, List<List<int>> elementsGroups, int[] panelElements, List<int>[] borders, bool[] panelElementsExist)
        {
            // elemsChecked is shared across all groups, so an element reached once is never
            // grouped again; its size of FollowingId + 1 lets every element id index it.
            bool[] elemsChecked = new bool[model.Elements.FollowingId + 1];
            var group = new HashSet<int>();
            try
            {
                for (int i = 0; i <= panelElements.Length - 1; i++)
                {
                    // Elements already absorbed by an earlier group are skipped as seeds.
                    if (elemsChecked[panelElements[i]]) continue;

                    IElement elem = model.Elements.GetById(panelElements[i]);
                    var checkList = new List<int>();
                    // The seed call adds the seed's unchecked neighbours across non-border edges
                    // to group.
                    FindAttachedElementsNew(ref elemsChecked, group, borders, elem, model, panelElementsExist);
                    // Each pass appends the new group members to checkList and calls
                    // FindAttachedElementsNew on all of checkList. Elements already checked return
                    // at once, so only newcomers spread further, and the loop ends once a pass
                    // adds nothing.
                    while (checkList.Count < group.Count)
                    {
                        var list = group.ToList();
                        // Members from index checkList.Count onward are taken as the newcomers,
                        // which relies on the copy of group listing earlier members first.
                        for (int j = checkList.Count; j <= list.Count - 1; j++)
                        {
                            checkList.Add(list[j]);
                        }
                        for (int k = 0; k <= checkList.Count - 1; k++)
                        {
                            FindAttachedElementsNew(ref elemsChecked, group, borders, model.Elements.GetById(checkList[k]), model, panelElementsExist);
                        }
                    }
                    // A null seed leaves group empty, so no empty group is appended.
                    if (group.Count > 0)
                    {
                        elementsGroups.Add(new List<int>(group));
                        group.Clear();
                    }
                    checkList.Clear();
                }
            }
            catch (Exception ex)
            {
                // Any exception ends grouping. Groups already appended stay in elementsGroups, the
                // group being built is dropped, and the error is reported and logged rather than
                // rethrown.
                Msg.Errors(ex.Message, false);
                Logger.Log(ex);
            }
        }

        /// <summary>
        /// Keeps the ids in array1 whose flag in array2 is true, dropping ids at or beyond array2's
        /// length. Example: {2,5,9} with a length-6 array where [2] is true and [5] is false gives
        /// {2}.
        /// </summary>
        private int[] IntersecIntBoolArrays(int[] array1, bool[] array2)
        {
            List<int> list_result = new List<int>();
            for (int i = 0; i <= array1.Length - 1; i++)
            {
                if (array1[i] < array2.Length)
                {
                    if (array2[array1[i]])
                    {
                        list_result.Add(array1[i]);
                    }
                }
            }
            return list_result.ToArray();
        }

        /// <summary>
        /// Keeps the ids whose flag is false; out-of-range ids are dropped here too, so the same
        /// example gives {5}, and 9 appears in neither result.
        /// </summary>
        private int[] ExceptArrays(int[] array1, bool[] @bool)
        {
            List<int> list_result = new List<int>();
            for (int i = 0; i <= array1.Length - 1; i++)
            {
                if (array1[i] < @bool.Length)
                {
                    if (!@bool[array1[i]])
                    {
                        list_result.Add(array1[i]);
                    }
                }
            }
            return list_result.ToArray();
        }

        /// <summary>
        /// Expands group from one element. For each corner edge not recorded in borders, it
        /// collects the elements sharing both edge nodes that are flagged in panelElementsExist and
        /// not yet checked, then marks the element checked and adds what it found to group.
        /// </summary>
        private void FindAttachedElementsNew(ref bool[] elemsChecked, HashSet<int> group, List<int>[] borders, IElement element, IModel model, bool[] panelElementsExist)
        {
            if (element == null)
                return;
            // Each element is expanded only once, which is what lets FindPlates call this method
            // repeatedly on the whole checkList.
            if (elemsChecked[element.Id])
                return;

            var moreElements = new List<int>();
            bool feedback = false;
            // Edge i goes to node i+1 and the last edge wraps to node 0, as in FindBordersNew; one
            // lookup suffices because border links are stored both ways.
            for (int i = 0; i < element.CornerNodesCount; i++)
            {
                if (i == (element.CornerNodesCount - 1))
                {
                    if (!borders[element.Nodes[i].Id].ContainsItem(element.Nodes[0].Id))
                    {
                        // The element itself shares both nodes of its own edge and is not yet
                        // checked, so it appears here when flagged. Example: two flagged quads A
                        // and B on a non-border edge give {A, B}.
                        var _work_array_1 = ExceptArrays(IntersecIntBoolArrays(model.ElementsInNode[element.Nodes[i].Id].IntersectWith(model.ElementsInNode[element.Nodes[0].Id]).ToArray(), panelElementsExist), elemsChecked);
                        for (int j = 0; j <= _work_array_1.Length - 1; j++)
                        {
                            moreElements.Add(_work_array_1[j]);
                        }
                    }
                }
                else
                {
                    if (!borders[element.Nodes[i].Id].ContainsItem(element.Nodes[i + 1].Id))
                    {
                        var _work_array_1 = ExceptArrays(IntersecIntBoolArrays(model.ElementsInNode[element.Nodes[i].Id].IntersectWith(model.ElementsInNode[element.Nodes[i + 1].Id]).ToArray(), panelElementsExist), elemsChecked);
                        for (int j = 0; j <= _work_array_1.Length - 1; j++)
                        {
                            moreElements.Add(_work_array_1[j]);
                        }
                    }
                }
            }
            // The element is marked only after the collection, which keeps it among its own
            // results above.
            elemsChecked[element.Id] = true;

            for (int i = 0; i <= moreElements.Count - 1; i++)
            {
                if (!group.Contains(moreElements[i]))
                {
                    group.Add(moreElements[i]);
                    feedback = true;
                }
            }
            moreElements.Clear();
            // When newcomers were found through the element's own edges, it is already among them.
            if (feedback)
                return;

            // This covers an element whose edges are all borders, so it still forms a one-element
            // group.
            if (!group.Contains(element.Id))
                group.Add(element.Id);
        }
    }
}
