/*
 * Finds buckling-panel sections in a plate model and stores them in four collections, one for each
 * of the X, Y and Z axes plus one for custom inclined planes. FindAllSections first calls
 * GetSectionCoordinates once per axis to collect the plane coordinates where enough axis-parallel
 * plates lie. It then adds one section for each of those coordinates on the UI thread. Finally,
 * FindInclineSections takes the plates that no section holds yet and groups them by plane and by
 * mesh connectivity, turning each connected piece into a custom section. The UseSelection flag,
 * CoordinateTolerance and MinimumSectionElementsCount apply across all of these steps.
 */
using ModelInterface;
using ModelInterface.Elements;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.Collections.Collections;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Collections.Enums;
using DALTEDOR.Entities.Items;
using DALTEDOR.FEM;
using DALTEDOR.Model.Recognition;
using DALTEDOR.Model.Selection;
using SharedResources;
using SharedResources.Message;
using SharedResources.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Common;

namespace DALTEDOR.Model.PanelFinders
{
    public partial class PanelFinderObsolete : EntityIdTitle, IPanelFinderObsolete
    {
        PlatesModifiedEventHandler _platesModifiedEvent;

        private bool disposedValue;

        #region IPanelFinder

        /// <summary>
        /// The rule is cloned from the constructor argument; when UseSelection is true, its Items()
        /// limit which elements are searched, and its RecognitionTools are reused for custom
        /// sections.
        /// </summary>
        public ISelectionRule Selection { get; set; }

        public bool SkipNotFourCornered { get; set; }

        public bool SkipTriangles { get; set; }

        public bool CreateGroupUndefined { get; set; }

        public bool SplitPlateIfDifferentThickness { get; set; }

        #endregion

        #region PanelFinder

        /// <summary>
        /// Each instance has its own array, ordered X, Y, Z, Custom to match SectionsByType. Titles
        /// are copied into a section's name when it is added, so changing a title later only
        /// affects sections added afterwards.
        /// </summary>
        private readonly string[] _panelDefaultTitles = new[] { Resources.PF_SectionX, Resources.PF_SectionY, Resources.PF_SectionZ, Resources.PF_SectionCustom };

        public ICollectionIdTitle<IPanelBuckling> SectionsX { get; private set; } = new CollectionIdTitle<IPanelBuckling>();

        public ICollectionIdTitle<IPanelBuckling> SectionsY { get; private set; } = new CollectionIdTitle<IPanelBuckling>();

        public ICollectionIdTitle<IPanelBuckling> SectionsZ { get; private set; } = new CollectionIdTitle<IPanelBuckling>();

        public ICollectionIdTitle<IPanelBuckling> SectionsCustom { get; private set; } = new CollectionIdTitle<IPanelBuckling>();

        /// <summary>
        /// A new array is built on every access, in the same order as _panelDefaultTitles.
        /// </summary>
        private ICollectionIdTitle<IPanelBuckling>[] SectionsByType => new[] { SectionsX, SectionsY, SectionsZ, SectionsCustom }; 

        public int MinimumCornerAngle { get; set; } = 3;

        /// <summary>
        /// The tolerance in degrees, passed to RecognitionMethods.GetElementsByPlanes and used by
        /// CheckIfPlaneExist, for treating two plane normals as the same plane.
        /// </summary>
        public int MinimumInclineAngle { get; set; } = 3;

        /// <summary>
        /// The half-width of the band along an axis: the first coordinate seen at 5.0 absorbs any
        /// later element whose first node lies strictly between 4.99 and 5.01.
        /// </summary>
        public double CoordinateTolerance { get; set; } = 0.01;

        public int MaxEntityCount { get; set; } = 1;

        public bool CheckOnEntityCount { get; set; } = false;

        public bool SkipAlreadyExistingComponents { get; set; } = true;

