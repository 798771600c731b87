/*
 * Picks nodes or elements from one or more definitions of a parent Femap load, using the
 * FemapApplication taken from the FEM context. The single-item description searches the load's
 * body definitions together with its regular definitions. Entities first asks Femap for the
 * requested mesh type. When nothing comes back, it asks for the other type and converts the result
 * through the model. Save and LoadData share one binary layout that follows the base data. Clone
 * copies the arrays, while Edit shares them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ModelInterface;
using ModelInterface.Fem_Load;
using ModelInterface.Selection;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.FEM;
using DALTEDOR.FemapAPI;

namespace DALTEDOR.Model.Selection
{
    public class ConditionFemLoadDefinition : ConditionBase
    {
        /// <summary>
        /// Only the Ids reach Femap in Entities, and only Definitions[0] is used for a one-item
        /// description.
        /// </summary>
        public IEntityIdTitle[] Definitions { get; private set; }
        /// <summary>
        /// Its Id scopes every Femap query and the lookup in Model.FemapLoads.
        /// </summary>
        public IEntityIdTitle ParentFemLoad;

        public override bool IdBased { get { return true; } }
        public override bool Editable { get { return false; } }

        public override ConditionType Type
        {
            get { return ConditionType.FemLoadDefinition; }
        }

        public ConditionFemLoadDefinition(IModel model)
            : base(model)
        {
        }

        public ConditionFemLoadDefinition(IModel model, ConditionOperation operation, IEntityIdTitle parentFemLoad, IEntityIdTitle[] definitions)
            : base(model)
        {
            SetOperation(operation);
            Definitions = definitions;
            ParentFemLoad = parentFemLoad;
        }

        private void SetOperation(ConditionOperation operation)
        {
            Operation = operation;            
        }

        public override string GetDescription(bool skipFirstSign, IRecognitionTools recognitionTools)
        {
            // Exactly one definition is named by its title. Any other count, zero included, gives
            // the count and a resource word: two definitions give OperationToString + "2 " + the
            // resource text.
            if (Definitions.Length == 1)
            {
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
            if (Definitions.Length == 1)
            {
                // Same result as GetDescription; skipFirstSign only leaves off the operation
                // prefix.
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

                FemapApplication femapApp = DALTEDOR.FEM.Context.Get().FemApplication() as FemapApplication;
                // A non-Femap application throws here, and the catch turns that into an empty
                // description.
                if (femapApp == null) throw new ArgumentOutOfRangeException("Inapplicable App Type", "Femap app is required");
                List<IFemLoadDefinition> femLoadDefinitions = new List<IFemLoadDefinition>();
                // When Femap returns a body load, its on flags decide what joins the search.
                // Acceleration adds two definitions, linear and rotational; velocity adds
                // rotational velocity; temperature adds one.
                var bodyFemLoad = femapApp.GetFemLoadBodyDefinition(ParentFemLoad.Id);
                if (bodyFemLoad != null)
                {
                    if (bodyFemLoad.AccelerationOn)
                    {
                        femLoadDefinitions.Add(bodyFemLoad.AccelerationDefinition);
                        femLoadDefinitions.Add(bodyFemLoad.RotationalAccelerationDefinition);
                    }

                    if (bodyFemLoad.VelocityOn)
                    {
                        femLoadDefinitions.Add(bodyFemLoad.RotationalVelocityDefinition);
                    }

                    if (bodyFemLoad.TempOn)
                    {
                        femLoadDefinitions.Add(bodyFemLoad.TemperatureDefinition);
                    }
                }

                // The definitions returned here are added to the body-load list built above, so the
                // single definition is searched among both.
                femLoadDefinitions.AddRange(femapApp.GetFemLoadDefinitions(Model.FemapLoads.GetById(ParentFemLoad.Id), Model.CoordinateSystems));
                // The first Id match wins, so a body definition comes ahead of a regular
                // definition with the same Id.
                var singleDefinition = femLoadDefinitions.FirstOrDefault(item => item.Id == Definitions[0].Id);
                return singleDefinition == null
                           ? String.Format(SharedResources.Properties.Resources.ObjectNotFound, SharedResources.Properties.Resources.Definition_Single)
                           : SharedResources.Properties.Resources.Definition_Single + " " + singleDefinition.IdTitle;

            }
            catch (Exception)
            {
                // Any exception during the lookup, including a failed Femap call, gives an empty
                // string.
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
            // Femap is asked for entities of the requested mesh type first.
            List<int> entities = femapApp.GetFemLoadDefinitionEntities(meshType, ParentFemLoad.Id, Definitions.Select(item => item.Id));

            // If no nodes are found, the definitions are read as elements and turned into nodes,
            // so a load applied to elements still selects nodes.
            if (meshType == MeshType.Node && entities.Count == 0)
            {
                entities = femapApp.GetFemLoadDefinitionEntities(MeshType.Element, ParentFemLoad.Id, Definitions.Select(item => item.Id));
                entities = Model.GetNodesByElements(entities).ToList();
            }

            // The mirror case: if no elements are found, nodes are fetched and mapped to elements.
            // The meshType test lets at most one fallback run, and an empty fallback leaves the
            // result empty.
            if (meshType == MeshType.Element && entities.Count == 0)
            {
                entities = femapApp.GetFemLoadDefinitionEntities(MeshType.Node, ParentFemLoad.Id, Definitions.Select(item => item.Id));
                entities = Model.GetElementsByNodes(entities).ToList();

            }
            // A null or empty list becomes an empty array.
            return entities?.Count > 0 ? entities.ToArray() : new int[0];
        }

        public override object Clone()
        {

            // Array.Clone is shallow, so the copy gets its own array but shares the definition
            // items with this condition.
            var condition = new ConditionFemLoadDefinition(Model)
            {
                Definitions = (IEntityIdTitle[])Definitions.Clone(),
                ParentFemLoad = (IEntityIdTitle)ParentFemLoad.Clone(),
                Operation = Operation
            };
            return condition;
        }

        public override void Edit(ICondition condition)
        {
            var entity = condition as ConditionFemLoadDefinition;
            if (entity == null) return;
            // Unlike Clone, this shares the other condition's array and parent object.
            Operation = entity.Operation;
            Definitions = entity.Definitions;
            ParentFemLoad = entity.ParentFemLoad;
        }

        public override bool LoadData(BinaryReader binaryReader)
        {
            // The read order must match Save: base data, parent Id and Title, count, then one
            // Id/Title pair per definition.
            base.LoadData(binaryReader);
            int entityId = binaryReader.ReadInt32();
            string title = binaryReader.ReadString();
            ParentFemLoad = new EntityIdTitle(entityId, title, "");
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
            binaryWriter.Write(ParentFemLoad.Id);
            binaryWriter.Write(ParentFemLoad.Title);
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
            var entity = obj as ConditionFemLoadDefinition;
            // If obj is another type, entity is null, the lifted comparison with null is true, and
            // the method returns false.
            if (Definitions.Length != entity?.Definitions.Length) return false;
            if (!ParentFemLoad.Equals(entity.ParentFemLoad)) return false;
            // With equal counts, every definition here must appear in the other set under the item
            // type's Equals, so order is ignored.
            var excepted = Definitions.Except(entity.Definitions);
            return excepted.ToArray().Length == 0;
        }

        public override void Update()
        {

        }

        public bool[] GetCheckedItems(List<IEntityIdTitle> definitions)
        {
            bool[] checkedDefinitions = new bool[definitions.Count];
            // Flags each offered definition whose Id matches a chosen one. Chosen Ids {2,9}
            // against the list [9,4,2] give [true,false,true].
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
        /// Matches on Id alone and ignores titles.
        /// </summary>
        private Func<IEntityIdTitle, bool> IsSameDefinition(IEntityIdTitle g)
        {
            return i => i.Id == g.Id;
        }
    }
}
