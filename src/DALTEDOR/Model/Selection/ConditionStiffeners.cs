/*
 * Selects line elements that share a pair of nodes with at least one other element. Entities walks
 * each line element's nodes as consecutive pairs and intersects the element lists stored at the
 * two nodes. It keeps the element when more than one element appears at both nodes, then returns
 * element ids or their nodes, depending on the mesh type. The condition holds only its operation,
 * so Save writes just the base data and Clone copies only the operation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ModelInterface;
using ModelInterface.Selection;
using DALTEDOR.Collections.Collections.Entity;

namespace DALTEDOR.Model.Selection
{
    public class ConditionStiffeners : ConditionBase
    {
        public ConditionStiffeners(IModel model) : base(model)
        {
        }

        public ConditionStiffeners(IModel model, ConditionOperation operation) : this(model)
        {
            SetOperation(operation);
        }

        private void SetOperation(ConditionOperation operation)
        {
            Operation = operation;
        }

        public override int[] Entities(MeshType meshType, EntityIndexSelector entitySelector, IRecognitionTools recognitionTools)
        {
            var elements = Model.Elements.Where(element => element.IsLineElement);
            var entities = new List<int>();
            foreach (var element in elements)
            {
                // Pairs node i with node i+1, and the last node with node 0. A two-node element
                // therefore checks the same pair twice.
                for (int i = 0; i <= element.Nodes.Count - 1; i++)
                {
                    List<int> list1;
                    List<int> list2;
                    if (i < element.Nodes.Count - 1)
                    {
                        list1 = Model.ElementsInNode[element.Nodes[i].Id];
                        list2 = Model.ElementsInNode[element.Nodes[i + 1].Id];
                    }
                    else
                    {
                        list1 = Model.ElementsInNode[element.Nodes[i].Id];
                        list2 = Model.ElementsInNode[element.Nodes[0].Id];
                    }
                    int[] intersect = list1.Intersect(list2).ToArray();
                    // For example, node lists {7, 12} and {7, 12, 30} intersect to {7, 12}, which
                    // has length 2, so the element is added.
                    if (intersect.Length > 1)
                    {
                        entities.Add(element.Id);
                    }
                }
            }
            // Needed because one element can be added once for every node pair that matches.
            entities = entities.Distinct().ToList();
            // For any mesh type other than Element, the element ids are turned into node ids by
            // Model.GetNodesByElements.
            var ids = meshType == MeshType.Element ? entities.ToArray() : Model.GetNodesByElements(entities.ToArray());
            return ids;
        }

        public override bool Save(BinaryWriter binaryWriter)
        {
            base.Save(binaryWriter);
            return true;
        }

        public override bool Editable
        {
            get { return false; }
        }

        public override ConditionType Type
        {
            get { return ConditionType.ConditionStiffeners; }
        }
        
        public override bool AllSelected(MeshType meshType, IRecognitionTools recognitionTools)
        {
            // Always false, whatever Entities would find.
            return false;
        }

        public override object Clone()
        {
            return new ConditionStiffeners(Model, Operation);
        }

        public override string GetDescription(bool skipFirstSign, IRecognitionTools recognitionTools)
        {
            return (skipFirstSign ? "" : OperationToString + " ")  + "Stiffeners";
        }

        public override string GetItemDescription(bool skipFirstSign, IRecognitionTools recognitionTools)
        {
            return (skipFirstSign ? "" : OperationToString + " ")  + "Stiffeners";
        }
    }
}