        /// <summary>
        /// When false, every element in the model passes the selection filter in
        /// GetSectionCoordinates, and FindInclineSections does not intersect with the selection.
        /// </summary>
        public bool UseSelection { get; set; } = false;

        /// <summary>
        /// The number of elements a coordinate or an inclined group needs before it becomes a
        /// section; with the default of 10, a plane holding 9 plates is dropped.
        /// </summary>
        public int MinimumSectionElementsCount { get; set; } = 10;

        #endregion

        #region IAnsysTreeNodeAttributes

        public override EntityType EntityType => EntityType.PanelFinder;

        /// <summary>
        /// The enum's integer value is used directly as the array index. Values at or beyond the
        /// array length return an empty string instead of throwing.
        /// </summary>
        public string GetPanelDefaultTitle(SectionType sectionType)
        {
            return (int)sectionType < _panelDefaultTitles.Length ? _panelDefaultTitles[(int)sectionType] : string.Empty;
        }

        /// <summary>
        /// Out-of-range values are silently ignored, so the array length of four never changes.
        /// </summary>
        public void SetPanelDefaultTitle(SectionType sectionType, string value)
        {
            if ((int)sectionType < _panelDefaultTitles.Length)
                _panelDefaultTitles[(int)sectionType] = value;
        }

        public string SectionXDefaultTitle
        {
            get
            {
                return _panelDefaultTitles[0];
            }

            set
            {
                _panelDefaultTitles[0] = value;
            }
        }

        public string SectionYDefaultTitle
        {
            get
            {
                return _panelDefaultTitles[1];
            }

            set
            {
                _panelDefaultTitles[1] = value;
            }
        }

        public string SectionZDefaultTitle
        {
            get
            {
                return _panelDefaultTitles[2];
            }

            set
            {
                _panelDefaultTitles[2] = value;
            }
        }

        public string SectionCustomDefaultTitle
        {
            get
            {
                return _panelDefaultTitles[3];
            }

            set
            {
                _panelDefaultTitles[3] = value;
            }
        }

        /// <summary>
        /// Maps Frame to X, Longitudinal to Y, Deck to Z and Custom to Custom; any other value
        /// gives null, so callers must check the result.
        /// </summary>
        public ICollectionIdTitle<IPanelBuckling> Sections(SectionType sectionType)
        {
            switch (sectionType)
            {
                case SectionType.Frame:
                    return SectionsX;
                case SectionType.Longitudinal:
                    return SectionsY;
                case SectionType.Deck:
                    return SectionsZ;
                case SectionType.Custom:
                    return SectionsCustom;
                default:
                    return null;
            }
        }

        #endregion

        #region Constructors

        /// <inheritdoc />
        public PanelFinderObsolete(ISelectionRule selection)
            : base(0)
        {
            // Passing a null selection throws here, because Clone is called on it. Storing a clone
            // keeps later edits to the caller's rule from reaching this finder.
            Selection = selection.Clone();
        }

        #endregion

        #region Methods

        /// <inheritdoc />
        public ICollectionIdTitle<IPanelBuckling> GetSections(SectionType sectionType)
        {
            switch (sectionType)
            {
                case SectionType.Frame:
                    return SectionsX;
                case SectionType.Longitudinal:
                    return SectionsY;
                case SectionType.Deck:
                    return SectionsZ;
                case SectionType.Custom:
                    return SectionsCustom;
                default:
                    return null;
            }
        }

        // Functions

        /// <inheritdoc />
        public bool AddPanel(double coord, SectionType sectionType)
        {
            switch (sectionType)
            {
                case SectionType.Frame:
                    return AddSectionX(coord);
                case SectionType.Longitudinal:
                    return AddSectionY(coord);
                case SectionType.Deck:
                    return AddSectionZ(coord);
                default:
                    return false;
            }
        }

