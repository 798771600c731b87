/*
 * Defines the shared shape of a recognition selection: a set of model items that can list element
 * ids, describe itself, copy itself and save or load through a binary stream. CreateBytype turns a
 * stored type value back into an empty concrete instance, which LoadData can then fill.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ModelInterface.Model;
using ModelInterface.Save;

namespace DALTEDOR.Model.SelectionListCondition.RecognitionTools
{
	public abstract class RecognitionSelectionBase : IRecognitionSelection
	{
		public abstract RecognitionSelectionType Type { get; }

		public abstract string GetSelectedItemsDesctiption { get; }

		public abstract IEnumerable<int> GetEntities();
		public abstract IRecognitionSelection Clone();
		public abstract bool Save(BinaryWriter binaryWriter);

		public abstract bool LoadData(BinaryReader bReader, IStructuralModel structuralModel);

		/// <summary>
		/// Maps each supported type value to a new, empty concrete selection. Any value outside
		/// these three cases throws ArgumentOutOfRangeException rather than returning null.
		/// </summary>
		public static IRecognitionSelection CreateBytype(RecognitionSelectionType type)
		{
			switch (type)
			{
				case RecognitionSelectionType.Components:
					return new RecognitionSelectionOnComponents();
				case RecognitionSelectionType.BeamSections:
					return new RecognitionSelectionOnBeamSections();
				case RecognitionSelectionType.ElementIds:
					return new RecognitionSelectionOnElements();
				default:
					throw new ArgumentOutOfRangeException("type", type, "type is not supported");
			}
		}
	}
}
