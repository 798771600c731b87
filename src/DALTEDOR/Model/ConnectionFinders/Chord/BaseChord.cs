/*
 * Holds a joint's chord as a set of shape elements and their IDs, along with the node IDs where
 * the chord and its can start and end, custom parameter overrides and a custom yield value.
 * Derived chord types supply height and width and may override the type, the parameter
 * calculation, the problem check, saving, loading and cloning. CalculateChordStartEndNodesId finds
 * the chord's end nodes from the model's node-to-element map. A brace can be checked for differing
 * section dimensions on either side of its joint with the chord. Save and LoadData must write and
 * read the same fields in the same order.
 */
using Common;
using Entity.Shapes;
using ModelInterface;
using ModelInterface.ConnectionFinders.Braces;
using ModelInterface.ConnectionFinders.Chords;
using ModelInterface.Elements;
using ModelInterface.Geometry;
using ModelInterface.Property;
using ModelInterface.Shape;
using DALTEDOR.Collections.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;


namespace DALTEDOR.Model.ConnectionFinders.Chord
{
    public abstract class BaseChord : IChord, ISaveModelItem, ISaveBase, ICloneable
    {

        /// <summary>
        /// Kept parallel with _elementsIds: every add in this class pushes an element here and its
        /// Id there, in the same order.
        /// </summary>
        private readonly List<IShapeElement> _elements = new List<IShapeElement>();
        private readonly List<int> _elementsIds = new List<int>();

        /// <summary>
        /// Can start and end node IDs; this class only saves, loads and clones them, and 0 means
        /// not found.
        /// </summary>
        public int CanStartNodeId;
        public int CanEndNodeId;

        public abstract double GetHeight();
        public abstract double GetWidth();

        public int ChordStartNodeId { get; set; }
        public int ChordEndNodeId { get; set; }
        public double CustomFy { get; set; }
        public bool IsCan { get; set; }

        public virtual ChordElementType Type
        {
            get { return ChordElementType.None; }
        }

        /// <summary>
        /// Returns the stored list itself rather than a copy, so adding through it does not touch
        /// ElementsIDs.
        /// </summary>
        public List<IShapeElement> Elements
        {
            get { return _elements; }
        }

        public List<int> ElementsIDs
        {
            get { return _elementsIds; }
        }

        public bool IsCustomParameters { get; set; }

        protected BaseChord()
        {            
        }

        /// <summary>
        /// Copies the elements in order and records each Id alongside; the caller's list object is
        /// not kept.
        /// </summary>
        protected BaseChord(List<IShapeElement> elements)
        {
            for (int i = 0; i <= elements.Count - 1; i++)
            {                
                Elements.Add(elements[i]);
                ElementsIDs.Add(elements[i].Id);
            }
        }

        public virtual bool IsConnectionProblematic()
        {
            return false;
        }

        public virtual string GetDescription()
        {
            return "";
        }

        public virtual void CalculateParameters(IModel model)
        {
        }

        /// <summary>
        /// Clears both lists before refilling so they stay the same length; stored start and end
        /// node IDs are not recalculated here.
        /// </summary>
        public void UpdateChordElements(List<IShapeElement> elements)
        {
            _elementsIds.Clear();
            _elements.Clear();
            for (int i = 0; i <= elements.Count - 1; i++)
            {
                Elements.Add(elements[i]);
                ElementsIDs.Add(elements[i].Id);
            }
        }

        /// <summary>
        /// An end is a node used by exactly one chord element, tested only when there are more than
        /// two distinct corner nodes. For elements 10 (nodes 1,2) and 11 (nodes 2,3), node 1
        /// becomes start, node 2 is in both and is skipped, and node 3 becomes end. A single
        /// two-node element uses its two nodes directly; fewer nodes, or no second lone node, leave
        /// 0.
        /// </summary>
        protected void CalculateChordStartEndNodesId(IModel model)
        {
            // Reset first so a stale pair does not survive when no ends are found.
            ChordStartNodeId = 0;
            ChordEndNodeId = 0;

            List<int> nodesIds = new List<int>();
            List<int> elsIds = new List<int>();
            for (int i = 0; i <= Elements.Count - 1; i++)
            {
                nodesIds.AddRange(Elements[i].GetCornerNodesIds());
                elsIds.Add(Elements[i].Id);
            }

            nodesIds = nodesIds.Distinct().ToList();

            if (nodesIds.Count > 2)
            {
                for (int i = 0; i <= nodesIds.Count - 1; i++)
                {
                    if (model.ElementsInNode[nodesIds[i]].Intersect(elsIds).Count() != 1)
                        continue;

                    if (ChordStartNodeId == 0)
                    {
                        ChordStartNodeId = nodesIds[i];
                    }
                    else
                    {
                        ChordEndNodeId = nodesIds[i];
                        break;
                    }
                }
            }
            else if (nodesIds.Count == 2)
            {
                ChordStartNodeId = nodesIds[0];
                ChordEndNodeId = nodesIds[1];
            }
        }

