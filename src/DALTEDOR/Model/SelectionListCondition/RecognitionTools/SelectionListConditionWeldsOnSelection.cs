/*
 * Turns a recognition selection into one selection rule per weld that touches any of its elements.
 * The selection's element ids go to the model's weld finder, and each weld found becomes a rule
 * holding a SelectedWelds condition. It has the same structure as the connections variant.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ModelInterface;
using ModelInterface.Model;
using ModelInterface.Selection;
using ModelInterface.SelectionListCondition;
using ModelInterface.Weld_Finder;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Model.Selection;
using SharedResources;
using SharedResources.Properties;

namespace DALTEDOR.Model.SelectionListCondition.RecognitionTools
{
	public class SelectionListConditionWeldsOnSelection : SelectionListConditionRecognitionToolsOnSelection<IWeldsRecognition>
	{
		public override SelectionListConditionType Type =>
			SelectionListConditionType.WeldsOnSelection;

		protected override string GetTitle()
		{
			// Builds the title from the localized welds label and the recognition selection's own
			// count text, for example "Welds on 3 Components" when the label is "Welds".
			return Resources.Welds + " on " + RecognitionSelection.GetSelectedItemsDesctiption;
		}

		public SelectionListConditionWeldsOnSelection(IStructuralModel structuralModel) : base(structuralModel)
		{
		}

		public SelectionListConditionWeldsOnSelection(IStructuralModel structuralModel, IWeldsRecognition recognitionSelection) : base(structuralModel, recognitionSelection)
		{
		}

		/// <summary>
		/// Runs lazily as an iterator. It yields nothing when the recognition selection is missing
		/// or no weld matches, and otherwise one rule per weld.
		/// </summary>
		public override IEnumerable<ISelectionRule> GetSelections(MeshType meshType)
		{
			if (RecognitionSelection == null) yield break;
			var selectedWelds = GetWeldsOnSelection().ToArray();
			if (!selectedWelds.Any()) yield break;
			foreach (var weld in selectedWelds)
			{
				var newSelection = new SelectionRule(StructuralModel, meshType);
				newSelection.AddCondition(new ConditionObject(StructuralModel.Model, ConditionOperation.Add, weld.Id.GetArray(), ConditionObjectType.SelectedWelds), true);
				yield return newSelection;
			}
		}

		private IEnumerable<IWeld> GetWeldsOnSelection()
		{
			if (RecognitionSelection == null) return new List<IWeld>();
			var ids = RecognitionSelection.GetEntities().ToArray();;
			// Passes every element id in the selection; the finder's name means a weld matches if
			// any of them is in it.
			var selectedWelds = StructuralModel.RecognitionTools.WeldFinder.GetWeldsByElementsIdsAnyInWeld(ids);
			return selectedWelds;
		}

		public override ISelectionListCondition Clone()
		{
			// The recognition selection is passed by reference, so the clone shares it with this
			// condition.
			return new SelectionListConditionWeldsOnSelection(StructuralModel, RecognitionSelection);
		}
	}
}
