/*
 * Collects the ids of elements that duplicate other elements attached to their nodes. For each
 * input element it visits every node and fetches all elements on that node from the model's
 * node-to-element map. It tests each of those against the start element by topology and
 * shared-node count. Every element found coincident, plus the start element once it has a match,
 * goes into a set, so each id appears once. The model is only read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ModelInterface;
using ModelInterface.Elements;

namespace DALTEDOR.Model.Tools
{
    public class CoincidentElementTool
    {
        /// <summary>
        /// Throws ArgumentNullException for a null list or model and ArgumentException for an empty
        /// list; the list is checked first. The result order comes from a HashSet and is not tied
        /// to the input order.
        /// </summary>
        public static List<int> GetCoinsidentElements(List<int> elementsIds, IModel model)
        {
            if (elementsIds == null)
                throw new ArgumentNullException(nameof(elementsIds));
            if (elementsIds.Count == 0) // Проверка на пустой список элементов
                throw new ArgumentException("List of elementsIds is empty", nameof(elementsIds));
            if (model == null)
                throw new ArgumentNullException(nameof(model));

            // Shared across all start elements, so an element reached from several nodes or
            // several starts is recorded once.
            var currentListofCoinsidentElements = new HashSet<int>();

            foreach (var elemIdStart in elementsIds)
            {
                var x = model.Elements.GetById(elemIdStart);
                // Tracked per start element, so once it has been added later matches skip the
                // check for it.
                bool hasAddStartElement = false;
                foreach (var nd in x.NodesIDs)
                {
                    // Every element on this node is tested, including the start element itself,
                    // which the comparison rejects.
                    var list = model.ElementsInNode[nd];
                    foreach (var elemId in list)
                    {
                        var currentElement = model.Elements.GetById(elemId);
                        bool isCoincidentElements = ChackElementOnCoinsidents(model, x, currentElement);
                        if (isCoincidentElements)
                        {
                            if (!currentListofCoinsidentElements.Contains(currentElement.Id))
                            {
                                currentListofCoinsidentElements.Add(currentElement.Id);
                                
                            }
                            // The start element joins the result only when a partner exists; an
                            // input element with no coincident neighbour is left out.
                            if (!hasAddStartElement && !currentListofCoinsidentElements.Contains(x.Id))
                            {
                                currentListofCoinsidentElements.Add(x.Id);
                                hasAddStartElement = true;
                            }
                        }
                    }
                }
            }
            return currentListofCoinsidentElements.ToList();
        }

        /// <summary>
        /// Returns true when the two are distinct element objects with the same topology that share
        /// more node ids than that topology's threshold. Any topology not listed returns false.
        /// </summary>
        private static bool ChackElementOnCoinsidents(IModel model, IElement currentElement, IElement elementOnNode) //проверка, является ли текущий элемент и полученный из элемента моделью ест 
                                                                                              //совпадающими
        {
            bool isCoincidentElements = false;

            // Compares references, so only the very same object is excluded.
            if (currentElement != elementOnNode) // элємент не должен быть сам собой
            {
                // Соберите массивы в HashSet для эффективной проверки совпадений
                var hashSetstart = new HashSet<int>();
                for (int i = 0; i < currentElement.NodesIDs.Length; i++)
                {
                    hashSetstart.Add(currentElement.NodesIDs[i]);
                }
                // Counts the other element's node ids that also occur in the start element; a
                // repeated id in the other element's array is counted each time.
                int countMatch = elementOnNode.NodesIDs.Count(o => hashSetstart.Contains(o));
                // Topology is read from the model's element looked up by Id rather than from the
                // passed objects.
                var x = model.Elements.GetById(currentElement.Id).Topology;
                var y = model.Elements.GetById(elementOnNode.Id).Topology;
                // Elements of different topology never match, whatever nodes they share.
                if (y == x)
                {
                    switch (x)
                    {
                        case ElementTopology.Beam:
                            if (countMatch > 1)
                                isCoincidentElements = true;
                            break;
                        // Two TriPlate elements sharing three node ids give countMatch 3 > 2 and
                        // match; two sharing only an edge give 2 and do not.
                        case ElementTopology.TriPlate:
                            if (countMatch > 2)
                                isCoincidentElements = true;
                            break;
                        case ElementTopology.TriPlate6:
                            if (countMatch > 5)
                                isCoincidentElements = true;
                            break;
                        case ElementTopology.QuadPlate:
                            if (countMatch > 3)
                                isCoincidentElements = true;
                            break;
                        case ElementTopology.QuadPlate8:
                            if (countMatch > 7)
                                isCoincidentElements = true;
                            break;
                        case ElementTopology.Tetra4:
                            if (countMatch > 3)
                                isCoincidentElements = true;
                            break;
                        case ElementTopology.Weld:
                            if (countMatch > 5)
                                isCoincidentElements = true;
                            break;
                        case ElementTopology.Brick:
                            if (countMatch > 7)
                                isCoincidentElements = true;
                            break;
                        // A Point element matches any other Point with at least one shared node.
                        case ElementTopology.Point:
                            if (countMatch > 0)
                                isCoincidentElements = true;
                            break;
                        case ElementTopology.Tetra10:
                            if (countMatch > 9)
                                isCoincidentElements = true;
                            break;
                        case ElementTopology.Weld15:
                            if (countMatch > 14)
                                isCoincidentElements = true;
                            break;
                        case ElementTopology.Brick20:
                            if (countMatch > 19)
                                isCoincidentElements = true;
                            break;
                        case ElementTopology.Piramid5:
                            if (countMatch > 4)
                                isCoincidentElements = true;
                            break;
                        case ElementTopology.Piramid13:
                            if (countMatch > 12)
                                isCoincidentElements = true;
                            break;
                        default:
                            {
                                isCoincidentElements = false;
                                break;
                            }
                    }
                }
            }
            return isCoincidentElements;
        }

        private static bool IsOneOfElementTetraider(IElement element1, IElement element2)
        {
            bool is1Element = ((element1.Topology == ElementTopology.Tetra4) || (element1.Topology == ElementTopology.Tetra10));
            bool is2Element = ((element2.Topology == ElementTopology.Tetra4) || (element2.Topology == ElementTopology.Tetra10));
            return is1Element || is2Element;
        }

    }
}
