/*
 * Holds a recognition selection given directly as element ids. It needs no model lookup, so the id
 * list is written and read back as it is.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Common;
using ModelInterface.Model;

namespace DALTEDOR.Model.SelectionListCondition.RecognitionTools
{
	public class RecognitionSelectionOnElements : RecognitionSelectionBase, IBeamMembersRecognition, IRecognitionSelection,
		IWeldsRecognition, ISectionsRecognition, IConnectionsRecognition
	{
		
		public override RecognitionSelectionType Type => RecognitionSelectionType.ElementIds;

		/// <summary>
		/// The count includes repeated ids, because nothing here removes them.
		/// </summary>
		public override string GetSelectedItemsDesctiption => $"{ElementIds.Count} Elements";

		public List<int> ElementIds = new List<int>();

		public RecognitionSelectionOnElements()
		{
		}

		public RecognitionSelectionOnElements(IEnumerable<int> elementIds)
		{
			ElementIds = new List<int>(elementIds);
		}

		public override IEnumerable<int> GetEntities()
		{
			// Returns the stored list itself without removing repeats, unlike the beam section and
			// component variants.
			return ElementIds;
		}

		public override IRecognitionSelection Clone()
		{
			return new RecognitionSelectionOnElements(ElementIds);
		}

		public override bool Save(BinaryWriter binaryWriter)
		{
			binaryWriter.WriteIntList(ElementIds);
			return true;
		}


		public override bool LoadData(BinaryReader bReader, IStructuralModel structuralModel)
		{
			// The structural model goes unused here because the stored ids are already element
			// ids.
			ElementIds = bReader.ReadIntList();
			return true;
		}
	}
}
