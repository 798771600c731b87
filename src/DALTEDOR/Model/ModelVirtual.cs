using System;
using System.Collections.Generic;
using System.Linq;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.Collections.Collections;
using Common;
using Entity;
using DALTEDOR.FEM;
using ModelInterface;
using ModelInterface.Elements;
using ModelInterface.Material;
using ModelInterface.Node;
using ModelInterface.Property;
using ModelInterface.Selection;
using SharedResources.Message;
using ModelInterface.Constraint;
using DALTEDOR.Collections.Collections.Entity;
using ModelInterface.Fem_Load;
using Entity.Props;
using DALTEDOR.Model.Selection;

namespace DALTEDOR.Model
{
    public class ModelVirtual : FemModel
    {
        /// <summary>
        /// Parsed form of one file line, kept only until the model collections are built from it.
        /// </summary>
        private class ElementVirtual
        {
            public int Id { get; set; }
            public int PropertyId { get; set; }
            public int MaterialId { get; set; }
            public List<int> NodesId { get; set; } = new List<int>();
            public ElementTopology Topology { get; set; }
        }

        public ModelVirtual()
        {
        }

        /// <summary>
        /// Any error text from reading is discarded; read failures only show up as an empty model.
        /// </summary>
        public ModelVirtual(string fileName)
        {
            var errMessage = "";
            ReadAllFromFile(fileName, ref errMessage);
        }

        /// <summary>
        /// Returns false with errMessage set when the file does not exist; on a parse or build
        /// exception it logs and returns false, leaving errMessage unchanged.
        /// </summary>
        public bool ReadAllFromFile(string fileName, ref string errMessage)
        {
            try
            {
                var elementVirtualList = new List<ElementVirtual>();
                if (System.IO.File.Exists(fileName))
                {
                    using (System.IO.StreamReader sr = new System.IO.StreamReader(fileName))
                    {
                        while (!sr.EndOfStream)
                        {
                            var line = sr.ReadLine();
                            if (line != null)
                                elementVirtualList.Add(GetElementFromLine(line));
                        }
                    }
                    // Nodes and properties must exist before AddElements, which looks both up by
                    // id, and SetElementsInNode needs the finished elements.
                    AddNodes(elementVirtualList);
                    AddMaterials(elementVirtualList);
                    AddProperties(elementVirtualList);
                    AddElements(elementVirtualList);
                    AddFemLoads();
                    AddConstraints();
                    SetElementsInNode();
                    return true;
                }
                errMessage = string.Format(SharedResources.Properties.Resources.FileFailedToRead, fileName);
                return false;
            }
            catch (Exception ex)
            {
                DALTEDOR.ApplicationLevel.Logger.Log(ex);
                return false;
            }
            finally
            {
            }
        }

        void AddFemLoads()
        {
            // Loads get ids 1 to 100 and titles "Test 0" to "Test 99".
            const int count = 100;
            for (int i = 0; i < count; i++)
            {
                FemapLoads.Add(new FemLoad(i + 1, "Test " + i, ""));
            }
        }

        void AddConstraints()
        {
            const int count = 100;
            for (int i = 0; i < count; i++)
            {
                Constraints.Add(new global::Entity.Constraint.Constraint(i+1, "Test " + i, ""));
            }
        }

        /// <summary>
        /// Fields are element id, property id, material id, topology code and node count, then node
        /// ids; Convert.ToInt32 throws on a non-numeric field, which ends the whole read.
        /// </summary>
        ElementVirtual GetElementFromLine(string line)
        {
            var split = line.Split('\t');
            var elId = Convert.ToInt32(split[0]);
            var propId = Convert.ToInt32(split[1]);
            var matId = Convert.ToInt32(split[2]);
            var topology = Convert.ToInt32(split[3]);
            var nodesCount = Convert.ToInt32(split[4]);
            var elementVirtual = new ElementVirtual
            {
                Id = elId,
                PropertyId = propId,
                MaterialId = matId,
                Topology = (ElementTopology)topology
            };
            // The last field is never read as a node: for "1\t2\t3\t4\t2\t10\t11\t" the split
            // gives 8 fields, i runs over 5 and 6, and nodes 10 and 11 are taken while the
            // trailing empty field is skipped.
            for (int i = 5; i < split.Length - 1; i++) elementVirtual.NodesId.Add(Convert.ToInt32(split[i]));

            // A mismatch between the declared count and the parsed node ids only prints a warning;
            // the element is still kept.
            if (nodesCount != elementVirtual.NodesId.Count) Console.WriteLine($"element with {elementVirtual.Id} - warning (different nodes count)");
            return elementVirtual;
        }

