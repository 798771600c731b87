using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using DALTEDOR.Model.Enums;
using ModelInterface;
using ModelInterface.Elements;
using ModelInterface.Fem_Load;
using ModelInterface.Property;
using ModelInterface.Unit_System;
using Common;
using Entity;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Collections.Enums;
using DALTEDOR.FEM;
using DALTEDOR.FEMInterface.Enums;
using DALTEDOR.Model.Selection;
using SharedResources;
using SharedResources.Message;
using SharedResources.Properties;
using NxApi = NxAPI;

namespace DALTEDOR.Model.FemLoads
{
    /// <summary>
    /// manages all data necessary to apply or edit a buoyancy load on the model - class ModelLoad
    /// </summary>
    public class BuoyancyLoad : ComplexFemLoad, IPressureLoad
    {
        #region Fields
        private double _waterLine;

        private static readonly double[] FactorLength = { 1, 1000, 1000 };
        private static readonly double[] FactorMass = { 1, 1, 1000 };

        private readonly List<int> _elementsIds = new List<int>();
        private List<int> _elementUnderPressure = new List<int>();
        private Dictionary<int, ElementPressure> _pressures = new Dictionary<int, ElementPressure>();
        private double _forceX;
        private double _forceY;
        private double _forceZ;
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether to automatically recognize sides.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [automatically recognize sides]; otherwise, <c>false</c>.
        /// </value>
        public bool AutomaticallyRecognizeSides { get; set; }

        /// <summary>
        /// Gets or sets the pressures.
        /// </summary>
        /// <value>
        /// The pressures.
        /// </value>
        public Dictionary<int, ElementPressure> Pressures
        {
            get
            {
                return _pressures;
            }
            set
            {
                _pressures = value;
            }
        }
   
        #endregion

        #region Properties        

        public override bool IsPressureLoad => true;

        /// <summary>
        /// Gets or sets the water line calculation type.
        /// </summary>
        /// <value>
        /// The water line calculation type.
        /// </value>
        public WaterLineCalculationType WaterLineCalculationType { get; set; }

        /// <inheritdoc/>
        public override EntityType EntityType => EntityType.Hydroload;
        
        /// <inheritdoc/>
        public double Density { get; set; }
        /// <inheritdoc/>

        public double WaterLine => WaterLineCalculationType == WaterLineCalculationType.UsePredefinedWaterline ? WaterLineInput : _waterLine;

        /// <inheritdoc/>
        public double WaterLineInput { get; set; }
        /// <inheritdoc/>
        public double Pitch { get; set; }
        /// <inheritdoc/>
        public double Roll { get; set; }
        /// <inheritdoc/>
        public double PredefinedMass { get; set; }
        /// <inheritdoc/>
        public BuoyancyProfile Profile { get; set; }
        #endregion

        #region Overriden Properties

        /// <inheritdoc/>
        public override DaltedorFemLoadType Type => DaltedorFemLoadType.Buoyancy;
        /// <inheritdoc/>
        public override string EntityTypeDescription => Resources.FemLoad_BuoyancyLoad;
        #endregion

        public BuoyancyLoad(IModel model, IRecognitionTools recognitionTools, int id, string title,
            string description = "") : base(model, id, title, description)
        {
            var unitSystem = Model.ProjectSettings.UnitSystem;
            double convertWeight = unitSystem.GetWeightConvertionCoefficientFrom(UnitWeightType.Kilogram);
            double convertLength = unitSystem.GetLengthConvertionCoefficientFrom(UnitLengthType.Meter);
            double convertTime = unitSystem.GetTimeConvertionCoefficientFrom(UnitTimeType.Second);
            double convertDensity = convertWeight / Math.Pow(convertLength, 3);
            double convertGravity = convertLength / Math.Pow(convertTime, 2);
            Density = ApplicationLevel.ApplicationSession.GetInstance().Density * convertDensity;
            PredefinedMass = 0;
            Profile = new BuoyancyProfile(1, "test")
            {
                Gravity = ApplicationLevel.ApplicationSession.GetInstance().Gravity * convertGravity
            };
            Selection = new SelectionRule(model, recognitionTools, MeshType.Element);
            AutomaticallyRecognizeSides = true;
        }

        public BuoyancyLoad(BuoyancyLoad source)
            : base(source.Model, source.Id, source.Title, source.Description)
        {            
            // The copy constructor clones the pressure entries, so the copy and the source do not
            // share ElementPressure objects.
            Selection = (SelectionRule)source.Selection.Clone();
            Profile = (BuoyancyProfile)source.Profile.Clone();
            _waterLine = source.WaterLine;
            AutomaticallyRecognizeSides = source.AutomaticallyRecognizeSides;
            Density = source.Density;
            WaterLineCalculationType = source.WaterLineCalculationType;
            WaterLineInput = source.WaterLineInput;
            Pitch = source.Pitch;
            Roll = source.Roll;
            PredefinedMass = source.PredefinedMass;
            _elementUnderPressure.Clear();
            _elementUnderPressure.AddRange(source._elementUnderPressure);
            _pressures.Clear();
            foreach (var elementPressure in source._pressures)
            {
                _pressures.Add(elementPressure.Key, (ElementPressure)elementPressure.Value.Clone()); 
            }
            _forceX = source._forceX;
            _forceY = source._forceY;
            _forceZ = source._forceZ;
        }

        public override IEntityId Clone()
        {
            return new BuoyancyLoad(this);
        }
       
        /// <inheritdoc/>
        public override void Edit(IEntityId newEntity)
        {
            base.Edit(newEntity);

            if (!(newEntity is BuoyancyLoad criteria)) return;
            // Edit clones the pressure entries, just like the copy constructor.
            this.Selection = criteria.Selection.Clone();
            Profile.CopyValues(criteria.Profile);
            _waterLine = criteria.WaterLine;
            AutomaticallyRecognizeSides = criteria.AutomaticallyRecognizeSides;
            Density = criteria.Density;
            WaterLineCalculationType = criteria.WaterLineCalculationType;
            WaterLineInput = criteria.WaterLineInput;
            Pitch = criteria.Pitch;
            Roll = criteria.Roll;
            PredefinedMass = criteria.PredefinedMass;
            _elementUnderPressure = new List<int>();
            _elementUnderPressure.AddRange(criteria._elementUnderPressure);
            _pressures.Clear();
            foreach (var elementPressure in criteria._pressures)
            {
                _pressures.Add(elementPressure.Key, (ElementPressure)elementPressure.Value.Clone());
            }
            _forceX = criteria._forceX;
            _forceY = criteria._forceY;
            _forceZ = criteria._forceZ;
        }

        /// <inheritdoc/>
        public List<double> GetPressureData(ref List<int> elementIDs)
        {
            var selectedElements = new HashSet<int>(this.Selection.Items());
            var filteredElements = new HashSet<int>(_elementUnderPressure.Where(selectedElements.Contains));
            var filteredPairs = _pressures.Where((pair) => filteredElements.Contains(pair.Key)).ToArray();

            elementIDs = filteredPairs.Select((pair) => pair.Key).ToList();
            var result = filteredPairs.Select((pair) => pair.Value.Pressure).ToList();

            return result;
        }

        public bool IsDirectionEqual(int[,] nconnect)
        {
            // The value is true when the shared edge nodes are adjacent in both elements' node
            // order. The result decides whether a neighbour's side is flipped: elements that run
            // the same way along the shared edge have opposite normals.
            var sameLengthDirection = Math.Abs(nconnect[1, (int)Profile.LengthAxis] - nconnect[0, (int)Profile.LengthAxis]) <= 1;
            var sameAxisDirection = Math.Abs(nconnect[1, (int)Profile.WidthAxis] - nconnect[0, (int)Profile.WidthAxis]) > 1
                ? nconnect[1, (int)Profile.WidthAxis] >= nconnect[0, (int)Profile.WidthAxis]
                : nconnect[1, (int)Profile.WidthAxis] < nconnect[0, (int)Profile.WidthAxis];

            return sameLengthDirection != sameAxisDirection;
        }

        public override bool CreateLoad(bool bringToTop = true)
        {
            return CreateLoad(null);
        }

        private void CalculateElementsCog(int[] elementIds)
        {
            foreach (var id in elementIds)
            {
                var element = Model.Elements.GetById(id);
                if (!_pressures.ContainsKey(id))
                {
                    var pressure = new ElementPressure();
                    pressure.SetParameters(element.Center.Xyz.Round(6));
                    pressure.Side = 1;
                    _pressures.Add(element.Id, pressure);
                }
                else
                {
                    _pressures[id].SetParameters(element.Center.Xyz.Round(6));
                }
            }
        }        

        /// <inheritdoc/>
        public override bool CreateLoad(object status, bool bringToTop = true)
        {
            switch(Context.Get().AppType)
            {
                case AppName.Femap:
                    return CreateLoadFemap(status, bringToTop);
                case AppName.Nx:
                    return CreateLoadSimcenter(status, bringToTop);
                default:
                    return false;
            }
        }

