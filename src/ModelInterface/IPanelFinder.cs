using ModelInterface.Elements;
using ModelInterface.Fem_Load;
using ModelInterface.Geometry;
using ModelInterface.Material;
using ModelInterface.Property;
using DALTEDOR.Collections.Collections;
using DALTEDOR.Collections.Collections.Entity;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ModelInterface
{
    /// <summary>
    /// Older section-based finder contract, kept alongside the panel/plate/stiffener model below.
    /// </summary>
    public interface IPanelFinderObsolete : IEntityIdTitle, IAnsysTreeNodeAttributes
    {
        /// <summary>
        /// Minimum inclination angle between different sections; < 0 means not used
        /// </summary>
        int MinimumCornerAngle { get; set; }

        /// <summary>
        /// Minimum inclination angle for the section; < 0 means not used
        /// </summary>
        int MinimumInclineAngle { get; set; }

        /// <summary>
        /// To exclude not 4 cornered plates
        /// </summary>
        bool SkipNotFourCornered { get; set; }

        /// <summary>
        /// To exclude triangular plates
        /// </summary>
        bool SkipTriangles { get; set; }

        double CoordinateTolerance { get; set; }

        /// <summary>
        /// MaxEntityCount is checked only when CheckOnEntityCount is set.
        /// </summary>
        int MaxEntityCount { get; set; }

        bool CheckOnEntityCount { get; set; }

        bool SkipAlreadyExistingComponents { get; set; }

        bool UseSelection { get; set; }

        bool CreateGroupUndefined { get; set; }

        bool SplitPlateIfDifferentThickness { get; set; }

        int MinimumSectionElementsCount { get; set; }

        /// <summary>
        /// Sections are kept per axis plus a custom set. Sections(type) and GetSections(type)
        /// select among them.
        /// </summary>
        ICollectionIdTitle<IPanelBuckling> SectionsX { get; }
        ICollectionIdTitle<IPanelBuckling> SectionsY { get; }
        ICollectionIdTitle<IPanelBuckling> SectionsZ { get; }
        ICollectionIdTitle<IPanelBuckling> SectionsCustom { get; }

        ISelectionRule Selection { get; set; }

        string SectionXDefaultTitle { get; set; }
        string SectionYDefaultTitle { get; set; }
        string SectionZDefaultTitle { get; set; }


        string GetPanelDefaultTitle(SectionType sectionType);
        void SetPanelDefaultTitle(SectionType sectionType, string value);


        ICollectionIdTitle<IPanelBuckling> Sections(SectionType sectionType);
        ICollectionIdTitle<IPanelBuckling> GetSections(SectionType sectionType);

        bool AddPanel(double coord, SectionType sectionType);

        /// <summary>
        /// countByCoordinate is filled in parallel with the returned coordinates, one count per
        /// coordinate.
        /// </summary>
        List<double> GetSectionCoordinates(IModel model, SectionType sectionType, ref List<int> countByCoordinate);

        void FindAllSections(IModel model, IProgressCallback progress, System.Windows.Forms.Control parentControl);

        void FindInclineSections(IModel model, IProgressCallback progress, System.Windows.Forms.Control parentControl);

        int[] GetAllSectionsIDs();

        List<IPanelBuckling> GetAllSections();
        List<IPanelMember> GetAllPlates();

        IPanelMember GetPlateFromElements(IModel Model, IPanelBuckling Panel, List<int> plateElements);
        List<IPanelMember> GetAllPlatesFromSections(List<IPanelBuckling> selectedSections);

        bool CheckIfUserPlates(List<IPanelBuckling> selectedSections);

        bool CheckIfUserPlates();

        bool PlatesCountMoreThanZero();

        /// <summary>
        /// errMessage collects problems found during the search. With keepUserDefined set,
        /// user-defined plates survive the new search.
        /// </summary>
        void FindPanels(IModel model, IProgressPercentCallback callBack, ref string errMessage, bool keepUserDefined);

        void FindPlatesByTypeCallBack(SectionType sectionType, IModel model, IPanelBuckling panel, IProgressPercentCallback callBack,
       DALTEDOR.Entities.Items.EntitySet elementsFamily2D, int[] panelFinderSelection, ref string errMessage, bool keepuserDefinedPlates);

        void PlotPlates(IModel model, PlatesLabelType labelType, List<IPanelMember> plates, bool isFromReport, bool bringToFront, bool showMessage);

        /// <summary>
        /// Overload that adds the option to label section ids, off by default.
        /// </summary>
        void PlotPlates(IModel model, PlatesLabelType labelType, List<IPanelMember> plates, bool isFromReport, bool bringToFront, bool showMessage, bool showSectionIds = false);

        bool PlotUndefined(IModel model, List<IPanelMember> plates, bool showMessage);

        bool PlotDimensionWithColors(IModel model, List<IPanelMember> plates, bool isWidth, bool showMessage);

        void ClearAllPanels(bool keppUserDefined);

        void ClearAllPanelsBySections(SectionType type);

        int[] GetAllNotFourCorneredPlates(IModel model, List<IPanelBuckling> selectedSections);

        int[] GetAllFourCorneredPlates(IModel model, List<IPanelBuckling> selectedSections);
        int[] GetAllPlatesUndefined(IModel model, List<IPanelBuckling> selectedSections);

        int[] GetAllNotRectangularPlates(IModel model, List<IPanelBuckling> selectedSections);

        int[] GetAllRectangularPlates(IModel model, List<IPanelBuckling> selectedSections);

        /// <summary>
        /// GetAllPlatesByCornersNumber and GetAllPlatesByCornersNumberEqual are separate queries:
        /// the second matches the corner count exactly.
        /// </summary>
        int[] GetAllPlatesByCornersNumber(IModel model, int cornersCount, List<IPanelBuckling> selectedSections);

        int[] GetAllPlatesByCornersNumberEqual(IModel model, int cornersCount, List<IPanelBuckling> selectedSections);


        int[] GetSectionsElements(IModel model, int[] ids, SectionType type);

        int[] GetElementsFromSections(IModel model, List<IPanelBuckling> sections);

        int[] GetPlatesElementsFromDefinedPanels(IModel model, List<IPanelBuckling> panels);

        int[] GetAllPlatesElements(IModel model, List<IPanelBuckling> selectedSections);

        void ExportPanelsAsOneGroup(IModel model, List<IPanelBuckling> panels);

        void ExportAllPanelsAsOneComponent(IModel model, bool isGroup);

        void ExportPanelsToGroupsWithLabels(IModel model, PlatesLabelType labelType, List<IPanelBuckling> panels);

        /// <summary>
        /// Raised through OnPlatesModified so that views update after plates change.
        /// </summary>
        event PlatesModifiedEventHandler PlatesModified;
        void OnPlatesModified();

        void OnMaterialYieldChanged(IModel model);

        /// <summary>
        /// Split one plate by selected free elements.
        /// </summary>
        /// <param name="model"></param>
        /// <param name="panel"></param>
        /// <param name="plate"></param>
        /// <param name="extraBorders"></param>
        /// <returns></returns>
        bool SplitExtraPlate(IModel model, IPanelBuckling panel, IPanelMember plate,
            List<int> extraBorders);

        /// <summary>
        /// Splits using given elements rather than border elements as in SplitExtraPlate.
        /// </summary>
        bool SplitExtraPlateByElements(IModel model, IPanelBuckling panel, IPanelMember plate, List<int> elements);

        void UpdateElementsIds(IModel model);

        /// <summary>
        /// Use after the mesh changes, so that sections no longer point at deleted elements.
        /// </summary>
        void CheckOnNotExistingElements(IModel model);

        void ClearAllSections();

        /// <summary>
        /// The "All" variants match items whose elements all lie in the given ids. The "Any"
        /// variants match on a single shared element.
        /// </summary>
        IEnumerable<IPanelMember> GetPlatesByElementsIdsAllInPlate(int[] elementIds);
        IEnumerable<IPanelMember> GetPlatesByElementsIdsAnyInPlate(int[] elementIds);

        IEnumerable<IPanelBuckling> GetAllSectionsByElementsIdsAllInSection(int[] elementIds);

        IEnumerable<IPanelBuckling> GetAllSectionsByElementsIdsAnyInSection(int[] elementIds);

        IEnumerable<IPanelBuckling> GetSectionsByElementsIdsAllInSection(int[] elementIds, ICollectionIdTitle<IPanelBuckling> sourceCollection);

        IEnumerable<IPanelBuckling> GetSectionsByElementsIdsAnyInSection(int[] elementIds, ICollectionIdTitle<IPanelBuckling> sourceCollection);
    }

    /// <summary>
    /// A stiffened panel within a section: plates, stiffeners, girders and welds, each with a list
    /// of items removed from it.
    /// </summary>
    public interface IPanelFinderPanel : Stiffened_Panel_Finder.IPanelFinderSectionEntity, Entity_Comparer.IEntityComparer<IPanelFinderPanel>
    {
        /// <summary>
        /// Plates are using in plotting dimensions and for copyng dimension to other panels.
        /// </summary>
        ICollectionIdTitleNoEvents<IPanelFinderPlate> Plates { get; }
        System.Collections.Generic.List<IPanelFinderPlate> PlatesRemoved { get; }

        ICollectionIdTitleNoEvents<IPanelFinderStiffener> Stiffeners { get; }
        System.Collections.Generic.List<IPanelFinderStiffener> StiffenersRemoved { get; }

        ICollectionIdTitleNoEvents<IPanelFinderGirder> Girders { get; }
        System.Collections.Generic.List<IPanelFinderGirder> GirdersRemoved { get; }

        ICollectionIdTitle<Weld_Finder.IWeld> Welds { get; }
        System.Collections.Generic.List<Weld_Finder.IWeld> WeldsRemoved { get; }

        /// <summary>
        /// angleTolerance decides which boundary points count as vertices, so a larger value yields
        /// fewer vertices.
        /// </summary>
        System.Collections.Generic.List<Node.ILocation> GetVertices(IModel model, double angleTolerance);


        /// <summary>
        /// Used for logging.
        /// </summary>
        System.Collections.Generic.List<PanelEdge> Edges { get; set; }
        /// <summary>
        /// Only groups of elements, merging and plates finding is not made yet
        /// </summary>
        System.Collections.Generic.List<int[]> DummyStiffenerGroups { get; set; }

        bool CheckIfIsUserDefinedItems();
        /// <summary>
        /// Predefined girder and stiffener ids are taken as given and are not searched for again.
        /// </summary>
        void Analyze(IModel model, Stiffened_Panel_Finder.IPanelFinderSettings panelFinderSettings,
            int[] predefinedGirdersIds, int[] predefinedStiffenersIds);

        /// <summary>
        /// Simplified start for testing purposes.
        /// </summary>
        void AnalyzePanel(IModel model, Stiffened_Panel_Finder.IPanelFinderSettings panelFinderSettings, List<int>[] borders, List<PanelFinderBorderType>[] borderTypes,
            int[] predefinedGirders, int[] predefinedStiffeners);

        int GetGirdersCount();
        int GetStiffenersCount();

        /// <summary>
        /// Used when Stiffeners are not presented in the model (for ex. plates only) or when update of connections is needed (after manipulating with plates or stiffeners)
        /// </summary>
        /// <param name="model"></param>
        /// <param name="maximumStiffenerStraightnessAngle"></param>
        void FindRelatedStiffenersPlates(IModel model, double maximumStiffenerStraightnessAngle);

        void FindRelatedGirdersToStiffeners(IModel model);

        /// <summary>
        /// Filling fields for stiffeners and corresponding plates - MaximumSpacing and CoveredPlate.
        /// </summary>
        /// <param name="model"></param>
        void CalculateLgForStiffenres(IModel model);

        /// <summary>
        /// panelElementsExist is passed separately from panelElements to allow set lookups.
        /// </summary>
        void FindPlates(IModel model, List<List<int>> elementsGroups, List<int> panelElements, List<int>[] borders, List<PanelFinderBorderType>[] borderTypes,
             System.Collections.Generic.HashSet<int> panelElementsExist);

        /// <summary>
        /// Main Method on this level to get plate or stiffener from elements grouped by stiffeners and plates
        /// For plates acl algorithm is used
        /// </summary>
        /// <param name="model"></param>
        /// <param name="panelFinderSettings"></param>
        /// <param name="plateElements"></param>
        /// <returns></returns>
        IPanelFinderPlate GetPlateFromElements(IModel model, Stiffened_Panel_Finder.IPanelFinderSettings panelFinderSettings, List<int> plateElements);

        IPanelFinderStiffener GetStiffenerFromElements(IModel model, List<int> elementIds, double maximumStiffenerStraightnessAngle);

        /// <summary>
        /// Links the panel to its owning section. UpdateReferences restores such links.
        /// </summary>
        void SetOwnerSection(IPanelFinderSection ownerSection);

        void UpdateReferences();

        void ClearAllItems();

        void RenumberAll(IModel model);

        void CorrectTitle(IModel model);
    }

    /// <summary>
    /// A girder line of elements inside a panel, with its end nodes, length and related plates.
    /// </summary>
    public interface IPanelFinderGirder : Stiffened_Panel_Finder.IPanelFinderPanelEntity
    {
        /// <summary>
        /// True when all girder elements share one property. GetFirstProperty then stands for the
        /// whole girder.
        /// </summary>
        bool IsSingleProperty { get; }
        IProperty GetFirstProperty { get; }
        /// <summary>
        /// Exclude girders with the same properties
        /// </summary>
        List<IProperty> Properties { get; }

        List<int> Elements { get; }

        List<IPanelFinderPlate> RelatedPlates { get; set; }


        int StartNodeId { get; set; }
        int EndNodeId { get; set; }

        double Length { get; set; }

        /// <summary>
        /// Start and end node ids must be set before CalculateGirderParameters can work out Length
        /// from them.
        /// </summary>
        void CalculateFirstLastNodeId(IModel model);
        void CalculateGirderParameters(IModel model);

        void CorrectTitle(IModel model);

        bool IsContentEqual(IPanelFinderGirder inputGirder);
    }

    /// <summary>
    /// A plate of a panel, with its geometry, thickness, direction and buckling factors.
    /// </summary>
    public interface IPanelFinderPlate : Stiffened_Panel_Finder.IPanelFinderPanelEntity, Entity_Comparer.IEntityComparer<IPanelFinderPlate>
    {
        bool IsSameMaterial { get; set; }
        bool IsSameProperty { get; set; }

        /// <summary>
        /// Real values
        /// </summary>
        System.Collections.Generic.List<double> CornerNodesCoordinates { get; set; }

        /// <summary>
        /// Recognized on the first analysis or manually set (if not the same that recognized set BatchId accordingly);
        /// </summary>
        float OriginalThickness { get; set; }

        /// <summary>
        /// Remains unchanged during refinement - used to perform refinement
        /// </summary>
        float UserDefinedThickness { get; set; }

        /// <summary>
        /// Parameters to be used in buckling - recalculated on each change of spacing, plate dimensions etc, 
        /// with original values set for the first time as Min and Max in perpendicular direction
        /// </summary>
        System.Collections.Generic.List<float> CornerAngles { get; }

        /// <summary>
        /// Only direction from start to end are stored
        /// </summary>
        System.Collections.Generic.List<PanelEdge> Edges { get; }

        /// <summary>
        /// Not normalized
        /// </summary>
        float[] Direction { get; set; }

        /// <summary>
        /// ACL is used to calculate Direction if not specified by user
        /// </summary>
        string DirectionDescription { get; }

        /// <summary>
        /// Tolerance for plates construction is made to accept inclined plates
        /// </summary>
        bool IsRectangular { get; }

        /// <summary>
        /// Dimensions are updated on each material or thickness changed but they could be not valid at the moment - for example on switching to the other plate in panel
        /// </summary>
        bool AreDimensionsSet { get; }

        /// <summary>
        /// Edge factor depending on edge types, assumption about scantling distribution etc
        /// Calculated in CalculateParameters according to formula with edge conditions
        /// </summary>
        float C1 { get; set; }

        /// <summary>
        /// Transverse factor
        /// </summary>
        float C2 { get; set; }

        /// <summary>
        /// User or default initial value of material default yield
        /// </summary>
        float Yield { get; set; }

        /// <summary>
        /// Calculated according to formula with C1
        /// </summary>
        float PsiX { get; set; }

        /// <summary>
        /// Calculated according to formula with C2
        /// </summary>
        float PsiY { get; set; }

        string YieldDescription { get; }
        string ThicknessDescription { get; }

        /// <summary>
        /// isUserDefined chooses which of the two thickness values is set. GetThickness returns the
        /// one in effect.
        /// </summary>
        void SetThickness(bool isUserDefined, float value);

        float GetThickness();

        void UpdateParameters(IModel model);

        /// <summary>
        /// If plate has direction already specified it could be different with just an average side element direction in plate.
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        System.Collections.Generic.List<int> GetCommonElementsWithStiffener(IModel model, IPanelFinderStiffener stiffener);

        /// <summary>
        /// Searches element closer to coord on the plate.
        /// </summary>
        double[] GetClosestElement(IModel model, double[] coord);

        Common.Vector[] GetCoordinateSystemVectors(IModel model);
        double[] GetCenterCoord(IModel model);
        void AddCenterCoordinateToTitle(IModel model);
        void CorrectTitle(IModel model);

        /// <summary>
        /// Width measured perpendicular to the edge running from the start node to the end node,
        /// over the given nodes.
        /// </summary>
        float GetWidthFromEdge(IModel model, int edgeNodeIdStart, int edgeNodeIdEnd, System.Collections.Generic.IEnumerable<int> nodeIds);
        /// <summary>
        /// Fills the three caller-supplied lists in place rather than returning a result.
        /// </summary>
        void GetPointsOfWeightedWidth(IModel model, int edgeNodeIdStart, int edgeNodeIdEnd,
            System.Collections.Generic.IEnumerable<int> edgeNodeIdsOrdered,
            System.Collections.Generic.List<Node.ILocation> startPoints, System.Collections.Generic.List<double> dx, System.Collections.Generic.List<double> lengths);

        /// <summary>
        /// Length and Width may include the stiffener widths. The "WithoutStiffeners" values leave
        /// them out.
        /// </summary>
        float Length { get; }
        float LengthWithoutStiffeners { get; }
        float Width { get; }
        float WidthWithoutStiffeners { get; }

        /// <summary>
        /// User defined directions could be not vertical or horisontal
        /// </summary>
        void SwapDirection(IModel model);
        bool IsFreeEdge(IModel model);

        /// <summary>
        /// Used for parametric definition of virtual stiffeners. Assumed that stifnners arer going from one side to another.
        /// In fact the amount is half of what has specified here.
        /// </summary>
        /// <param name="amountAlongLength"></param>
        /// <param name="amountAmongWidth"></param>
        void SetParametricStiffenersAmount(int amountAlongLength, int amountAmongWidth);

        System.Collections.Generic.List<Node.ILocation> GetVertices();

        int StiffenersAlongLength { get; set; }
        int StiffenersAlongWidth { get; set; }

        bool IsUserDefinedThickness { get; }

        System.Collections.Generic.List<int> CornerNodes { get; }

        /// <summary>
        /// All dimensions are now user defined.
        /// </summary>
        /// <param name="sourcePlate"></param>
        void CopyDimensionsFrom(IPanelFinderPlate sourcePlate);
        void AnalyzeParameters(IModel model, double angleTolerance, bool isCsrhMethod);
        /// <summary>
        /// Each dimension keeps the recognized value and a nullable user override. A null override
        /// means the recognized value applies.
        /// </summary>
        float LengthOriginal { get; set; }
        float? LengthUser { get; set; }
        float WidthOriginal { get; set; }
        float? WidthUser { get; set; }
        // swaps all plate dimensions to make vertical and horisontal directions match Length and Width
        void SwapAllDimensions(IModel model);
    }

    /// <summary>
    /// A section of the new finder, holding panels and the removed ones, with plotting and
    /// reanalysis.
    /// </summary>
    public interface IPanelFinderSection : IEntityIdTitle, Entity_Comparer.IEntityComparer<IPanelFinderSection>
    {
        double Coordinate { get; set; }

        ISelectionRule Selection { get; set; }

        /// <summary>
        /// For printouts only - we do not save this flag in xml structure but guid.
        /// </summary>
        bool IsUserSelection { get; set; }

        /// <summary>
        /// User's title for section as set in configuration layout was giving some section Type.
        /// Used for popup in recognizing, manual naming, applying sets.
        /// </summary>
        string UserTitle { get; set; }

        ICollectionIdTitle<IPanelFinderPanel> Panels { get; }
        System.Collections.Generic.List<IPanelFinderPanel> PanelsRemoved { get; }

        SectionType Type { get; }

        /// <summary>
        /// solidElements is passed in to be left out of the section. maxFlatSectionAngleTolerance
        /// limits how far elements may tilt from the section plane.
        /// </summary>
        int[] GetSectionElementIds(IModel model, IRecognitionTools recognitionTools, double coordinateTolerance, int maxFlatSectionAngleTolerance, System.Collections.Generic.HashSet<int> solidElements);

        int[] GetSectionItemsElementIds();

        bool CheckIfUserDefinedItems();

        System.Collections.Generic.List<IPanelFinderPlate> GetAllPlates();

        System.Collections.Generic.List<IPanelFinderPlate> GetAllPlatesRemoved();

        System.Collections.Generic.List<IPanelFinderStiffener> GetAllStiffeners();

        System.Collections.Generic.List<IPanelFinderStiffener> GetAllStiffenersRemoved();

        void PlotByType(SectionItemsPlotType plotType, IModel model);

        void PlotPanels(IModel model);
        void PlotAllPlates(IModel model);

        void ClearAllPanelsItems();
        void ClearPanels();

        void PlotAllGirders(IModel model);

        void PlotAllStiffeners(IModel model);

        void ReanalyzeCurrentPanels(IModel model, Stiffened_Panel_Finder.IPanelFinderSettings panelFinderSettings, int[] predefinedGirdersIds, int[] predefinedStiffenersIds, IProgressPercentCallback callBack);

        void ReanalyzeSelectedPanels(IModel model, Stiffened_Panel_Finder.IPanelFinderSettings panelFinderSettings, System.Collections.Generic.List<IPanelFinderPanel> selectedPanels,
            int[] predefinedGirdersIds, int[] predefinedStiffenersIds);

        /// <summary>
        /// isChanged is passed by ref and reports whether any element reference changed.
        /// </summary>
        void UpdateElements(IModel model, ref bool isChanged, Stiffened_Panel_Finder.IPanelFinderSettings panelFinderSettings);

        void RenumberAll(IModel model);

        /// <summary>
        /// includeId decides whether the id is added to the default title.
        /// </summary>
        void CorrectTitle(string sectionDefaultTitle, bool includeId);
        /// <summary>
        /// CacheAllPlates and ClearAllPlatesCache work as a pair. Clear the cache after the plates
        /// change.
        /// </summary>
        void CacheAllPlates();

        void ClearAllPlatesCache();
    }
}
