/*
 * Declares the contract for a stiffener or girder found by the stiffened panel search. It holds
 * its properties, its end nodes and locations, its links to related plates and girders, and paired
 * user and original dimension values. Most geometric and section queries take an IModel argument,
 * so callers supply the model on each call.
 */
using System.Collections.Generic;
using DALTEDOR.Collections.Collections.Entity;
using ModelInterface.Entity_Comparer;
using ModelInterface.Model;
using ModelInterface.Node;
using Common;
using ModelInterface.Elements;
using ModelInterface.Material;
using ModelInterface.Property;
using ModelInterface.Stiffened_Panel_Finder;
using DALTEDOR.Entities.Items;


namespace ModelInterface
{
    public interface IPanelFinderStiffener : IPanelFinderPanelEntity, IPanelFinderSectionEntity, IEntityIdTitleSelection, IEntityComparer<IPanelFinderStiffener>
    {
        bool IsSingleProperty { get; }
        /// <summary>
        /// GetFirstProperty sits beside the full Properties list, and IsSingleProperty tells
        /// whether that list holds a single entry.
        /// </summary>
        IProperty GetFirstProperty { get; }
        List<IProperty> Properties { get; }
        string GetPropertiesDescription { get; }

        ILocation StartLocation { get; set; }
        ILocation EndLocation { get; set; }

        List<IPanelFinderPlate> RelatedPlates { get; set; }
        List<IPanelFinderStiffener> RelatedGirders { get; set; }

        int StartNodeId { get; set; }
        int EndNodeId { get; set; }

        /// <summary>
        /// Each dimension comes as three members: a nullable user value, a stored original value
        /// and a read-only effective value. The nullable type tells "not entered" apart from zero.
        /// How the effective value is chosen is up to the implementation.
        /// </summary>
        float? LengthUser { get; set; }
        float LengthOriginal { get; set; }
        float Length { get; }

        float? WidthUser { get; set; }
        float WidthOriginal { get; set; }
        float Width { get; }

        void SetElements(IEnumerable<int> elementIds);

        double[] GetCenterCoord(IModel model);
        string GetCenterCoordindateDescription(IModel model);
        IEnumerable<int> GetNodeIdsOrdered(IModel model);

        PanelFinderStiffenerType StiffenerType { get; set; }
        PanelFinderStiffenerSubType StiffenerSubType { get; }

        PanelFinderStiffenerOrGirder StiffenerOrGirderDummy { get; }
        PanelFinderStiffenerOrGirder StiffenerOrGirderRecognized { get; set; }

        float? LgUser { get; set; }
        float LgOriginal { get; set; }
        float Lg { get; }

        float? LkUser { get; set; }
        float LkOriginal { get; set; }
        float Lk { get; }

        float? LtUser { get; set; }
        float LtOriginal { get; set; }
        float Lt { get; }

        /// <summary>
        /// CalculateStiffenerParameters takes an angle limit for straightness and a flag for the
        /// loading case.
        /// </summary>
        void CalculateStiffenerParameters(IModel model, bool isFromLoading, double maxStraightnessAngle);
        bool IsOrientationTheSame { get; }
        bool? IsCurvedUser { get; set; }
        bool IsCurved { get; }

        void CopyDimensionsFrom(IPanelFinderStiffener sourceStiffener);

        double[] GetDirection(IModel model);

        /// <summary>
        /// For one stiffener element, this maps each related plate to a single element id. The
        /// overloads below map each plate to all of its elements, or list the elements for one
        /// given plate.
        /// </summary>
        Dictionary<IPanelFinderPlate, int> GetRelatedPlateElements(IModel model, int elementId);

        Dictionary<IPanelFinderPlate, int[]> GetAllRelatedPlateElements(IModel model);

        List<int> GetAllRelatedPlateElements(IModel model, IPanelFinderPlate plate);

        bool IsYAxisPerpendicularToPlate(IModel model);
        bool IsZAxisPerpendicularToPlate(IModel model);

        /// <summary>
        /// Section sizes are queried per element id, so a stiffener built from several elements can
        /// be asked about each element in turn.
        /// </summary>
        float GetH(IModel model, int elementId);
        float GetHw(IModel model, int elementId);
        float GetB(IModel model, int elementId);
        float GetTf(IModel model, int elementId);
        float GetTw(IModel model, int elementId);
        /// <summary>
        /// The plate yield getters take no model or element, unlike the section getters above.
        /// </summary>
        float GetPlateMinYield();
        float GetPlateMaxYield();
        float GetPlateAverageYield();

        void CorrectTitle(IModel model, bool includeCenterCoordinate);

        void UpdateReferences();
    }
}
