/*
 * Selects elements of the listed properties that share an edge with elements of the other listed
 * properties, and returns their ids or their nodes. The seed elements are those whose property is
 * the first listed id. Each seed's edges are walked as consecutive node pairs, with the last node
 * wrapping to the first. An edge qualifies when the listed-property elements touching both its
 * nodes cover every distinct listed property, and then all of them are collected. The id list is
 * written after the base data as a count followed by the ids, and read back in the same order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ModelInterface;
using ModelInterface.Elements;
using ModelInterface.Property;
using DALTEDOR.Collections.Collections.Entity;

namespace DALTEDOR.Model.Selection
{
    public class ConditionConnectedProperties : ConditionBase
    {
        public ConditionConnectedProperties(IModel model) : base(model)
        {
        }

        /// <summary>
        /// The array is stored as passed, not copied, so later changes by the caller show through
        /// this condition.
        /// </summary>
        public ConditionConnectedProperties(IModel model, ModelInterface.Selection.ConditionOperation operation, int[] propertyIds) : base(model)
        {
            Operation = operation;
            PropertieIds = propertyIds;
        }

        public override ModelInterface.Selection.ConditionType Type { get { return ModelInterface.Selection.ConditionType.ConnectedProperties; } }

        public override bool AllSelected(MeshType meshType, IRecognitionTools recognitionTools)
        {
            // This condition never reports the whole mesh as selected, so callers have to go
            // through Entities.
            return false;
        }

        private int[] PropertieIds { get; set; }

        public bool[] GetCheckedItems()
        {
            // Returns one flag per model property, in model order, set when that property's id is
            // listed; with property ids [5,7,9] and listed [7] the result is [false,true,false].
            var result = new bool[Model.Properties.Count];
            for (int i = 0; i < Model.Properties.Count; i++)
            {
                result[i] = PropertieIds.Contains(Model.Properties[i].Id);
            }
            return result;
        }

        public override string GetDescription(bool skipFirstSign, IRecognitionTools recognitionTools)
        {
            // With one id the property is named by its title. Otherwise only the count is shown:
            // ids [3,8] without skipFirstSign give OperationToString + "2 Connected properties ".
            if (PropertieIds.Length == 1)
            {
                if (skipFirstSign)
                {
                    return "Connected " + GetSingleItemDescription(PropertieIds[0]);
                }
                else
                    return OperationToString + "Connected " + GetSingleItemDescription(PropertieIds[0]);
            }
            else
            {
                const string groups = "Connected properties ";
                if (skipFirstSign)
                {
                    return PropertieIds.Length + " " + groups;
                }
                else
                {
                    return OperationToString + PropertieIds.Length + " " + groups;
                }
            }
        }

        private string GetSingleItemDescription(int item)
        {
            // First throws InvalidOperationException when no model property has this id.
            return Model.Properties.First(x => x.Id == item).Title;
        }

        public override string GetItemDescription(bool skipFirstSign, IRecognitionTools recognitionTools)
        {
            return GetDescription(skipFirstSign, recognitionTools);
        }

        public override int[] Entities(MeshType meshType, EntityIndexSelector entitySelector, IRecognitionTools recognitionTools)
        {
            var result = new List<int>();

            var allPropIDs = new HashSet<int>(PropertieIds);
            var allCheckedElementID = new HashSet<int>(Model.GetElementsByProperty(PropertieIds));
            var allCheckedElements = Model.Elements.GetEntities(allCheckedElementID);
            // Only elements of the first listed property start the edge walk; an empty id array
            // makes PropertieIds[0] throw.
            var propCheckedElements = allCheckedElements.Where(elem => elem.Property.Id == PropertieIds[0]).ToArray();
            foreach (var element in propCheckedElements)
            {
                for (int i = 0; i <= (element.Nodes.Count - 1); i++)
                {
                    List<int> commonElementIdFirst;
                    List<int> commonElementIdSecond;
                    // Pairs node i with node i+1 and closes the loop with the last node and node
                    // 0; for 4 nodes the pairs are (0,1), (1,2), (2,3), (3,0).
                    if (i < (element.Nodes.Count - 1))
                    {
                        commonElementIdFirst = Model.ElementsInNode[element.Nodes[i].Id];
                        commonElementIdSecond = Model.ElementsInNode[element.Nodes[i + 1].Id];
                    }
                    else
                    {
                        commonElementIdFirst = Model.ElementsInNode[element.Nodes[i].Id];
                        commonElementIdSecond = Model.ElementsInNode[element.Nodes[0].Id];
                    }
                    // Elements containing both nodes of the pair, kept only if their property is
                    // one of the listed ones.
                    var commonElements = Model.Elements.GetEntities(commonElementIdFirst.Intersect(commonElementIdSecond).Where(allCheckedElementID.Contains));
                    var commonPropertyID = commonElements.Select(elem => elem.Property.Id).Distinct().ToList();
                    // With listed properties {1,2}, an edge shared by a property-1 and a
                    // property-2 element yields 2 distinct ids, so both are added; an edge touched
                    // only by the seed yields 1 and adds nothing. Ids are not deduplicated here.
                    if (commonPropertyID.Count == allPropIDs.Count)
                    {
                        foreach (var commonElement in commonElements)
                            result.Add(commonElement.Id);
                    }
                }
            }
            int[] entities;
            if (meshType == MeshType.Element)
                entities = result.ToArray();
            else entities = Model.GetNodesByElements(result.ToArray());
            return entities;
        }

        public override bool Editable { get { return true; } }

        public override void Edit(ModelInterface.ICondition condition)
        {
            // The cast throws InvalidCastException if the other condition is a different type. The
            // id array reference is taken over, so both conditions then share one array.
            var connectedPropertiesCondition = (ConditionConnectedProperties)condition;
            Operation = connectedPropertiesCondition.Operation;
            PropertieIds = connectedPropertiesCondition.PropertieIds;
        }

        public override object Clone()
        {
            // The id array is copied, so later edits to either condition's ids leave the other
            // alone.
            var cond = new ConditionConnectedProperties(Model) { PropertieIds = (int[])PropertieIds.Clone(), Operation = Operation };
            return cond;
        }

        public override bool LoadData(BinaryReader binaryReader)
        {
            base.LoadData(binaryReader);
            // Reads after the base data: an Int32 count, then that many Int32 ids, mirroring Save.
            int count = binaryReader.ReadInt32();
            PropertieIds = new int[count];
            for (int i = 0; i < count; ++i)
            {
                PropertieIds[i] = binaryReader.ReadInt32();
            }
            return true;
        }

        public override bool Save(BinaryWriter binaryWriter)
        {
            base.Save(binaryWriter);
            binaryWriter.Write(PropertieIds.Length);
            foreach (var id in PropertieIds)
            {
                binaryWriter.Write(id);
            }
            return true;
        }
    }
}
