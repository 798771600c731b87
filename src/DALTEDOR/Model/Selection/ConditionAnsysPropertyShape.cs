/*
 * Selects model elements by the cross-section shape of their property. Chosen shapes are stored as
 * ids 1 to 11, and each id keys both the title list (at id minus 1) and the shape-type table.
 * Selection lists work in zero-based indexes, so SetSelectedObject and the index constructor add
 * 1, while GetItemsIds and GetCheckedItems give back zero-based positions. Entities walks every
 * element with a shaped property and asks IsTypeMatch whether its ShapeA falls under a stored id,
 * so Nastran section variants count as their general shape. The ids are persisted by Save and
 * LoadData and copied by Edit and Clone.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ModelInterface;
using ModelInterface.Shape;
using ModelInterface.Selection;
using SharedResources.Properties;
using ModelInterface.Elements;
using ModelInterface.Property;

namespace DALTEDOR.Model.Selection
{
	public class ConditionAnsysPropertyShape : ConditionBase, IConditionPropertyShape
	{
		#region Private members

		/// <summary>
		/// Stored shape ids, one-based: 1 is Circle and 11 is Unknown, matching the PropertyIdType
		/// keys. Each id minus 1 indexes PropertyShapesTitles.
		/// </summary>
		private int[] _objectIDs;
		/// <summary>
		/// Read by LoadData, written by Save and copied by Clone.
		/// </summary>
		private int _componentId;

		/// <summary>
		/// Position in this array is the stored id minus 1. Its length, 11, is also the count
		/// AllSelected compares against and the size of the GetCheckedItems result.
		/// </summary>
		private static readonly string[] PropertyShapesTitles = { "1..Circle", "2..Circular Tube", "3..Rectangle", "4..Rectangular Tube", "5..Channel", "6..I", "7..T", "8..L", "9..Z", "10..Hat", "11..Unknown" };

		/// <summary>
		/// Maps each stored id to the shape type that Entities tests against. LoadData drops any
		/// loaded id that is not a key here.
		/// </summary>
		private static readonly Dictionary<int, ShapeType> PropertyIdType = new Dictionary<int, ShapeType>
		{
			{ 1, ShapeType.CircularBarSection },
			{ 2, ShapeType.CircularTubeSection },
			{ 3, ShapeType.RectangularBarSection },
			{ 4, ShapeType.RectangularTubeSection },
			{ 5, ShapeType.ChannelSection },
			{ 6, ShapeType.Ishape },
			{ 7, ShapeType.Tshape },
			{ 8, ShapeType.AngleSection },
			{ 9, ShapeType.ZSection },
			{ 10, ShapeType.AnsysHatSection },
			{ 11, ShapeType.SectionUnknown }
		};
		#endregion
		#region ICondition Members

		public override bool Editable
		{
			get { return true; }
		}

		public override ConditionType Type
		{
			get { return ConditionType.PropertyShapes; }
		}

        public ConditionAnsysPropertyShape(IModel model):base(model)
        {
            
        }

        public void SetSelectedObject(List<int> selectedIndexes)
        {            
            // Turns zero-based list indexes into stored ids: selecting indexes 0 and 5 stores 1
            // and 6, that is Circle and I.
            _objectIDs = selectedIndexes.Select(i => i + 1).ToArray();
        }

		/// <summary>
		/// Condition constructor for specified Element properties shapes.
		/// </summary>
		/// <param name="operation">Operation for condition</param>
		/// <param name="objectIndexes">ObjectIndexes list for condition</param>
		public ConditionAnsysPropertyShape(IModel model, ConditionOperation operation, int[] objectIndexes):base(model)
		{
			SetOperation(operation);
			// Same +1 shift as SetSelectedObject, so a list index of 2 is stored as id 3,
			// Rectangle.
			_objectIDs = objectIndexes.Select(i=>i+1).ToArray();
		}

        /// <summary>
        /// Properties condition. Creates condition with one predefined Element properties shape.
        /// </summary>
        /// <param name="operation">Operation for condition</param>
        /// <param name="shapeFamily">Shape on which condition is build</param>
        public ConditionAnsysPropertyShape(IModel model, ConditionOperation operation, ShapeFamily shapeFamily):base(model)
    {
        // Ids added below are stored ids, the PropertyIdType keys, so 1 is Circle and 6 is I.
        SetOperation(operation);
        var shapesIds = new List<int>();
        
        // Each set flag adds its id independently, so a family combining CircularBar and Channel
        // stores 1 and 5. Z, Hat and Unknown (ids 9 to 11) have no flag here and are never added
        // by this constructor.
        if (shapeFamily.HasFlag(ShapeFamily.CircularBar)) shapesIds.Add(1);
        if (shapeFamily.HasFlag(ShapeFamily.CircularTube)) shapesIds.Add(2);
        if (shapeFamily.HasFlag(ShapeFamily.RectangularBar)) shapesIds.Add(3);
        if (shapeFamily.HasFlag(ShapeFamily.RectangularTube)) shapesIds.Add(4);
        if (shapeFamily.HasFlag(ShapeFamily.Channel)) shapesIds.Add(5);
        if (shapeFamily.HasFlag(ShapeFamily.Ibeam)) shapesIds.Add(6);
        if (shapeFamily.HasFlag(ShapeFamily.TeeShape)) shapesIds.AddRange(new[] { 7 });
        if (shapeFamily.HasFlag(ShapeFamily.Angle)) shapesIds.AddRange(new[] { 8 });

        _objectIDs = shapesIds.ToArray();
    }
		private void SetOperation (ConditionOperation operation)
		{
            Operation = operation;
        }

		#region All shapes membership

		/// <summary>
		/// Checks whether all shapes from ObjectList are selected in current condition.
		/// </summary>
		public override bool AllSelected(MeshType meshType, IRecognitionTools recognitionTools)
		{           
			// Compares counts rather than contents, so it is true exactly when 11 ids are stored.
			// meshType and recognitionTools are not used.
			return _objectIDs.Length == PropertyShapesTitles.Length;
		}
		#endregion

        public bool[] GetCheckedItems()
        {
            var result = new bool[PropertyShapesTitles.Length];
            foreach (var id in _objectIDs)
            {
                // Stored ids are one-based, so id 6 sets position 5. LoadData keeps only ids 1 to
                // 11, which fit this array.
                result[id - 1] = true;
            }
            return result;
        }

		/// <summary>
		/// Function that returns Elements for this condition.
		/// </summary>
		/// <param name="meshType">Which selected Elements to return</param>
		/// <param name="entitySelector">What Elements to get</param>
		/// <returns>Indexes of Elements</returns>
		public override int[] Entities(MeshType meshType, EntityIndexSelector entitySelector, IRecognitionTools recognitionTools)
		{
            var result = new List<int>();
            
            // Elements with no property are skipped here. Those whose property is not an
            // IShapedProperty or has no ShapeA are skipped just below.
            foreach (var element in Model.Elements.Where(element => element.Property != null))
            {
                var shapedProperty = element.Property as IShapedProperty;
                if (shapedProperty?.ShapeA == null)
                    continue;

                // Adds the element's id once for every stored id whose shape type IsTypeMatch
                // accepts. For example, with stored ids {1, 2} and an element whose ShapeA is
                // NastranRodSection, only id 1 matches, so the element id is added once.
                result.AddRange(_objectIDs
                    .Where(t => PropertyIdType.ContainsKey(t) 
                            && IsTypeMatch(shapedProperty.ShapeA.Type, PropertyIdType[t]))
                    .Select(t => element.Id));
            }
            return result.ToArray();
        }

        /// <summary>
        /// Returns true when the element's shape type equals the target, or is one of the Nastran
        /// (and, for hat, generic HatSection) variants listed under that target. For example,
        /// NastranI1Section matches Ishape but not Tshape.
        /// </summary>
        public bool IsTypeMatch(ShapeType elemPropetyType, ShapeType type)
        {
            if(elemPropetyType == type)
                return true;
            
            switch (type)
            {
                case ShapeType.CircularBarSection:
                    return elemPropetyType == ShapeType.NastranRodSection || elemPropetyType == ShapeType.CircularBarSection;
                case ShapeType.CircularTubeSection:
                    return elemPropetyType == ShapeType.NastranTubeSection || elemPropetyType == ShapeType.CircularTubeSection;
                case ShapeType.RectangularBarSection:
                    return elemPropetyType == ShapeType.NastranBarSection || elemPropetyType == ShapeType.RectangularBarSection;
                case ShapeType.RectangularTubeSection:
                    return elemPropetyType == ShapeType.NastranBoxSection || elemPropetyType == ShapeType.RectangularTubeSection;
                case ShapeType.ChannelSection:
                    return elemPropetyType == ShapeType.NastranChan1Section || elemPropetyType == ShapeType.NastranChan2Section ||
                           elemPropetyType == ShapeType.NastranChanSection;
                case ShapeType.Ishape:
                    return elemPropetyType == ShapeType.NastranHSection || elemPropetyType == ShapeType.NastranI1Section || elemPropetyType == ShapeType.Ishape;
                case ShapeType.Tshape:
                    return elemPropetyType == ShapeType.NastranTSection || elemPropetyType == ShapeType.Tshape ||
                           elemPropetyType == ShapeType.NastranT1Section || elemPropetyType == ShapeType.NastranT2Section;
                case ShapeType.AngleSection:
                    return elemPropetyType == ShapeType.NastranLSection || elemPropetyType == ShapeType.AngleSection;
                case ShapeType.ZSection:
                    return elemPropetyType == ShapeType.ZSection || elemPropetyType == ShapeType.NastranZSection;
                case ShapeType.AnsysHatSection:
                    return elemPropetyType == ShapeType.HatSection || elemPropetyType == ShapeType.AnsysHatSection ||
                           elemPropetyType == ShapeType.NastranHat1Section || elemPropetyType == ShapeType.NastranHatSection;
                case ShapeType.SectionUnknown:
                    return elemPropetyType == ShapeType.SectionUnknown;
                // These targets have no variant list, so for them only the exact-equality check
                // above can return true.
                case ShapeType.NastranLSection:
                case ShapeType.NastranTSection:
                case ShapeType.HatSection:
                case ShapeType.NastranChanSection:
                case ShapeType.NastranCrossSection:
                    break;
            }
            return false;
        }

		/// <summary>
		/// Gets titles of Element properties shapes.
		/// </summary>
		/// <returns>Element properties shapes titles.</returns>
		public string[] GetItemsTitles()
		{
			// Returns the shared static array itself, so callers receive the same instance every
			// time.
			return PropertyShapesTitles;
		}

		/// <summary>
		/// Gets ids of Elements properties shapes. (In our situation id == index.)
		/// </summary>
		/// <returns>Elements properties shapes ids.</returns>
		public int[] GetItemsIds()
		{
			var ids = new int[PropertyShapesTitles.Length];
			for (int i = 0; i < PropertyShapesTitles.Length; i++) 
			{
				// Positions are zero-based, one less than the stored ids, so they pair with the +1
				// shift in SetSelectedObject.
				ids[i] = i;
			}
			return ids;
		}

		/// <summary>
		/// Gets full condition human readable description.
		/// </summary>
		/// <param name="skipFirstSign">Whether to skip operation sign.</param>
		/// <returns>Condition description.</returns>
		public override string GetDescription(bool skipFirstSign, IRecognitionTools recognitionTools)
		{
            // One stored id yields its title: id 3 gives the Report_Shape text plus '3..Rectangle'
            // in quotes. Any other count, including zero, yields the count and the Selector_Shapes
            // text, for example "2 " followed by that text. Without skipFirstSign the operation
            // sign is prefixed.
            if (_objectIDs.Length == 1)
            {
                return skipFirstSign ? GetSingleItemDescription(_objectIDs[0]) : OperationToString + GetSingleItemDescription(_objectIDs[0]);
            }

            return skipFirstSign ? _objectIDs.Length + " " + GetObjectTypeDescription() : OperationToString + _objectIDs.Length + " " + GetObjectTypeDescription();
		}

		/// <summary>
		/// Gets condition human readable description for multiple items.
		/// </summary>
		/// <returns>Condition description.</returns>
		private static string GetObjectTypeDescription()
		{
            return Resources.Selector_Shapes;
		}

		/// <summary>
		/// Gets condition human readable description for single items.
		/// </summary>
		/// <returns>Condition description.</returns>
		public override string GetItemDescription(bool skipFirstSign, IRecognitionTools recognitionTools)
		{
			// Delegates to GetDescription, so single-item and full descriptions are identical.
			return GetDescription(skipFirstSign, recognitionTools);
		}

		/// <summary>
		/// Edit current conditions as condition sent.
		/// </summary>
		/// <param name="condition">Condition contains needed data.</param>
		public override void Edit(ICondition condition)
		{
			// Throws InvalidCastException if condition is a different condition type. The ids are
			// cloned so the two conditions don't share an array, while _componentId keeps its
			// current value.
			var condition1 = (ConditionAnsysPropertyShape)condition;
			Operation = condition1.Operation;
			_objectIDs = (int[])condition1._objectIDs.Clone();
		}

		/// <summary>
		/// Clone of current Condition Properties Shape.
		/// </summary>
		/// <returns>Condition Properties Shape</returns>
		public override object Clone()
		{
			// Unlike Edit, this also copies _componentId. The ids array is cloned, not shared.
			var result = new ConditionAnsysPropertyShape(Model)
			{
				_objectIDs = (int [])_objectIDs.Clone(),
				Operation = Operation,
				_componentId = _componentId
			};
			
			return result;
		}

		/// <summary>
		/// Gets Element property shape human readable description.
		/// </summary>
		/// <param name="id">Element property shape index.</param>
		/// <returns>Element property shape title.</returns>
		private static string GetSingleItemDescription(int id)
		{
			
			// Ids above 11 give an empty string. Ids are one-based, so id - 1 is the title index.
			return id <= PropertyShapesTitles.Length ? Resources.Report_Shape + " '" + PropertyShapesTitles[id-1] + "'" : "";
		}

		#endregion

		#region IConditionPropertyShape Members

		#region Binary I/O

		public override bool LoadData(BinaryReader binaryReader)
		{
			base.LoadData(binaryReader);
			
		    // Skips the int that Save writes as 0 before the component id, keeping the read order
		    // aligned with Save.
		    binaryReader.ReadInt32();

			_componentId = binaryReader.ReadInt32();
			var count = binaryReader.ReadInt32();

			_objectIDs = new int[count];

			for (int i = 0; i < count; i++)
			{
				_objectIDs[i] = binaryReader.ReadInt32();
			}

			// Drops ids that are not PropertyIdType keys, so a file holding 0, 6 and 12 loads as
			// just 6.
			_objectIDs = _objectIDs.Where(id => PropertyIdType.ContainsKey(id)).ToArray();

			return true;
		}

		public override bool Save(BinaryWriter binaryWriter)
		{
			base.Save(binaryWriter);
			// Written as 0 and skipped by LoadData. The field order here must match LoadData
			// exactly.
			binaryWriter.Write(0);
			binaryWriter.Write(_componentId);
			binaryWriter.Write(_objectIDs.Length);

			foreach (var objectID in _objectIDs)
			{
				binaryWriter.Write(objectID);
			}

			return true;
		}

		#endregion
		#endregion
	}
}