        private bool CreateLoadFemap(object status, bool bringToTop = true)
        {
            var progress = (IProgressCallback)status;
            if (WaterLineCalculationType != WaterLineCalculationType.UsePredefinedWaterline) _waterLine = 0;

            var centerCogCalc = new double[3];
            var cg = new double[3];

            var referenceCriteria = 0.0;
            var pitchCriteria = 0.0;
            var rollCriteria = 0.0;

            var referenceCriteriaPrev = 0.0;
            var pitchCriteriaPrev = 0.0;
            var rollCriteriaPrev = 0.0;

            var referenceCriteriaPrevPrev = 0.0;
            var pitchCriteriaPrevPrev = 0.0;
            var rollCriteriaPrevPrev = 0.0;



            var pitchCriteriaDelta = 0.0;
            var rollCriteriaDelta = 0.0;

            double[] gravityCenter = null;
            int iterationCount = 0;
            var k = 0.0;
            var rollMoment = 0.0;


            var lengthFactorToM = Model.ProjectSettings.UnitSystem.GetLengthConvertionCoefficient(UnitLengthType.Meter);
            double forceFactorToN = Model.ProjectSettings.UnitSystem.GetForceConvertionCoefficient(UnitForceType.Newton);
            try
            {
                CalculateRefPoint();

                cg[(int)Profile.Vertical] = Profile.Gravity * FactorMass[(int)Profile.ModelUnit];
                // A gravity that rounds to zero at one decimal would make every pressure zero, so
                // it falls back to −9.81, scaled by FactorMass for the model unit.
                if (Math.Round(cg[(int)Profile.Vertical], 1).IsZero(0.0000000001))
                {
                    cg[(int)Profile.Vertical] = -9.81 * FactorMass[(int)Profile.ModelUnit];
                }

                // FactorLength and FactorMass are indexed by Profile.ModelUnit, so the enum order
                // must match the three array entries. Density is scaled by mass over length cubed.
                var rho = Density * FactorMass[(int)Profile.ModelUnit] / Math.Pow(FactorLength[(int)Profile.ModelUnit], 3);
                var level = WaterLine * FactorLength[(int)Profile.ModelUnit];
                var mass = PredefinedMass * FactorMass[(int)Profile.ModelUnit];

                // Pitch is entered in degrees with the opposite sign and stored in radians during
                // the iteration. The end of the method converts it back to degrees without
                // restoring the sign.
                Pitch = -1 * Profile.PitchAngle * Math.PI / 180;
                Roll = Profile.RollAngle * Math.PI / 180;

                referenceCriteria = 100 * Profile.Convergence;
                pitchCriteria = 100 * Profile.Convergence;
                rollCriteria = 100 * Profile.Convergence;

                var isFirstCalculation = true;
                _elementsIds.AddRange(GetSelectedPlateElements());
                GetSelectedBeamAndBarElements();

                mass = GetMass(mass, ref gravityCenter).Round(6);

                if (WaterLineCalculationType == WaterLineCalculationType.UsePredefinedMass)
                {
                    gravityCenter = GetCenterForce(mass);
                }

                double[] waveParameters = GetWaveParameters();
                // A non-zero starting angle makes the level relative to the reference point's
                // vertical coordinate, matching the transformation, which subtracts the reference
                // point from every coordinate.
                if (!Pitch.IsZero(1E-10) | !Roll.IsZero(1E-10))
                {
                    level = UpdateLevel(level);
                }

                // Failures while computing element centres are swallowed. Elements without an
                // entry in _pressures are then skipped in the loop.
                try
                {
                    CalculateElementsCog(_elementsIds.ToArray());
                }
                catch (Exception)
                {
                }
                GetElementsListCg(_elementsIds.ToArray(), out _, out var temp);

                var firstCalc2 = level.IsZero(0.0000000001) && !(WaterLineCalculationType == WaterLineCalculationType.UsePredefinedWaterline);
                
                if (firstCalc2)
                {
                    // With no starting waterline, the secant steps for pitch and roll need two
                    // distinct earlier points. Seeding them at 1.1 and 1.2 times one degree gives
                    // a nonzero slope on the first real update while the actual starting angles
                    // stay zero.
                    Pitch = 1 * Math.PI / 180;                    
                    pitchCriteriaPrevPrev = (Pitch) * ( 1.1);
                    pitchCriteriaPrev = (Pitch)* (1.2);

                    Pitch = 0;

                    Roll = 1 * Math.PI / 180;
                    rollCriteriaPrevPrev = (Roll)* (1.1);
                    rollCriteriaPrev = (Roll) * (1.2);
                    Roll = 0;
                }

                if (AutomaticallyRecognizeSides) DefineLoadFaces();
                double referenceCriteriaCheck = referenceCriteria;
                double pitchCriteriaCheck = pitchCriteria;
                double rollCriteriaCheck = rollCriteria;

                double increseLevelM = 0.1 / lengthFactorToM;
                double minCoordinate1;
                double maxCoordinate1;
                GetMinMaxVerticalCoordinate(out minCoordinate1, out maxCoordinate1);

                double[] summedForces = null;

                // Each criterion is squared before it is compared with Convergence. The loop
                // starts at 100 times Convergence so that it always runs at least once, since the
                // square of that value exceeds Convergence when Convergence is above 0.0001.
                while (Math.Pow(referenceCriteria, 2) > Profile.Convergence | Math.Pow(pitchCriteria, 2) > Profile.Convergence | Math.Pow(rollCriteria, 2) > Profile.Convergence)
                {
                    if (progress != null && progress.IsAborting)
                    {
                        Msg.Errors(Resources.CanceledByUser, false);
                        return false;
                    }

                    // The loop stops if every criterion is exactly unchanged from the previous
                    // pass. Without this check, a stalled iteration would run forever, because the
                    // loop condition only tests convergence.
                    if (referenceCriteria == referenceCriteriaCheck && pitchCriteria == pitchCriteriaCheck && rollCriteria == rollCriteriaCheck && !isFirstCalculation)
                    {
                        Msg.Errors(string.Format(Resources.WaterlineCantBeCalculated, EntityTypeIdTitle), true);
                        FemapApp.DeleteFemLoad(Id);
                        return false;
                    }

                    referenceCriteriaCheck = referenceCriteria;
                    pitchCriteriaCheck = pitchCriteria;
                    rollCriteriaCheck = rollCriteria;
                    iterationCount++;



                    var tempLevel = level;
                    if (isFirstCalculation)
                    {
                        if (level.IsZero(0.0000000001) && !(WaterLineCalculationType == WaterLineCalculationType.UsePredefinedWaterline))
                        {
                            // The first guess for the level is the vertical coordinate of the
                            // plate elements' centre of gravity. The 1.01 and 1.02 offsets give
                            // the secant step two distinct earlier points, so the first update
                            // does not divide by zero.
                            level = temp[(int)Profile.Vertical];
                            referenceCriteriaPrev = level * 1.01;
                            tempLevel = level * 1.02;
                            referenceCriteriaPrevPrev = mass * 1.01;
                            firstCalc2 = true;
                        }
                        else
                        {
                            firstCalc2 = false;
                        }
                    }
                    else
                    {
                        // Secant step on the waterline: the previous two levels and the
                        // buoyancy-to-gravity ratios from the previous two passes extrapolate the
                        // level at which buoyancy divided by gravity equals the mass. Index
                        // Vertical + 9 selects the force component of the Femap summed-force array
                        // for the vertical axis.
                        level = tempLevel + (tempLevel - referenceCriteriaPrev) / (summedForces[(int)Profile.Vertical + 9] / 1 / cg[(int)Profile.Vertical] - referenceCriteriaPrevPrev) * (mass - summedForces[(int)Profile.Vertical + 9] / cg[(int)Profile.Vertical]);
                        level = Math.Round(level, 6);
                        // If the level drops below the lowest element centre, no element is wet.
                        // The level is then raised above that minimum in steps that grow by 0.1 m
                        // in model units on each occurrence, so repeated undershoots move the
                        // level further up.
                        if (level < minCoordinate1)
                        {
                            Msg.DefaultMessage(Resources.Buoyancy_WaterlineWarning, false);
                            level = minCoordinate1 + increseLevelM;
                            increseLevelM += 0.1 / lengthFactorToM;
                            Msg.DefaultMessage(string.Format(Resources.TankLoad_LevelIncresed, Convert.ToString(level, CultureInfo.InvariantCulture)), false);
                        }

                        referenceCriteriaPrevPrev = Math.Round(summedForces[(int)Profile.Vertical + 9] / 1 / cg[(int)Profile.Vertical], 6);
                        referenceCriteriaPrev = tempLevel;
                        tempLevel = level;
                        k = GetMoments(k, summedForces, ref rollMoment);
                        if ((k - pitchCriteriaDelta).IsZero(0.0000000001) || k.IsZero(0.0000000001))
                        {
                            Pitch = 0;
                        }
                        else
                        {
                            // Secant step on pitch toward zero moment. The previous two pitch
                            // values and the previous and current moments (pitchCriteriaDelta and
                            // k) are used. When the moment is zero or unchanged, the step would
                            // divide by zero, so pitch resets to zero instead.
                            Pitch = pitchCriteriaPrev + (pitchCriteriaPrev - pitchCriteriaPrevPrev) / (k - pitchCriteriaDelta) * (0 - k);
                        }
                        if (Pitch > 2 * Math.PI)
                        {
                            Pitch = 0;
                        }
                        pitchCriteriaDelta = k;
                        pitchCriteriaPrevPrev = pitchCriteriaPrev;
                        pitchCriteriaPrev = Pitch;

                        if ((rollMoment - rollCriteriaDelta).IsZero(0.0000000001) || rollMoment.IsZero(0.0000000001))
                        {
                            Roll = 0;
                        }
                        else
                        {
                            // Secant step on roll toward zero roll moment. This mirrors the pitch
                            // update, and the same division-by-zero guard applies.
                            Roll = rollCriteriaPrev + (rollCriteriaPrev - rollCriteriaPrevPrev) / (rollMoment - rollCriteriaDelta) * (0 - rollMoment);
                        }
                        if (Roll > 2 * Math.PI)
                        {
                            Roll = 0;
                        }
                        rollCriteriaDelta = rollMoment;
                        rollCriteriaPrevPrev = rollCriteriaPrev;
                        rollCriteriaPrev = Roll;
                    }

                    int id = Id;
                    // The load is deleted and recreated under the same Id on every pass. This
                    // replaces the previous pass's pressures instead of adding to them.
                    FemapApp.DeleteFemLoad(Id);
                    id = FemapApp.PutFemLoad(new FemLoad(id, "", ""), Title).Id;

                    _elementUnderPressure.Clear();

                    foreach (var elementId in _elementsIds)
                    {
                        if (!_pressures.ContainsKey(elementId)) continue;
                        Array.Copy(_pressures[elementId].StartCog, centerCogCalc, 3);
                        if (!Pitch.IsZero(1E-10) | !Roll.IsZero(1E-10) || Profile.WaveInfluence)
                        {
                            CoordinateTransformation(ref centerCogCalc, Pitch, Roll, waveParameters, Profile.WaveInfluence);
                            centerCogCalc = centerCogCalc.Round(6);
                        }
                        // Only elements whose transformed centre lies at or below the level
                        // receive pressure. The pressure is hydrostatic: rho·(−g)·depth. For
                        // example, with rho = 1025, g = −9.81 and a depth of 2, the pressure is
                        // about 20110.
                        if (!(centerCogCalc[(int)Profile.Vertical] <= level)) continue;
                        _elementUnderPressure.Add(elementId);
                        _pressures[elementId].Pressure = rho * -1 * cg[(int)Profile.Vertical] * (level - centerCogCalc[(int)Profile.Vertical]);
                        for (int i = 0; i <= 2; i++)
                        {
                            _pressures[elementId].Cog[i] = centerCogCalc[i];
                        }
                    }
                   
                    // ElementAt inside the loop makes this quadratic in the number of pressures.
                    // It rounds every stored pressure, including those of elements that are now
                    // dry, which keep their last value.
                    for(int i=0; i<_pressures.Count;i++)
                    {
                        _pressures.ElementAt(i).Value.Pressure = _pressures.ElementAt(i).Value.Pressure.Round(6);
                    }

                    // Femap PutLoadMesh arrays use a fixed stride: the face side goes at every
                    // third nconnect entry and the pressure at every fifth load entry. Code 42 is
                    // the load type passed for the plate pressures.
                    var nconnect = new int[4 * _elementUnderPressure.Count];
                    var load = new double[5 * _elementUnderPressure.Count];
                    var surface = new int[5 * _elementUnderPressure.Count];
                    for (int i = 0; i <= _elementUnderPressure.Count - 1; i++)
                    {
                        nconnect[3 * i] = _pressures[_elementUnderPressure[i]].Side;
                        load[5 * i] = _pressures[_elementUnderPressure[i]].Pressure;
                    }

                    FemapApp.PutLoadMesh(Id, _elementUnderPressure.ToArray(), 42, nconnect, load, surface);
                    ApplyBuoyancyToLineElements(level, rho, cg);
                    
                    FemapApp.GetAllSummedForces(_elementUnderPressure.ToArray(), gravityCenter, out summedForces);
                    summedForces = summedForces.Round(3);
                    var tempCrit = summedForces[(int)Profile.Vertical + 9];

                    // A negative vertical sum means the pressures act on the wrong faces. When
                    // sides are recognised automatically, every side is flipped and the load is
                    // re-applied. Otherwise, this fails only on a pass where the level was
                    // estimated.
                    if (tempCrit < 0)
                    {
                        if (AutomaticallyRecognizeSides)
                        {
                            FemapApp.DeleteFemLoad(Id);
                            id = FemapApp.PutFemLoad(new FemLoad(id, "", ""), Title).Id;

                            // All entries in _pressures are flipped, not just those currently
                            // under pressure, so that later passes keep the corrected orientation.
                            foreach (var pair in _pressures)
                            {
                                pair.Value.Side = GetOppositeFace(pair.Value.Side); 
                            }
                            
                            for (int i = 0; i <= _elementUnderPressure.Count - 1; i++)
                            {
                                nconnect[3 * i] = _pressures[_elementUnderPressure[i]].Side;
                            }
                            FemapApp.PutLoadMesh(Id, _elementUnderPressure.ToArray(), 42, nconnect, load, surface);
                            ApplyBuoyancyToLineElements(level, rho, cg);
                        }
                        else
                        {
                            if (firstCalc2)
                            {
                                Msg.Errors(Resources.Buoyancy_SumOfAppliedNegative, true);
                                return false;
                            }
                        }
                    }

                    FemapApp.GetAllSummedForces(_elementUnderPressure.ToArray(), gravityCenter, out summedForces);
                    summedForces = summedForces.Round(3);
                    referenceCriteria = summedForces[(int)Profile.Vertical + 9] - mass * cg[(int)Profile.Vertical];
                    pitchCriteria = GetPitchAndRollDifference(pitchCriteria, summedForces, ref rollCriteria);
                    ShowInfoMessage(iterationCount, referenceCriteria, level, pitchCriteria, rollCriteria);
                    _forceX = summedForces[9].Round(2);
                    _forceY = summedForces[10].Round(2);
                    _forceZ = summedForces[11].Round(2);
                    // The criteria are converted to N and N·m after the info message is shown, so
                    // the message reports model units while the convergence test uses SI-scaled
                    // values.
                    referenceCriteria *= forceFactorToN;
                    pitchCriteria *= forceFactorToN * lengthFactorToM;
                    rollCriteria *= forceFactorToN * lengthFactorToM;

                    // With zero mass, or with a fixed starting level (firstCalc2 false), the
                    // criteria are zeroed. That means only a single pass runs in those cases.
                    if (mass.IsZero(0.0000000001) || !firstCalc2)
                    {
                        rollCriteria = 0;
                        pitchCriteria = 0;
                        referenceCriteria = 0;
                    }
                    isFirstCalculation = false;
                }

                // The level is converted back to model units and the angles back to degrees, so
                // after a run Pitch and Roll hold degrees even though they held radians during the
                // iteration.
                _waterLine = level / FactorLength[(int)Profile.ModelUnit];
                Pitch = Pitch * 180 / Math.PI;
                Roll = Roll * 180 / Math.PI;

                Msg.DefaultMessage(string.Format(Resources.ObjectCreated, EntityTypeIdTitle), false);
            }
            catch (Exception)
            {
                Msg.Errors(string.Format(Resources.CreateObjectFailed, EntityTypeIdTitle), false);
                return false;
            }
            finally
            {
                // _elementsIds is cleared on every exit, including aborts and errors, so the next
                // run starts from a fresh selection.
                _elementsIds.Clear();
            }
            base.CreateLoad();
            return true;
        }

