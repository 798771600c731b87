/*
 * Represents a snow pressure load applied in a given direction to a selection of elements, built
 * on the shared wind/snow base. Both constructors fall back to a title made from the model's next
 * load id when the given one is empty. Clone and Edit copy state between instances, UpdateLoad
 * replaces the inputs and rebuilds the load, and GetDescriptionTable renders a report table. Save
 * and LoadData use the same field order, so changing one requires changing the other.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Common;
using Common.Enums;
using Entity;
using ModelInterface;
using ModelInterface.Fem_Load;
using ModelInterface.Unit_System;
using DALTEDOR.Collections.Collections;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Collections.Enums;
using DALTEDOR.Model.Selection;
using SharedResources;
using SharedResources.Properties;

namespace DALTEDOR.Model.FemLoads
{
  public class SnowLoad : WindSnowBase
  {
    public override DaltedorFemLoadType Type => DaltedorFemLoadType.Snow;

    public override EntityType EntityType => EntityType.Snow;

    public override string EntityTypeDescription => Resources.FemLoad_Snow;

    public SnowLoad(IModel model, IRecognitionTools recognitionTools, int id, string title, string description = "")
      : base(model, recognitionTools, id, title, description)
    {
      if (Title.Length == 0)
        Title = $"{Resources.FemLoad_Snow} {model.FemapLoads.FollowingId}";
    }

    /// <summary>
    /// The id comes from the model's next free load id, and the selection and direction are copied
    /// so later changes to the caller's objects do not reach this load.
    /// </summary>
    public SnowLoad(IModel model, string title, ISelectionRule elements, Vector direction, double pressure, string description = "")
      : base(model, elements.RecognitionTools, model.FemapLoads.FollowingId, title, description)
    {
      if (title.Length == 0)
        Title = $"{Resources.FemLoad_Snow} {model.FemapLoads.FollowingId}";
      Selection = (SelectionRule)elements.Clone();
      Pressure = pressure;
      this.Direction = new Vector(direction.Xyz);
    }

    public override IEntityId Clone()
    {
      var result = new SnowLoad(Model, Selection.RecognitionTools, Id, Title, Description)
      {
        Direction = Direction.Clone(),
        Pressure = Pressure,
        Selection = (SelectionRule)Selection.Clone()
      };
      result.AnsysAnalysisId = AnsysAnalysisId;
      // A new set is made so the clone and the original do not share step ids; a null set stays
      // null.
      result.AnsysSteps = AnsysSteps != null ? new HashSet<int>(AnsysSteps) : null;
      result.ElementsTypeNx = ElementsTypeNx;
      return result;
    }

    public override void Edit(IEntityId newEntity)
    {
      base.Edit(newEntity);
      // The base part is copied before this check, so a non-snow source still updates the shared
      // fields; beyond that, only pressure and the Ansys fields are taken here.
      if (!(newEntity is SnowLoad entity))
        return;
      Pressure = entity.Pressure;
      AnsysAnalysisId = entity.AnsysAnalysisId;
      AnsysSteps = entity.AnsysSteps != null ? new HashSet<int>(entity.AnsysSteps) : null;
    }

    public bool UpdateLoad(ISelectionRule newSelection, Vector direction, double pressure)
    {
      Selection = (SelectionRule)newSelection.Clone();
      Pressure = pressure;
      this.Direction = new Vector(direction.Xyz);
      // Passes true to CreateLoad once the new inputs are in place; the method returns true in
      // every case.
      CreateLoad(true);
      return true;
    }

    public override CustomDataTable GetDescriptionTable(IUnitConverterSystem unitConverterSystem = null)
    {
      try
      {
        var result = new CustomDataTable(FemLoad.InfoTitles.Length);
        result.ShowRowHeader = false;
        for (var i = 0; i < result.ColumnCount; i++)
          result.ColumnsHeaders[i].Value = FemLoad.InfoTitles[i];

        string[] titleRow = { Resources.FEMLoad_Type, Resources.Report_Direction, Resources.Report_Selection, Resources.Report_Pressure };
        // Pressure uses the invariant culture, so 2.5 prints as "2.5" in any locale; only columns
        // 0 and 1 are filled, one row per title.
        string[] content = { EntityTypeDescription, $"({Direction[0]}, {Direction[1]}, {Direction[2]})", Selection.CountDescription, Pressure.ToString(CultureInfo.InvariantCulture) };

        for (var i = 0; i < titleRow.Length; i++)
        {
          result.AddRow();
          result.SetCellValue(result.Rows.Count - 1, 0, titleRow[i]);
          result.SetCellValue(result.Rows.Count - 1, 1, content[i]);
        }
        // Marks the bottom edge of the last of the four rows.
        result.Rows[result.Rows.Count - 1][0].BorderBottom = BorderLineStyle.Custom;
        result.Rows[result.Rows.Count - 1][1].BorderBottom = BorderLineStyle.Custom;
        return result;
      }
      catch (Exception)
      {
        // ignored
      }
      // Any exception while building the table yields null instead of a partial table.
      return null;
    }

    public override bool LoadData(BinaryReader bReader, IModel model)
    {
      // Reads Id, pressure, selection, direction X/Y/Z and then the Ansys part, mirroring Save
      // field for field.
      Id = bReader.ReadInt32();
      Pressure = bReader.ReadDouble();
      ((ISaveModelItem)Selection).LoadData(bReader, model);
      Direction = new Vector(bReader.ReadDouble(), bReader.ReadDouble(), bReader.ReadDouble());
      return LoadDataAnsysPart(bReader, model);
    }

    public override bool Save(BinaryWriter binaryWriter)
    {
      binaryWriter.Write(Id);
      binaryWriter.Write(Pressure);
      ((ISaveBase)Selection).Save(binaryWriter);
      binaryWriter.Write(Direction.X);
      binaryWriter.Write(Direction.Y);
      binaryWriter.Write(Direction.Z);
      SaveAnsysPart(binaryWriter);
      return true;
    }
  }
}
