/*
 * Describes one weld through integer element and node id lists, its WeldParts collection, start
 * and end coordinates, yield and tensile values, and a Shell or Solid topology. Geometric and
 * check queries take an IModel as a parameter, because the weld exposes elements and nodes only as
 * integer ids. Comparison comes from IEntityComparer<IWeld>, and the id, title and selection
 * members come from IEntityIdTitleSelection.
 */
using DALTEDOR.Collections.Collections;
using System.Collections.Generic;

namespace ModelInterface.Weld_Finder
{
    public interface IWeld : DALTEDOR.Collections.Collections.Entity.IEntityIdTitleSelection, Entity_Comparer.IEntityComparer<IWeld>
    {
        List<int> WeldTipsElements { get; set; }
        List<int> WeldTipsNodes { get; set; }
        List<int> SecondLayerElementsIDs { get; set; }
        List<int> NodeIDs { get; set; }
        WeldTopologyType WeldTopologyType { get; }
        /// <summary>
        /// UserDefinedYield and UserDefinedTensile have no setters here; SetMinimumYield and
        /// SetMinimumTensile are the interface's only writers of yield and tensile values.
        /// </summary>
        float UserDefinedYield { get; }
        float UserDefinedTensile { get; }
        float GetMinimumYield();
        float GetMinimumTensile();

        void SetMinimumYield(float newValue);
        void SetMinimumTensile(float newValue);
        List<HotSpotLocationFinder.IHotSpotLocation> TipHotSpotLocations { get; }

        double[] StartCoordinate { get; set; }
        double[] EndCoordinate { get; set; }

        double[] GetCenterCoord(IModel model);
        IList<int> GetNeigbourNodesByIndex(IModel model, int nodeIndex);

        bool IsEndNode(int nodeId);
        bool IsStartOrEndNode(int nodeId);

        double[] GetWeldDirection(IModel model, Elements.IElement element);

        /// <summary>
        /// problematicWeldsCount is passed by ref, so the callee can change the caller's counter;
        /// IWeldPart.UpdateElementsIDs has the same signature.
        /// </summary>
        void UpdateElementsIDs(IModel model, ref int problematicWeldsCount);
        void UpdateParameters(IModel model);
        void UpdateTitle(IModel model, string defaultWeldTitle);

        /// <summary>
        /// IWeldPart has a settable ParentWeld of type IWeld, which links each part back to a weld.
        /// </summary>
        ICollectionIdTitle<IWeldPart> WeldParts { get; set; }

        /// <summary>
        /// IsCurved can be set directly, while GetIsWeldCurved takes an IModel; IsCurvedDescription
        /// is get-only text.
        /// </summary>
        bool IsCurved { get; set; }
        string IsCurvedDescription { get; }

        bool ContainsUserModifiedParts();
        /// <summary>
        /// setWeldedIfDifferentProperties and the weldFinderSelection HashSet come from the caller;
        /// findOrderedNodes defaults to true when omitted.
        /// </summary>
        void AnalyzeParameters(IModel model, bool setWeldedIfDifferentProperties, HashSet<int> weldFinderSelection, bool findOrderedNodes = true);
        List<int> GetWeldedElements();
        List<int> GetNotWeldedElements();
        bool IsWeldProblematic(IModel model);
        bool IsWeldDoubleSymmetric(IModel model);
        bool IsAngleWeldType(IModel model);
        bool IsWeldIncludedInCalculations(IModel model);
        IWeldPart GetWeldPartByElement(int elementId);
        double GetThroatThicknessByElement(int inputElementId);

        double GetLengthByElement(IModel model, int inputElementId);
        /// <summary>
        /// GetLengthByElementNodal has an overload that adds cornerNodeIndex; GetLengthByElement is
        /// a separate query with the same first two parameters.
        /// </summary>
        double GetLengthByElementNodal(IModel model, int inputElementId);
        double GetLengthByElementNodal(IModel model, int inputElementId, int cornerNodeIndex);
        List<IWeldPart> GetWeldPartsByType(bool weldedYesNo);
        Common.Vector[] GetWeldCoordinateSystem(IModel model);
        bool ContainsLinePart(IModel model);
        IList<int> GetNodeIdsWithoutFirstAndLast();
        bool GetIsWeldCircular(IModel model);
        double GetMaxPartsAngle(IModel model);
        bool GetIsWeldCurved(IModel model);

        void CopyDimensions(IWeld sourceWeld);

        bool IsAllWeldedPartsDimensionsSet();
        IEnumerable<IWeldPart> GetPerpendicularWeldParts(IWeldPart part, IModel model);
    }
}