        private bool CreateLoadSimcenter(object status, bool bringToTop = true)
        {
            var progress = (IProgressCallback)status;
            if (WaterLineCalculationType != WaterLineCalculationType.UsePredefinedWaterline) _waterLine = 0;

            var centerCogCalc = new double[3];
            var cg = new double[3];

            var referenceCriteria = 0.0;
            var pitchCriteria = 0.0;
            var rollCriteria = 0.0;

            var referenceCriteriaPrev = 0.0;
            var pitchCriteriaPrev = 0.0;
            var rollCriteriaPrev = 0.0;

            var referenceCriteriaPrevPrev = 0.0;
            var pitchCriteriaPrevPrev = 0.0;
            var rollCriteriaPrevPrev = 0.0;

            var pitchCriteriaDelta = 0.0;
            var rollCriteriaDelta = 0.0;

            double[] gravityCenter = null;
            int iterationCount = 0;
            var k = 0.0;
            var rollMoment = 0.0;

            NxApi.NxApplication nxApp = Context.Get().FemApp<NxApi.NxApplication>();

            var lengthFactorToM = Model.ProjectSettings.UnitSystem.GetLengthConvertionCoefficient(UnitLengthType.Meter);
            double forceFactorToN = Model.ProjectSettings.UnitSystem.GetForceConvertionCoefficient(UnitForceType.Newton);
            try
            {
                CalculateRefPoint();

                cg[(int)Profile.Vertical] = Profile.Gravity * FactorMass[(int)Profile.ModelUnit];
                if (Math.Round(cg[(int)Profile.Vertical], 1).IsZero(0.0000000001))
                {
                    cg[(int)Profile.Vertical] = -9.81 * FactorMass[(int)Profile.ModelUnit];
                }

                var rho = Density * FactorMass[(int)Profile.ModelUnit] / Math.Pow(FactorLength[(int)Profile.ModelUnit], 3);
                var level = WaterLine * FactorLength[(int)Profile.ModelUnit];
                var mass = PredefinedMass * FactorMass[(int)Profile.ModelUnit];

                Pitch = -1 * Profile.PitchAngle * Math.PI / 180;
                Roll = Profile.RollAngle * Math.PI / 180;

                referenceCriteria = 100 * Profile.Convergence;
                pitchCriteria = 100 * Profile.Convergence;
                rollCriteria = 100 * Profile.Convergence;

                var isFirstCalculation = true;
                _elementsIds.AddRange(GetSelectedPlateElements());
                GetSelectedBeamAndBarElements();

                mass = GetMass(mass, ref gravityCenter).Round(6);

                if (WaterLineCalculationType == WaterLineCalculationType.UsePredefinedMass)
                {
                    gravityCenter = GetCenterForce(mass);
                }

                double[] waveParameters = GetWaveParameters();
                if (!Pitch.IsZero(1E-10) | !Roll.IsZero(1E-10))
                {
                    level = UpdateLevel(level);
                }

                try
                {
                    CalculateElementsCog(_elementsIds.ToArray());
                }
                catch (Exception)
                {
                }
                GetElementsListCg(_elementsIds.ToArray(), out _, out var temp);

                var firstCalc2 = level.IsZero(0.0000000001) && !(WaterLineCalculationType == WaterLineCalculationType.UsePredefinedWaterline);
                
                if (firstCalc2)
                {
                    Pitch = 1 * Math.PI / 180;                    
                    pitchCriteriaPrevPrev = (Pitch) * ( 1.1);
                    pitchCriteriaPrev = (Pitch)* (1.2);

                    Pitch = 0;

                    Roll = 1 * Math.PI / 180;
                    rollCriteriaPrevPrev = (Roll)* (1.1);
                    rollCriteriaPrev = (Roll) * (1.2);
                    Roll = 0;
                }

                if (AutomaticallyRecognizeSides) DefineLoadFaces();
                double referenceCriteriaCheck = referenceCriteria;
                double pitchCriteriaCheck = pitchCriteria;
                double rollCriteriaCheck = rollCriteria;

                double increseLevelM = 0.1 / lengthFactorToM;
                double minCoordinate1;
                double maxCoordinate1;
                GetMinMaxVerticalCoordinate(out minCoordinate1, out maxCoordinate1);

                double[] summedForces = null;

                while (Math.Pow(referenceCriteria, 2) > Profile.Convergence | Math.Pow(pitchCriteria, 2) > Profile.Convergence | Math.Pow(rollCriteria, 2) > Profile.Convergence)
                {
                    if (progress != null && progress.IsAborting)
                    {
                        Msg.Errors(Resources.CanceledByUser, false);
                        return false;
                    }

                    if (referenceCriteria == referenceCriteriaCheck && pitchCriteria == pitchCriteriaCheck && rollCriteria == rollCriteriaCheck && !isFirstCalculation)
                    {
                        Msg.Errors(string.Format(Resources.WaterlineCantBeCalculated, EntityTypeIdTitle), true);
                        nxApp.RemovePressureFemLoad(Title, false);
                        return false;
                    }

                    referenceCriteriaCheck = referenceCriteria;
                    pitchCriteriaCheck = pitchCriteria;
                    rollCriteriaCheck = rollCriteria;
                    iterationCount++;



                    var tempLevel = level;
                    if (isFirstCalculation)
                    {
                        if (level.IsZero(0.0000000001) && !(WaterLineCalculationType == WaterLineCalculationType.UsePredefinedWaterline))
                        {
                            level = temp[(int)Profile.Vertical];
                            referenceCriteriaPrev = level * 1.01;
                            tempLevel = level * 1.02;
                            referenceCriteriaPrevPrev = mass * 1.01;
                            firstCalc2 = true;
                        }
                        else
                        {
                            firstCalc2 = false;
                        }
                    }
                    else
                    {
                        // Same secant step as in the Femap path, except the Simcenter sum array
                        // holds the forces at indices 0 to 2, so the vertical force is read
                        // without the +9 offset.
                        level = tempLevel + (tempLevel - referenceCriteriaPrev) / (summedForces[(int)Profile.Vertical] / 1 / cg[(int)Profile.Vertical] - referenceCriteriaPrevPrev) * (mass - summedForces[(int)Profile.Vertical] / cg[(int)Profile.Vertical]);
                        level = Math.Round(level, 6);
                        if (level < minCoordinate1)
                        {
                            Msg.DefaultMessage(Resources.Buoyancy_WaterlineWarning, false);
                            level = minCoordinate1 + increseLevelM;
                            increseLevelM += 0.1 / lengthFactorToM;
                            Msg.DefaultMessage(string.Format(Resources.TankLoad_LevelIncresed, Convert.ToString(level, CultureInfo.InvariantCulture)), false);
                        }

                        referenceCriteriaPrevPrev = Math.Round(summedForces[(int)Profile.Vertical] / 1 / cg[(int)Profile.Vertical], 6);
                        referenceCriteriaPrev = tempLevel;
                        tempLevel = level;
                        k = GetMoments(k, summedForces, ref rollMoment);
                        if ((k - pitchCriteriaDelta).IsZero(0.0000000001) || k.IsZero(0.0000000001))
                        {
                            Pitch = 0;
                        }
                        else
                        {
                            Pitch = pitchCriteriaPrev + (pitchCriteriaPrev - pitchCriteriaPrevPrev) / (k - pitchCriteriaDelta) * (0 - k);
                        }
                        if (Pitch > 2 * Math.PI)
                        {
                            Pitch = 0;
                        }
                        pitchCriteriaDelta = k;
                        pitchCriteriaPrevPrev = pitchCriteriaPrev;
                        pitchCriteriaPrev = Pitch;

                        if ((rollMoment - rollCriteriaDelta).IsZero(0.0000000001) || rollMoment.IsZero(0.0000000001))
                        {
                            Roll = 0;
                        }
                        else
                        {
                            Roll = rollCriteriaPrev + (rollCriteriaPrev - rollCriteriaPrevPrev) / (rollMoment - rollCriteriaDelta) * (0 - rollMoment);
                        }
                        if (Roll > 2 * Math.PI)
                        {
                            Roll = 0;
                        }
                        rollCriteriaDelta = rollMoment;
                        rollCriteriaPrevPrev = rollCriteriaPrev;
                        rollCriteriaPrev = Roll;
                    }

                    nxApp.RemovePressureFemLoad(Title, false);

                    _elementUnderPressure.Clear();

                    foreach (var elementId in _elementsIds)
                    {
                        if (!_pressures.ContainsKey(elementId)) continue;
                        Array.Copy(_pressures[elementId].StartCog, centerCogCalc, 3);
                        if (!Pitch.IsZero(1E-10) | !Roll.IsZero(1E-10) || Profile.WaveInfluence)
                        {
                            CoordinateTransformation(ref centerCogCalc, Pitch, Roll, waveParameters, Profile.WaveInfluence);
                            centerCogCalc = centerCogCalc.Round(6);
                        }
                        if (!(centerCogCalc[(int)Profile.Vertical] <= level)) continue;
                        _elementUnderPressure.Add(elementId);
                        _pressures[elementId].Pressure = rho * -1 * cg[(int)Profile.Vertical] * (level - centerCogCalc[(int)Profile.Vertical]);
                        for (int i = 0; i <= 2; i++)
                        {
                            _pressures[elementId].Cog[i] = centerCogCalc[i];
                        }
                    }

                    List<int> sideId = new List<int>();
                    List<double> preasureValue = new List<double>();
                    List<double[]> coords = new List<double[]>();
                    for (int i = 0; i < _elementUnderPressure.Count; i++)
                    {
                        int elementId = _elementUnderPressure[i];
                        IElement element = Model.Elements.GetById(elementId);
                        // For shells, side 2 is sent as side 1 with the stored sign. All other
                        // sides are sent with the sign inverted.
                        if (element.IsShellElement && _pressures[elementId].Side == 2)
                        {
                            sideId.Add(1);
                            preasureValue.Add(_pressures[elementId].Pressure);
                        }
                        else
                        {
                            sideId.Add(_pressures[elementId].Side);
                            preasureValue.Add(-1 * _pressures[elementId].Pressure);
                        }
                        coords.Add(element.GetCenterArray.Round(6));
                    }
                    for (int i = 0; i < preasureValue.Count; i++)
                    {
                        preasureValue[i] = preasureValue[i].Round(6);
                    }
                    nxApp.PutPlateSolidPressureFemLoads(_elementUnderPressure.ToArray(), sideId.ToArray(), preasureValue.ToArray(), Id, Title, coords);

                    summedForces = nxApp.GetAllSumOfForces(Id, gravityCenter).Round(3);
                    var tempCrit = summedForces[(int)Profile.Vertical];

                    if (tempCrit < 0)
                    {
                        if (AutomaticallyRecognizeSides)
                        {
                            nxApp.RemovePressureFemLoad(Title, false);
                            // Simcenter corrects the orientation by negating the values instead of
                            // swapping faces, because shell side 2 was already mapped to side 1
                            // with its sign inverted.
                            for(int i = 0; i < preasureValue.Count; i++)
                            {
                                preasureValue[i] = -1 * preasureValue[i];
                            }
                            nxApp.PutPlateSolidPressureFemLoads(_elementUnderPressure.ToArray(), sideId.ToArray(), preasureValue.ToArray(), Id, Title, coords);
                        }
                        else
                        {
                            if (firstCalc2)
                            {
                                Msg.Errors(Resources.Buoyancy_SumOfAppliedNegative, true);
                                return false;
                            }
                        }
                    }

                    summedForces = nxApp.GetAllSumOfForces(Id, gravityCenter).Round(3);
                    referenceCriteria = summedForces[(int)Profile.Vertical] - mass * cg[(int)Profile.Vertical];
                    pitchCriteria = GetPitchAndRollDifference(pitchCriteria, summedForces, ref rollCriteria);
                    ShowInfoMessage(iterationCount, referenceCriteria, level, pitchCriteria, rollCriteria);
                    _forceX = summedForces[0].Round(2);
                    _forceY = summedForces[1].Round(2);
                    _forceZ = summedForces[2].Round(2);
                    referenceCriteria *= forceFactorToN;
                    pitchCriteria *= forceFactorToN * lengthFactorToM;
                    rollCriteria *= forceFactorToN * lengthFactorToM;

                    if (mass.IsZero(0.0000000001) || !firstCalc2)
                    {
                        rollCriteria = 0;
                        pitchCriteria = 0;
                        referenceCriteria = 0;
                    }
                    isFirstCalculation = false;
                }

                _waterLine = level / FactorLength[(int)Profile.ModelUnit];
                Pitch = Pitch * 180 / Math.PI;
                Roll = Roll * 180 / Math.PI;

                Msg.DefaultMessage(string.Format(Resources.ObjectCreated, EntityTypeIdTitle), false);
            }
            catch (Exception)
            {
                Msg.Errors(string.Format(Resources.CreateObjectFailed, EntityTypeIdTitle), false);
                return false;
            }
            finally
            {
                _elementsIds.Clear();
            }
            base.CreateLoad();
            return true;
        }

