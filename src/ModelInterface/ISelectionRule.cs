using Common;
using ModelInterface.Elements;
using ModelInterface.Material;
using ModelInterface.Node;
using ModelInterface.Property;
using ModelInterface.Selection;
using ModelInterface.SelectionListCondition;
using ModelInterface.Shape;
using ModelInterface.Weld_Finder;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Entities.Items;
using DALTEDOR.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ModelInterface.Model;

namespace ModelInterface
{
    /// <summary>
    /// Raised when the number of selected entities changes.
    /// </summary>
    public class CountChangedEventArgs : EventArgs
    {
        public CountChangedEventArgs(int entitiesDelta)
        {
            // Signed change in count, so a removal gives a negative value; e.g. 10 to 7 entities
            // gives -3.
            EntitiesDelta = entitiesDelta;
        }

        public int EntitiesDelta { get; set; }
    }

    public class ConditionAddedEventArgs : EventArgs
    {
        public ConditionAddedEventArgs(ICondition condition)
        {
            Condition = condition;
        }

        public ICondition Condition { get; set; }
    }

    public class ConditionEditedEventArgs : EventArgs
    {
        /// <summary>
        /// Index is the position of the condition in Conditions; the old condition is kept so
        /// handlers can compare or undo.
        /// </summary>
        public ConditionEditedEventArgs(int index, ICondition oldCondition, ICondition newCondition)
        {
            Index = index;
            OldCondition = oldCondition;
            NewCondition = newCondition;
        }

        public int Index { get; set; }
        public ICondition OldCondition { get; set; }
        public ICondition NewCondition { get; set; }
    }

    public class ConditionRemovedEventArgs : EventArgs
    {
        /// <summary>
        /// Index is the position the condition held before it was removed.
        /// </summary>
        public ConditionRemovedEventArgs(int index, ICondition condition)
        {
            Index = index;
            Condition = condition;
        }

        public int Index { get; set; }
        public ICondition Condition { get; set; }
    }

    public class ConditionInsertedEventArgs : EventArgs
    {
        public ConditionInsertedEventArgs(int index, ICondition condition)
        {
            Index = index;
            Condition = condition;
        }

        public int Index { get; set; }
        public ICondition Condition { get; set; }
    }

    public class ConditionsClearedEventArgs : EventArgs
    {
        /// <summary>
        /// Number of conditions that were present before the clear.
        /// </summary>
        public ConditionsClearedEventArgs(int numCleared)
        {
            NumCleared = numCleared;
        }

        public int NumCleared { get; set; }
    }

    public class TypeChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Raised when the rule's MeshType changes, which decides which entity ids its conditions
        /// resolve to.
        /// </summary>
        public TypeChangedEventArgs(MeshType oldType, MeshType newType)
        {
            OldType = oldType;
            NewType = newType;
        }

