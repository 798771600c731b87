using DALTEDOR.Collections.Collections;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Entities.Items;

namespace ModelInterface
{
    /// <summary>
    /// A buckling section at a coordinate along an axis, or a custom one, holding the plates found
    /// in it and linked to a model component.
    /// </summary>
    public interface IPanelBuckling : IEntityIdTitle
    {
        /// <summary>
        /// User's title for section as set in configuration layout was giving some section Type.
        /// </summary>
        string UserTitle { get; set; }

        /// <summary>
        /// Copy is always supposed to be created instead of value's assignment.
        /// The title which was used for this section before
        /// its renaming with recognized name according to dimensions.
        /// When the new panel finder is applied it renames all sections like PL-010000
        /// and so on and this title should be restored for correct section recognition at input.
        /// </summary>
        string TitleOriginal { get; set; }

        /// <summary>
        /// Position of the section plane along the axis given by Type.
        /// </summary>
        double Coordinate { get; set; }

        ISelectionRule Selection { get; set; }

        /// <summary>
        /// Valid only while IsComponentCreated is true. SetComponentId and ClearComponent change
        /// both.
        /// </summary>
        int ComponentId { get; }

        bool IsComponentCreated { get; }

        void CorrectTitle(IModel model, string sectionDefaultTitle);

        CollectionIdTitleNoEvents<IPanelMember> Plates { get; }

        /// <summary>
        /// Plates taken out of the section are kept here separately from Plates.
        /// </summary>
        System.Collections.Generic.List<IPanelMember> PlatesRemoved { get; }

        SectionType Type { get; }
        void SetComponentId(int componentId);
        void ClearComponent();
        int[] GetSectionIDs(IModel model, IRecognitionTools recognitionTools, EntitySet elementsFamily2D);
        /// <summary>
        /// For printouts only - we do not sve this flag in xml structure but guid.
        /// </summary>
        bool IsUserSelection { get; set; }
        bool CheckIfIsUserDefinedPlate(System.Collections.Generic.List<IPanelMember> selectedPlates);
        bool CheckIfIsUserDefinedPlate();
        System.Collections.Generic.List<int> GetAllPlatesElementsIds();
        System.Collections.Generic.List<int> GetuserDefinedPlatesIds();
        /// <summary>
        /// With keepuserDefinedPlates set, plates the user defined survive the clear.
        /// </summary>
        bool ClearAllPlates(bool keepuserDefinedPlates);
        /// <summary>
        /// problematicPanelsCount is passed by ref so a count can run across several sections.
        /// </summary>
        void UpdateElements(IModel model, ref int problematicPanelsCount);
    }
}
