/*
 * Describes one part of a weld: its element and node ids, float dimensions, thickness, weld type
 * and fillet side, an origin and coordinate system, and hot-spot data. ParentWeld links the part
 * to an IWeld. Many queries take an IModel to resolve ids. HotSpotParameters holds the three point
 * definitions, and GetHotSpotReferencePoints returns the three location lists together with the
 * mesh and same-element flags.
 */
using CommonInterfaces;
using DALTEDOR.Collections.Collections;
using System;
using System.Collections.Generic;

namespace ModelInterface.Weld_Finder
{
    public interface IWeldPart : DALTEDOR.Collections.Collections.Entity.IEntityIdTitle, Entity_Comparer.IEntityComparer<IWeldPart>, IEditable, ICloneable
    {
        bool IsWelded { get; set; }
        List<int> ElementIds { get; set; }
        List<int> NodeIds { get; set; }
        bool IsUserModified { get; set; }
        bool IsUserDefinedLength { get; set; }
        float Length { get; set; }
        float R { get; set; }
        float S { get; set; }
        float H { get; set; }
        float Alpha { get; set; }
        float ThroatThickness { get; set; }
        /// <summary>
        /// AlphainRadians is get-only; only Alpha can be set.
        /// </summary>
        float AlphainRadians { get; }

        /// <summary>
        /// Besides the two settable thickness properties, SetWeldPartThickness takes an
        /// isUserDefined flag together with the value.
        /// </summary>
        float WeldPartOriginalThickness { get; set; }
        float WeldPartUserDefinedThickness { get; set; }
        float GetWeldPartThickness();
        string WeldPartThicknessDescription { get; }

        /// <summary>
        /// WeldType and SingleFilletWeldSide take values from the enums in this namespace;
        /// SingleFilletWeldSide has only PlusY and MinusY.
        /// </summary>
        WeldType WeldType { get; set; }
        SingleFilletWeldSide SingleFilletWeldSide { get; set; }
        IWeld ParentWeld { get; set; }

        double[] Origin { get; }
        Common.Vector[] CoordinateSystemVectors { get; }
        string OriginShortDescritpion { get; }
        string OriginFullDescritpion { get; }
        string WeldTypeDescription { get; }
        string SingleFilletWeldSideDescription { get; }
        string CsysDescription { get; }
        string LengthDescription { get; }
        string IsWeldedDescription { get; }
        bool ІsSingleThickness { get; }
        void SetWeldPartThickness(bool isUserDefined, float value);
        bool GetIsPartLinear(IModel model);
        void AnalyzeParameters(IModel model);
        void ReAnalyzeParameters(IModel model);
        void ResetDimensionsAndCsys();
        /// <summary>
        /// This overload takes an IModel and a MinMaxType and returns a double, while the
        /// parameterless overload returns a float.
        /// </summary>
        double GetWeldPartThickness(IModel model, MinMaxType minMaxType);
        /// <summary>
        /// Origin and CoordinateSystemVectors have no setters here; SetCoordinateSystem and
        /// SetOrigin are the interface's only methods that take those types.
        /// </summary>
        void SetCoordinateSystem(Common.Vector[] csys);
        void SetOrigin(double[] origin);

        double[] GetPlaneNormal(IModel model);

        /// <summary>
        /// Same ref counter signature as IWeld.UpdateElementsIDs.
        /// </summary>
        void UpdateElementsIDs(IModel model, ref int problematicWeldsCount);
        void UpdateParameters(IModel model);
        void RefreshAutomaticOptions(IModel model);
        void ShiftOriginOnNeighborPartsThickness(IModel model);

        void CopyDimensions(IWeldPart sourceWeldPart);
        bool IsDimensionsSet();

        /// <summary>
        /// HotSpotNodesData is settable and maps each int key to an array of IAdjacentNode.
        /// </summary>
        IDictionary<int, HotSpotLocationFinder.IAdjacentNode[]> HotSpotNodesData { get; set; }
        /// <summary>
        /// The first overload returns an array of locations for an element, and the second returns
        /// a single location when a node id is also given.
        /// </summary>
        HotSpotLocationFinder.IElementNodeHotSpotLocation[] GetHotSpotLocation(IModel model, int elemId);
        HotSpotLocationFinder.IElementNodeHotSpotLocation GetHotSpotLocation(IModel model, int elemId, int nodeId);
        List<Node.ILocation> GetHotSpotStressPoints(Elements.IElement node, int point, IModel model);

        IHotSpotParameters HotSpotParameters { get; set; }
        bool IsHotSpotMeshValid(IEnumerable<Node.ILocation> weldPartLocations, IModel model);
        /// <summary>
        /// When omitted, elementsToExclude defaults to null and isAnyNodeOnElementFits defaults to
        /// true.
        /// </summary>
        Elements.IElement[] GetElementsByRadius(double radius, IModel model, HashSet<Elements.IElement> elementsToExclude = null, bool isAnyNodeOnElementFits = true);
        /// <summary>
        /// pointData3Locations defaults to null, so callers may pass only two location lists.
        /// </summary>
        bool IsHotSpotLocationsOnSameElement(IEnumerable<Elements.IElement> elements, List<Node.ILocation> pointData1Locations, List<Node.ILocation> pointData2Locations, List<Node.ILocation> pointData3Locations = null);

        /// <summary>
        /// forceRecalculate defaults to false when omitted.
        /// </summary>
        IHotSpotLocationsAndMeshCheck GetHotSpotReferencePoints(IModel model, bool forceRecalculate = false);
    }
}
