/*
 * Splits a set of element ids into connected groups, where two requested elements are connected
 * when some node is shared by both. The search grows a zone ring by ring from a seed, using the
 * model's node-to-elements map. When a ring finds nothing new and not all elements are counted,
 * the first unvisited id in input order seeds the next zone. Zones come back in discovery order,
 * each listing its seed first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ModelInterface;
using ModelInterface.Elements;

namespace DALTEDOR.Model.Tools
{
    public  class ZonesRecognitionTool
    {
        public static List<List<int>> GetZones(List<int> elementsIds, IModel model)
        {
            if (elementsIds == null) throw new ArgumentNullException("elementsIds");
            if (model == null) throw new ArgumentNullException("model");
            if (elementsIds.Count == 0)  throw new ArgumentException("List of elementsIds is empty", "elementsIds");

            // Counts elements assigned to any zone. Comparing it with the input count decides
            // whether another seed is needed.
            int totalSubZoneElementCount = 1; //subzone element count
            List<int> platesSizes = new List<int>();
            int currentSubZoneElementCount = 1;
            int maxSubZoneElementId = elementsIds.Max();
            // Both tables are sized by the largest requested id, so ids must be non-negative.
            // IDSelectionTable marks elements assigned to a zone. visitedElementIDsTable marks
            // elements queued for or already expanded.
            bool[] IDSelectionTable = new bool[maxSubZoneElementId + 1];
            bool[] visitedElementIDsTable = new bool[maxSubZoneElementId + 1];
            List<int> currentElementIds = new List<int>();
            List<int> newSearchStartElementIds = new List<int>();
            List<List<int>> zones = new List<List<int>>();

            IDSelectionTable[elementsIds[0]] = true;
            currentElementIds.Add(elementsIds[0]);
            // set the selected element id values to true for all elements (0 means that they are not to be selected, 1 that they must be selected)
            bool[] selectionArray = SetSelectedIDs(elementsIds, model);
            List<int> currentZoneElementIds = new List<int>();
            currentZoneElementIds.Add(elementsIds[0]);
            // Example: 1 and 2 share a node, 3 touches neither, and the input is [1,2,3].
            // Expanding 1 adds 2, giving a total of 2. Expanding 2 adds nothing. Since 2 < 3,
            // element 3 seeds a new zone and the total becomes 3. The result is [[1,2],[3]].
            do
            {
                for (int i = 0; i < currentElementIds.Count; i++)
                {
                    IElement currentRetrievedElementModelREF = model.Elements.GetById(
                        currentElementIds[i]);
                    visitedElementIDsTable[currentRetrievedElementModelREF.Id] = true;
                    for (int j = 0; j < currentRetrievedElementModelREF.Nodes.Count; j++)
                    {
                        //array of adjacent elements ids
                        int[] commonElementIDs;
                        // The returned ids include the current element itself, which the self
                        // check below skips.
                        commonElementIDs = GetCommonElementsID(
                                model,
                                currentRetrievedElementModelREF, j);

                        for (int k = 0; k < commonElementIDs.Count(); k++)
                        {
                            IElement commonElementModelREF = model.Elements.GetById(commonElementIDs[k]);

                            if (currentRetrievedElementModelREF.Id == commonElementModelREF.Id) continue;
                            // This test must come before the table lookups. Only requested ids
                            // pass it, and those always fit the tables sized by the largest
                            // requested id.
                            if (!selectionArray[commonElementModelREF.Id]) continue;
                            // A first sighting queues the element for the next ring. Marking it
                            // here keeps it from being queued twice.
                            if (!visitedElementIDsTable[commonElementModelREF.Id])
                            {
                                newSearchStartElementIds.Add(commonElementModelREF.Id);
                                //selected elements
                                visitedElementIDsTable[commonElementModelREF.Id] = true;
                            }

                            // Elements already in a zone are not added or counted again, so
                            // duplicates never inflate a zone.
                            if (IDSelectionTable[commonElementModelREF.Id]) continue; // if we got here before
                            IDSelectionTable[commonElementModelREF.Id] = true;
                            currentZoneElementIds.Add(commonElementModelREF.Id);

                            totalSubZoneElementCount += 1;
                            currentSubZoneElementCount += 1;
                        }
                    }
                }
                //current element ids is now newStart
                currentElementIds.Clear();
                currentElementIds.AddRange(newSearchStartElementIds);

                newSearchStartElementIds.Clear();
                // With duplicate input ids the count never reaches the input count. The scan then
                // finds every id visited, adds no seed, and the loop still ends.
                if (currentElementIds.Count == 0 && totalSubZoneElementCount < elementsIds.Count)
                {
                    // here new start search can be selected
                    for (int i = 0; i <= (elementsIds.Count - 1); i++)
                    {
                        //if this condition is true this plate has already been visited
                        if (visitedElementIDsTable[elementsIds[i]])
                            continue;
                        //newStartSearch can allow only one element in the list
                        currentElementIds.Add(elementsIds[i]);
                        // The finished zone is filed and the working list restarts with the new
                        // seed.
                        platesSizes.Add(currentSubZoneElementCount);
                        IDSelectionTable[elementsIds[i]] = true;
                        totalSubZoneElementCount += 1;
                        zones.Add(currentZoneElementIds.Clone());
                        currentZoneElementIds.Clear();
                        currentZoneElementIds.Add(elementsIds[i]);
                        // a new zone has been fnd
                        currentSubZoneElementCount = 1;

                        // Only one seed is taken per restart.
                        break;
                    }
                }
                //while the recognition zone is not empty continue the recognition cycle
            } while (currentElementIds.Count > 0);

            // The last zone is never filed inside the loop, so it is appended here.
            platesSizes.Add(currentSubZoneElementCount);
            zones.Add(currentZoneElementIds);
            return zones;
        }

        static int[] GetCommonElementsID(IModel model, IElement currentElem, int nodeIndex)
        {
            return model.ElementsInNode[currentElem.Nodes[nodeIndex].Id].ToArray();
        }

        /// <summary>
        /// Returns the elements sharing both a node and the element's next node, wrapping from the
        /// last node to the first. These are the elements sharing that edge.
        /// </summary>
        static int[] GetCommonPlateElementsId(IModel model, IElement currentElem, int nodeIndex)
        {
            List<int> currentRetrievedElementIndexes, nextNodeIndexes;
            if (nodeIndex < (currentElem.Nodes.Count - 1))
            {
                //current element indexes and adjacent element index
                currentRetrievedElementIndexes = model.ElementsInNode[currentElem.Nodes[nodeIndex].Id];
                nextNodeIndexes = model.ElementsInNode[currentElem.Nodes[nodeIndex+1].Id];
            }
            else
            {
                currentRetrievedElementIndexes = model.ElementsInNode[currentElem.Nodes[nodeIndex].Id];
                nextNodeIndexes = model.ElementsInNode[currentElem.Nodes[0].Id];
            }

            int[] commonElementids = currentRetrievedElementIndexes.Intersect(nextNodeIndexes).ToArray();
            return commonElementids;
        }

        private static bool[] SetSelectedIDs(List<int> elementsIds, IModel model)
        {
            // rember entities ids start from 1 we are wasting an entity
            bool[] selectionArray = new bool[model.Elements.MaximumId + 1];
            for (var i = 0; i <= (elementsIds.Count - 1); i++)
            {
                selectionArray[elementsIds[i]] = true;
            }
            return selectionArray;
        }
    }
}