        public MeshType OldType { get; set; }
        public MeshType NewType { get; set; }
    }

    /// <summary>
    ///     A ISelectionRule encapsulates a rule for selecting/deselecting nodes, elements, properties, materials, components,
    ///     etc
    /// </summary>
    /// <remarks>SelectionRules may be nested.
    /// They can be used with regular expressions to build complex seleciton criteria
    /// </remarks>
    public interface ISelectionRule : ISaveModelItem, ISaveBase, IDisposable, IEquatable<ISelectionRule>
    {
        /// <summary>
        ///     holds the condition list that defines the selection rule
        /// </summary>
        ObservableCollection<ICondition> Conditions { get; }

        /// <summary>
        ///     a upward pointing reference to the model in order to support cascading conditions
        /// </summary>
        IModel Model { get; set; }

        /// <summary>
        /// Reference to Recognition tools for physical object's recognition in model
        /// </summary>
        IRecognitionTools RecognitionTools { get; set; }

        /// <summary>
        ///     convenience method for obtaining the string representation of SetEntityType
        /// </summary>
        string EntityTypeToString { get; }

        /// <summary>
        ///     returns an instance of SelectionListCondition (which implements ICondition) using the result of the
        ///     SelectionRule's Items() function
        /// </summary>
        /// <param name="structuralModel">the model object that the selection rule's entities refers to</param>
        /// <returns>the equivalent SelectionListCondition, or null on error</returns>
        ISelectionListCondition ConvertToSelectionListCondition(IStructuralModel structuralModel);

        /// <summary>
        ///     holds the title of the current selection object - used to edit existing selections
        /// </summary>
        string Title { get; }

        /// <summary>
        ///     enumerates the type of objects that the current selection object applies to
        /// </summary>
        MeshType Type { get; set; }

        /// <summary>
        ///     convenience method for obtaining the string representation of the set entity type
        /// </summary>
        string EntityTypeDescription { get; }

        /// <summary>
        ///     convenience method for obtaining the string representation of the number of items currently selected
        /// </summary>
        string CountDescription { get; }

        /// <summary>
        /// Shortened form of Title for compact displays.
        /// </summary>
        string GetShortTitle { get; }

        /// <summary>
        ///     Adds the ids of the entities array to the set of entity ids to the selection rule (they should already exist at
        ///     this stage)
        /// </summary>
        /// <param name="ids">An array containing the ids of the entities in the set</param>
        void AddEntities(int[] ids);

        /// <summary>
        ///     Removes the specified array of ids from the set of selected entities
        /// </summary>
        void RemoveEntities(int[] ids);

        /// <summary>
        ///     Transforms the ISelectionList supplied into a single condition with the ids represented as type List&lt;int&gt;.
        ///     For examples of conditions, consult SelectionListCondition, SelectAllCondition, etc
        /// </summary>
        void TransformFromConditionToIDs();

        /// <summary>
        ///     Adds a new selection list condition to the selection rule
        /// </summary>
        /// <param name="ids">the ids in the set of the selection list</param>
        void AddEntities(List<int> ids);

        /// <summary>
        ///     Adds the/Conditions/ComponentsIDs/FirstItem property to the set of entity ids to the selection rule
        /// </summary>
        /// <param name="componentIDs">the id of the component the set entities belong to</param>
        void AddComponents(int[] componentIDs);

        /// <summary>
        ///     Adds the group IDs to the set of entity ids to the selection rule
        /// </summary>
        /// <param name="groupIDs">the is of the group the new set belongs to</param>
        void AddGroups(IEntityIdTitle[] groupIDs);

        /// <summary>
        /// Single-group form of AddGroups.
        /// </summary>
        void AddGroup(IEntityIdTitle groupId);

        /// <summary>
        ///     Adds the /Conditions/PropertiesIDs/Properties property to the set of property ids to the selection rule (they
        ///     should already exist at this stage)
        /// </summary>
        /// <param name="propertyIDs">An array containing the property ids of the entities</param>
        void AddProperties(int[] propertyIDs);

        /// <summary>
        ///     Adds the /Conditions/MaterialsIDs/Materials/ to the set of material ids to the selection rule (they should already
        ///     exist at this stage)
        /// </summary>
        /// <param name="materialIDs">An array containing the material ids of the entities</param>
        void AddMaterials(int[] materialIDs);

        /// <summary>
        ///     convenience method for obtaining a lookup-type structure to quickly determine the index in the list of a given
        ///     entity id
        /// </summary>
        /// <returns>the new EntityIndexSelector that represents the index to the item ids</returns>
        EntityIndexSelector GetEntityIndexSelector();

        /// <summary>
        ///     deep copy method for an existing ISelectionRule
        /// </summary>
        /// <returns>the new selection rule</returns>
        ISelectionRule Clone();

        /// <summary>
        ///     Adds related plate elements entities - used separately for optimization porpuses
        /// </summary>
        /// <param name="updateSelectionCount">update selection count in the dialog</param>
        void AddPlatesElements(bool updateSelectionCount = true);

        /// <summary>
        ///     Adds related plate elements entities - used separately for optimization porpuses
        /// </summary>
        /// <param name="updateSelectionCount">update selection count in the dialog</param>
        void ReselectPlatesElements(bool updateSelectionCount = true);

        /// <summary>
        ///     Removes related plate elements entities - used separately for optimization porpuses
        /// </summary>
        /// <param name="updateSelectionCount">update selection count in the dialog</param>
        void RemovePlatesElements(bool updateSelectionCount = true);

        /// <summary>
        ///     Exclude related plate elements entities - used separately for optimization porpuses
        /// </summary>
        /// <param name="updateSelectionCount">update selection count in the dialog</param>
        void ExcludePlatesElements(bool updateSelectionCount = true);

        /// <summary>
        /// Takes the given elements out of the result; updateSelectionCount false skips the count
        /// refresh so many calls can be batched and followed by one UpdateCount.
        /// </summary>
        void ExcludeElements(int[] elementsIds, bool updateSelectionCount = true);

        /// <summary>
        ///     Adds a Condition through the UserControlSelect or XML file
        /// </summary>
        /// <param name="operation">The operation: "Select", "Deselect", "Reselect", "Refine</param>
        /// <param name="familyType">The Family type: "Node", "Elem", "Node2D", "Elem2D", "Node3D", "Elem3D", "All"</param>
        /// <param name="updateSelectionCount">if change current selection</param>
        void AddConditionByFamilyType(ConditionOperation operation, PropertyFamilyType familyType,
            bool updateSelectionCount = false);

        /// <summary>
        ///     Adds beam bar elements (support structure members) into selection rule obtained from preload json request.
        /// </summary>
        void AddBeamBarElements();

        /// <summary>
        ///     Checks whether current selection contains component instance.
        /// </summary>
        /// <param name="componentId">Component instance ID.</param>
        /// <returns>True or false.</returns>
        bool IsComponent(int componentId);

        /// <summary>
        ///     Checks if selection rule contains provided section.
        /// </summary>
        /// <param name="sectionId">Swage section's ID.</param>
        /// <returns>True or false.</returns>
        bool IsSectionsCondition(int sectionId, SectionType sectionType);

        /// <summary>
        ///     Remove entities.
        /// </summary>
        /// <param name="entitiesIds">Array of entity IDs to remove.</param>
        /// <returns>Number of removed entities.</returns>
        int Remove2(int[] entitiesIds);

        /// <summary>
        ///     Add all entities.
        /// </summary>
        void AddAll();

        /// <summary>
        /// Adds an all-entities condition, as distinct from AddAll.
        /// </summary>
        void AddAllCondition();

        /// <summary>
        /// Replaces the condition at index, raising ConditionEdited with the old and new
        /// conditions.
        /// </summary>
        void EditCondition(int index, ICondition condition);

        /// <summary>
        /// Conditions are evaluated in list order, so appending can change the result of earlier
        /// Select and Deselect steps.
        /// </summary>
        void AddCondition(ICondition condition, bool updateSelectionCount = true);

        void AddNodes(int[] nodeIDs, bool updateSelectionCount = true);

        void AddElements(int[] elementIDs, bool updateSelectionCount = true);

        /// <summary>
        /// Reordering matters because the conditions apply one after another.
        /// </summary>
        void MoveConditionDown(int index);

        void MoveConditionUp(int index);

        bool IsSingleComponent();

        /// <summary>
        /// Pass false to defer the count refresh when removing several conditions.
        /// </summary>
        void RemoveCondition(int index, bool updateSelectionCount = true);

        void RemoveCondition(ICondition condition);

        /// <summary>
        /// Recomputes the selection count and raises CountChanged with the difference.
        /// </summary>
        void UpdateCount();

        void Clear();

        /// <summary>
        /// Resolved entity ids for the current Type.
        /// </summary>
        int[] Items();

        /// <summary>
        /// Resolves the conditions as if the rule applied to newType.
        /// </summary>
        int[] Items(MeshType newType);

        int[] GetEntitiesIDs(MeshType type);

        /// <summary>
        /// Same ids as Items, sorted.
        /// </summary>
        int[] SortedEntities();

        bool Update();

        /// <summary>
        /// Highest id in the selection; useful for sizing index arrays.
        /// </summary>
        int MaxEntityId();

        bool Equals(ISelectionRule other);

        /// <summary>
        /// Compares only the condition lists, while Equals may compare more.
        /// </summary>
        bool ConditionEquals(ISelectionRule other);

        event CountChangedEventHandler CountChanged;

        event ConditionAddedEventHandler ConditionAdded;

        event ConditionEditedEventHandler ConditionEdited;

        event ConditionRemovedEventHandler ConditionRemoved;

        event ConditionInsertedEventHandler ConditionInserted;

        event ConditionsClearedEventHandler ConditionsCleared;

        event TypeChangedEventHandler TypeChanged;

        /// <summary>
        /// Uses the count-changed signature to report changes in component membership.
        /// </summary>
        event CountChangedEventHandler ComponentsChanged;

        /// <summary>
        /// Adds section elements into selection as AllCondition
        /// </summary>
        /// <param name="section">Panel finder section</param>
        void AddSection(IPanelFinderSection section);

        /// <summary>
        /// Adds list of panel finder section into the selection as one AllCondition
        /// </summary>
        void AddSections(List<IPanelFinderSection> sections);

        /// <summary>
        /// Adds selected shapes by filtering table headers if model contains of IHeavyFemModel
        /// family using model property tables shape
        /// </summary>
        void AddPropertyShapes(ShapeFamily shapeFamily);

        /// <summary>
        /// Keeps only entities whose property shape is in the family.
        /// </summary>
        void ReselectPropertyShapes(ShapeFamily shapeFamily);

        void RemovePropertyShapes(ShapeFamily shapeFamily);

        /// <summary>
        /// Limits the current selection to the given elements.
        /// </summary>
        void ReselectElements(int[] elementIDs, bool updateSelectionCount = true);

        void ReselectElements(List<int> elementIDs, bool updateSelectionCount = true);

        void AddAllWelds();

        void AddAllWeldsIntersections();

        IEnumerable<IMaterial> GetMaterials();

        IEnumerable<IProperty> GetProperties();

        IEnumerable<IElement> GetElements();

        IEnumerable<INode> GetNodes();
    }
}
