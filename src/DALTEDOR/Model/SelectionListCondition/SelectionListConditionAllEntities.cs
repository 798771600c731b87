/*
 * Shared base for conditions that yield one selection per entity of a collection, such as
 * materials. It keeps the entities found through an intersecting selection rule and subtracts an
 * exclusion list. GetEntitiesIncluded is the filter that subclasses use for titles and selections.
 * Only the intersecting rule is persisted here, written as a presence flag followed by the rule,
 * and subclasses write their own data after it.
 */
using ModelInterface;
using ModelInterface.Model;
using ModelInterface.SelectionListCondition;
using DALTEDOR.Collections.Collections;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Model.Selection;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DALTEDOR.Model.SelectionListCondition
{
  public abstract class SelectionListConditionAllEntities<T> : SelectionListCondition
    where T : IEntityIdTitle
  {
    public abstract ICollectionIdTitle<T> AllEntities { get; }

    public ISelectionRule IntersectingSelection { get; set; }

    public List<T> EntitiesExcluded { get; set; } = new List<T>();
    public override string Title => GetTitle();
    protected abstract string GetTitle();

    protected IEnumerable<T> GetEntitiesIncluded()
    {
      // Exclusion is matched by Id, so a different object with the same Id is excluded as well.
      var excludedIds = new HashSet<int>(EntitiesExcluded.Select(entity => entity.Id));
      var onSelection = GetEntitiesOnSelection();

      // Deferred query: it is evaluated again on every enumeration, so Count() in a title and a
      // later loop each redo the model lookup.
      var entitiesIncludedEnumerable =
        onSelection.Where(entity => !excludedIds.Contains(entity.Id));

      return entitiesIncludedEnumerable;
    }

    protected abstract IEnumerable<T> GetEntitiesOnSelection();
    
    protected SelectionListConditionAllEntities(IStructuralModel structuralModel) : 
      base(structuralModel)
    {
      // By default the intersecting rule is an empty element rule.
      IntersectingSelection = new SelectionRule(structuralModel, MeshType.Element);
    }

    protected SelectionListConditionAllEntities(IStructuralModel structuralModel, 
      List<T> entitiesExcluded,
      ISelectionRule intersectingSelection) : base(structuralModel)
    {
      if (intersectingSelection == null)
        throw new System.ArgumentNullException("intersectingSelection",
          $"{nameof(intersectingSelection)} cannot be null");

      // Both arguments are copied, so the caller's list and rule stay independent of this
      // condition.
      EntitiesExcluded = new List<T>(entitiesExcluded);
      IntersectingSelection = intersectingSelection.Clone();
    }

    public override void Edit(ISelectionListCondition conditionSource)
    {
      base.Edit(conditionSource);

      var source = conditionSource as SelectionListConditionAllEntities<T>;
      if (source == null)
        return;

      // A null rule on the source is copied as null.
      IntersectingSelection = source.IntersectingSelection?.Clone();
      EntitiesExcluded = new List<T>(source.EntitiesExcluded);
    }

    public override bool Save(BinaryWriter binaryWriter)
    {
      bool hasSelection = IntersectingSelection != null;
      binaryWriter.Write(hasSelection);
      if (hasSelection)
      {
        IntersectingSelection.Save(binaryWriter);
      }
      return true;
    }

    public override bool LoadData(BinaryReader binaryReader, IStructuralModel structuralModel)
    {
      if (false == base.LoadData(binaryReader, structuralModel))
        return false;

      bool hasSelection = binaryReader.ReadBoolean();
      // When the flag is false the rule built by the constructor is kept; the flag and rule must
      // be read in the same order Save wrote them.
      if (hasSelection)
      {
        IntersectingSelection = new SelectionRule(structuralModel, MeshType.Element);
        IntersectingSelection.LoadData(binaryReader, structuralModel.Model);
      }
      return true;
    }
  }
}