        /// <summary>
        /// The overall centre is the force-weighted mean of the model and all tank loads. A total
        /// force of zero gives NaN or infinity.
        /// </summary>
        private CoGAndForce GetOveralCoGAndForce(double[] modelCog, double modelGravityForce)
        {
            var tankLoadCogs = GetListOfAllTanksLoadCog();
            var overalCog = new double[3];

            for (int i = 0; i < 3; i++)
            {
                overalCog[i] = modelCog[i] * modelGravityForce;
            }

            double overalForce = modelGravityForce;

            foreach (var tankLoad in tankLoadCogs)
            {
                overalForce += tankLoad.Force;

                for (int i = 0; i < 3; i++)
                {
                    overalCog[i] += tankLoad.Force * tankLoad.CoG[i];
                }
            }

            for (int i = 0; i < 3; i++)
                overalCog[i] /= overalForce;

            return new CoGAndForce(overalCog, overalForce);
        }

        private List<CoGAndForce> GetListOfAllTanksLoadCog()
        {
            var cogForceForEachTank = new List<CoGAndForce>();

            foreach (var loads in Model.FemapLoads)
            {
                if (!(loads is TankBallastLoad tankBallastLoad)) continue;
                cogForceForEachTank.Add(CalculateTankLoadCog(tankBallastLoad));
            }

            return cogForceForEachTank;
        }

        /// <summary>
        /// Only vertical components are summed. A tank with no face elements gives 0/0 for its
        /// centre.
        /// </summary>
        private CoGAndForce CalculateTankLoadCog(TankBallastLoad tankBallastLoad)
        {
            double forceLoad = 0.0;
            double[] cogForAllElements = new double[3];
            foreach (var element in tankBallastLoad.Pressures)
            {
                var elementId = element.Key;
                var pressure = element.Value.Pressure;

                var findedElement = Model.Elements.GetById(elementId) as IFaceElement;
                if (findedElement == null) continue;

                var centerCog = new double[] { findedElement.Center.X, findedElement.Center.Y, findedElement.Center.Z };

                var facheArea = findedElement.CalculateArea();
                var force = pressure * facheArea;
                var normalDirection = findedElement.NormalToFace(element.Value.Side);
                var actingForce = new double[] { force * normalDirection[0], force * normalDirection[1], force * normalDirection[2] };
                for (int i = 0; i < 3; i++)
                {
                    cogForAllElements[i] += centerCog[i] * actingForce[(int)Profile.Vertical];
                }
                
                forceLoad += actingForce[(int)Profile.Vertical];
            }
            
            for (int i = 0; i < 3; i++)
            {
                cogForAllElements[i] = cogForAllElements[i] / forceLoad;
            }
            return new CoGAndForce(cogForAllElements,forceLoad);
        }

        private void CalculateRefPoint()
        {
            if (!Profile.AutomaticallyCalculateReferencePoint) return;
            Model.GetSelectionMinMax(Selection.Items(), out var lowerLeft, out var upperRigth);
            for (int i = 0; i <= 2; i++)
            {
                Profile.ReferencePoint[i] = ((upperRigth[i] + lowerLeft[i]) / 2).Round(6);
            }
            // The reference point is the midpoint of the selection box horizontally and its lowest
            // point vertically.
            Profile.ReferencePoint[(int)Profile.Vertical] = lowerLeft[(int)Profile.Vertical];
        }

        private void ShowInfoMessage(int iterationCount, double forceDifference, double waterLineLevel, double pitchDifference, double rollDifference)
        {
            Msg.DefaultMessage(Resources.Iteration + " " + iterationCount + "\t Fz " + Model.ProjectSettings.UnitSystem.ForceUnitDescription + " = " + Math.Round(forceDifference, 3) +
                "\t " + Resources.Waterline + Model.ProjectSettings.UnitSystem.LengthDescription + ": " + Math.Round(waterLineLevel, 3) + "\t Mx " + Model.ProjectSettings.UnitSystem.GetUnitsDescription(UnitsType.Moment, false) + " = " + Math.Round(pitchDifference, 3) + "\t " + Resources.Buoyancy_Pitch +
                ": " + Math.Round(Pitch, 4) + "\t My " + Model.ProjectSettings.UnitSystem.GetUnitsDescription(UnitsType.Moment, false) + " = " + Math.Round(rollDifference, 3) + "\t " + Resources.Buoyancy_Roll + ": " + Math.Round(Roll, 4), false);
        }

