/*
 * Lists model properties as selection rules, one per property that is included. The base class
 * decides inclusion from the excluded list and the intersecting selection. GetEntitiesOnSelection
 * supplies the properties used by the elements in that selection. Saving writes the base data
 * first and then the excluded property ids, and loading must read them in the same order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ModelInterface;
using ModelInterface.Elements;
using ModelInterface.Model;
using ModelInterface.Property;
using ModelInterface.Save;
using ModelInterface.SelectionListCondition;
using DALTEDOR.Model.Selection;
using SharedResources.Properties;
using SharedResources;

namespace DALTEDOR.Model.SelectionListCondition
{
	public class SelectionListConditionAllProperties : SelectionListConditionAllEntities<IProperty>
	{
		public override SelectionListConditionType Type => SelectionListConditionType.AllProperties;

		public override Collections.Collections.ICollectionIdTitle<IProperty> AllEntities => StructuralModel.Model.Properties;

		protected override string GetTitle()
		{
			IEnumerable<IProperty> entitiesIncluded = GetEntitiesIncluded();
			// The title shows included over total, for example "Properties: 4 / 10" when the label
			// is "Properties" and 4 of the 10 model properties are included.
			return $"{Resources.Report_Properties}: {entitiesIncluded.Count()} / {AllEntities.Count}";
		}

		protected override IEnumerable<IProperty> GetEntitiesOnSelection()
		{
			// Resolves the elements in the intersecting selection, collects the ids of their
			// properties into a set and keeps the model properties whose id is in that set. An
			// element with no property adds 0 to the set.
			List<IElement> elements = StructuralModel.Model.Elements.GetEntities(IntersectingSelection.Items());
			HashSet<int> selectedProperties = new HashSet<int>(elements.Select(element => element.Property?.Id ?? 0));
			return AllEntities.Where(entity => selectedProperties.Contains(entity.Id));
		}

		public SelectionListConditionAllProperties(IStructuralModel structuralModel) : base(structuralModel)
		{
		}

		public SelectionListConditionAllProperties(IStructuralModel structuralModel, List<IProperty> entitiesExcluded, ISelectionRule intersectingSelection) : base(structuralModel, entitiesExcluded, intersectingSelection)
		{
		}

		/// <summary>
		/// Builds the list eagerly, one rule per included property, and each rule holds only that
		/// property's id.
		/// </summary>
		public override IEnumerable<ISelectionRule> GetSelections(MeshType meshType)
		{
			List<ISelectionRule> selections = new List<ISelectionRule>();
			IEnumerable<IProperty> entities = GetEntitiesIncluded();
			foreach (IProperty entity in entities)
			{
				SelectionRule newSelection = new SelectionRule(StructuralModel, meshType);
				newSelection.AddProperties(entity.Id.GetArray());
				selections.Add(newSelection);
			}

			return selections;
		}

		public override ISelectionListCondition Clone()
		{
			// Starts from a plain instance and copies this condition's state through Edit, so
			// Clone relies on Edit to carry every field.
			SelectionListConditionAllProperties newClone = new SelectionListConditionAllProperties(StructuralModel);
			newClone.Edit(this);
			return newClone;
		}

		public override bool Save(BinaryWriter binaryWriter)
		{
			// The base data comes first; LoadData reads the base part before the excluded ids, so
			// the two calls must stay in this order.
			base.Save(binaryWriter);
			List<int> ids = EntitiesExcluded.Select(entity => entity.Id).ToList();
			binaryWriter.WriteIntList(ids);
			return true;
		}

		public override bool LoadData(BinaryReader binaryReader, IStructuralModel structuralModel)
		{
			// Stops and returns false when the base part fails, leaving the excluded list as it
			// was.
			if(!base.LoadData(binaryReader, structuralModel)) return false;
			List<int> ids = binaryReader.ReadIntList();
			EntitiesExcluded = structuralModel.Model.Properties.GetEntities(ids);
			return true;
		}
	}
}