        /// <summary>
        /// Add X section if x value does not exist in SectionsX collection.
        /// </summary>
        /// <param name="coord"></param>
        /// <returns>Operation result: when section adds, true, else - false.</returns>
        private bool AddSectionX(double coord)
        {
            // A coordinate already present, as judged by IsEqual, is rejected, so repeated
            // searches do not duplicate sections.
            if (SectionsX.Any(t => t.Coordinate.IsEqual(coord)))
                return false;

            // FollowingId serves both as the new id and in the title. For example, id 3 at
            // coordinate 12.3456 gives the X default title followed by " 3 (X = 12.35)".
            SectionsX.Add(new PanelBuckling(
                                      SectionsX.FollowingId,
                                      _panelDefaultTitles[0] + " " + SectionsX.FollowingId + " (X = " + Math.Round(coord, 2) + ")",
                                      coord, null, false, SectionType.Frame, ""));
            return true;
        }

        /// <summary>
        /// Add Y section if y value does not exist in SectionsY collection.
        /// </summary>
        /// <param name="coord"></param>
        /// <returns>Operation result: when section adds, true, else - false.</returns>
        private bool AddSectionY(double coord)
        {
            // The same duplicate test as AddSectionX, but against the Y collection.
            if (SectionsY.Any(t => t.Coordinate.IsEqual(coord)))
                return false;

            SectionsY.Add(new PanelBuckling(
                    SectionsY.FollowingId,
                    _panelDefaultTitles[1] + " " + Convert.ToString(SectionsY.FollowingId) + " (Y = " + Math.Round(coord, 2) + ")",
                    coord, null, false, SectionType.Longitudinal, ""));
            return true;
        }

        /// <summary>
        /// Add Z section if z value does not exist in SectionsZ collection.
        /// </summary>
        /// <param name="coord"></param>
        /// <returns>Operation result: when section adds, true, else - false.</returns>
        private bool AddSectionZ(double coord)
        {
            // The same duplicate test as AddSectionX, but against the Z collection.
            if (SectionsZ.Any(t => t.Coordinate.IsEqual(coord)))
                return false;

            SectionsZ.Add(new PanelBuckling(
                                      SectionsZ.FollowingId,
                                      _panelDefaultTitles[2] + " " + Convert.ToString(SectionsZ.FollowingId) + " (Z = " + Math.Round(coord, 2) + ")",
                                      coord, null, false, SectionType.Deck, ""));
            return true;
        }