        /// <summary>
        /// Writes the element count and each element Id, then the flags and node IDs in the order
        /// LoadData reads them back.
        /// </summary>
        public virtual bool Save(System.IO.BinaryWriter binaryWriter)
        {
            binaryWriter.Write(Elements.Count);
            for (int i = 0; i <= Elements.Count - 1; i++)
            {
                binaryWriter.Write(Elements[i].Id);
            }

            binaryWriter.Write(IsCustomParameters);
            binaryWriter.Write(ChordStartNodeId);
            binaryWriter.Write(ChordEndNodeId);
            binaryWriter.Write(CustomFy);
            binaryWriter.Write(IsCan);
            binaryWriter.Write(CanStartNodeId);
            binaryWriter.Write(CanEndNodeId);

            return true;
        }

        public virtual bool LoadData(System.IO.BinaryReader bReader, IModel model)
        {
            int count = bReader.ReadInt32();

            for (int i = 0; i <= count - 1; i++)
            {
                // The Id is always read, so the stream stays aligned when the element is missing
                // or is not a shape element; such entries are dropped, and Elements can end up
                // shorter than the saved count.
                if (model.Elements.GetById(bReader.ReadInt32()) is IShapeElement el)
                {
                    Elements.Add(el);
                    ElementsIDs.Add(el.Id);
                }
            }

            IsCustomParameters = bReader.ReadBoolean();
            ChordStartNodeId = bReader.ReadInt32();
            ChordEndNodeId = bReader.ReadInt32();
            CustomFy = bReader.ReadDouble();
            IsCan = bReader.ReadBoolean();
            CanStartNodeId = bReader.ReadInt32();
            CanEndNodeId = bReader.ReadInt32();

            return true;
        }       

        /// <summary>
        /// Custom parameters win; otherwise the lowest material value among the chord elements is
        /// used, and 0 when there are none.
        /// </summary>
        public double GetChordAllowableStaticStress()
        {
            if (IsCustomParameters)
                return CustomFy;

            List<double> allowableStresses = new List<double>();

            for (int i = 0; i <= Elements.Count - 1; i++)
            {
                allowableStresses.Add(Elements[i].Property.Material.AllowbaleStaticStress66Percents());
            }

            if (allowableStresses.Count == 0)
                return 0;

            return allowableStresses.Min();
        }

        public virtual object Clone()
        {
            // Needs a parameterless constructor on the runtime type; the new lists hold the same
            // element objects as this chord.
            BaseChord chord = (BaseChord) Activator.CreateInstance(GetType());
            chord._elements.Clear();
            chord._elements.AddRange(Elements);
            chord._elementsIds.Clear();
            chord._elementsIds.AddRange(ElementsIDs);
            chord.ChordStartNodeId = ChordStartNodeId;
            chord.ChordEndNodeId = ChordEndNodeId;
            chord.IsCustomParameters = IsCustomParameters;
            chord.CustomFy = CustomFy;
            chord.IsCan = IsCan;
            chord.CanStartNodeId = CanStartNodeId;
            chord.CanEndNodeId = CanEndNodeId;

            return chord;
        }

        /// <summary>
        /// Lists the element IDs, for example IDs 5 and 7 give "Chord (#5, 7)", and no elements
        /// give "Chord (#)".
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Chord (#");
            for (int i = 0; i < ElementsIDs.Count; i++)
            {
                int id = ElementsIDs[i];
                sb.Append(i == 0 ? string.Format("{0}", id) : string.Format(", {0}", id));
            }

            sb.Append(")");
            return sb.ToString();
        }

        /// <summary>
        /// Only the first chord element sharing a corner node with the brace, and the first such
        /// node, are examined: the result is true only when exactly two chord elements meet there
        /// and their sections differ.
        /// </summary>
        public bool IsDifferentJointProperties(IModel model, IBrace brace)
        {
            if (Elements.Count <= 1 || brace == null)
                return false;

            for (int i = 0; i < Elements.Count; i++)
            {
                int[] commonNodes = Elements[i].GetCornerNodesIds().Intersect(brace.Element.GetCornerNodesIds()).ToArray();
                if (commonNodes.Length == 0)
                    continue;

                List<IElement> connectedElements = model.Elements.GetEntities(model.ElementsInNode[commonNodes[0]].Intersect(ElementsIDs).ToList());
                // элементов в точке соединения пики и хорды должно быть двое, иначе тогда остальные двое принадлежат раскосам.

                if (connectedElements.Count != 2)
                {
                    return false;
                }

                return !AreSameParameters(connectedElements[0].Property, connectedElements[1].Property);
            }

            return false;
        }

        /// <summary>
        /// Same only when both shapes implement IFemapDimensions and their dimension arrays match
        /// in length and in every entry; a missing or other shape counts as different, which makes
        /// IsDifferentJointProperties return true.
        /// </summary>
        private bool AreSameParameters(IProperty prop1, IProperty prop2)
        {
            IShapedProperty sp1 = prop1 as IShapedProperty;
            IShapedProperty sp2 = prop2 as IShapedProperty;
            if (sp1?.ShapeA == null || sp2?.ShapeA == null)
                return false;

            IFemapDimensions shape1 = sp1?.ShapeA as IFemapDimensions;
            IFemapDimensions shape2 = sp2?.ShapeA as IFemapDimensions;

            if (shape1 != null && shape2 != null)
            {
                double[] pa = shape1.GetDimensions();
                double[] pb = shape2.GetDimensions();

                if (pa.Length != pb.Length)
                    return false;

                for (int i = 0; i < pa.Length; i++)
                {
                    if(pa[i].IsNotEqual(pb[i]))
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }
        
    }
}
