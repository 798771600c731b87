/*
 * Defines a remote force for an Ansys analysis that is driven by mass. It holds per-step
 * magnitudes that are multiplied by a gravity value and applied at a coordinate along a direction
 * vector, on a named selection given by id. CreateLoad fits the magnitudes to the analysis's step
 * count, scales them and sends them with the coordinate and direction to the running Ansys
 * application, then takes over the id it returns. Clone and Edit copy values element by element.
 * Save and LoadData share one binary record, and gravity is read back only from files of update
 * 171 or later.
 */
using AnsysAPI;
using Common;
using Entity;
using ModelInterface;
using ModelInterface.Unit_System;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.FEM;
using SharedResources.Properties;
using System;
using System.IO;
using System.Linq;

namespace DALTEDOR.Model.FemLoads
{
    public class AnsysMassForce : FemLoad
    {
        #region Properties

        public override DaltedorFemLoadType Type => DaltedorFemLoadType.AnsysMassForce;
        public override string EntityTypeDescription => "Mass Force";

        public int AnslysisId { get; set; }
        public int NamedSelectionId { get; set; }
        /// <summary>
        /// Magnitude returns the _values array itself, so writes through it change the stored
        /// steps; StepCount is that array's length.
        /// </summary>
        public double[] Magnitude => _values;

        /// <summary>
        /// Coordinate and VectorDirection are get-only and are replaced only by the first
        /// constructor; everywhere else their three entries are overwritten in place. The default
        /// direction points along negative Z.
        /// </summary>
        public double[] Coordinate { get; } = new double[3];
        public double[] VectorDirection { get; } = {0d,0d, -1};

        /// <summary>
        /// Multiplier applied to each magnitude in CreateLoad; both constructors default it to
        /// 9.81.
        /// </summary>
        public double Gravity { get; set; }
        private double[] _values = new double[0];

        public int StepCount => _values?.Length ?? 0;
        #endregion Properties
        #region Constructors

        /// <summary>
        /// Rejects coordinate or direction arrays that don't hold exactly three entries. The
        /// magnitude, coordinate and direction arrays are stored as given, not copied, so the
        /// caller's arrays stay linked to this load.
        /// </summary>
        public AnsysMassForce(int id, string title, double[] value, double[] coord, double[] direction, double gravity = 9.81, string description = "") : base(id, title, description)
        {
            if (coord.Length != 3)
                throw new ArgumentOutOfRangeException(nameof(coord));
            if (direction.Length != 3)
                throw new ArgumentOutOfRangeException(nameof(direction));

            Gravity = gravity;
            _values = value;
            Coordinate = coord;
            VectorDirection = direction;
        }

        /// <summary>
        /// Starts with stepCount zero magnitudes, the origin as coordinate and the default downward
        /// direction.
        /// </summary>
        public AnsysMassForce(int id, string title, int stepCount, double gravity = 9.81, string description = "") : base(id, title, description)
        {
            Gravity = gravity;
            Init(stepCount);
        }

        #endregion Constructors

        /// <summary>
        /// Drops the current magnitudes and allocates stepCount zeros.
        /// </summary>
        private void Init(int stepCount)
        {
            _values = new double[stepCount];
        }

        /// <summary>
        /// Needs an Ansys FEM application, a positive analysis id and a positive named selection
        /// id, and otherwise returns false with no message. An id of zero or less from Ansys shows
        /// an error and returns false. bringToTop is not used.
        /// </summary>
        public override bool CreateLoad(bool bringToTop = true)
        {
            if (Context.Get().FemApplication() is AnsysApplication ansysApplication && AnslysisId > 0 && NamedSelectionId > 0)
            {
                var analysisOption = ansysApplication.GetAnalysisOption(AnslysisId);

                var values = new ForceValuesVector(analysisOption.NumberOfSteps);
                for (int i = 0; i < analysisOption.NumberOfSteps; i++)
                {
                    // Each step's value is magnitude times gravity, e.g. 2 with gravity 9.81 gives
                    // 19.62; steps past the stored magnitudes get 0, and stored steps past the
                    // analysis's count are left out.
                    values.Value[i] = Magnitude?.Length > i ? Magnitude[i] * Gravity : 0;
                }
                // The coordinate and direction arrays are handed over as they are, not copied.
                values.Coord= Coordinate;
                values.Direction= VectorDirection;


                // The returned id replaces this load's id when it differs, which keeps the load
                // tied to the Ansys object.
                var id = ansysApplication.CreateRemoteForce(AnslysisId, Id, Title, NamedSelectionId, values);
                if (id > 0)
                {
                    if (Id != id)
                        Id = id;
                    return true;
                }
                else
                {
                    SharedResources.Message.Msg.Errors(SharedResources.Properties.Resources.FailedToApplyLoad, true);
                    return false;
                }
            }
            return false;
        }

        public override bool CreateLoad(object status, bool bringToTop = true) => CreateLoad();

        public override IEntityId Clone()
        {
            return CloneForce();
        }

        /// <summary>
        /// The constructor gives the copy a new magnitude array and the loops fill it entry by
        /// entry, so the clone shares no magnitude values with this load.
        /// </summary>
        public AnsysMassForce CloneForce()
        {
            var basic = new AnsysMassForce(Id, Title, StepCount, Gravity, Description);
            for (int i = 0; i < StepCount; i++)
            {
                basic.Magnitude[i] = Magnitude[i];
            }

            for (int i = 0; i < 3; i++)
            {
                basic.VectorDirection[i] = VectorDirection[i];
                basic.Coordinate[i] = Coordinate[i];
            }

            basic.AnslysisId = AnslysisId;
            basic.NamedSelectionId = NamedSelectionId;

            return basic;
        }

