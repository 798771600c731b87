/*
 * Selects the flat (plane-topology) elements that lie in the same plane orientation as a set of
 * seed elements, and returns them or their nodes. The seeds in ElementsIds are resolved through
 * Model.Elements, and only plane elements among them are kept. When SelectAllPaltesWithNormals is
 * true, the whole model is scanned for plane elements whose normal is parallel to any seed normal.
 * Otherwise, AttachedElements grows a region outward from each seed through shared nodes.
 * Tolerance, that flag and ElementsIds also drive Save, LoadData, Equals, Clone and Edit, so each
 * of those methods must list the same members.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common;
using CommonInterfaces;
using ModelInterface;
using ModelInterface.Elements;
using ModelInterface.Node;
using ModelInterface.Selection;
using SharedResources;

namespace DALTEDOR.Model.Selection
{
    public class ConditionPlanesOfElements : ConditionBase, IEditable, ICloneable
    {
        /// <summary>
        /// Seed element ids. Null is allowed and is treated as no seeds by selection, saving and
        /// equality.
        /// </summary>
        public int[] ElementsIds { get; set; }    

        public override ConditionType Type { get=> ConditionType.PlanesOfElements;  }
        /// <summary>
        /// Largest angle difference accepted by IsNormalEqual; the angle comes from
        /// AngleBetweenVectorsInDegrees, so this is in degrees.
        /// </summary>
        public double Tolerance { get; set; }=1;
        /// <summary>
        /// True picks matching plates anywhere in the model; false picks only plates connected to a
        /// seed through shared nodes.
        /// </summary>
        public bool SelectAllPaltesWithNormals { get; set; } = true;

        public ConditionPlanesOfElements(IModel model) : base(model) { }

        public ConditionPlanesOfElements(IModel model, ConditionOperation operation, int[] plateElementIds) : base(model)
        {
            ElementsIds = plateElementIds;
            Operation = operation;
        }

        public override int[] Entities(MeshType meshType, EntityIndexSelector entitySelector, IRecognitionTools recognitionTools)
        {
            // Node mode reuses the element selection, so both modes agree on which plates count.
            return meshType == MeshType.Element ? 
                GetElementIDs() : 
                GetNodeIDs();
        }

        private int[] GetNodeIDs()
        {
            var nodeIds = new List<int>();
            var elementIds = GetElementIDs();
            foreach (var id in elementIds)
            {
                // Node ids are appended element by element with no merging.
                nodeIds.AddRange(Model.Elements.GetById(id).Nodes.Select(node => node.Id));
            }

            return nodeIds.ToArray();
        }

        private int[] GetElementIDs()
        { 
            // A set, because seeds, global matches and grown regions can name the same element
            // more than once.
            var ids = new HashSet<int>();

            if (ElementsIds == null)
                return ids.ToArray();

            // GetById may yield null, and null?.DaltedorTopology is null, so missing ids drop out
            // here; the cast relies on every plane element implementing IFaceElement.
            var elements=ElementsIds.
                Select(id => Model.Elements.GetById(id))
                .Where(e => e?.DaltedorTopology == DaltedorElementTopology.Plane).Cast<IFaceElement>().ToArray();
            
            // Seeds that are planes are always in the result, whichever mode runs below.
            foreach (var faceElement in elements)
            {
                ids.Add(faceElement.Id);
            }

            if (SelectAllPaltesWithNormals)
            {
                // Seed normals are computed once, not once per model element.
                var normals = elements.Select(e => e.GetNormal()).ToArray();
                foreach (var element in Model.Elements.Where(e => e?.DaltedorTopology == DaltedorElementTopology.Plane).Cast<IFaceElement>())
                {
                    if(ids.Contains(element.Id))
                        continue;

                    // Opposite normals also match, because IsNormalEqual accepts 180 degrees.
                    if (normals.Any(n => IsNormalEqual(element.GetNormal(), n)))
                    {
                        ids.Add(element.Id);
                    }
                }
            }
            else
            {
                foreach (var element in elements)
                {
                    // Fresh checked sets for each seed, so two seeds may walk over the same
                    // plates; the ids set removes the repeats.
                    var attachedElements = AttachedElements(element, element.GetNormal(), new HashSet<int>() { element.Id }, new HashSet<int>());
                    foreach (var elementId in attachedElements)
                    {
                        ids.Add(elementId);
                    }
                }
            }

            return ids.ToArray();
        }

        /// <summary>
        /// Depth-first walk over plane elements that share a node and are parallel to normal, which
        /// is always the seed's normal rather than the neighbour's. The two sets are shared and
        /// changed across all recursive calls, and the start element is not yielded. Because the
        /// method is an iterator, nothing runs until the caller enumerates it.
        /// </summary>
        private IEnumerable<int> AttachedElements(IFaceElement element, double[] normal, HashSet<int> checkedElemensts, HashSet<int> checkedNodes)
        {
            // Nodes already visited are skipped, so each node's element list is read at most once
            // per walk.
            var nodes = element.Nodes.Where(n => !checkedNodes.Contains(n.Id)).ToArray();
            var elements = nodes
                .SelectMany(n => n.Elements)
                .Distinct()
                .Where(e => !checkedElemensts.Contains(e.Id) && e.DaltedorTopology == DaltedorElementTopology.Plane)
                .Cast<IFaceElement>()
                .Where(fe => IsNormalEqual(normal, fe.GetNormal()))
                .ToList();

            // Nodes are marked only after their neighbours have been collected above.
            foreach (var node in nodes)
            {
                checkedNodes.Add(node.Id);
            }
            
            foreach (var faceElement in elements)
            {
                // Marked before recursing so that deeper calls do not come back to this element.
                checkedElemensts.Add(faceElement.Id);

                var attachedElements = AttachedElements(faceElement, normal, checkedElemensts, checkedNodes);
                foreach (var id in attachedElements)
                {
                    yield return id;
                }

                // Descendants are yielded before the element itself.
                yield return faceElement.Id;
            }
        }

        private bool IsNormalEqual(double[] normal, double[] n)
        {
            var angle = Vector.AngleBetweenVectorsInDegrees(normal, n);
            // Checking both 0 and ±180 makes a flipped normal count as the same plane orientation.
            return angle.IsEqual(0, Tolerance) || angle.IsEqual(180, Tolerance) || angle.IsEqual(-180, Tolerance);
        }

        private string GetPlaneDesctription()
        {
            // A null or empty seed list is described as an empty surface.
            if ((ElementsIds?.Length??0)==0)
                return OperationToString + " surface (empty)";

            return ElementsIds.Length>1 
                ? $"{OperationToString} surface of {ElementsIds.Length} elements" 
                : $"{OperationToString} surface of element {ElementsIds.First()}";
        }

        public override string GetDescription(bool skipFirstSign, IRecognitionTools recognitionTools)
        {
            return GetPlaneDesctription();
        }

        public override string GetItemDescription(bool skipFirstSign, IRecognitionTools recognitionTools)
        {
            return GetDescription(skipFirstSign, recognitionTools);
        }

        public override void Edit(ICondition condition)
        {
            if (condition is ConditionPlanesOfElements cond)
            {
                Operation = cond.Operation;
                Tolerance = cond.Tolerance;   
                // The same array instance is kept, not a copy.
                ElementsIds = cond.ElementsIds;
                SelectAllPaltesWithNormals = cond.SelectAllPaltesWithNormals;
            }   
        }

        public override object Clone()
        {
            // ElementsIds is assigned by reference, so the clone and the source share one array.
            return new ConditionPlanesOfElements(Model)
            {
                Operation = Operation,
                Tolerance = Tolerance,
                ElementsIds = ElementsIds,
                SelectAllPaltesWithNormals=SelectAllPaltesWithNormals
            };
        }

        public void Edit(IEditable source)
        {
            // A source that is not an ICondition becomes null, and the pattern test in Edit then
            // leaves this object unchanged.
            Edit(source as ICondition);
        }

        /// <summary>
        /// Reads in the same order that Save writes: base data, Tolerance, flag, count, then ids. A
        /// saved null comes back as an empty array.
        /// </summary>
        public override bool LoadData(BinaryReader binaryReader)
        {
            base.LoadData(binaryReader);
            Tolerance=binaryReader.ReadDouble();
            SelectAllPaltesWithNormals = binaryReader.ReadBoolean();
            var count = binaryReader.ReadInt32();
            ElementsIds=new int[count];
            for (int i = 0; i < count; i++)
            {
               ElementsIds[i]= binaryReader.ReadInt32();
            }

            return true;
        }

        public override bool Save(BinaryWriter binaryWriter)
        {
            base.Save(binaryWriter);
            binaryWriter.Write(Tolerance);
            binaryWriter.Write(SelectAllPaltesWithNormals);
            // Null is stored as count 0 so that LoadData can always read a count.
            if (ElementsIds == null)
            {
                binaryWriter.Write(0);
            }
            else
            {
                binaryWriter.Write(ElementsIds.Length);
                foreach (var id in ElementsIds)
                {
                    binaryWriter.Write(id);
                }
            }
            return true;
        }

        public override bool Equals(object obj)
        {
            if(!base.Equals(obj))
                return false;
           
            var other = obj as ConditionPlanesOfElements;
           
            // A null or different-type obj makes other null, and the comparison then returns
            // false.
            if(other?.Tolerance!=Tolerance)
                return false;
            if (other?.SelectAllPaltesWithNormals != SelectAllPaltesWithNormals)
                return false;

            if ((other.ElementsIds?.Length ?? 0) != (ElementsIds?.Length ?? 0))
                return false;

            // Order-insensitive: {3,7} equals {7,3} because lengths match and each id is found in
            // the other's set.
            var set=new HashSet<int>(other.ElementsIds ?? new int[0]);
            if (!(ElementsIds ?? new int[0]).All(id => set.Contains(id)))
                return false;

            return true;
        }
    }
}
