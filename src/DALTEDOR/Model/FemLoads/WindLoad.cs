/*
 * Models a wind load whose strength comes from a height profile: matched lists of heights and
 * pressures (or wind velocities), shifted by a ground level. GetLinearPressure interpolates that
 * profile at each element's mean vertical coordinate and feeds GetPressureOnElement, which the
 * base class and CreatePressureOnPlatesSolids use. CreatePressureOnPlatesSolids then turns element
 * pressures into per-face pressures scaled by the chosen apply approach. Save and LoadData write
 * and read the same field sequence, and LoadData reads the later fields only for newer file update
 * numbers. The same profile also drives a chart bitmap, a description table and checks for
 * elements that fall outside the profile.
 */
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Collections.Enums;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.Controls;
using DALTEDOR.Model.Enums;
using DALTEDOR.Model.Selection;
using Common;
using ModelInterface;
using ModelInterface.Coefficient;
using ModelInterface.Elements;
using ModelInterface.Fem_Load;
using ModelInterface.Node;
using ModelInterface.Unit_System;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DALTEDOR.Model;
using System.Windows.Forms.DataVisualization.Charting;
using EntityExtension = DALTEDOR.Collections.Collections.Entity.EntityExtension;

namespace DALTEDOR.Model.FemLoads
{
    /// <summary>
    /// The profile lists are private readonly and exposed by reference through Pressures and
    /// Coordinates, so callers edit them in place; entry i of one belongs to entry i of the other.
    /// </summary>
    public class WindLoad : WindSnowBase, IPlotDescription
    {
        public override string EntityTypeDescription => SharedResources.Properties.Resources.FemLoad_Wind;

        public override EntityType EntityType => EntityType.Wind;
        /// <summary>
        /// Index into each node's Xyz that is treated as height; the description table shows it
        /// cast to ModelInterface.Axis.
        /// </summary>
        public int VerticalAxis { get; set; }

        public override DaltedorFemLoadType Type => DaltedorFemLoadType.Wind;

        /// <summary>
        /// Holds velocities instead of pressures when IsInputWindVelocity is true; conversion
        /// happens per element in GetLinearPressure and is never stored back here.
        /// </summary>
        public List<double> Pressures => _pressures;

        public List<double> Coordinates => _coordinates;

        public bool IsInputWindVelocity { get; set; }

        /// <summary>
        /// Every element pressure for this load comes from profile interpolation, so elements
        /// outside the profile get 0.
        /// </summary>
        protected override double GetPressureOnElement(IElement element)
        {
            return GetLinearPressure(element);
        }
        /// <summary>
        /// Fills in a default title only when none was given, numbered from the current load count,
        /// so a model with 3 loads gives this one the suffix 4.
        /// </summary>
        private void SetTitle(IModel model)
        {
            if (Title.Length == 0)
            {
                Title = $"{SharedResources.Properties.Resources.FemLoad_Wind} {model.FemapLoads.Count + 1}";
            }
        }

        private readonly List<double> _coordinates = new List<double>();
        private readonly List<double> _pressures = new List<double>();
        /// <summary>
        /// Read only when IsInputWindVelocity is true, to turn interpolated velocity into pressure.
        /// </summary>
        public double AirDensity { get; set; } = 1.25;

        /// <summary>
        /// Offset added to every profile height in interpolation, range checks and the plot's X
        /// values; the description table lists the heights without it.
        /// </summary>
        public double GroundLevel { get; set; } = 0;
        
        #region ApplyApproach

        /// <summary>
        /// Chooses how face pressure is scaled by the angle to the wind in
        /// CreatePressureOnPlatesSolids and MultiplyOnCos.
        /// </summary>
        public WindLoadApplyApproach ApplyApproach { get; set; } = WindLoadApplyApproach.ProjectedArea;
        #endregion

        public WindLoad(IModel model, IRecognitionTools recognitionTools, int id, string title = "",
            string description = "") : base(model, recognitionTools, id, title, description)
        {
            SetTitle(model);
        }

        /// <summary>
        /// Keeps the same Id and copies everything else through Edit onto a newly built instance,
        /// whose empty lists Edit then refills.
        /// </summary>
        public override IEntityId Clone()
        {
            var clone = new WindLoad(Model, Selection.RecognitionTools, Id, Title, Description);
            clone.Edit(this);
            return clone;
        }

