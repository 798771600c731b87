/*
 * Base for conditions that expand into a list of selection rules over a structural model.
 * CreateByType maps each supported SelectionListConditionType to its concrete class.
 * GetAllEntitiesCondition wraps an "all" rule as a condition. Subclasses build on Edit and
 * LoadData by calling the base first and then copying or reading their own state, while Save is
 * left entirely to them, so the order in which each subclass writes must match the order in which
 * it reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ModelInterface;
using ModelInterface.Model;
using ModelInterface.Save;
using ModelInterface.SelectionListCondition;
using DALTEDOR.Model.Selection;
using DALTEDOR.Model.SelectionListCondition.RecognitionTools;
using DALTEDOR.Model.Enums;

namespace DALTEDOR.Model.SelectionListCondition
{
  public abstract class SelectionListCondition : ISelectionListCondition,
    ISaveStructuralModelItem
  {
    public abstract SelectionListConditionType Type { get; }

    public IStructuralModel StructuralModel { get; set; }

    public abstract string Title { get; }

    public abstract IEnumerable<ISelectionRule> GetSelections(MeshType meshType);

    protected SelectionListCondition(IStructuralModel structuralModel)
    {
      StructuralModel = structuralModel;
    }

    /// <summary>
    /// Factory used when a condition's type is known, for example after reading it back. Each new
    /// instance holds only the model and default state until Edit or LoadData fills it.
    /// </summary>
    public static ISelectionListCondition CreateByType(IStructuralModel structuralModel,
      SelectionListConditionType type)
    {
      switch (type)
      {
        case SelectionListConditionType.AllMaterials:
          return new SelectionListConditionAllMaterials(structuralModel);
        case SelectionListConditionType.AllProperties:
          return new SelectionListConditionAllProperties(structuralModel);
        case SelectionListConditionType.SelectionRule:
          return new SelectionListConditionSelectionRule(structuralModel);
        case SelectionListConditionType.Components:
          return new SelectionListConditionComponents(structuralModel);
        case SelectionListConditionType.BeamMembersOnSelection:
          // This type always starts with BeamMembersType.BeamMembers.
          return new SelectionListConditionBeamMembersOnSelection(structuralModel,
            BeamMembersType.BeamMembers);
        case SelectionListConditionType.WeldsOnSelection:
          return new SelectionListConditionWeldsOnSelection(structuralModel);
        case SelectionListConditionType.SectionsOnSelection:
          return new SelectionListConditionSectionsOnSelection(structuralModel);
        case SelectionListConditionType.ConnectionsOnSelection:
          return new SelectionListConditionConnectionsOnSelection(structuralModel);
      }

      // Any type without a case, including values outside the enum, ends here.
      throw new ArgumentOutOfRangeException("type", "SelectionListConditionType is not supported");
    }

    public static ISelectionListCondition GetAllEntitiesCondition(
      IStructuralModel structuralModel, MeshType type) 
    {
      // The rule gets a single "all" condition and is converted, so the result covers every entity
      // of the given mesh type.
      var result = new SelectionRule(structuralModel, type);
      result.AddAllCondition();
      return result.ConvertToSelectionListCondition(structuralModel);
    }

    #region Virtual Methods 

    /// <summary>
    /// Used to override the copy somewhere during the inheritance layers.
    /// Normally used as base.Edit(editSource) with evoking edit on all the inherited objects while
    /// going up inheritance layers.
    /// </summary>
    /// <param name="conditionSource"></param>
    public virtual void Edit(ISelectionListCondition conditionSource)
    {
      // A source of an unrelated implementation is ignored and nothing is copied.
      var source = conditionSource as SelectionListCondition;
      if (source == null)
        return;
      
      StructuralModel = source.StructuralModel;
    }

    public abstract ISelectionListCondition Clone();

    public virtual bool LoadData(BinaryReader binaryReader, IStructuralModel structuralModel)
    {
      // Reads nothing from the stream, so a subclass's data starts where the stream stood on
      // entry.
      StructuralModel = structuralModel;
      return true; //enough for extended classes.
    }

    /// <summary>
    /// Writes all the relevant data to the binary writer.
    /// </summary>
    public abstract bool Save(BinaryWriter binaryWriter);

    #endregion Virtual Methods 
  }
}
