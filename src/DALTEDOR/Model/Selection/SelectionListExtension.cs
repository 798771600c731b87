using System.Collections.Generic;
using System.IO;
using System.Linq;
using ModelInterface;

namespace DALTEDOR.Model.Selection
{
  /// <summary>
  /// Expands the list of selections into a binaryWriter and reader into the list.
  /// </summary>
  public static class SelectionListExtension
  {
    public static void WriteSelections(this BinaryWriter binaryWriter,
      List<ISelectionRule> selections)
    {
      // The list is copied before writing, so the count written first matches the number of items
      // saved after it.
      var selectionsCount = selections.ToList();

      // The count is written ahead of the items; ReadSelections reads it first to know how many
      // items follow.
      binaryWriter.Write(selectionsCount.Count);

      foreach (var selection in selectionsCount)
      {
        selection.Save(binaryWriter);
      }
    }

    public static IEnumerable<ISelectionRule> ReadSelections(this BinaryReader binaryReader,
      IModel model, IRecognitionTools recognitionTools)
    {
      // This must mirror WriteSelections: an Int32 count, then one saved rule per item.
      int selectionCount = binaryReader.ReadInt32();

      // If the list count is too large like 7 million, return empty list.
      if (selectionCount > 1000000)
        return new List<ISelectionRule>();

      // A negative count leaves the loop unrun and yields an empty list.
      List<ISelectionRule> result = new List<ISelectionRule>();

      for (int i = 0; i < selectionCount; i++)
      {
        // Every rule starts as a node rule; LoadData is expected to restore the saved mesh type.
        var selection = new SelectionRule(model, recognitionTools, MeshType.Node);
        selection.LoadData(binaryReader, model);

        result.Add(selection);
      }

      return result;
    }
  }
}