        /// <summary>
        /// Copies settings from another WindLoad. Pressures and Coordinates are cleared and then
        /// filled from the source, so the result replaces the existing profile. Clone relies on a
        /// freshly constructed instance.
        /// </summary>
        public override void Edit(IEntityId newEntity)
        {
            base.Edit(newEntity);
            var entity = newEntity as WindLoad;
            // A source of another type gets only the base-class copy.
            if (entity is null) return;
            Direction = entity.Direction.Clone();
            Selection = entity.Selection.Clone();
            VerticalAxis = entity.VerticalAxis;
            Pressure = entity.Pressure;
            Pressures.Clear();
            Pressures.AddRange(entity.Pressures);
            Coordinates.Clear();
            Coordinates.AddRange(entity.Coordinates);
            AnsysAnalysisId = entity.AnsysAnalysisId;
            // A new set is built so that the two loads do not share one AnsysSteps collection; a
            // null source stays null.
            AnsysSteps = (entity.AnsysSteps != null) ? new HashSet<int>(entity.AnsysSteps) : null;
            AirDensity = entity.AirDensity;
            IsInputWindVelocity = entity.IsInputWindVelocity;
            ApplyApproach = entity.ApplyApproach;

            // Each drag coefficient is copied item by item through CloneDirectT into new lists.
            DragCoefficientsY = entity.DragCoefficientsY.Select(x => x.CloneDirectT()).ToList();
            DragCoefficientsZ = entity.DragCoefficientsZ.Select(x => x.CloneDirectT()).ToList();
            CoefficientSource = entity.CoefficientSource;
            GroundLevel = entity.GroundLevel;
            ElementsTypeNx = entity.ElementsTypeNx;
        }