        /// <summary>
        /// This returns the moment about the width axis as pitch and writes the moment about the
        /// length axis to mx2. Femap moments sit at indices 12 to 14 and Simcenter moments at 3 to
        /// 5, and the vertical and length axes pick the pair. An unlisted axis pair leaves the
        /// input values unchanged.
        /// </summary>
        private double GetMoments(double my2, double[] summedForces, ref double mx2)
        {
            switch (Context.Get().AppType)
            {
                case AppName.Femap:
                    switch (Profile.Vertical)
                    {
                        case Axis.X:
                            switch (Profile.LengthAxis)
                            {
                                case Axis.Y:
                                    my2 = summedForces[13];
                                    mx2 = summedForces[14];
                                    break;
                                case Axis.Z:
                                    my2 = summedForces[14];
                                    mx2 = summedForces[13];
                                    break;
                            }
                            break;
                        case Axis.Y:
                            switch (Profile.LengthAxis)
                            {
                                case Axis.X:
                                    my2 = summedForces[12];
                                    mx2 = summedForces[14];
                                    break;
                                case Axis.Z:
                                    my2 = summedForces[14];
                                    mx2 = summedForces[12];
                                    break;
                            }
                            break;
                        case Axis.Z:
                            switch (Profile.LengthAxis)
                            {
                                case Axis.Y:
                                    my2 = summedForces[12];
                                    mx2 = summedForces[13];
                                    break;
                                case Axis.X:
                                    my2 = summedForces[13];
                                    mx2 = summedForces[12];
                                    break;
                            };
                            break;
                    }
                    break;
                case AppName.Nx:
                    switch (Profile.Vertical)
                    {
                        case Axis.X:
                            switch (Profile.LengthAxis)
                            {
                                case Axis.Y:
                                    my2 = summedForces[4];
                                    mx2 = summedForces[5];
                                    break;
                                case Axis.Z:
                                    my2 = summedForces[5];
                                    mx2 = summedForces[4];
                                    break;
                            }
                            break;
                        case Axis.Y:
                            switch (Profile.LengthAxis)
                            {
                                case Axis.X:
                                    my2 = summedForces[3];
                                    mx2 = summedForces[5];
                                    break;
                                case Axis.Z:
                                    my2 = summedForces[5];
                                    mx2 = summedForces[3];
                                    break;
                            }
                            break;
                        case Axis.Z:
                            switch (Profile.LengthAxis)
                            {
                                case Axis.Y:
                                    my2 = summedForces[3];
                                    mx2 = summedForces[4];
                                    break;
                                case Axis.X:
                                    my2 = summedForces[4];
                                    mx2 = summedForces[3];
                                    break;
                            };
                            break;
                    }
                    break;
            }
            return my2;
        }

        /// <summary>
        /// This uses the same index mapping as GetMoments and yields the pitch and roll moment
        /// residuals used as criteria.
        /// </summary>
        private double GetPitchAndRollDifference(double pitchDifference, double[] summedForces, ref double rollDifference)
        {
            switch (Context.Get().AppType)
            {
                case AppName.Nx:
                    switch (Profile.Vertical)
                    {
                        case Axis.X:
                            switch (Profile.LengthAxis)
                            {
                                case Axis.Y:
                                    pitchDifference = summedForces[4];
                                    rollDifference = summedForces[5];
                                    break;
                                case Axis.Z:
                                    pitchDifference = summedForces[5];
                                    rollDifference = summedForces[4];
                                    break;
                            }
                            break;
                        case Axis.Y:
                            switch (Profile.LengthAxis)
                            {
                                case Axis.X:
                                    pitchDifference = summedForces[3];
                                    rollDifference = summedForces[5];
                                    break;
                                case Axis.Z:
                                    pitchDifference = summedForces[5];
                                    rollDifference = summedForces[3];
                                    break;
                            }
                            break;
                        case Axis.Z:
                            switch (Profile.LengthAxis)
                            {
                                case Axis.Y:
                                    pitchDifference = summedForces[3];
                                    rollDifference = summedForces[4];
                                    break;
                                case Axis.X:
                                    pitchDifference = summedForces[4];
                                    rollDifference = summedForces[3];
                                    break;
                            };
                            break;
                    }
                    break;
                case AppName.Femap:
                    switch (Profile.Vertical)
                    {
                        case Axis.X:
                            switch (Profile.LengthAxis)
                            {
                                case Axis.Y:
                                    pitchDifference = summedForces[13];
                                    rollDifference = summedForces[14];
                                    break;
                                case Axis.Z:
                                    pitchDifference = summedForces[14];
                                    rollDifference = summedForces[13];
                                    break;
                            }
                            break;
                        case Axis.Y:
                            switch (Profile.LengthAxis)
                            {
                                case Axis.X:
                                    pitchDifference = summedForces[12];
                                    rollDifference = summedForces[14];
                                    break;
                                case Axis.Z:
                                    pitchDifference = summedForces[14];
                                    rollDifference = summedForces[12];
                                    break;
                            }
                            break;
                        case Axis.Z:
                            switch (Profile.LengthAxis)
                            {
                                case Axis.Y:
                                    pitchDifference = summedForces[12];
                                    rollDifference = summedForces[13];
                                    break;
                                case Axis.X:
                                    pitchDifference = summedForces[13];
                                    rollDifference = summedForces[12];
                                    break;
                            };
                            break;
                    }
                    break;
            }
            return pitchDifference;
        }

        private int[] GetLineElementsUnderBuoyancy(double waterLineLevel)
        {
            var elementIds = GetSelectedBeamAndBarElements();
            List<int> underPressureElementIdsList = new List<int>();
            
            for (int i = 0; i <= elementIds.Count() - 1; i++)
            {
                int elementId = elementIds[i];
                var element = Model.Elements.GetById(elementId);

                if (element == null)
                    continue;
  
                if (element.GetCenterArray[(int)Profile.Vertical] <= waterLineLevel)
                {
                    underPressureElementIdsList.Add(element.Id);
                }
            }

            return underPressureElementIdsList.ToArray();
        }

        private void ApplyBuoyancyToLineElements(double waterLineLevel, double rho, double[] gravity)
        {
            int[] underBuoyancyLineElements = GetLineElementsUnderBuoyancy(waterLineLevel);
            List<int> lineBuoyancyNodeIds = new List<int>();
            List<double> lineBuoyancyNodeForces = new List<double>();
            if (underBuoyancyLineElements.Length == 0)
                return;

            foreach (var element in underBuoyancyLineElements)
            {
                var beamElement = Model.Elements.GetById(element) as ILineElement;
                if (beamElement == null)
                {
                    continue;
                }

                foreach (var node in beamElement.Nodes)
                {
                    lineBuoyancyNodeIds.Add(node.Id);
                    // A wet line element adds buoyancy of rho·g·area·length, split equally between
                    // its nodes. An element without a line property contributes zero.
                    lineBuoyancyNodeForces.Add(- 1 * rho * gravity[(int)Profile.Vertical] *((beamElement.Property as ILineProperty)?.Area ?? 0)* beamElement.Length / beamElement.Nodes.Count);
                }

            }

            if (lineBuoyancyNodeIds.Count == 0)
                return;

            // Forces are summed into an array indexed by node id, so the size grows with the
            // largest id. Nodes whose total is zero are dropped.
            var forceOnNodes = new double[lineBuoyancyNodeIds.Max() + 1];
            for (int i = 0; i < lineBuoyancyNodeIds.Count; i++)
            {
                forceOnNodes[lineBuoyancyNodeIds[i]] += lineBuoyancyNodeForces[i];
            }

            lineBuoyancyNodeIds.Clear();
            lineBuoyancyNodeForces.Clear();

            for (int i = 0; i < forceOnNodes.Count(); i++)
            {
                if (forceOnNodes[i].IsZero(0.0000000001))
                    continue;

                lineBuoyancyNodeIds.Add(i);
                lineBuoyancyNodeForces.Add(forceOnNodes[i]);
            }
            var nconnect = new int[4 * lineBuoyancyNodeIds.Count];
            var load = new double[5 * lineBuoyancyNodeIds.Count];
            var surface = new int[5 * lineBuoyancyNodeIds.Count];
            for (int i = 0; i < lineBuoyancyNodeIds.Count; i++)
            {
                load[5 * i + (int)Profile.Vertical] = lineBuoyancyNodeForces[i];
            }

            // Code 1 is the load type for nodal forces. The force goes in the vertical slot of
            // each five-wide load entry.
            FemapApp.PutLoadMesh(Id, lineBuoyancyNodeIds.ToArray(), 1, nconnect, load, surface);
        }

        private double UpdateLevel(double level)
        {
            return level - Profile.ReferencePoint[(int)Profile.Vertical];
        }

        private double[] GetWaveParameters()
        {
            var value = new double[4];
            value[0] = Profile.WaveHeight * FactorLength[(int)Profile.ModelUnit];
            value[1] = Profile.WaveLength * FactorLength[(int)Profile.ModelUnit];
            value[2] = Profile.WaveAngle * Math.PI / 180;
            value[3] = Profile.WavePhase * Math.PI / 180;
            return value;
        }

        private void GetElementsListCg(int[] elementIDs, out double structMass, out double[] centerOfGravity)
        {
            var value = Context.Get().FemApplication().CalculateMassAndCog(elementIDs);
            structMass = value.TotalMass.Round(6);
            centerOfGravity = value.Cog.Xyz.Round(6);
        }

