/*
 * Holds the welds of a model along with the operations that find, split, query and plot them.
 * FindWeldsCallBack, FindPotentialWeldsCallBack, AddWeldsBySelectionCallBack and
 * AddMultipleWeldsByNodes all take an IProgressPercentCallback for progress. Welds exposes the
 * current collection, and WeldsRemoved lists removed welds. Settings live in WeldFinderSettings,
 * and CopySettings takes them from another finder. Every plot method returns
 * ResultWithErrorMsg<bool> except PlotHotSpotLocations, which returns void. The finder is also
 * IDisposable.
 */
using ModelInterface.Enums;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Collections.Collections;
using System.Collections.Generic;

namespace ModelInterface.Weld_Finder
{
    public interface IWeldFinder : DALTEDOR.Collections.Collections.Entity.IEntityIdTitle, DALTEDOR.Collections.Collections.Entity.IEntityId, System.IDisposable, DALTEDOR.Collections.Collections.ITitle, DALTEDOR.Collections.Collections.IGetTitle, IAnsysTreeNodeAttributes
    {
        IWeldFinderSettings WeldFinderSettings { get; set; }
        List<int> WeldExceptionElementIds { get; set; }
        /// <summary>
        /// Welds is get-only, so through this interface callers can change the collection's
        /// contents but cannot replace it.
        /// </summary>
        ICollectionIdTitle<IWeld> Welds { get; }
        List<IWeld> WeldsRemoved { get; }

        /// <summary>
        /// isFromPanelFinder and findWeldsOnContacts are per-call flags; IWeldFinderSettings has no
        /// matching members.
        /// </summary>
        void FindWeldsCallBack(IModel model, IProgressPercentCallback callBack, bool isFromPanelFinder, bool findWeldsOnContacts, RecogntionPreRemoveAction weldsActionType);
        void AddWeldsBySelectionCallBack(IModel model, IProgressPercentCallback callBack, bool isFromPanelFinder, bool findWeldsOnContacts, ISelectionRule selection);
        /// <summary>
        /// Unlike the other add and find methods, this one takes an IStructuralModel instead of an
        /// IModel, and takes node ids as an array.
        /// </summary>
        void AddMultipleWeldsByNodes(ModelInterface.Model.IStructuralModel model, IProgressPercentCallback callBack, int[] nodeIds);
        void FindPotentialWeldsCallBack(IModel model, IProgressPercentCallback callBack, bool isFromPanelFinder, RecogntionPreRemoveAction weldsActionType);
        void SplitWeldsOnSmallParts(IModel model);
        /// <summary>
        /// Returns borders as an array of List&lt;int&gt; and borderChecked as an array of
        /// List&lt;bool&gt; through out parameters, for the elements given in panelElements.
        /// </summary>
        void FindBordersNew(IModel model, out List<int>[] borders, out List<bool>[] borderChecked, int[] panelElements);
        List<int> GetAllWeldsElements(IModel model);
        List<int> GetAllWeldNonWeldedPartElements(bool isWelded);
        List<IWeld> GetWeldsByElement(int elementId);
        List<int> GetAllWeldsNodes(IModel model);
        /// <summary>
        /// showWeldPartThroat defaults to false; isFromReport appears on every plot method except
        /// PlotPartCoordinateSystems.
        /// </summary>
        Common.ResultWithErrorMsg<bool> PlotByType(IModel model, List<IWeld> selectedWelds, WeldFinderPlotType plotType, bool isWeldIdsLabelsOnWeldedPlot, bool isFromReport, bool showWeldPartThroat = false);
        Common.ResultWithErrorMsg<bool> PlotPartCoordinateSystems(IModel model, List<IWeldPart> selectedWeldParts);
        Common.ResultWithErrorMsg<bool> PlotHotSpotIsRefPointRelatedToThickness(IModel model, List<IWeldPart> weldParts, bool isTextLabels, bool isFromReport);
        Common.ResultWithErrorMsg<bool> PlotHotSpotMeshState(IModel model, List<IWeldPart> weldParts, bool isTextLabels, bool isFromReport);
        Common.ResultWithErrorMsg<bool> PlotHotSpotLocationsInSameElement(IModel model, List<IWeldPart> weldParts, bool isTextLabels, bool isFromReport);
        void PlotHotSpotLocations(IModel model, List<IWeldPart> weldParts, bool showWeldPart, bool showWeldPartThroat, bool isFromReport, bool isText);
        /// <summary>
        /// GetWeldsIntersections takes only a MeshType, while GetWeldsWithoutIntersections and
        /// GetWeldsTips also need an IModel.
        /// </summary>
        List<int> GetWeldsIntersections(MeshType type);
        List<int> GetWeldsWithoutIntersections(IModel model, MeshType type);
        List<int> GetWeldsTips(IModel model, MeshType type);
        List<int> GetAllWeldsExceptionsFreeEdge(IModel model);
        List<int> GetWeldsTipsElements(IModel model);
        List<int> GetWeldsTipsNodes(IModel model);
        double GetElementAngleToWeld(IModel model, int elementId);
        /// <summary>
        /// msg is passed by ref, so the callee can replace the caller's string;
        /// IWeld.UpdateElementsIDs takes a ref int counter instead.
        /// </summary>
        void UpdateElementsIds(IModel model, ref string msg);
        void OnMaterialYieldChanged(IModel model);
        List<IWeldPart> GetAllWeldParts();
        bool ContainsUserModifiedParts();
        bool IsHotSpotCalculated(IModel model, Elements.IElement element, int pointOfInterest);
        List<IWeld> GetWeldsOnSelection(ISelectionRule selection);
        List<IWeldPart> GetWeldPartsOnSelection(ISelectionRule selection);
        void ClearAll();
        /// <summary>
        /// breakNodes and weldFinderSelection are HashSet&lt;int&gt;, as is the selection argument
        /// of IWeld.AnalyzeParameters.
        /// </summary>
        void SplitWeldsByNodes(IModel model, List<IWeld> weldsToSplit, HashSet<int> breakNodes, HashSet<int> weldFinderSelection);
        void CheckElementsOneNodeAttached(IModel model, HashSet<int> weldFinderSelection, IWeld weld, HashSet<int> allWeldsIntersections);
        void PreviewOnlySelectedWelds(List<IWeld> welds);
        void PreviewNotSupportedWelds(IModel model, List<IWeld> welds);
        void CopySettings(IWeldFinder weldFinder);
        /// <summary>
        /// Both lookups take an int array of element ids and return IEnumerable&lt;IWeld&gt;
        /// instead of a List.
        /// </summary>
        IEnumerable<IWeld> GetWeldsByElementsIdsAllInWeld(int[] elementIds);
        IEnumerable<IWeld> GetWeldsByElementsIdsAnyInWeld(int[] elementIds);
    }
}
