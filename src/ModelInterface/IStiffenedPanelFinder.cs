using System;
using System.Collections.Generic;
using System.Linq;
using DALTEDOR.Collections.Collections;
using DALTEDOR.Collections.Collections.Entity;
using ModelInterface.Entity_Comparer;
using ModelInterface.Elements;
using ModelInterface.Weld_Finder;
using Common;
using ModelInterface.Stiffened_Panel_Finder;
using ModelInterface.Model;

namespace ModelInterface
{
    /// <summary>
    /// A class representing a stiffened panel finder
    /// </summary>
    public interface IStiffenedPanelFinder : IEntityIdTitle, IAnsysTreeNodeAttributes, IEntityComparer<IStiffenedPanelFinder>
    {
        /// <summary>
        /// Holds a tuple key to save new sections ids and types when old sections are replaced with new
        /// </summary>
        Dictionary<Tuple<int, SectionType>, int> OldToNewSectionIds { get; set; }

        /// <summary>
        /// Holds properties related to a stiffened plate finder
        /// </summary>
        IPanelFinderSettings PanelFinderSettings { get; set; }

        /// <summary>
        /// Holds the sections to generate plate elements from
        /// </summary>
	    ICollectionIdTitle<IPanelFinderSection> Sections { get; set; }

        /// <summary>
        /// Default title for new sections of the given type; same values as the per-axis properties
        /// below.
        /// </summary>
        string GetSectionDefaultTitle(SectionType sectionType);

        void SetSectionDefaultTitle(SectionType sectionType, string value);

        string SectionXDefaultTitle { get; set; }

        string SectionYDefaultTitle { get; set; }

        string SectionZDefaultTitle { get; set; }

        string SectionCustomDefaultTitle { get; set; }

        /// <summary>
        /// Returns an empty list when no section of the type exists.
        /// </summary>
        List<IPanelFinderSection> GetSectionsByType(SectionType sectionType);

        /// <summary>
        /// Gets total count of the sections
        /// </summary>
        int AllSectionsCount { get;}

        /// <summary>
        /// Add section elements of the different coordinates and type of the coordinates that shoe coordinates correspond to
        /// </summary>
        /// <param name="coord">Coordinate.</param>
        /// <param name="sectionType">Type of the section.</param>
        bool AddSectionByType(double coord, SectionType sectionType, ISelectionRule customSectionItems);
        /// <summary>
        /// Adds a section at a coordinate along the axis given by type.
        /// </summary>
        bool AddSectionByCoordinate(SectionType type, double coord);

        /// <summary>
        /// Add custom section and search the most suitable direction for them
        /// </summary>
        /// <param name="selection">Selection ids</param>
        /// <returns>true when success</returns>
        bool AddSectionCustom(ISelectionRule selection);

        /// <summary>
        /// Gets section coordinates of the selected type
        /// </summary>
        /// <param name="model">model</param>
        /// <param name="sectionType">Type of the section.</param>
        List<double> GetSectionCoordinates(IModel model, SectionType sectionType, ref List<int> countByCoordinate);

        /// <summary>
        /// Searches for all sections by all coordinate types
        /// </summary>
        bool FindAllSections(IModel model, IProgressCallback progress, bool findCustomSections);

        /// <summary>
        /// Finds the incline sections
        /// </summary>
        void FindInclineSections(IModel model, IProgressCallback progress);
        /// <summary>
        /// The three arrays share an order, so index i refers to the same section in each.
        /// </summary>
        string[] GetAllSectionsTitles();
        int[] GetAllSectionsIDs();
        SectionType[] GetAllSectionsTypes();
        /// <summary>
        /// Fills the three caller-owned lists in parallel order.
        /// </summary>
        void GetAllSectionsInfo(List<string> titles, List<int> ids, List<SectionType> types);
        List<IPanelFinderSection> GetAllSections();
        List<IPanelFinderPlate> GetAllPlates();
        /// <summary>
        /// Plates belonging to removed sections, kept apart from GetAllPlates.
        /// </summary>
        List<IPanelFinderPlate> GetAllPlatesRemoved();
        List<IPanelFinderPlate> GetPlatesOnSelection(ISelectionRule selection);
        List<IPanelFinderPanel> GetPanelsOnSelection(ISelectionRule selection);
        List<IPanelFinderStiffener> GetStiffenersOnSelection(ISelectionRule selection);
        /// <summary>
        /// Element ids already marked as stiffeners before recognition.
        /// </summary>
        int[] GetPredefinedStiffenerItems();
        int[] GetPredefinedGirderItems();
        List<IWeld> GetAllWelds();

        /// <summary>
        /// Gets all plates on the provided sections
        /// </summary>
        /// <param name="sections">The sections.</param>
        List<IPanelFinderPlate> GetAllPlatesFromSections(List<IPanelFinderSection> sections);
        /// <summary>
        /// ownerTitles narrows the result to plates whose owner title is listed.
        /// </summary>
        List<IPanelFinderPlate> GetAllPlatesFromSections(List<IPanelFinderSection> sections, List<string> ownerTitles);
        
