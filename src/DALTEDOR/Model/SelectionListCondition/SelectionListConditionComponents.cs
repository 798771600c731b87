/*
 * Condition that turns a set of components into selection rules, in one of two ways chosen by
 * IncludeContentOfComponents. In the plain way each component gives one rule that adds that
 * component. In the content way each component gives a rule for itself followed by one rule per
 * object ID found in its object conditions. It also carries a separate element rule that Edit,
 * Save and LoadData copy and persist. It is saved as the flag, then the component IDs, then that
 * rule behind a presence flag, and it is read back in the same order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ModelInterface;
using ModelInterface.Model;
using ModelInterface.SelectionListCondition;
using DALTEDOR.Collections.Collections;
using DALTEDOR.Model.Selection;
using SharedResources.Properties;
using ModelInterface.Component;
using ModelInterface.Selection;
using DALTEDOR.Model.Enums;
using SharedResources;

namespace DALTEDOR.Model.SelectionListCondition
{
  /// <summary>
  /// SelectionListConditionComponents represents the condition type for '@Components'.
  /// Usage:
  /// SelectionListCondition = '@Components[100,200,300][includeContent/exludeContent][MaxDistanceToComponent=...]'
  /// </summary>
  public class SelectionListConditionComponents : SelectionListCondition
  {
    public override SelectionListConditionType Type => SelectionListConditionType.Components;

    public IEnumerable<IComponent> SelectedComponents { get; set; } =
      new List<IComponent>();

    /// <summary>
    /// For example, two components give "2 Components", or "Content of 2 Components" when content
    /// is included, with the label taken from resources.
    /// </summary>
    public override string Title =>
      IncludeContentOfComponents ?
      $"Content of {SelectedComponents.Count()} {Resources.Menu_Components}" :
      $"{SelectedComponents.Count()} {Resources.Menu_Components}";

    /// <summary>
    /// The intersecting selection condition. If a selected property intersects with this condition
    /// only then it will be included as a property in the returned selection.
    /// </summary>
    private ISelectionRule _intersectingSelectionObsolete { get; set; }
    /// <summary>
    /// Determines if the components that are selected in the condition represent only the components
    /// that you want to include, or it represents a set of components whose contents we want to include.
    /// true = include content of components.
    /// false = include components
    /// </summary>
    public bool IncludeContentOfComponents { get; set; }

    public SelectionListConditionComponents(IStructuralModel structuralModel) :
      base(structuralModel)
    {
      // Starts as an empty element rule, so Save writes a rule by default.
      _intersectingSelectionObsolete =
        new SelectionRule(structuralModel, MeshType.Element);
    }

    public SelectionListConditionComponents(IStructuralModel structuralModel,
      IEnumerable<IComponent> selectedComponents, ISelectionRule intersectingSelection) :
      base(structuralModel)
    {

      if (intersectingSelection == null)
        throw new ArgumentNullException("intersectingSelection",
          $"{nameof(intersectingSelection)} cannot be null");

      // The list is copied, so a caller's later changes to its sequence do not reach this
      // condition.
      SelectedComponents = new List<IComponent>(selectedComponents);
      _intersectingSelectionObsolete = intersectingSelection.Clone();
    }

    public override IEnumerable<ISelectionRule> GetSelections(MeshType meshType)
    {
      // The flag decides whether the components themselves or the objects inside them become the
      // selections.
      if (IncludeContentOfComponents)
        return GetComponentsContentSelections(meshType);

      return GetSelectedComponentsSelections(meshType);
    }

    private IEnumerable<ISelectionRule> GetSelectedComponentsSelections(MeshType meshType)
    {
      var selections = new List<ISelectionRule>();
      foreach (var component in SelectedComponents)
      {
        var result = new SelectionRule(StructuralModel, meshType);
        result.AddComponents(component.Id.GetArray());
        selections.Add(result);
      }
      return selections;
    }

    private IEnumerable<ISelectionRule> GetComponentsContentSelections(MeshType meshType)
    {

      var selections = new List<ISelectionRule>();
      foreach (var component in SelectedComponents)
      {

        // Only conditions that are ConditionObject instances are used; other kinds of condition on
        // a component are skipped.
        var conditions = component.GetConditions()
          .Where(condition => condition is ConditionObject);
        var entitiesSelections = new List<ISelectionRule>();

        // conditions of components have op 0 = same, thus they each represent a group, 
        // but only 1 member.
        foreach (var condition in conditions)
        {
          // Cloned so that the component's own condition is never altered.
          var conditionObject = (condition as ConditionObject)?.Clone() as ConditionObject;
          if (conditionObject == null)
            continue;
          foreach (var id in conditionObject.ObjectIDs)
          {
            var group = new SelectionRule(StructuralModel, meshType);
            // Each ID gets its own Add condition that keeps the object type of the source
            // condition.
            var newCondition = new ConditionObject(StructuralModel.Model, ConditionOperation.Add,
              id.GetArray(), conditionObject.ObjectType);
            group.Conditions.Add(newCondition);
            entitiesSelections.Add(group);
          }
        }
        // For example, component 10 with object IDs [4, 5] yields rules for 10, 4 and 5 in that
        // order. A component without object IDs yields nothing, not even its own rule.
        if (entitiesSelections.Any())//only add if has content.
        {
          // add component to selection list
          var componentSelection = new SelectionRule(StructuralModel, meshType);
          var componentCondition = new ConditionObject(StructuralModel.Model,
            ConditionOperation.Add, new[] { component.Id },
            ConditionObjectType.Component);
          componentSelection.Conditions.Add(componentCondition);

          // add to selections
          selections.Add(componentSelection);
          selections.AddRange(entitiesSelections);
        }
      }
      return selections;
    }


    public override void Edit(ISelectionListCondition conditionSource)
    {
      base.Edit(conditionSource);

      var source = conditionSource as SelectionListConditionComponents;
      if (source == null)
        return;

      SelectedComponents = new List<IComponent>(source.SelectedComponents);
      // A null rule on the source stays null.
      _intersectingSelectionObsolete = source._intersectingSelectionObsolete?.Clone();
      IncludeContentOfComponents = source.IncludeContentOfComponents;
    }

    public override ISelectionListCondition Clone()
    {
      SelectionListConditionComponents conditionCopy =
        new SelectionListConditionComponents(StructuralModel);
      conditionCopy.Edit(this);

      return conditionCopy;
    }

    public override bool Save(BinaryWriter binaryWriter)
    {
      // The base writes nothing, so the stream starts with the flag, which LoadData reads right
      // after the base step.
      binaryWriter.Write(IncludeContentOfComponents);
      var componentIds = SelectedComponents.Select(component => component.Id).ToList();
      binaryWriter.WriteIntList(componentIds);

      // The flag lets LoadData know whether a rule follows.
      bool hasSelection = _intersectingSelectionObsolete != null;
      binaryWriter.Write(hasSelection);
      if (hasSelection)
      {
        _intersectingSelectionObsolete.Save(binaryWriter);
      }
      return true;
    }

    public override bool LoadData(BinaryReader binaryReader, IStructuralModel structuralModel)
    {
      if (!base.LoadData(binaryReader, structuralModel))
        return false;

      IncludeContentOfComponents = binaryReader.ReadBoolean();
      var componentIds = binaryReader.ReadIntList();
      // IDs are resolved against the model's components.
      SelectedComponents = structuralModel.Model.Components.GetEntities(componentIds);

      bool hasObsoleteSelection = binaryReader.ReadBoolean();
      // When the flag is false the element rule set in the constructor is kept.
      if (hasObsoleteSelection)
      {
        _intersectingSelectionObsolete =
          new SelectionRule(structuralModel, MeshType.Element);

        _intersectingSelectionObsolete.LoadData(binaryReader, structuralModel.Model);
      }
      return true;
    }
  }
}
