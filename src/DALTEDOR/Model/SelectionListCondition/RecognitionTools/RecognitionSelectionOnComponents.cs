/*
 * Holds a recognition selection made of model components and turns it into the element ids those
 * components contain. Only component ids are written to the stream, and loading looks them up
 * again in the model's component collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common;
using ModelInterface.Component;
using ModelInterface.Model;
using DALTEDOR.Collections.Collections.Entity;

namespace DALTEDOR.Model.SelectionListCondition.RecognitionTools
{
	public class RecognitionSelectionOnComponents : RecognitionSelectionBase, IWeldsRecognition, IRecognitionSelection,
		IBeamMembersRecognition, ISectionsRecognition, IConnectionsRecognition
	{
		public override RecognitionSelectionType Type => RecognitionSelectionType.Components;

		public override string GetSelectedItemsDesctiption => $"{Components.Count} Components";

		public List<IComponent> Components = new List<IComponent>();

		public RecognitionSelectionOnComponents()
		{
		}

		public RecognitionSelectionOnComponents(IEnumerable<IComponent> components)
		{
			// Builds a new list, so the clone and the source do not share list membership,
			// although they still point to the same component objects.
			Components = new List<IComponent>(components);
		}

		public override IEnumerable<int> GetEntities()
		{
			// Joins the item ids of all components and drops repeats. For example, components with
			// items {5,6} and {6,7} give 5, 6, 7.
			return Components.SelectMany(component => component.Items).Distinct();
		}

		public override IRecognitionSelection Clone()
		{
			return new RecognitionSelectionOnComponents(Components);
		}

		public override bool Save(BinaryWriter binaryWriter)
		{
			var ids = Components.Select(beamSection => beamSection.Id).ToList();
			binaryWriter.WriteIntList(ids);
			return true;
		}


		public override bool LoadData(BinaryReader bReader, IStructuralModel structuralModel)
		{
			// Reads the id list that Save wrote and replaces Components with the matching model
			// entities.
			var ids = bReader.ReadIntList();
			Components = structuralModel.Model.Components.GetEntities(ids);
			return true;
		}
	}
}
