/*
 * Represents one cut through a finite element model, either at a coordinate on an axis picked by
 * the section type or by a user selection rule, together with the panels found in it.
 * GetSectionElementIds picks the model elements that lie in the cut, and each panel's plates and
 * stiffeners are gathered across panels for element lookup, removal lists and plotting. Plot
 * methods colour element groups through the FEM application context. GetAllPlates can be served
 * from a plate cache that stays fixed until cleared. Edit syncs a section with another one by
 * panel id, and Clone builds on Edit.
 */
namespace DALTEDOR.Model.PanelFindersNew
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Collections.Collections;
    using Collections.Collections.Entity;
    using Collections.Enums;
    using Common;
    using FEM;
    using ModelInterface;
    using ModelInterface.Elements;
    using ModelInterface.Entity_Comparer;
    using ModelInterface.Selection;
    using ModelInterface.Stiffened_Panel_Finder;
    using Selection;
    using SharedResources.Properties;

    public class PanelFinderSection : EntityIdTitle, IPanelFinderSection
    {
        #region Public Properties

        /// <summary>
        /// Centre of the coordinate band used to pick elements when the section is not a user
        /// selection; IsContentEqual compares it only in that case.
        /// </summary>
        public double Coordinate { get; set; }

        /// <summary>
        /// Exposes the private list itself, so callers that change it change this section;
        /// ClearPanels and Edit empty it, and it becomes null after Dispose.
        /// </summary>
        public List<IPanelFinderPanel> PanelsRemoved => this._panelsRemoved;

        public ISelectionRule Selection { get; set; }

        public bool IsUserSelection { get; set; }

        public string UserTitle
        {
            get => this._userTitle;
            set
            {
                // A value equal to the current displayed title is ignored, so accepting the shown
                // title unchanged leaves the user title empty and CorrectTitle keeps regenerating
                // it.
                if (string.Equals(value, this.Title))
                {
                    return;
                }

                this._userTitle = value;
            }
        }

        public override string Title
        {
            // A non-empty user title always wins over the stored title.
            get => !string.IsNullOrEmpty(this.UserTitle) ? this.UserTitle : base.Title;

            // Writes the stored title only, so while a user title is set the change is not visible
            // through the getter.
            set => base.Title = value;
        }

        public override EntityType EntityType => EntityType.NewPanelFinder;
        
        public override string EntityTypeDescription => Resources.Report_Section;
        
        public SectionType Type { get; private set; }

        #endregion Public Properties

        #region Protected Properties

        /// <summary>
        /// Set to null by Dispose; the aggregate getters check for null, while the plot, clear and
        /// reanalysis methods use it directly.
        /// </summary>
        public ICollectionIdTitle<IPanelFinderPanel> Panels { get; private set; } =
            new CollectionIdTitle<IPanelFinderPanel>();

        #endregion Protected Properties

        #region Private Fields

        private List<IPanelFinderPanel> _panelsRemoved = new List<IPanelFinderPanel>();

        private string _userTitle = "";

        /// <summary>
        /// Null means no cache; when set, GetAllPlates returns this same list until
        /// ClearAllPlatesCache, even if panels change meanwhile.
        /// </summary>
        private List<IPanelFinderPlate> _allPlatesCache = null;

        #endregion Private Fields

        #region Constructor

        /// <summary>
        /// Panels start empty. The selection rule is cloned so later changes to the caller's rule
        /// do not reach this section; a null rule leaves Selection null.
        /// </summary>
        public PanelFinderSection(int id, string title, double coordinate, ISelectionRule selection, bool isUserDefined,
            SectionType type, string description = "") : base(id, title, description)
        {
            this.Coordinate = coordinate;
            this.IsUserSelection = isUserDefined;
            this.Type = type;

            if (selection != null)
            {
                this.Selection = selection.Clone();
            }
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Returns element ids in the section, always leaving out ids in solidElementIds. A user
        /// selection returns its rule's items, or nothing if there is no rule. Otherwise a
        /// coordinate band condition is built, and for non-custom types face elements are further
        /// kept only if they lie nearly flat in the section plane.
        /// </summary>
        public int[] GetSectionElementIds(IModel model, IRecognitionTools recognitionTools, double coordinateTolerance,
            int maxFlatSectionAngleTolerance, HashSet<int> solidElementIds)
        {
            if (this.IsUserSelection)
            {
                if (this.Selection == null)
                {
                    return new int[0];
                }

                return this.Selection
                    .Items()
                    .Where(e => !solidElementIds.Contains(e))
                    .ToArray();
            }

            var selection = new SelectionRule(model, recognitionTools);
            var condition = new ConditionCoordinates(model);

            // The type's integer value k picks two slots: 2k holds the lower bound and 2k+1 the
            // upper bound. With Coordinate 10 and tolerance 0.5, elements between 9.5 and 10.5
            // inclusive match.
            condition.Operations[2 * (int)this.Type] = ComparisonOperation.MoreEqual;
            condition.OperationValues[2 * (int)this.Type] = this.Coordinate - coordinateTolerance;
            condition.Operations[2 * (int)this.Type + 1] = ComparisonOperation.LessEqual;
            condition.OperationValues[2 * (int)this.Type + 1] = this.Coordinate + coordinateTolerance;

            selection.AddCondition(condition);

            var classicSelection = selection
                .Items()
                .Where(e => !solidElementIds.Contains(e))
                .ToArray();

            // Custom sections skip the orientation filter and return every element matched by the
            // band.
            if (this.Type == SectionType.Custom)
            {
                return classicSelection;
            }

            // The normal is the unit section axis, whatever the coordinate, zero included. Only
            // its direction matters to the angle computed below.
            var normal = new double[] { 1, 0, 0 };
            // Frame and any other non-custom type keep the X axis default.
            if (this.Type == SectionType.Longitudinal)
            {
                normal = new double[] { 0, 1, 0 };
            }

            if (this.Type == SectionType.Deck)
            {
                normal = new double[] { 0, 0, 1 };
            }

            var result = new List<int>();
            foreach (var elementId in classicSelection)
            {
                // Ids with no element in the model are dropped.
                var element = model.Elements.GetById(elementId);
                if (element == null)
                {
                    continue;
                }

                // Line elements are kept whatever their direction.
                if (element is ILineElement)
                {
                    result.Add(elementId);
                    continue;
                }

                // Face elements whose normal lies within the tolerance of the axis, pointing
                // either way, are kept. With tolerance 10, angles of 5 or 175 degrees pass and 90
                // does not; an angle equal to the tolerance passes. Elements that are neither line
                // nor face elements are dropped.
                if (element is IFaceElement faceElement)
                {
                    var elementNormal = faceElement.GetNormal();
                    var angle = Vector.AngleBetweenVectorsInDegrees(elementNormal, normal);
                    if (angle > maxFlatSectionAngleTolerance && angle < 180 - maxFlatSectionAngleTolerance)
                    {
                        continue;
                    }

                    result.Add(elementId);
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Merges the element ids of all plates, which come from the cache if one is set, with
        /// those of all stiffeners, removing duplicates.
        /// </summary>
        public int[] GetSectionItemsElementIds()
        {
            var result = new List<int>();

            result.AddRange(
                GetAllPlates().SelectMany(plate => plate.ElementsIds));

            result.AddRange(
                GetAllStiffeners().SelectMany(stiffener => stiffener.ElementsIds));

            return result.Distinct().ToArray();
        }

        /// <summary>
        /// False when there are no panels.
        /// </summary>
        public bool CheckIfUserDefinedItems()
        {
            return Panels.Any(panel => panel.CheckIfIsUserDefinedItems());
        }

        /// <summary>
        /// If a cache is already set, GetAllPlates returns it, so calling this again stores the
        /// same list; clear first to rebuild it.
        /// </summary>
        public void CacheAllPlates()
        {
            _allPlatesCache = GetAllPlates();
        }

        public void ClearAllPlatesCache()
        {
            _allPlatesCache = null;
        }

        /// <summary>
        /// Returns the cached list itself when present, so changes to the result alter the cache.
        /// Otherwise builds a new list in panel order, skipping panels whose Plates is null.
        /// </summary>
        public List<IPanelFinderPlate> GetAllPlates()
        {
            if (_allPlatesCache != null) return _allPlatesCache;

            List<IPanelFinderPlate> allPlates = new List<IPanelFinderPlate>();
            if (Panels == null) return allPlates;

            for (int i = 0; i <= this.Panels.Count - 1; i++)
            {
                if (this.Panels[i].Plates == null)
                {
                    continue;
                }

                allPlates.AddRange(this.Panels[i].Plates);
            }

            return allPlates;
        }

        /// <summary>
        /// Not cached; builds a new list on each call. Panels whose Plates is null are skipped.
        /// </summary>
        public List<IPanelFinderPlate> GetAllPlatesRemoved()
        {
            List<IPanelFinderPlate> allPlatesRemoved = new List<IPanelFinderPlate>();
            if (Panels == null) return allPlatesRemoved;

            foreach (var panel in Panels)
            {
                if (panel.Plates == null)
                {
                    continue;
                }

                allPlatesRemoved.AddRange(panel.PlatesRemoved);
            }

            return allPlatesRemoved;
        }

        /// <summary>
        /// Collects stiffeners in panel order, skipping panels with null Stiffeners, then sorts
        /// them.
        /// </summary>
        public List<IPanelFinderStiffener> GetAllStiffeners()
        {
            var allStiffeners = new List<IPanelFinderStiffener>();

            if (Panels == null) return allStiffeners;
            foreach (var panel in Panels)
            {
                if (panel.Stiffeners == null)
                {
                    continue;
                }

                allStiffeners.AddRange(panel.Stiffeners);
            }

            // OrderBy is stable, so stiffeners with the same key keep their panel order.
            allStiffeners = allStiffeners.OrderBy(kp => (int)kp.StiffenerOrGirderDummy).ToList();
            return allStiffeners;
        }

        /// <summary>
        /// Same gathering and ordering as GetAllStiffeners, applied to each panel's removed
        /// stiffeners.
        /// </summary>
        public List<IPanelFinderStiffener> GetAllStiffenersRemoved()
        {
            var allStiffeners = new List<IPanelFinderStiffener>();

            if (Panels == null) return allStiffeners;
            foreach (var panel in Panels)
            {
                if (panel.Stiffeners == null)
                {
                    continue;
                }

                allStiffeners.AddRange(panel.StiffenersRemoved);
            }

            allStiffeners = allStiffeners.OrderBy(kp => (int)kp.StiffenerOrGirderDummy).ToList();
            return allStiffeners;
        }

        /// <summary>
        /// Plot types not listed here do nothing.
        /// </summary>
        public void PlotByType(SectionItemsPlotType plotType, IModel model)
        {
            switch (plotType)
            {
                case SectionItemsPlotType.Panels:
                    PlotPanels(model);
                    break;
                case SectionItemsPlotType.Plates:
                    PlotAllPlates(model);
                    break;
                case SectionItemsPlotType.Girders:
                    PlotAllGirders(model);
                    break;
                case SectionItemsPlotType.Stiffeners:
                    PlotAllStiffeners(model);
                    break;
            }
        }

        /// <summary>
        /// Draws every panel's elements as one group per panel, in a new view rather than on the
        /// current one as the other plot methods do.
        /// </summary>
        public void PlotPanels(IModel model)
        {
            var ids = new List<int>();
            var colors = new List<double>();
            for (int j = 0; j < this.Panels.Count; j++)
            {
                var elementsIds = this.Panels[j].ElementsIds;
                ids.AddRange(elementsIds);
                for (int i = 0; i < elementsIds.Count; i++)
                {
                    // The colour list runs parallel to the id list, one entry per element. Colours
                    // cycle through 11 values, so panels 0 and 11 share colour 0.
                    colors.Add(j % 11);
                }
            }

            Context.Get().FemApplication()
                .ApplyView((int)AnalysisTools.ViewType.Axonometric, LegendModeNew.UserDefined);
            Context.Get().FemApplication().PlotElementGroups((int)FemView.New, "Plates Dimensions",
                "Assembly Plot", ids.ToArray(), colors.ToArray(), true);
        }

        /// <summary>
        /// Colours by plate index in GetAllPlates order, cycling through 11 values like PlotPanels.
        /// </summary>
        public void PlotAllPlates(IModel model)
        {
            var ids = new List<int>();
            var colors = new List<double>();
            var allPlates = GetAllPlates();
            for (int j = 0; j < allPlates.Count; j++)
            {
                var elementsIds = allPlates[j].ElementsIds;
                ids.AddRange(elementsIds);
                for (int i = 0; i < elementsIds.Count; i++)
                {
                    colors.Add(j % 11);
                }
            }

            Context.Get().FemApplication()
                .ApplyView((int)AnalysisTools.ViewType.Axonometric, LegendModeNew.UserDefined);
            Context.Get().FemApplication().PlotElementGroups((int)FemView.NewOnCurrent, "Plates Dimensions",
                "Assembly Plot", ids.ToArray(), colors.ToArray(), true);
        }

        /// <summary>
        /// Keeps the panels themselves and clears only what each panel holds.
        /// </summary>
        public void ClearAllPanelsItems()
        {
            foreach (var panel in this.Panels)
            {
                panel.ClearAllItems();
            }
        }

        /// <summary>
        /// Removes both the current panels and the removed panels.
        /// </summary>
        public void ClearPanels()
        {
            this.Panels.Clear();
            this.PanelsRemoved.Clear();
        }

        /// <summary>
        /// Only stiffeners recognized as girders are drawn, and colours follow their index in this
        /// filtered list.
        /// </summary>
        public void PlotAllGirders(IModel model)
        {
            var ids = new List<int>();
            var colors = new List<double>();
            var allStiffeners = GetAllStiffeners().Where(t => t.StiffenerOrGirderRecognized == PanelFinderStiffenerOrGirder.Girder).ToList();
            for (int j = 0; j < allStiffeners.Count; j++)
            {
                var elementsIds = allStiffeners[j].ElementsIds;
                ids.AddRange(elementsIds);
                for (int i = 0; i < elementsIds.Count; i++)
                {
                    colors.Add(j % 11);
                }
            }

            Context.Get().FemApplication()
                .ApplyView((int)AnalysisTools.ViewType.Axonometric, LegendModeNew.UserDefined);
            Context.Get().FemApplication().PlotElementGroups((int)FemView.NewOnCurrent, "Plates Dimensions",
                "Assembly Plot", ids.ToArray(), colors.ToArray(), true);
        }

        /// <summary>
        /// Draws every stiffener, girders included, coloured by index in the sorted list.
        /// </summary>
        public void PlotAllStiffeners(IModel model)
        {
            var ids = new List<int>();
            var colors = new List<double>();
            var allStiffeners = GetAllStiffeners();
            for (int j = 0; j < allStiffeners.Count; j++)
            {
                var elementsIds = allStiffeners[j].ElementsIds;
                ids.AddRange(elementsIds);
                for (int i = 0; i < elementsIds.Count; i++)
                {
                    colors.Add(j % 11);
                }
            }

            Context.Get().FemApplication()
                .ApplyView((int)AnalysisTools.ViewType.Axonometric, LegendModeNew.UserDefined);
            Context.Get().FemApplication().PlotElementGroups((int)FemView.NewOnCurrent, "Plates Dimensions",
                "Assembly Plot", ids.ToArray(), colors.ToArray(), true);
        }

        /// <summary>
        /// The element set comes from the settings selection when enabled, else from the whole
        /// model. Plate edge ids and border types are computed once for this section and handed to
        /// each panel, which is cleared before it is analyzed again.
        /// </summary>
        public void ReanalyzeCurrentPanels(IModel model, IPanelFinderSettings panelFinderSettings,
            int[] predefinedGirdersIds, int[] predefinedStiffenersIds, IProgressPercentCallback callBack)
        {
            HashSet<int> elementIds = panelFinderSettings.UseSelection
                ? new HashSet<int>(panelFinderSettings.Selection.Items())
                : new HashSet<int>(model.Elements.GetIds());

            PanelFinderRecognitionMethods.InitializePanelProperties(model, panelFinderSettings,
                out List<int>[] plateEdgesIds,
                out List<PanelFinderBorderType>[] plateEdgeType, this, elementIds,
                panelFinderSettings.Selection.RecognitionTools);

            for (int i = 0; i < this.Panels.Count; i++)
            {
                callBack.SetSubTaskName(Panels[i].EntityTypeIdTitle);
                // Progress is reported before the panel is analyzed; with 4 panels the steps are
                // 25, 50, 75 and 100. With no panels the loop never runs.
                callBack.StepTo((int)(100.0 / Panels.Count * (i + 1)));
                this.Panels[i].ClearAllItems();
                this.Panels[i].AnalyzePanel(model, panelFinderSettings, plateEdgesIds, plateEdgeType,
                    predefinedGirdersIds, predefinedStiffenersIds);
            }
        }

        /// <summary>
        /// Same preparation as ReanalyzeCurrentPanels, but only the given panels are cleared and
        /// analyzed, with no progress reporting.
        /// </summary>
        public void ReanalyzeSelectedPanels(IModel model, IPanelFinderSettings panelFinderSettings,
            List<IPanelFinderPanel> selectedPanels,
            int[] predefinedGirdersIds, int[] predefinedStiffenersIds)
        {
            HashSet<int> elementIds = panelFinderSettings.UseSelection
                ? new HashSet<int>(panelFinderSettings.Selection.Items())
                : new HashSet<int>(model.Elements.GetIds());

            PanelFinderRecognitionMethods.InitializePanelProperties(model, panelFinderSettings,
                out List<int>[] plateEdgesIds,
                out List<PanelFinderBorderType>[] plateEdgeType, this, elementIds,
                panelFinderSettings.Selection.RecognitionTools);

            foreach (var selectedPanel in selectedPanels)
            {
                selectedPanel.ClearAllItems();
                selectedPanel.AnalyzePanel(model, panelFinderSettings, plateEdgesIds, plateEdgeType,
                    predefinedGirdersIds, predefinedStiffenersIds);
            }
        }

        /// <summary>
        /// The same isChanged flag is passed through each panel in turn.
        /// </summary>
        public void UpdateElements(IModel model, ref bool isChanged, IPanelFinderSettings panelFinderSettings)
        {
            foreach (var panel in this.Panels)
            {
                panel.UpdateElements(model, ref isChanged, panelFinderSettings);
            }
        }

        /// <summary>
        /// The panel collection's ids are renumbered first, then each panel corrects its title and
        /// renumbers its own items.
        /// </summary>
        public void RenumberAll(IModel model)
        {
            this.Panels.RenumberIds();
            foreach (var panel in this.Panels)
            {
                panel.CorrectTitle(model);
                panel.RenumberAll(model);
            }
        }

        /// <summary>
        /// Does nothing while a user title is set. For frame, longitudinal and deck sections the
        /// title is the default title, the id when includeId is true, and the axis label with the
        /// coordinate rounded to two decimals in brackets. Custom sections put the selection rule's
        /// title in brackets, or empty brackets if there is no rule.
        /// </summary>
        public void CorrectTitle(string sectionDefaultTitle, bool includeId)
        {
            if (!string.IsNullOrEmpty(this._userTitle))
            {
                return;
            }

            // Without the id this is a single space, so the brackets follow the default title
            // directly after it.
            var descriptionId = includeId ? $" {this.Id} " : " ";
            var newTitle =
                $"{sectionDefaultTitle}{descriptionId}({GetAxisDescription(this.Type)} = {Coordinate.Round(2)})";

            switch (Type)
            {
                case SectionType.Deck:
                case SectionType.Longitudinal:
                case SectionType.Frame:
                    this.Title = newTitle;
                    break;
                case SectionType.Custom:
                    this.Title = sectionDefaultTitle + descriptionId + "(" + this.Selection?.Title + ")";
                    break;
            }
        }

        /// <summary>
        /// Maps the section type to its axis label resource; unknown types give an empty label.
        /// </summary>
        private string GetAxisDescription(SectionType sectionType)
        {
            switch (sectionType)
            {
                case SectionType.Frame:
                    return Resources.X;
                case SectionType.Longitudinal:
                    return Resources.Y;
                case SectionType.Deck:
                    return Resources.Z;
                case SectionType.Custom:
                    return Resources.Custom;
                default:
                    return "";
            }
        }

        /// <summary>
        /// After disposal both panel lists are null.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.Panels?.Clear();
                this.Panels = null;
                this._panelsRemoved?.Clear();
                this._panelsRemoved = null;
            }
        }

        #endregion Protected Methods

        #region Override

        /// <summary>
        /// Copies the source's state into this section, casting it to PanelFinderSection, which
        /// throws if it is another type. A null source selection leaves the current one in place.
        /// Panels are synced by id: shared ones are edited in place, ones missing from the source
        /// are removed, and new ones are cloned and appended. The removed list is replaced with
        /// clones.
        /// </summary>
        public override void Edit(IEntityId sourceEntity)
        {
            base.Edit(sourceEntity);
            var srcSection = (PanelFinderSection)sourceEntity;
            this.Type = srcSection.Type;
            this._userTitle = srcSection._userTitle;
            this.Coordinate = srcSection.Coordinate;
            this.IsUserSelection = srcSection.IsUserSelection;
            if (srcSection.Selection != null) this.Selection = srcSection.Selection.Clone();

            // Example: this section has panels 1, 2 and 3 and the source has 2, 3 and 4; 2 and 3
            // are edited, 1 is removed and 4 is added.
            var commonPanelIds = srcSection.Panels.GetIds().Intersect(this.Panels.GetIds()).ToArray();
            var currentPanelIdsToRemove = this.Panels.GetIds().Except(srcSection.Panels.GetIds()).ToArray();
            var sourcePanelIdsToAdd = srcSection.Panels.GetIds().Except(this.Panels.GetIds()).ToArray();

            foreach (var panelId in commonPanelIds)
            {
                var sourcePanel = srcSection.Panels.GetById(panelId);
                var panel = this.Panels.GetById(sourcePanel.Id);
                if (panel == null)
                {
                    continue;
                }

                panel.Edit(sourcePanel);
            }

            this.Panels.RemoveRange(currentPanelIdsToRemove.ToList());

            this.Panels.AddRange(
                srcSection.Panels.GetEntities(sourcePanelIdsToAdd)
                    .Select(panel => panel.CloneDirectType<IPanelFinderPanel>()).ToArray());

            // Every panel, kept or added, is pointed back to this section.
            foreach (var newPanel in this.Panels)
            {
                newPanel.SetOwnerSection(this);
            }

            this.PanelsRemoved.Clear();
            var srcPanelRemovedList = srcSection.PanelsRemoved
                .Select(t => t.CloneDirectType<IPanelFinderPanel>()).ToList();

            this.PanelsRemoved.AddRange(srcPanelRemovedList);

            foreach (var panelRemoved in this.PanelsRemoved)
            {
                panelRemoved.SetOwnerSection(this);
            }
        }

        /// <summary>
        /// The new section starts with no panels, so Edit clones every panel of this one into it,
        /// and the copy shares no panels with this section.
        /// </summary>
        public override IEntityId Clone()
        {
            var newSection = new PanelFinderSection(this.Id, Title, this.Coordinate, this.Selection,
                this.IsUserSelection, this.Type, this.Description);
            newSection.Edit(this);

            return newSection;
        }

        /// <summary>
        /// Returns if this section is equal to another one
        /// </summary>
        public bool IsContentEqual(IPanelFinderSection inputSection)
        {
            // Titles and descriptions are not compared.
            if (this.Id != inputSection.Id) return false;

            if (this.Type != inputSection.Type) return false;

            if (this.IsUserSelection != inputSection.IsUserSelection) return false;
            if (!this.IsUserSelection)
            {
                // Coordinate is compared only for coordinate sections and the selection rule only
                // for user selections.
                if (!Coordinate.IsEqual(inputSection.Coordinate)) return false;
            }
            else
            {
                if (!this.Selection.ConditionEquals(inputSection.Selection)) return false;
            }

            if (this.Panels.Count != inputSection.Panels.Count) return false;
            // Panels must have the same ids in the same order before they are compared one by one
            // by position.
            if (!this.Panels.GetIds().SequenceEqual(inputSection.Panels.GetIds())) return false;


            for (int i = 0; i < this.Panels.Count; i++)
            {
                if (!this.Panels[i].IsContentEqual(inputSection.Panels[i])) return false;
            }


            return true;
        }

        #endregion Override
    }
}
