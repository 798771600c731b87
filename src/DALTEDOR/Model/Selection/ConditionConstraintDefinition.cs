/*
 * Picks nodes or elements from one or more definitions that belong to a parent constraint, and
 * uses the FemapApplication taken from the FEM context for the lookups. Entities asks Femap for
 * the nodes of the chosen definitions. For the element mesh type, the model then turns those nodes
 * into element ids. The description names the single definition, found live in Femap, or else
 * gives a count. Save and LoadData share one binary layout that follows the base data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DALTEDOR.Collections.Collections.Entity;
using ModelInterface;
using ModelInterface.Selection;
using ModelInterface.Constraint;
using DALTEDOR.FemapAPI;
using DALTEDOR.FEM;

namespace DALTEDOR.Model.Selection
{
    public class ConditionConstraintDefinition : ConditionBase
    {
        /// <summary>
        /// Only the Ids reach Femap in Entities, and only Definitions[0] is used for a one-item
        /// description.
        /// </summary>
        public IEntityIdTitle[] Definitions { get; private set; }
        /// <summary>
        /// Its Id scopes both Femap lookups: the definition list for the description and the nodes
        /// for Entities.
        /// </summary>
        public IEntityIdTitle ParentConstraint;
        public override bool IdBased { get { return true; } }
        public override bool Editable { get { return false; } }

        public override ConditionType Type
        {
            get { return ConditionType.ConstraintDefinition; }
        }

        public ConditionConstraintDefinition(IModel model)
            : base(model)
        {
        }

        public ConditionConstraintDefinition(IModel model, ConditionOperation operation, IEntityIdTitle parentConstraint, IEntityIdTitle[] definitions)
            : base(model)
        {
            SetOperation(operation);
            Definitions = definitions;
            ParentConstraint = parentConstraint;
        }

        private void SetOperation(ConditionOperation operation)
        {
            Operation = operation;            
        }

        public override string GetDescription(bool skipFirstSign, IRecognitionTools recognitionTools)
        {
            // Exactly one definition is named by its title. Any other count, zero included, gives
            // the count and a resource word: three definitions give OperationToString + "3 " + the
            // resource text.
            if (Definitions.Length == 1)
            {
                // skipFirstSign leaves off the OperationToString prefix and keeps the rest of the
                // text.
                if (skipFirstSign)
                    return GetSingleItemDescription();
                return OperationToString + GetSingleItemDescription();
            }
            
            return skipFirstSign
                ? Definitions.Length + " " + SharedResources.Properties.Resources.Definitions
                : OperationToString + Definitions.Length + " " + SharedResources.Properties.Resources.Definitions;
        }

        public override string GetItemDescription(bool skipFirstSign, IRecognitionTools recognitionTools)
        {
            // Builds the same text as GetDescription, in the same two cases.
            if (Definitions.Length == 1)
            {
                if (skipFirstSign)
                    return GetSingleItemDescription();
                return OperationToString + GetSingleItemDescription();
            }

            if (skipFirstSign)
                return Definitions.Length + " " + SharedResources.Properties.Resources.Definitions;

            return OperationToString + Definitions.Length + " " + SharedResources.Properties.Resources.Definitions;

        }

        private string GetSingleItemDescription()
        {
            try
            {
                // A non-Femap application throws here, and the catch below turns that into an
                // empty description.
                FemapApplication femapApp = DALTEDOR.FEM.Context.Get().FemApplication() as FemapApplication;
                if (femapApp == null) throw new ArgumentOutOfRangeException("Inapplicable App Type", "Femap app is required");
                // Definitions are fetched fresh from Femap, so a saved Id that is no longer there
                // gives the not-found text and not the stale saved title.
                var constraintDefinitions = femapApp.GetConstraintDefitions(Model.Constraints.GetById(ParentConstraint.Id));
                var singleDefinition = constraintDefinitions.FirstOrDefault(item => item.Id == Definitions[0].Id);
                return singleDefinition == null
                           ? String.Format(SharedResources.Properties.Resources.ObjectNotFound, SharedResources.Properties.Resources.Definition_Single)
                           : SharedResources.Properties.Resources.Definition_Single + " " + singleDefinition.IdTitle;
            }
            catch (Exception)
            {
                // Any exception during the lookup empties the description instead of reaching the
                // caller.
                return "";
            }
        }

        public override bool AllSelected(MeshType meshType, IRecognitionTools recognitionTools)
        {
            // The condition is always an explicit list of ids, so it never reports everything as
            // selected.
            return false;
        }

        public override int[] Entities(MeshType meshType, EntityIndexSelector entitySelector, IRecognitionTools recognitionTools)
        {
            // Unlike the description path, a non-Femap application throws out to the caller here.
            FemapApplication femapApp = DALTEDOR.FEM.Context.Get().FemApplication() as FemapApplication;
            if (femapApp == null) throw new ArgumentOutOfRangeException("Inapplicable App Type", "Femap app is required");
            List<int> entities = femapApp.GetConstraintDefinitionNodes(ParentConstraint.Id,Definitions.Select(item => item.Id));
         
            // Mapping to elements is skipped when Femap found no nodes.
            if (meshType == MeshType.Element && entities.Count > 0)
            {
                entities = Model.GetElementsByNodes(entities).ToList();
            }
            
            // A null or empty list becomes an empty array.
            return entities?.Count > 0 ? entities.ToArray() : new int[0];
        }

        public override object Clone()
        {
            // Array.Clone is shallow, so the copy gets its own array but shares the definition
            // items with this condition.
            var condition = new ConditionConstraintDefinition(Model)
            {
                Definitions = (IEntityIdTitle[])Definitions.Clone(),
                ParentConstraint = (IEntityIdTitle)ParentConstraint.Clone(),
                Operation = Operation
            };
            return condition;
        }

        public override void Edit(ICondition condition)
        {
            var entity = condition as ConditionConstraintDefinition;
            if (entity == null) return;
            // Unlike Clone, this shares the other condition's array and parent object.
            Operation = entity.Operation;
            Definitions = entity.Definitions;
            ParentConstraint = entity.ParentConstraint;
        }

        public override bool LoadData(BinaryReader binaryReader)
        {
            // The read order must match Save: base data, parent Id and Title, count, then one
            // Id/Title pair per definition. Loaded entries get an empty third EntityIdTitle
            // argument.
            base.LoadData(binaryReader);
            int entityId = binaryReader.ReadInt32();
            string title = binaryReader.ReadString();
            ParentConstraint = new EntityIdTitle(entityId, title, "");
            int count = binaryReader.ReadInt32();
            Definitions = new IEntityIdTitle[count];
            for (int i = 0; i < count; i++)
            {
                entityId = binaryReader.ReadInt32();
                title = binaryReader.ReadString();
                Definitions[i] = new EntityIdTitle(entityId, title, "");
            }
            return true;
        }

        public override bool Save(BinaryWriter binaryWriter)
        {
            base.Save(binaryWriter);
            // LoadData reads this layout back, so changing one side alone breaks stored
            // conditions.
            binaryWriter.Write(ParentConstraint.Id);
            binaryWriter.Write(ParentConstraint.Title);
            binaryWriter.Write(Definitions.Length);
            foreach (var groupTitle in Definitions)
            {
                binaryWriter.Write(groupTitle.Id);
                binaryWriter.Write(groupTitle.Title);
            }
            return true;
        }

        public override bool Equals(object obj)
        {
            if (!base.Equals(obj)) return false;
            var entity = obj as ConditionConstraintDefinition;
            // If obj is another type, entity is null, the lifted comparison with null is true, and
            // the method returns false.
            if (Definitions.Length != entity?.Definitions.Length) return false;
            if (!ParentConstraint.Equals(entity.ParentConstraint)) return false;
            // With equal counts, every definition here must appear in the other set under the item
            // type's Equals, so order is ignored: {A,B} equals {B,A}.
            var excepted = Definitions.Except(entity.Definitions);
            return excepted.ToArray().Length == 0;
        }
        
        public override void Update()
        {
           
        }

        public bool[] GetCheckedItems(List<IEntityIdTitle> definitions)
        {
            bool[] checkedDefinitions = new bool[definitions.Count];
            // Flags each offered definition whose Id matches a chosen one. Chosen Ids {5} against
            // the list [3,5,7] give [false,true,false].
            var checkedDefinitionIndex = definitions.Where(g => Definitions.Any(IsSameDefinition(g)))
                                                 .Select(group => definitions.IndexOf(group))
                                                 .Where(index => index > -1);

            foreach (var index in checkedDefinitionIndex)
            {
                checkedDefinitions[index] = true;
            }
            return checkedDefinitions;
        }

        /// <summary>
        /// Matches on Id alone, so a renamed title still counts as the same definition.
        /// </summary>
        private Func<IEntityIdTitle, bool> IsSameDefinition(IEntityIdTitle g)
        {
            return i => i.Id == g.Id;
        }
      
    }
}