        /// <summary>
        /// The coordinate is rotated about the reference point by pitch and roll. The rotation form
        /// depends on the vertical and length axes and on whether the waterline was predefined. The
        /// result is relative to the reference point, not restored to model coordinates.
        /// </summary>
        private void CoordinateTransformation(ref double[] coord, double pitch, double roll, double[] wave, bool waveInfluence)
        {
            var lcoord = new double[3];
            var waveInfluenceRepresentation = 0.0;

            for (int i = 0; i <= 2; i++)
            {
                lcoord[i] = coord[i] - Profile.ReferencePoint[i];
            }

            if (WaterLineCalculationType != WaterLineCalculationType.UsePredefinedWaterline)
            {
                if (Profile.Vertical == Axis.Z)
                {
                    if (Profile.LengthAxis == Axis.X)
                    {
                        coord[0] = Math.Cos(pitch) * lcoord[0] - Math.Sin(pitch) * Math.Sin(roll) * lcoord[1] - Math.Sin(pitch) * Math.Cos(roll) * lcoord[2];
                        coord[1] = Math.Cos(roll) * lcoord[1] - Math.Sin(roll) * lcoord[2];
                        coord[2] = Math.Sin(pitch) * lcoord[0] + Math.Cos(pitch) * Math.Sin(roll) * lcoord[1] + Math.Cos(pitch) * Math.Cos(roll) * lcoord[2];
                    }
                    else if (Profile.LengthAxis == Axis.Y)
                    {
                        coord[0] = Math.Cos(pitch) * lcoord[0] + Math.Sin(pitch) * lcoord[2];
                        coord[1] = Math.Sin(roll) * Math.Sin(pitch) * lcoord[0] + Math.Cos(roll) * lcoord[1] - Math.Sin(roll) * Math.Cos(pitch) * lcoord[2];
                        coord[2] = -Math.Cos(roll) * Math.Sin(pitch) * lcoord[0] + Math.Sin(roll) * lcoord[1] + Math.Cos(pitch) * Math.Cos(roll) * lcoord[2];
                    }
                }
                else if (Profile.Vertical == Axis.Y)
                {
                    if (Profile.LengthAxis == Axis.X)
                    {
                        coord[0] = Math.Cos(roll) * lcoord[0] - Math.Sin(roll) * Math.Cos(pitch) * lcoord[1] + Math.Sin(roll) * Math.Sin(pitch) * lcoord[2];
                        coord[1] = Math.Sin(roll) * lcoord[0] + Math.Cos(roll) * Math.Cos(pitch) * lcoord[1] - Math.Cos(roll) * Math.Sin(pitch) * lcoord[2];
                        coord[2] = Math.Sin(pitch) * lcoord[1] + Math.Cos(pitch) * lcoord[2];
                    }
                    else if (Profile.LengthAxis == Axis.Z)
                    {
                        coord[0] = Math.Cos(pitch) * lcoord[0] - Math.Sin(pitch) * Math.Cos(roll) * lcoord[1] + Math.Sin(pitch) * Math.Sin(roll) * lcoord[2];
                        coord[1] = Math.Sin(pitch) * lcoord[0] + Math.Cos(pitch) * Math.Cos(roll) * lcoord[1] - Math.Cos(pitch) * Math.Sin(roll) * lcoord[2];
                        coord[2] = Math.Sin(roll) * lcoord[1] + Math.Cos(roll) * lcoord[2];
                    }
                }
                else
                {
                    if (Profile.LengthAxis == Axis.Y)
                    {
                        coord[0] = Math.Cos(pitch) * Math.Cos(roll) * lcoord[0] - Math.Cos(pitch) * Math.Sin(roll) * lcoord[1] + Math.Sin(pitch) * lcoord[2];
                        coord[1] = Math.Sin(roll) * lcoord[0] + Math.Cos(roll) * lcoord[1];
                        coord[2] = -Math.Sin(pitch) * Math.Cos(roll) * lcoord[0] + Math.Sin(pitch) * Math.Sin(roll) * lcoord[1] + Math.Cos(pitch) * lcoord[2];
                    }
                    else if (Profile.LengthAxis == Axis.Z)
                    {
                        coord[0] = Math.Cos(roll) * Math.Cos(pitch) * lcoord[0] - Math.Cos(roll) * Math.Sin(pitch) * lcoord[1] + Math.Sin(roll) * lcoord[2];
                        coord[1] = Math.Sin(pitch) * lcoord[0] + Math.Cos(pitch) * lcoord[1];
                        coord[2] = -Math.Sin(roll) * Math.Cos(pitch) * lcoord[0] + Math.Sin(roll) * Math.Sin(pitch) * lcoord[1] + Math.Cos(roll) * lcoord[2];
                    }
                }
            }
            else
            {
                if (Profile.Vertical == Axis.Z)
                {
                    if (Profile.LengthAxis == Axis.X)
                    {
                        coord[0] = Math.Cos(pitch) * lcoord[0] + Math.Sin(roll) * Math.Sin(pitch) * lcoord[1] + Math.Sin(pitch) * Math.Cos(roll) * lcoord[2];
                        coord[1] = Math.Cos(roll) * lcoord[1] - Math.Sin(roll) * lcoord[2];
                        coord[2] = -Math.Sin(pitch) * lcoord[0] + Math.Sin(roll) * Math.Cos(pitch) * lcoord[1] + Math.Cos(roll) * Math.Cos(pitch) * lcoord[2];

                    }
                    else if (Profile.LengthAxis == Axis.Y)
                    {
                        coord[0] = Math.Cos(roll) * lcoord[0] + Math.Sin(roll) * lcoord[2];
                        coord[1] = Math.Sin(pitch) * Math.Sin(roll) * lcoord[0] + Math.Cos(pitch) * lcoord[1] - Math.Sin(pitch) * Math.Cos(roll) * lcoord[2];
                        coord[2] = -Math.Cos(pitch) * Math.Sin(roll) * lcoord[0] + Math.Sin(pitch) * lcoord[1] + Math.Cos(roll) * Math.Cos(pitch) * lcoord[2];

                    }
                }
                else if (Profile.Vertical == Axis.Y)
                {
                    if (Profile.LengthAxis == Axis.X)
                    {
                        coord[0] = Math.Cos(pitch) * lcoord[0] - Math.Sin(pitch) * Math.Cos(roll) * lcoord[1] + Math.Sin(pitch) * Math.Sin(roll) * lcoord[2];
                        coord[1] = Math.Sin(pitch) * lcoord[0] + Math.Cos(pitch) * Math.Cos(roll) * lcoord[1] - Math.Cos(pitch) * Math.Sin(roll) * lcoord[2];
                        coord[2] = Math.Sin(roll) * lcoord[1] + Math.Cos(roll) * lcoord[2];

                    }
                    else if (Profile.LengthAxis == Axis.Z)
                    {
                        coord[0] = Math.Cos(roll) * lcoord[0] - Math.Sin(roll) * Math.Cos(pitch) * lcoord[1] + Math.Sin(roll) * Math.Sin(pitch) * lcoord[2];
                        coord[1] = Math.Sin(roll) * lcoord[0] + Math.Cos(roll) * Math.Cos(pitch) * lcoord[1] - Math.Cos(roll) * Math.Sin(pitch) * lcoord[2];
                        coord[2] = Math.Sin(pitch) * lcoord[1] + Math.Cos(pitch) * lcoord[2];
                    }
                }
                else
                {
                    if (Profile.LengthAxis == Axis.Y)
                    {
                        coord[0] = Math.Cos(roll) * Math.Cos(pitch) * lcoord[0] - Math.Cos(roll) * Math.Sin(pitch) * lcoord[1] + Math.Sin(roll) * lcoord[2];
                        coord[1] = Math.Sin(pitch) * lcoord[0] + Math.Cos(pitch) * lcoord[1];
                        coord[2] = -Math.Sin(roll) * Math.Cos(pitch) * lcoord[0] + Math.Sin(roll) * Math.Sin(pitch) * lcoord[1] + Math.Cos(roll) * lcoord[2];
                    }
                    else if (Profile.LengthAxis == Axis.Z)
                    {
                        coord[0] = Math.Cos(pitch) * Math.Cos(roll) * lcoord[0] - Math.Cos(pitch) * Math.Sin(roll) * lcoord[1] + Math.Sin(pitch) * lcoord[2];
                        coord[1] = Math.Sin(roll) * lcoord[0] + Math.Cos(roll) * lcoord[1];
                        coord[2] = -Math.Sin(pitch) * Math.Cos(roll) * lcoord[0] + Math.Sin(pitch) * Math.Sin(roll) * lcoord[1] + Math.Cos(pitch) * lcoord[2];
                    }
                }
            }
            // The wave shifts the vertical coordinate by −H/2·cos(phase + k·position), where k =
            // 2π/L is split by the wave angle. A zero wave length disables the spatial term,
            // leaving a uniform −H/2·cos(phase) shift.
            if (waveInfluence)
            {
                double wLx;
                double wLy;
                if (!wave[1].IsZero(0.0000000001))
                {
                    wLx = 2 * Math.PI * Math.Cos(wave[2]) / wave[1];
                    wLy = 2 * Math.PI * Math.Sin(wave[2]) / wave[1];
                }
                else
                {
                    wLx = 0;
                    wLy = 0;
                }

                switch (Profile.Vertical)
                {
                    case Axis.X:
                        if (Profile.LengthAxis == Axis.Y)
                        {
                            waveInfluenceRepresentation = -wave[0] / 2 * Math.Cos(wave[3] + wLx * lcoord[1] + wLy * lcoord[2]);
                        }
                        else
                        {
                            waveInfluenceRepresentation = -wave[0] / 2 * Math.Cos(wave[3] + wLx * lcoord[2] + wLy * lcoord[1]);
                        }
                        break;
                    case Axis.Y:
                        if (Profile.LengthAxis == Axis.X)
                        {
                            waveInfluenceRepresentation = -wave[0] / 2 * Math.Cos(wave[3] + wLx * lcoord[0] + wLy * lcoord[2]);
                        }
                        else
                        {
                            waveInfluenceRepresentation = -wave[0] / 2 * Math.Cos(wave[3] + wLx * lcoord[2] + wLy * lcoord[0]);
                        }
                        break;
                    case Axis.Z:
                        if (Profile.LengthAxis == Axis.Y)
                        {
                            waveInfluenceRepresentation = -wave[0] / 2 * Math.Cos(wave[3] + wLx * lcoord[1] + wLy * lcoord[0]);
                        }
                        else
                        {
                            waveInfluenceRepresentation = -wave[0] / 2 * Math.Cos(wave[3] + wLx * lcoord[0] + wLy * lcoord[1]);
                        }
                        break;
                }
                coord[(int)Profile.Vertical] = coord[(int)Profile.Vertical] + waveInfluenceRepresentation;
            }
        }

        private void GetMinMaxVerticalCoordinate(out double min, out double max)
        {
            min = double.MaxValue;
            max = double.MinValue;

            foreach (var pair in _pressures)
            {
                if (pair.Value.StartCog[(int)Profile.Vertical] < min)
                {
                    min = pair.Value.StartCog[(int)Profile.Vertical];
                }
                if (pair.Value.StartCog[(int)Profile.Vertical] > max)
                {
                    max = pair.Value.StartCog[(int)Profile.Vertical];
                }
            }
        }

        private int[] GetSelectedPlateElements()
        {
            var selectionRule = (SelectionRule)this.Selection.Clone();
            selectionRule.ReselectPlatesElements(false);
            return selectionRule.Items();
        }

        private int[] GetSelectedBeamAndBarElements()
        {
            var selectionRule = (SelectionRule)this.Selection.Clone();
            selectionRule.ReselectBeamBarElements();
            return selectionRule.Items();
        }

        /// <summary>
        /// This returns a negative mass, which matches gravity being negative, so mass·g is
        /// positive. The model mass and centre are read whenever the model mass is used or the
        /// given mass is zero.
        /// </summary>
        private double GetMass(double massa, ref double[] gravityCenter)
        {
            double modelMass = 0;
            if (WaterLineCalculationType == WaterLineCalculationType.UseModelMass | WaterLineCalculationType == WaterLineCalculationType.UsePredefinedMass | massa.IsZero(0.0000000001))
            {
                GetElementsListCg(Model.Elements.GetIds(), out modelMass, out gravityCenter);
            }

            if (WaterLineCalculationType == WaterLineCalculationType.UseModelMass | massa.IsZero(0.0000000001))
            {
                return -1 * modelMass;
            }
            else
                return -1 * massa;

        }
        
        private double[] GetCenterForce(double massa)
        {            
            var gravityCenter = new double[3];

            // With zero mass, the origin is returned as the force centre instead of the profile's
            // gravity centre.
            if (massa.IsZero(0.0000000001)) return gravityCenter;
            gravityCenter[0] = Profile.GravityCenter[0]; 
            gravityCenter[1] = Profile.GravityCenter[1];
            gravityCenter[2] = Profile.GravityCenter[2];
            return gravityCenter;
        }

