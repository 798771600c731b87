/*
 * Selects elements whose shaped property has a cross-section type among a set of chosen shape
 * indexes. The indexes are zero-based positions in the title table, while a shape's type value is
 * one-based, so Entities and GetItemsIds both add one. The set can come from explicit indexes,
 * from shape-family flags or from SetSelectedObject, and GetCheckedItems turns it back into check
 * states for the titles. Edit and Clone copy the array, and Save writes it after the base data in
 * the layout LoadData reads back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ModelInterface;
using ModelInterface.Selection;

namespace DALTEDOR.Model.Selection
{
	public class ConditionPropertyShape : ConditionBase, IConditionPropertyShape
	{
		/// <summary>
		/// Holds 36 titles; an entry's position is the zero-based index stored in _objectIDs, and
		/// that position plus one is the shape type it matches.
		/// </summary>
		private static readonly string[] PropertyShapesTitles = new[]
		{
			"1..Rectangular Bar",
			"2..Rectangular Tube",
			"3..Trapezoidal Bar",
			"4..Trapezoidal Tube",
			"5..Circular Bar",
			"6..Circular Tube",
			"7..Hexagonal Bar",
			"8..Hexagonal Tube",
			"9..I-BEAM or Wide Flange",
			"10..Channel (C) Section",
			"11..Angle (L) Section",
			"12..T Section",
			"13..Z Section",
			"14..Hat Section",
			"15..General",
			"16..Nastran Rod",
			"17..Nastran Tube",
			"18..Nastran L",
			"19..Nastran I",
			"20..Nastran Chan",
			"21..Nastran T",
			"22.Nastran Box",
			"23..Nastran Bar",
			"24..Nastran Cross",
			"25..Nastran H",
			"26..Nastran T1",
			"27..Nastran I1",
			"28..Nastran Chan1",
			"29..Nastran Z",
			"30..Nastran Chan2",
			"31..Nastran T2",
			"32..Nastran Box1",
			"33..Nastran Hexa",
			"34..Nastran Hat",
			"35..Nastran Hat1",
			"37..Other",
		};

		private int _componentId;

		public override bool Editable => true;

		public override ConditionType Type => ConditionType.PropertyShapes;

		private int[] _objectIDs = new int[] {};

		public ConditionPropertyShape(IModel model) : base(model)
		{

		}

		public ConditionPropertyShape(IModel model, ConditionOperation operation, int[] objectIDs) : base(model)
		{
			SetOperation(operation);
			// Keeps the caller's array itself, so later changes to that array change this
			// condition.
			_objectIDs = objectIDs;
		}

		/// <summary>
		/// Each family adds fixed zero-based indexes. For example, CircularTube adds 5 and 16, the
		/// "Circular Tube" and "Nastran Tube" titles. If no flag matches, the list stays empty.
		/// </summary>
		public ConditionPropertyShape(IModel model, ConditionOperation operation, ModelInterface.Shape.ShapeFamily shapeFamily) : base(model)
		{
			SetOperation(operation);
			var shapes = new List<int>();
			if (shapeFamily.HasFlag(ModelInterface.Shape.ShapeFamily.CircularTube))
				shapes.AddRange(new []{ 5, 16 });
			if (shapeFamily.HasFlag(ModelInterface.Shape.ShapeFamily.RectangularTube))
				shapes.AddRange(new[] { 1, 21, 31 });
			if (shapeFamily.HasFlag(ModelInterface.Shape.ShapeFamily.Ibeam))
				shapes.AddRange(new[] { 8, 18, 24, 26 });
			if (shapeFamily.HasFlag(ModelInterface.Shape.ShapeFamily.Channel))
				shapes.AddRange(new[] { 9, 19, 27, 29 });
			if (shapeFamily.HasFlag(ModelInterface.Shape.ShapeFamily.Angle))
				shapes.AddRange(new[] { 10, 17 });
			if (shapeFamily.HasFlag(ModelInterface.Shape.ShapeFamily.TeeShape))
				shapes.AddRange(new[] { 11, 20, 25, 30 });
			if (shapeFamily.HasFlag(ModelInterface.Shape.ShapeFamily.CircularBar))
				shapes.AddRange(new[] { 4, 15 });
			if (shapeFamily.HasFlag(ModelInterface.Shape.ShapeFamily.RectangularBar))
				shapes.AddRange(new[] { 0, 22 });

			// With no flag matched, the field keeps its initial empty array.
			if (shapes.Count > 0)
				_objectIDs = shapes.ToArray();
		}

		private void SetOperation(ConditionOperation operation)
		{
			Operation = operation;
		}

		public override bool AllSelected(MeshType meshType, IRecognitionTools recognitionTools)
		{
			// True when the index count equals the number of titles; the index values themselves
			// are not inspected.
			return (_objectIDs.Length == 36);
		}

		public bool[] GetCheckedItems()
		{
			bool[] checkedItems = new bool[PropertyShapesTitles.Length];
			foreach (int id in _objectIDs)
			{
				// Each stored index must lie from 0 to 35, or the array access throws.
				checkedItems[id] = true;
			}

			return checkedItems;
		}

		public void SetSelectedObject(List<int> selectedIndexes)
		{
			_objectIDs = selectedIndexes.ToArray();
		}

		public override int[] Entities(MeshType meshType, EntityIndexSelector entitySelector, IRecognitionTools recognitionTools)
		{
			var elementIDs = new List<int>();

			foreach (var element in Model.Elements.Where(element => element.Property != null))
			{
				var shapedProperty = element.Property as ModelInterface.Property.IShapedProperty;
				// Elements whose property is not shaped or has no ShapeA are skipped.
				if (shapedProperty?.ShapeA == null)
					continue;

				// Adds the element once for each stored index that matches its shape type: with
				// index 5 stored, an element whose ShapeA type is 6 is added, and a repeated index
				// adds it again.
				elementIDs.AddRange(_objectIDs
					.Where(t => (int) shapedProperty.ShapeA.Type == t + 1)
					.Select(t => element.Id));
			}

			var res = elementIDs.ToArray();
			return res;
		}

		public string[] GetItemsTitles()
		{
			return PropertyShapesTitles;
		}

		public int[] GetItemsIds()
		{
			var res = new int[PropertyShapesTitles.Length];
			for (int i = 0; i < PropertyShapesTitles.Length; i++)
			{
				// Ids run from 1 to 36, matching shape type values rather than the zero-based
				// stored indexes.
				res[i] = i + 1;
			}
			return res;
		}

		public override string GetDescription(bool skipFirstSign, IRecognitionTools recognitionTools)
		{
			// One index gives the shape title; any other count, zero included, gives the count
			// followed by a shared word, so indexes 5 and 16 give the count 2. skipFirstSign drops
			// the operation text prefix.
			if (_objectIDs.Length == 1)//1 Selected object
			{
				if (skipFirstSign)
				{
					return GetSingleItemDescription(_objectIDs[0]);
				}
				else 
				{
					return OperationToString + GetSingleItemDescription(_objectIDs[0]);
				}
			}

			//N Selected objects
			if (skipFirstSign)
			{
				return _objectIDs.Length + " " + GetObjectTypeDescription();
			}
			else //Many selected objects
			{
				return OperationToString + _objectIDs.Length + " " + GetObjectTypeDescription();
			}
		}

		private static string GetObjectTypeDescription()
		{
			return SharedResources.Properties.Resources.Selector_Shapes;
		}

		public override string GetItemDescription(bool skipFirstSign, IRecognitionTools recognitionTools)
		{
			return GetDescription(skipFirstSign, recognitionTools);
		}

		public override void Edit(ICondition condition)
		{
			ConditionPropertyShape conditionPropertyShape = (ConditionPropertyShape)condition;
			Operation = conditionPropertyShape.Operation;
			// Copies the array so the two conditions do not share it.
			_objectIDs = (int[])conditionPropertyShape._objectIDs.Clone();
		}

		public override object Clone()
		{
			return new ConditionPropertyShape(Model) { _objectIDs = _objectIDs?.Clone() as int[], Operation = Operation, _componentId = _componentId };
		}

		private static string GetSingleItemDescription(int id)
		{
			// Indexes past the end of the table give an empty description.
			if (id >= PropertyShapesTitles.Length)
				return "";

			return SharedResources.Properties.Resources.Report_Shape + " '" + PropertyShapesTitles[id] + "'";
		}

		public override bool LoadData(BinaryReader binaryReader)
		{
			base.LoadData(binaryReader);

			// Skips the placeholder integer that Save writes as 0; the fields must be read in the
			// same order Save writes them.
			binaryReader.ReadInt32();
			_componentId = binaryReader.ReadInt32();

			int componentsCount = binaryReader.ReadInt32();
			_objectIDs = new int[componentsCount];

			for (int i = 0; i < componentsCount; i++)
			{
				_objectIDs[i] = binaryReader.ReadInt32();
			}

			return true;
		}

		public override bool Save(BinaryWriter binaryWriter)
		{
			base.Save(binaryWriter);

			binaryWriter.Write(0);
			binaryWriter.Write(_componentId);
			binaryWriter.Write(_objectIDs.Length);

			foreach (int id in _objectIDs)
			{
				binaryWriter.Write(id);
			}

			return true;
		}
	}
}
