/*
 * Filters model elements by the cross-section shape of their shaped property. The selection is a
 * set of zero-based ids. It can come from a shape-family mask, from a list of indexes given to
 * SetSelectedObject, from another condition through Edit, or from a stream through LoadData.
 * Entities adds NastranShapeShift to each id and compares the sum with the integer value of the
 * property's ShapeA type, so id 2 matches type code 18. GetItemsTitles and GetCheckedItems provide
 * the titles and a checked flag for each one, and Save and LoadData must keep the same field order
 * for the data to load back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SharedResources.Properties;
using ModelInterface;
using ModelInterface.Shape;
using ModelInterface.Property;
using ModelInterface.Selection;

namespace DALTEDOR.Model.Selection
{
    /// <summary>
    /// Selects elements whose property's primary shape matches one of the chosen shape ids. The ids
    /// are zero-based positions in PropertyShapesTitles.
    /// </summary>
    public class ConditionNxPropertyShape : ConditionBase, IConditionPropertyShape
    {
        /// <summary>
        /// A title's index in this array is its id. The array length, 20, sizes GetCheckedItems and
        /// GetItemsIds and bounds the lookup in GetSingleItemDescription.
        /// </summary>
        private static readonly string[] PropertyShapesTitles = { "1..Rod", "2..Tube", "3..L", "4..I", "5..Chan", "6..T", "7..Box", "8..Bar", "9..Cross", "10..H", "11..T1", "12..I1", "13..Chan1", "14..Z", "15..Chan2", "16..T2", "17..Box1", "18..Hexa", "19..Hat", "20..Hat1"};
        /// <summary>
        /// Offset between a stored id and the shape type code it matches in Entities; id 0 pairs
        /// with code 16.
        /// </summary>
        private const int NastranShapeShift = 16;
        /// <summary>
        /// Selected shape ids. Duplicates are kept, and each extra copy adds the matching element
        /// id one more time in Entities.
        /// </summary>
        private int[] _objectIDs;
        /// <summary>
        /// Only saved, loaded and copied by Clone; no selection step reads it.
        /// </summary>
        private int _componentId;

        public override bool Editable
        {
            get { return true; }
        }

        public override ConditionType Type
        {
            get { return ConditionType.PropertyShapes; }
        }

        public ConditionNxPropertyShape(IModel model) : base(model)
        {
        }

        /// <summary>
        /// Keeps the caller's array itself rather than a copy, so later changes the caller makes to
        /// that array change this condition.
        /// </summary>
        public ConditionNxPropertyShape(IModel model, ConditionOperation operation, int[] objectIDs) : base(model)
        {
            SetOperation(operation);
            _objectIDs = objectIDs;
        }

        /// <summary>
        /// Builds the id set from shape-type codes less one for each flagged family. A value v is
        /// stored as v - 16 + 1, so Rod's 15 becomes 0 and Tube's 16 becomes 1. Several families can
        /// be combined, and no flags gives an empty set.
        /// </summary>
        public ConditionNxPropertyShape(IModel model, ConditionOperation operation, ShapeFamily shapeFamily) : base(model)
        {
            SetOperation(operation);
            var objectIDs = new List<int>();
            if (shapeFamily.HasFlag(ShapeFamily.CircularBar))
                objectIDs.Add(15);
            if (shapeFamily.HasFlag(ShapeFamily.CircularTube))
                objectIDs.AddRange(new[] { 16 });
            if (shapeFamily.HasFlag(ShapeFamily.Ibeam))
                objectIDs.AddRange(new[] { 18, 24, 26 });
            if (shapeFamily.HasFlag(ShapeFamily.TeeShape))
                objectIDs.AddRange(new[] { 20, 25, 30 });
            if (shapeFamily.HasFlag(ShapeFamily.RectangularTube))
                objectIDs.AddRange(new[] { 21, 31 });
            if (shapeFamily.HasFlag(ShapeFamily.Angle))
                objectIDs.Add(17);
            if (shapeFamily.HasFlag(ShapeFamily.RectangularBar))
                objectIDs.AddRange(new[] { 22 });
            if (shapeFamily.HasFlag(ShapeFamily.Channel))
                objectIDs.AddRange(new[] { 19, 27, 29 });
            // Trace for CircularTube plus Angle: the list is {16, 17} and is stored as {1, 2}.
            _objectIDs = objectIDs.Count > 0 ? objectIDs.Select(val => val - NastranShapeShift + 1).ToArray() : new int[] { };
        }

        private void SetOperation(ConditionOperation operation)
        {
            Operation = operation;
        }

        public override bool AllSelected(MeshType meshType, IRecognitionTools recognitionTools)
        {
            // True only when exactly 20 ids are stored; it counts entries and does not check that
            // they are distinct.
            return _objectIDs.Length == 20;
        }

        public bool[] GetCheckedItems()
        {
            // One flag per title. An id of 20 or more, or below zero, throws
            // IndexOutOfRangeException in the loop.
            var checkedItems = new bool[PropertyShapesTitles.Length];
            foreach (var id in _objectIDs)
            {
                checkedItems[id] = true;
            }
            return checkedItems;
        }

        public void SetSelectedObject(List<int> selectedIndexes)
        {
            // Replaces the whole set with an array copied from the list, read as zero-based ids
            // like the rest of the class.
            _objectIDs = selectedIndexes.ToArray();
        }

        public override int[] Entities(MeshType meshType, EntityIndexSelector entitySelector, IRecognitionTools recognitionTools)
        {
            var list = new List<int>();
            // Elements with no property, with a property that is not shaped, or with a null ShapeA
            // are skipped.
            foreach (var element in Model.Elements.Where(element => element.Property != null))
            {
                if (!(element.Property is IShapedProperty property) || property.ShapeA == null) continue;
                // The element id is added once for each stored id that equals the type code minus
                // the shift. For example, ShapeA type 20 with ids {4, 2} adds the element for id 4
                // only.
                list.AddRange(_objectIDs.Where(t => (int)property.ShapeA.Type == t + NastranShapeShift).Select(t => element.Id));
            }

            var nodesIDs = list.ToArray();
            return nodesIDs;
        }

        public string[] GetItemsTitles()
        {
            return PropertyShapesTitles;
        }

        public int[] GetItemsIds()
        {
            // Returns 1 through 20, one value per title, each equal to the title's index plus one.
            var propertyShapesIds = new int[PropertyShapesTitles.Length];
            for (int i = 0; i < PropertyShapesTitles.Length; i++)
            {
                propertyShapesIds[i] = i + 1;
            }
            return propertyShapesIds;
        }

        public override string GetDescription(bool skipFirstSign, IRecognitionTools recognitionTools)
        {
            // One id gives the title of that shape. Any other count, zero included, gives the
            // count followed by the Selector_Shapes text, so ids {0, 3} give "2 " plus that text.
            // The operation text goes in front unless skipFirstSign is set.
            if (_objectIDs.Length == 1)
            {
                return skipFirstSign ? GetSingleItemDescription(_objectIDs[0]) : OperationToString + GetSingleItemDescription(_objectIDs[0]);
            }
            if (skipFirstSign)
            {
                return _objectIDs.Length.ToString() + " " + GetObjectTypeDescription();
            }
            return OperationToString + _objectIDs.Length.ToString() + " " + GetObjectTypeDescription();
        }

        private static string GetObjectTypeDescription()
        {
            return Resources.Selector_Shapes;
        }

        public override string GetItemDescription(bool skipFirstSign, IRecognitionTools recognitionTools)
        {
            return GetDescription(skipFirstSign, recognitionTools);
        }

        public override void Edit(ICondition condition)
        {
            // Throws InvalidCastException for any other condition type. The ids array is copied so
            // the two conditions stay independent.
            var conditionPropertyShape = (ConditionNxPropertyShape)condition;
            Operation = conditionPropertyShape.Operation;
            _objectIDs = (int[])conditionPropertyShape._objectIDs.Clone();
        }

        public override object Clone()
        {
            // The ids array is cloned rather than shared, and the operation and component id are
            // copied across.
            var clone = new ConditionNxPropertyShape(Model);
            clone._objectIDs = (int[])_objectIDs.Clone();
            clone.Operation = Operation;
            clone._componentId = _componentId;
            return clone;
        }

        private static string GetSingleItemDescription(int id)
        {
            // Only ids below 20 index the title table. Any larger id gives an empty description.
            if (id < PropertyShapesTitles.Length)
            {
                return Resources.Report_Shape + " '" + PropertyShapesTitles[id] + "'";
            }
            return "";
        }

        public override bool LoadData(BinaryReader binaryReader)
        {
            // Reads in the order Save writes: base data, a version int, the component id, the
            // count, then each id.
            base.LoadData(binaryReader);
            var version = binaryReader.ReadInt32();
            _componentId = binaryReader.ReadInt32();
            var itemsLength = binaryReader.ReadInt32();
            // A stored count of zero gives an empty set.
            _objectIDs = new int[itemsLength];
            for (int i = 0; i < itemsLength; i++)
            {
                _objectIDs[i] = binaryReader.ReadInt32();
            }
            return true;
        }

        public override bool Save(BinaryWriter binaryWriter)
        {
            base.Save(binaryWriter);

            // Writes 0 as the version int that LoadData reads next.
            binaryWriter.Write(0);
            binaryWriter.Write(_componentId);
            binaryWriter.Write(_objectIDs.Length);
            foreach (var id in _objectIDs)
            {
                binaryWriter.Write(id);
            }
            return true;
        }
    }
}