        /// <summary>
        /// Returns the coordinates along one axis where at least MinimumSectionElementsCount
        /// selected plates lie flat and perpendicular to that axis, sorted in ascending order. The
        /// integer value of sectionType picks both the axis and the Xyz component. Callers pass a
        /// new empty list in countByCoordinate; on return it holds the element count for each
        /// returned coordinate, parallel to the result.
        /// </summary>
        public List<double> GetSectionCoordinates(IModel model, SectionType sectionType, ref List<int> countByCoordinate)
        {
            // support only plates
            int[] ids = GetOnlyPlateElementsIDs(model);

            List<double> coords = new List<double>();

            // The set is sized by the model's maximum element id so that any element id can be
            // tested.
            EntitySet selectionFilter = new EntitySet(model.Elements.MaximumId);
            selectionFilter.Add(UseSelection ? Selection.Items() : model.Elements.GetIds());

            double[] pureOrientationPlane = new[] { 1.0, 0.0, 0.0 };   // section X
            if (sectionType == SectionType.Longitudinal)
                pureOrientationPlane = new[] { 0.0, 1.0, 0.0 }; // section Y
            if (sectionType == SectionType.Deck)
                pureOrientationPlane = new[] { 0.0, 0.0, 1.0 }; // section Z

            foreach (var ent in ids)
            {
                // Ids that do not resolve to an IFaceElement, null included, fail the pattern
                // match and are skipped.
                if (!(model.Elements.GetById(ent) is IFaceElement element))
                    continue;

                // must be in selection
                if (!selectionFilter.Contains(element.Id))
                    continue;

                // Plates whose nodes do not all share the axis coordinate within
                // CoordinateTolerance cannot lie in a single section plane.
                if (!element.IsCoordinateConstant((Axis)sectionType, CoordinateTolerance))
                    continue;

                double[] normale = element.GetNormal();

                // The normal may point either way, so both roughly 0 and roughly 180 degrees are
                // accepted. A deck plate with normal (0,0,-1) gives 180 and is kept, while one
                // tilted 2 degrees gives 2 and is skipped.
                double angle = Vector.AngleBetweenVectorsInDegrees(normale, pureOrientationPlane);
                if (angle > 1.0 && angle < 179.0) // section must be parallel section axe plane
                    continue;

                // search exist this coordinate or not 
                bool exist = false;
                int index = 0;
                // A linear scan finds the first stored coordinate within CoordinateTolerance of
                // this element's first node. The first value seen for a band stays as its
                // representative and is never averaged.
                for (int i = 0; i < coords.Count; i++)
                {
                    if (coords[i] > (element.Nodes[0].Xyz[(int)sectionType] - CoordinateTolerance) &&
                        coords[i] < (element.Nodes[0].Xyz[(int)sectionType] + CoordinateTolerance))
                    {
                        index = i;
                        exist = true;
                        break;
                    }
                }

                if (!exist) // not exists
                {
                    // add new and set 1 elements to this coordinate
                    coords.Add(element.Nodes[0].Xyz[(int)sectionType]);
                    countByCoordinate.Add(1);
                }
                else
                {
                    countByCoordinate[index]++; // increment to 1 element
                }
            }

            // select coordinates with required count elements from countByCoordinate list
            List<KeyValuePair<double, int>> updatedByCountCoords = new List<KeyValuePair<double, int>>();
            // Coordinates with too few elements are dropped. Each coordinate is paired with its
            // count so that the sort below keeps the two lists aligned.
            for (int i = 0; i <= coords.Count - 1; i++)
            {
                if (countByCoordinate[i] >= MinimumSectionElementsCount)
                {
                    updatedByCountCoords.Add(new KeyValuePair<double, int>(coords[i], countByCoordinate[i]));
                }
            }

            // sort by double bet comparision
            List<KeyValuePair<double, int>> sortedByCoords = updatedByCountCoords.OrderBy(item => item.Key).ToList();

            // copy back to double list
            coords.Clear();
            // Both lists are rewritten in place; the caller's list changes through the ref
            // parameter. For example, coords [5.0, -2.0, 8.0] with counts [12, 15, 4] become
            // [-2.0, 5.0] with counts [15, 12].
            countByCoordinate.Clear();
            for (var i = 0; i <= sortedByCoords.Count - 1; i++)
            {
                coords.Add(sortedByCoords[i].Key);
                countByCoordinate.Add(sortedByCoords[i].Value);
            }

            return coords;
        }

