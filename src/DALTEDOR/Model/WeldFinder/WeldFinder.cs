/*
 * Searches a model's selected elements for welds and keeps the results in the Welds collection.
 * FindWeldsCallBack first clears or thins the existing welds according to the chosen action, then
 * narrows the stored selection so that elements of kept welds are excluded, and hands it to
 * AddWeldsBySelectionCallBack. That method grows connected chains of border nodes from each
 * selected element, turns each chain and its elements into a weld, and runs several splitting and
 * extension passes. It then appends solid welds, renumbers and analyzes every new weld, and adds
 * them to Welds only at the very end. Progress and abort requests go through an optional callback,
 * and an abort between stages leaves Welds as ClearWelds left it. GetSolidWelds builds welds from
 * volume face elements by grouping nodes and merging parallel weld parts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Entity.Elements;
using ModelInterface;
using ModelInterface.Elements;
using ModelInterface.Enums;
using ModelInterface.Node;
using ModelInterface.Selection;
using ModelInterface.Weld_Finder;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.Collections.Collections;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Collections.Collections.Events;
using DALTEDOR.Entities.Items;
using DALTEDOR.Model.Recognition;
using DALTEDOR.Model.Selection;
using SharedResources.Message;
using SharedResources.Properties;

namespace DALTEDOR.Model.WeldFinder
{
    public partial class WeldFinder : EntityIdTitle, IWeldFinder
    {
        private HashSet<HotSpotElementPointData> _elementsHotSpotExist;
        private double[] _anglesByElements;

        public IWeldFinderSettings WeldFinderSettings { get; set; }

        public override Collections.Enums.EntityType EntityType => Collections.Enums.EntityType.Wf;

        /// <summary>
        /// True as soon as any weld reports user-modified parts; an empty collection gives false.
        /// </summary>
        public bool ContainsUserModifiedParts()
        {
            return Welds.Any(weld => weld.ContainsUserModifiedParts());
        }

        /// <summary>
        /// Emptied at the start of every FindWeldsCallBack run.
        /// </summary>
        public List<int> WeldExceptionElementIds { get; set; } = new List<int>();

        public ICollectionIdTitle<IWeld> Welds { get; private set; } = new CollectionIdTitle<IWeld>();


        public List<IWeld> WeldsRemoved { get; private set; } = new List<IWeld>();


        /// <summary>
        /// Subscribes WeldsCollectionChanged to the Welds instance created by the field
        /// initializer, so the handler sees changes made through Welds.
        /// </summary>
        public WeldFinder(int id, string title, string description, ISelectionRule selectionToSearch) : base(id, title, description)
        {
            WeldFinderSettings = new WeldFinderSettings(selectionToSearch);
            ((ICollectionEvents)Welds).CollectionChanged += WeldsCollectionChanged;

        }

        /// <summary>
        /// Also empties WeldsRemoved whichever action is given, and an action other than the two
        /// handled cases leaves Welds untouched.
        /// </summary>
        private void ClearWelds(RecogntionPreRemoveAction weldsActionType)
        {
            switch (weldsActionType)
            {
                case RecogntionPreRemoveAction.RemoveAll:
                    Welds.Clear();
                    break;
                case RecogntionPreRemoveAction.KeepModified:
                    // Under KeepModified only welds with no user-modified parts are removed, so user
                    // edits survive a new search; under RemoveAll every weld is cleared.
                    List<int> weldsUserDefined = Welds.Where(weld => weld.ContainsUserModifiedParts() == false).Select(weld => weld.Id).Distinct().ToList();
                    Welds.RemoveRange(weldsUserDefined);
                    break;
            }

            WeldsRemoved.Clear();
        }

        /// <summary>
        /// Returns each element id at most once, even when several user-modified welds share an
        /// element.
        /// </summary>
        private int[] GetUserDefinedWeldElements()
        {
            return Welds.Where(weld => weld.ContainsUserModifiedParts()).SelectMany(weld => weld.ElementsIds).Distinct()
                .ToArray();
        }

        public void FindWeldsCallBack(IModel model, IProgressPercentCallback callBack, bool isFromPanelFinder,
            bool findWeldsOnContacts, RecogntionPreRemoveAction weldsActionType)
        {
            try
            {
                // Welds must be thinned before the exclusion list is built, because the exclusion
                // takes its element ids from whatever welds survive here; after RemoveAll that
                // list is empty.
                ClearWelds(weldsActionType);
                WeldExceptionElementIds.Clear();

                // The stored selection is cloned so the added exclusion condition applies to this
                // search only and does not pile up in WeldFinderSettings across runs.
                ISelectionRule selection = WeldFinderSettings.Selection.Clone();
                selection.Conditions.Add(new ConditionObject(model, ConditionOperation.Exclude,
                    Welds.SelectMany(w => w.ElementsIds).Distinct().ToArray(),
                    ConditionObjectType.Elements));
                AddWeldsBySelectionCallBack(model, callBack, isFromPanelFinder, findWeldsOnContacts, selection);
            }
            catch (Exception e)
            {
                // Exceptions are logged and shown as an error message rather than rethrown, so the
                // caller only sees that no welds were added.
                Logger.Log(e);
                Msg.Errors(e.Message, false);
                
            }
        }

        public void AddWeldsBySelectionCallBack(IModel model, IProgressPercentCallback callBack, bool isFromPanelFinder,
            bool findWeldsOnContacts, ISelectionRule selection)
        {
            // An empty selection returns before any progress call, so the callback is never
            // configured.
            int[] elementIds = selection.Items();
            if (elementIds.Length == 0)
                return;

            // Progress is reported in thousands of elements, matching the "K" suffix; 2500
            // elements give a general task count of 2.
            callBack?.SetGeneralNumberOfTask(elementIds.Length / 1000);
            callBack?.SetEntityCountSuffix("K");

            List<int>[] borders;
            List<bool>[] nodesChecked;
            // borders and nodesChecked are indexed by node id. nodesChecked is passed by ref into
            // GetConnectedNodes, which updates it as nodes are visited.
            FindBordersNew(model, out borders, out nodesChecked, elementIds);

            HashSet<int> connectedNodes = new HashSet<int>();
            int maxElementId = elementIds.Max();
            List<List<int>> weldNodeGroups = new List<List<int>>();
            // Sized from the largest selected id so any selected element id can be marked
            // processed.
            EntitySet processedElements = new EntitySet(maxElementId);
            HashSet<int> elementsSet = new HashSet<int>(elementIds);
            bool isDemoLicence = ApplicationSession.GetInstance().IsDemoLicence;

            for (int index = 0; index < elementIds.Length; index++)
            {
                // Abort is polled only every 1000 elements to keep the check cheap.
                if (index % 1000 == 0 && callBack != null && callBack.IsAborting)
                    break;
                if (index % 1000 == 0 && index > 0)
                    callBack?.SetSubTaskName("");
                // Percentage of elements visited; with 2000 elements, index 500 steps to 100 /
                // 2000 * 500 = 25.
                callBack?.StepTo((int)(100d / elementIds.Length * index));

                IElement element = model.Elements.GetById(elementIds[index]);
                if (element == null)
                    continue;

                // An element is skipped only if it is already processed and every flag of every
                // corner node is already checked. A processed element with an unchecked corner is
                // still visited so its remaining borders are found.
                if (processedElements.Contains(elementIds[index]) &&
                    element.GetCornerNodesIds().All(nodeId => nodesChecked[nodeId].TrueForAll(nodeChecked => nodeChecked)))
                    continue;

                // In a demo session the search stops when a seventh group would be started, i.e.
                // once the count exceeds five.
                if (isDemoLicence && weldNodeGroups.Count > 5)
                {
                    Msg.Errors(string.Format(Resources.DALTEDOR_NotLicensedCountLimited, Resources.Welds), !isFromPanelFinder);
                    break;
                }

                // connectedNodes is shared across corners, and is empty at the start of each
                // corner because any group found is stored and cleared below.
                for (int cornerIndex = 0; cornerIndex < element.CornerNodesCount; cornerIndex++)
                {
                    int cornerNodeId = element.NodesIDs[cornerIndex];
                    if (borders[cornerNodeId].Any())
                        GetConnectedNodes(model, borders, ref nodesChecked, connectedNodes, element, cornerNodeId);

                    if (connectedNodes.Count == 0)
                        continue;

                    // Breadth-wise growth in rounds: each round walks indices from start up to the
                    // count taken at the round's start. Nodes added meanwhile are handled in the
                    // next round, and the loop ends when a round adds nothing.
                    int start = 0;
                    while (start < connectedNodes.Count)
                    {
                        int end = connectedNodes.Count;
                        for (int nodeIndex = start; nodeIndex < end; nodeIndex++)
                        {
                            int connectedNodeId = connectedNodes.ElementAt(nodeIndex);
                            // Only elements that are in the selection and touch this node are
                            // followed, so the chain never leaves the searched region.
                            List<int> nodeElementIds = model.ElementsInNode[connectedNodeId].Where(elementsSet.Contains).ToList();
                            foreach (int nodeElementId in nodeElementIds)
                            {
                                IElement nodeElement = model.Elements.GetById(nodeElementId);
                                if (nodeElement == null)
                                    continue;

                                GetConnectedNodes(model, borders, ref nodesChecked, connectedNodes, nodeElement, connectedNodeId);

                                int nodesInWeld = 0;
                                for (int nodePosition = 0; nodePosition < nodeElement.CornerNodesCount; nodePosition++)
                                {
                                    if (connectedNodes.Contains(nodeElement.NodesIDs[nodePosition]))
                                        nodesInWeld++;
                                }

                                // An element with exactly two corner nodes in the group lies along
                                // the weld line and is marked processed, so the outer loop can
                                // skip it later.
                                if (elementsSet.Contains(nodeElement.Id) && nodesInWeld == 2)
                                    processedElements.Add(new[] { nodeElement.Id });
                            }
                        }
                        start = end;
                    }

                    // The finished chain becomes one node group, and the starting element is
                    // marked processed. Clearing the set lets the next corner start a separate
                    // group.
                    if (connectedNodes.Count > 0)
                    {
                        weldNodeGroups.Add(connectedNodes.ToList());
                        processedElements.Add(new[] { elementIds[index] });
                        connectedNodes.Clear();
                    }
                }
            }

            // New welds have not been added to Welds yet, so returning here or at any later abort
            // check leaves the collection unchanged.
            if (callBack != null && callBack.IsAborting)
                return;

            List<List<int>> weldElementGroups = new List<List<int>>();
            foreach (List<int> nodeGroup in weldNodeGroups)
            {
                // Candidate elements are those touching the group's nodes, restricted to the
                // selection before FilterElements narrows them.
                List<int> groupElements = model.GetElementsByNodes(nodeGroup).Where(elementsSet.Contains).ToList();
                weldElementGroups.Add(FilterElements(model, groupElements, nodeGroup, elementsSet));
            }

            if (callBack != null && callBack.IsAborting)
                return;

            // These ids are provisional; every weld is renumbered after splitting and solid welds
            // are appended.
            int maxWeldId = Welds.MaximumId;
            List<IWeld> welds = new List<IWeld>();
            int weldCount = 0;
            for (int groupIndex = 0; groupIndex < weldNodeGroups.Count; groupIndex++)
            {
                // Groups left with no nodes or no elements after filtering produce no weld, and
                // weldCount advances only for kept ones; with MaximumId 7 and three kept groups
                // the ids are 8, 9 and 10.
                if (weldNodeGroups[groupIndex].Any() && weldElementGroups[groupIndex].Any())
                {
                    // Node order is fixed before the Weld is built so the weld holds its nodes in
                    // the sequence GetOrderedNodes returns.
                    weldNodeGroups[groupIndex] = model.GetOrderedNodes(weldNodeGroups[groupIndex], elementsSet);
                    int weldId = maxWeldId + weldCount + 1;
                    welds.Add(new Weld(weldId, "Weld " + weldId, weldElementGroups[groupIndex], weldNodeGroups[groupIndex]));
                    weldCount++;
                }
            }

            if (callBack != null && callBack.IsAborting)
                return;

            callBack?.SetTaskName("Split Welds on intersections...");
            // Splitting may replace the list with a different number of welds, which is why ids
            // are only assigned afterwards.
            welds = SplitWeldsOnMeshChange(model, welds, elementsSet);
            if (callBack != null && callBack.IsAborting)
                return;

            welds = SplitWeldsOnIntersections(model, welds);
            if (callBack != null && callBack.IsAborting)
                return;

            callBack?.SetTaskName("Search on Weld tips...");
            AddElementsWithOneNode(model, welds, elementsSet);
            if (callBack != null && callBack.IsAborting)
                return;

            // Solid welds are searched over the same narrowed selection and appended so they
            // receive ids, titles and analysis in the same loop as the other welds.
            SolidWeldFinder solidWeldFinder = new SolidWeldFinder(model, WeldFinderSettings);
            List<WeldSolid> solidWelds = solidWeldFinder.Find(selection, callBack);
            welds.AddRange(solidWelds);
            if (callBack != null && callBack.IsAborting)
                return;

            callBack?.SetTaskName("Analyzing Welds...");
            // Read again because ClearWelds may have kept modified welds; new ids continue after
            // the highest remaining one, e.g. MaximumId 4 numbers the new welds 5, 6, 7 and so on.
            int lastWeldId = Welds.MaximumId;
            for (int weldIndex = 0; weldIndex < welds.Count; weldIndex++)
            {
                welds[weldIndex].Id = lastWeldId + weldIndex + 1;
                // The default title and id are set before UpdateTitle, which receives the same
                // default title.
                welds[weldIndex].Title = string.Format("{0} {1}", WeldFinderSettings.WeldDefaultTitle, welds[weldIndex].Id);
                welds[weldIndex].UpdateTitle(model, WeldFinderSettings.WeldDefaultTitle);
                welds[weldIndex].AnalyzeParameters(model, WeldFinderSettings.SetAllPartsWeldedIfDifferentPropertyIds, elementsSet, true);
            }

            Welds.AddRange(welds);

            // The contact search runs only after the new welds are in Welds.
            if (findWeldsOnContacts)
                FindWeldsConnectionRegions(model);
        }

        /// <summary>
        /// Builds welds from the selection's volume-topology face elements; a selection without any
        /// returns an empty list.
        /// </summary>
        private List<IWeld> GetSolidWelds(IModel model, IProgressPercentCallback callBack, ISelectionRule selection)
        {
            HashSet<int> selectedElements = new HashSet<int>(selection.Items());
            FemFaceElement[] faceElements = model.Elements.GetEntities(selectedElements)
                .Where(e => e.DaltedorTopology == DaltedorElementTopology.Volume)
                .OfType<FemFaceElement>()
                .ToArray();

            if (!faceElements.Any())
                return new List<IWeld>();

            HashSet<int> faceElementIds = new HashSet<int>(faceElements.Select(e => e.Id));
            HashSet<int> weldNodes;
            HashSet<SolidWeldElementWrapper> solidWeldElements =
                GetAllWeldNodesAndRelatedSolidElements(model, faceElements, faceElementIds, out weldNodes);

            // Unlike AddWeldsBySelectionCallBack, callBack is read here without a null check.
            if (callBack.IsAborting)
                return new List<IWeld>();

            HashSet<int> solidWeldElementsSet = new HashSet<int>(solidWeldElements.Select(s => s.SolidElement.Id));
            List<List<SolidWeldElementWrapper>> elementsByPlanes = GetElementsByPlanes(solidWeldElements.ToList());
            List<IWeld> planeWelds = GetWeldsByPlanes(model, elementsByPlanes, weldNodes, selectedElements, solidWeldElementsSet, solidWeldElements);

            // Every ordered pair is compared, including a weld with itself. A node is recorded
            // when two welds share exactly one node: welds with nodes {1,2,3} and {3,4} add node
            // 3, and a one-node weld adds its own node.
            HashSet<int> weldIntersectionNodes = new HashSet<int>();
            foreach (IWeld weld in planeWelds)
            {
                foreach (IWeld otherWeld in planeWelds)
                {
                    int[] commonNodes = weld.NodeIDs.Intersect(otherWeld.NodeIDs).ToArray();
                    if (commonNodes.Length == 1)
                        weldIntersectionNodes.Add(commonNodes[0]);
                }
            }

            // Each plane weld is paired with its wrapped solid elements that also have a face node
            // on the weld. Welds with no such element are dropped from the later grouping.
            List<Tuple<IWeld, SolidWeldElementWrapper[]>> weldsWithElements = new List<Tuple<IWeld, SolidWeldElementWrapper[]>>();
            foreach (IWeld weld in planeWelds)
            {
                HashSet<int> weldNodesSet = new HashSet<int>(weld.NodeIDs);
                HashSet<int> weldElementsSet = new HashSet<int>(weld.ElementsIds);
                SolidWeldElementWrapper[] weldElements = solidWeldElements
                    .Where(w => weldElementsSet.Contains(w.SolidElement.Id))
                    .Where(w => w.GetFaceNodesIds().Any(weldNodesSet.Contains))
                    .ToArray();
                if (weldElements.Any())
                    weldsWithElements.Add(new Tuple<IWeld, SolidWeldElementWrapper[]>(weld, weldElements));
            }

            // Candidates are nodes of the face elements that lie on no free face, plus every weld
            // node. They are then split into connected groups over the face elements.
            HashSet<int> allFreeFaceNodes = new HashSet<int>(faceElements.SelectMany(s => s.GetAllFreeFaceNodeIds(model.ElementsInNode)));
            IEnumerable<int> candidateNodes = model.GetNodesByElements(faceElementIds)
                .Where(s => !allFreeFaceNodes.Contains(s))
                .Union(weldNodes);
            List<int[]> nodeGroups = RecognitionMethods.GetConnectedNodesGroups(model, candidateNodes, faceElementIds, false);

            List<IWeld> solidWelds = new List<IWeld>();
            foreach (int[] nodeGroup in nodeGroups)
            {
                // Groups with no weld node cannot form a weld and are skipped.
                if (!nodeGroup.Any(weldNodes.Contains))
                    continue;

                HashSet<int> groupSet = new HashSet<int>(nodeGroup);
                List<INode> groupNodes = model.Nodes.GetEntities(nodeGroup);
                Tuple<IWeld, SolidWeldElementWrapper[]>[] groupWelds = weldsWithElements
                    .Where(w => w.Item1.NodeIDs.Any(groupSet.Contains))
                    .ToArray();

                // Plane welds touching the group are gathered into parallel connected sets and
                // merged. Their widest center distance then bounds which solid parts join, and the
                // parts are merged around weld and intersection nodes.
                List<List<Tuple<IWeld, SolidWeldElementWrapper[]>>> parallelWelds = GetParallelConnectedWelds(model, groupWelds);
                parallelWelds = GetMergedParallelConnectedWelds(model, parallelWelds);

                double maxCenterDistance = GetMaxCenterDistanceAllParallelParts(model, parallelWelds);
                List<WeldPartSolid> weldParts = GetConnectedSolidWeldParts(model, parallelWelds, maxCenterDistance, groupNodes, faceElementIds, weldNodes);
                List<List<WeldPartSolid>> mergedWeldParts = GetMergedWeldParts(weldParts, weldNodes, weldIntersectionNodes);

                foreach (List<WeldPartSolid> parts in mergedWeldParts)
                {
                    HashSet<int> partsWeldNodes = new HashSet<int>(parts.SelectMany(p => p.NodeIds.Where(weldNodes.Contains)));
                    HashSet<int> partsElements = new HashSet<int>(parts.SelectMany(p => p.ElementIds.Where(solidWeldElementsSet.Contains)));
                    // Each merged set becomes one WeldSolid with placeholder id 1 and an empty
                    // title. Only weld nodes and solid weld elements are kept, each once.
                    WeldSolid weldSolid = new WeldSolid(1, "", partsElements.ToList(), partsWeldNodes.ToList());

                    // Parts are numbered 1, 2, 3 and so on within their weld and linked back to it
                    // as parent.
                    int partId = 1;
                    foreach (WeldPartSolid part in parts)
                    {
                        part.ParentWeld = weldSolid;
                        part.Id = partId;
                        weldSolid.WeldParts.Add(part);
                        partId++;
                    }

                    solidWelds.Add(weldSolid);
                }
            }

            return solidWelds;
        }
    }
}
