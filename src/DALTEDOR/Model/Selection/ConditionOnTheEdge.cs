/*
 * Finds plane elements that lie on a free edge: an edge between consecutive corner nodes, wrapping
 * from the last node to the first, that belongs to only one element. In element mode each such
 * element is returned once. In node mode the two nodes of the first free edge found in each
 * element are returned. The condition holds no state beyond the operation, so only the base data
 * is saved. The default operation is Add.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ModelInterface;
using ModelInterface.Node;
using DALTEDOR.Collections.Collections.Entity;
using SharedResources.Properties;

namespace DALTEDOR.Model.Selection
{
    public class ConditionOnTheEdge : ConditionBase
    {
        public ConditionOnTheEdge(ModelInterface.IModel model) : base(model)
        {
            // With no operation given, the condition adds to the selection.
            Operation = ModelInterface.Selection.ConditionOperation.Add;
        }

        public ConditionOnTheEdge(ModelInterface.IModel model, ModelInterface.Selection.ConditionOperation operation) : base(model)
        {
            Operation = operation;
        }

        public override bool Editable { get { return true; } }

        public override ModelInterface.Selection.ConditionType Type { get { return ModelInterface.Selection.ConditionType.OnTheEdge; } }

        public override bool AllSelected(MeshType meshType, IRecognitionTools recognitionTools)
        {
            return false;
        }

        public override string GetDescription(bool skipFirstSign, IRecognitionTools recognitionTools)
        {
            // Unless skipFirstSign is set, the operation text is followed by a space before the
            // free-edge wording.
            return (skipFirstSign ? "" : OperationToString + " ") + Resources.Selector_WithFreeEdge;
        }

        public override string GetItemDescription(bool skipFirstSign, IRecognitionTools recognitionTools)
        {
            return (skipFirstSign ? "" : OperationToString + " ") + Resources.Selector_WithFreeEdge;
        }

        public override bool Save(BinaryWriter binaryWriter)
        {
            // Only the base data is written because the condition has no other fields.
            base.Save(binaryWriter);
            return true;
        }

        public override object Clone()
        {
            return new ConditionOnTheEdge(Model, Operation);
        }

        public override int[] Entities(MeshType meshType, EntityIndexSelector entitySelector, IRecognitionTools recognitionTools)
        {
            // Any mesh type other than Node returns element ids.
            return meshType == MeshType.Node ? GetNodeIDs() : GetElementIDs();
        }

        private int[] GetElementIDs()
        {
            var result = new List<int>();
            foreach (var element in Model.Elements)
            {
                // Corner nodes are fetched before the topology check, so non-plane elements are
                // fetched and then dropped.
                var nodes = element.GetCornerNodes();

                if (element.DaltedorTopology != DaltedorElementTopology.Plane)
                {
                    continue;
                }
                for (var i = 0; i < nodes.Length; i++)
                {
                    var commonElementsFirst = Model.ElementsInNode[nodes[i].Id];
                    // The last corner pairs with the first to close the loop; a quad A,B,C,D is
                    // checked as AB, BC, CD, DA.
                    var commonElementsSecond = i != (nodes.Length - 1) ? Model.ElementsInNode[nodes[i + 1].Id] : Model.ElementsInNode[nodes[0].Id];
                    var idCommonElements = commonElementsFirst.Intersect(commonElementsSecond).ToArray();
                    // The intersection always includes the element itself, so a length of 1 means
                    // no neighbour shares this edge. An interior edge gives 2.
                    if (idCommonElements.Length == 1)
                    {
                        result.Add(element.Id);
                        // Stopping at the first free edge adds each element exactly once.
                        break;
                    }
                }
            }
            return result.ToArray();
        }

        private int[] GetNodeIDs()
        {
            var result = new List<int>();
            foreach (var element in Model.Elements)
            {
                var nodes = element.GetCornerNodes();

                if (element.DaltedorTopology != DaltedorElementTopology.Plane)
                {
                    continue;
                }
                for (var i = 0; i < nodes.Length; i++)
                {
                    var commonElementsFirst = Model.ElementsInNode[nodes[i].Id];
                    var commonElementsSecond = i != (nodes.Length - 1) ? Model.ElementsInNode[nodes[i + 1].Id] : Model.ElementsInNode[nodes[0].Id];
                    var idCommonElements = commonElementsFirst.Intersect(commonElementsSecond).ToArray();
                    if (idCommonElements.Length == 1)
                    {
                        // Adds both ends of only the first free edge per element. Nodes shared by
                        // neighbouring elements can appear more than once because the list is not
                        // deduplicated.
                        result.Add(nodes[i].Id);
                        result.Add(i != (nodes.Length - 1) ? nodes[i + 1].Id : nodes[0].Id);
                        break;
                    }
                }
            }
            return result.ToArray();
        }
    }
}
