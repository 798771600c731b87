/*
 * Condition that produces one selection per material used by the elements of the intersecting
 * rule, minus the excluded materials. The title shows how many materials are included out of all
 * materials in the model. It persists the intersecting rule through the base class and then the
 * IDs of the excluded materials, which are resolved back against the model's materials on load.
 */
using System;
using ModelInterface;
using ModelInterface.Material;
using ModelInterface.Model;
using ModelInterface.SelectionListCondition;
using DALTEDOR.Collections.Collections;
using DALTEDOR.Model.Selection;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DALTEDOR.Model.Enums;
using SharedResources;
using SharedResources.Properties;

namespace DALTEDOR.Model.SelectionListCondition
{
  public class SelectionListConditionAllMaterials : SelectionListConditionAllEntities<IMaterial>
  {
    public override SelectionListConditionType Type => SelectionListConditionType.AllMaterials;

    public override ICollectionIdTitle<IMaterial> AllEntities =>
      StructuralModel.Model.Materials;
    protected override string GetTitle()
    {
      var entitiesIncluded = GetEntitiesIncluded();
      // For example, 3 included out of 12 in the model gives "Materials: 3 / 12", with the label
      // taken from resources.
      return $"{Resources.Menu_Materials}: {entitiesIncluded.Count()} / {AllEntities.Count}";
    }

    protected override IEnumerable<IMaterial> GetEntitiesOnSelection()
    {
      var elements = StructuralModel.Model.Elements.GetEntities(
        IntersectingSelection.Items());
      // An element without a material contributes 0. For example, materials 3, 3 and none give {3,
      // 0}, so a material whose Id is 0 would also count as used.
      var selectedMaterials = new HashSet<int>(elements.Select(
        element => element.Material?.Id ?? 0));
      
      return AllEntities.Where(entity => selectedMaterials.Contains(entity.Id));
    }

    public SelectionListConditionAllMaterials(IStructuralModel structuralModel) 
      : base(structuralModel)
    {

    }

    public SelectionListConditionAllMaterials(IStructuralModel structuralModel, 
      List<IMaterial> entitiesExcluded,
      ISelectionRule intersectingSelection) 
      : base(structuralModel, entitiesExcluded, intersectingSelection)
    {

    }

    public override IEnumerable<ISelectionRule> GetSelections(MeshType meshType)
    {
      var selections = new List<ISelectionRule>();
      var entitiesIncluded = GetEntitiesIncluded();
      foreach (var entity in entitiesIncluded)
      {
        // One rule per included material, each adding exactly that material.
        var result = new SelectionRule(StructuralModel, meshType);
        result.AddMaterials(entity.Id.GetArray());
        selections.Add(result);
      }
      return selections;
    }

    public override ISelectionListCondition Clone()
    {
      // The copy is built bare and then filled through Edit, which runs the base layers before
      // this one.
      SelectionListConditionAllMaterials conditionCopy =
        new SelectionListConditionAllMaterials(StructuralModel);
      conditionCopy.Edit(this);

      return conditionCopy;
    }

    public override bool Save(BinaryWriter binaryWriter)
    {
      // Base data comes first, so LoadData must also read the base data first.
      base.Save(binaryWriter);

      var entitiesExcludedIds =
        EntitiesExcluded.Select(entity => entity.Id).ToList();
      binaryWriter.WriteIntList(entitiesExcludedIds);
      return true;
    }

    public override bool LoadData(BinaryReader binaryReader, IStructuralModel structuralModel)
    {
      if (false == base.LoadData(binaryReader, structuralModel))
        return false;

      var entitiesExcludedIds = binaryReader.ReadIntList();
      // Excluded IDs are turned back into entities through the model's material collection.
      EntitiesExcluded =
        structuralModel.Model.Materials.GetEntities(entitiesExcludedIds);
      return true;
    }
  }
}