        /// <summary>
        /// This rebuilds the pressures with every element on side 1 before recognising faces. It
        /// does nothing when automatic recognition is off.
        /// </summary>
        public void InitilizePressureElements(int[] elementIds)
        {
            if (!AutomaticallyRecognizeSides) return;
            
            _pressures.Clear();

            foreach (var item in elementIds)
            {
                var element = Model.Elements.GetById(item);
                var pressure = new ElementPressure();
                pressure.SetParameters(element.Center.Xyz.Round(6));
                pressure.Side = 1;
                _pressures.Add(element.Id, pressure);
            }
            DefineLoadFaces();
        }

        public void DefineLoadFaces()
        {
            // This is a breadth-first walk over plate elements that share an edge: consecutive
            // node pairs, wrapping from the last node to the first. Each neighbour receives a side
            // relative to the element it was reached from, and the first element of each group is
            // set to side 1.
            _elementsIds.Clear(); 
            _elementsIds.AddRange(GetSelectedPlateElements()); 
            if (_elementsIds.Count == 0) return;

            var elementConnections = new int[3, 3];           
            var noOfRemainCountingSelection = 1;

            var newoss = new List<int>(); 
            var oss = 1; 
            var processedElementIDs = new HashSet<int>();
            var recognizedElements = new HashSet<int>();

            var elementIDsToBeChecked = new List<int>(); 
            var elementIdForNextCheck = new List<int>();

            recognizedElements.Add(_elementsIds[0]);
            _pressures[_elementsIds[0]].Side = 1;
            elementIDsToBeChecked.Add(_elementsIds[0]);
            var toDoSelection = new HashSet<int>(_elementsIds);

            do
            {
                for (int index1 = 0; index1 <= elementIDsToBeChecked.Count - 1; index1++)//iteruje przez wszystkie elementy poppiermwotnenie podane
                {
                    var mainElement = Model.Elements.GetById(elementIDsToBeChecked[index1]);
                    processedElementIDs.Add(mainElement.Id);
                    for (int index2 = 0; index2 <= mainElement.Nodes.Count - 1; index2++)//iteruje przez wszystkie węzły z tych elementów
                    {
                        List<int> elementsInNodoption1;
                        List<int> elementsInNodoption2;
                        if (index2 < mainElement.Nodes.Count - 1)
                        {
                            elementsInNodoption1 = Model.ElementsInNode[mainElement.Nodes[index2].Id];
                            elementsInNodoption2 = Model.ElementsInNode[mainElement.Nodes[index2 + 1].Id];
                        }
                        else
                        {
                            elementsInNodoption1 = Model.ElementsInNode[mainElement.Nodes[index2].Id];
                            elementsInNodoption2 = Model.ElementsInNode[mainElement.Nodes[0].Id];
                        }

                        var commonElement = elementsInNodoption1.Intersect(elementsInNodoption2).ToArray();
                        for (int index3 = 0; index3 <= commonElement.Count() - 1; index3++)//iteruje przez wszystkie sąsiadujące elementy z elementem głównym
                        {    
                            var nextElement = Model.Elements.GetById(commonElement[index3]);
                            if (mainElement.Id == nextElement.Id) continue;
                            if (!toDoSelection.Contains(nextElement.Id)) continue;
                            if (!processedElementIDs.Contains(nextElement.Id))
                            {
                                elementIdForNextCheck.Add(nextElement.Id);
                                processedElementIDs.Add(nextElement.Id);
                            }
                            if (recognizedElements.Contains(nextElement.Id)) continue;

                            elementConnections[0, (int)Profile.LengthAxis] = index2;
                            elementConnections[0, (int)Profile.WidthAxis] = nextElement.GetNodeIndexInElement(mainElement.Nodes[index2].Id);
                            elementConnections[1, (int)Profile.LengthAxis] = index2 + 1;

                            if (index2 < mainElement.Nodes.Count - 1)
                            {
                                elementConnections[1, (int)Profile.WidthAxis] = nextElement.GetNodeIndexInElement(mainElement.Nodes[index2 + 1].Id);
                            }
                            else
                            {
                                elementConnections[1, (int)Profile.WidthAxis] = nextElement.GetNodeIndexInElement(mainElement.Nodes[0].Id);
                            }
                            
                            if (IsDirectionEqual(elementConnections))
                            {
                                _pressures[nextElement.Id].Side = GetOppositeFace(_pressures[mainElement.Id].Side);
                            }
                            else
                            {
                                _pressures[nextElement.Id].Side = _pressures[mainElement.Id].Side;
                            }
                            recognizedElements.Add(nextElement.Id);
                            noOfRemainCountingSelection += 1;
                            oss += 1;
                        }
                    }
                }
                elementIDsToBeChecked.Clear();
                elementIDsToBeChecked.AddRange(elementIdForNextCheck);
                elementIdForNextCheck.Clear();
                // When the current group is exhausted but elements remain, the walk restarts from
                // the first unprocessed element. oss counts the elements in each connected group.
                if (elementIDsToBeChecked.Count != 0 | noOfRemainCountingSelection >= _elementsIds.Count) continue;
                for (int index = 0; index <= _elementsIds.Count - 1; index++)
                {
                    if (processedElementIDs.Contains(_elementsIds[index])) continue;
                    elementIDsToBeChecked.Add(_elementsIds[index]);
                    _pressures[_elementsIds[index]].Side = 1;
                    newoss.Add(oss);
                    recognizedElements.Add(_elementsIds[index]);
                    noOfRemainCountingSelection += 1;
                    oss = 1;
                    break;
                }
            } while (elementIDsToBeChecked.Count > 0);

            newoss.Add(oss);
            
            // More than one group means the selection is not connected, so sides in different
            // groups are oriented independently. The user is informed with the group count.
            if (!(newoss.Count > 1)) return;
            var information = string.Format(Resources.TankLoad_NotConnectedSelection, Convert.ToString(newoss.Count));
            Msg.Simple(information, MessageColor.Blue);
        }

        /// <summary>
        /// Faces are numbered 1 and 2. Any other value throws, so a side must be set before it is
        /// flipped.
        /// </summary>
        private static int GetOppositeFace(int faceId)
        {
            switch (faceId)
            {
                case 1:
                    return 2;
                case 2:
                    return 1;
                default:
                    throw new Exception("Face Id is incorrect");
            }
        }

