/*
 * Groups weld-finder elements into planes, drops elements whose property cannot pair with any
 * element of another plane, and finds the edges of planar panel elements that should carry a weld.
 * All three methods read WeldFinderSettings and add excluded element ids to the shared
 * WeldExceptionElementIds list. GetElementsByPlanes returns a list of element groups, which is the
 * shape RemoveNotConnectedelementsToPlane trims in place. FindBordersNew writes an adjacency
 * structure indexed by node id, where each border edge is stored under both of its end nodes with
 * a matching false flag in borderChecked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DALTEDOR.Collections.Collections.Entity;
using ModelInterface;
using ModelInterface.Weld_Finder;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.Model;
using ModelInterface.Elements;
using Common;
using DALTEDOR.Entities.Items;

namespace DALTEDOR.Model.WeldFinder
{
    /// <summary>
    /// Represents a Weld Finder object.
    /// </summary>
    public partial class WeldFinder : EntityIdTitle, IWeldFinder
    {
        /// <summary>
        /// Flags every element that has no allowed property pairing with a partner, adds its id to
        /// WeldExceptionElementIds and removes it from its group in place. With one group, partners
        /// are the other elements of the same group. With several groups, each element of a
        /// non-last group is tested only against later groups, and the last group is tested against
        /// all earlier ones. Example: pairs contain (1,2), group A holds one property-1 element and
        /// group B holds only property-2 elements; the A element is flagged, and B's elements are
        /// flagged as well.
        /// </summary>
        private void RemoveNotConnectedelementsToPlane(List<List<IElement>> elementsByPlanes)
        {

            // With no groups there is nothing to compare, so the method returns without touching
            // anything.
            if (elementsByPlanes.Count == 0) return;

            // With no forbidden pairs configured the method returns early. Without this check, a
            // group that is the only one and holds a single element would still be flagged,
            // because that element has no partner.
            if (WeldFinderSettings.NotWeldedPropertyPairs.Count == 0) return;

            // Ids are collected first and removed only after every comparison. This keeps the
            // lists unchanged while the nested loops index into them, and it lets flagged elements
            // still serve as partners for the others.
            HashSet<int> elementsToDelele = new HashSet<int>();

            try
            {
                // In the single-group case, an element survives if at least one other element in
                // the group pairs with it allowed. A lone element never survives here. With
                // properties {1,1} and (1,1) in the set, both elements are flagged.
                if (elementsByPlanes.Count == 1)
                {
                    for (int i = 0; i <= elementsByPlanes[0].Count - 1; i++)
                    {
                        bool isConnected = false;
                        for (int j = 0; j < elementsByPlanes[0].Count; j++)
                        {
                            if (j == i) continue;
                            KeyValuePair<int, int> tmpPair1 = new KeyValuePair<int, int>(elementsByPlanes[0][i].Property.Id
                                , elementsByPlanes[0][j].Property.Id);
                            KeyValuePair<int, int> tmpPair2 = new KeyValuePair<int, int>(elementsByPlanes[0][j].Property.Id
                                , elementsByPlanes[0][i].Property.Id);
                            // NotWeldedPropertyPairs holds ordered pairs, so both orders are
                            // tested. A partner counts only when neither order is listed.
                            if (!WeldFinderSettings.NotWeldedPropertyPairs.Contains(tmpPair1) && !WeldFinderSettings.NotWeldedPropertyPairs.Contains(tmpPair2))
                            {
                                isConnected = true;
                                break;
                            }
                        }
                        if (isConnected) continue;
                        WeldExceptionElementIds.Add(elementsByPlanes[0][i].Id);
                        elementsToDelele.Add(elementsByPlanes[0][i].Id);
                    }
                }
                else
                {
                    // The last group is left out of this loop and handled separately below.
                    for (int i = 0; i < elementsByPlanes.Count - 1; i++)
                    {
                        // Iterates backwards over the elements of group i. Nothing is removed
                        // inside this loop, so the order does not affect the result.
                        for (int h = elementsByPlanes[i].Count - 1; h >= 0; h--)
                        {
                            bool isConnected = false;
                            for (int j = i + 1; j < elementsByPlanes.Count; j++)
                            {
                                for (int k = 0; k < elementsByPlanes[j].Count; k++)
                                {
                                    KeyValuePair<int, int> tmpPair1 = new KeyValuePair<int, int>(elementsByPlanes[i][h].Property.Id
                                        , elementsByPlanes[j][k].Property.Id);
                                    KeyValuePair<int, int> tmpPair2 = new KeyValuePair<int, int>(elementsByPlanes[j][k].Property.Id
                                        , elementsByPlanes[i][h].Property.Id);
                                    if (!WeldFinderSettings.NotWeldedPropertyPairs.Contains(tmpPair1) && !WeldFinderSettings.NotWeldedPropertyPairs.Contains(tmpPair2))
                                    {
                                        isConnected = true;
                                        break;
                                    }
                                }
                                if (isConnected) break;
                            }
                            if (isConnected) continue;
                            WeldExceptionElementIds.Add(elementsByPlanes[i][h].Id);
                            elementsToDelele.Add(elementsByPlanes[i][h].Id);
                        }
                    }

                    // Elements of the last group have no later group, so they are tested against
                    // every earlier group instead.
                    for (int i = elementsByPlanes[elementsByPlanes.Count - 1].Count - 1; i >= 0; i--)
                    {
                        bool isConnected = false;
                        for (int j = 0; j < elementsByPlanes.Count - 1; j++)
                        {
                            for (int k = 0; k < elementsByPlanes[j].Count; k++)
                            {
                                KeyValuePair<int, int> tmpPair1 = new KeyValuePair<int, int>(elementsByPlanes[elementsByPlanes.Count - 1][i].Property.Id
                                        , elementsByPlanes[j][k].Property.Id);
                                KeyValuePair<int, int> tmpPair2 = new KeyValuePair<int, int>(elementsByPlanes[j][k].Property.Id
                                        , elementsByPlanes[elementsByPlanes.Count - 1][i].Property.Id);
                                if (!WeldFinderSettings.NotWeldedPropertyPairs.Contains(tmpPair1) && !WeldFinderSettings.NotWeldedPropertyPairs.Contains(tmpPair2))
                                {
                                    isConnected = true;
                                    break;
                                }
                            }
                            if (isConnected) break;
                        }
                        if (isConnected) continue;
                        WeldExceptionElementIds.Add(elementsByPlanes[elementsByPlanes.Count - 1][i].Id);
                        elementsToDelele.Add(elementsByPlanes[elementsByPlanes.Count - 1][i].Id);
                    }
                }

                // Removal runs backwards so that RemoveAt does not shift indices still to be
                // visited. A group can end up empty and stays in the outer list.
                for (int i = 0; i < elementsByPlanes.Count; i++)
                {
                    for (int h = elementsByPlanes[i].Count - 1; h >= 0; h--)
                    {
                        if (elementsToDelele.Contains(elementsByPlanes[i][h].Id))
                        {
                            elementsByPlanes[i].RemoveAt(h);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and not rethrown. Ids added before the failure stay in
                // WeldExceptionElementIds.
                Logger.Log(ex.ToString());
            }
        }

        /// <summary>
        /// Splits the input into groups of face elements whose normals are parallel or antiparallel
        /// within the rounded 5-degree window, followed by one final group of all line elements if
        /// any exist. Elements that are neither line nor face elements are dropped. Each group is
        /// measured against its first member's normal, not chained, so two members can differ by
        /// almost 10 degrees. Example: the seed normal is (0,0,1); an angle of 4.4 rounds to 4 and
        /// joins, 4.6 rounds to 5 and does not, and 176 joins as an opposite-facing face.
        /// </summary>
        private List<List<IElement>> GetElementsByPlanes(List<IElement> inputElements)
        {
            List<List<IElement>> res = new List<List<IElement>>();

            if (inputElements.Count == 0) return res;

            // Tracks which element ids have been assigned or discarded. The outer loop compares
            // its count with the input count.
            HashSet<int> verifiedElements = new HashSet<int>();   //ElementId
            List<IElement> lineElements = new List<IElement>();   // Если на входе имеются LineElement, просто сохранием сразу

            foreach (var el in inputElements)
            {
                if (el.IsLineElement)
                {                    
                    verifiedElements.Add(el.Id);
                    lineElements.Add(el);
                }
            }
            // Each pass builds exactly one group. If a pass finds no new face element, the break
            // below ends the loop even when the counts never match, for example when input ids
            // repeat.
            while (verifiedElements.Count != inputElements.Count)
            {
                List<IElement> tmpElements = new List<IElement>();                
                foreach (var el in inputElements)
                {
                    if (verifiedElements.Contains(el.Id))
                        continue;
                    // A non-line, non-face element is marked as handled but goes into no group.
                    if (!(el is IFaceElement faceModel))
                    {
                        verifiedElements.Add(el.Id);
                        continue;
                    }
                    // The first unhandled face element becomes the seed of the new group, and only
                    // later elements are compared with its normal.
                    double[] tmpNormal = faceModel.GetNormal();
                    tmpElements.Add(el);
                    verifiedElements.Add(el.Id);
                    foreach (var el2 in inputElements)
                    {
                        if (verifiedElements.Contains(el2.Id))
                            continue;
                        if (!(el2 is IFaceElement faceModel2))
                        {
                            verifiedElements.Add(el2.Id);
                            continue;
                        }
                        double d = Math.Round(Vector.AngleBetweenVectorsInDegrees(tmpNormal, faceModel2.GetNormal()));
                        if (d < 5 || d > 175)
                        {
                            tmpElements.Add(el2);
                            verifiedElements.Add(el2.Id);
                        }
                    }
                    // The loop stops after one seed so that the while loop starts a fresh group on
                    // its next pass.
                    break;
                }
                if (tmpElements.Count > 0)
                {
                    res.Add(tmpElements);
                    continue;
                }
                break;
            }
            // Line elements form the last group and are never tested by angle.
            if (lineElements.Count >0)
                res.Add(lineElements);
            return res;
        }

        /// <summary>
        /// This method finds position of all edges in weld areas
        /// </summary>
        public void FindBordersNew(IModel model, out List<int>[] borders, out List<bool>[] borderChecked, int[] panelElements)
        {
            // Collects the corner nodes of the panel elements, then every element touching those
            // nodes, then all of their corner nodes. The result covers the panel and its
            // neighbouring ring.
            var nodesArray = model.GetCornerNodesByElements(model.GetElementsByNodes(model.GetCornerNodesByElements(panelElements))).ToArray();

            // Both arrays are sized by the largest node id plus one and indexed directly by node
            // id. Only the nodes collected above get a list; every other slot stays null.
            borders = new List<int>[nodesArray.Max()+1];
            borderChecked = new List<bool>[nodesArray.Max() + 1];
            for (int i = 0; i < nodesArray.Length; i++)
            {
                borders[nodesArray[i]] = new List<int>();
                borderChecked[nodesArray[i]] = new List<bool>();
            }


            // Holds the panel element ids. Below, neighbours found through shared nodes are
            // narrowed through it with GetCommonIDs.
            var buf = new EntitySet(model.Elements.FollowingId, panelElements);

            for (int i = 0; i < panelElements.Length; i++)
            {
                var currentEl = model.Elements.GetById(panelElements[i]);
                // Only face elements with planar topology contribute edges. Their normal is read
                // once and reused for the angle tests.
                if (!(currentEl is IFaceElement face) || face.DaltedorTopology != DaltedorElementTopology.Plane) continue;
                double[] normal = face.GetNormal();
                var cornerNodes = face.CornerNodesCount;

                // Each corner node j forms an edge with node j+1. The last node closes the loop
                // with node 0 in the branch below, and the shared code after it handles the open
                // edges.
                for (int j = 0; j <= cornerNodes - 1; j++)
                {
                    //если это последняя нода в элементе
                    if (j == cornerNodes - 1)
                    {

                        #region Код для последней ноды в элементе

                        //получаем номер всех элементов, которым принадлежит данная нода
                        var elementsInNode1 = model.ElementsInNode[face.Nodes[j].Id].Intersect(model.ElementsInNode[face.Nodes[0].Id])
                                        .Except(new[] { panelElements[i] }).ToArray();

                        //если такого элемента нет (граничная точна) то мы сюда условие не выполняем
                        if (elementsInNode1.Length == 0) continue;
                        // The candidates are elements that share both end nodes of the closing
                        // edge, other than the face itself.
                        var ids = buf.GetCommonIDs(elementsInNode1).ToArray();
                        //если в текущей ноде все же есть общие элементы, польностью аналогично предыдущему коду
                        if (ids.Length > 1)
                        {
                            // The distinct property ids of the neighbours and the face decide the
                            // case. With two ids, the edge is skipped if either order is
                            // forbidden. With one id, the edge is skipped if the self pair (p,p)
                            // is forbidden. With three or more ids, the edge is always added.
                            // Example: the face has property 5 and the neighbours have 5 and 7,
                            // giving [5,7]; if (7,5) is listed, all these elements become
                            // exceptions.
                            var propertyPairList = model.GetPropertiesByElements(ids).Select(p => p.Id).ToList();
                            propertyPairList.Add(face.Property.Id);
                            propertyPairList = propertyPairList.Distinct().ToList();
                            if (propertyPairList.Count == 2)
                            {
                                KeyValuePair<int, int> tmpPair1 = new KeyValuePair<int, int>(propertyPairList[0], propertyPairList[1]);
                                KeyValuePair<int, int> tmpPair2 = new KeyValuePair<int, int>(propertyPairList[1], propertyPairList[0]);
                                if (WeldFinderSettings.NotWeldedPropertyPairs.Contains(tmpPair1) || WeldFinderSettings.NotWeldedPropertyPairs.Contains(tmpPair2))
                                {
                                    WeldExceptionElementIds.AddRange(ids);
                                    WeldExceptionElementIds.Add(face.Id);
                                    continue;
                                }
                            }
                            if (propertyPairList.Count == 1)
                            {
                                KeyValuePair<int, int> tmpPair = new KeyValuePair<int, int>(propertyPairList[0], propertyPairList[0]);
                                if (WeldFinderSettings.NotWeldedPropertyPairs.Contains(tmpPair))
                                {
                                    WeldExceptionElementIds.AddRange(ids);
                                    WeldExceptionElementIds.Add(face.Id);
                                    continue;
                                }
                            }
                            // The edge is stored under both end nodes, and a false flag is
                            // appended at the same position in borderChecked, so borders[n][k] and
                            // borderChecked[n][k] describe the same edge. The IndexOf check stops
                            // a duplicate when the neighbouring element visits the same edge.
                            if (borders[face.Nodes[j].Id].IndexOf(face.Nodes[0].Id)==-1)
                            {
                                borders[face.Nodes[j].Id].Add(face.Nodes[0].Id);
                                borders[face.Nodes[0].Id].Add(face.Nodes[j].Id);
                                borderChecked[face.Nodes[j].Id].Add(false);
                                borderChecked[face.Nodes[0].Id].Add(false);
                            }
                        }
                        else if (ids.Length == 1)
                        {
                            // A single neighbour is excluded together with the face if their
                            // property pair is forbidden in either order. Otherwise it is tested
                            // on property and thickness.
                            var element = model.Elements.GetById(ids[0]);
                            KeyValuePair<int, int> tmpPair1 = new KeyValuePair<int, int>(face.Property.Id, element.Property.Id);
                            KeyValuePair<int, int> tmpPair2 = new KeyValuePair<int, int>(element.Property.Id, face.Property.Id);
                            if (WeldFinderSettings.NotWeldedPropertyPairs.Contains(tmpPair1) || WeldFinderSettings.NotWeldedPropertyPairs.Contains(tmpPair2))
                            {
                                WeldExceptionElementIds.AddRange(ids);
                                WeldExceptionElementIds.Add(face.Id);
                            }
                            else
                            {
                                double t11 = face.GetPlateProperty().T1;
                                // A neighbour property without IThickness counts as thickness 0.
                                // It therefore differs from any face whose T1 is not within 1e-10
                                // of zero.
                                double t12 = (element.Property as ModelInterface.Property.IThickness)?.T1 ?? 0d;
                                // The edge is welded outright when the properties differ and the
                                // setting allows that, or when the thicknesses differ by more than
                                // 1e-10.
                                if ((face.Property.Id != element.Property.Id &&
                                    WeldFinderSettings.WeldIfDifferentProperties) ||
                                    t11.IsNotEqual(t12, 0.0000000001))
                                {
                                    if (borders[face.Nodes[j].Id].IndexOf(face.Nodes[0].Id) == -1)
                                    {
                                        borders[face.Nodes[j].Id].Add(face.Nodes[0].Id);
                                        borders[face.Nodes[0].Id].Add(face.Nodes[j].Id);
                                        borderChecked[face.Nodes[j].Id].Add(false);
                                        borderChecked[face.Nodes[0].Id].Add(false);
                                    }
                                }
                                else
                                {
                                    // With the same property and thickness, the edge is welded
                                    // only if the normals meet at an angle strictly between the
                                    // threshold and 180 minus it. Example: with a threshold of 30,
                                    // 90 degrees welds, while 20 or 170 does not. A neighbour that
                                    // is not a face element is skipped.
                                    if (!(element is IFaceElement faceM)) continue;
                                    double angle = Math.Round(Vector.AngleBetweenVectorsInDegrees(normal, faceM.GetNormal()), 3);
                                    if (angle > WeldFinderSettings.AngleBetweenElementsOfOnePropertyAsWeld
                                        & angle < 180 - WeldFinderSettings.AngleBetweenElementsOfOnePropertyAsWeld)
                                    {
                                        if (borders[face.Nodes[j].Id].IndexOf(face.Nodes[0].Id) == -1)
                                        {
                                            borders[face.Nodes[j].Id].Add(face.Nodes[0].Id);
                                            borders[face.Nodes[0].Id].Add(face.Nodes[j].Id);
                                            borderChecked[face.Nodes[j].Id].Add(false);
                                            borderChecked[face.Nodes[0].Id].Add(false);
                                        }
                                    }
                                }
                            }
                        }
                        #endregion
                        // Skips the open-edge code below, which would otherwise index Nodes[j + 1]
                        // past the last corner.
                        continue;
                    }


                    // The same tests as the closing edge, applied to the edge from node j to node
                    // j+1.
                    var currentNodeElements = model.ElementsInNode[face.Nodes[j].Id].Intersect(model.ElementsInNode[face.Nodes[j + 1].Id])
                        .Except(new[] { panelElements[i] }).ToArray();
                    if (currentNodeElements.Length == 0) continue;
                    //если элементы есть, выбираем только те, которые находятся в выбранной группе
                    var commonIds = buf.GetCommonIDs(currentNodeElements).ToArray();


                    //если в этой точке есть два общих элемента, то цикл похож на предыдущий код, за исключением поиска не одного, а двух точек
                    if (commonIds.Length > 1)
                    {
                        // Builds the distinct property set of the neighbours plus the face. The
                        // two-id and one-id cases are checked against the forbidden pairs as
                        // above.
                        var propertyPairList = model.GetPropertiesByElements(commonIds).Select(p => p.Id).ToList();
                        propertyPairList.Add(face.Property.Id);
                        propertyPairList = propertyPairList.Distinct().ToList();
                        if (propertyPairList.Count == 2)
                        {
                            KeyValuePair<int, int> tmpPair1 = new KeyValuePair<int, int>(propertyPairList[0], propertyPairList[1]);
                            KeyValuePair<int, int> tmpPair2 = new KeyValuePair<int, int>(propertyPairList[1], propertyPairList[0]);
                            if (WeldFinderSettings.NotWeldedPropertyPairs.Contains(tmpPair1) || WeldFinderSettings.NotWeldedPropertyPairs.Contains(tmpPair2))
                            {
                                WeldExceptionElementIds.AddRange(commonIds);
                                WeldExceptionElementIds.Add(face.Id);
                                continue;
                            }
                        }
                        if (propertyPairList.Count == 1)
                        {
                            KeyValuePair<int, int> tmpPair = new KeyValuePair<int, int>(propertyPairList[0], propertyPairList[0]);
                            if (WeldFinderSettings.NotWeldedPropertyPairs.Contains(tmpPair))
                            {
                                WeldExceptionElementIds.AddRange(commonIds);
                                WeldExceptionElementIds.Add(face.Id);
                                continue;
                            }
                        }
                        // Adds the edge in both directions with false flags, unless it is already
                        // present.
                        if (borders[face.Nodes[j].Id].IndexOf(face.Nodes[j + 1].Id)==-1)
                        {
                            borders[face.Nodes[j].Id].Add(face.Nodes[j + 1].Id);
                            borders[face.Nodes[j + 1].Id].Add(face.Nodes[j].Id);
                            borderChecked[face.Nodes[j].Id].Add(false);
                            borderChecked[face.Nodes[j + 1].Id].Add(false);
                        }
                    }
                    else if (commonIds.Length == 1)
                    {
                        // A single neighbour on this edge follows the same forbidden-pair,
                        // property, thickness and angle rules as on the closing edge.
                        var element = model.Elements.GetById(commonIds[0]);
                        KeyValuePair<int, int> tmpPair1 = new KeyValuePair<int, int>(face.Property.Id, element.Property.Id);
                        KeyValuePair<int, int> tmpPair2 = new KeyValuePair<int, int>(element.Property.Id, face.Property.Id);
                        if (WeldFinderSettings.NotWeldedPropertyPairs.Contains(tmpPair1) || WeldFinderSettings.NotWeldedPropertyPairs.Contains(tmpPair2))
                        {
                            WeldExceptionElementIds.AddRange(commonIds);
                            WeldExceptionElementIds.Add(face.Id);
                        }
                        else
                        {
                            double t11 = face.GetPlateProperty().T1;
                            double t12 = (element.Property as ModelInterface.Property.IThickness)?.T1 ?? 0d;
                            if ((face.Property.Id != element.Property.Id &&
                                WeldFinderSettings.WeldIfDifferentProperties) ||
                                t11.IsNotEqual(t12, 0.0000000001))
                            {
                                if (borders[face.Nodes[j].Id].IndexOf(face.Nodes[j + 1].Id) == -1)
                                {
                                    borders[face.Nodes[j].Id].Add(face.Nodes[j + 1].Id);
                                    borders[face.Nodes[j + 1].Id].Add(face.Nodes[j].Id);
                                    borderChecked[face.Nodes[j].Id].Add(false);
                                    borderChecked[face.Nodes[j + 1].Id].Add(false);
                                }
                            }
                            else
                            {
                                // A neighbour that is not a face element has no normal, so this
                                // edge is skipped.
                                if (!(element is IFaceElement faceM)) continue;
                                double angle = Math.Round(Vector.AngleBetweenVectorsInDegrees(normal, faceM.GetNormal()), 3);
                                if (angle > WeldFinderSettings.AngleBetweenElementsOfOnePropertyAsWeld
                                    & angle < 180 - WeldFinderSettings.AngleBetweenElementsOfOnePropertyAsWeld)
                                {
                                    if (borders[face.Nodes[j].Id].IndexOf(face.Nodes[j + 1].Id) == -1)
                                    {
                                        borders[face.Nodes[j].Id].Add(face.Nodes[j + 1].Id);
                                        borders[face.Nodes[j + 1].Id].Add(face.Nodes[j].Id);
                                        borderChecked[face.Nodes[j].Id].Add(false);
                                        borderChecked[face.Nodes[j + 1].Id].Add(false);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Ids can be added once per edge and per neighbour, so the list is deduplicated at the
            // end.
            WeldExceptionElementIds = WeldExceptionElementIds.Distinct().ToList();
        }
    }
}