        /// <summary>
        /// Ignores entities that are not AnsysMassForce. The magnitude array is reallocated to the
        /// source's length, while direction and coordinate are copied into this load's existing
        /// arrays because those properties can't be reassigned.
        /// </summary>
        public override void Edit(IEntityId newEntity)
        {
            if (newEntity is AnsysMassForce entity)
            {
                Id = entity.Id;
                Title = entity.Title;
                Direction = entity.Direction;

                AnslysisId = entity.AnslysisId;
                NamedSelectionId = entity.NamedSelectionId;

                Gravity = entity.Gravity;
                Init(entity.StepCount);
                for (int i = 0; i < StepCount; i++)
                {
                    Magnitude[i] = entity.Magnitude[i];
                }
                for (int i = 0; i < 3; i++)
                {
                    VectorDirection[i] = entity.VectorDirection[i];
                    Coordinate[i] = entity.Coordinate[i];
                }
            }
        }

        /// <summary>
        /// Builds a four-column report: type, analysis and selection rows, an X/Y/Z header with the
        /// coordinate and direction rows, then one blank row and a row per step with its number
        /// from 1 and its magnitude before gravity is applied. Exceptions are logged and null is
        /// returned.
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
                var title = ansys?.GetAnalysisSets()?.FirstOrDefault(a => a.Id == AnslysisId)?.IdTitle;
                if (title == null) { title = ""; }
                t.SetCellValue(r, 1, string.IsNullOrEmpty(title) ? $"{AnslysisId} ({Resources.NotFound})" : title);

                t.SetCellValue(r, 2, Resources.Named_Selection);
                // The named selection title comes from the Ansys groups; an unknown id is shown as
                // the id with the not-found text.
                title = ansys?.GetGroups()?.FirstOrDefault(a => a.Id == NamedSelectionId)?.IdTitle;
                if (title == null) { title = ""; }
                t.SetCellValue(r, 3, string.IsNullOrEmpty(title) ? $"{NamedSelectionId} ({Resources.NotFound})" : title);

                t.Rows[r][0].BorderBottom = 8;
                t.Rows[r][1].BorderBottom = 8;
                t.Rows[r][2].BorderBottom = 8;
                t.Rows[r][3].BorderBottom = 8;


                r = t.AddRow();
                t.SetCellValue(r, 0, "");
                t.SetCellValue(r, 1, Resources.X);
                t.SetCellValue(r, 2, Resources.Y);
                t.SetCellValue(r, 3, Resources.Z);

                r = t.AddRow();
                t.SetCellValue(r, 0, Resources.Report_Coordinate);
                t.SetCellValue(r, 1, Coordinate[0]);
                t.SetCellValue(r, 2, Coordinate[1]);
                t.SetCellValue(r, 3, Coordinate[2]);

                r = t.AddRow();
                t.SetCellValue(r, 0, "Gravity " + Resources.Report_Direction);
                t.SetCellValue(r, 1, VectorDirection[0]);
                t.SetCellValue(r, 2, VectorDirection[1]);
                t.SetCellValue(r, 3, VectorDirection[2]);

                t.Rows[r][0].BorderBottom = 8;
                t.Rows[r][1].BorderBottom = 8;
                t.Rows[r][2].BorderBottom = 8;
                t.Rows[r][3].BorderBottom = 8;

                // This row stays empty as a spacer; with zero steps it is also the row that gets
                // the bottom borders set below.
                r = t.AddRow();
                for (var i = 0; i < StepCount; i++)
                {
                    r = t.AddRow();
                    t.SetCellValue(r, 0, i + 1);
                    t.SetCellValue(r, 1, Magnitude[i]);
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
        /// Reads fields in the same order Save writes them: analysis id, selection id, step count,
        /// magnitudes, then direction and coordinate interleaved per axis, then gravity in files from
        /// update 171 on; older files keep the gravity the load was made with. Title and
        /// description are not part of this record.
        /// </summary>
        public override bool LoadData(BinaryReader bReader, ModelInterface.IModel model)
        {
            AnslysisId = bReader.ReadInt32();
            NamedSelectionId = bReader.ReadInt32();
            var stepCount = bReader.ReadInt32();
            Init(stepCount);
            for (var i = 0; i < stepCount; i++)
            {
                Magnitude[i] = bReader.ReadDouble();
            }

            // Direction and coordinate alternate per axis (direction X, coordinate X, direction Y,
            // and so on), matching Save; reading them in another order would swap the two vectors.
            for (var i = 0; i < 3; i++)
            {
                VectorDirection[i] = bReader.ReadDouble();
                Coordinate[i] = bReader.ReadDouble();
            }

            if (ApplicationSession.GetInstance().UpdateNumberInFile >= 171)
                Gravity = bReader.ReadDouble();

            return true;
        }

        /// <summary>
        /// Gravity is always written last, so every new file carries it for LoadData's update 171
        /// check.
        /// </summary>
        public override bool Save(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(AnslysisId);
            binaryWriter.Write(NamedSelectionId);
            binaryWriter.Write(StepCount);
            for (var i = 0; i < StepCount; i++)
            {
                binaryWriter.Write(Magnitude[i]);
            }

            for (var i = 0; i < 3; i++)
            {
                binaryWriter.Write(VectorDirection[i]);
                binaryWriter.Write(Coordinate[i]);
            }
            binaryWriter.Write(Gravity);
            return true;
        }
    }
}
