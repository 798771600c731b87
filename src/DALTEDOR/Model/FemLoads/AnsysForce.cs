/*
 * Defines a nodal force load for an Ansys analysis, holding one X, Y and Z force value per load
 * step and a selection rule that picks the nodes the force acts on. CreateLoad reads the selected
 * nodes, fits the stored values to the step count of the chosen analysis, sends them to the
 * running Ansys application and takes over the id it returns. Clone and Edit copy the values into
 * fresh arrays and clone the selection, so a copy shares no arrays or selection with its source.
 * Save and LoadData use one binary record, and the selection rule's own data is read back only
 * from files of update 146 or later.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using AnsysAPI;
using Common;
using Entity;
using ModelInterface;
using ModelInterface.Unit_System;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.FEM;
using SharedResources.Properties;
using DALTEDOR.Model.Selection;
using SharedResources.Message;

namespace DALTEDOR.Model.FemLoads
{
    public class AnsysForce : FemLoad
    {
        #region Properties

        public override DaltedorFemLoadType Type => DaltedorFemLoadType.AnsysForce;
        public override string EntityTypeDescription => "Force";

        /// <summary>
        /// Id of the Ansys analysis the force goes into; CreateLoad sends nothing while it is zero
        /// or negative.
        /// </summary>
        public int AnslysisId { get; set; }
        /// <summary>
        /// Saved alongside the selection rule; LoadData turns it into a selection group when
        /// reading files older than update 146.
        /// </summary>
        public int NamedSelectionId { get; set; }
        public ISelectionRule Selection { get; set; }

        /// <summary>
        /// The three axis arrays sit in _values at indexes 0, 1 and 2 and are expected to have
        /// equal length, since StepCount reads only the X array.
        /// </summary>
        public double[] XValues => _values[0];
        public double[] YValues => _values[1];
        public double[] ZValues => _values[2];
        private readonly double[][] _values = new double[3][];
        public int StepCount => XValues?.Length ?? 0;
        #endregion Properties
        #region Constructors

        /// <summary>
        /// Stores the caller's arrays themselves, not copies, so later changes to them show up in
        /// this load; throws when the three lengths differ.
        /// </summary>
        public AnsysForce(IModel model, IRecognitionTools recognitionTools, int id, string title, double[] x, double[] y, double[] z, string description = "") : base(id, title, description)
        {
            if (x.Length != y.Length || x.Length != z.Length)
                throw new TargetParameterCountException("parameters x; y; z must be same length");
            _values[0] = x;
            _values[1] = y;
            _values[2] = z;
            // The selection works on mesh nodes, matching CreateLoad, which asks it for its node
            // items.
            Selection = new SelectionRule(model, recognitionTools, MeshType.Node);
        }

        public AnsysForce(IModel model, IRecognitionTools recognitionTools, int id, string title, int stepCount, string description = "") : base(id, title, description)
        {
            Init(stepCount);
            Selection = new SelectionRule(model, recognitionTools, MeshType.Node);
        }
        #endregion Constructors

        /// <summary>
        /// Replaces all three arrays with new zeroed ones of the given length, dropping any earlier
        /// values.
        /// </summary>
        private void Init(int stepCount)
        {
            _values[0] = new double[stepCount];
            _values[1] = new double[stepCount];
            _values[2] = new double[stepCount];
        }

        /// <summary>
        /// Returns false with no message when the FEM application is not Ansys, no analysis id is
        /// set or the selection yields no nodes; an id of zero or less from Ansys shows an error
        /// and also returns false. bringToTop is not used here.
        /// </summary>
        public override bool CreateLoad(bool bringToTop = true)
        {
            var selected = Selection.Items(MeshType.Node);
            if (Context.Get().FemApplication() is AnsysApplication ansysApplication && AnslysisId > 0 && selected.Any())
            {
                var analysisOption = ansysApplication.GetAnalysisOption(AnslysisId);

                // Values are fitted to the analysis's step count, not to StepCount: with 3 stored
                // steps and a 5-step analysis, steps 4 and 5 get 0; with 5 stored and a 3-step
                // analysis, the last two are left out.
                var values = new ForceValues(analysisOption.NumberOfSteps);
                for (int i = 0; i < analysisOption.NumberOfSteps; i++)
                {
                    values.XValue[i] = XValues.Length > i ? XValues[i] : 0;
                    values.YValue[i] = YValues.Length > i ? YValues[i] : 0;
                    values.ZValue[i] = ZValues.Length > i ? ZValues[i] : 0;
                }

                // Ansys may return a different id than the one passed in; the load takes it so
                // later calls refer to the same Ansys object.
                var id = ansysApplication.CreateForceOnNodes(AnslysisId, Id, Title, selected, values);
                if (id > 0)
                {
                    if (Id != id)
                        Id = id;
                    return true;
                }
                else
                {
                    Msg.Errors(SharedResources.Properties.Resources.FailedToApplyLoad, true);
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// The status argument is ignored, and bringToTop falls back to its default.
        /// </summary>
        public override bool CreateLoad(object status, bool bringToTop = true) => CreateLoad();

        public override IEntityId Clone()
        {
            return CloneForce();
        }

        /// <summary>
        /// Builds the copy with the same model and recognition tools, copies each step into the
        /// copy's own arrays, then replaces its fresh selection with a clone of this one.
        /// </summary>
        public AnsysForce CloneForce()
        {
            var basic = new AnsysForce(Selection.Model, Selection.RecognitionTools, Id, Title, StepCount, Description);
            for (int i = 0; i < StepCount; i++)
            {
                basic.XValues[i] = XValues[i];
                basic.YValues[i] = YValues[i];
                basic.ZValues[i] = ZValues[i];
            }
            basic.AnslysisId = AnslysisId;
            basic.NamedSelectionId = NamedSelectionId;
            basic.Selection = Selection?.Clone();

            return basic;
        }

        /// <summary>
        /// Acts only when given another AnsysForce; any other entity leaves this load unchanged.
        /// The arrays are reallocated to the source's step count before copying, so the two loads
        /// share no arrays.
        /// </summary>
        public override void Edit(IEntityId newEntity)
        {
            if (newEntity is AnsysForce entity)
            {
                Id = entity.Id;
                Title = entity.Title;
                Direction = entity.Direction;

                AnslysisId = entity.AnslysisId;
                NamedSelectionId = entity.NamedSelectionId;

                Selection = entity.Selection?.Clone();

                Init(entity.StepCount);
                for (int i = 0; i < StepCount; i++)
                {
                    XValues[i] = entity.XValues[i];
                    YValues[i] = entity.YValues[i];
                    ZValues[i] = entity.ZValues[i];
                }
            }
        }

        /// <summary>
        /// Builds a four-column report: type, analysis and selection as two property/value pairs
        /// per row, then one row per step with its number counted from 1 and its X, Y and Z values.
        /// Any exception is logged and null is returned.
        /// </summary>
        public override CustomDataTable GetDescriptionTable(IUnitConverterSystem unitConverterSystem = null)
        {
            try
            {
                var columnNames = new[] { Resources.Prop, Resources.Report_Value, Resources.Prop, Resources.Report_Value };
                var t = new CustomDataTable(columnNames.Length) { ShowRowHeader = false };
                for (int i = 0; i < t.ColumnCount; i++)
                {
                    t.ColumnsHeaders[i].Value = columnNames[i];
                }

                var r = t.AddRow();

                t.SetCellValue(r, 0, Resources.FemLoadType);
                t.SetCellValue(r, 1, EntityTypeDescription);

                t.SetCellValue(r, 2, Resources.Report_Type);
                t.SetCellValue(r, 3, Type.GetDescription());

                r = t.AddRow();


                var ansys = Context.Get().FemApplication() as AnsysApplication;
                t.SetCellValue(r, 0, Resources.Analysis);
                // The analysis title is looked up in the live Ansys application; when there is
                // none or the id is not found, the cell shows the id followed by the not-found
                // text.
                var title = ansys?.GetAnalysisSets()?.FirstOrDefault(a => a.Id == AnslysisId)?.IdTitle;
                if (title == null) { title = ""; }
                t.SetCellValue(r, 1, string.IsNullOrEmpty(title) ? $"{AnslysisId} ({Resources.NotFound})" : title);

                t.SetCellValue(r, 2, Resources.Named_Selection);
                t.SetCellValue(r, 3, Selection?.GetShortTitle ?? "");

                t.Rows[r][0].BorderBottom = 8;
                t.Rows[r][1].BorderBottom = 8;
                t.Rows[r][2].BorderBottom = 8;
                t.Rows[r][3].BorderBottom = 8;


                r = t.AddRow();
                t.SetCellValue(r, 0, Resources.Check_Step);
                t.SetCellValue(r, 1, Resources.X);
                t.SetCellValue(r, 2, Resources.Y);
                t.SetCellValue(r, 3, Resources.Z);

                for (var i = 0; i < StepCount; i++)
                {
                    r = t.AddRow();
                    t.SetCellValue(r, 0, i + 1);
                    t.SetCellValue(r, 1, XValues[i]);
                    t.SetCellValue(r, 2, YValues[i]);
                    t.SetCellValue(r, 3, ZValues[i]);
                }

                t.Rows[r][0].BorderBottom = 8;
                t.Rows[r][1].BorderBottom = 8;
                t.Rows[r][2].BorderBottom = 8;
                t.Rows[r][3].BorderBottom = 8;

                return t;
            }
            catch (Exception e)
            {
                Logger.Log(e);
            }
            return null;
        }


        /// <summary>
        /// Reads in the order Save writes: analysis id, selection id, step count, then X, Y and Z
        /// interleaved per step, then the selection.
        /// </summary>
        public override bool LoadData(BinaryReader bReader, ModelInterface.IModel model)
        {
            AnslysisId = bReader.ReadInt32();
            NamedSelectionId = bReader.ReadInt32();
            var stepCount = bReader.ReadInt32();
            Init(stepCount);
            for (var i = 0; i < stepCount; i++)
            {
                XValues[i] = bReader.ReadDouble();
                YValues[i] = bReader.ReadDouble();
                ZValues[i] = bReader.ReadDouble();
            }

            // Files before update 146 hold no selection block, so the saved named selection id is
            // added as a group instead of reading selection data.
            if (ApplicationSession.GetInstance().UpdateNumberInFile < 146)
            {
                Selection.AddGroup(new EntityIdTitle(NamedSelectionId, "", ""));
            }
            else
            {
                Selection.LoadData(bReader, model);
            }

            return true;
        }

        public override bool Save(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(AnslysisId);
            binaryWriter.Write(NamedSelectionId);
            binaryWriter.Write(StepCount);
            for (var i = 0; i < StepCount; i++)
            {
                binaryWriter.Write(XValues[i]);
                binaryWriter.Write(YValues[i]);
                binaryWriter.Write(ZValues[i]);
            }

            // Always written, so every file saved now carries the selection block that LoadData
            // reads for update 146 and later.
            Selection.Save(binaryWriter);

            return true;
        }
    }
}