        /// <summary>
        /// Find all sections;
        /// Find all panels on the model. New group int identifiers is mandatory.
        /// </summary>
        /// <param name="model">The Model.</param>
        /// <param name="progress">The IProgress Callback.</param>
        public void FindAllSections(IModel model, IProgressCallback progress, Control parentControl)
        {
            // get x sections
            List<int> countXByCoord = new List<int>();
            // All three coordinate lists are computed before any section is added.
            var xCoords = GetSectionCoordinates(model, SectionType.Frame, ref countXByCoord);

            // get y sections
            List<int> countYByCoord = new List<int>();
            var yCoords = GetSectionCoordinates(model, SectionType.Longitudinal, ref countYByCoord);

            // get z sections
            List<int> countZByCoord = new List<int>();
            var zCoords = GetSectionCoordinates(model, SectionType.Deck, ref countZByCoord);

            progress?.SetTaskName("Search sections X");

            for (int i = 0; i <= xCoords.Count - 1; i++)
            {
                if (progress != null && progress.IsAborting)
                    return;

                // GetSectionCoordinates has already filtered by this count, so this check only
                // repeats the same threshold.
                if (countXByCoord[i] < MinimumSectionElementsCount)
                    continue;

                // Under a demo licence, once five or more sections exist, an error message is
                // shown and the whole search returns. In that case the remaining axes and the
                // inclined search are not run.
                if (ApplicationSession.GetInstance().IsDemoLicence)
                {
                    // test value in filter
                    if (GetAllSections().Count >= 5)
                    {
                        Msg.Errors(string.Format(Convert.ToString(Resources.DALTEDOR_NotLicensedCountLimited), Resources.Report_Plates), true);
                        return;
                    }
                }

                // using invoke here, avoid exception in worked thread 
                var temp = i;
                // Sections are added through the UI invoker rather than on the calling thread. The
                // index is copied to temp because the lambda would otherwise capture the shared
                // loop variable.
                Context.Get().InvokeUi.Invoke(new Action(() =>
                {
                    AddSectionX(xCoords[temp]);
                }));
            }

            progress?.SetTaskName("Search sections Y");

            // The same steps as the X loop, but for the Y coordinates.
            for (int i = 0; i <= yCoords.Count - 1; i++)
            {
                if (progress != null && progress.IsAborting)
                    return;

                if (countYByCoord[i] < MinimumSectionElementsCount)
                    continue;

                if (ApplicationSession.GetInstance().IsDemoLicence)
                {
                    // test value in filter
                    if (GetAllSections().Count >= 5)
                    {
                        Msg.Errors(string.Format(Convert.ToString(Resources.DALTEDOR_NotLicensedCountLimited), Resources.Report_Plates), true);
                        return;
                    }
                }
                
                // using invoke here, avoid exception in worked thread 
                var temp = i;
                Context.Get().InvokeUi.Invoke(new Action(() =>
                {
                    AddSectionY(yCoords[temp]);
                }));
            }

            progress?.SetTaskName("Search sections Z");

            // The same steps as the X loop, but for the Z coordinates.
            for (int i = 0; i <= zCoords.Count - 1; i++)
            {
                if (progress != null && progress.IsAborting)
                    return;

                if (countZByCoord[i] < MinimumSectionElementsCount)
                    continue;

                if (ApplicationSession.GetInstance().IsDemoLicence)
                {
                    // test value in filter
                    if (GetAllSections().Count >= 5)
                    {
                        Msg.Errors(string.Format(Convert.ToString(Resources.DALTEDOR_NotLicensedCountLimited), Resources.Report_Plates), true);
                        return;
                    }
                }

                // using invoke here, avoid exception in worked thread 
                var temp = i;
                Context.Get().InvokeUi.Invoke(new Action(() =>
                {
                    AddSectionZ(zCoords[temp]);
                }));
            }

            // An abort during the last axis loop must not start the slower inclined search.
            if (progress != null && progress.IsAborting)
                return;

            FindInclineSections(model, progress, parentControl);
        }

        /// <summary>
        /// Finds custom sections among the plates not yet used by any section. The plates are split
        /// into plane groups using MinimumInclineAngle and then passed to AnalyzeInclineGroups.
        /// </summary>
        public void FindInclineSections(IModel model, IProgressCallback progress, Control parentControl)
        {
            progress?.SetTaskName("Search sections Custom");

            // support only plates
            int[] ids = GetOnlyPlateElementsIDs(model);

            // apply right selection
            if (UseSelection)
            {
                int[] selectedIds = Selection.Items();
                // The filter narrows the plate ids to the selection; without UseSelection, all
                // plates in the model are searched.
                ids = ids.IntersectWith(selectedIds).ToArray();
            }

            // exclude by sections
            ids = ids.ExcludeItems(GetElementsFromSections(model, GetAllSections())).ToArray();

            var detectedGroups = RecognitionMethods.GetElementsByPlanes(model.Elements.GetEntities(ids), MinimumInclineAngle);

            AnalyzeInclineGroups(model, detectedGroups, progress, parentControl);
        }