        /// <summary>
        /// Only sections already analysed contribute ids; run AnalyzeAllSections first.
        /// </summary>
        int[] GetAllEntityIdsFromAnalyzedSections(IModel model, List<IPanelFinderSection> sections);

        /// <summary>
        /// Analyze the sections and their plate elements.
        /// </summary>
        void AnalyzeAllSections(IModel model, IProgressPercentCallback callBack);

        /// <summary>
        /// Analyze the sections and their plate elements.
        /// </summary>
        void FindPanelsByType(IModel model, IPanelFinderSection section);

        /// <summary>
        ///  Analyze the sections and their plate elements.
        /// </summary>
        void FindPanelsByTypeCallBack(IModel model, IPanelFinderSection section, IProgressPercentCallback callBack, string progressTaskName = "");

        /// <summary>
        /// Recursive growth of one panel from element: elemsChecked accumulates across calls so no
        /// element is visited twice, and the borders and borderTypes arrays are indexed in step.
        /// </summary>
        void FindAttachedElementsModified(ref HashSet<int> elemsChecked, HashSet<int> group, List<int>[] borders,
            List<PanelFinderBorderType>[] borderTypes, IElement element, IModel model, int[] panelElements,
            int[] panelPlatesElementsOnly, HashSet<int> panelElementsExist);

        List<IPanelFinderPanel> GetAllPanels();
        List<IPanelFinderPanel> GetAllPanelsRemoved();
        List<IPanelFinderPanel> GetAllPanelsFromSections(List<IPanelFinderSection> sections);
        /// <summary>
        /// Returns stiffeners and girders together, filtered by section and owner title.
        /// </summary>
        List<IPanelFinderStiffener> GetAllStiffenersAndGirdersByFilter(List<IPanelFinderSection> sections,
            List<string> ownerTitles);

        /// <summary>
        /// Gets all beams
        /// </summary>
        List<IPanelFinderStiffener> GetAllStiffeners();

        /// <summary>
        /// Gets all beams from removed sections
        /// </summary>
        List<IPanelFinderStiffener> GetAllStiffenersRemoved();

        /// <summary>
        /// Gets all beams by existing sections
        /// </summary>
        List<IPanelFinderStiffener> GetAllStiffenersFromSections(List<IPanelFinderSection> sections);

        List<IPanelFinderStiffener> GetAllStiffenersFromSections(List<IPanelFinderSection> sections, List<string> ownerTitles);
        
        /// <summary>
        /// Gets all welds by existing sections
        /// </summary>
        List<IWeld> GetAllWeldsFromSections(List<IPanelFinderSection> sections, List<string> ownerTitles);
        
        /// <summary>
        /// Returns false when nothing was plotted; showMessage controls whether the user is told.
        /// </summary>
        bool PlotSectionsItemsByType(IModel model, PanelFinderPlotType plotType, PlatesLabelType labelType,
            List<IPanelFinderSection> sections, bool isFromReport, bool bringToFront, bool showMessage,
            bool includePanelsids);

        /// <summary>
        /// Clears the panels of the sections
        /// </summary>
        void ClearPanelsFromSections(ICollectionIdTitle<IPanelFinderSection> sections);

        /// <summary>
        /// Drops the panels of every section, keeping the sections themselves.
        /// </summary>
        void ClearAllPanels();

        /// <summary>
        /// Gets all elements from the sections option in the model tree
        /// </summary>
        int[] GetSectionsElements(IModel model, int[] ids);

        /// <summary>
        /// Gets all elements from the defined panels
        /// </summary>
        int[] GetElementsFromDefinedPanels(IModel model, List<IPanelFinderPanel> panels);

        /// <summary>
        /// Gets the elements of the panel.
        /// This panel elements a panel; contains stiffeners and plates (but stiffeners can be not included)
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="panels">The panel.</param>
        int[] GetPanelElementsFromDefinedSections(IModel model, List<IPanelFinderSection> panels);

        /// <summary>
        /// Gets tha plates of sections of the selected panels
        /// </summary>
        int[] GetAllPlatesElements(IModel model, List<IPanelFinderPanel> selectedPanels);
        /// <summary>
        /// Long task; the callback allows cancelling through IsAborting.
        /// </summary>
        void ExportPlatesBySections(IModel model, IRecognitionTools recognitionTools, PlatesLabelType labelType, bool isGroup, List<IPanelFinderSectionEntity> entities, IProgressCallback callBack);
        event PlatesModifiedEventHandler PlatesModified;

        /// <summary>
        /// Invoke the event that notifies that the plates being updated
        /// </summary>
        void OnPlatesModified();

