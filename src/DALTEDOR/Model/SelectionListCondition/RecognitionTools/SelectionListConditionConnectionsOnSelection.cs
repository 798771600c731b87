/*
 * Turns a recognition selection into one selection rule per connection that touches any of its
 * elements. GetSelections asks GetConnectionsOnSelection for the matching connections. That method
 * passes the selection's element ids to the model's connection finder, and each connection found
 * becomes its own rule holding a SelectedConnections condition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ModelInterface;
using ModelInterface.ConnectionFinders.Connections;
using ModelInterface.Model;
using ModelInterface.Selection;
using ModelInterface.SelectionListCondition;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Model.Selection;
using SharedResources;
using SharedResources.Properties;

namespace DALTEDOR.Model.SelectionListCondition.RecognitionTools
{
	public class
		SelectionListConditionConnectionsOnSelection : SelectionListConditionRecognitionToolsOnSelection<IConnectionsRecognition>
	{
		public override SelectionListConditionType Type =>
			SelectionListConditionType.ConnectionsOnSelection;

		public SelectionListConditionConnectionsOnSelection(IStructuralModel structuralModel,
			IConnectionsRecognition recognitionSelection) : base(structuralModel, recognitionSelection)
		{
		}

		public SelectionListConditionConnectionsOnSelection(IStructuralModel structuralModel) : base(structuralModel)
		{
		}

		/// <summary>
		/// This is an iterator, so no lookup runs until the result is enumerated. A missing
		/// recognition selection or an empty match gives an empty sequence.
		/// </summary>
		public override IEnumerable<ISelectionRule> GetSelections(MeshType meshType)
		{
			if (RecognitionSelection == null) yield break;
			// The matches are put into an array, so the finder is queried once and the Any check
			// and the loop use the same result.
			var selectedConnections = GetConnectionsOnSelection().ToArray();
			if (!selectedConnections.Any()) yield break;
			foreach (var connection in selectedConnections)
			{
				var newSelection = new SelectionRule(StructuralModel, meshType);
				// Each rule gets a single Add condition holding just this connection's id, so
				// connections are never merged into one rule.
				newSelection.AddCondition(new ConditionObject(StructuralModel.Model, ConditionOperation.Add, connection.Id.GetArray(), ConditionObjectType.SelectedConnections), true);
				yield return newSelection;
			}
		}

		private IEnumerable<IBaseConnection> GetConnectionsOnSelection()
		{
			if (RecognitionSelection == null) return new List<IBaseConnection>();
			var ids = RecognitionSelection.GetEntities().ToArray();
			// The finder gets every element id in the selection. The method name means a
			// connection matches when any one of those ids appears in it.
			var selectedConnections = StructuralModel.RecognitionTools.ConnectionFinder.GetConnectionsByElementsIdsAnyInConnections(ids);
			return selectedConnections;
		}

		public override ISelectionListCondition Clone()
		{
			// Passes the same recognition selection object, so the clone and the source share it
			// rather than getting copies.
			return new SelectionListConditionConnectionsOnSelection(StructuralModel, RecognitionSelection);
		}

		protected override string GetTitle()
		{
			return Resources.Connections + " on " + RecognitionSelection.GetSelectedItemsDesctiption;
		}
	}
}