        bool AddNodes(List<ElementVirtual> elementVirtualList)
        {
            Nodes.Clear();
            // GroupBy keeps the first occurrence of each id in file order, so node ids are unique
            // and ordered by first use.
            var uniqueNodesId = elementVirtualList.SelectMany(s => s.NodesId).GroupBy(nid => nid).Select(g => g.First()).ToList();
            var xyz = new double[3];
            // Every node is placed at (0, 0, 0), and its last argument is its position in the
            // unique-id list.
            var listNodes = uniqueNodesId.Select((t, i) => new Node(t, xyz[0], xyz[1], xyz[2], i)).ToList();
            Nodes.AddRange(listNodes.Cast<INode>().ToList());
            SharedResources.Message.Msg.Important(SharedResources.Message.Msg.Format(SharedResources.Properties.Resources.NodesWereRead, Nodes.Count.ToString()), false);
            return true;
        }

        void AddMaterials(List<ElementVirtual> elementVirtualList)
        {
            Materials.Clear();
            var uniqueMaterialsId = elementVirtualList.Select(s => s.MaterialId).GroupBy(id => id).Select(g => g.First()).ToArray();
            var prop = new double[7];
            // The material's name index is its position in the unique list, not its id, and all
            // seven values are zero.
            var listMaterials = uniqueMaterialsId.Select((t, i) => new global::Entity.Material(t, $"VirtualMaterial - {i}", prop)).ToList();
            Materials.AddRange(listMaterials.Cast<IMaterial>().ToList());
            SharedResources.Message.Msg.DefaultMessage(SharedResources.Message.Msg.Format(SharedResources.Properties.Resources.MaterialsWereRead, Materials.Count.ToString()), false);
        }

        void AddProperties(List<ElementVirtual> elementVirtualList)
        {
            Properties.Clear();
            var uniquePropsId = elementVirtualList.Select(s => s.PropertyId).GroupBy(id => id).Select(g => g.First()).ToArray();
            // Every property becomes a solid property, whatever its elements' topology.
            var listProperties = uniquePropsId.Select((t, i) => new FemSolid(t, $"VirtualProperty - {i}", "")).Cast<IProperty>().ToList();
            Properties.AddRange(listProperties);
            SharedResources.Message.Msg.DefaultMessage(SharedResources.Message.Msg.Format(SharedResources.Properties.Resources.PropertiesWereRead, Properties.Count.ToString()), false);
        }

        void AddElements(List<ElementVirtual> elementVirtualList)
        {
            Elements.Clear();
            // nofel is the element's running position in the file, passed alongside its id.
            var nofel = 0;
            var listElements = new List<IElement>();
            for (int i = 0; i < elementVirtualList.Count; i++)
            {
                // Every property id in the records was added in AddProperties, so this lookup
                // finds a match.
                var prop = Properties.FirstOrDefault(p => p.Id == elementVirtualList[i].PropertyId);
                var fel = new global::Entity.Elements.FemElement(elementVirtualList[i].Id, nofel, elementVirtualList[i].Topology, prop, GetElementNodes(elementVirtualList[i].NodesId.ToArray(), Nodes));
                listElements.Add(fel);
                nofel++;
            }
            Elements.AddRange(listElements);
            SharedResources.Message.Msg.Important(SharedResources.Message.Msg.Format(Convert.ToString(SharedResources.Properties.Resources.ElementsWereRead), Elements.Count.ToString()), false);
        }

        /// <summary>
        /// Node ids not found in the collection are dropped, and the remaining nodes keep their
        /// order; for ids {10, 99, 11} with no node 99, the result is [node 10, node 11].
        /// </summary>
        private static INode[] GetElementNodes(int[] elNodes, ICollectionId<INode> nodes)
        {
            var countNodes = elNodes.Count(t => nodes.GetById(t) != null);

            var cfNodes = new INode[countNodes];
            var idx = 0;
            foreach (var nodeId in elNodes.Where(nodeId => nodes.GetById(nodeId) != null))
            {
                cfNodes[idx] = nodes.GetById(nodeId);
                idx++;
            }
            return cfNodes;
        }

        void SetElementsInNode()
        {
            // The index is built only once; if it already exists, later calls leave it unchanged.
            if (ElementsInNode != null) return;
            // The array is indexed directly by node id, so its size is the largest id plus one,
            // and slots for unused ids stay null.
            ElementsInNode = new List<int>[Nodes.MaximumId + 1];

            foreach (var node in Nodes)
            {
                ElementsInNode[node.Id] = new List<int>();
            }

            foreach (var element in Elements)
            {
                if (element.Nodes == null) continue;
                var elementId = element.Id;
                foreach (var node in from node in element.Nodes select node.Id)
                {
                    // Element nodes came from Nodes through GetById, so each id here has a list
                    // created in the loop above.
                    ElementsInNode[node].Add(elementId);
                }
            }
        }
    }
}