        /// <summary>
        /// Yield values are cached per plate, so call this after material yield changes.
        /// </summary>
        void OnMaterialYieldChanged(IModel model);

        /// <summary>
        /// Combines the selected plates.
        /// </summary>
        /// <param name="selectedPlates">The Selected plates.</param>
        bool CombineSelectedPlates(IModel model, List<IPanelFinderPlate> selectedPlates);
        /// <summary>
        /// Returns false when the selection cannot be combined.
        /// </summary>
        bool CombineSelectedStiffeners(IModel model, List<IPanelFinderStiffener> selectedStiffeners);
        /// <summary>
        /// Requires nodes in order along the split line.
        /// </summary>
        bool SplitSelectedPlatesByOrderedNodes(IModel model, List<IPanelFinderPlate> selectedPlates);
        bool SplitSelectedPlatesByTwoNodes(IModel model, List<IPanelFinderPlate> selectedPlates);
        void SplitSelectedPlatesByElements(IModel model, List<IPanelFinderPlate> selectedPlates);
        bool SplitSelectedStiffenersByNodes(IModel model, List<IPanelFinderStiffener> selectedStiffeners);
        void SplitSelectedStiffenersByElements(IModel model, List<IPanelFinderStiffener> selectedStiffeners);

        /// <summary>
        /// Checks the model elements and replace with new is necessary
        /// </summary>
        void UpdateElementsIds(IModel model, ref string msg);

        /// <summary>
        /// Checks the plates existence in he model.
        /// </summary>
        void CheckOnNotExistingElements(IModel model);

        /// <summary>
        /// Plotting returns false when there is nothing to draw.
        /// </summary>
        bool PlotSections(IModel model, SectionPlotType labelType,
            List<IPanelFinderSection> sections, bool isFromReport, bool bringToFront, bool showMessage);
        bool DrawStiffenersOnPlates(IModel model, List<IPanelFinderPlate> plates,bool isFromReport = false);
        bool PlotPanelsFromSections(IModel model, PanelPlotType labelType,
            List<IPanelFinderSection> sections, bool isFromReport, bool bringToFront, bool showMessage);
        bool PlotPanels(IModel model, PanelPlotType labelType,
            List<IPanelFinderPanel> panels, bool isFromReport, bool bringToFront);
        bool PlotPlatesFromSections(IModel model, PlatePlotType labelType,
            List<IPanelFinderSection> sections, bool isFromReport, bool bringToFront, bool showMessage,
            bool includePanelsIds);
        bool PlotPlates(IModel model, PlatePlotType labelType,
            List<IPanelFinderPlate> plates, bool isFromReport, bool bringToFront, bool showMessage, bool includePanelsIds);
        /// <summary>
        /// Returns the error text together with the result so callers can report why plotting
        /// failed.
        /// </summary>
        ResultWithErrorMsg<bool> PlotStiffenersGirderFromSections(IModel model, StiffenerGirderPlotType labelType,
            List<IPanelFinderSection> sections, bool isFromReport, bool bringToFront, bool showMessage, bool includePanelsIds);
        ResultWithErrorMsg<bool> PlotStiffenersGirders(IModel model, StiffenerGirderPlotType labelType,
            List<IPanelFinderStiffener> stiffeners, bool isFromReport, bool bringToFront, bool showMessage, bool includePanelsIds);
        bool PlotPlateCoordinateSystems(IModel model, List<IPanelFinderPlate> plates, bool isFromReport = false);
        void PlotStiffenerWidthDirections(List<IPanelFinderStiffener> stiffeners); 
        /// <summary>
        /// AllInPlate requires every given id to belong; AnyInPlate accepts a single match. The
        /// same rule applies to the pairs below.
        /// </summary>
        IEnumerable<IPanelFinderStiffener> GetStiffenersByElementsIdsAllInPlate(int[] elementIds);
        IEnumerable<IPanelFinderStiffener> GetStiffenersByElementsIdsAnyInPlate(int[] elementIds);

        IEnumerable<IPanelFinderPlate> GetPlatesByElementsIdsAllInPlate(int[] elementIds);
        IEnumerable<IPanelFinderPlate> GetPlatesByElementsIdsAnyInPlate(int[] elementIds);

        IEnumerable<IPanelFinderPanel> GetPanelsByElementsIdsAllInPanel(int[] elementIds);
        IEnumerable<IPanelFinderPanel> GetPanelsByElementsIdsAnyInPanel(int[] elementIds);        
        
        IEnumerable<IPanelFinderSection> GetSectionsByElementsIdsAllInSection(IEnumerable<int> elementIds);
        IEnumerable<IPanelFinderSection> GetSectionsByElementsIdsAnyInSection(IEnumerable<int> elementIds);

        /// <summary>
        /// Reassigns the ids of all sections and their members.
        /// </summary>
        void RenumberAll(IModel model);
        void AnalyzeCustomSections(IModel model, IProgressPercentCallback callBack);
    }
}