        #region Methods override
        /// <inheritdoc/>
        public override CustomDataTable GetDescriptionTable(IUnitConverterSystem unitConverterSystem = null)
        {
            try
            {
                var informationTable = new CustomDataTable(InfoTitles.Length);

                for (int i = 0; i <= informationTable.ColumnCount - 1; i++)
                {
                    informationTable.ColumnsHeaders[i].Value = InfoTitles[i];
                }

                informationTable.ShowRowHeader = false;

                string weightDescription = unitConverterSystem?.WeightUnitDescriptionShort;
                string lengthDescription = unitConverterSystem?.LengthUnitDescriptionShort;

                var v0 = new[]
                {
                    Resources.FemLoadType,
                    Resources.Report_Selection,
                    Resources.Parameters,
                    Resources.TankLoad_Density + " [" + weightDescription + @"/" + lengthDescription + @"^3]",
                    Resources.Waterline + @" [" + lengthDescription + @"]",
                    Resources.Report_Mass + " [" + weightDescription + @"]",
                    Resources.ProfileParameters,
                    Resources.TankLoad_Ref + Resources.X + " [" + lengthDescription + @"]",
                    Resources.TankLoad_Ref + Resources.Y + " [" + lengthDescription + @"]",
                    Resources.TankLoad_Ref + Resources.Z + " [" + lengthDescription + @"]",
                    Resources.TankLoad_Gravity + " [" + lengthDescription + "/" + unitConverterSystem?.TimeUnitDescriptionShort + @"^2]",
                    Resources.TankLoad_Convergence,
                    Resources.TankLoad_PitchAngle,
                    Resources.TankLoad_RollAngle,
                    "Force X " + unitConverterSystem?.ForceUnitDescription,
                    "Force Y " + unitConverterSystem?.ForceUnitDescription,
                    "Force Z " + unitConverterSystem?.ForceUnitDescription,
                    @"Applied Volume [" + lengthDescription + @"^3]"
                };

                var v1 = new[]
                {
                    EntityTypeDescription,
                    Selection.Title,
                    string.Empty,
                    Density.ToString(CultureInfo.InvariantCulture),
                    WaterLine.ToString(CultureInfo.InvariantCulture),
                    PredefinedMass.ToString(CultureInfo.InvariantCulture),
                    string.Empty,
                    Profile.ReferencePointX.ToString(CultureInfo.InvariantCulture),
                    Profile.ReferencePointY.ToString(CultureInfo.InvariantCulture),
                    Profile.ReferencePointZ.ToString(CultureInfo.InvariantCulture),
                    Profile.Gravity.ToString(CultureInfo.InvariantCulture),
                    Profile.Convergence.ToString(CultureInfo.InvariantCulture),
                    Profile.PitchAngle.ToString(CultureInfo.InvariantCulture), 
                    Profile.RollAngle.ToString(CultureInfo.InvariantCulture),
                    _forceX.ToString(CultureInfo.InvariantCulture),
                    _forceY.ToString(CultureInfo.InvariantCulture),
                    _forceZ.ToString(CultureInfo.InvariantCulture),
                    Math.Round(_forceZ / Profile.Gravity / Density, 3).ToString(CultureInfo.InvariantCulture)
                };

                for (int i = 0; i <= v0.Length - 1; i++) //Fills the Fem Load information in the table
                {
                    // The borders above rows 2 and 6 separate the report sections.
                    if (i == 2 | i == 6)
                    {
                        informationTable.Rows[informationTable.Rows.Count - 1][0].BorderBottom = 8;
                        informationTable.Rows[informationTable.Rows.Count - 1][1].BorderBottom = 8;
                    }

                    informationTable.AddRow();
                    informationTable.SetCellValue(informationTable.Rows.Count - 1, 0, v0[i]);
                    informationTable.SetCellValue(informationTable.Rows.Count - 1, 1, v1[i]);
                }

                if (Profile.WaveInfluence)
                {
                    v0 = new[]
                    {
                    Resources.Wave_Height, 
                    Resources.Wave_Lenght,
                    Resources.Wave_Angle,
                    Resources.Wave_Phase,
                };

                    v1 = new[]
                    {
                    Profile.WaveHeight.ToString(CultureInfo.InvariantCulture),
                    Profile.WaveLength.ToString(CultureInfo.InvariantCulture),
                    Profile.WaveAngle.ToString(CultureInfo.InvariantCulture),
                    Profile.WavePhase.ToString(CultureInfo.InvariantCulture),
                };


                    for (int i = 0; i <= v0.Length - 1; i++) //Fills the Fem Load information in the table
                    {
                        informationTable.AddRow();
                        informationTable.SetCellValue(informationTable.Rows.Count - 1, 0, v0[i]);
                        informationTable.SetCellValue(informationTable.Rows.Count - 1, 1, v1[i]);
                    }
                }
                informationTable.Rows[informationTable.Rows.Count - 1][0].BorderBottom = 8;
                informationTable.Rows[informationTable.Rows.Count - 1][1].BorderBottom = 8;

                return informationTable;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <inheritdoc/>
        public override bool LoadData(BinaryReader binaryReader, IModel model)
        {
            Selection.Clear();
            // Files below format 3800 use the older layout.
            return ApplicationLevel.ApplicationSession.GetInstance().FileVersion < 3800 ? Loadv37(binaryReader, model) : Loadv38(binaryReader, model);
        }
        private bool Loadv37(BinaryReader binaryReader, IModel model)
        {
            try
            {
                _waterLine = binaryReader.ReadDouble();
                Density = binaryReader.ReadDouble();
                bool IsLoadPredefinedWaterline = binaryReader.ReadBoolean();
                if (IsLoadPredefinedWaterline)
                {
                    WaterLineCalculationType = WaterLineCalculationType.UsePredefinedWaterline;
                }
                WaterLineInput = binaryReader.ReadDouble();
                Pitch = binaryReader.ReadDouble();
                Roll = binaryReader.ReadDouble();
                PredefinedMass = binaryReader.ReadDouble();
                // These fields are read only to keep the stream position and are then discarded.
                binaryReader.ReadBoolean();
                binaryReader.ReadInt32();
                var waveInfluence = binaryReader.ReadBoolean();
                var referenceProfileNum = binaryReader.ReadInt32();
                Profile = new BuoyancyProfile(Id, "");
                if (referenceProfileNum != -1)
                {
                    var profileRef = Model.HydroloadProfiles.GetById(referenceProfileNum);
                    if(profileRef != null)
                    {
                        Profile.CopyValues(profileRef);
                    }
                    Profile.WaveInfluence = waveInfluence;
                }
                Selection.LoadData(binaryReader, model);
                if (binaryReader.BaseStream.Position < binaryReader.BaseStream.Length)
                {
                    var numer = binaryReader.ReadInt32();
                    for ( int i=0; i<numer; i++)
                    {
                        _ = binaryReader.ReadInt32();
                    }
                }
                if (binaryReader.BaseStream.Position < binaryReader.BaseStream.Length)
                {
                    int num2 = binaryReader.ReadInt32();
                    binaryReader.ReadInt32();
                    for (int i = 0; i <= num2 - 1; i++)
                    {
                        _elementUnderPressure.Add(binaryReader.ReadInt32());
                        var pressure = new ElementPressure()
                        {
                            Pressure = binaryReader.ReadDouble(),
                            Side = binaryReader.ReadInt32()
                        };
                        _pressures.Add(_elementUnderPressure[i], pressure);
                    }
                }
                if (binaryReader.BaseStream.Position < binaryReader.BaseStream.Length)
                {
                    _forceX = binaryReader.ReadDouble();
                    _forceY = binaryReader.ReadDouble();
                    _forceZ = binaryReader.ReadDouble();
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        private bool Loadv38(BinaryReader binaryReader, IModel model)
        {
            try
            {
                _waterLine = binaryReader.ReadDouble();
                Density = binaryReader.ReadDouble();
                WaterLineCalculationType = (WaterLineCalculationType)binaryReader.ReadInt32();
                WaterLineInput = binaryReader.ReadDouble();
                Pitch = binaryReader.ReadDouble();
                Roll = binaryReader.ReadDouble();
                PredefinedMass = binaryReader.ReadDouble();
                if(Profile ==null) Profile = new BuoyancyProfile(Id, "");
                Profile.WaveInfluence = binaryReader.ReadBoolean();
                Profile.Gravity = binaryReader.ReadDouble();
                Profile.Convergence= binaryReader.ReadDouble();
                Profile.PitchAngle = binaryReader.ReadDouble(); 
                Profile.RollAngle = binaryReader.ReadDouble();
                Profile.Vertical = (Axis)binaryReader.ReadInt32();
                Profile.LengthAxis = (Axis)binaryReader.ReadInt32();
                Profile.WidthAxis = (Axis)binaryReader.ReadInt32();
                Profile.AutomaticallyCalculateReferencePoint = binaryReader.ReadBoolean();
                Profile.ReferencePointX = binaryReader.ReadDouble();
                Profile.ReferencePointY = binaryReader.ReadDouble();
                Profile.ReferencePointZ = binaryReader.ReadDouble();
                Profile.WaveHeight = binaryReader.ReadDouble();
                Profile.WaveLength = binaryReader.ReadDouble();
                Profile.WaveAngle = binaryReader.ReadDouble();
                Profile.WavePhase = binaryReader.ReadDouble();
                Profile.GravityCenter = new double[3];
                Profile.GravityCenter[0] = binaryReader.ReadDouble();
                Profile.GravityCenter[1] = binaryReader.ReadDouble();
                Profile.GravityCenter[2] = binaryReader.ReadDouble();
                Selection.LoadData(binaryReader, model);
                if (!(binaryReader.BaseStream.Position < binaryReader.BaseStream.Length)) return true;

                AutomaticallyRecognizeSides = binaryReader.ReadBoolean();
                var elementCount = binaryReader.ReadInt32();
                _pressures.Clear();
                for (int i = 0; i < elementCount; i++)
                {
                    var elementId = binaryReader.ReadInt32();
                    var pressure = new ElementPressure()
                    {
                        Pressure = binaryReader.ReadDouble(),
                    };
                    // Elements with positive pressure are taken as wet, unless an explicit list
                    // follows and replaces this.
                    if (pressure.Pressure > 0) _elementUnderPressure.Add(elementId);
                    pressure.Side = binaryReader.ReadInt32(); 
                    _pressures.Add(elementId, pressure); 
                }

                if (binaryReader.BaseStream.Position < binaryReader.BaseStream.Length)
                {
                    var elementUnderPressureCount = binaryReader.ReadInt32();
                    _elementUnderPressure.Clear();
                    for (int i = 0; i < elementUnderPressureCount; i++)
                    {
                        _elementUnderPressure.Add(binaryReader.ReadInt32());
                    }
                }

                // Files before update 169 hold no stored forces, so they are recomputed from the
                // host application.
                if (ApplicationLevel.ApplicationSession.GetInstance().UpdateNumberInFile >= 169)
                {
                    if (binaryReader.BaseStream.Position < binaryReader.BaseStream.Length)
                    {
                        _forceX = binaryReader.ReadDouble();
                        _forceY = binaryReader.ReadDouble();
                        _forceZ = binaryReader.ReadDouble();
                    }
                    else
                    {
                        switch (Context.Get().AppType)
                        {
                            case AppName.Nx:
                                Context.Get().FemApp<NxApi.NxApplication>().GetSumOfForces(Id, ref _forceX, ref _forceY, ref _forceZ);
                                break;
                            case AppName.Femap:
                                FemapApp?.GetSumOfForces(Id, ref _forceX, ref _forceY, ref _forceZ);
                                break;
                        }
                    }
                }
                else
                {
                    switch (Context.Get().AppType)
                    {
                        case AppName.Nx:
                            Context.Get().FemApp<NxApi.NxApplication>().GetSumOfForces(Id, ref _forceX, ref _forceY, ref _forceZ);
                            break;
                        case AppName.Femap:
                            FemapApp?.GetSumOfForces(Id, ref _forceX, ref _forceY, ref _forceZ);
                            break;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <inheritdoc/>
        public override bool Save(BinaryWriter binaryWriter)
        {
            // The field order must match Loadv38 exactly.
            binaryWriter.Write(_waterLine);
            binaryWriter.Write(Density);
            binaryWriter.Write((int)WaterLineCalculationType);
            binaryWriter.Write(WaterLineInput);
            binaryWriter.Write(Pitch);
            binaryWriter.Write(Roll);
            binaryWriter.Write(PredefinedMass);
            binaryWriter.Write(Profile.WaveInfluence);
            binaryWriter.Write(Profile.Gravity);
            binaryWriter.Write(Profile.Convergence);
            binaryWriter.Write(Profile.PitchAngle);
            binaryWriter.Write(Profile.RollAngle);
            binaryWriter.Write((int)Profile.Vertical);
            binaryWriter.Write((int)Profile.LengthAxis);
            binaryWriter.Write((int)Profile.WidthAxis);
            binaryWriter.Write(Profile.AutomaticallyCalculateReferencePoint);
            binaryWriter.Write(Profile.ReferencePointX);
            binaryWriter.Write(Profile.ReferencePointY);
            binaryWriter.Write(Profile.ReferencePointZ);
            binaryWriter.Write(Profile.WaveHeight);
            binaryWriter.Write(Profile.WaveLength);
            binaryWriter.Write(Profile.WaveAngle);
            binaryWriter.Write(Profile.WavePhase);
            binaryWriter.Write(Profile.GravityCenter[0]);
            binaryWriter.Write(Profile.GravityCenter[1]);
            binaryWriter.Write(Profile.GravityCenter[2]);
            Selection.Save(binaryWriter);
            binaryWriter.Write(AutomaticallyRecognizeSides);
            binaryWriter.Write(_pressures.Count);
            foreach (var item in _pressures)
            {
                binaryWriter.Write(item.Key);
                binaryWriter.Write(item.Value.Pressure);
                binaryWriter.Write(item.Value.Side);
            }

            binaryWriter.Write(_elementUnderPressure.Count);
            foreach (var item in _elementUnderPressure)
            {
                binaryWriter.Write(item);
            }

            binaryWriter.Write(_forceX);
            binaryWriter.Write(_forceY);
            binaryWriter.Write(_forceZ);

            return true;
        }

        private bool _disposedValue = false;

        protected override void Dispose(bool disposing)
        {
            if (_disposedValue) return;
            if (disposing)
            {
                // dispose managed state (managed objects).
                _pressures = null;
                _elementUnderPressure.Clear(); 
                _elementUnderPressure = null;
            }
            _disposedValue = true;
        }
        #endregion

        /// <summary>
        /// Displays the plot pressure.
        /// </summary>
        public void DisplayPlotPressure()
        {
            Context.Get().FemApplication().ApplyView(10, LegendModeNew.Automatic);
            List<int> elementIdList = new List<int>();
            var pressureData = GetPressureData(ref elementIdList);
            Context.Get().FemApplication().PlotElementCriteria(this.Title + " " + Resources.Report_Pressure, Resources.Report_Pressure, elementIdList.ToArray(), pressureData.ToArray(), this.Selection.Items(), true);
        }

        private class CoGAndForce
        {
            /// <summary>
            /// Gets or sets the co g.
            /// </summary>
            /// <value>
            /// The co g.
            /// </value>
            public double[] CoG { get; set; }
            /// <summary>
            /// Gets or sets the force.
            /// </summary>
            /// <value>
            /// The force.
            /// </value>
            public double Force { get; set; }

            public CoGAndForce(double[] cog, double force)
            {
                CoG = cog;
                Force = force;
            }
        }
    }
}