        /// <summary>
        /// Returns false at the first element with non-zero pressure and true for an empty id list.
        /// It checks the profile pressure only, before drag coefficients or face angles apply, so
        /// elements outside the profile count as zero.
        /// </summary>
        public bool IsPressureZeroOnSelection(int[] ids)
        {
            var elements = Model.Elements.GetEntities(ids);
            foreach (var element in elements)
            {
                if (GetPressureOnElement(element).IsNotZero())
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Builds parallel arrays of element id, face number and pressure for every free face of
        /// each plate or solid that faces into the wind. Element pressure is the profile value
        /// times an optional drag coefficient, then scaled per face by ApplyApproach. The Pressure
        /// property is used as a running value, so after the call it holds the last value computed.
        /// </summary>
        protected override PressureOnPlatesSolidsData CreatePressureOnPlatesSolids(List<int> platesolid)
        {
            var elementIds = new List<int>();
            var pressures = new List<double>();
            var faces = new List<int>();

            // The map stays empty unless the session enables drag coefficients on plates together
            // with one of the two other flags, so each coefficient then defaults to 1.
            var dictDominantDragCoefficientY = new Dictionary<int, ElementCoefficient>();
            if (ApplicationSession.GetInstance().ApplyWindDragCoefficientOnPlates &&
                (ApplicationSession.GetInstance().UseWhiteSquare || ApplicationSession.GetInstance().DeveloperMode))
            {
                dictDominantDragCoefficientY =
                    ElementCoefficient.GetElementToCoefficientToMap(DragCoefficientsY.ToArray());
            }

            foreach (var id in platesolid)
            {
                // Line elements and ids that do not resolve to a face element are skipped here.
                if (!(Model.Elements.GetById(id) is IFaceElement element)) continue;

                var coefficientY = dictDominantDragCoefficientY.ContainsKey(element.Id)
                    ? dictDominantDragCoefficientY[element.Id].Value
                    : 1;
                var elementPressure = GetPressureOnElement(element) * coefficientY;
                Pressure = elementPressure;
                // Elements with zero pressure are neither recorded in AppliedElementIds nor given
                // any face entries.
                if (Pressure.IsZero()) continue;
                AppliedElementIds.Add(element.Id);
                // Faces are numbered from 1 to FaceCount inclusive.
                for (var i = 1; i <= element.FaceCount; i++)
                {
                    var elementToNodesIndex = Model.ElementsInNode;
                    // Only faces for which FreeFace returns true, given the model's
                    // element-to-node index, can receive pressure.
                    if (!element.FreeFace(i, elementToNodesIndex)) continue;
                    var angle = Common.Vector.AngleBetweenVectorsInDegrees(element.NormalToFace(i), Direction.Xyz);
                    // Faces with an undefined angle, or whose normal is within 91 degrees of the
                    // wind direction, are skipped, leaving faces that point back against the wind.
                    if (double.IsNaN(angle) || angle < 91)
                        continue;

                    // Angle measured from straight opposition: a normal at 180 degrees gives 0 rad
                    // and cos 1, and one at 120 degrees gives 60 degrees and cos 0.5.
                    var angleRad = (180.0 - angle) * Math.PI / 180.0;
                    // Reset for each face because the switch below multiplies Pressure in place.
                    Pressure = elementPressure;

                    switch (ApplyApproach)
                    {
                        // With cos 0.5 and element pressure 100 the face gets 50 here, 25 under
                        // VelocityComponent and 100 under NormalToFace.
                        case WindLoadApplyApproach.ProjectedArea:
                            //передается проекция поверхности на направление ветра
                            Pressure *= Math.Cos(angleRad);
                            break;
                        case WindLoadApplyApproach.VelocityComponent:
                            //передается с учетом скорости ветра в направлении элемента. при направлении ветра по нормали 0
                            Pressure = Pressure * Math.Cos(angleRad) * Math.Cos(angleRad);
                            break;
                        case WindLoadApplyApproach.NormalToFace:
                            //передается без изменнений, но он будет иметь влияние только в случае если направление ветра будет отличаться от направления элемента
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }

                    elementIds.Add(element.Id);
                    // For Ansys, shell elements always use face 1 and carry the sign instead: face
                    // 2 keeps the pressure and every other face is negated. Solids and non-Ansys
                    // targets use the face index itself.
                    if (FEM.Context.Get().AppType == AppName.Ansys)
                    {
                        if (element.IsShellElement)
                        {
                            faces.Add(1);
                            if (i == 2)
                            {
                                pressures.Add(Pressure);
                            }
                            else
                            {
                                pressures.Add(-1 * Pressure);
                            }
                        }
                        else
                        {
                            pressures.Add(Pressure);
                            faces.Add(i);
                        }
                    }
                    else
                    {
                        pressures.Add(Pressure);
                        faces.Add(i);
                    }
                }
            }

            // The arrays are built in step, so index k of ElementIDs, Faces and Pressures
            // describes the same face.
            var psData = new PressureOnPlatesSolidsData
            {
                Id = Id,
                Title = Title,
                ElementIDs = elementIds.ToArray(),
                Pressures = pressures.ToArray(),
                Faces = faces.ToArray(),
                Direction = Direction.Xyz,
                IgnoreInDirectionAnsysApply = true,
            };

            return psData;
        }

        /// <summary>
        /// Changes the cosine that the base scaling receives according to ApplyApproach.
        /// VelocityComponent squares the cosine, which loses its sign, so Math.Sign restores it:
        /// cos -0.5 is passed as 0.25 and the result is negated. NormalToFace always passes a zero
        /// cosine.
        /// </summary>
        protected override double MultiplyOnCos(double value, double cos)
        {
            switch (ApplyApproach)
            {
                case WindLoadApplyApproach.ProjectedArea:
                    return base.MultiplyOnCos(value, cos);;
                case WindLoadApplyApproach.VelocityComponent:
                    return Math.Sign(cos) * base.MultiplyOnCos(value, cos * cos);
                case WindLoadApplyApproach.NormalToFace:
                    return base.MultiplyOnCos(value, 0);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }


        /// <summary>
        /// Get a plot.
        /// </summary>
        /// <param name="width">Width.</param>
        /// <param name="height">Height.</param>
        /// <returns>Bitmap.</returns>
        public Bitmap GetPlot(int width, int height)
        {
            // Builds an off-screen chart with height on X and pressure or velocity on Y, and
            // renders it into a bitmap of 834 by 496 pixels.
            var myBitmap = new Bitmap(834, 496);
            var chartArea1 = new ChartArea();
            var series1 = new Series();
            var chartAltitude = new ChartEx();
            ((System.ComponentModel.ISupportInitialize)(chartAltitude)).BeginInit();
            chartArea1.AxisX.LabelStyle.Format = "0.000";
            chartArea1.AxisX.MajorGrid.LineColor = System.Drawing.Color.Gray;
            chartArea1.AxisX.MajorGrid.LineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Dot;
            chartArea1.AxisX.Title = SharedResources.Properties.Resources.Wind_Height;
            chartArea1.AxisX.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            chartArea1.AxisX.TitleForeColor = Color.Purple;
            chartArea1.AxisY.LabelStyle.Format = "0";
            chartArea1.AxisY.MajorGrid.LineColor = System.Drawing.Color.Gray;
            chartArea1.AxisY.MajorGrid.LineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Dot;
            // The Y title follows IsInputWindVelocity, because the plotted values are the stored
            // ones and are not converted.
            chartArea1.AxisY.Title = IsInputWindVelocity ? SharedResources.Properties.Resources.Femap_Velocity : SharedResources.Properties.Resources.Report_Pressure;
            chartArea1.AxisY.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            chartArea1.AxisY.TitleForeColor = Color.Purple;

            chartArea1.BorderDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.DashDot;
            chartArea1.CursorX.IsUserSelectionEnabled = true;
            chartArea1.CursorX.LineColor = Color.Purple;
            chartArea1.CursorY.IsUserSelectionEnabled = true;
            chartArea1.CursorY.LineColor = Color.Purple;
            chartArea1.Name = "ChartArea1";
            chartArea1.ShadowColor = System.Drawing.Color.Silver;

            chartAltitude.ChartAreas.Add(chartArea1);
            chartAltitude.Location = new System.Drawing.Point(6, 19);
            chartAltitude.Name = "chartAltitude";
            chartAltitude.Palette = System.Windows.Forms.DataVisualization.Charting.ChartColorPalette.Excel;

            series1.BorderWidth = 2;
            series1.ChartArea = "ChartArea1";
            series1.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            series1.Color = System.Drawing.Color.Black;
            series1.Legend = "LoadTitle";
            series1.MarkerColor = Color.Purple;
            series1.MarkerSize = 6;
            series1.MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
            series1.Name = "Series1";

            chartAltitude.Series.Add(series1);
            chartAltitude.Size = new System.Drawing.Size(834, 496);
            chartAltitude.TabIndex = 11;
            chartAltitude.Text = "ChartEx21";

            // Loops over Coordinates and indexes Pressures, so Pressures must have at least as
            // many entries; each X value is shifted by GroundLevel.
            for (int i = 0; i < Coordinates.Count; i++)
            {
                chartAltitude.Series[0].Points.AddXY(Coordinates[i] + GroundLevel, Pressures[i]);
            }

            chartAltitude.Invalidate();
            // DrawToBitmap renders the chart control straight into the bitmap without showing it
            // on screen.
            chartAltitude.DrawToBitmap(myBitmap, new System.Drawing.Rectangle(0, 0, 834, 496));
            return myBitmap;
        }

        /// <summary>
        /// Averages the node coordinates on VerticalAxis, finds the first adjacent pair of shifted
        /// heights that brackets that average, and interpolates linearly between their values.
        /// Heights must rise from entry to entry for a pair to match; a height equal to a shared
        /// boundary uses the lower segment. With fewer than two heights, or a height outside the
        /// profile, the result is 0. Example: heights 0, 10, 20, values 100, 200, 400, GroundLevel
        /// 5, mean 20 gives shifted segment 15 to 25 and 200 + 5/10 × 200 = 300.
        /// </summary>
        public double GetLinearPressure(IElement element)
        {
            var interestingValue = element.Nodes.Sum(t => Convert.ToDouble(t.Xyz[VerticalAxis]));
            interestingValue = interestingValue / element.Nodes.Count;

            for (var i = 1; i < _coordinates.Count; i++)
            {
                if ((_coordinates[i - 1] + GroundLevel <= interestingValue) && (interestingValue <= _coordinates[i] + GroundLevel))
                {
                    var value = _pressures[i - 1] + (interestingValue - (_coordinates[i - 1] + GroundLevel)) / (_coordinates[i] - _coordinates[i - 1]) * (_pressures[i] - _pressures[i - 1]);

                    // The velocity is interpolated first and then converted, so the pressure
                    // between two heights is not linear in height.
                    if (IsInputWindVelocity)
                    {
                        value = GetPressureFromWindSpeed(value, AirDensity);
                    }

                    return value;
                }
            }

            return 0;
        }
        
        /// <summary>
        /// Dynamic pressure one half times density times velocity squared: 20 with density 1.25
        /// gives 250.
        /// </summary>
        public static double GetPressureFromWindSpeed(double windSpeed, double airDensity)
        {
            return 0.5 * windSpeed * windSpeed * airDensity;
        }

        /// <summary>
        /// Fills a table: five fixed rows, an air density row for velocity input, then a header row
        /// and one row per profile point. Only columns 0 and 1 are filled, whatever
        /// InfoTitles.Length is. Any exception is logged and null is returned.
        /// </summary>
        public override CustomDataTable GetDescriptionTable(IUnitConverterSystem unitConverterSystem = null)
        {
            try
            {
                var table = new CustomDataTable(InfoTitles.Length)
                {
                    ShowRowHeader = false
                };

                for (int i = 0; i < table.ColumnCount; i++)
                {
                    table.ColumnsHeaders[i].Value = InfoTitles[i];
                }
                
                var items = new[]
                {
                    SharedResources.Properties.Resources.FEMLoad_Type,
                    SharedResources.Properties.Resources.Report_Direction,
                    "Vertical Direction",
                    "Ground Level",
                    SharedResources.Properties.Resources.Report_Selection
                };

                var values = new[]
                {
                    EntityTypeDescription,
                    $"({Direction.X:G4}; {Direction.Y:G4}; {Direction.Z:G4})",
                    $"{(ModelInterface.Axis)VerticalAxis}",
                    GroundLevel.ToString("G4", CultureInfo.InvariantCulture),
                    Selection.CountDescription,
                };

                for (int i = 0; i < items.Length; i++)
                {
                    table.AddRow();
                    int rowNumber = table.Rows.Count - 1;
                    table.SetCellValue(rowNumber, 0, items[i]);
                    table.SetCellValue(rowNumber, 1, values[i]);
                }

                if (IsInputWindVelocity)
                {
                    table.AddRow();
                    int rowNumber = table.Rows.Count - 1;
                    table.SetCellValue(rowNumber, 0, "Air Density");
                    table.SetCellValue(rowNumber, 1, AirDensity);
                }

                // An empty profile adds a blank last row. Otherwise the last settings row gets the
                // bottom border before the profile header.
                if (Pressures.Count == 0)
                {
                    table.AddRow();
                }
                else
                {
                    int rowNumber = table.Rows.Count - 1;
                    table.Rows[rowNumber][0].BorderBottom = 8;
                    table.Rows[rowNumber][1].BorderBottom = 8;

                    table.AddRow();
                    rowNumber = table.Rows.Count - 1;
                    table.SetCellValue(rowNumber, 0, SharedResources.Properties.Resources.Wind_Height);
                    table.SetCellValue(rowNumber, 1, IsInputWindVelocity ? SharedResources.Properties.Resources.Femap_Velocity : SharedResources.Properties.Resources.Report_Pressure);

                    // Loops over Pressures and indexes Coordinates; heights are shown without
                    // GroundLevel.
                    for (int i = 0; i < Pressures.Count; i++)
                    {
                        table.AddRow();
                        rowNumber = table.Rows.Count - 1;
                        table.SetCellValue(rowNumber, 0, Coordinates[i]);
                        table.SetCellValue(rowNumber, 1, Pressures[i]);
                    }

                }

                // The final row always gets the closing bottom border, whether it is a profile
                // point or the blank row.
                table.Rows[table.Rows.Count - 1][0].BorderBottom = 8;
                table.Rows[table.Rows.Count - 1][1].BorderBottom = 8;

                return table;
            }
            catch (Exception exception)
            {
                Logger.Log(exception);
            }

            return null;
        }

        /// <summary>
        /// Reads fields in the order Save writes them. Profile points are appended to the existing
        /// lists, so it expects a freshly built instance. The file update number held by the
        /// session decides which later blocks are present.
        /// </summary>
        public override bool LoadData(BinaryReader bReader, IModel model)
        {
            Selection.LoadData(bReader, model);
            // The load set id is tied to this load's Id on every load.
            FemapLoadSetId = Id;
            Direction.X = bReader.ReadDouble();
            Direction.Y = bReader.ReadDouble();
            Direction.Z = bReader.ReadDouble();
            // Skips the placeholder double that Save writes as 0.0 after the direction.
            bReader.ReadDouble();
            var nPoints = bReader.ReadInt32();
            for (var i = 0; i <= nPoints - 1; i++)
            {
                _coordinates.Add(bReader.ReadDouble());
            }

            nPoints = bReader.ReadInt32();
            for (var i = 0; i <= nPoints - 1; i++)
            {
                _pressures.Add(bReader.ReadDouble());
            }

            VerticalAxis = bReader.ReadInt32();

            // Files with update number below 119 leave the Ansys part, velocity flag, air density
            // and apply approach at their current values.
            if (ApplicationSession.GetInstance().UpdateNumberInFile >= 119)
            {
                LoadDataAnsysPart(bReader, model);
                IsInputWindVelocity = bReader.ReadBoolean();
                AirDensity = bReader.ReadDouble();
                ApplyApproach = (WindLoadApplyApproach) bReader.ReadInt32();
            }

            if (ApplicationSession.GetInstance().UpdateNumberInFile >= 138)
            {
                var countDragCoefficientsY = bReader.ReadInt32();
                for (var i = 0; i < countDragCoefficientsY; i++)
                {
                    // Each coefficient gets its type and an element selection bound to this load's
                    // model before reading its own data.
                    var coefficient = new ElementCoefficient(ElementCoefficientType.CwYWind)
                    {
                        Selection = new SelectionRule(Selection.Model, Selection.RecognitionTools,
                            MeshType.Element)
                    };
                    coefficient.LoadData(bReader, Model);
                    DragCoefficientsY.Add(coefficient);
                }

                var countDragCoefficientsZ = bReader.ReadInt32();
                for (var i = 0; i < countDragCoefficientsZ; i++)
                {
                    var coefficient = new ElementCoefficient(ElementCoefficientType.CwZWind)
                    {
                        Selection = new SelectionRule(Selection.Model, Selection.RecognitionTools,
                            MeshType.Element)
                    };
                    coefficient.LoadData(bReader, Model);
                    DragCoefficientsZ.Add(coefficient);
                }

                // Replaces any previously applied ids with those stored in the file.
                AppliedElementIds = new HashSet<int>(bReader.ReadIntList());
            }

            if (ApplicationSession.GetInstance().UpdateNumberInFile >= 142)
            {
                CoefficientSource = (CoefficientSource) bReader.ReadInt32();
            }

            if (ApplicationSession.GetInstance().UpdateNumberInFile >= 159)
            {
                GroundLevel = bReader.ReadDouble();
            }

            return true;
        }

        /// <summary>
        /// Writes every block unconditionally, so a saved file always has the full layout that
        /// LoadData reads at the highest update numbers; the field order must match LoadData.
        /// </summary>
        public override bool Save(BinaryWriter binaryWriter)
        {
            Selection.Save(binaryWriter);
            binaryWriter.Write(Direction.X);
            binaryWriter.Write(Direction.Y);
            binaryWriter.Write(Direction.Z);
            // Placeholder double kept so the layout lines up with the value that LoadData reads
            // and discards.
            binaryWriter.Write(0.0);
            binaryWriter.Write(_coordinates.Count);
            foreach (var t in _coordinates)
            {
                binaryWriter.Write(t);
            }

            binaryWriter.Write(_pressures.Count);
            foreach (var t in _pressures)
            {
                binaryWriter.Write(t);
            }

            binaryWriter.Write(VerticalAxis);
            SaveAnsysPart(binaryWriter);
            binaryWriter.Write(IsInputWindVelocity);
            binaryWriter.Write(AirDensity);
            binaryWriter.Write((int)ApplyApproach);
            binaryWriter.Write(DragCoefficientsY.Count);
            foreach (var coefficient in DragCoefficientsY)
            {
                coefficient.Save(binaryWriter);
            }
            binaryWriter.Write(DragCoefficientsZ.Count);
            foreach (var coefficient in DragCoefficientsZ)
            {
                coefficient.Save(binaryWriter);
            }

            binaryWriter.WriteIntList(AppliedElementIds.ToList());

            binaryWriter.Write((int)CoefficientSource);

            binaryWriter.Write(GroundLevel);

            return true;
        }

        /// <summary>
        /// Получение количества элементов, в области ветровой нагрузки, которые находятся вне области заданной информации о давлении/скорости ветра на высоте
        /// </summary>
        public int GetElementsOutsideAltitude()
        {
            var elementIds = Selection.Items();

            var outsideAltitude = 0;
            foreach (var id in elementIds)
            {
                var element = Model.Elements.GetById(id);
                if(element==null){continue; }

                var interestingValue = element.Nodes.Sum(t => Convert.ToDouble(t.Xyz[VerticalAxis]));
                interestingValue = interestingValue / element.Nodes.Count;

                var bFound = false;
                for (var i = 1; i < _coordinates.Count; i++)
                {
                    if ((_coordinates[i - 1] + GroundLevel <= interestingValue) &&
                        (interestingValue <= _coordinates[i] + GroundLevel))
                    {
                        bFound = true;
                        break;
                    }
                }

                if (bFound == false)
                    outsideAltitude++;
            }

            return outsideAltitude;
        }

        /// <summary>
        /// Returns ids rather than a count, using the same bracket test as
        /// GetElementsOutsideAltitude. Beam checks only line elements, PlateSolid only the other
        /// elements, and All checks every resolved element; a type matching none of these cases
        /// adds nothing.
        /// </summary>
        public List<int> GetGetElementsIdsOutsideAttitudeByType(WindLoadElementsTypeNx type = WindLoadElementsTypeNx.All)
        {
            var elementIds = Selection.Items();

            var listElementsError = new List<int>();
            foreach (var id in elementIds)
            {
                var element = Model.Elements.GetById(id);
                if(element==null){continue; }

                switch (type)
                {
                    case WindLoadElementsTypeNx.Beam:
                        {
                            if (element.IsLineElement)
                            {
                                var interestingValue = element.Nodes.Sum(t => Convert.ToDouble(t.Xyz[VerticalAxis]));
                                interestingValue = interestingValue / element.Nodes.Count;

                                var bFound = false;
                                for (var i = 1; i < _coordinates.Count; i++)
                                {
                                    if ((_coordinates[i - 1] + GroundLevel <= interestingValue) &&
                                        (interestingValue <= _coordinates[i] + GroundLevel))
                                    {
                                        bFound = true;
                                        break;
                                    }
                                }

                                if (bFound == false)
                                    listElementsError.Add(id);
                            }
                        }
                        break;
                    case WindLoadElementsTypeNx.PlateSolid:
                        {
                            if (!element.IsLineElement)
                            {
                                var interestingValue = element.Nodes.Sum(t => Convert.ToDouble(t.Xyz[VerticalAxis]));
                                interestingValue = interestingValue / element.Nodes.Count;

                                var bFound = false;
                                for (var i = 1; i < _coordinates.Count; i++)
                                {
                                    if ((_coordinates[i - 1] + GroundLevel <= interestingValue) &&
                                        (interestingValue <= _coordinates[i] + GroundLevel))
                                    {
                                        bFound = true;
                                        break;
                                    }
                                }

                                if (bFound == false)
                                    listElementsError.Add(id);
                            }
                        }
                        break;
                    case WindLoadElementsTypeNx.All:
                        {
                            var interestingValue = element.Nodes.Sum(t => Convert.ToDouble(t.Xyz[VerticalAxis]));
                            interestingValue = interestingValue / element.Nodes.Count;

                            var bFound = false;
                            for (var i = 1; i < _coordinates.Count; i++)
                            {
                                if ((_coordinates[i - 1] + GroundLevel <= interestingValue) &&
                                    (interestingValue <= _coordinates[i] + GroundLevel))
                                {
                                    bFound = true;
                                    break;
                                }
                            }

                            if (bFound == false)
                                listElementsError.Add(id);
                        }
                        break;
                }
            }

            return listElementsError;
        }
    }
}
