namespace DALTEDOR.FEMInterface
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using Common;
    using Common.Enums;
    using Entity;
    using Entity.Plots;
    using DALTEDOR.Collections.Collections;
    using ModelInterface;
    using ModelInterface.Constraint;
    using ModelInterface.Elements;
    using ModelInterface.Fem_Load;
    using ModelInterface.Material;
    using ModelInterface.Model;
    using ModelInterface.Node;
    using ModelInterface.Property;
    using ModelInterface.View;
    using DALTEDOR.Collections.Collections.Entity;
    using DALTEDOR.Collections.Enums;
    using DALTEDOR.FEMInterface.Enums;

    /// <summary>
    /// Operations against the connected finite-element program. Most calls return bool, so callers
    /// check the result instead of assuming the host carried out the command.
    /// </summary>
    public interface IFemApplication
    {
        ICollectionIdTitle<IMaterial> GetMaterials();

        /// <summary>
        /// Properties refer to materials, so read the materials first and pass them in.
        /// </summary>
        ICollectionIdTitle<IProperty> GetProperties(ICollectionId<IMaterial> materials);

        IProperty GetProperty(int id, ICollectionId<IMaterial> materials);

        ICollectionId<INode> GetNodes();

        /// <summary>
        /// Elements depend on both properties and nodes, so they are read last, after GetProperties
        /// and GetNodes.
        /// </summary>
        ICollectionId<IElement> GetElements(
            ICollectionIdTitle<IProperty> properties,
            ICollectionId<INode> nodes);

        ICollectionIdTitle<IFemLoad> GetLoads();

        ICollectionIdTitle<IConstraint> GetConstraints();

        List<ICoordinateSystem> GetCoordinateSystems();

        ICoordinateSystem GetCoordinateSystem(int id);

        IRigidElement GetRigidElementByElementId(int id);

        /// <summary>
        /// The options argument can be left out, in which case the implementation picks its own
        /// defaults.
        /// </summary>
        bool PreviewEntities(MeshType meshType, ICollection<int> ids, PreviewOptions options = null);

        bool HighlightEntities(MeshType meshType, ICollection<int> ids, HighlightOptions options = null);

        /// <summary>
        /// When autoscale is true the view can be fitted to the shown elements.
        /// </summary>
        void EntityShow(List<int> elemIDs, bool autoscale);

        /// <summary>
        /// Overload of Connect taking an embed flag.
        /// </summary>
        bool Connect(bool embed);

        /// <summary>
        /// PreviewHighlightEntities
        /// </summary>
        /// <param name="element">
        /// Element Node Panel Any is possible
        /// </param>
        /// <param name="ids">
        /// The ids.
        /// </param>
        /// <param name="previewMode">
        /// Highlight is possible
        /// </param>
        /// <param name="options">
        /// The H options.
        /// </param>
        /// <returns>
        /// The System.Boolean.
        /// </returns>
        bool PreviewHighlightEntities(MeshType element, ICollection<int> ids, DisplayMethod previewMode, HighlightOptions options = null);

        /// <summary>
        /// Reports failures as a message inside ResultWithErrorMsg rather than as a bare false.
        /// </summary>
        ResultWithErrorMsg<bool> PlotElementCriteria(IPlotCriteriaData data, bool bringToFront);

        bool OpenFile(string fileName);

        bool Connect();

        bool IsModelChanged(IModel model);

        /// <summary>
        /// The apply view.
        /// </summary>
        /// <param name="view">
        /// The view.
        /// </param>
        /// <param name="resultGroup">
        /// The result Group.
        /// </param>
        /// <param name="elementsIds">
        /// The elements Ids.
        /// </param>
        void ApplyView(IView view, ResultGroup resultGroup, int[] elementsIds = null);

        /// <summary>
        /// The apply view.
        /// </summary>
        /// <param name="numberOfLevels">
        /// The number of levels.
        /// </param>
        /// <param name="mode">
        /// The mode.
        /// </param>
        void ApplyView(int numberOfLevels, LegendModeNew mode);

        /// <summary>
        /// The apply view location.
        /// </summary>
        /// <param name="view">
        /// The view.
        /// </param>
        void ApplyViewLocation(IView view);

        /// <summary>
        /// The create view.
        /// </summary>
        /// <param name="view">
        /// The view.
        /// </param>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <returns>
        /// The ModelInterface.View.IView
        /// </returns>
        IView CreateView(IView view, int id);

        /// <summary>
        /// The create view.
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <returns>
        /// The ModelInterface.View.IView
        /// </returns>
        IView CreateView(int id);

        /// <summary>
        /// The apply view legend.
        /// </summary>
        /// <param name="view">
        /// The view.
        /// </param>
        void ApplyViewLegend(IView view);

        /// <summary>
        /// The import view.
        /// </summary>
        /// <returns>
        /// The ModelInterface.View.IView
        /// </returns>
        IView ImportView();

        /// <summary>
        /// The import view isometric.
        /// </summary>
        /// <returns>
        /// The ModelInterface.View.IView
        /// </returns>
        IView ImportViewIsometric();

        /// <summary>
        /// The import view location.
        /// </summary>
        /// <returns>
        /// The ModelInterface.View.IView
        /// </returns>
        IView ImportViewLocation();

        /// <summary>
        /// The is in special mode.
        /// </summary>
        /// <returns>
        /// The System.Boolean
        /// </returns>
        bool IsInSpecialMode();

        /// <summary>
        /// The set special mode.
        /// </summary>
        /// <param name="specialMode">
        /// The special mode.
        /// </param>
        void SetSpecialMode(bool specialMode);

        /// <summary>
        /// Plots one load set together with one constraint set, limited to the given elements and
        /// drawn in the given view.
        /// </summary>
        bool PlotIndividualLoad(IFemLoad femLoadId, IConstraint constraintId, int[] elementIds, IView view);

        /// <summary>
        /// texts and coords are flat parallel inputs; coords is a flat list of numbers, not one
        /// entry per text.
        /// </summary>
        void Export(string title, int[] elementIds, List<string> texts, List<double> coords);

        /// <summary>
        /// View is optional here but required for PlotConstraint and PlotIndividualLoad.
        /// </summary>
        bool PlotFemLoad(IFemLoad femLoadId, int[] elementIds, bool showLoadValues, IView view = null);

        bool PlotConstraint(IConstraint constraintId, int[] ids, bool showDof, IView view);

        /// <summary>
        /// ModelSensor checks model for changes. If model was saved False is returned
        /// </summary>
        /// <returns>
        /// The System.Boolean
        /// </returns>
        bool IsActivateModelChanged();

        int GetVersion();

        string GetVersionString();

        bool SaveAs(string modelFile);

        bool Save();

        bool Close();

        bool CloseFile(bool showDialog);

        bool PutMaterial(IMaterial material);

        bool PutProperty(IProperty property);

        bool PutConstraint(IConstraint constraint);

        /// <summary>
        /// The put group.
        /// </summary>
        /// <param name="title">
        /// The title.
        /// </param>
        /// <param name="type">
        /// The type.
        /// </param>
        /// <param name="meshIds">
        /// The nodes ids.
        /// </param>
        /// <returns>
        /// The System.Int32.
        /// </returns>
        int PutGroup(string title, MeshType type, int[] meshIds);

        /// <summary>
        /// Path of the model that is active right now.
        /// </summary>
        string GetActiveModelPath();

        List<ConstraintDefinition> GetConstraintDefitions(IConstraint constraintSetId);

        List<IFemLoadDefinition> GetFemLoadDefinitions(IFemLoad femLoadId);

        List<IFemLoadDefinition> GetFemLoadDefinitions(IFemLoad femLoad, ICollectionId<ICoordinateSystem> coordinateSystems);

        /// <summary>
        /// Only the node ids; GetConstraintNodesAndDofs also returns the degrees of freedom for
        /// each node.
        /// </summary>
        List<int> GetConstraintNodes(IConstraint constraintSetId);

        /// <summary>
        /// The get constraint nodes and dofs.
        /// </summary>
        /// <param name="constraintSetId">
        /// The constraint set id.
        /// </param>
        /// <returns>
        /// The System.Collections.Generic.Dictionary`2[T -> System.Int32, T -> ModelInterface.Constraint.DegreeOfFreedom]
        /// </returns>
        Dictionary<int, DegreeOfFreedom> GetConstraintNodesAndDofs(IConstraint constraintSetId);

        /// <summary>
        /// By default the background is captured as white.
        /// </summary>
        Bitmap CaptureGraphicWindow(bool whiteBackground = true, bool isGoverninpeakFinderPlot = false);

        ICollectionIdTitle<IEntityIdTitle> GetAnalysisSets();

        /// <summary>
        /// Plots raw arrays: ids and values are parallel, and elemIDs picks the elements to
        /// display.
        /// </summary>
        ResultWithErrorMsg<bool> PlotElementCriteria(
            string vectorName,
            string plotDescription,
            int[] ids,
            double[] values,
            int[] elemIDs,
            bool bringToFront);

        /// <summary>
        /// Shows the legend when b is true and hides it when b is false.
        /// </summary>
        bool DisplayLegend(bool b);

        /// <summary>
        /// Coordinates are a flat array; rememberLabels controls whether the labels are kept, and
        /// fontSize defaults to 1.
        /// </summary>
        bool PutMultipleText(string[] textValues, double[] coordinates, bool rememberLabels, int fontSize = 1);

        bool BringToTop(bool toTop);

        /// <summary>
        /// The plot element groups.
        /// </summary>
        /// <param name="outputVectorId">
        /// The output Vector Id.
        /// </param>
        /// <param name="outputSetTitle">
        /// The output Set Title.
        /// </param>
        /// <param name="vectorName">
        /// The vector Name.
        /// </param>
        /// <param name="ids">
        /// The ids.
        /// </param>
        /// <param name="values">
        /// The values.
        /// </param>
        /// <param name="bringToFront">
        /// The bring To Front.
        /// </param>
        /// <returns>
        /// The System.Boolean.
        /// </returns>
        bool PlotElementGroups(
            int outputVectorId,
            string outputSetTitle,
            string vectorName,
            int[] ids,
            double[] values,
            bool bringToFront);

        /// <summary>
        /// Removes text placed with the text-writing calls.
        /// </summary>
        bool DeleteText();

        bool ShowWireFrameElements();

        /// <summary>
        /// Every array is parallel to textValues; coordinates gives one coordinate array for each
        /// text.
        /// </summary>
        bool PutTexts(
            string[] textValues,
            double[][] coordinates,
            int[] bgColors,
            int[] textColors,
            int[] frameColors,
            int fontId,
            bool showBorder = true);

        /// <summary>
        /// The CheckForCoinsidentNodes
        /// </summary>
        /// <returns>
        /// response
        /// </returns>
        bool IsCoinsidentNodesExist();

        /// <summary>
        /// The update result info buffer.
        /// </summary>
        void UpdateResultInfoBuffer();

        /// <summary>
        /// The reset result info buffer.
        /// </summary>
        void ResetResultInfoBuffer();

        /// <summary>
        /// Returns the groups as id-and-title entities; GetEntitiesFromGroup turns one of them into
        /// mesh ids.
        /// </summary>
        ICollectionIdTitle<IEntityIdTitle> GetGroups();

        /// <summary>
        /// The get elements from group.
        /// </summary>
        /// <param name="entity">
        /// The entity.
        /// </param>
        /// <param name="destinationType">
        /// The destination type.
        /// </param>
        /// <returns>
        /// The System.Int32[].
        /// </returns>
        int[] GetEntitiesFromGroup(IEntityIdTitle entity, MeshType destinationType);

        /// <summary>
        /// Exectue Femap command: ELEM_SEL_COIN, output is stored in temp group
        /// </summary>
        /// <returns>
        /// identefied element ids
        /// </returns>
        int[] GetCoinsidentNodes(int[] getEntitiesIDs, double tolerance);

        /// <summary>
        /// Takes the id of a group such as those from GetGroups or the one returned by PutGroup.
        /// </summary>
        void DisplayGroup(int groupId);

        /// <summary>
        /// The autoscale to group.
        /// </summary>
        /// <param name="elementIds">
        /// The element ids.
        /// </param>
        void AutoscaleToGroup(int[] elementIds);

        /// <summary>
        /// The show filled edges.
        /// </summary>
        /// <param name="show">
        /// The show.
        /// </param>
        void ShowFilledEdges(bool show);

        /// <summary>
        /// The select element.
        /// </summary>
        /// <param name="caption">
        /// The caption.
        /// </param>
        /// <returns>
        /// The System.Int32.
        /// </returns>
        int SelectElement(string caption);

        /// <summary>
        /// The select node.
        /// </summary>
        /// <param name="caption">
        /// The caption.
        /// </param>
        /// <returns>
        /// The System.Int32.
        /// </returns>
        int SelectNode(string caption);

        /// <summary>
        /// The select elements.
        /// </summary>
        /// <param name="caption">
        /// The caption.
        /// </param>
        /// <returns>
        /// The System.Int32[].
        /// </returns>
        int[] SelectElements(string caption);

        /// <summary>
        /// The select nodes.
        /// </summary>
        /// <param name="caption">
        /// The caption.
        /// </param>
        /// <returns>
        /// The System.Int32[].
        /// </returns>
        int[] SelectNodes(string caption);

        /// <summary>
        /// Generic form of the typed SelectElements and SelectNodes calls.
        /// </summary>
        int[] SelectMesh(MeshType type, string caption);

        /// <summary>
        /// The select vector.
        /// </summary>
        /// <param name="caption">
        /// The caption.
        /// </param>
        /// <returns>
        /// The System.Double[].
        /// </returns>
        double[] SelectVector(string caption);

        /// <summary>
        /// The select coordinates.
        /// </summary>
        /// <param name="caption">
        /// The caption.
        /// </param>
        /// <returns>
        /// The System.Double[].
        /// </returns>
        double[] SelectCoordinates(string caption);

        /// <summary>
        /// The select sorted nodes.
        /// </summary>
        /// <param name="caption">
        /// The caption.
        /// </param>
        /// <param name="currentIds">
        /// The current Ids.
        /// </param>
        /// <returns>
        /// The <see cref="int[]"/>.
        /// </returns>
        int[] SelectSortedNodes(string caption, int[] currentIds = null);

        /// <summary>
        /// The get visible elements without using femap group.
        /// </summary>
        /// <returns>
        /// The <see cref="T:int[]"/>.
        /// </returns>
        int[] GetAllVisibleElements();

        /// <summary>
        /// The get all visible nodes.
        /// </summary>
        /// <returns>
        /// The <see cref="int[]"/>.
        /// </returns>
        int[] GetAllVisibleNodes();

        /// <summary>
        /// The add entities to group.
        /// </summary>
        /// <param name="element">
        /// The element.
        /// </param>
        /// <param name="elementIds">
        /// The element ids.
        /// </param>
        /// <param name="clearGroup">
        /// The clear group.
        /// </param>
        void AddEntitiesToGroup(MeshType element, int[] elementIds, bool clearGroup);

        /// <summary>
        /// The put fem load.
        /// </summary>
        /// <param name="idTitle">
        /// The id title.
        /// </param>
        /// <param name="empty">
        /// The empty.
        /// </param>
        /// <returns>
        /// The DALTEDOR.Collections.Collections.Entity.IEntityIdTitle
        /// </returns>
        IEntityIdTitle PutFemLoad(IFemLoad idTitle, string empty);
        
        /// <summary>
        /// The get fem load entities.
        /// </summary>
        /// <param name="femLoadId">
        /// The fem load id.
        /// </param>
        /// <param name="loadNodes">
        /// The load nodes.
        /// </param>
        /// <param name="loadElements">
        /// The load elements.
        /// </param>
        void GetFemLoadEntities(IFemLoad femLoadId, ref List<int> loadNodes, ref List<int> loadElements);

        /// <summary>
        /// The display post title.
        /// </summary>
        /// <param name="display">
        /// The display.
        /// </param>
        void DisplayPostTitle(bool display);

        /// <summary>
        /// display shading.
        /// </summary>
        /// <param name="display">
        /// true or false.
        /// </param>
        void DisplayShading(bool display);

        /// <summary>
        /// The set properties materials.
        /// </summary>
        /// <param name="selectedIds">
        /// The selected ids.
        /// </param>
        /// <param name="materialId">
        /// The material id.
        /// </param>
        void SetPropertiesMaterials(IEnumerable<int> selectedIds, int materialId);

        /// <summary>
        /// The get count of nodes and elements of selected groups.
        /// </summary>
        /// <param name="selectedGroupIds">
        /// The selected group ids.
        /// </param>
        /// <param name="importType">
        /// The import type.
        /// </param>
        /// <returns>
        /// count of nodes and elements of selected groups
        /// </returns>
        int[] GetMultipleGroupsNodeElementsCount(IList<int> selectedGroupIds, ImportGroupType importType);

        /// <summary>
        /// The set no contour.
        /// </summary>
        /// <param name="elementColor">
        /// The element color.
        /// </param>
        void SetNoContour(int elementColor);


        /// <summary>
        /// The delete graphic objects.
        /// </summary>
        void DeleteGraphicObjects();

        /// <summary>
        /// All arrays are parallel: xyz and dxyz hold three numbers for each arrow, and lengths and
        /// arrowColors hold one. Two arrows need 6, 6, 2 and 2 entries.
        /// </summary>
        void DrawArrows(double[] xyz, double[] dxyz, double[] lengths, ArrowColor[] arrowColors);

        void DrawLines(double[] xyz, double[] dxyz, FemColor[] colors);

        /// <summary>
        /// The draw quad.
        /// </summary>
        /// <param name="corners1Coordinates">
        /// The corners 1.
        /// </param>
        /// <param name="corners2Coordinates">
        /// The corners 2.
        /// </param>
        /// <param name="corners3Coordinates">
        /// The corners 3.
        /// </param>
        /// <param name="corners4Coordinates">
        /// The corners 4.
        /// </param>
        void DrawQuads(
            IList<double> corners1Coordinates,
            IList<double> corners2Coordinates,
            IList<double> corners3Coordinates,
            IList<double> corners4Coordinates);

        /// <summary>
        /// The draw.
        /// </summary>
        /// <param name="data">
        /// The draws.
        /// </param>
        void Draw(IEnumerable<DrawEntityInfo> data);

        /// <summary>
        /// Sets the number of legend levels and its range from min to max.
        /// </summary>
        void SetLegendLimits(int numberOfLevels, double min, double max);

        /// <summary>
        /// Calculate Mass And CoG
        /// </summary>
        /// <param name="elementIDs">
        /// The model elements Ids.
        /// </param>
        /// <returns>
        /// <see cref="MassCog"/>
        /// </returns>
        MassCog CalculateMassAndCog(int[] elementIDs);

        /// <summary>
        /// Replaces the legend colours; the count is expected to agree with the number of legend
        /// levels.
        /// </summary>
        void SetLegendColor(FemColor[] colors);

        /// <summary>
        /// coords is a flat array of positions for the texts, and colors holds one entry per text.
        /// </summary>
        void PutTextsOnScreen(string[] texts, double[] coords, FemColor[] colors);
        /// <summary>
        /// Text is centred horizontally unless another justification is passed.
        /// </summary>
        void PutTextsOnScreenWithFontSizeSet(string[] texts, double[] coords, FemColor[] colors, FemFontSize font, HorizontalJustification horizontalJustification = HorizontalJustification.Center);

        /// <summary>
        /// values is jagged, one array for each entry in elementsIds, while displayElementsIds
        /// limits which elements are shown.
        /// </summary>
        ResultWithErrorMsg<bool> PlotElementalContourJointPlotter(
            ContourPlotData contourData,
            string title,
            int[] elementsIds,
            double[][] values,
            int[] displayElementsIds,
            FemColor[] legendColor,
            IMesh mesh);

        /// <summary>
        /// values and selectionItems are parallel; colors supplies numberOfLevels legend colours.
        /// </summary>
        ResultWithErrorMsg<bool> PlotLabelPlotter(
            double[] values,
            int[] selectionItems,
            int numberOfLevels,
            bool bringToFront,
            int[] displayedElements,
            FemColor[] colors);

        /// <summary>
        /// Uses one background colour for every text.
        /// </summary>
        bool PutMultipleTextByColor(string[] textValues, double[] coordinates, FemColor backgroundColor);

        int[] GetElementsByTypes(NastranElementType[] types);

        /// <summary>
        /// Returns the title as a string after the rename.
        /// </summary>
        string PutConstraintTitle(IConstraint constraint, string newTitle);

        string PutFemLoadTitle(IFemLoad femLoad, string newTitle);

        bool DeleteProperty(IProperty prop);

        bool DeleteConstraint(IConstraint constraint);

        bool DeleteFemLoad(IFemLoad femLoad);

        void DeleteMaterial(IMaterial material);

        /// <summary>
        /// Batch form of DeleteFemLoad for several loads at once.
        /// </summary>
        void DeleteMultipleFemLoads(List<IFemLoad> selectedFemLoads);

        /// <summary>
        /// Error and Message carry their text as events rather than as exceptions, so subscribe
        /// before calling operations that report through them.
        /// </summary>
        event Action<string> Error;

        event Action<string> Message;

        IEntityIdTitle GetGroup(IEntityIdTitle group);

        void StopAnalysis();

        List<CategoryResultType> GetResultCategories();

        List<CategoryResultType> GetContourPlotCategories();

        List<CategoryResultType> GetSummationResultCategories();

        string GetResultCategoryName(CategoryResultType category);

        IView CreateEmptyView();

        String[] GetListOfModes();

        LegendModeNew[] GetListOfModesEnum();

        /// <summary>
        /// Returns an Int64 id, which is the type ActivateModelById expects.
        /// </summary>
        Int64 GetActivateModelId();

        bool SetElementColorProperty();

        double GetMassOfMassElements();

        /// <summary>
        /// min and max are passed by ref and filled in; the bool reports whether the bounds were
        /// found.
        /// </summary>
        bool GetModelMinMaxCoordinates(ref double[] min, ref double[] max);
        double CalculateMass(int materialId);
        /// <summary>
        /// Fills the element's y and z axis vectors through ref arrays; check the returned bool
        /// before using them.
        /// </summary>
        bool CalculateElemYzAxis(int elemId, ref double[] yVector, ref double[] zVector);
        bool ActivateModelById(long id);
    }
}