        /// <summary>
        /// Returns the index of the first plane in the list that either equals currentPlane or lies
        /// within MinimumInclineAngle degrees of it, or -1 if none does. Earlier planes win over
        /// later ones.
        /// </summary>
        int CheckIfPlaneExist(List<double[]> planes, double[] currentPlane)
        {
            for (int i = 0; i <= planes.Count - 1; i++)
            {
                if (planes[i].IsEqual(currentPlane))
                    return i;

                double angle = Vector.AngleBetweenVectorsInDegrees(planes[i], currentPlane);
                if (angle <= MinimumInclineAngle)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Splits the plane groups into connected pieces, then joins the pieces with JoinGroups2.
        /// Each joined group that has enough elements is flood-filled into connected components,
        /// and each component becomes one custom section. The sections are added to SectionsCustom
        /// in one batch per group, on the UI thread.
        /// </summary>
        void AnalyzeInclineGroups(IModel model, List<List<IElement>> planesGroups, IProgressCallback progress, Control parentControl)
        {
            var separateGroups = GetSeparateGroups(model, planesGroups, progress);

            if (progress != null && progress.IsAborting)
                return;

            progress?.SetTaskName("Analyzing groups of elements");

            List<List<IElement>> joinedGroups2 = JoinGroups2(model, separateGroups, 30, 150, progress);

            for (int i = 0; i <= joinedGroups2.Count - 1; i++)
            {
                if (progress != null && progress.IsAborting)
                    return;

                // Groups smaller than MinimumSectionElementsCount produce no sections.
                if (joinedGroups2[i].Count < MinimumSectionElementsCount)
                    continue;

                HashSet<int> customSectionsGroupsIds = new HashSet<int>();
                EntitySet groupFilter = new EntitySet(joinedGroups2[i].Select(e => e.Id));

                int prevCountId = 0;
                bool firstRun = true;

                HashSet<int> processedElements = new HashSet<int>();
                List<IPanelBuckling> newSectionsList = new List<IPanelBuckling>();
                // Ids are counted up locally from FollowingId because the new sections are only
                // added to SectionsCustom after the inner loop finishes.
                int newCountSectionsId = SectionsCustom.FollowingId;
                for (int j = 0; j <= joinedGroups2[i].Count - 1; j++)
                {
                    // An element already absorbed into an earlier component of this group is not
                    // used to start a new one.
                    if (processedElements.Contains(joinedGroups2[i][j].Id))
                        continue;

                    customSectionsGroupsIds.Add(joinedGroups2[i][j].Id);
                    prevCountId = 0;

                    if (progress != null && progress.IsAborting)
                        return;

                    // check for same windows, opened at any side of selection
                    // and select all mesh nodes of all windows, when found same window, before mesh was not selected
                    // in some cases selecting by nodes can not catch all windows, by tested yet
                    // to solve this problem, need select only by mesh topology
                    // select by nodes
                    while (customSectionsGroupsIds.Count > prevCountId || firstRun)
                    {
                        prevCountId = customSectionsGroupsIds.Count;
                        firstRun = false;
                        // Collects elements that share a corner node with the current component
                        // under plane topology and are not already part of it.
                        int[] neighboorsIds = model.GetElementsByNodesByTopology(
                                                                model.GetCornerNodesByElements(customSectionsGroupsIds),
                                                                DaltedorElementTopology.Plane)
                                                                   .Where(elementId => customSectionsGroupsIds.Contains(elementId) == false).ToArray(); // elements at a distance 0 from selection

                        // select only common from model groups by current group !!! wery important
                        neighboorsIds = groupFilter.GetCommonIDs(neighboorsIds).ToArray();

                        if (neighboorsIds.Length == 0)
                            break;

                        for (int k = 0; k <= neighboorsIds.Length - 1; k++)
                        {
                            if (processedElements.Contains(neighboorsIds[k]))
                                continue;

                            customSectionsGroupsIds.Add(neighboorsIds[k]);
                            processedElements.Add(neighboorsIds[k]);
                        }
                    }

                    // create new section from selection 
                    if (customSectionsGroupsIds.Count > 0)
                    {
                        // A SelectionRule built from the component's elements becomes the
                        // section's selection, and its Title is used in the section title.
                        SelectionRule selection = new SelectionRule(model, Selection.RecognitionTools, MeshType.Element);
                        selection.AddElements(customSectionsGroupsIds.ToArray(), false);

                        var title = _panelDefaultTitles[3] + " (" + selection.Title + ")";

                        // panels can be different on each model, need set right id title.
                        newSectionsList.Add(new PanelBuckling(newCountSectionsId, title, 0, selection, true, SectionType.Custom, ""));
                        newCountSectionsId++;
                    }

                    // The component set is emptied so that the next seed starts a fresh component.
                    customSectionsGroupsIds.Clear();
                }

                // using invoke here, avoid exception in worked thread 
                var temp = newSectionsList;
                // The list is handed over through temp and added in one AddRange call on the UI
                // thread.
                Context.Get().InvokeUi.Invoke(new Action(() =>
                {
                    SectionsCustom.AddRange(temp);
                }));
            }
        }

        /// <summary>
        /// Get planar groups but with joinned disconnected elements
        /// </summary>
        /// <param name="model"></param>
        private List<List<IElement>> GetSeparateGroups(IModel model, List<List<IElement>> planesGroups, IProgressCallback progress)
        {
            List<List<IElement>> separateGroups = new List<List<IElement>>();
            for (int i = 0; i <= planesGroups.Count - 1; i++)
            {
                if (progress != null && progress.IsAborting)
                    return separateGroups;

                List<int> currentGroup = new List<int>();

                // The filter keeps each piece within its own plane group.
                EntitySet groupFilter = new EntitySet(planesGroups[i].Select(e => e.Id));

                int prevCountId = 0;
                bool firstRun = true;

                HashSet<int> processedElements = new HashSet<int>();

                for (int j = 0; j <= planesGroups[i].Count - 1; j++)
                {
                    if (processedElements.Contains(planesGroups[i][j].Id))
                        continue;

                    currentGroup.Add(planesGroups[i][j].Id);
                    prevCountId = 0;

                    // Grows the piece until a pass adds no new elements. The seed element itself
                    // is kept out of processedElements.
                    while (currentGroup.Count > prevCountId || firstRun)
                    {
                        prevCountId = currentGroup.Count;
                        firstRun = false;
                        int[] neighboorsIds = model.GetElementsByNodesByTopology(
                                                          model.GetCornerNodesByElements(currentGroup),
                                                          DaltedorElementTopology.Plane)
                                                          .Except(currentGroup)
                                                          .ToArray(); // elements at a distance 0 from selection

                        // select only common from model groups by current group !!! wery important
                        neighboorsIds = groupFilter.GetCommonIDs(neighboorsIds).ToArray();

                        if (neighboorsIds.Length == 0)
                            break;

                        for (int k = 0; k <= neighboorsIds.Length - 1; k++)
                        {
                            if (processedElements.Contains(neighboorsIds[k]))
                                continue;

                            currentGroup.Add(neighboorsIds[k]);
                            processedElements.Add(neighboorsIds[k]);
                        }
                    }

                    if (currentGroup.Count > 0)
                    {
                        // Duplicate ids are removed before the ids are turned into element
                        // entities for the result.
                        currentGroup = currentGroup.Distinct().ToList();
                        separateGroups.Add(model.Elements.GetEntities(currentGroup));
                    }

                    // The list is cleared so the next seed element starts a new piece.
                    currentGroup.Clear();
                }
            }

            return separateGroups;
        }

        #endregion

    }
}
