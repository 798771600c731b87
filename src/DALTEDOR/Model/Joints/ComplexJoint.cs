/*
 * ComplexJoint records, for one node, which elements meet there and the joint type each
 * contributes, held as IJointData entries in Elements. That list is the shared state: the
 * index-paired constructor or LoadData fills it, Update prunes it against a model, and the query
 * methods read it to report a uniform type, descriptions for a chosen set of element ids, or a
 * topology-level JointType. Save writes, and LoadData reads, the same layout: an entry count, then
 * id, type as int and modified flag for each entry. LoadData appends, so it expects an empty list
 * such as the one from ComplexJoint(nodeId).
 */
using ModelInterface;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace DALTEDOR.Model.Joints
{
    public class ComplexJoint : ModelInterface.Joint_Finder.IComplexJoint
    {
        public int NodeId { get; set; }
        public List<IJointData> Elements { get; } = new List<IJointData>();
        public bool UserDefined { get; set; }
        /// <summary>
        /// Joins the resource label and the id, for example "&lt;label&gt; = 7" for node 7.
        /// </summary>
        public string NodalDescription => SharedResources.Properties.Resources.Report_NodeID + " = " + NodeId;
        public ModelInterface.Node.Location Location { get; set; } = new ModelInterface.Node.Location();
        public ComplexJoint(int nodeId)
        {
            this.NodeId = nodeId;

        }

        /// <summary>
        /// The two lists are paired by index, so elementTypes needs at least as many items as
        /// elementIds or the indexer throws; every entry starts with Modified false.
        /// </summary>
        public ComplexJoint(int nodeId, IReadOnlyList<int> elementIds, IReadOnlyList<ElementJointType> elementTypes, bool userDefined)
        {
            this.NodeId = nodeId;
            for (int i = 0; i < elementIds.Count; i++)
            {
                this.Elements.Add(new JointData(elementIds[i], elementTypes[i], false));
            }
            this.UserDefined = userDefined;
        }

        /// <summary>
        /// An empty joint is not single-typed, one entry always is, and otherwise each type is
        /// compared with the first entry's.
        /// </summary>
        public bool IsSingleType()
        {
            if (this.Elements.Count == 0)
            {
                return false;
            }
            if (this.Elements.Count == 1)
            {
                return true;
            }
            var elementJointType = this.Elements.First().Type;
            return this.Elements.All(elementType => elementJointType == elementType.Type);
        }

        public ElementJointType GetSingleType()
        {
            if (this.Elements.Count == 0)
            {
                // An empty joint reports None as its type, the same value used as the "no type"
                // marker elsewhere in this class.
                return ElementJointType.None;
            }
            // Only the first entry is read, so the result means "the" type only when IsSingleType
            // holds.
            return this.Elements.First().Type;
        }

        public string GetSingleTypeDescription()
        {
            if (this.Elements.Count == 0)
            {
                return "None";
            }
            return this.Elements.First().GetTypeDescription();
        }

        public int[] GetElementIds()
        {
            return this.Elements.Select(pair => pair.Id).ToArray();
        }

        /// <summary>
        /// Writes four bytes for the count, then per entry an int id, an int type and a one-byte
        /// bool, which is the exact order LoadData reads; it returns true in every case that does
        /// not throw.
        /// </summary>
        public bool Save(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(this.Elements.Count);

            foreach (var elementType in this.Elements)
            {
                binaryWriter.Write(elementType.Id);
                binaryWriter.Write((int)elementType.Type);
                binaryWriter.Write(elementType.Modified);
            }
            return true;
        }

        public bool LoadData(BinaryReader binaryReader)
        {
            // A stream that ends before count entries are read makes BinaryReader throw
            // EndOfStreamException, leaving the entries read so far in Elements.
            var count = binaryReader.ReadInt32();

            for (var i = 0; i < count; i++)
            {
                var idType = binaryReader.ReadInt32();
                var elementJointType = (ElementJointType)binaryReader.ReadInt32();
                var modified = binaryReader.ReadBoolean();

                // Entries are appended, so loading into a joint that already has entries keeps the
                // old ones alongside the loaded ones.
                this.Elements.Add(new JointData(idType, elementJointType, modified));
            }
            return true;
        }


        public bool IsModified()
        {
            // True as soon as any one entry is flagged modified; false for an empty joint.
            return this.Elements.Any(elementJoint => elementJoint.Modified);
        }

        public object Clone()
        {
            // The copy takes NodeId and a clone of each entry; the cast means every entry's Clone
            // must return a JointData.
            var newJoint = new ComplexJoint(NodeId);
            foreach (var iJointData in Elements)
            {
                newJoint.Elements.Add((JointData)iJointData.Clone());
            }
            return newJoint;
        }

        /// <summary>
        /// Only entries whose Id is in elemIDs are considered; a type conflict or no match gives "
        /// ", and inScopes wraps a single result as, for example, "[3D] " with a trailing space.
        /// </summary>
        public string GetSingleTypeOnElementsDescription(List<int> elemIDs, bool inScopes)
        {
            ElementJointType elementJointType = ElementJointType.None;
            IJointData elementPair = null;

            foreach (var iJointData in Elements)
            {
                if (elemIDs.Contains(iJointData.Id))
                {
                    // ElementJointType.None serves as the "nothing seen yet" marker, so an
                    // entry whose own type is None never fixes the type and is skipped in the
                    // comparison.
                    if (elementJointType == ElementJointType.None)
                    {
                        elementJointType = iJointData.Type;
                        elementPair = iJointData;
                    }
                    else if (elementJointType != iJointData.Type)
                    {
                        return " ";
                    }
                }
            }
            if (elementPair != null)
            {
                return inScopes ? "[" + elementPair.GetTypeDescription() + "] " : elementPair.GetTypeDescription();
            }
            else
            {
                return " ";
            }
        }

        /// <summary>
        /// Returns the bare description when every selected entry shares a type, and an empty
        /// string when no entry is selected.
        /// </summary>
        public string GetTypeOnElementsDescription(List<int> elemIDs)
        {
            ElementJointType elementJointType = ElementJointType.None;
            IJointData elementPair = null;
            StringBuilder elem_type_string = new StringBuilder();
            foreach (var iJointData in Elements)
            {
                if (elemIDs.Contains(iJointData.Id))
                {
                    if (elementJointType == ElementJointType.None)
                    {
                        elementJointType = iJointData.Type;
                        elementPair = iJointData;
                        // The first selected entry is always listed; later entries are listed only
                        // when their type differs from that first type.
                        elem_type_string.Append(iJointData.Id.ToString() + "[" + iJointData.GetTypeDescription() + "] ");
                    }
                    else if (elementJointType != iJointData.Type)
                    {
                        elem_type_string.Append(iJointData.Id.ToString() + "[" + iJointData.GetTypeDescription() + "] ");
                        // Clearing the pair makes the method return the per-element list, e.g.
                        // "12[2Dy] 15[3D] ", instead of a single description once two types differ.
                        elementPair = null;
                    }
                }
            }
            if (elementPair != null)
            {
                return elementPair.GetTypeDescription();
            }
            else
            {
                return elem_type_string.ToString();
            }
        }




        /// <summary>
        /// The count checks look at the whole list, not the selection, so a one-entry joint gives
        /// true even if its id is not in elemIDs, and a selection matching nothing also gives true.
        /// </summary>
        public bool IsSingleTypeOnSelection(List<int> elemIDs)
        {
            if (this.Elements.Count == 0)
            {
                return false;
            }
            if (this.Elements.Count == 1)
            {
                return true;
            }
            ElementJointType elementJointType = ElementJointType.None;
            foreach (var iJointData in Elements)
            {
                if (elemIDs.Contains(iJointData.Id))
                {
                    if (elementJointType == ElementJointType.None)
                    {
                        elementJointType = iJointData.Type;
                    }
                    else if (elementJointType != iJointData.Type)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        public ElementJointType GetElementType(int id)
        {
            // With no entry for the id, FirstOrDefault yields the enum's default, the value
            // numerically 0.
            return this.Elements.Where(element => element.Id == id).Select(element => element.Type).FirstOrDefault();
        }

        /// <summary>
        /// Update joint in current joint
        /// </summary>
        public void Update(IModel model)
        {
            // A node that is gone from the model leaves the entries untouched.
            var node = model.Nodes.GetById(NodeId);
            if (node == null)
            {
                return;
            }
            // ElementsInNode is indexed by this node's id; the set gives constant-time membership
            // tests in the loop below.
            var elementsInNode = new HashSet<int>(model.ElementsInNode[NodeId]);
            var elementsToRemove = new List<int>();
            // Collects positions of entries whose element no longer exists or no longer touches
            // this node.
            for (var i = 0; i < this.Elements.Count; i++)
            {
                if (model.Elements.GetById(Elements[i].Id) == null || !elementsInNode.Contains(Elements[i].Id))
                {
                    elementsToRemove.Add(i);
                }
            }
            elementsToRemove.Sort();
            // Removing from the highest position down keeps the remaining positions valid; with
            // positions 1 and 3 out of five, index 3 goes first, then 1, so the original entries
            // 0, 2 and 4 remain.
            for (int i = elementsToRemove.Count - 1; i >= 0; i--)
            {
                this.Elements.RemoveAt(elementsToRemove[i]);
            }
            // A single remaining element does not form a joint unless it is a free (beam end) entry, so
            // the list is emptied.
            if (Elements.Count == 1 && Elements[0].Type != ElementJointType.Free)
            {
                Elements.Clear();
            }
        }

        /// <summary>
        /// Get joint type from topology (not detail joint type)
        /// </summary>
        public JointType GetJointTypeTopology()
        {
            // An empty joint has no topology type.
            if (this.Elements.Count == 0)
            {
                return JointType.None;
            }
            // The checks run in order and each needs every element to match, so a mix across
            // groups, such as 2Dy with 3D, falls through to None.
            if (this.Elements.All(e => e.Type == ElementJointType.Free))
            {
                return JointType.Free;
            }
            if (this.Elements.All(e => e.Type == ElementJointType.UserDefined))
            {
                return JointType.UserDefined;
            }
            if (this.Elements.All(e => Is2DJoint(e.Type)))
            {
                return JointType.Joint2D;
            }
            if (this.Elements.All(e => Is3DJoint(e.Type)))
            {
                return JointType.Joint3D;
            }
            if (this.Elements.All(e => e.Type == ElementJointType.BeamPlate))
            {
                return JointType.PlateJoint;
            }
            if (this.Elements.All(e => e.Type == ElementJointType.Joint1D))
            {
                return JointType.Joint1D;
            }
            return JointType.None;
        }

        /// <summary>
        /// The 2D group covers the three Joint2D axes and the three Plate2D axes, so a joint mixing
        /// Joint2Dy and Plate2Dz still counts as Joint2D.
        /// </summary>
        private static bool Is2DJoint(ElementJointType type)
        {
            return type == ElementJointType.Joint2Dy || type == ElementJointType.Joint2Dz || type == ElementJointType.Joint2Du || type == ElementJointType.Plate2Dy || type == ElementJointType.Plate2Dz || type == ElementJointType.Plate2Du;
        }

        private static bool Is3DJoint(ElementJointType type)
        {
            // Joint3D and Plate3D together form the 3D group.
            return type == ElementJointType.Joint3D || type == ElementJointType.Plate3D;
        }

        public bool IsEqual(ComplexJoint inputJoint)
        {
            // inputJoint must not be null; the id test dereferences it first.
            if (this.NodeId != inputJoint.NodeId)
            {
                return false;
            }
            if (this.Elements.Count != inputJoint.Elements.Count)
            {
                return false;
            }
            // Each entry here needs some IsEqual partner in inputJoint; partners are not used up,
            // so with equal counts [A, A] and [A, B] compare as equal.
            foreach (var jointData in this.Elements)
            {
                bool elementClear = false;
                foreach (var jointDataC in inputJoint.Elements)
                {
                    if (!jointData.IsEqual(jointDataC))
                    {
                        continue;
                    }
                    elementClear = true;
                    break;
                }
                if (!elementClear)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
