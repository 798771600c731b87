/*
 * Models a wave-and-current load that turns sea-state input into distributed forces on beam
 * elements and sends them to the active FEM application. Calculate reads the per-element
 * coefficient maps from the model, runs the WavesAndCurrent solver and stores its profile in a
 * table of rows grouped by phase. CalculateMorisonTable integrates each phase over depth into drag
 * and inertia sums. For each beam, CalculateBeamForces finds the element's position along the wave
 * direction, interpolates between the two bracketing phases and projects the result onto the
 * element axes. Calculate must run before CreateLoad and the report methods, because they read the
 * coefficient maps, _wave and _table it fills.
 */
using Common;
using Common.Geometry;
using Entity.Settings;
using DALTEDOR.FemapAPI;
using ModelInterface;
using ModelInterface.Coefficient;
using ModelInterface.Elements;
using ModelInterface.Fem_Load;
using ModelInterface.Node;
using ModelInterface.Property;
using ModelInterface.Unit_System;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Collections.Enums;
using DALTEDOR.FEM;
using DALTEDOR.Model.Selection;
using SharedResources;
using SharedResources.Message;
using SharedResources.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime;
using System.Text;
using System.Xml.Linq;
using AnsysAPI;
using Point3D = Entity.Shapes.Point3D;
using AppName = ModelInterface.AppName;

namespace DALTEDOR.Model.FemLoads
{
    public class WaveLoad : ComplexFemLoad
    {
        /// <summary>
        /// Diagnostic trace text, exposed through Log. Lines are appended while IsDiagnostic is
        /// set, and nothing in this class clears the buffer, so traces from successive runs pile up
        /// one after another.
        /// </summary>
        private readonly StringBuilder _log = new StringBuilder();
        /// <summary>
        /// Element names shared by LoadXml and SaveXml. A name changed here changes both the writer
        /// and the reader, so profile files written with the old name would load with default
        /// values.
        /// </summary>
        private const string _settingsXml = "Settings";
        private const string _directionxXml = "DirectionX";
        private const string _directionyXml = "DirectionY";
        private const string _directionzXml = "DirectionZ";
        private const string _seabedpointxXml = "SeabedPointX";
        private const string _seabedpointyXml = "SeabedPointY";
        private const string _seabedpointzXml = "SeabedPointZ";
        private const string _verticalaxisXml = "VerticalAxis";
        private const string _wavesettingsXml = "WaveSettings";
        private const string _waveheightXml = "WaveHeight";
        private const string _periodXml = "Period";
        private const string _waterdepthXml = "WaterDepth";
        private const string _interfacedepthXml = "InterfaceDepth";
        private const string _surfacevelocityXml = "SurfaceVelocity";
        private const string _interfacevelocityXml = "InterfaceVelocity";
        private const string _bottomvelocityXml = "BottomVelocity";
        private const string _theoryorderXml = "TheoryOrder";
        private const string _dampXml = "Damp";
        private const string _noofiterationsXml = "NoOfIterations";
        private const string _noofDivisionsXml = "NoOfDivisions";
        private const string _roXml = "Ro";
        private const string _gravityXml = "Gravity";
        private const string _legpenetrationXml = "LegPenetration";
        private const bool _isFixedCdeDe = false;
        private const bool _isDivideElementSize = false;
        private const bool _isDiameterCalculations = false;

        private bool _isMethod1 = true;
        /// <summary>
        /// When true, GetForceItemAllElevations replaces the element's real length with its
        /// vertical extent (max minus min node elevation) before dividing slice forces by it.
        /// </summary>
        private bool _iselementLengthElevation = true;
        /// <summary>
        /// Read by GetLengthFromCrest2D; while true, the projection sign is forced to 1, so the
        /// sign of a crest distance comes only from the difference of the two projections.
        /// </summary>
        bool isSign = true;
        /// <summary>
        /// Wave profile built by GetTable: one row per solver sample, with column 0 the phase in
        /// degrees, column 1 the horizontal position of that phase, column 2 the elevation, and
        /// columns 3 to 9 velocities, accelerations and pressure.
        /// </summary>
        private CustomDataTable _table;
        /// <summary>
        /// Solver result of the last Calculate; null before the first run and again after Edit,
        /// which makes IsCalculated return false.
        /// </summary>
        private WavesAndCurrent _wave;
        /// <summary>
        /// Non-null only during GetEqvCoeffDataMap and ExtractValues; while it is set,
        /// GetCoefficientsFromElement records each beam's area, diameter, Cde*De and Cme*Ae here,
        /// keyed by element id.
        /// </summary>
        private Dictionary<int, CoeffData> _coefDataMap;
        /// <summary>
        /// Element id to coefficient override maps filled by RecalculateCoefficients. An element
        /// with no entry falls back to 1 for drag and inertia coefficients, to the beam shape for
        /// Dh, to the property area for Area and to zero marine growth.
        /// </summary>
        private Dictionary<int, ElementCoefficient> _elementsCoefMapCdY;
        private Dictionary<int, ElementCoefficient> _elementsCoefMapCdZ;
        private Dictionary<int, ElementCoefficient> _elementsCoefMapCmY;
        private Dictionary<int, ElementCoefficient> _elementsCoefMapCmZ;
        private Dictionary<int, ElementCoefficient> _elementsCoefMapDhY;
        private Dictionary<int, ElementCoefficient> _elementsCoefMapDhZ;
        private Dictionary<int, ElementCoefficient> _elementsCoefMapArea;
        private Dictionary<int, ElementCoefficient> _elementsCoefMapMgt;
        /// <summary>
        /// Step ids handed to the Ansys distributed load; saved with a count of -1 when null, so a
        /// reload tells null apart from an empty set.
        /// </summary>
        public HashSet<int> AnsysSteps { get; set; }

        public override DaltedorFemLoadType Type => DaltedorFemLoadType.Wave;

        public int VerticalAxis { get; set; }
        public double WaveHeight { get; set; }
        public double Period { get; set; }
        public double WaterDepth { get; set; }
        public double InterfaceDepth { get; set; }
        public double SurfaceVelocity { get; set; }
        public double InterfaceVelocity { get; set; }
        public double BottomVelocity { get; set; }
        public double LegPenetration { get; set; }
        public int TheoryOrder { get; set; }
        public double Damp { get; set; }
        public int NoOfIterations { get; set; }
        /// <summary>
        /// Analysis under which CreateLoad creates or looks up the Ansys pressure load; -1 until
        /// set.
        /// </summary>
        public int AnsysAnalysisId { get; set; } = -1;
        /// <summary>
        /// Its coordinate along VerticalAxis is the seabed level used for all elevation tests, and
        /// its two horizontal coordinates are the origin for crest distances.
        /// </summary>
        public Point3D SeabedPoint { get; set; } = new Point3D(0, 0, 0);
        /// <summary>
        /// These initial values are replaced in the first constructor by the project's density and
        /// gravity, and again by SetData, Edit, LoadData or LoadXml.
        /// </summary>
        public double Ro { get; set; } = 1025.0;
        public double Gravity { get; set; } = 9.81;
        /// <summary>
        /// Number of vertical slices the water depth is cut into; it also sets WaveDz. LoadData
        /// reads it only from files whose update number is at least 172.
        /// </summary>
        public int NoOfDivisions { get; set; } = 80;
        /// <summary>
        /// When set, only DiagnosticElementId is loaded or reported and every calculation step
        /// writes its values to the log.
        /// </summary>
        public bool IsDiagnostic { get; set; } = false;
        public int DiagnosticElementId { get; set; } = -1;
        public override string EntityTypeDescription => Resources.FemLoad_Wave;

        public override Collections.Enums.EntityType EntityType => Collections.Enums.EntityType.WaveLoad;

        /// <summary>
        /// Height of one depth slice in wave-input units, e.g. WaterDepth 40 over 80 divisions
        /// gives 0.5; callers multiply it by the length factor before comparing it with model
        /// coordinates.
        /// </summary>
        private double WaveDz => WaterDepth / NoOfDivisions;

        public override string DefaultTitle => $"{Resources.FemLoad_Wave} {Id}";
        public WavesAndCurrent WaveData => _wave;
        public CustomDataTable Table => _table;
        public string Log => _log.ToString();

        /// <summary>
        /// Creates an element selection rule, fills an empty title with a numbered default, and
        /// then takes density and gravity from the project settings, overwriting the property
        /// initializers.
        /// </summary>
        public WaveLoad(IModel model, IRecognitionTools recognitionTools, int id, string title, string description = "")
            : base(model, id, title, description)
        {
            Selection = new SelectionRule(model, recognitionTools, MeshType.Element);

            SetTitle(model);

            Ro = model.ProjectSettings.GetDensity(false);
            Gravity = model.ProjectSettings.GetGravity(false);
        }


        /// <summary>
        /// Runs the basic constructor first, so the Density and Gravity in data then replace the
        /// project-setting values.
        /// </summary>
        public WaveLoad(
            IModel model, IRecognitionTools recognitionTools, int id,
            string title, WavesAndCurrentInputData data, string description = "")
            : this(model, recognitionTools, id, title, description)
        {
            SetData(data);
        }

