/*
 * Holds a recognition selection made of beam sections and resolves it to element ids. Only section
 * ids are written to the stream, and loading looks those ids up again in the model's beam section
 * finder, so saved data depends on the same sections still being present.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common;
using ModelInterface.BeamSectionsFinder;
using ModelInterface.Model;
using DALTEDOR.Collections.Collections.Entity;

namespace DALTEDOR.Model.SelectionListCondition.RecognitionTools
{
	public class RecognitionSelectionOnBeamSections : RecognitionSelectionBase, IBeamMembersRecognition, IRecognitionSelection
	{
		public override RecognitionSelectionType Type => RecognitionSelectionType.BeamSections;

		public override string GetSelectedItemsDesctiption => $"{BeamSections.Count} Beam Sections";

		public List<IBeamSection> BeamSections = new List<IBeamSection>();

		public RecognitionSelectionOnBeamSections()
		{
		}

		public RecognitionSelectionOnBeamSections(IEnumerable<IBeamSection> beamSections)
		{
			// Copies the incoming items into a new list, so later changes to the caller's
			// collection do not change this selection.
			BeamSections = new List<IBeamSection>(beamSections);
		}

		public override IEnumerable<int> GetEntities()
		{
			// Flattens every section's element ids and drops repeats. For example, sections
			// holding {1,2} and {2,3} give 1, 2, 3.
			return BeamSections.SelectMany(beamSection => beamSection.ElementIds).Distinct();
		}

		public override IRecognitionSelection Clone()
		{
			return new RecognitionSelectionOnBeamSections(BeamSections);
		}

		public override bool Save(BinaryWriter binaryWriter)
		{
			// Stores only the section ids; LoadData must read back this same int list and resolve
			// it.
			var ids = BeamSections.Select(beamSection => beamSection.Id).ToList();
			binaryWriter.WriteIntList(ids);
			return true;
		}

		
		public override bool LoadData(BinaryReader bReader, IStructuralModel structuralModel)
		{
			var ids = bReader.ReadIntList();
			BeamSections = structuralModel.RecognitionTools.BeamSectionsFinder.BeamSections.GetEntities(ids);
			return true;
		}
    }
}
