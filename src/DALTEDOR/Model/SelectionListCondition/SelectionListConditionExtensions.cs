/*
 * Adds extension helpers for collections of selection list conditions. They flatten every
 * condition's selection rules into one sequence, summarise a list as a short text, and write or
 * read a list to a binary stream. The stream layout is a count followed by, for each condition,
 * its type value and then its own payload. ReadConditions uses the type value to build an empty
 * condition and then lets it load the rest.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common;
using ModelInterface;
using ModelInterface.Model;
using ModelInterface.Save;
using ModelInterface.SelectionListCondition;
using DALTEDOR.Collections.Collections.Entity;
using SharedResources;
using SharedResources.Properties;

namespace DALTEDOR.Model.SelectionListCondition
{
	public static class SelectionListConditionExtensions
	{
		/// <summary>
		/// All the GetSelections overloads do the same flattening through SelectMany; they exist so
		/// lists, arrays and sequences of both the interface and the concrete type bind directly.
		/// The result is lazy and is computed on enumeration.
		/// </summary>
		public static IEnumerable<ISelectionRule> GetSelections(this List<ISelectionListCondition> conditions, MeshType meshType)
		{
			return conditions.SelectMany(condition => condition.GetSelections(meshType));
		}

		public static IEnumerable<ISelectionRule> GetSelections(this IEnumerable<ISelectionListCondition> conditions, MeshType meshType)
		{
			return conditions.SelectMany(condition => condition.GetSelections(meshType));
		}

		public static IEnumerable<ISelectionRule> GetSelections(this ISelectionListCondition[] conditions, MeshType meshType)
		{
			return conditions.SelectMany(condition => condition.GetSelections(meshType));
		}

		public static IEnumerable<ISelectionRule> GetSelections(this List<SelectionListCondition> conditions, MeshType meshType)
		{
			return conditions.SelectMany(condition => condition.GetSelections(meshType));
		}

		public static IEnumerable<ISelectionRule> GetSelections(this IEnumerable<SelectionListCondition> conditions, MeshType meshType)
		{
			return conditions.SelectMany(condition => condition.GetSelections(meshType));
		}

		public static IEnumerable<ISelectionRule> GetSelections(this SelectionListCondition[] conditions, MeshType meshType)
		{
			return conditions.SelectMany(condition => condition.GetSelections(meshType));
		}

		public static string GetDescription(this List<SelectionListCondition> list)
		{
			return GetDescriptionCommon(list);
		}

		public static string GetDescription(this List<ISelectionListCondition> list)
		{
			return GetDescriptionCommon(list);
		}

		public static string GetDescription(this IEnumerable<SelectionListCondition> list)
		{
			return GetDescriptionCommon(list);
		}

		public static string GetDescription(this IEnumerable<ISelectionListCondition> list)
		{
			return GetDescriptionCommon(list);
		}

		/// <summary>
		/// Builds the summary with Element mesh type. Null gives the localized empty text, and
		/// exactly one rule gives that rule's short title. Any other count, zero included, gives
		/// the count and a label, for example "3 Selections" when the label is "Selections".
		/// </summary>
		private static string GetDescriptionCommon(IEnumerable<ISelectionListCondition> list)
		{
			if(list == null) return Resources.Empty;
			List<ISelectionRule> selections = list.GetSelections(MeshType.Element).ToList();
			if(selections.Count == 1)
			{
				return selections[0].GetShortTitle;
			}


			return $"{selections.Count} {Resources.Report_Selections}";
		}

		public static void WriteConditions(this BinaryWriter binaryWriter, IEnumerable<ISelectionListCondition> conditions)
		{
			// Materialises the conditions first, so the count written is the number of conditions
			// that follow.
			var listToSave = conditions.ToList();
			binaryWriter.Write(listToSave.Count);
			foreach(var condition in listToSave)
			{
				// Each condition's type is written before its payload, because the reader needs
				// the type to pick the class that reads that payload.
				binaryWriter.WriteEnum(condition.Type);
				condition.Save(binaryWriter);
			}
		}

		public static IEnumerable<ISelectionListCondition> ReadConditions(this BinaryReader binaryReader, IStructuralModel structuralModel)
		{
			// Reads the count written by WriteConditions. A negative count skips the loop and
			// gives an empty list.
			int counter = binaryReader.ReadInt32();
			// A count above one million is treated as bad data, and an empty list is returned
			// without reading further.
			if (counter > 1000000) return new List<ISelectionListCondition>();
			List<ISelectionListCondition> conditions = new List<ISelectionListCondition>();
			for (int i = 0; i < counter; i++)
			{
				var conditionType = binaryReader.ReadEnum<SelectionListConditionType>();
				// Builds an empty condition of the stored type; its LoadData then consumes exactly
				// the bytes its Save wrote.
				var newCondition = SelectionListCondition.CreateByType(structuralModel, conditionType);
				newCondition.LoadData(binaryReader, structuralModel);
				conditions.Add(newCondition);
			}
			return conditions;
		}
	}
}