        /// <summary>
        /// True only when the solver has run and produced at least one table row; an empty profile
        /// counts as not calculated, so CreateLoad and CalculateLoadBeforeApply do nothing.
        /// </summary>
        public bool IsCalculated()
        {
            if (_wave != null)
            {
                if (_table?.Rows.Count > 0)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// The order matters: coefficient maps first, then the solver, then the table built from
        /// its arrays. The unit system converts the table cells, and CalculateMorisonTable later
        /// reads those same cells, so the units chosen here carry into the Morison sums. Always
        /// returns true; solver or table errors surface as exceptions.
        /// </summary>
        public bool Calculate(IUnitConverterSystem unitSystem = null)
        {
            RecalculateCoefficients();
            _wave = GetWaveData();
            _table = GetTable(_wave, unitSystem);
            return true;
        }

        /// <summary>
        /// Takes a fresh snapshot of every per-element wave coefficient from the model; later
        /// coefficient edits in the model are seen only after this runs again.
        /// </summary>
        public void RecalculateCoefficients()
        {
            _elementsCoefMapCdY = ElementCoefficient.GetElementToCoefficientMap(Model, ElementCoefficientType.CdYWave);
            _elementsCoefMapCdZ = ElementCoefficient.GetElementToCoefficientMap(Model, ElementCoefficientType.CdZWave);
            _elementsCoefMapCmY = ElementCoefficient.GetElementToCoefficientMap(Model, ElementCoefficientType.CmYWave);
            _elementsCoefMapCmZ = ElementCoefficient.GetElementToCoefficientMap(Model, ElementCoefficientType.CmZWave);
            _elementsCoefMapDhY = ElementCoefficient.GetElementToCoefficientMap(Model, ElementCoefficientType.DhYWave);
            _elementsCoefMapDhZ = ElementCoefficient.GetElementToCoefficientMap(Model, ElementCoefficientType.DhZWave);
            _elementsCoefMapArea = ElementCoefficient.GetElementToCoefficientMap(Model, ElementCoefficientType.AreaWave);
            _elementsCoefMapMgt = ElementCoefficient.GetElementToCoefficientMap(Model, ElementCoefficientType.MarineGrowthThickness);
        }

        /// <summary>
        /// Builds the solver input from the current properties and runs the solver before returning
        /// it, so the returned object already holds its result arrays.
        /// </summary>
        private WavesAndCurrent GetWaveData()
        {
            var data = GetWavesAndCurrentInputData();
            var waveCalc = new WavesAndCurrent(data);
            waveCalc.Run();
            return waveCalc;
        }

        /// <summary>
        /// Mirror of SetData: Ro goes to Density and NoOfDivisions to NumberOfDivisions; Direction,
        /// SeabedPoint and VerticalAxis are not part of the solver input.
        /// </summary>
        private WavesAndCurrentInputData GetWavesAndCurrentInputData()
        {
            var data = new WavesAndCurrentInputData()
            {
                Density = Ro,
                WaveHeight = WaveHeight,
                Period = Period,
                WaterDepth = WaterDepth,
                InterfaceDepth = InterfaceDepth,
                SurfaceVelocity = SurfaceVelocity,
                InterfaceVelocity = InterfaceVelocity,
                BottomVelocity = BottomVelocity,
                TheoryOrder = TheoryOrder,
                Damp = Damp,
                NoOfIterations = NoOfIterations,
                NumberOfDivisions = NoOfDivisions,
                LegPenetration = LegPenetration,
                Gravity = Gravity
            };
            return data;
        }

        private CustomDataTable GetTable(WavesAndCurrent wave, IUnitConverterSystem unitSystem = null)
        {
            // All four factors start at 1, so with no unit system the table keeps solver units and
            // the header suffixes are empty, because a null string concatenates as empty.
            double velCoeff = 1;
            double accCoeff = 1;
            double presCoeff = 1;
            double lenCoeff = 1;

            if (unitSystem != null)
            {
                velCoeff = unitSystem.GetLengthConvertionCoefficientFrom(UnitLengthType.Meter) / unitSystem.GetTimeConvertionCoefficient(UnitTimeType.Second);
                accCoeff = unitSystem.GetLengthConvertionCoefficientFrom(UnitLengthType.Meter) / Math.Pow(unitSystem.GetTimeConvertionCoefficientFrom(UnitTimeType.Second), 2);
                presCoeff = unitSystem.GetStressConvertionCoefficientFrom(UnitStressType.Pa);
                lenCoeff = unitSystem.GetLengthConvertionCoefficientFrom(UnitLengthType.Meter);
            }

            // ti counts the phases already met; theta and xCoeff keep the current phase's angle
            // and horizontal position for every following row until the next phase starts.
            int ti = 0;
            double theta = 0;
            double xCoeff = 0;
            string[] headers ={ "theta",
                                "X " + unitSystem?.GetUnitsDescription(ResultGroup.Length, false),
                                "Z " + unitSystem?.GetUnitsDescription(ResultGroup.Length, false),
                                "Velocity U " + unitSystem?.GetUnitsDescription(UnitsType.Velocity, false),
                                "Velocity Ucc " + unitSystem?.GetUnitsDescription(UnitsType.Velocity, false),
                                "Velocity Umc " + unitSystem?.GetUnitsDescription(UnitsType.Velocity, false),
                                "Velocity V " + unitSystem?.GetUnitsDescription(UnitsType.Velocity, false),
                                "Acceleration U " + unitSystem?.GetUnitsDescription(UnitsType.Acceleration, false),
                                "Acceleration V " + unitSystem?.GetUnitsDescription(UnitsType.Acceleration, false),
                                "Pressure " + unitSystem?.GetUnitsDescription(UnitsType.Pressure, false)
                                };
            ColumnHeaderFilterType[] filters = new ColumnHeaderFilterType[headers.Length];
            for (int k = 0; k < headers.Length; k++)
            {
                filters[k] = ColumnHeaderFilterType.Numeric;
            }

            CustomDataTable table = new CustomDataTable(headers, ResultColumnType.RealNumber, filters);
            for (int i = 0; i < wave.WaveZ.Length; i++)
            {
                int rowIndex = table.AddRow();
                table.SetCellValue(rowIndex, 2, wave.WaveZ[i] * lenCoeff);
                table.SetCellValue(rowIndex, 3, wave.WaveVelocityU[i] * velCoeff);
                table.SetCellValue(rowIndex, 4, wave.WaveVelocityUcc[i] * velCoeff);
                table.SetCellValue(rowIndex, 5, wave.WaveVelocityUmc[i] * velCoeff);
                table.SetCellValue(rowIndex, 6, wave.WaveVelocityV[i] * velCoeff);
                table.SetCellValue(rowIndex, 7, wave.WaveAccelerationU[i] * accCoeff);
                table.SetCellValue(rowIndex, 8, wave.WaveAccelerationV[i] * accCoeff);
                table.SetCellValue(rowIndex, 9, wave.WavePressure[i] * presCoeff);

                // A new phase starts whenever a row's elevation matches the first row's elevation
                // within 1e-5, i.e. the solver output repeats the same elevation list for each
                // phase. With WaveZ = [0, 0.5, 1, 0, 0.5, 1], rows 0 and 3 start phases.
                if (Math.Abs(wave.WaveZ[i] - wave.WaveZ[0]) < 0.00001)
                {
                    // Phases beyond the length of Thetas keep the last angle, so their rows merge
                    // into the previous phase when grouped.
                    if (wave.Thetas.Length > ti) // avoid index out of range
                    {
                        // Radians to degrees, then position as a fraction of one wavelength: theta
                        // 90 with WaveLength 100 gives xCoeff 25.
                        theta = wave.Thetas[ti] * 180 / Math.PI;
                        xCoeff = theta * wave.WaveLength / 360;
                        ti++;
                    }
                }
                table.SetCellValue(rowIndex, 0, theta);
                table.SetCellValue(rowIndex, 1, xCoeff * lenCoeff);
                // Colours column 0 by phase parity; ti is already incremented at a phase start, so
                // the first phase (ti 1) is light green and the second gainsboro.
                table.Rows[rowIndex][0].Color = ti % 2 == 0 ? Color.Gainsboro : Color.LightGreen;
            }

            table.FilteringEnabled = true;
            return table;
        }

        /// <summary>
        /// Copies only solver input; direction, seabed point, vertical axis and selection are left
        /// as they are.
        /// </summary>
        public void SetData(WavesAndCurrentInputData data)
        {
            Ro = data.Density;
            Gravity = data.Gravity;
            WaveHeight = data.WaveHeight;
            Period = data.Period;
            WaterDepth = data.WaterDepth;
            InterfaceDepth = data.InterfaceDepth;
            SurfaceVelocity = data.SurfaceVelocity;
            InterfaceVelocity = data.InterfaceVelocity;
            BottomVelocity = data.BottomVelocity;
            TheoryOrder = data.TheoryOrder;
            Damp = data.Damp;
            NoOfIterations = data.NoOfIterations;
            LegPenetration = data.LegPenetration;
            NoOfDivisions = data.NumberOfDivisions;
        }

        /// <summary>
        /// Returns false when nothing is calculated, when the selection holds no beam or plane
        /// elements, or when any step throws. With a positive Id the Ansys load is kept if its tree
        /// node exists and belongs to AnsysAnalysisId; otherwise it is created, or deleted and
        /// created again, and Id takes the new value. With no Id, only Ansys assigns one.
        /// </summary>
        public override bool CreateLoad(bool bringToTop = true)
        {
            if (IsCalculated())
            {
                try
                {
                    // Either application object may be null; every use below is guarded, so only
                    // the applications present in the context receive the load.
                    FemapApplication femapApp = FEM.Context.Get().FemApp<FemapApplication>();
                    AnsysApplication ansysApp = FEM.Context.Get().FemApp<AnsysApplication>();

                    if (Id > 0)
                    {
                        // The Femap load set with this Id is removed first; CreatePressureOnBeams
                        // writes it again under the same Id.
                        femapApp?.DeleteFemLoad(Id);
                        if (ansysApp != null)
                        {
                            if (!ansysApp.IsTreeNodeExist(Id))
                            {
                                Id = ansysApp.CreatePressureLoad(AnsysAnalysisId, Title);
                            }
                            else
                            {
                                // The tree node exists, but if the load is not listed under
                                // AnsysAnalysisId it is removed and recreated there, which changes
                                // Id.
                                var tmpIds = ansysApp.GetLoads(AnsysAnalysisId).Select(d => d.Id);
                                var idsInAnsys = new HashSet<int>(tmpIds);
                                if (!idsInAnsys.Contains(Id))
                                {
                                    var loadInAnsys = ansysApp.DeleteFemLoad(this);
                                    Id = ansysApp.CreatePressureLoad(AnsysAnalysisId, Title);
                                }
                            }
                        }
                    }
                    else
                    {
                        if (ansysApp != null)
                        {
                            Id = ansysApp.CreatePressureLoad(AnsysAnalysisId, Title);
                        }
                    }


                    // Shape elements go to beams and plane elements to platesolid; only beams
                    // receive pressure, platesolid only keeps the method from returning early.
                    List<int> beams = new List<int>();
                    List<int> platesolid = new List<int>();
                    if (IsDiagnostic)
                    {
                        SplitElementsDiagnistic(beams, platesolid);
                    }
                    else
                    {
                        SplitElements(beams, platesolid);
                    }

                    // The non-short-circuit & evaluates both counts, which gives the same result
                    // as && here.
                    if (beams.Count == 0 & platesolid.Count == 0)
                        return false;

                    // create pressure load on beams
                    var morTable = CalculateMorisonTable();
                    // The Morison table is built once per call and shared by every beam.
                    if (beams.Count > 0)
                        CreatePressureOnBeams(beams, morTable);
                }
                catch (Exception ex)
                {
                    Logger.Log(ex);
                    return false;
                }

                // The base call runs only when no exception was thrown, so the method reports
                // success only then.
                base.CreateLoad(true);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Applies the same element split as SplitElements to the single DiagnosticElementId and
        /// writes its id and topology to the log. A missing element or one without a property adds
        /// nothing, so the caller then returns early.
        /// </summary>
        private void SplitElementsDiagnistic(List<int> beams, List<int> platesolid)
        {
            IElement element = Model.Mesh.Elements.GetById(DiagnosticElementId);
            if (element?.Property != null)
            {
                _log.AppendLine($"{Resources.Element} id: {DiagnosticElementId} ({element.Topology})");
                if (element is IShapeElement)
                    beams.Add(DiagnosticElementId);

                if (element.DaltedorTopology == DaltedorElementTopology.Plane ||
                    element.DaltedorTopology == DaltedorElementTopology.Plane)
                {
                    platesolid.Add(DiagnosticElementId);
                }
            }
        }

        /// <summary>
        /// Turns the profile table into one MorisonItem per phase. Drag and inertia coefficients
        /// are 1 here; the per-element Cde*De and Cme*Ae are passed to the item later, slice by
        /// slice, from GetForceFromMorisonItem.
        /// </summary>
        public List<MorisonItem> CalculateMorisonTable()
        {
            double dragCoeff = 1.0;
            double inertCoeff = 1.0;
            double lengthCoeff = GetLengthCoeff();
            double gravityCoeff = 1.0 / Model.ProjectSettings.UnitSystem.GetWeightConvertionCoefficient(UnitWeightType.Kilogram);
            // Density scaled into model units: Ro times the inverse weight factor, divided by the
            // length factor cubed. With all factors 1 it equals Ro, e.g. 1025.
            double magicNumber = Ro * gravityCoeff / Math.Pow(lengthCoeff, 3);
            var legPenetration = LegPenetration * lengthCoeff;

            var morisonTable = new List<MorisonItem>();
            // If no table exists yet it is built without unit conversion; _wave must then be
            // non-null, otherwise GetTable throws a NullReferenceException.
            if (_table == null)
                _table = GetTable(_wave);

            // Groups rows by the phase angle in column 0; GetTable keeps that angle constant over
            // one phase, so each group is one phase, in table order.
            var groups = _table.Rows.GroupBy(r => (r[0] as RealNumberCustomDataCell)?.Value).ToArray();

            foreach (var phase in groups)
            {
                // The prev values carry the previous row's elevation, velocity and acceleration so
                // each slice uses the average of its two bounding rows.
                double prevelevation = 0.0;

                double prevsurfaceU = 0.0;
                double prevsurfaceUdiff = 0.0;
                // x takes the last row's elevation (column 2) and becomes ElevationZ; y takes its
                // horizontal position (column 1) and becomes LengthFromCrestX, which
                // GetForceFromMorisonTable2 uses to bracket elements; z takes the phase angle
                // (column 0).
                double x = ((phase.Last()[2] as RealNumberCustomDataCell)?.Value) ?? 0.0;
                List<double> forces1 = new List<double>();
                List<double> forces2 = new List<double>();
                List<double> forcesPositiveX = new List<double>();
                List<double> forcesPositiveY = new List<double>();
                List<double> forcesNegativeX = new List<double>();
                List<double> forcesNegativeY = new List<double>();
                List<double> elevations = new List<double>();
                List<double> zavgs = new List<double>();
                List<double> veloctities = new List<double>();
                List<double> accelerations = new List<double>();
                List<double> diffelevations = new List<double>();

                bool fisrtrow = true;

                double z = 0;
                double y = ((phase.Last()[1] as RealNumberCustomDataCell)?.Value) ?? 0.0;
                z = ((phase.Last()[0] as RealNumberCustomDataCell)?.Value) ?? 0.0;

                // Rows are taken in elevation order; each row adds one entry to every per-slice
                // list, so all arrays in the item share one index.
                foreach (var row in phase)
                {
                    // Despite its name, elevation holds the horizontal velocity U from column 3.
                    double elevation = ((row[3] as RealNumberCustomDataCell)?.Value) ?? 0.0; // velocity U
                    double elevationZ = ((row[2] as RealNumberCustomDataCell)?.Value) ?? 0.0; // elevation Z
                    elevations.Add(elevationZ);
                    double accelU = ((row[7] as RealNumberCustomDataCell)?.Value) ?? 0.0; // acceleration U
                    // The first row only seeds the previous values: dz is forced to 0, so its drag
                    // and inertia entries are zero while the lists still keep one entry per row.
                    double dz = elevationZ - prevelevation;
                    if (fisrtrow)
                    {
                        prevsurfaceU = elevation;
                        prevsurfaceUdiff = accelU;
                        dz = 0;
                    }
                    diffelevations.Add(dz);

                    // Trapezoid averages of the slice's two bounding rows. Example: U 1.0 below
                    // and 1.4 above give 1.2; with magicNumber 1025 and dz 0.5, drag = 0.5 * 1025
                    // * 1.2 * 1.2 * 0.5 = 369.
                    double averege = (elevation + prevsurfaceU) / 2.0;
                    veloctities.Add(averege);
                    double averegeACCELERATION = (accelU + prevsurfaceUdiff) / 2.0;
                    accelerations.Add(averegeACCELERATION);
                    // u * |u| keeps the drag sign with the flow direction while squaring its size.
                    double totalDrag = 0.5 * dragCoeff * magicNumber * averege * Math.Abs(averege) * dz;
                    forces1.Add(totalDrag);
                    // Inertia of the slice: density factor times averaged acceleration times slice
                    // height.
                    double totalInertia = magicNumber * inertCoeff * averegeACCELERATION * dz;
                    forces2.Add(totalInertia);

                    // The positive set adds inertia to drag and the negative set subtracts it;
                    // GetForceFromMorisonItem later picks one of the two by the sign of the
                    // element's crest distance.
                    double totalForce = totalDrag + totalInertia;
                    forcesPositiveX.Add(totalForce); // POSITIVE

                    double totalForceNegativeX = totalDrag - totalInertia;
                    forcesNegativeX.Add(totalForceNegativeX); // NEGATIVE
                    // Lever of the slice: its mid-height above the seabed plus leg penetration,
                    // both in model units; the first row gets 0.
                    double avergezplus = (elevationZ + prevelevation) / 2.0 + legPenetration;
                    if (fisrtrow)
                    {
                        avergezplus = 0;
                    }
                    zavgs.Add(avergezplus);
                    double momentPositiveX = totalForce * avergezplus;
                    double momentNegativeX = totalForceNegativeX * avergezplus;
                    forcesPositiveY.Add(momentPositiveX); // POSITIVE
                    forcesNegativeY.Add(momentNegativeX); // NEGATIVE

                    prevelevation = elevationZ;
                    prevsurfaceU = elevation;
                    prevsurfaceUdiff = accelU;
                    fisrtrow = false;
                }

                double sumTotaldrag = forces1.Sum();
                double sumTotalInertia = forces2.Sum();
                double sumMomentP = forcesPositiveY.Sum();
                double sumMomentN = forcesNegativeY.Sum();
                double sumTotalForceP = forcesPositiveX.Sum();
                double sumTotalForceN = forcesNegativeX.Sum();

                // Lever arm = summed moment / summed force. A lever above the water depth in model
                // units is replaced by 0.8 of that depth, e.g. depth 40 and lever 45 give 32. A
                // zero force sum gives NaN or infinity; NaN fails the comparison and is kept.
                double lever1 = sumMomentP / sumTotalForceP;
                double lever = lever1 > (WaterDepth * lengthCoeff) ? (WaterDepth * lengthCoeff) * 0.8 : lever1;

                // The negative-side lever arm is computed from the negative sums.
                double lever2 = sumMomentN / sumTotalForceN;
                double leverA = lever2 > (WaterDepth * lengthCoeff) ? (WaterDepth * lengthCoeff) * 0.8 : lever2;

                // Property names are used as the MorisonItem class spells them. Each array has one
                // entry per row of the phase, matching Elevations index for index.
                var morItem = new MorisonItem()
                {
                    Phase = z,
                    ElevationZ = x,
                    LengthFromCrestX = y,
                    LeverArmNagativeX = leverA,
                    LeverArmPosiniveX = lever,
                    MomentNagativeX = sumMomentN,
                    MomentPositiveX = sumMomentP,
                    TotalForceNagativeX = sumTotalForceN,
                    TotalForcePositiveX = sumTotalForceP,
                    TotalDrag = sumTotaldrag,
                    TotalInartia = sumTotalInertia,
                    Dz = diffelevations.ToArray(),
                    Velocity = veloctities.ToArray(),
                    Acceleration = accelerations.ToArray(),
                    TotalDrags = forces1.ToArray(),
                    TotalInartias = forces2.ToArray(),
                    Zavg = zavgs.ToArray(),
                    TotalForcesPositiveX = forcesPositiveX.ToArray(),
                    TotalForcesNagativeX = forcesNegativeX.ToArray(),
                    Elevations = elevations.ToArray()
                };

                morisonTable.Add(morItem);
            }
            return morisonTable;
        }

        /// <summary>
        /// Reciprocal of the unit system's meter factor; callers multiply wave-input lengths such
        /// as WaterDepth, WaveDz and LegPenetration by it before comparing them with model
        /// coordinates.
        /// </summary>
        private double GetLengthCoeff()
        {
            return 1.0 / Model.ProjectSettings.UnitSystem.GetLengthConvertionCoefficient(UnitLengthType.Meter);
        }

        /// <summary>
        /// For each beam, CalculateBeamForces leaves forcesVector with the element-local force,
        /// momentVector with that force transformed by the element coordinate system, and
        /// forceLocalVector with the transformed moment, despite their names. Three values per beam
        /// are added to pressures, in the same order as the beam ids sent to the applications.
        /// </summary>
        private void CreatePressureOnBeams(List<int> beams, List<MorisonItem> morisonTable)
        {
            Vector forcesVector = new Vector();
            Vector momentVector = new Vector();
            Vector forceLocalVector = new Vector();
            List<double> pressures = new List<double>();

            // Ids that do not resolve to shape elements are dropped here, and beams is rebuilt
            // from this array later so ids and pressure triples stay aligned.
            var nonNullElems = beams.Select(id => (Model.Mesh.Elements.GetById(id) as IShapeElement)).Where(elem => elem != null).ToArray();
            var lengthCoeff = GetLengthCoeff();

            var elementsCenters = new List<double[]>();
            foreach (var elem in nonNullElems)
            {
                double force2 = 0;
                double moment2 = 0;
                // The three vectors are reused for every beam; each call overwrites all their
                // components before they are read.
                CalculateBeamForces(elem, ref forcesVector, ref forceLocalVector, morisonTable, ref momentVector, ref force2, ref moment2, lengthCoeff);

                // Femap, Ansys and FEMSYS take the element-local force vector, as the wind load
                // gives them, and NX takes the global one. For any other application type
                // nothing is added, so the pressure array is shorter than three values per beam.
                switch (FEM.Context.Get().AppType)
                {
                    case AppName.Femap:
                    case AppName.Ansys:
                    case AppName.FEMSYS:
                        pressures.Add(forcesVector.X);
                        pressures.Add(forcesVector.Y);
                        pressures.Add(forcesVector.Z);
                        break;
                    case AppName.Nx:
                        pressures.Add(momentVector.X);
                        pressures.Add(momentVector.Y);
                        pressures.Add(momentVector.Z);
                        break;
                    default:
                        break;
                }

                // The NX call also receives one point per beam: the average of its corner nodes.
                if (FEM.Context.Get().AppType == AppName.Nx)
                {
                    var nodes = elem.GetCornerNodes();
                    double centerX = 0;
                    double centerY = 0;
                    double centerZ = 0;
                    foreach (var node in nodes)
                    {
                        centerX += node.X;
                        centerY += node.Y;
                        centerZ += node.Z;
                    }
                    centerX /= nodes.Length;
                    centerY /= nodes.Length;
                    centerZ /= nodes.Length;

                    double[] elemCenter = new double[] { centerX, centerY, centerZ };
                    // If another beam already has exactly this centre, the point moves halfway
                    // toward the first node until it is unique; e.g. centre (0,0,5) with node
                    // (0,0,0) becomes (0,0,2.5).
                    while (elementsCenters.FirstOrDefault(x => (x[0] == elemCenter[0]) && (x[1] == elemCenter[1]) && (x[2] == elemCenter[2])) != null)
                    {
                        elemCenter[0] = (nodes[0].X + elemCenter[0]) / 2.0;
                        elemCenter[1] = (nodes[0].Y + elemCenter[1]) / 2.0;
                        elemCenter[2] = (nodes[0].Z + elemCenter[2]) / 2.0;
                    }

                    elementsCenters.Add(elemCenter);
                }
            }

            // The list now holds only the resolved beam ids, one per pressure triple.
            beams = nonNullElems.Select(e => e.Id).ToList();
            FemapApplication femapApp = FEM.Context.Get().FemApp<FemapApplication>();
            // Each application present in the context gets the same ids and values; absent ones
            // are skipped by the null-conditional calls.
            femapApp?.PutDistributeLoadSet(Id, Title, beams.ToArray(), pressures.ToArray());

            AnsysApplication ansysApp = FEM.Context.Get().FemApp<AnsysApplication>();
            ansysApp?.PutDistributeLoad(Id, beams.ToArray(), pressures.ToArray(), AnsysSteps);

            NxAPI.NxApplication nxApp = FEM.Context.Get().FemApp<NxAPI.NxApplication>();
            nxApp?.PutBeamForcesLoad(beams.ToArray(), pressures.ToArray(), Id, Title, elementsCenters);
        }

        /// <summary>
        /// Unit vector of VerticalAxis; any value other than 0 or 1 is treated as Z, unlike
        /// GetAxisValue and GetLengthFromCrestLocation, which throw.
        /// </summary>
        private double[] GetVercticalAxisVector()
        {
            switch (VerticalAxis)
            {
                case 0:
                    return new double[] { 1, 0, 0 };
                case 1:
                    return new double[] { 0, 1, 0 };
                case 2:
                    return new double[] { 0, 0, 1 };
                default:
                    return new double[] { 0, 0, 1 };
            }
        }

        /// <summary>
        /// Reports resultant force and moment for every pair of direction and reference offset
        /// without creating a load. Returns an empty array when there are no elements, and null
        /// when nothing is calculated or an exception occurs, which is also shown to the user.
        /// Direction and SeabedPoint are overwritten during the sweep and restored afterwards.
        /// </summary>
        public WaveSummaryData[] CalculateLoadBeforeApply(double[] refPoints, Dictionary<double, Vector> directions)
        {
            if (IsCalculated())
            {
                try
                {
                    List<WaveSummaryData> totalForces = new List<WaveSummaryData>();

                    List<int> beams = new List<int>();
                    List<int> platesolid = new List<int>();
                    if (IsDiagnostic)
                    {
                        SplitElementsDiagnistic(beams, platesolid);
                    }
                    else
                    {
                        SplitElements(beams, platesolid);
                    }

                    if (beams.Count == 0 & platesolid.Count == 0)
                        return totalForces.ToArray();

                    // create pressure load on beams
                    var morTable = CalculateMorisonTable();
                    if (beams.Count > 0)
                    {
                        // Saved so the sweep can move Direction and SeabedPoint and put them back
                        // at the end.
                        Vector srcDirection = Direction;
                        Point3D srcSeabedPoint = SeabedPoint;
                        Vector forcesVector = new Vector();
                        Vector momentVector = new Vector();
                        Vector forceLocalVector = new Vector();
                        var nonNullElems = beams.Select(id => (Model.Mesh.Elements.GetById(id) as IShapeElement)).Where(elem => elem != null).ToArray();

                        double lengthCoeff = GetLengthCoeff();
                        foreach (var dir in directions)
                        {
                            // Every later step reads Direction, so assigning it here points the
                            // whole force calculation at this angle.
                            Direction = dir.Value;
                            // Frame used to rotate the summed vectors: wave direction, vertical
                            // axis, and their cross product.
                            Vector[] normals = new Vector[]
                            {
                                new Vector(Direction.Xyz, false), // x
                                new Vector(GetVercticalAxisVector(), false), // y
                                new Vector(Vector.CrossProductVector3D(Direction.Xyz, GetVercticalAxisVector()), false) // z
                            };

                            foreach (double double1 in refPoints)
                            {
                                // The seabed point moves along the wave direction by the offset:
                                // (0,0,0), direction (1,0,0) and offset 10 give (10,0,0), which
                                // shifts every crest distance.
                                SeabedPoint = new Point3D(srcSeabedPoint.X + Direction.X * double1,
                                                          srcSeabedPoint.Y + Direction.Y * double1,
                                                          srcSeabedPoint.Z + Direction.Z * double1);
                                var totalForce = new WaveSummaryData()
                                {
                                    SeabedPoint = SeabedPoint,
                                    Direction = Direction,
                                    X = double1,
                                    Angle = dir.Key
                                };

                                double totalForceValue = 0;
                                double totalForceValue2 = 0;
                                double totalForceValue3 = 0;
                                double totalMomentValue = 0;
                                double totalMomentValue2 = 0;
                                double totalMomentValue3 = 0;
                                double totalForceMorison = 0;
                                double totalMomentMorison = 0;
                                foreach (var elem in nonNullElems)
                                {
                                    double force2 = 0;
                                    double moment2 = 0;
                                    // Recomputed for every offset because the crest distance of
                                    // each beam depends on the moved SeabedPoint.
                                    CalculateBeamForces(elem, ref forcesVector, ref forceLocalVector, morTable, ref momentVector, ref force2, ref moment2, lengthCoeff);
                                    totalForceMorison += force2;
                                    totalMomentMorison += moment2;

                                    double len = elem.Length;
                                    // Per-length values times element length give the element's
                                    // share; momentVector holds the transformed force and
                                    // forceLocalVector the transformed moment.
                                    totalForceValue += (momentVector.X) * len;
                                    totalForceValue2 += (momentVector.Y) * len;
                                    totalForceValue3 += (momentVector.Z) * len;

                                    totalMomentValue += (forceLocalVector.X) * len;
                                    totalMomentValue2 += (forceLocalVector.Y) * len;
                                    totalMomentValue3 += (forceLocalVector.Z) * len;
                                }

                                Vector tvResults1 = new Vector(totalForceValue, totalForceValue2, totalForceValue3, false);
                                Vector tmResults2 = new Vector(totalMomentValue, totalMomentValue2, totalMomentValue3, false);

                                // transofrm vectors to general coordinate system
                                tvResults1 = new Vector(VectorRotation.TranformForces(normals, tvResults1.Xyz), false);
                                totalForceValue = tvResults1.X;
                                totalForceValue2 = tvResults1.Y;
                                totalForceValue3 = tvResults1.Z;

                                tmResults2 = new Vector(VectorRotation.TranformForces(normals, tmResults2.Xyz), false);
                                totalMomentValue = tmResults2.X;
                                totalMomentValue2 = tmResults2.Y;
                                totalMomentValue3 = tmResults2.Z;

                                double totalForceValueR = Math.Sqrt(Math.Pow(totalForceValue, 2) + Math.Pow(totalForceValue2, 2) + Math.Pow(totalForceValue3, 2));
                                double totalMomentValueR = Math.Sqrt(Math.Pow(totalMomentValue, 2) + Math.Pow(totalMomentValue2, 2) + Math.Pow(totalMomentValue3, 2));

                                // The magnitudes take the sign of the summed scalar Morison
                                // totals; a zero total makes the result zero, since Math.Sign(0)
                                // is 0.
                                totalForceValueR = Math.Sign(totalForceMorison) * totalForceValueR;
                                totalMomentValueR = Math.Sign(totalMomentMorison) * totalMomentValueR;

                                totalForce.TotalForce = totalForceValueR;
                                totalForce.TotalMoment = totalMomentValueR;
                                totalForces.Add(totalForce);
                            }
                        }
                        Direction = srcDirection;
                        SeabedPoint = srcSeabedPoint;
                    }

                    return totalForces.ToArray();
                }
                catch (Exception ex)
                {
                    Logger.Log(ex);
                    Msg.Errors(ex.Message, false);
                }
            }

            return null;
        }

        /// <summary>
        /// Runs the force calculation over the selected beams only so that
        /// GetCoefficientsFromElement fills _coefDataMap; the force outputs are discarded. Only the
        /// first entry per element id is kept, and the map stays assigned after the call.
        /// </summary>
        public Dictionary<int, CoeffData> GetEqvCoeffDataMap()
        {
            _coefDataMap = new Dictionary<int, CoeffData>();
            var morTable = CalculateMorisonTable();
            Vector forcesVector = new Vector();
            Vector momentVector = new Vector();
            Vector forceLocalVector = new Vector();

            // Uses the selection's Items here, while CreateLoad uses GetEntitiesIDs for elements.
            var ids = Selection.Items();

            var nonNullElems = ids.Select(id => (Model.Mesh.Elements.GetById(id) as IShapeElement)).Where(elem => elem != null).ToArray();

            double dForceValue = 0;
            double dMomentValue = 0;
            double lengthCoeff = GetLengthCoeff();
            foreach (var elem in nonNullElems)
            {
                CalculateBeamForces(elem, ref forcesVector, ref forceLocalVector, morTable, ref momentVector, ref dForceValue, ref dMomentValue, lengthCoeff);
            }

            return _coefDataMap;
        }

        /// <summary>
        /// Builds a per-beam table of forces written at both end nodes, the total moment and the
        /// element coefficients, followed by a summed row and a row of node-averaged sums. Beams
        /// with a zero force vector are left out. _coefDataMap is active only for the duration of
        /// the call.
        /// </summary>
        public CustomDataTable ExtractValues()
        {
            _coefDataMap = new Dictionary<int, CoeffData>();
            string[] headers ={ "Element ID", "Node ID End A", "End A Global X",
                                "End A Global Y", "End A Global Z", "End A Global Total",
                                "Node ID End B", "End B Global X", "End B Global Y",
                                "End B Global Z", "End B Global Total", "Total Global Moment",
                                "Cde*De", "Cme*Ae", "Ae", "De"
            };

            // Column 0 holds the element id and the label text of the summary rows, columns 1 and
            // 6 node ids, the rest real numbers.
            var dataTable = new CustomDataTable(headers, ResultColumnType.RealNumber, null);
            dataTable.ColumnsHeaders[0].Type = ResultColumnType.IntegerNumber;
            dataTable.ColumnsHeaders[1].Type = ResultColumnType.IntegerNumber;
            dataTable.ColumnsHeaders[6].Type = ResultColumnType.IntegerNumber;
            dataTable.ShowRowHeader = false;

            var morTable = CalculateMorisonTable();
            Vector forcesVector = new Vector();
            Vector momentVector = new Vector();
            Vector forceLocalVector = new Vector();

            List<double> pressures = new List<double>();
            var ids = Selection.Items();

            var nonNullElems = ids.Select(id => (Model.Mesh.Elements.GetById(id) as IShapeElement)).Where(elem => elem != null).ToArray();

            double summarizedForceX = 0;
            double summarizedForceY = 0;
            double summarizedForceZ = 0;
            double summarizedForceXbyNodesEndA = 0;
            double summarizedForceYbyNodesEndA = 0;
            double summarizedForceZbyNodesEndA = 0;
            double summarizedTotalForceByNodesEndA = 0;
            double summarizedTotalForceByNodesEndB = 0;
            double summarizedTotalEndBMoment = 0;


            Dictionary<int, List<double>> endAForceVectorsX = new Dictionary<int, List<double>>();
            Dictionary<int, List<double>> endAForceVectorsY = new Dictionary<int, List<double>>();
            Dictionary<int, List<double>> endAForceVectorsZ = new Dictionary<int, List<double>>();
            Dictionary<int, List<double>> endAForceVectorsTotal = new Dictionary<int, List<double>>();


            // Column offsets per beam end: end A writes columns 1 to 5 and end B columns 6 to 10;
            // the array has one entry per end of a two-node beam.
            int[] endAIndexes = { 0, 5 };
            double dForceValue = 0;
            double dMomentValue = 0;

            // Same wave frame as in CalculateLoadBeforeApply, built once because Direction does
            // not change here.
            Vector[] normals = new Vector[]
            {
                                new Vector(Direction.Xyz, false), // x
                                new Vector(GetVercticalAxisVector(), false), // y
                                new Vector(Vector.CrossProductVector3D(Direction.Xyz, GetVercticalAxisVector()), false) // z
            };

            double lengthCoeff = GetLengthCoeff();
            Func<double, string> getNum = d => CategorySettings.GetNum(d, ResultGroup.Forces);
            Func<double, double> getDisplayNum = d => CategorySettings.GetDisplayNum(d, ResultGroup.Forces);
            foreach (var elem in nonNullElems)
            {
                CalculateBeamForces(elem, ref forcesVector, ref forceLocalVector, morTable, ref momentVector, ref dForceValue, ref dMomentValue, lengthCoeff);

                // Both vectors are rotated into the wave frame and then scaled by element length,
                // so each row shows the whole element's force.
                momentVector = new Vector(VectorRotation.TranformForces(normals, momentVector.Xyz), false);
                forceLocalVector = new Vector(VectorRotation.TranformForces(normals, forceLocalVector.Xyz), false);

                // multiply on element length
                momentVector.X *= elem.Length;
                momentVector.Y *= elem.Length;
                momentVector.Z *= elem.Length;
                forceLocalVector.X *= elem.Length;
                forceLocalVector.Y *= elem.Length;
                forceLocalVector.Z *= elem.Length;

                // Beams with no load after scaling, e.g. fully above the water or below the
                // seabed, get no row and add nothing to the sums.
                if (momentVector.LengthProp.IsZero(1e-10))
                {
                    continue;
                }

                // Resultant magnitudes signed by the scalar Morison totals of this element.
                double dTotalForceValue = Math.Sign(dForceValue) * Math.Sqrt(Math.Pow(momentVector.X, 2) + Math.Pow(momentVector.Y, 2) + Math.Pow(momentVector.Z, 2));
                double dTotalMomentValue = Math.Sign(dMomentValue) * Math.Sqrt(Math.Pow(forceLocalVector.X, 2) + Math.Pow(forceLocalVector.Y, 2) + Math.Pow(forceLocalVector.Z, 2));
                // data table
                int rowIndex = dataTable.AddRow();
                var currentRow = dataTable.Rows[rowIndex];
                dataTable.SetCellValue(rowIndex, 0, elem.Id);
                // NaN marks an element for which no coefficients were recorded.
                dataTable.SetCellValue(rowIndex, 12, _coefDataMap.ContainsKey(elem.Id) ? _coefDataMap[elem.Id].CdeDe : double.NaN);
                dataTable.SetCellValue(rowIndex, 13, _coefDataMap.ContainsKey(elem.Id) ? _coefDataMap[elem.Id].CmeAe : double.NaN);
                dataTable.SetCellValue(rowIndex, 14, _coefDataMap.ContainsKey(elem.Id) ? _coefDataMap[elem.Id].Area : double.NaN);
                dataTable.SetCellValue(rowIndex, 15, _coefDataMap.ContainsKey(elem.Id) ? _coefDataMap[elem.Id].Diameter : double.NaN);

                // The whole element force is written at both ends rather than split between them.
                for (int i = 0; i < elem.CornerNodesCount; i++)
                {
                    dataTable.SetCellValue(rowIndex, 1 + endAIndexes[i], elem.NodesIDs[i]);
                    dataTable.SetCellValue(rowIndex, 2 + endAIndexes[i], momentVector.X, getNum, getDisplayNum);
                    dataTable.SetCellValue(rowIndex, 3 + endAIndexes[i], momentVector.Y, getNum, getDisplayNum);
                    dataTable.SetCellValue(rowIndex, 4 + endAIndexes[i], momentVector.Z, getNum, getDisplayNum);
                    dataTable.SetCellValue(rowIndex, 5 + endAIndexes[i], dTotalForceValue, getNum, getDisplayNum);
                    dataTable.SetCellValue(rowIndex, 11, dTotalMomentValue, getNum, getDisplayNum);

                    // A node shared by several beams collects one value per beam; these are
                    // averaged per node and then summed below.
                    if (!endAForceVectorsX.ContainsKey(elem.NodesIDs[i]))
                    {
                        endAForceVectorsX.Add(elem.NodesIDs[i], new List<double>());
                    }
                    endAForceVectorsX[elem.NodesIDs[i]].Add(momentVector.X);

                    if (!endAForceVectorsY.ContainsKey(elem.NodesIDs[i]))
                    {
                        endAForceVectorsY.Add(elem.NodesIDs[i], new List<double>());
                    }
                    endAForceVectorsY[elem.NodesIDs[i]].Add(momentVector.Y);
                    if (!endAForceVectorsZ.ContainsKey(elem.NodesIDs[i]))
                    {
                        endAForceVectorsZ.Add(elem.NodesIDs[i], new List<double>());
                    }
                    endAForceVectorsZ[elem.NodesIDs[i]].Add(momentVector.Z);

                    if (!endAForceVectorsTotal.ContainsKey(elem.NodesIDs[i]))
                    {
                        endAForceVectorsTotal.Add(elem.NodesIDs[i], new List<double>());
                    }
                    endAForceVectorsTotal[elem.NodesIDs[i]].Add(dTotalForceValue);
                }

                // The plain and the end A and end B sums receive the same values, so the summed
                // row repeats them in columns 2 to 5 and 7 to 10.
                summarizedForceX += momentVector.X;
                summarizedForceY += momentVector.Y;
                summarizedForceZ += momentVector.Z;
                summarizedForceXbyNodesEndA += momentVector.X;
                summarizedForceYbyNodesEndA += momentVector.Y;
                summarizedForceZbyNodesEndA += momentVector.Z;
                summarizedTotalForceByNodesEndA += dTotalForceValue;
                summarizedTotalForceByNodesEndB += dTotalForceValue;
                summarizedTotalEndBMoment += dTotalMomentValue;
            }

            // Column 0 holds text in this row although it is typed as an integer column.
            int integralRowIndex = dataTable.AddRow();
            var integralRow = dataTable.Rows[integralRowIndex];
            dataTable.SetCellValue(integralRowIndex, 0, "Summarized");
            dataTable.SetCellValue(integralRowIndex, 2, summarizedForceX, getNum, getDisplayNum);
            dataTable.SetCellValue(integralRowIndex, 3, summarizedForceY, getNum, getDisplayNum);
            dataTable.SetCellValue(integralRowIndex, 4, summarizedForceZ, getNum, getDisplayNum);
            dataTable.SetCellValue(integralRowIndex, 5, summarizedTotalForceByNodesEndA, getNum, getDisplayNum);
            dataTable.SetCellValue(integralRowIndex, 7, summarizedForceXbyNodesEndA, getNum, getDisplayNum);
            dataTable.SetCellValue(integralRowIndex, 8, summarizedForceYbyNodesEndA, getNum, getDisplayNum);
            dataTable.SetCellValue(integralRowIndex, 9, summarizedForceZbyNodesEndA, getNum, getDisplayNum);
            dataTable.SetCellValue(integralRowIndex, 10, summarizedTotalForceByNodesEndB, getNum, getDisplayNum);
            dataTable.SetCellValue(integralRowIndex, 11, summarizedTotalEndBMoment, getNum, getDisplayNum);


            integralRowIndex = dataTable.AddRow();
            integralRow = dataTable.Rows[integralRowIndex];
            // Each node contributes the average of its list: a node shared by beams giving X 10
            // and 14 adds 12. Every list has at least one value; with no nodes the sum is 0.
            double avForceX = endAForceVectorsX.Sum(pair => pair.Value.Average());
            double avForceY = endAForceVectorsY.Sum(pair => pair.Value.Average());
            double avForceZ = endAForceVectorsZ.Sum(pair => pair.Value.Average());
            double avForceTotal = endAForceVectorsTotal.Sum(pair => pair.Value.Average());

            // This row places X, Y, Z and total in columns 1 to 4, not under their per-node
            // headers.
            dataTable.SetCellValue(integralRowIndex, 0, "Sum avaraged by nodes (X, Y, Z, Total)");
            dataTable.SetCellValue(integralRowIndex, 1, avForceX, getNum, getDisplayNum);
            dataTable.SetCellValue(integralRowIndex, 2, avForceY, getNum, getDisplayNum);
            dataTable.SetCellValue(integralRowIndex, 3, avForceZ, getNum, getDisplayNum);
            dataTable.SetCellValue(integralRowIndex, 4, avForceTotal, getNum, getDisplayNum);

            // Back to null so later force calculations stop recording coefficients.
            _coefDataMap = null;
            return dataTable;
        }

        /// <summary>
        /// Combines direction-weighted drag and inertia coefficients and diameters into the
        /// element's Cde*De and Cme*Ae. Missing drag and inertia coefficients default to 1; a
        /// non-shape element gets 1 for both outputs. The maps must be filled by
        /// RecalculateCoefficients first.
        /// </summary>
        private void GetCoefficientsFromElement(IElement element, out double cdeDe, out double cmeAe)
        {
            double cdy = 1;
            double cdz = 1;
            double cmy = 1;
            double cmz = 1;

            if (_elementsCoefMapCdY.ContainsKey(element.Id))
            {
                cdy = _elementsCoefMapCdY[element.Id].Value;
            }

            if (_elementsCoefMapCdZ.ContainsKey(element.Id))
            {
                cdz = _elementsCoefMapCdZ[element.Id].Value;
            }

            if (_elementsCoefMapCmY.ContainsKey(element.Id))
            {
                cmy = _elementsCoefMapCmY[element.Id].Value;
            }

            if (_elementsCoefMapCmZ.ContainsKey(element.Id))
            {
                cmz = _elementsCoefMapCmZ[element.Id].Value;
            }


            if (element is IShapeElement shapeElement)
            {
                // element direction
                Vector beamElementXAxis = new Vector(shapeElement.GetXAxis(), false);

                double dAngle;


                double dAngleBetweenYAndWave;
                double dAngleBetweenZAndWave;

                // Marine growth applies only when the entry holds a direct value; other value
                // types leave zero.
                double marineGrowthThickness = 0.0;
                if (_elementsCoefMapMgt.ContainsKey(element.Id))
                {
                    var mgtCoeff = _elementsCoefMapMgt[element.Id];
                    if (mgtCoeff.ValueType == ElementCoefficientValueType.Value)
                    {
                        marineGrowthThickness = mgtCoeff.Value;
                    }
                }

                if (IsDiagnostic)
                    _log.AppendLine($"Marine Growth Thickness = {marineGrowthThickness}");

                // Cosines of the angles between the wave direction and the beam's Y and Z axes,
                // rounded to 10 places to clear tiny residues. Without an orientation axis, Y gets
                // cos 0 = 1, and Z is measured against a cross product of Direction, which is
                // perpendicular to Direction, so its cosine rounds to 0.
                if (element.HasOrietantionAxis)
                {
                    Vector beamElementYAxis = new Vector(shapeElement.YAxis, false);
                    dAngle = Vector.AngleBetweenVectors(Direction, beamElementYAxis);
                    dAngleBetweenYAndWave = Math.Round(Math.Cos(dAngle), 10);

                    Vector beamElementZAxis = new Vector(shapeElement.ZAxis, false);
                    dAngle = Vector.AngleBetweenVectors(Direction, beamElementZAxis);
                    dAngleBetweenZAndWave = Math.Round(Math.Cos(dAngle), 10);
                }
                else
                {
                    dAngle = 0.0;
                    dAngleBetweenYAndWave = Math.Round(Math.Cos(dAngle), 10);
                    dAngle = Vector.AngleBetweenVectors(Direction, Vector.VectorProduct(Direction, beamElementXAxis));
                    dAngleBetweenZAndWave = Math.Round(Math.Cos(dAngle), 10);
                }


                // Shape dimensions along the element axes are the defaults; an entry replaces them
                // only when its value type is Value.
                double dhy = shapeElement.Property.ShapeA.Ydistance;

                // default value is obtained from beam shape
                if (_elementsCoefMapDhY.ContainsKey(element.Id))
                {
                    ElementCoefficient coeffDhy = _elementsCoefMapDhY[element.Id];
                    if (coeffDhy.ValueType == ElementCoefficientValueType.Value)
                    {
                        dhy = coeffDhy.Value;
                        if (IsDiagnostic)
                            _log.AppendLine("dhy  is obtained from input value");
                    }
                    else
                    {
                        if (IsDiagnostic)
                            _log.AppendLine("dhy is obtained from Beam Shape dimension along element Y axis (Height or Width)");
                    }
                }

                if (IsDiagnostic)
                    _log.AppendLine($"dhy = {dhy}");

                double dhz = shapeElement.Property.ShapeA.Zdistance;
                // default value is obtained from beam shape
                if (_elementsCoefMapDhZ.ContainsKey(element.Id))
                {
                    ElementCoefficient coeffDhz = _elementsCoefMapDhZ[element.Id];
                    if (coeffDhz.ValueType == ElementCoefficientValueType.Value)
                    {
                        dhz = coeffDhz.Value;
                        if (IsDiagnostic)
                            _log.AppendLine("dhz is obtained from input value");
                    }
                    else
                    {
                        if (IsDiagnostic)
                            _log.AppendLine("dhz is obtained from Beam Shape dimension along element Z axis (Height or Width)");
                    }
                }

                if (IsDiagnostic)
                    _log.AppendLine($"dhz = {dhz}");

                // Effective diameter De. Example: dhy 0.5 and dhz 0.3 with cos 0.6 and 0.8 give
                // sqrt(0.09 + 0.0576) = 0.3842, and 2 * 0.05 of marine growth makes 0.4842.
                double dhTotal = Math.Sqrt((dhy * dAngleBetweenYAndWave) * (dhy * dAngleBetweenYAndWave) + (dhz * dAngleBetweenZAndWave) * (dhz * dAngleBetweenZAndWave));

                dhTotal += 2.0 * marineGrowthThickness;

                if (IsDiagnostic)
                    _log.AppendLine($"Diameter (De) = Sqrt((dhy * cos(A))^2  + (dhz * cos(B))^2) + 2 * Marine Growth Thickness = {dhTotal}");

                // Property area is the default. FromShape takes a circle of diameter De (0.4842
                // gives about 0.1841, marine growth included), Value takes the input, and other
                // value types keep the property area.
                var area = shapeElement.Property.Area;
                if (_elementsCoefMapArea.ContainsKey(element.Id))
                {
                    ElementCoefficient areaCoef = _elementsCoefMapArea[element.Id];
                    if (areaCoef.ValueType ==  ElementCoefficientValueType.FromShape)
                    {
                        area = Math.PI * dhTotal * dhTotal / 4;
                        if (IsDiagnostic)
                            _log.AppendLine($"Area (Ae) = Pi * Diameter^2/4");
                    }
                    else if (areaCoef.ValueType == ElementCoefficientValueType.Value)
                    {
                        area = areaCoef.Value;
                        if (IsDiagnostic)
                            _log.AppendLine($"Area is obtained from input value");
                    }
                    else
                    {
                        if (IsDiagnostic)
                            _log.AppendLine($"Area is obtained from fem shape cross section");
                    }
                }


                if (IsDiagnostic)
                {
                    _log.AppendLine("Drag Coefficients:");
                    _log.AppendLine($"    cdy = {cdy}");
                    _log.AppendLine($"    cdz = {cdz}");
                    _log.AppendLine($"    cmy = {cmy}");
                    _log.AppendLine($"    cmz = {cmz}");
                    _log.AppendLine($"Diameter (De) = {dhTotal}");
                    _log.AppendLine($"Area (Ae) = {area}");
                    _log.AppendLine($"Marine Growth Thickness = {marineGrowthThickness}");
                }
                // Same weighting for drag: cdy 1.2 and cdz 0.8 with cos 0.6 and 0.8 give
                // sqrt(0.5184 + 0.4096) = 0.9633, so Cde*De = De * 0.9633.
                double cde = Math.Sqrt((cdy * dAngleBetweenYAndWave) * (cdy * dAngleBetweenYAndWave) + (cdz * dAngleBetweenZAndWave) * (cdz * dAngleBetweenZAndWave));


                Vector beamYAxis = new Vector(shapeElement.YAxis, false);
                var angle2 = Vector.AngleBetweenVectorsInDegrees(Direction, beamYAxis);
                if (angle2 > 90)
                    angle2 = 180 - angle2;

                if (_isDiameterCalculations)
                {
                    double height2 = 0.83675;
                    double shift = height2 / dhz;

                    double lff = 1.8;
                    if (shift > 1.8)
                    {
                        lff = 2.0;
                    }
                    else if (shift > 1.2)
                    {
                        lff = 1.4 + shift / 3.0;
                    }

                    cde = cdz;
                    if (90 - angle2 > 20)
                    {
                        cde = cdz + (lff * shift - cdz) * Math.Pow(Math.Sin(((90 - angle2) * Math.PI / 180 - 0.3490658503988659) * 9.0 / 7.0), 2);
                    }
                }
                // Drag product handed through GetLinearPressure2 to the Morison slice calculation.
                cdeDe = dhTotal * cde;

                // Inertia product: area times the direction-weighted combination of cmy and cmz,
                // in the same form as cde.
                cmeAe = area * Math.Sqrt((cmy * dAngleBetweenYAndWave) * (cmy * dAngleBetweenYAndWave) + (cmz * dAngleBetweenZAndWave) * (cmz * dAngleBetweenZAndWave));

                if (_isFixedCdeDe)
                {
                    cdeDe = 4.28764702475953;
                    cmeAe = 5.15456812836937;
                }

                if (IsDiagnostic)
                {
                    _log.AppendLine($"A - Angle Between Wave Direction and Beam Shape Y Axis (cos(A) = {dAngleBetweenYAndWave})");
                    _log.AppendLine($"B - Angle Between Wave Direction and Beam Shape Z Axis (cos(B) = {dAngleBetweenZAndWave})");
                    _log.AppendLine($"Cde*De = Diameter * Sqrt((cdy * cos(A))^2  + (cdz * cos(B))^2) = {cdeDe}");
                    _log.AppendLine($"Cme*Ae = Area * Sqrt((cmy * cos(A))^2 + (cmz * cos(B))^2) = {cmeAe}");
                }

                // Records values only while a report method has set the map; the first entry per
                // element wins.
                if (_coefDataMap != null)
                {
                    if (!_coefDataMap.ContainsKey(element.Id))
                    {
                        _coefDataMap.Add(element.Id, new CoeffData
                        {
                            Area = area,
                            Diameter = dhTotal,
                            CdeDe = cdeDe,
                            CmeAe = cmeAe,
                        });
                    }
                }
            }
            else
            {
                // Neutral factors for elements without beam geometry.
                cdeDe = 1;
                cmeAe = 1;
            }
        }

        /// <summary>
        /// Computes the force and moment on one beam per unit length. force receives local (0, p *
        /// cosA * sinX, p * cosB * sinX), globalCsysForce that vector transformed by the element
        /// coordinate system, and moment the moment handled the same way. forceMorison and
        /// momentMorison receive the unprojected scalars. An exception is logged and shown; the ref
        /// values are then left as they were at that point.
        /// </summary>
        public void CalculateBeamForces(IShapeElement element, ref Vector force, ref Vector moment,
            List<MorisonItem> morisonTable, ref Vector globalCsysForce, ref double forceMorison, ref double momentMorison, double lengthCoeff)
        {
            try
            {
                // element direction
                Vector elementLineDirection = new Vector(element.GetXAxis(), false);

                if (IsDiagnostic)
                    _log.AppendLine($"Beam element X Axis ({elementLineDirection.X},{elementLineDirection.Y},{elementLineDirection.Z})");

                // The returned size holds direction cosines, not dimensions: Width is the cosine
                // to the Z axis and Height the cosine to the Y axis.
                SizeF beamSize = GetBeamProjectedDimension(element);

                double width = beamSize.Width;
                double height = beamSize.Height;

                var coordSys = element.GetCsys();

                // Calculate angle 
                double theta = Vector.AngleBetweenVectors(Direction, elementLineDirection);
                // Sine of the angle between wave and beam axis: 1 for a vertical pile in a
                // horizontal wave, 0 for a beam along the wave, which then gets no load.
                var sinAngleX = Math.Round(Math.Sin(theta), 10);

                if (IsDiagnostic)
                {
                    _log.AppendLine($"AngleX - angle between wave direction and element X axis = {theta}" +
                                       $"({180 * theta / Math.PI} degrees).  Sin(AngleX)={sinAngleX})");
                }

                double[] pressure = GetLinearPressure2(element, morisonTable, lengthCoeff);

                if (IsDiagnostic)
                {
                    _log.AppendLine($"Force On Element = {pressure[0]}");
                    _log.AppendLine($"Moment On Element = {pressure[1]}");
                }

                // Interpolated force and moment from the Morison table; both are zero when the
                // element is dry, below the seabed or outside the bracketed phases.
                forceMorison = pressure[0];
                momentMorison = pressure[1];

                // apply force auto vector coord sys
                force.X = 0;
                // Example: force 100 with cosA 0.6 and sinX 1 gives Y = 60, and cosB 0.8 gives Z =
                // 80.
                force.Y = pressure[0] * height * sinAngleX;
                force.Z = pressure[0] * width * sinAngleX;


                // Local vector to the element coordinate system; the result lands in the caller's
                // globalCsysForce vector.
                Vector forcesVector2 = VectorRotation.TranformForcesTo(coordSys, force.Xyz);
                globalCsysForce.X = forcesVector2[0];
                globalCsysForce.Y = forcesVector2[1];
                globalCsysForce.Z = forcesVector2[2];

                // apply moment load auto vector coord sys
                moment.X = 0;
                // The moment uses the same projection factors as the force.
                moment.Y = pressure[1] * height * sinAngleX;
                moment.Z = pressure[1] * width * sinAngleX;

                Vector momentVector2 = VectorRotation.TranformForcesTo(coordSys, moment.Xyz);
                moment.X = momentVector2[0];
                moment.Y = momentVector2[1];
                moment.Z = momentVector2[2];

                if (IsDiagnostic)
                {
                    _log.AppendLine($"Dz = {Math.Round(WaveDz * lengthCoeff, 4)}");
                    _log.AppendLine($"Force[Y] = Force On Element * Cos(A) * Sin(AngleX) = {force.Y} - per length 1");
                    _log.AppendLine($"Force[Z] = Force On Element * Cos(B) * Sin(AngleX) = {force.Z} - per length 1");
                    _log.AppendLine("------------------------------------------------------------------------" + Environment.NewLine);
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                Msg.Errors(ex.Message, false);
            }
        }

        /// <summary>
        /// Returns the same direction cosines that GetCoefficientsFromElement computes, packing
        /// cosB into Width and cosA into Height. The float storage keeps about seven significant
        /// digits.
        /// </summary>
        private SizeF GetBeamProjectedDimension(IShapeElement element)
        {
            Vector xAxis = new Vector(element.GetXAxis(), false);
            double dAngle;
            double dAngleBetweenYAndWave;
            double dAngleBetweenZAndWave;
            if (element.HasOrietantionAxis)
            {

                Vector beamElementYAxis = new Vector(element.YAxis, false);
                dAngle = Vector.AngleBetweenVectors(Direction, beamElementYAxis);
                dAngleBetweenYAndWave = Math.Round(Math.Cos(dAngle), 10);

                Vector beamElementZAxis = new Vector(element.ZAxis, false);
                dAngle = Vector.AngleBetweenVectors(Direction, beamElementZAxis);
                dAngleBetweenZAndWave = Math.Round(Math.Cos(dAngle), 10);
            }
            else
            {
                dAngle = 0.0;
                dAngleBetweenYAndWave = Math.Round(Math.Cos(dAngle), 10);
                dAngle = Vector.AngleBetweenVectors(Direction, Vector.VectorProduct(Direction, xAxis));
                dAngleBetweenZAndWave = Math.Round(Math.Cos(dAngle), 10);
            }

            return new SizeF((float)dAngleBetweenZAndWave, (float)dAngleBetweenYAndWave);
        }

        /// <summary>
        /// Classifies each selected element once; elements without a property are skipped, and an
        /// exception on one element is logged while the loop goes on.
        /// </summary>
        private void SplitElements(List<int> beams, List<int> platesolid)
        {
            int[] ids = Selection.GetEntitiesIDs(MeshType.Element);
            foreach (var elmId in ids)
            {
                try
                {
                    var element = Model.Mesh.Elements.GetById(elmId);
                    if (element?.Property == null) { continue; }
                    if (element is IShapeElement)
                        beams.Add(elmId);

                    if (element.DaltedorTopology == DaltedorElementTopology.Plane ||
                        element.DaltedorTopology == DaltedorElementTopology.Plane)
                    {
                        platesolid.Add(elmId);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Log(ex);
                }
            }
        }

        /// <summary>
        /// Only an empty title is replaced, numbered from the model's current load count plus one.
        /// </summary>
        private void SetTitle(IModel model)
        {
            if (Title.Length == 0)
            {
                Title = $"{Resources.FemLoad_Wave} {model.FemapLoads.Count + 1}";
            }
        }

        public override IEntityId Clone()
        {
            // The object initializer runs after the constructor, so the copied Ro and Gravity
            // replace the project values the constructor loads. The coefficient map fields receive
            // the same dictionary instances as this object.
            WaveLoad res = new WaveLoad(Model, Selection.RecognitionTools, Id, Title, Description)
            {
                Direction = Direction.Clone(),
                Selection = Selection.Clone(),
                VerticalAxis = VerticalAxis,
                WaveHeight = WaveHeight,
                SeabedPoint = new Point3D(SeabedPoint.X, SeabedPoint.Y, SeabedPoint.Z),
                Period = Period,
                WaterDepth = WaterDepth,
                InterfaceDepth = InterfaceDepth,
                SurfaceVelocity = SurfaceVelocity,
                InterfaceVelocity = InterfaceVelocity,
                BottomVelocity = BottomVelocity,
                TheoryOrder = TheoryOrder,
                Damp = Damp,
                NoOfIterations = NoOfIterations,
                NoOfDivisions = NoOfDivisions,
                Ro = Ro,
                Gravity = Gravity,
                LegPenetration = LegPenetration,
                _elementsCoefMapCdY = _elementsCoefMapCdY,
                _elementsCoefMapCdZ = _elementsCoefMapCdZ,
                _elementsCoefMapCmY = _elementsCoefMapCmY,
                _elementsCoefMapCmZ = _elementsCoefMapCmZ,
                _elementsCoefMapDhY = _elementsCoefMapDhY,
                _elementsCoefMapDhZ = _elementsCoefMapDhZ,
                _elementsCoefMapArea = _elementsCoefMapArea,
                _elementsCoefMapMgt = _elementsCoefMapMgt,
            };

            // Results are copied only when present, so a clone of an uncalculated load is also
            // uncalculated.
            if (_wave != null)
                res._wave = _wave.Clone();

            if (_table != null)
                res._table = _table.Clone();

            res.AnsysAnalysisId = AnsysAnalysisId;
            res.AnsysSteps = AnsysSteps != null ? new HashSet<int>(AnsysSteps) : null;

            return res;
        }

        /// <summary>
        /// Applies another WaveLoad's settings, selection, coefficient maps and Ansys data, then
        /// drops the cached results, so Calculate must run again before CreateLoad. For any other
        /// entity type only the base edit applies.
        /// </summary>
        public override void Edit(IEntityId newEntity)
        {
            base.Edit(newEntity);

            var why = newEntity as WaveLoad;
            if (why == null)
                return;

            Direction = why.Direction.Clone();
            SeabedPoint = new Point3D(why.SeabedPoint.X, why.SeabedPoint.Y, why.SeabedPoint.Z);
            Selection = why.Selection.Clone();

            VerticalAxis = why.VerticalAxis;
            WaveHeight = why.WaveHeight;
            Period = why.Period;
            WaterDepth = why.WaterDepth;
            InterfaceDepth = why.InterfaceDepth;
            SurfaceVelocity = why.SurfaceVelocity;
            InterfaceVelocity = why.InterfaceVelocity;
            BottomVelocity = why.BottomVelocity;
            TheoryOrder = why.TheoryOrder;
            Damp = why.Damp;
            NoOfIterations = why.NoOfIterations;
            NoOfDivisions = why.NoOfDivisions;
            Ro = why.Ro;
            Gravity = why.Gravity;
            LegPenetration = why.LegPenetration;

            _elementsCoefMapCdY = why._elementsCoefMapCdY;
            _elementsCoefMapCdZ = why._elementsCoefMapCdZ;
            _elementsCoefMapCmY = why._elementsCoefMapCmY;
            _elementsCoefMapCmZ = why._elementsCoefMapCmZ;
            _elementsCoefMapDhY = why._elementsCoefMapDhY;
            _elementsCoefMapDhZ = why._elementsCoefMapDhZ;
            _elementsCoefMapArea = why._elementsCoefMapArea;
            _elementsCoefMapMgt = why._elementsCoefMapMgt;

            // Cleared because the old results no longer match the new inputs; IsCalculated now
            // returns false.
            _wave = null;
            _table = null;

            AnsysAnalysisId = why.AnsysAnalysisId;
            AnsysSteps = why.AnsysSteps != null ? new HashSet<int>(why.AnsysSteps) : null;
        }

        /// <summary>
        /// Gets the element's coefficients, then the interpolated force and moment at its centre
        /// from the Morison table, with the node heights taken along VerticalAxis. Returns [force,
        /// moment, 0] or an all-zero array.
        /// </summary>
        private double[] GetLinearPressure2(IShapeElement element, List<MorisonItem> morisonTable, double lengthCoeff)
        {
            var pt = element.Center;
            var pointToApplyForce = pt.Xyz;
            if (IsDiagnostic)
            {
                _log.AppendLine($"Element VerticalAxis coordinate: s = {pointToApplyForce[VerticalAxis]}");
                _log.AppendLine($"Element Center: ({pointToApplyForce[0]}; {pointToApplyForce[1]}; {pointToApplyForce[2]})");
                _log.AppendLine($"End A VerticalAxis coordinate: {element.Nodes[0].Xyz[VerticalAxis]}");
                _log.AppendLine($"End B VerticalAxis coordinate: {element.Nodes[1].Xyz[VerticalAxis]}");
            }

            double cdeDe;
            double cmeAe;
            GetCoefficientsFromElement(element, out cdeDe, out cmeAe);
            if (IsDiagnostic)
            {
                _log.AppendLine($"Dde*De = {cdeDe}");
                _log.AppendLine($"Cme*Ae = {cmeAe}");
            }

            // find 2 items between force needed
            var pressures = GetForceFromMorisonTable2(morisonTable, pt.Xyz, element.Length, cdeDe, cmeAe,
                element.Nodes.Select(node => node.Xyz[VerticalAxis]).ToArray(), lengthCoeff);
            return pressures;
        }

        private double[] GetForceFromMorisonTable2(List<MorisonItem> morisonTable, double[] pointToApplyForce, double elementLength,
            double cdeDe, double cmeAe, double[] nodesElevations, double lengthCoeff)
        {
            // Seabed level along the vertical axis. An element with every node at or below it, or
            // every node above the wet zone of GetLevelShift, gets a two-element zero array;
            // callers read only indices 0 and 1.
            double level = SeabedPoint.XYZ[VerticalAxis];

            // element is below seabed or above sea surface
            if (nodesElevations.All(elevation => elevation <= level) ||
                nodesElevations.All(elevation => elevation > (level + GetLevelShift(lengthCoeff))))
            {
                return new double[2];
            }

            // Signed horizontal distance from the crest, wrapped into one wavelength. Its sign
            // later picks the positive or negative force set, while bracketing below uses its
            // absolute value.
            double lengthFromCrestLocation = GetLengthFromCrestLocation(pointToApplyForce, lengthCoeff);
            if (IsDiagnostic)
                _log.AppendLine($"Length from seabed point to element center along wave direction = {lengthFromCrestLocation.Round(6)}");

            var pratLengthFromCrestLocation = Math.Abs(lengthFromCrestLocation);
            // Searches consecutive phases whose horizontal positions bracket the distance,
            // compared at 6 decimals; the first matching pair is used.
            for (int i = 1; i < morisonTable.Count; i++)
            {
                var item1 = morisonTable[i - 1];
                var lengthFromCrestX = item1.LengthFromCrestX;

                var item2 = morisonTable[i];
                var lengthFromCrestX1 = item2.LengthFromCrestX;

                if (Math.Round(lengthFromCrestX, 6) <= Math.Round(pratLengthFromCrestLocation, 6) &&
                    Math.Round(pratLengthFromCrestLocation, 6) <= Math.Round(lengthFromCrestX1, 6))
                {
                    if (IsDiagnostic)
                    {
                        _log.AppendLine($"LengthFromCrestX1 (Morison table) = {lengthFromCrestX}");
                        _log.AppendLine($"LengthFromCrestX2 (Morison table) = {lengthFromCrestX1}");
                        _log.AppendLine();
                        _log.AppendLine("TotalDrags = 0.5*ro*u*abs(u)*dz;  TotalInertias = ro*du/dt*dz");
                    }

                    // Each phase gets its own copy of the elevation set, because
                    // GetForceItemAllElevations removes elevations as it uses them.
                    var elevations = new HashSet<double>(item1.Elevations);
                    var force1 = GetForceItemAllElevations(item1, elevations, nodesElevations, lengthFromCrestLocation, cdeDe, cmeAe,
                        level, elementLength, lengthCoeff);
                    elevations = new HashSet<double>(item2.Elevations);
                    var force2 = GetForceItemAllElevations(item2, elevations, nodesElevations, lengthFromCrestLocation, cdeDe, cmeAe,
                        level, elementLength, lengthCoeff);

                    double totalForce1 = force1[0];
                    double totalForce2 = force2[0];

                    double totalForceMoment1 = force1[1];
                    double totalForceMoment2 = force2[1];

                    // Linear interpolation between the two phases. Example: positions 10 and 20,
                    // distance -14 so |x| 14, forces 100 and 50: t = 4 / 10 = 0.4 and force = 100
                    // + 0.4 * (50 - 100) = 80.
                    double lengthFromCrestX_ = Math.Abs(pratLengthFromCrestLocation - lengthFromCrestX);
                    double forceLocation = totalForce1 + (lengthFromCrestX_ / (lengthFromCrestX1 - lengthFromCrestX)) * (totalForce2 - totalForce1);
                    double forceMomentLocation = totalForceMoment1 + (lengthFromCrestX_ / (lengthFromCrestX1 - lengthFromCrestX)) * (totalForceMoment2 - totalForceMoment1);

                    if (IsDiagnostic)
                    {
                        _log.AppendLine();
                        _log.AppendLine("Linear interpolation by Wave Direction");
                        _log.AppendLine($"force1 = {totalForce1} - force at crest 1");
                        _log.AppendLine($"force2 = {totalForce2} - force at crest 2");
                        _log.AppendLine("Force on element = force1 + (Abs(x) - lengthFromCrestX1) / (lengthFromCrestX2 - lengthFromCrestX1) * (force2 - force1)");
                        _log.AppendLine($"Force on element = {forceLocation}");
                        _log.AppendLine($"moment1 = {totalForceMoment1} - moment at crest 1");
                        _log.AppendLine($"moment2 = {totalForceMoment2} - moment at crest 2");
                        _log.AppendLine("Moment on element = moment1 + (Abs(x) - lengthFromCrestX1) / (lengthFromCrestX2 - lengthFromCrestX1) * (moment2 - moment1)");
                        _log.AppendLine($"Moment on element = {forceMomentLocation}");
                    }
                    // Both results pass through Round(3) before being returned.
                    return new double[3] { forceLocation.Round(3), forceMomentLocation.Round(3), 0 };
                }
            }
            // A distance not bracketed by any pair of phases gives zero force and moment.
            return new double[3];
        }

        /// <summary>
        /// Top of the wet zone above the seabed: depth plus half the wave height plus one slice, in
        /// model units. Depth 40, height 10 and slice 0.5 give 45.5 times lengthCoeff.
        /// </summary>
        private double GetLevelShift(double lengthCoeff)
        {
            return (WaterDepth + WaveHeight / 2.0 + WaveDz) * lengthCoeff;
        }

        /// <summary>
        /// Sums slice forces of one phase over the element's vertical span and returns [force,
        /// force * lever]. Node heights are rounded to 4 places. If no slice elevation falls inside
        /// the span, e.g. a short element between two slices, the slice around the element's centre
        /// is used instead.
        /// </summary>
        private double[] GetForceItemAllElevations(MorisonItem morisonItem, HashSet<double> elevations, double[] nodesElevations,
            double x, double cdeDe, double cmeAe, double level, double elementLength, double lengthCoeff)
        {
            double minElementElevation = (nodesElevations.Min()).Round(4);
            if (minElementElevation > (level + GetLevelShift(lengthCoeff)))
            {
                return new double[2];
            }
            double maxElemenElvation = (nodesElevations.Max()).Round(4);
            if (maxElemenElvation < level)
            {
                return new double[2];
            }


            double coefPenHeightLength = 0.0;
            // With the flag set the vertical extent replaces the length, so a horizontal beam has
            // extent 0.
            if (_iselementLengthElevation)
                elementLength = (maxElemenElvation - minElementElevation).Round(4);

            // A near-zero length becomes 1 so the divisions below stay finite.
            if (elementLength.IsZero(0.001))
                elementLength = 1;

            // Mid-height of the element; the moment lever and the fallback slice search both use
            // it.
            double elementCenter = ((maxElemenElvation + minElementElevation) / 2).Round(4);

            // find 2 items in column between elevations, get forcw from them
            bool findForce = false;
            // force accumulates over all matching slices; shift counts slices already taken by the
            // inner walks so the outer index skips them.
            double force = 0;
            int shift = 0;
            // Nominal slice height in model units; the last slice uses the real spacing of its two
            // elevations instead.
            double dz = WaveDz * lengthCoeff;

            for (int i = 0; i < morisonItem.Elevations.Length; i++)
            {
                if (i + shift >= morisonItem.Elevations.Length)
                    continue;

                // A slice counts when its absolute height lies inside the element span and it has
                // not been taken yet.
                var elev = morisonItem.Elevations[i + shift];
                if (elev + level >= minElementElevation && elev + level <= maxElemenElvation && elevations.Contains(elev))
                {
                    int j = i + 1 + shift;
                    int i_ = i + shift;
                    double dz1 = dz;
                    if (i == morisonItem.Elevations.Length - 1)
                    {
                        dz1 = morisonItem.Elevations[morisonItem.Elevations.Length - 1] - morisonItem.Elevations[morisonItem.Elevations.Length - 2];
                    }

                    // Slice force divided by slice height gives force per unit height at this
                    // elevation.
                    var nodeForceValue = GetForceFromMorisonItem(x, morisonItem, i_, cdeDe, cmeAe) / dz1;
                    // Distance from the element's lower end up to this slice, used as its weight
                    // when the element starts above the seabed.
                    double shift1 = elev + level - minElementElevation;
                    // if level lies inside element
                    if (minElementElevation <= level)
                    {
                        // Element reaching to or below the seabed: the first slice adds its
                        // per-height value over the length. If the next slice is above the top,
                        // only the part up to the top is added; otherwise the walk adds each
                        // following slice inside the span and a partial top slice.
                        force += nodeForceValue / elementLength;
                        if (j < morisonItem.Elevations.Length && morisonItem.Elevations[j] + level > maxElemenElvation)
                        {
                            shift1 = maxElemenElvation - (elev + level);

                            dz1 = morisonItem.Elevations[j] - morisonItem.Elevations[j - 1];
                            nodeForceValue = GetForceFromMorisonItem(x, morisonItem, j, cdeDe, cmeAe) / dz1 * shift1 / elementLength;
                            force += nodeForceValue;
                        }
                        else
                        {
                            // Each slice taken here is removed from the set and counted in shift,
                            // so the outer loop does not add it again.
                            while (j < morisonItem.Elevations.Length && morisonItem.Elevations[j] + level <= maxElemenElvation)
                            {
                                nodeForceValue = GetForceFromMorisonItem(x, morisonItem, j, cdeDe, cmeAe) / elementLength;
                                force += nodeForceValue;
                                shift++;
                                elevations.Remove(morisonItem.Elevations[j]);
                                if (j + 1 < morisonItem.Elevations.Length && morisonItem.Elevations[j + 1] + level > maxElemenElvation)
                                {
                                    shift1 = maxElemenElvation - (morisonItem.Elevations[j] + level);
                                    dz1 = morisonItem.Elevations[j + 1] - morisonItem.Elevations[j];
                                    nodeForceValue = GetForceFromMorisonItem(x, morisonItem, j + 1, cdeDe, cmeAe) / dz1 * shift1 / elementLength;
                                    force += nodeForceValue;
                                    break;
                                }
                                j++;
                            }
                        }
                        findForce = true;
                    }
                    else // level lies outside element
                    {
                        // Element starting above the seabed: the first slice is weighted by its
                        // distance from the element's lower end, then the same top and walk rules
                        // follow.
                        force += nodeForceValue * shift1 / elementLength;

                        if (j < morisonItem.Elevations.Length && morisonItem.Elevations[j] + level > maxElemenElvation)
                        {
                            shift1 = maxElemenElvation - (elev + level);

                            dz1 = morisonItem.Elevations[j] - morisonItem.Elevations[j - 1];
                            nodeForceValue = GetForceFromMorisonItem(x, morisonItem, j, cdeDe, cmeAe) / dz1 * shift1 / elementLength;
                            force += nodeForceValue;
                        }
                        else if (j < morisonItem.Elevations.Length)
                        {

                            while (j < morisonItem.Elevations.Length && morisonItem.Elevations[j] + level <= maxElemenElvation)
                            {
                                nodeForceValue = GetForceFromMorisonItem(x, morisonItem, j, cdeDe, cmeAe) / elementLength;
                                force += nodeForceValue;
                                shift++;
                                elevations.Remove(morisonItem.Elevations[j]);
                                if (j + 1 < morisonItem.Elevations.Length && morisonItem.Elevations[j + 1] + level > maxElemenElvation)
                                {
                                    shift1 = maxElemenElvation - (morisonItem.Elevations[j] + level);
                                    dz1 = morisonItem.Elevations[j + 1] - morisonItem.Elevations[j];
                                    nodeForceValue = GetForceFromMorisonItem(x, morisonItem, j + 1, cdeDe, cmeAe) / dz1 * shift1 / elementLength;
                                    force += nodeForceValue;
                                    break;
                                }
                                j++;
                            }
                        }

                        // The starting slice is removed only in this branch.
                        elevations.Remove(elev);
                        findForce = true;
                    }
                }
            }
            // No slice fell inside the span, so the fallback search by centre height supplies both
            // values.
            if (!findForce)
            {
                var frc = GetForceNextAvailableElevation(morisonItem, elementCenter,
                    maxElemenElvation, minElementElevation, x, cdeDe, cmeAe, level, lengthCoeff);
                double morisonForce = frc[0];
                double morisonForceMoment = frc[1];
                return new double[] { morisonForce, morisonForceMoment };
            }
            double totalForce = force;
            // Lever = element centre above the seabed plus leg penetration in model units.
            double totalForceMoment = force * ((elementCenter - level + LegPenetration * lengthCoeff));
            return new double[] { totalForce, totalForceMoment };
        }

        /// <summary>
        /// Finds the pair of slices around the element centre and returns the upper slice's force
        /// per unit height and that value times the centre lever; a centre outside every slice pair
        /// returns zeros.
        /// </summary>
        private double[] GetForceNextAvailableElevation(MorisonItem morisonItem, double elementCenter,
            double maxElemenElvation, double minElementElevation, double x, double cdeDe, double cmeAe, double level, double lengthCoeff)
        {
            for (int i = 1; i < morisonItem.Elevations.Length; i++)
            {
                // find first morison level not in element 
                double mElevation1 = morisonItem.Elevations[i - 1] + level;
                double mElevation2 = morisonItem.Elevations[i] + level;
                // The first pair whose heights bracket the centre wins, boundaries included.
                if (elementCenter >= mElevation1 && elementCenter <= mElevation2)
                {
                    // force per lenth to 1
                    double dz1 = mElevation2 - mElevation1;

                    var value = GetForceFromMorisonItem(x, morisonItem, i, cdeDe, cmeAe) / dz1;
                    double value2 = value * (elementCenter - level + LegPenetration * lengthCoeff);
                    if (i == 0)
                    {
                        value *= (maxElemenElvation - level + LegPenetration * lengthCoeff);
                        value2 *= (maxElemenElvation - level + LegPenetration * lengthCoeff);
                    }
                    return new double[2] { value, value2 };
                }
            }

            return new double[2];
        }

        /// <summary>
        /// A negative crest distance takes the positive set (drag plus inertia), zero or positive
        /// takes the negative set; the element's cdeDe and cmeAe go along with slice index i, and
        /// the log only when diagnostics are on.
        /// </summary>
        private double GetForceFromMorisonItem(double x, MorisonItem morisonItem, int i, double cdeDe, double cmeAe)
        {
            var log = IsDiagnostic ? _log : null;
            if (log != null)
            {
                _log.AppendLine("~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
            }

            if (x < 0)
            {
                return morisonItem.GetTotalForcesPositiveX(i, cdeDe, cmeAe, log);
            }
            else
            {
                return morisonItem.GetTotalForcesNagativeX(i, cdeDe, cmeAe, log);
            }
        }

        /// <summary>
        /// Builds a two-column summary of the settings in the given units. Any exception, such as
        /// GetAxisValue throwing on a VerticalAxis outside 0 to 2, returns null.
        /// </summary>
        public override CustomDataTable GetDescriptionTable(IUnitConverterSystem unitConverterSystem = null)
        {
            try
            {
                CustomDataTable table = new CustomDataTable(InfoTitles.Length, ResultColumnType.Text, null)
                {
                    ShowRowHeader = false
                };

                for (int i = 0; i < table.ColumnCount; i++)
                {
                    table.ColumnsHeaders[i].Value = InfoTitles[i];
                }

                // Rows pair with the value array below by index, so both arrays must keep the same
                // length and order; both hold 17 entries.
                string[] rowsHeaders = {
                    Resources.FEMLoad_Type,"Vertical Axis",Resources.Report_Direction, "Seabed Point",
                    Resources.Report_Selection,
                    $"Depth {unitConverterSystem?.GetUnitsDescription(ResultGroup.Length, false) ?? string.Empty}",
                    $"Height (Crest to Trough) {unitConverterSystem?.GetUnitsDescription(ResultGroup.Length, false) ?? string.Empty}",
                    $"Period {unitConverterSystem?.GetUnitsDescription(UnitsType.Time, false) ?? string.Empty}",
                    $"Interface Depth {unitConverterSystem?.GetUnitsDescription(ResultGroup.Length, false) ?? string.Empty}",
                    $"Current at Surface {unitConverterSystem?.GetUnitsDescription(UnitsType.Velocity, false) ?? string.Empty}",
                    $"Current at Interface Depth {unitConverterSystem?.GetUnitsDescription(UnitsType.Velocity, false) ?? string.Empty}",
                    $"Current at Sea Bottom {unitConverterSystem?.GetUnitsDescription(UnitsType.Velocity, false) ?? string.Empty}",
                    "Order of Wave Theory" ,
                    $"Leg Penetration {unitConverterSystem?.GetUnitsDescription(ResultGroup.Length, false) ?? string.Empty}",
                    "Damping", "Number of Iterations",
                    $"Density {unitConverterSystem?.GetUnitsDescription(UnitsType.Density, false) ?? string.Empty}",
                };


                // Factors stay 1 without a unit system, so values show in wave-input units.
                double weightCoeff = 1.0;
                double velCoeff = 1.0;
                double lenCoeff = 1.0;
                double timeCoeff = 1.0;
                if (unitConverterSystem != null)
                {
                    // Density factor = mass factor over length factor cubed.
                    weightCoeff = unitConverterSystem.GetWeightConvertionCoefficientFrom(UnitWeightType.Kilogram) / Math.Pow(unitConverterSystem.GetLengthConvertionCoefficientFrom(UnitLengthType.Meter), 3);
                    velCoeff = unitConverterSystem.GetLengthConvertionCoefficientFrom(UnitLengthType.Meter) / unitConverterSystem.GetTimeConvertionCoefficientFrom(UnitTimeType.Second);
                    lenCoeff = unitConverterSystem.GetLengthConvertionCoefficientFrom(UnitLengthType.Meter);
                    timeCoeff = unitConverterSystem.GetTimeConvertionCoefficientFrom(UnitTimeType.Second);
                }

                // When a factor is exactly 1 the value is rounded to 6 places; otherwise the raw
                // converted product is shown. Period is always converted without rounding.
                string[] value ={   EntityTypeDescription,
                                    GetAxisValue(VerticalAxis),
                                    $"({ Direction.X.Truncate(3)}; { Direction.Y.Truncate(3)}; { Direction.Z.Truncate(3)})",
                                    $"[{ SeabedPoint.X.Truncate(3)}; { SeabedPoint.Y.Truncate(3)}; { SeabedPoint.Z.Truncate(3)}]",
                                    Selection.GetShortTitle,
                                    lenCoeff == 1 ? Math.Round(WaterDepth, 6).ToString() : (WaterDepth * lenCoeff).ToString(),
                                    lenCoeff == 1 ? Math.Round(WaveHeight, 6).ToString() : (WaveHeight * lenCoeff).ToString(),
                                    (Period * timeCoeff).ToString(),
                                    lenCoeff == 1 ? Math.Round(InterfaceDepth, 6).ToString() : (InterfaceDepth * lenCoeff).ToString(),
                                    velCoeff == 1 ? Math.Round(SurfaceVelocity, 6).ToString() : (SurfaceVelocity * velCoeff).ToString(),
                                    velCoeff == 1 ? Math.Round(InterfaceVelocity, 6).ToString() : (InterfaceVelocity * velCoeff).ToString(),
                                    velCoeff == 1 ? Math.Round(BottomVelocity, 6).ToString() : (BottomVelocity * velCoeff).ToString(),
                                    TheoryOrder.ToString(),
                                    lenCoeff == 1 ? Math.Round(LegPenetration, 6).ToString() : (LegPenetration * lenCoeff).ToString(),
                                    Damp.ToString(),
                                    NoOfIterations.ToString(),
                                    weightCoeff == 1 ? Math.Round(Ro, 6).ToString() : (Ro * weightCoeff).ToString()
                };

                // Column 0 holds the label and column 1 the value.
                for (int i = 0; i < rowsHeaders.Length; i++)
                {
                    int index = table.AddRow();
                    table.SetCellValue(index, 0, rowsHeaders[i]);
                    table.SetCellValue(index, 1, value[i]);
                }

                // The bold bottom border marks the end of the last row.
                table.Rows[table.Rows.Count - 1][0].BorderBottom = CustomDataCellBorderType.Bold;
                table.Rows[table.Rows.Count - 1][1].BorderBottom = CustomDataCellBorderType.Bold;

                return table;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Letter for the vertical axis index; anything outside 0 to 2 throws.
        /// </summary>
        private string GetAxisValue(int verticalAxis)
        {
            switch (verticalAxis)
            {
                case 0:
                    return "X";
                case 1:
                    return "Y";
                case 2:
                    return "Z";
                default:
                    throw new IndexOutOfRangeException($"Axis index must be from 0 to 2");
            }
        }

        /// <summary>
        /// Calculates distance from crest to certain point. Negative value is described downwind and is located before crest.
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public double GetLengthFromCrestLocation(double[] point, double lengthCoeff)
        {
            // Uses the two coordinates perpendicular to the vertical axis and the in-plane angle
            // of the direction. With Z vertical, direction (0, 1, 0) gives angle pi/2.
            double distance;
            // Any VerticalAxis outside 0 to 2 throws, which callers catch in their own handlers.
            switch (VerticalAxis)
            {
                case 0:
                    {
                        var angle = Math.Atan2(Direction.Z, Direction.Y);
                        distance = GetLengthFromCrest2D(SeabedPoint.Y, SeabedPoint.Z, point[1], point[2], angle, lengthCoeff);
                        break;
                    }
                case 1:
                    {
                        var angle = Math.Atan2(Direction.Z, Direction.X);
                        distance = GetLengthFromCrest2D(SeabedPoint.X, SeabedPoint.Z, point[0], point[2], angle, lengthCoeff);
                        break;
                    }
                case 2:
                    {
                        var angle = Math.Atan2(Direction.Y, Direction.X);
                        distance = GetLengthFromCrest2D(SeabedPoint.X, SeabedPoint.Y, point[0], point[1], angle, lengthCoeff);
                        break;
                    }
                default:
                    throw new IndexOutOfRangeException("Axis index must be from 0 to 2");
            }

            return distance;
        }

        /// <summary>
        /// Calculation of distance between two points. Negative value is point(1) before point(2) relarive to direction.
        /// </summary>
        /// <param name="xCrestLoaction"></param>
        /// <param name="yCrestLoaction"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="angle"></param>
        /// <returns></returns>
        double GetLengthFromCrest2D(double xCrestLoaction, double yCrestLoaction, double x, double y, double angle, double lengthCoeff)
        {
            // Requires _wave, because the wrap below uses its wavelength.
            var cosAngle = Math.Cos(angle);
            var sinAngle = Math.Sin(angle);

            /// Step 1
            /// neutral plane is unknown for now ( or we don't think so) it should be crest location
            /// at the same time we do not know crest location along global X axis
            /// therefore lets get projections to the x axis 
            var crestPointProjection = xCrestLoaction * cosAngle + yCrestLoaction * sinAngle;
            var pointProjection = x * cosAngle + y * sinAngle;

            // The sign of a nonzero angle would flip the distance, but isSign forces it back to 1.
            int sign = 1;
            if (!angle.IsZero(1e-10))
            {
                sign = Math.Sign(angle);
            }

            if (isSign) sign = 1;

            // this will be a distance that we get from effective wave direction
            var length = (pointProjection - crestPointProjection) * sign;


            /* Step 2
               distance is safety out of range of one wave lenght and periodic functions
               get fmult to find count of waves that fit between calculated value and crest location 
               f(theta) = sinus, where theta=2PI/length * X which gives to position X theta angle
               theta = 2PI >= 2PI/length*X_c <= 0
               from getter x we need to know count of waves between them
             */
            var waveLength = _wave.WaveLength * lengthCoeff;
            // Wraps the distance into about half a wavelength either side of the crest. With a
            // wavelength of 100: 130 gives (130 + 50) / 100 = 1.8, truncated to 1, so 30; 160
            // gives 2, so -40; -70 gives 1, so 30.
            var nLengths = (int)Math.Abs((length + Math.Sign(length) * waveLength / 2.0) / waveLength);

            if (nLengths > 0)
            {
                length -= Math.Sign(length) * nLengths * waveLength;

            }

            return length;
        }

        /// <summary>
        /// Fields are read in exactly the order Save writes them. FemapLoadSetId takes Id before
        /// any field is read.
        /// </summary>
        public override bool LoadData(BinaryReader bReader, IModel model)
        {
            Selection.LoadData(bReader, model);
            FemapLoadSetId = Id;

            Direction.X = bReader.ReadDouble();
            Direction.Y = bReader.ReadDouble();
            Direction.Z = bReader.ReadDouble();
            SeabedPoint.X = bReader.ReadDouble();
            SeabedPoint.Y = bReader.ReadDouble();
            SeabedPoint.Z = bReader.ReadDouble();

            VerticalAxis = bReader.ReadInt32();
            WaveHeight = bReader.ReadDouble();
            Period = bReader.ReadDouble();
            WaterDepth = bReader.ReadDouble();
            InterfaceDepth = bReader.ReadDouble();
            SurfaceVelocity = bReader.ReadDouble();
            InterfaceVelocity = bReader.ReadDouble();
            BottomVelocity = bReader.ReadDouble();
            TheoryOrder = bReader.ReadInt32();
            Damp = bReader.ReadDouble();
            NoOfIterations = bReader.ReadInt32();
            Ro = bReader.ReadDouble();
            // Leg penetration and gravity are read only while the stream has bytes left; otherwise
            // the current values stay.
            if (bReader.BaseStream.Position < bReader.BaseStream.Length)
                LegPenetration = bReader.ReadDouble();

            if (bReader.BaseStream.Position < bReader.BaseStream.Length)
                Gravity = bReader.ReadDouble();

            // The division count and the Ansys block depend on the update number stored in the
            // file, 172 and 136 respectively.
            if (ApplicationSession.GetInstance().UpdateNumberInFile >= 172)
                NoOfDivisions = bReader.ReadInt32();

            if (ApplicationSession.GetInstance().UpdateNumberInFile >= 136)
            {
                LoadDataAnsysPart(bReader);
            }
            return true;
        }

        /// <summary>
        /// Writes every field in a fixed order that LoadData reads back, including the trailing
        /// fields that LoadData treats as optional.
        /// </summary>
        public override bool Save(BinaryWriter binaryWriter)
        {
            Selection.Save(binaryWriter);

            binaryWriter.Write(Direction.X);
            binaryWriter.Write(Direction.Y);
            binaryWriter.Write(Direction.Z);
            binaryWriter.Write(SeabedPoint.X);
            binaryWriter.Write(SeabedPoint.Y);
            binaryWriter.Write(SeabedPoint.Z);


            binaryWriter.Write(VerticalAxis);
            binaryWriter.Write(WaveHeight);
            binaryWriter.Write(Period);
            binaryWriter.Write(WaterDepth);
            binaryWriter.Write(InterfaceDepth);
            binaryWriter.Write(SurfaceVelocity);
            binaryWriter.Write(InterfaceVelocity);
            binaryWriter.Write(BottomVelocity);
            binaryWriter.Write(TheoryOrder);
            binaryWriter.Write(Damp);
            binaryWriter.Write(NoOfIterations);
            binaryWriter.Write(Ro);
            binaryWriter.Write(LegPenetration);
            binaryWriter.Write(Gravity);
            binaryWriter.Write(NoOfDivisions);

            SaveAnsysPart(binaryWriter);
            return true;
        }

        /// <summary>
        /// Writes the analysis id, then the step count with -1 for null, then each step id.
        /// </summary>
        protected bool SaveAnsysPart(BinaryWriter binaryWriter)
        {
            if (binaryWriter == null)
                return false;

            binaryWriter.Write(AnsysAnalysisId);
            binaryWriter.Write(AnsysSteps?.Count ?? -1);
            if (AnsysSteps != null)
            {
                foreach (var stepId in AnsysSteps)
                {
                    binaryWriter.Write(stepId);
                }
            }

            return true;
        }

        /// <summary>
        /// Reverses SaveAnsysPart: a count of -1 restores null and 0 restores an empty set.
        /// </summary>
        protected bool LoadDataAnsysPart(BinaryReader bReader)
        {
            if (bReader == null)
                return false;

            // An ended stream leaves the Ansys fields unchanged and still counts as success.
            if (bReader.BaseStream.Position >= bReader.BaseStream.Length)
                return true;

            AnsysAnalysisId = bReader.ReadInt32();
            int count = bReader.ReadInt32();
            if (count >= 0)
            {
                AnsysSteps = new HashSet<int>();
                for (int i = 0; i < count; i++)
                {
                    AnsysSteps.Add(bReader.ReadInt32());
                }
            }
            else
            {
                AnsysSteps = null;
            }

            return true;
        }

        /// <summary>
        /// Returns false for a missing file, a missing root, or any parse or read error, which is
        /// logged. Each section is parsed into locals and applied only after all its values
        /// convert, so a failing section changes nothing itself, although an earlier section may
        /// already be applied.
        /// </summary>
        public bool LoadXml(string fileName)
        {
            try
            {
                if (!File.Exists(fileName)) return false;
                var xElement = XDocument.Load(fileName).Root;
                if (xElement == null) return false;

                var settXel = xElement.Element(_settingsXml);
                if (settXel != null)
                {
                    // Doubles are parsed with the invariant culture; a missing element falls back
                    // to the shown default.
                    var directionx = Convert.ToDouble(settXel.Element(_directionxXml)?.Value ?? "0", CultureInfo.InvariantCulture);
                    var directiony = Convert.ToDouble(settXel.Element(_directionyXml)?.Value ?? "0", CultureInfo.InvariantCulture);
                    var directionz = Convert.ToDouble(settXel.Element(_directionzXml)?.Value ?? "0", CultureInfo.InvariantCulture);

                    var seabedpointx = Convert.ToDouble(settXel.Element(_seabedpointxXml)?.Value ?? "0", CultureInfo.InvariantCulture);
                    var seabedpointy = Convert.ToDouble(settXel.Element(_seabedpointyXml)?.Value ?? "0", CultureInfo.InvariantCulture);
                    var seabedpointz = Convert.ToDouble(settXel.Element(_seabedpointzXml)?.Value ?? "0", CultureInfo.InvariantCulture);

                    // Integers use Convert.ToInt32 without a culture; a missing vertical axis
                    // defaults to 1.
                    var verticalaxis = Convert.ToInt32(settXel.Element(_verticalaxisXml)?.Value ?? "1");

                    // Direction and SeabedPoint are updated in place rather than replaced.
                    Direction.X = directionx;
                    Direction.Y = directiony;
                    Direction.Z = directionz;

                    SeabedPoint.X = seabedpointx;
                    SeabedPoint.Y = seabedpointy;
                    SeabedPoint.Z = seabedpointz;
                    VerticalAxis = verticalaxis;
                }

                var waveXel = xElement.Element(_wavesettingsXml);
                if (waveXel != null)
                {
                    var waveheight = Convert.ToDouble(waveXel.Element(_waveheightXml)?.Value ?? "0", CultureInfo.InvariantCulture);
                    var period = Convert.ToDouble(waveXel.Element(_periodXml)?.Value ?? "0", CultureInfo.InvariantCulture);
                    var waterdepth = Convert.ToDouble(waveXel.Element(_waterdepthXml)?.Value ?? "0", CultureInfo.InvariantCulture);
                    var interfacedepth = Convert.ToDouble(waveXel.Element(_interfacedepthXml)?.Value ?? "0", CultureInfo.InvariantCulture);
                    var surfacevelocity = Convert.ToDouble(waveXel.Element(_surfacevelocityXml)?.Value ?? "0", CultureInfo.InvariantCulture);
                    var interfacevelocity = Convert.ToDouble(waveXel.Element(_interfacevelocityXml)?.Value ?? "0", CultureInfo.InvariantCulture);
                    var bottomvelocity = Convert.ToDouble(waveXel.Element(_bottomvelocityXml)?.Value ?? "0", CultureInfo.InvariantCulture);
                    // Missing values default to theory order 5, damping 0.3, density 1024, 100
                    // iterations, 80 divisions and gravity 9.81.
                    var theoryorder = Convert.ToInt32(waveXel.Element(_theoryorderXml)?.Value ?? "5");
                    var damp = Convert.ToDouble(waveXel.Element(_dampXml)?.Value ?? "0.3", CultureInfo.InvariantCulture);
                    var ro = Convert.ToDouble(waveXel.Element(_roXml)?.Value ?? "1024", CultureInfo.InvariantCulture);
                    var legpenetration = Convert.ToDouble(waveXel.Element(_legpenetrationXml)?.Value ?? "0", CultureInfo.InvariantCulture);
                    var noofiterations = Convert.ToInt32(waveXel.Element(_noofiterationsXml)?.Value ?? "100");
                    var noofdivisions = Convert.ToInt32(waveXel.Element(_noofDivisionsXml)?.Value ?? "80");
                    var gravity = Convert.ToDouble(waveXel.Element(_gravityXml)?.Value ?? "9.81", CultureInfo.InvariantCulture);

                    WaveHeight = waveheight;
                    Period = period;
                    WaterDepth = waterdepth;
                    InterfaceDepth = interfacedepth;
                    SurfaceVelocity = surfacevelocity;
                    InterfaceVelocity = interfacevelocity;
                    BottomVelocity = bottomvelocity;
                    TheoryOrder = theoryorder;
                    Damp = damp;
                    Ro = ro;
                    Gravity = gravity;
                    LegPenetration = legpenetration;
                    NoOfIterations = noofiterations;
                    NoOfDivisions = noofdivisions;
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes the same element names LoadXml reads; XElement formats numbers
        /// culture-independently, matching the invariant parsing there. Always returns true; file
        /// errors propagate as exceptions.
        /// </summary>
        public bool SaveXml(string fileName)
        {
            var xElSettings = new XElement(_settingsXml,
                                new XElement(_directionxXml, Direction.X),
                                new XElement(_directionyXml, Direction.Y),
                                new XElement(_directionzXml, Direction.Z),
                                new XElement(_seabedpointxXml, SeabedPoint.X),
                                new XElement(_seabedpointyXml, SeabedPoint.Y),
                                new XElement(_seabedpointzXml, SeabedPoint.Z),
                                new XElement(_verticalaxisXml, VerticalAxis));

            var xElWaveSettings = new XElement(_wavesettingsXml,
                                new XElement(_waveheightXml, WaveHeight),
                                new XElement(_periodXml, Period),
                                new XElement(_waterdepthXml, WaterDepth),
                                new XElement(_interfacedepthXml, InterfaceDepth),
                                new XElement(_surfacevelocityXml, SurfaceVelocity),
                                new XElement(_interfacevelocityXml, InterfaceVelocity),
                                new XElement(_bottomvelocityXml, BottomVelocity),
                                new XElement(_theoryorderXml, TheoryOrder),
                                new XElement(_dampXml, Damp),
                                new XElement(_noofiterationsXml, NoOfIterations),

                                new XElement(_roXml, Ro),
                                new XElement(_noofDivisionsXml, NoOfDivisions),
                                new XElement(_legpenetrationXml, LegPenetration),
                                new XElement(_gravityXml, Gravity)
                            );

            // The root element's name is not checked by LoadXml, which reads whatever root the
            // document has.
            var doc = new XDocument(new XDeclaration("1.0", "utf-8", "yes"),
                                new XComment("DALTEDOR Verifier wave load profile settings."),
                                    new XElement("Root", xElSettings, xElWaveSettings));

            // Saving overwrites an existing file of the same name.
            doc.Save(fileName);
            return true;
        }
    }
}
