/*
 * Builds a list of entity IDs (elements or nodes) from an ordered list of conditions, and replays
 * those conditions from scratch each time a result is asked for. The Add*, Remove*, Reselect* and
 * Exclude* methods append conditions and mostly raise events for listeners. Items() runs
 * ProcessConditions, which applies each condition to the scratch list _selection, resolving IDs
 * through an entity index selector built for the current mesh type. Save and LoadData write and
 * read the mesh type, the condition count, and each condition's type followed by its own data;
 * loading also converts older condition kinds. The mesh type, the index selector and _selection
 * are shared by every evaluation step, and _selection is emptied before and after each evaluation.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Text;
using DALTEDOR.FEM;
using DALTEDOR.Model.SelectionListCondition;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.Collections.Collections.Entity;
using SharedResources;
using SharedResources.Properties;
using ModelInterface;
using ModelInterface.ConnectionFinders.Connections;
using ModelInterface.Elements;
using ModelInterface.Material;
using ModelInterface.Model;
using ModelInterface.Node;
using ModelInterface.Property;
using ModelInterface.Selection;
using ModelInterface.Selection.Enums;
using ModelInterface.SelectionListCondition;
using ModelInterface.Shape;
using ModelInterface.Weld_Finder;

namespace DALTEDOR.Model.Selection
{
    /// <summary>
    /// General class that allows to select any entities of a model.
    /// 
    /// How to use:
    /// 
    /// First of all you must create an instance of this class. To do this call the Static Create() method.
    /// After that you have to set the conditions by which you filter. You have to add condition by calling
    /// methods named "Add*". The conditions are executed in order that result an entity list of the model.
    /// 
    /// You can filter by one ID that you want to select, or by a list of IDs.
    /// The conditions can be conducted based on the selected items, or on the unselected IDs.
    /// </summary>
    public class SelectionRule : ModelInterface.ISelectionRule, ISaveModelItem, ISaveBase, IDisposable, IEquatable<ModelInterface.ISelectionRule>, ICloneable
    {
        #region Variables

        /// <summary>
        /// Decides whether conditions yield element IDs or node IDs. It changes only through
        /// Type/ChangeType, which also rebuilds the index selector and clears the scratch list.
        /// </summary>
        private MeshType _meshType;
        /// <summary>
        /// Index of entity IDs for the current mesh type. It is built in the constructor, in
        /// ChangeType, or lazily in GetEntityIndexSelector, and stays null if Model was null at
        /// construction. Inversion and Remove2 read it directly.
        /// </summary>
        private EntityIndexSelector _entityIndexSelector;
        /// <summary>
        /// Scratch list that is filled only while conditions are replayed. Items clears it before
        /// and after, so between calls it is normally empty. Order matters, because Add puts newly
        /// added IDs in front of the existing ones.
        /// </summary>
        private List<int> _selection = new List<int>();

        /** Collection of conditions. By changing this collection you have to call the Update method. */
        public ObservableCollection<ICondition> Conditions { get; private set; } = new ObservableCollection<ICondition>();

        #endregion

        #region Constructors
        
        /// <summary>
        /// Stores the model and tools first, because CreateEntityIndex reads Model. With a null
        /// model no index is built.
        /// </summary>
        public SelectionRule(IModel model, IRecognitionTools recognitionTools, MeshType meshType)
        {
            this.Model = model;
            this.RecognitionTools = recognitionTools;
            _meshType = meshType;
            CreateEntityIndex();
        }

        /// <summary>
        /// The structural model supplies both the model and its recognition tools.
        /// </summary>
        public SelectionRule(IStructuralModel model, MeshType meshType) : this(model.Model, model.RecognitionTools, meshType)
        {
        }

        /// <summary>
        /// A rule over elements.
        /// </summary>
        public SelectionRule(IModel model, IRecognitionTools recognitionTools) : this(model, recognitionTools, MeshType.Element)
        {
        }

        /// <summary>
        /// Forwards to the IModel overload using the structural model's parts.
        /// </summary>
        public static ModelInterface.ISelectionRule Create(IStructuralModel structuralModel, MeshType meshType, IEnumerable<int> ids = null)
        {
            return Create(structuralModel.Model, structuralModel.RecognitionTools, meshType, ids);
        }

        /// <summary>
        /// With ids given, the rule starts with one Add condition whose object kind (elements or
        /// nodes) follows meshType. ConditionAdded and CountChanged fire inside this call, before
        /// any caller could attach handlers.
        /// </summary>
        public static ModelInterface.ISelectionRule Create(IModel model, IRecognitionTools recognitionTools, MeshType meshType, IEnumerable<int> ids = null)
        {
            var selectionRule = new SelectionRule(model, recognitionTools, meshType);
            if (ids != null) selectionRule.AddEntities(ids.ToArray());
            return selectionRule;
        }
        #endregion

        #region Properies

        public IModel Model { get; set; }
        public IRecognitionTools RecognitionTools { get; set; }

        /// <summary>
        /// Determines if the current selection contains only components conditions with the specified componentId only.
        /// </summary>
        /// <param name="componentId"></param>
        /// <returns></returns>
        public bool IsComponent(int componentId)
        {
            // True only for exactly one Components condition holding exactly one ID that equals
            // componentId. For example, one condition with IDs [7] and componentId 7 gives true,
            // while [7, 8] gives false.
            if (Conditions.Count != 1) return false;

            if (Conditions[0].Type == ConditionType.Components)
            {
                if (((ConditionObject)Conditions[0]).ObjectIDs.Length != 1) return false;
                else return ((ConditionObject)Conditions[0]).ObjectIDs[0] == componentId;
            }
            else return false;
        }

        /// <summary>
        /// Same shape of check as IsComponent: one Sections condition whose single object ID equals
        /// sectionId.
        /// </summary>
        public bool IsSectionsCondition(int sectionId, SectionType sectionType)
        {
            if (Conditions.Count != 1) return false;

            if (Conditions[0].Type == ConditionType.Sections)
            {
                if (((ConditionObject)Conditions[0]).ObjectIDs.Length != 1) return false;
                else return ((ConditionObject)Conditions[0]).ObjectIDs[0] == sectionId;
            }
            else return false;
        }


        #endregion Properties

        #region Add methods

        /// <summary>
        /// The object kind (Elements or Nodes) is fixed from _meshType when the call is made and
        /// does not follow later type changes.
        /// </summary>
        public void AddEntities(int[] ids)
        {
            var objectType = _meshType == MeshType.Element ? ConditionObjectType.Elements : ConditionObjectType.Nodes;
            Conditions.Add(new ConditionObject(Model, ConditionOperation.Add, ids, objectType));
            // OnConditionAdded raises ConditionAdded and, for ConditionObject, subscribes to its
            // ComponentsChanged, so the rule forwards that event.
            OnConditionAdded(Conditions[Conditions.Count - 1]);
            OnCountChanged();
        }

        /// <summary>
        /// Appends a Remove condition. It removes only IDs produced by earlier conditions, and a
        /// later Add condition can bring them back.
        /// </summary>
        public void RemoveEntities(int[] ids)
        {
            var objectType = _meshType == MeshType.Element ? ConditionObjectType.Elements : ConditionObjectType.Nodes;
            Conditions.Add(new ConditionObject(Model, ConditionOperation.Remove, ids, objectType));
            OnConditionAdded(Conditions[Conditions.Count - 1]);
            OnCountChanged();
        }

        /// <summary>
        /// Freezes the current result: it evaluates all conditions, then replaces them with a
        /// single Add condition holding those IDs. For example, an All condition followed by Remove
        /// [3] over elements 1 to 4 becomes Add with 1, 2 and 4. Later model changes no longer
        /// alter the selection. No events are raised.
        /// </summary>
        public void TransformFromConditionToIDs()
        {
            var ids = Items();
            Conditions.Clear();
            var objectType = _meshType == MeshType.Element ? ConditionObjectType.Elements : ConditionObjectType.Nodes;
            Conditions.Add(new ConditionObject(Model, ConditionOperation.Add, ids, objectType));
        }

        /// <summary>
        /// List overload of AddEntities with the same behaviour.
        /// </summary>
        public void AddEntities(List<int> ids)
        {
            var objectType = _meshType == MeshType.Element ? ConditionObjectType.Elements : ConditionObjectType.Nodes;
            Conditions.Add(new ConditionObject(Model, ConditionOperation.Add, ids.ToArray(), objectType));
            OnConditionAdded(Conditions[Conditions.Count - 1]);
            OnCountChanged();
        }

        /// <summary>
        /// Stores component IDs; turning them into element or node IDs happens in the condition's
        /// Entities during evaluation.
        /// </summary>
        public void AddComponents(int[] componentIDs)
        {
            Conditions.Add(new ConditionObject(Model, ConditionOperation.Add, componentIDs, ConditionObjectType.Component));
            OnConditionAdded(Conditions[Conditions.Count - 1]);
            OnCountChanged();
        }

        /// <summary>
        /// All given groups go into one ConditionGroup, so removing that condition removes them
        /// together.
        /// </summary>
        public void AddGroups(IEntityIdTitle[] groupIDs)
        {
            Conditions.Add(new ConditionGroup(Model, ConditionOperation.Add, groupIDs));
            OnConditionAdded(Conditions[Conditions.Count - 1]);
            OnCountChanged();
        }

        /// <summary>
        /// Single-group form of AddGroups.
        /// </summary>
        public void AddGroup(IEntityIdTitle groupId)
        {
            Conditions.Add(new ConditionGroup(Model, ConditionOperation.Add, new[] { groupId }));
            OnConditionAdded(Conditions[Conditions.Count - 1]);
            OnCountChanged();
        }

        /// <summary>
        /// Property IDs are stored as a Prop object condition and resolved during evaluation.
        /// </summary>
        public void AddProperties(int[] propertyIDs)
        {
            Conditions.Add(new ConditionObject(Model, ConditionOperation.Add, propertyIDs, ConditionObjectType.Prop));
            OnConditionAdded(Conditions[Conditions.Count - 1]);
            OnCountChanged();
        }

        /// <summary>
        /// Material IDs are stored as a Material object condition and resolved during evaluation.
        /// </summary>
        public void AddMaterials(int[] materialIDs)
        {
            Conditions.Add(new ConditionObject(Model, ConditionOperation.Add, materialIDs, ConditionObjectType.Material));
            OnConditionAdded(Conditions[Conditions.Count - 1]);
            OnCountChanged();
        }

        /// <summary>
        /// The following four wrappers differ only in the operation. They raise events only when
        /// updateSelectionCount is true.
        /// </summary>
        public void AddPlatesElements(bool updateSelectionCount = false)
        {
            PlatesElementsOperation(ConditionOperation.Add, updateSelectionCount);
        }

        public void ReselectPlatesElements(bool updateSelectionCount = false)
        {
            PlatesElementsOperation(ConditionOperation.Reselect, updateSelectionCount);
        }

        public void RemovePlatesElements(bool updateSelectionCount = false)
        {
            PlatesElementsOperation(ConditionOperation.Remove, updateSelectionCount);
        }

        public void ExcludePlatesElements(bool updateSelectionCount = false)
        {
            PlatesElementsOperation(ConditionOperation.Exclude, updateSelectionCount);
        }

        /// <summary>
        /// Adds a condition on the 2D property family. When updateSelectionCount is false,
        /// OnConditionAdded is skipped too, so no ConditionAdded event fires and no
        /// ComponentsChanged subscription is made.
        /// </summary>
        private void PlatesElementsOperation(ConditionOperation operation, bool updateSelectionCount)
        {
            Conditions.Add(new ConditionPropertyType(Model, operation, PropertyFamilyType.Family2D));
            if (updateSelectionCount)
            {
                OnConditionAdded(Conditions[Conditions.Count - 1]);
                OnCountChanged();
            }
        }

        /// <summary>
        /// General form of the family-type condition, with the same event rule as
        /// PlatesElementsOperation.
        /// </summary>
        public void AddConditionByFamilyType(ConditionOperation operation, PropertyFamilyType familyType, bool updateSelectionCount = false)
        {
            Conditions.Add(new ConditionPropertyType(Model, operation, familyType));
            if (updateSelectionCount)
            {
                OnConditionAdded(Conditions[Conditions.Count - 1]);
                OnCountChanged();
            }
        }

        /// <summary>
        /// Bar/beam family condition; unlike the plate helpers, it always raises both events.
        /// </summary>
        private void AddBeamBarElementsOperation(ConditionOperation operation)
        {
            Conditions.Add(new ConditionPropertyType(Model, operation, PropertyFamilyType.BarBeam));
            OnConditionAdded(Conditions[Conditions.Count - 1]);
            OnCountChanged();
        }

        /// <summary>
        /// Appends an Add condition on the bar/beam family.
        /// </summary>
        public void AddBeamBarElements()
        {
            AddBeamBarElementsOperation(ConditionOperation.Add);
        }

        /// <summary>
        /// Appends a Reselect condition on the bar/beam family.
        /// </summary>
        public void ReselectBeamBarElements()
        {
            AddBeamBarElementsOperation(ConditionOperation.Reselect);
        }

        #endregion

        #region Methods


        /// <summary>
        /// Returns without an index when Model is null. The selector class is chosen by the current
        /// mesh type.
        /// </summary>
        private void CreateEntityIndex()
        {
            if (Model == null) return;
            if (_meshType == MeshType.Element)
            {
                // Indexer works with 0-based IDs - Zero index is for Zero-ID
                _entityIndexSelector = new ElementIndexSelector(this.Model);
            }
            else
            {
                // Indexer works with 0-based IDs - Zero index is for Zero-ID
                _entityIndexSelector = new NodeIndexSelector(this.Model);
            }
        }

        /// <summary>
        /// Builds the index lazily for rules created with a null model and given one later through
        /// the Model property. It still returns null if Model is null.
        /// </summary>
        public EntityIndexSelector GetEntityIndexSelector()
        {
            if (_entityIndexSelector == null)
            {
                CreateEntityIndex();
            }
            return _entityIndexSelector;
        }

        /// <summary>
        /// Union of the current selection and the incoming IDs, with new IDs first. For example, a
        /// selection of [5, 6] and entities [6, 7, 7, 8] give newIDs [7, 8], so the selection
        /// becomes [7, 8] followed by 5 and 6 enumerated from the set.
        /// </summary>
        private void Add(IEnumerable<int> entities)
        {
            var currentIDs = new HashSet<int>(GetEntities());
            var newIDs = entities.Where(entity => !currentIDs.Contains(entity)).Distinct().ToArray();

            // When nothing is new, the existing order is left untouched.
            if (!newIDs.Any()) return;

            // !!!! TEMPORARY ADDING TO THE BEGINNING OF THE LIST, NOT IN THE END !!!!!
            // Attached Nodes Condition works this way - so all conditions must add to the beginning of the list to be consistent
            _selection.Clear(); // Clear selection to add to the beginning of the list
            _selection.AddRange(newIDs); // Add to the end new selected items
            _selection.AddRange(currentIDs); // Add to the end the current selected items            
        }

        /// <summary>
        /// Intersection: keeps only incoming IDs that are already selected, ordered as the input
        /// and without repeats. For example, a selection {1, 2, 3} and entities [3, 4, 1, 3] give
        /// [3, 1]. Empty input empties the selection.
        /// </summary>
        private void Reselect(IList<int> entities)
        {
            var currentIDs = new HashSet<int>(GetEntities());
            var validIds = entities.Where(entity => currentIDs.Contains(entity)).Distinct().ToArray();
            _selection.Clear();
            _selection.AddRange(validIds);
        }

        /// <summary>
        /// Removes the given IDs from the current selection. Only IDs known to the index selector
        /// (GetIndex not -1) are collected. The return value counts collected IDs, repeats
        /// included, or is 0 when none of the IDs is selected. For example, a selection [1, 2, 3]
        /// and input [2, 9, 2] with 9 unknown collect [2, 2] and return 2.
        /// </summary>
        public int Remove2(int[] entitiesIds)
        {
            // The set drops repeated IDs in the selection, and the membership test against it
            // decides the early return.
            var curSelection = new HashSet<int>(ModelMethods.Clone(_selection));
            var haveForRemove = entitiesIds.Any(t => curSelection.Contains(t));
            if (!haveForRemove) return 0;

            // Rewriting _selection from the set removes duplicates before ExcludeItems runs.
            _selection.Clear();
            _selection.AddRange(curSelection);
            int els = 0;
            List<int> toRemove = new List<int>();
            foreach (int id in entitiesIds)
            {
                // Requires a built index selector.
                int index = _entityIndexSelector.GetIndex(id);
                if (index == -1)
                {
                    continue;
                }
                toRemove.Add(id);
                els++;
            }
            _selection = _selection.ExcludeItems(toRemove).ToList();

            return els;
        }

        /// <summary>
        /// Set difference that keeps order and drops repeats. For example, [4, 5, 4, 6] minus [5]
        /// gives [4, 6]. The list is left as is when it is empty or when neither removal nor
        /// de-duplication shortened it.
        /// </summary>
        private void Remove(int[] ids)
        {
            var entities = _selection.ToArray();
            if (entities.Length == 0) return; // nothing to remove

            var idsSet = new HashSet<int>(ids);
            var newEntitites = entities.Where(entity => !idsSet.Contains(entity)).Distinct().ToArray();
            if (entities.Length <= newEntitites.Length) return; // nohing to change

            _selection.Clear();
            _selection.AddRange(newEntitites);
        }

        /// <summary>
        /// Same as AddAllCondition.
        /// </summary>
        public void AddAll()
        {
            AddAllCondition();
        }

        /// <summary>
        /// Appends a condition that yields every entity of the current type, then raises both
        /// events.
        /// </summary>
        public void AddAllCondition()
        {
            var condition = new ConditionAll(Model);
            Conditions.Add(condition);
            OnConditionAdded(condition);
            OnCountChanged();
        }

        /// <summary>
        /// Changes the existing condition in place through its Edit instead of replacing it, so its
        /// position and subscriptions stay. Indexes at or beyond Count are ignored.
        /// </summary>
        public void EditCondition(int index, ICondition condition)
        {
            if (index < Conditions.Count)
            {
                Conditions[index].Edit(condition);

                OnConditionEdited(index);
                OnCountChanged();
            }
        }

        /// <summary>
        /// ConditionAdded always fires; only CountChanged depends on the flag.
        /// </summary>
        public void AddCondition(ICondition condition, bool updateSelectionCount = true)
        {
            Conditions.Add(condition);
            OnConditionAdded(condition);

            if (updateSelectionCount)
            {
                OnCountChanged();
            }
        }

        /// <summary>
        /// An empty array logs and adds nothing. The condition is always a Nodes condition,
        /// whatever _meshType is, unlike AddEntities.
        /// </summary>
        public void AddNodes(int[] nodeIDs, bool updateSelectionCount = true)
        {
            if (nodeIDs.Length == 0)
            {
                Logger.LogMsg("Nodal condition was not added to selection. Input nodes length is 0");
                return;
            }
            
            var condition = new ConditionObject(Model, ConditionOperation.Add, nodeIDs, ConditionObjectType.Nodes);
            Conditions.Add(condition);
            OnConditionAdded(condition);

            if (updateSelectionCount)
            {
                OnCountChanged();
            }
        }

        /// <summary>
        /// Shared body of the element methods. An empty array logs and adds nothing; otherwise it
        /// appends an Elements condition with the given operation.
        /// </summary>
        private void ElementsOperation(int[] elementIDs, ConditionOperation operation, bool updateSelectionCount = true)
        {
            if (elementIDs.Length == 0)
            {
                Logger.LogMsg("Elemental condition was not added to selection. Input elements length is 0");
                return;
            }
            
            var condition = new ConditionObject(Model, operation, elementIDs, ConditionObjectType.Elements);
            Conditions.Add(condition);
            OnConditionAdded(condition);

            if (updateSelectionCount)
            {
                OnCountChanged();
            }
        }

        /// <summary>
        /// The array overload defaults updateSelectionCount to false, while the List overload below
        /// defaults it to true.
        /// </summary>
        public void AddElements(int[] elementIDs, bool updateSelectionCount = false)
        {
            ElementsOperation(elementIDs, ConditionOperation.Add, updateSelectionCount);
        }

        public void AddElements(List<int> elementIDs, bool updateSelectionCount = true)
        {
            AddElements(elementIDs.ToArray(), updateSelectionCount);
        }

        /// <summary>
        /// Keeps only currently selected elements that are also in elementIDs.
        /// </summary>
        public void ReselectElements(int[] elementIDs, bool updateSelectionCount = true)
        {
            ElementsOperation(elementIDs, ConditionOperation.Reselect, updateSelectionCount);
        }

        public void ReselectElements(List<int> elementIDs, bool updateSelectionCount = true)
        {
            ElementsOperation(elementIDs.ToArray(), ConditionOperation.Reselect, updateSelectionCount);
        }


        /// <summary>
        /// Exclude conditions run after all the others during evaluation, whatever their position
        /// in the list.
        /// </summary>
        public void ExcludeElements(int[] elementsIds, bool updateSelectionCount = true)
        {
            ElementsOperation(elementsIds, ConditionOperation.Exclude, updateSelectionCount);
        }

        /// <summary>
        /// Remove acts at its place in the order, so later Add conditions can restore the IDs.
        /// </summary>
        public void RemoveElements(int[] elementsIds, bool updateSelectionCount = true)
        {
            ElementsOperation(elementsIds, ConditionOperation.Remove, updateSelectionCount);
        }
        /// <summary>
        /// Unlike the array overload, this one defaults updateSelectionCount to false.
        /// </summary>
        public void RemoveElements(List<int> elementsIds, bool updateSelectionCount = false)
        {
            ElementsOperation(elementsIds.ToArray(), ConditionOperation.Remove, updateSelectionCount);
        }

        /// <summary>
        /// Swaps a condition with the next one; the last index is a no-op. ConditionRemoved
        /// followed by ConditionInserted lets listeners that mirror the list replay the move. The
        /// cast requires a ConditionBase.
        /// </summary>
        public void MoveConditionDown(int index)
        {
            if (index >= Conditions.Count - 1) return;
            var temp = (ConditionBase)Conditions[index];
            Conditions.RemoveAt(index);
            OnConditionRemoved(index);
            Conditions.Insert(index + 1, temp);
            OnConditionInserted(index + 1, temp);

            OnCountChanged();
        }

        /// <summary>
        /// Swaps a condition with the previous one. The first index and out-of-range indexes are
        /// ignored; the single '|' still checks both bounds.
        /// </summary>
        public void MoveConditionUp(int index)
        {
            if (index <= 0 | index >= Conditions.Count) return;
            var temp = (ConditionBase)Conditions[index];
            Conditions.RemoveAt(index);
            OnConditionRemoved(index);
            Conditions.Insert(index - 1, temp);
            OnConditionInserted(index - 1, temp);

            OnCountChanged();
        }



        /// <summary>
        /// Requires one Components condition; IsComponent then also demands that it holds exactly
        /// one ID.
        /// </summary>
        public bool IsSingleComponent()
        {
            return Conditions.Count == 1
                && Conditions[0].Type == ConditionType.Components
                && IsComponent(Convert.ToInt32(((ConditionObject)Conditions[0]).ObjectIDs[0]));
        }


        /**
         * Removes a condition on the specified index. The index must be in a valid interval.
         */
        public void RemoveCondition(int index, bool updateSelectionCount = true)
        {
            // Indexes at or beyond Count are ignored. The ComponentsChanged handler is detached
            // first, so a removed condition no longer triggers the rule's event.
            if (index >= Conditions.Count) return;
            var objCondition = Conditions[index] as ConditionObject;
            if (objCondition != null)
            {
                objCondition.ComponentsChanged -= OnComponentsChanged;
            }
            Conditions.RemoveAt(index);
            OnConditionRemoved(index);

            if (updateSelectionCount)
            {
                OnCountChanged();
            }
        }

        /// <summary>
        /// Finds the first matching condition through IndexOf. ConditionRemoved fires, but
        /// CountChanged never does, because false is passed.
        /// </summary>
        public void RemoveCondition(ICondition condition)
        {
            var index = Conditions.IndexOf(condition);
            if (index >= 0) RemoveCondition(index, false);
        }

        /// <summary>
        /// Lets callers signal a new count after changes the rule cannot see, such as after Update.
        /// </summary>
        public void UpdateCount()
        {
            OnCountChanged();
        }

        /// <summary>
        /// The scratch list is emptied in every case. ConditionsCleared and CountChanged fire only
        /// if there were conditions to clear.
        /// </summary>
        public void Clear()
        {
            if (_selection.Count > 0)
            {
                _selection.Clear();
            }
            if (Conditions.Count <= 0) return;
            Conditions.Clear();
            OnConditionsCleared();
            OnCountChanged();
        }


        /// <summary>
        /// This build a selection from the entities of the database by applying all the conditions
        /// added by calling the Add* methods.
        /// </summary>
        /// <returns></returns>
        private void ProcessConditions()
        {
            // If any Exclude condition reports that it covers everything for this mesh type, no
            // condition is applied, and because Items already emptied _selection, the result is
            // empty. Otherwise non-Exclude conditions run in list order, then every Exclude
            // condition is applied as a removal. For example, [Exclude {2}, Add {1, 2, 3}] gives
            // {1, 3}, while a Remove {2} placed before that Add would change nothing.
            if (Conditions.Any(condition => condition.Operation == ConditionOperation.Exclude && condition.AllSelected(_meshType, RecognitionTools)))
            {
                // if AllSelected-Exclude-Condition happens, Full Selection must be reseted
            }
            else
            {
                foreach (ICondition condition in Conditions)
                {

                    // Exclude has no case here, so it is skipped in this pass and applied in the
                    // loop further down.
                    switch (condition.Operation)
                    {
                        case ConditionOperation.Add:
                            // The attached types depend on the selection built so far, so they are
                            // handled here instead of through Entities.
                            if (condition.Type == ConditionType.AddAttached)
                            {
                                AddAttached();
                            }
                            else if (condition.Type == ConditionType.AddAttachedByAllNodes)
                            {
                                AddAttachedByAllNodes();
                            }
                            else
                            {
                                Add(condition.Entities(_meshType, _entityIndexSelector, RecognitionTools));
                            }
                            break;
                        case ConditionOperation.Remove:
                            Remove(condition.Entities(_meshType, _entityIndexSelector, RecognitionTools));
                            break;
                        // Complement: every indexed ID is loaded, then the previous selection is
                        // removed through Remove2. For example, all IDs [1..5] with previous [2,
                        // 4] give [1, 3, 5]. If the previous selection was empty, Remove2 returns
                        // early and every ID stays selected.
                        case ConditionOperation.Invertion:
                            var previousSelection = ModelMethods.Clone(_selection);
                            _selection.Clear();
                            _selection.AddRange(_entityIndexSelector.Ids);
                            Remove2(previousSelection.ToArray());
                            break;
                        // Narrows the selection to entities that are both selected and matched by
                        // the condition.
                        case ConditionOperation.Reselect:
                            Reselect(condition.Entities(_meshType, _entityIndexSelector, RecognitionTools));
                            break;
                    }
                }
                // Exclude conditions run last, so they win over any Add placed after them.
                foreach (ICondition condition in Conditions.Where(condition => condition.Operation == ConditionOperation.Exclude))
                {
                    Remove(condition.Entities(_meshType, _entityIndexSelector, RecognitionTools));
                }
            }
        }

        /// <summary>
        /// For an element rule, it takes the nodes of the selected elements and adds every element
        /// touching any of them. For a node rule, it adds the nodes of the elements attached to the
        /// selected nodes. For example, with selection {E1}, E1 on nodes N1 and N2, and E2 sharing
        /// N2, E2 is added.
        /// </summary>
        private void AddAttached()
        {
            // élekhez a pontok, és pontokhoz a élek rendelése
            if (_meshType == MeshType.Element)
            {
                var nodeIds = GetEntitiesByType(MeshType.Node);
                this.Add(Model.GetElementsByNodes(nodeIds));
            }
            else
            {
                var elemIds = GetEntitiesByType(MeshType.Element);
                Add(Model.GetNodesByElements(elemIds));
            }
        }

        /// <summary>
        /// Element rules only. It adds elements whose every node lies among the nodes of the
        /// currently selected elements. For example, with selection {E1, E2} on nodes N1 to N4, E3
        /// on N2 and N3 is added, while E4 on N3 and N5 is not.
        /// </summary>
        private void AddAttachedByAllNodes()
        {
            if (_meshType != MeshType.Element) return;

            var allNodesIDs = GetEntitiesByType(MeshType.Node);

            var result = allNodesIDs
                .Select(nodeId => new { nodeId, node = Model.Nodes.GetById(nodeId) })
                .Select(a => a.node.Elements.Where(elem => elem.NodesIDs.All(nid => allNodesIDs.Contains(nid))))
                .SelectMany(elemsCollection => elemsCollection.Select(e => e.Id).ToList())
                .Distinct()
                .ToList();

            Add(result);
        }

        /// <summary>
        /// Return a list of the selected entities.
        /// </summary>
        /// <returns></returns>
        public int[] Items()
        {
            // Each call replays every condition from an empty list, so Title, CountDescription and
            // the Get* methods all pay a full evaluation.
            _selection.Clear();
            ProcessConditions();
            var entities = _selection.ToArray();
            // The result array is separate from _selection, which is emptied and trimmed so the
            // rule holds no IDs between calls.
            _selection.Clear();
            _selection.TrimExcess();
            
            return entities;
        }

        /// <summary>
        /// For a different type, the current result is handed to a Selection of this rule's type,
        /// which converts it to the requested type.
        /// </summary>
        public int[] Items(MeshType newType) 
        {
            if (newType == _meshType) return Items();

            var selection = new Selection(Model, _meshType);
            selection.Add(Items());
            return selection.GetEntities(newType);
        }

        /// <summary>
        /// Alias of Items(type).
        /// </summary>
        public int[] GetEntitiesIDs(MeshType type)
        {
            return Items(type);
        }

        /// <summary>
        /// Return a list of materials after processing the selection.
        /// This operation only working with elements, because the material 
        /// can found only at element level.
        /// </summary>
        public IEnumerable<IMaterial> GetMaterials()
        {
            // Evaluates as elements and takes each element's material ID without repeats. An empty
            // selection passes an empty array to Model.Materials.GetEntities.
            int[] eids = GetEntitiesIDs(MeshType.Element);
            IEnumerable<IElement> elements = eids.Select(n => Model.Elements.GetById(n));
            int[] materialIDs = elements.Select(element => element.Material.Id).ToArray();
            if (materialIDs.Length != 0)
            {
                materialIDs = materialIDs.Distinct().ToArray();
            }

            return Model.Materials.GetEntities(materialIDs);
        }

        /// <summary>
        /// Evaluates as elements and returns the properties of those elements.
        /// </summary>
        public IEnumerable<IProperty> GetProperties()
        {
            int[] eids = GetEntitiesIDs(MeshType.Element);
            return Model.GetPropertiesByElements(eids);
        }

        public IEnumerable<IElement> GetElements()
        {
            // The IDs are evaluated now, but the element lookups run lazily whenever the result is
            // enumerated.
            int[] eids = GetEntitiesIDs(MeshType.Element);
            return eids.Select(n => Model.Elements.GetById(n));
        }

        public IEnumerable<INode> GetNodes()
        {
            // The IDs are evaluated now, but the node lookups run lazily whenever the result is
            // enumerated.
            int[] nids = GetEntitiesIDs(MeshType.Node);
            return nids.Select(n => Model.Nodes.GetById(n));
        }

        /// <summary>
        /// Items already returns a fresh array, so sorting it in place leaves the rule untouched.
        /// </summary>
        public int[] SortedEntities()
        {
            var ids = Items();
            Array.Sort(ids);
            return ids;
        }

        /// <summary>
        /// Returns selected items.
        /// </summary>
        private int[] GetEntities()
        {
            // Returns a snapshot, so callers such as Add and Reselect can clear and refill
            // _selection while still reading the old IDs.
            return _selection.ToArray();
        }

        /// <summary>
        /// Converts the scratch selection into the requested type through the model. For example,
        /// an element rule asked for nodes gets the nodes of its selected elements, and asked for
        /// elements gets a copy of the list.
        /// </summary>
        private int[] GetEntitiesByType(MeshType entType)
        {
            if (Type == MeshType.Element)
            {
                return entType == MeshType.Node
                           ? Model.GetNodesByElements(_selection)
                           : _selection.ToArray();
            }
            return entType == MeshType.Node
                       ? _selection.ToArray()
                       : Model.GetElementsByNodes(_selection).ToArray();

        }

        #endregion //Methods

        #region Update
        
        /// <summary>
        /// This must be called if any of the conditions has been changed.
        /// </summary>   
        public bool Update()
        {
            // Updates the conditions in list order. The first exception is logged and stops the
            // loop with false, leaving earlier conditions already updated.
            try
            {
                foreach (var condition in Conditions)
                {
                    condition.Update();
                }
                return true;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
        }
        #endregion Update

        #region Type check

        /// <summary>
        /// Setting the type goes through ChangeType, which resets the index and raises TypeChanged.
        /// </summary>
        public MeshType Type
        {
            get
            {
                return _meshType;
            }
            set
            {
                ChangeType(value);
            }
        }

        /// <summary>
        /// Setting the same type does nothing. With a null model, _meshType changes but the method
        /// returns before rebuilding the index, clearing the list or raising TypeChanged.
        /// Conditions are kept and are evaluated against the new type on the next Items call.
        /// </summary>
        private void ChangeType(MeshType newType)
        {
            if (_meshType == newType) return;
            _meshType = newType;
            if (Model == null) return;

            if (newType == MeshType.Element)
            {
                // Indexer works with 0-based IDs - Zero index is for Zero-ID
                _entityIndexSelector = new ElementIndexSelector(Model);
            }
            else
            {
                // Indexer works with 0-based IDs - Zero index is for Zero-ID
                _entityIndexSelector = new NodeIndexSelector(Model);
            }
            _selection.Clear();

            OnTypeChanged();
        }
        #endregion //Count

        #region Other Functions
        
        /// <summary>
        /// Runs a full evaluation and returns 0 for an empty result.
        /// </summary>
        public int MaxEntityId()
        {
            var items = Items();
            return items.Length == 0 ? 0 : items.Max();
        }

        /// <summary>
        /// Equal when mesh types match and the conditions are pairwise equal in the same order, so
        /// identical conditions in a different order compare unequal. A null other fails the type
        /// test and returns false.
        /// </summary>
        public bool Equals(ISelectionRule other)
        {
            if (_meshType != other?.Type) return false;
            bool res = true;
            if (Conditions.Count == other.Conditions.Count)
            {
                for (int i = 0; i < Conditions.Count; i++)
                {
                    if (!Conditions[i].Equals(other.Conditions[i])) res = false;
                }
            }
            else
            {
                return false;
            }
            return res;
        }

        /// <summary>
        /// Same comparison as Equals, written with the indexed Where overload.
        /// </summary>
        public bool ConditionEquals(ISelectionRule other)
        {
            if (_meshType != other.Type) return false;
            if (Conditions.Count == other.Conditions.Count)
            {
                return !Conditions.Where((t, i) => !t.Equals(other.Conditions[i])).Any();
            }
            return false;
        }
        
        /// <summary>
        /// Routes the ICloneable call to the typed Clone.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Routes the ISelectionRule call to the typed Clone.
        /// </summary>
        ISelectionRule ModelInterface.ISelectionRule.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// The new rule shares Model and RecognitionTools, but each condition is deep-copied
        /// through ICloneable, so every condition must implement it. Event handlers are not copied,
        /// and the cloned conditions are not subscribed to ComponentsChanged.
        /// </summary>
        public SelectionRule Clone()
        {
            var newSelectionRule = new SelectionRule(Model, RecognitionTools, _meshType)
            {
                Model = Model,
                _selection = new List<int>()
            };

            if (_meshType == MeshType.Element)
            {
                // Indexer works with 0-based IDs - Zero index is for Zero-ID
                _entityIndexSelector = new ElementIndexSelector(Model);
            }
            else
            {
                // Indexer works with 0-based IDs - Zero index is for Zero-ID
                _entityIndexSelector = new NodeIndexSelector(Model);
            }
            // Replaces the collection created by the constructor so the clone's conditions are
            // independent of this rule's.
            newSelectionRule.Conditions = new ObservableCollection<ICondition>();
            foreach (ICondition cond in Conditions)
            {
                newSelectionRule.Conditions.Add((ICondition)((ICloneable)cond).Clone());
            }
            return newSelectionRule;
        }

        #endregion

        #region Save Load
        /// <summary>
        /// Writes, in order, the mesh type as an int, the count, then for each condition its type
        /// as an int followed by its own data. LoadData reads exactly this order. On an exception
        /// it returns false, with part of the data possibly already written.
        /// </summary>
        public bool Save(BinaryWriter binaryWriter)
        {
            try
            {
                //  save conditions;
                binaryWriter.Write((int)_meshType);
                binaryWriter.Write(Conditions.Count);
                foreach (var cond in Conditions)
                {
                    binaryWriter.Write((int)cond.Type);
                    ((ConditionBase)cond).Save(binaryWriter);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Reads the layout Save writes. No ConditionAdded events fire for loaded conditions. Any
        /// exception is logged and returns false, possibly leaving Conditions partly filled.
        /// </summary>
        public bool LoadData(BinaryReader bReader, IModel model)
        {
            try
            {
                var meshType = (MeshType)bReader.ReadInt32();
                var count = bReader.ReadInt32();
                // The count is checked before anything is cleared, so a rejected header leaves the
                // existing conditions intact.
                if (count > 1000000) return false;

                // Old conditions are dropped only once the header has been read.
                Conditions.Clear();

                for (int i = 0; i < count; i++)
                {
                    // The stored type chooses the class; the condition then reads its own data at
                    // LoadData below.
                    var conditionType = (ConditionType)bReader.ReadInt32();
                    ConditionBase condition;
                    switch (conditionType)
                    {
                        case ConditionType.All:
                            condition = new ConditionAll(model);
                            break;
                        case ConditionType.AddAttached:
                            condition = new ConditionAddAttached(model);
                            break;
                        case ConditionType.AddAttachedByAllNodes:
                            condition = new ConditionAddAttachedByAllNodes(model);
                            break;
                        case ConditionType.Components:
                            condition = new ConditionObject(model, ConditionObjectType.Component);
                            break;
                        case ConditionType.Coordinates:
                            condition = new ConditionCoordinates(model);
                            break;
                        case ConditionType.ElementTypes:
                            condition = new ConditionObject(model, ConditionObjectType.ElementType);
                            break;
                        case ConditionType.ElementShapes:
                            condition = new ConditionObject(model, ConditionObjectType.ElementTopology);
                            break;
                        case ConditionType.Elements:
                            condition = new ConditionObject(model, ConditionObjectType.Elements);
                            break;
                        case ConditionType.Nodes:
                            condition = new ConditionObject(model, ConditionObjectType.Nodes);
                            break;
                        case ConditionType.Groups:
                            condition = new ConditionObject(model, ConditionObjectType.Group);
                            break;
                        case ConditionType.GroupsNew:
                            condition = new ConditionGroup(model);
                            break;
                        case ConditionType.Planes:
                            condition = new ConditionPlane(model);
                            break;
                        case ConditionType.Invert:
                            condition = new ConditionInvert(model);
                            break;
                        case ConditionType.Materials:
                            condition = new ConditionObject(model, ConditionObjectType.Material);
                            break;
                        case ConditionType.Props:
                            condition = new ConditionObject(model, ConditionObjectType.Prop);
                            break;
                        case ConditionType.PropertyShapes:
                            // The class for property shapes depends on the running application.
                            // Any other application throws, which the catch below turns into a
                            // failed load.
                            switch (Context.Get().AppType)
                            {
                                case AppName.Femap:
                                    condition = new ConditionPropertyShape(model);
                                    break;
                                case AppName.Nx:
                                    condition = new ConditionNxPropertyShape(model);
                                    break;
                                case AppName.Ansys:
                                    condition = new ConditionAnsysPropertyShape(model);
                                    break;
                                default:
                                    throw new ArgumentOutOfRangeException();
                            }
                            break;
                        case ConditionType.SectionsXObsolete:
                            condition = new ConditionObject(model, ConditionObjectType.SectionXObsolete);
                            break;
                        case ConditionType.SectionsYObsolete:
                            condition = new ConditionObject(model, ConditionObjectType.SectionYObsolete);
                            break;
                        case ConditionType.SectionsZObsolete:
                            condition = new ConditionObject(model, ConditionObjectType.SectionZObsolete);
                            break;
                        case ConditionType.SectionsCustomObsolete:
                            condition = new ConditionObject(model, ConditionObjectType.SectionCustomObsolete);
                            break;
                        case ConditionType.Constraint:
                            condition = new ConditionObject(model, ConditionObjectType.Constraint);
                            break;
                        case ConditionType.FemLoadDefinition:
                            condition = new ConditionFemLoadDefinition(model);
                            break;
                        case ConditionType.ConstraintDefinition:
                            condition = new ConditionConstraintDefinition(model);
                            break;
                        case ConditionType.FemLoad:
                            condition = new ConditionObject(model, ConditionObjectType.FemLoad);
                            break;
                        case ConditionType.AllWelds:
                            condition = new ConditionObject(model, ConditionObjectType.AllWelds);
                            break;
                        case ConditionType.AllWeldsIntersection:
                            condition = new ConditionObject(model, ConditionObjectType.AllWeldsintersection);
                            break;
                        case ConditionType.AllWeldsWithoutIntersection:
                            condition = new ConditionObject(model, ConditionObjectType.AllWeldsWithoutIntersection);
                            break;
                        case ConditionType.AllWeldsTips:
                            condition = new ConditionObject(model, ConditionObjectType.AllWeldsTips);
                            break;
                        case ConditionType.AllWeldsExceptionsAndFreeEdges:
                            condition = new ConditionObject(model, ConditionObjectType.AllWeldsExceptionsAndFreeEdges);
                            break;
                        case ConditionType.AllWeldsExceptions:
                            condition = new ConditionObject(model, ConditionObjectType.AllWeldsExceptions);
                            break;
                        case ConditionType.AllWeldsFreeEdges:
                            condition = new ConditionObject(model, ConditionObjectType.AllWeldsFreeEdges);
                            break;
                        // Older weld rules become a weld-finder condition built with fixed
                        // comparison settings, the same ones AddAllWelds uses.
                        case ConditionType.WeldRuleObsolete:
                            // Old inner conditions must be converted to the ConditionWeldFinderObsolete
                            condition = new ConditionWeldFinderObsolete(model, ConditionOperation.Add, ConditionWeldFinderType.AllWeldsExceptionsAndFreeEdges,
                                ComparisonOperation.More, 2, ComparisonOperation.Equal, 3.0
                                );
                            break;
                        // Built with an initial rule type; the stored data is read into it
                        // afterwards.
                        case ConditionType.WeldsByRule:
                            condition = new ConditionWeldFinderByRule(model, ConditionOperation.Add,
                                ConditionWeldFinderRuleType.AllWelds
                                );
                            break;
                        // Built with an initial weld type; the stored data is read into it
                        // afterwards.
                        case ConditionType.WeldsByType:
                            condition = new ConditionWeldFinderByWeldType(model, ConditionOperation.Add,
                                WeldByTypeConditionType.LWeld
                                );
                            break;
                        case ConditionType.OnTheEdge:
                            condition = new ConditionOnTheEdge(model);
                            break;
                        case ConditionType.ConditionStiffeners:
                            condition = new ConditionStiffeners(model);
                            break;
                        case ConditionType.ConnectedProperties:
                            condition = new ConditionConnectedProperties(model);
                            break;
                        case ConditionType.PropertyType:
                            condition = new ConditionPropertyType(model);
                            break;
                        case ConditionType.BeamMembers:
                            condition = new ConditionObject(model, ConditionObjectType.BeamMembers);
                            break;
                        // All four sub-member length types load into the same condition class.
                        case ConditionType.SubMemberLengthY:
                        case ConditionType.SubMemberLengthZ:
                        case ConditionType.SubMemberLengthTorsional:
                        case ConditionType.SubMemberLengthCustom:
                            condition = new ConditionSubMembers(model);
                            break;
                        case ConditionType.SelectedWelds:
                            condition = new ConditionObject(model, ConditionObjectType.SelectedWelds);
                            break;
                        case ConditionType.SelectedConnections:
                            condition = new ConditionObject(model, ConditionObjectType.SelectedConnections);
                            break;
                        case ConditionType.Joints:
                            condition = new ConditionObject(model, ConditionObjectType.Joints);
                            break;
                        case ConditionType.Sections:
                            condition = new ConditionObject(model, ConditionObjectType.Sections);
                            break;
                        case ConditionType.BeamSections:
                            condition = new ConditionObject(model, ConditionObjectType.BeamSections);
                            break;
                        case ConditionType.BetweenSections:
                            condition = new ConditionBetweenSections(model);
                            break;
                        case ConditionType.PlanesOfElements:
                            condition = new ConditionPlanesOfElements(model);
                            break;
                        case ConditionType.ConditionByText:
                            condition = new ConditionByText(model, ConditionObjectType.ElementTopology);
                            break;
                        // Unrecognised types load as a plain ConditionBase so reading can go on.
                        default:
                            condition = new ConditionBase(model);
                            break;
                    }
                    // Must run before the conversions below, because they inspect the Type and
                    // ObjectIDs read from the stream.
                    condition.LoadData(bReader);

                    // Old Groups object conditions become ConditionGroup, keeping the IDs and the
                    // operation but with empty titles.
                    if (condition.Type == ConditionType.Groups)
                    {
                        if (condition is ConditionObject condit)
                        {
                            var groups = condit.ObjectIDs.Select(id => new EntityIdTitle(id, "", "")).Cast<IEntityIdTitle>().ToArray();
                            // ReSharper disable once RedundantCast
                            condition = new ConditionGroup(model, condition.Operation, groups);
                        }
                    }

                    // Old weld object conditions become weld-finder conditions. Only the operation
                    // and the mapped type carry over, with the fixed comparison settings.
                    if (condition.Type == ConditionType.AllWelds
                        || condition.Type == ConditionType.AllWeldsExceptions
                        || condition.Type == ConditionType.AllWeldsExceptionsAndFreeEdges
                        || condition.Type == ConditionType.AllWeldsIntersection
                        || condition.Type == ConditionType.AllWeldsTips
                        || condition.Type == ConditionType.AllWeldsWithoutIntersection
                        )
                    {
                        if (condition is ConditionObject condit)
                        {
                            condition = new ConditionWeldFinderObsolete(model, condition.Operation, ConvertWeldConditions(condition.Type),
                                ComparisonOperation.More, 2, ComparisonOperation.Equal, 3.0);
                        }
                    }

                    // Tested against the stored type. The section conversion uses this rule's
                    // RecognitionTools, not anything from the model argument.
                    if (conditionType == ConditionType.SectionsXObsolete
                        || conditionType == ConditionType.SectionsYObsolete
                        || conditionType == ConditionType.SectionsZObsolete
                        || conditionType == ConditionType.SectionsCustomObsolete)
                    {
                        var condit = condition as ConditionObject;
                        condit?.ConvertSections(RecognitionTools);
                    }
                    // Subscribed here because loaded conditions bypass OnConditionAdded.
                    if (condition is ConditionObject oc)
                    {
                        oc.ComponentsChanged += OnComponentsChanged;
                    }
                    Conditions.Add((ICondition) condition);
                }
                // The type is applied after all conditions are in, so the index is rebuilt and
                // TypeChanged fires only if it differs.
                Type = meshType;
                Update();
                return true;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
        }

        /// <summary>
        /// Maps each old weld condition type to the matching finder type; anything else becomes
        /// AllWelds.
        /// </summary>
        private ConditionWeldFinderType ConvertWeldConditions(ConditionType conditionType)
        {
            switch (conditionType)
            {
                case ConditionType.AllWelds:
                    return ConditionWeldFinderType.AllWelds;
                case ConditionType.AllWeldsIntersection:
                    return ConditionWeldFinderType.AllWeldsIntersection;
                case ConditionType.AllWeldsWithoutIntersection:
                    return ConditionWeldFinderType.AllWeldsWithoutIntersection;
                case ConditionType.AllWeldsTips:
                    return ConditionWeldFinderType.AllWeldsTips;
                case ConditionType.AllWeldsExceptionsAndFreeEdges:
                    return ConditionWeldFinderType.AllWeldsExceptionsAndFreeEdges;
                case ConditionType.AllWeldsExceptions:
                    return ConditionWeldFinderType.AllWeldsExceptions;
                default:
                    return ConditionWeldFinderType.AllWelds;
            }
        }
        #endregion

        /// <summary>
        /// Can be called for internal SelectionTree purposes if needed
        /// </summary>
        public string GetShortTitle
        {
            get
            {
                // Unlike Title, this never evaluates the conditions: it shows the count text when
                // there are several, otherwise the single condition's description.
                if (Conditions.Count == 0) return "[" + Resources.Empty + "]";

                return (Conditions.Count > 1) ? Conditions.Count + " " + Resources.Selector_Conditions : Conditions[0].GetDescription(true, RecognitionTools);
            }
        }

        /// <summary>
        /// A rule holding one All condition. Its events fire before the caller could attach
        /// handlers.
        /// </summary>
        public static SelectionRule GetAllEntitiesSelection(IModel model, IRecognitionTools recognitionTools, MeshType type)
        {
            var sel = new SelectionRule(model, recognitionTools, type);
            sel.AddAllCondition();
            return sel;
        }

        /// <summary>
        /// Any type other than Node is treated as elements.
        /// </summary>
        public string EntityTypeToString => Type == MeshType.Node ? Resources.Selector_Nodes : Resources.Selector_Elements;

        /// <summary>
        /// One Add condition of node or element IDs, without CountChanged. Empty ids log and leave
        /// the rule with no conditions.
        /// </summary>
        public static SelectionRule GetSelectedEntitiesSelection(IStructuralModel model, MeshType type, IEnumerable<int> ids)
        {
            var sel = new SelectionRule(model, type);            
            if (type == MeshType.Node)
            {
                sel.AddNodes(ids.ToArray(), false);
            }
            else
            {
                sel.AddElements(ids.ToArray(), false);
            }
            return sel;
        }

        public ISelectionListCondition ConvertToSelectionListCondition(IStructuralModel structuralModel)
        {
            // Wraps a clone, so later edits to this rule do not reach the list condition.
            return new SelectionListConditionSelectionRule(structuralModel, Clone());
        }

        public static SelectionRule GetAllEntitiesSelection(IStructuralModel structuralModel, MeshType type)
        {
            var sel = new SelectionRule(structuralModel, type);
            sel.AddAllCondition();
            return sel;
        }

        public string Title
        {
            get
            {
                 // Several conditions trigger a full evaluation so the count can be shown. A
                 // single condition shows its description, and an empty description falls back to
                 // an error title naming the first condition's type.
                 if (Conditions.Count == 0) return "[" + Resources.Empty + "]";
                    var s = (Conditions.Count > 1) ? $"{Items().Length} {EntityTypeToString}" : Conditions[0].GetDescription(true, RecognitionTools);
                    if (String.IsNullOrEmpty(s)) return Conditions.Count > 0 ? GetErrorTitle() : "[" + Resources.Empty + "]";
                    return s;
            }
        }

        private string GetErrorTitle()
        {
            // Shows the first condition's type name next to the not-found text.
            return $"[{Conditions[0].Type} {Resources.NotFound}]";
        }



        /// <summary>
        /// The leading space lets CountDescription place this text directly after the number.
        /// </summary>
        public string EntityTypeDescription => _meshType == MeshType.Element ? " " + Resources.Selector_Elements : " " + Resources.Selector_Nodes;

        /// <summary>
        /// Runs a full evaluation each time it is read.
        /// </summary>
        public string CountDescription => Items().Length + EntityTypeDescription;

        #region Events

        /// <summary>
        /// Raised by mutators unless their updateSelectionCount flag is false, and by UpdateCount.
        /// </summary>
        public event CountChangedEventHandler CountChanged;
        public event ConditionAddedEventHandler ConditionAdded;
        public event ConditionEditedEventHandler ConditionEdited;
        public event ConditionRemovedEventHandler ConditionRemoved;
        public event ConditionInsertedEventHandler ConditionInserted;
        public event ConditionsClearedEventHandler ConditionsCleared;
        public event TypeChangedEventHandler TypeChanged;
        /// <summary>
        /// Re-raised from any ConditionObject subscribed through OnConditionAdded or LoadData.
        /// </summary>
        public event CountChangedEventHandler ComponentsChanged;

        private void OnCountChanged()
        {
            CountChanged?.Invoke();
        }
        private void OnComponentsChanged()
        {
            ComponentsChanged?.Invoke();
        }

        private void OnTypeChanged()
        {
            TypeChanged?.Invoke();
        }
        /// <summary>
        /// Raises ConditionAdded and also attaches ComponentsChanged forwarding, so calling it
        /// twice for one condition subscribes it twice.
        /// </summary>
        private void OnConditionAdded(ICondition condition)
        {
            ConditionAdded?.Invoke(condition);
            if (condition is ConditionObject objCondition)
            {
                objCondition.ComponentsChanged += OnComponentsChanged;
            }
        }
        private void OnConditionsCleared()
        {
            ConditionsCleared?.Invoke();
        }
        private void OnConditionRemoved(int index)
        {
            ConditionRemoved?.Invoke(index);
        }
        private void OnConditionEdited(int index)
        {
            ConditionEdited?.Invoke(index);
        }
        private void OnConditionInserted(int index, ICondition condition)
        {
            ConditionInserted?.Invoke(index, condition);
        }
        #endregion Events

        #region IDisposable Support
        private bool _disposedValue = false; // To detect redundant calls

        /// <summary>
        /// Drops the model reference, the scratch IDs and the index. Conditions and event handlers
        /// are kept, and the evaluation paths need Model and the index, so the rule should not be
        /// evaluated afterwards.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    Model = null;
                    _selection.Clear();
                    _entityIndexSelector = null;
                }
            }
            // Marked disposed whether or not managed cleanup ran.
            _disposedValue = true;
        }



        public void Dispose()
        {
            Dispose(true);
        }
        #endregion

        /// <summary>
        /// A null section logs and adds nothing. Unlike the Add* methods above, this and the three
        /// methods below raise no events and attach no ComponentsChanged handler.
        /// </summary>
        public void AddSection(IPanelFinderSection section)
        {
            if (section == null)
            {
                Logger.LogMsg("Section is null in AddSection condition");
                return;
            }

            var condition = new ConditionObject(
                model: Model, 
                operation: ConditionOperation.Add, 
                objectIDs: new int[] { section.Id }, 
                objectType: ConditionObjectType.Sections);
            Conditions.Add(condition);
        }

        public void AddSections(List<IPanelFinderSection> sections)
        {
            // An empty list logs and adds nothing; otherwise one Sections condition holds every
            // section ID.
            if (sections.Count == 0)
            {
                Logger.LogMsg("Sections list is empty in AddSections condition");
                return;
            }

            var condition = new ConditionObject(
                model: Model, 
                operation: ConditionOperation.Add,
                objectIDs: sections.Select(section => section.Id).ToArray(),
                objectType: ConditionObjectType.Sections);
            Conditions.Add(condition);
        }

        public void AddWelds(List<IWeld> welds)
        {
            // An empty list logs and adds nothing; otherwise the weld IDs go into one
            // SelectedWelds condition.
            if (welds.Count == 0)
            {
                Logger.LogMsg("Weld list is empty in AddWelds condition");
                return;
            }

            var condition = new ConditionObject(
                model: Model, 
                operation: ConditionOperation.Add,
                objectIDs: welds.Select(weld => weld.Id).ToArray(),
                objectType: ConditionObjectType.SelectedWelds);
            Conditions.Add(condition);
        }

        public void AddConnections(List<IBaseConnection> connections)
        {
            // An empty list logs and adds nothing; otherwise the connection IDs go into one
            // SelectedConnections condition.
            if (connections.Count == 0)
            {
                Logger.LogMsg("Connection list is empty in AddWelds condition");
                return;
            }

            var condition = new ConditionObject(
                model: Model, 
                operation: ConditionOperation.Add,
                objectIDs: connections.Select(connection => connection.Id).ToArray(),
                objectType: ConditionObjectType.SelectedConnections);
            Conditions.Add(condition);
        }

        private void PropertyShapesOperation(ConditionOperation operation, ShapeFamily shapeFamily)
        {
            // The concrete shape condition comes from the ConditionBase factory. AddCondition then
            // raises both events.
            var condition = ConditionBase.CreateShapeCondition(Model, operation, shapeFamily);
            AddCondition(condition);
        }

        public void AddPropertyShapes(ShapeFamily shapeFamily)
        {
            PropertyShapesOperation(ConditionOperation.Add, shapeFamily);
        }

        public void RemovePropertyShapes(ShapeFamily shapeFamily)
        {
            PropertyShapesOperation(ConditionOperation.Remove, shapeFamily);
        }

        public void ReselectPropertyShapes(ShapeFamily shapeFamily)
        {
            PropertyShapesOperation(ConditionOperation.Reselect, shapeFamily);
        }

        public void AddAllWelds()
        {
            // Uses the same fixed comparison settings as the loader's weld conversions.
            AddCondition(new ConditionWeldFinderObsolete(Model, ConditionOperation.Add, ConditionWeldFinderType.AllWelds, 
                ComparisonOperation.More, 2, ComparisonOperation.Equal, 3.0));
        }

        public void AddAllWeldsIntersections()
        {
            AddCondition(new ConditionWeldFinderObsolete(Model, ConditionOperation.Add, 
                ConditionWeldFinderType.AllWeldsIntersection,
                ComparisonOperation.More, 2, ComparisonOperation.Equal, 3.0));
        }

        public void RemoveProperties(int[] supportedPropIds)
        {
            // A Remove condition on property IDs, added with both events raised.
            AddCondition(new ConditionObject(Model, ConditionOperation.Remove, supportedPropIds, ConditionObjectType.Prop));
        }

        public override int GetHashCode()
        {
            // Built only from the mesh type, the condition count and each condition's type. Rules
            // whose conditions differ only in their IDs share a hash, and Equals still tells them
            // apart. For example, an Element rule with Components and Elements conditions hashes
            // the text "Element", newline, "2Components", newline, "Elements", newline.
            var sb = new StringBuilder();
            sb.AppendLine(Type.ToString());
            sb.Append(Conditions?.Count ?? -1);
            switch (Conditions)
            {
                case null:
                    sb.AppendLine((-2).ToString());
                    break;
                default:
                    {
                        foreach (var con in Conditions)
                        {
                            sb.AppendLine(con.Type.ToString());
                        }

                        break;
                    }
            }

            return sb.ToString().GetHashCode();
        }
    }
}
