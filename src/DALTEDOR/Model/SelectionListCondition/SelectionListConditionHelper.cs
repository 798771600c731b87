/*
 * Converts lists of selection list conditions to and from base64 text, using the binary layout of
 * WriteConditions and ReadConditions. Writing goes through an in-memory stream whose bytes are
 * then encoded. Reading decodes the text, rebuilds the conditions, and returns an empty list if
 * any step throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Common;
using ModelInterface.Model;
using ModelInterface.SelectionListCondition;
using DALTEDOR.Collections.Collections.Entity;

namespace DALTEDOR.Model.SelectionListCondition
{
	public static class SelectionListConditionHelper
	{
		public static string ConvertToBase64String(IEnumerable<ISelectionListCondition> selections)
		{
			MemoryStream memory = new MemoryStream();
			BinaryWriter binaryWriter = new BinaryWriter(memory);
			binaryWriter.WriteConditions(selections);

			//Convert to array
			memory.Position = 0;
			BinaryReader binaryReader = new BinaryReader(memory);
			// Reads the whole stream length, which after writing equals the number of bytes
			// written.
			var data = binaryReader.ReadBytes((int)memory.Length);

			binaryWriter.Close();
			binaryReader.Close();
			memory.Close();

			return StringConverter.ConvertBytesToBase64String(data);
		}

		public static IEnumerable<ISelectionListCondition> ConvertFromBase64String(string data, IStructuralModel structuralModel)
		{
			System.IO.MemoryStream memoryData = null;
			BinaryReader binaryReader = null;
			try
			{
				memoryData = StringConverter.CreateReader(out binaryReader, data);
				// ReadConditions builds its list fully before returning, so all reading finishes
				// before the finally block closes the reader and stream.
				return binaryReader.ReadConditions(structuralModel);
			}
			catch (Exception)
			{
				// Any failure, such as a bad string or a short stream, becomes an empty list
				// rather than an exception for the caller.
				return new List<ISelectionListCondition>();
			}
			finally
			{
				StringConverter.CloseReaderAndStream(binaryReader, memoryData);
			}

		}
	}
}
