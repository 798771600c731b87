/*
 * Builds a tank pressure load on selected plate elements and searches for the level that holds a
 * target mass. Each creation run tilts element centers by pitch, roll and an optional wave,
 * presses those at or below the level with density times gravity times depth, and writes the load
 * to the host application. It then reads the summed force back and, for a level derived from mass,
 * moves the level by a secant step until force and weight agree. Per-element faces and pressures
 * sit in the shared _pressures map, filled by CalculateElementsCog and oriented by DefineLoadFaces
 * before the loop reads it. Save writes the layout Loadv38 reads.
 */
using Common;
using Entity;
using ModelInterface;
using ModelInterface.Elements;
using ModelInterface.Fem_Load;
using ModelInterface.Unit_System;
using NxAPI;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.Collections.Enums;
using DALTEDOR.Collections.Collections;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.FEM;
using DALTEDOR.FEMInterface.Enums;
using DALTEDOR.Model.Selection;
using SharedResources.Message;
using SharedResources.Properties;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DALTEDOR.Model.FemLoads
{
    public class TankBallastLoad : ComplexFemLoad, IPressureLoad
    {
        #region Variables and parameters
        /// <summary>
        /// Indexed by (int)Profile.ModelUnit. Lengths taken from the profile are multiplied by the
        /// entry before the iteration and divided by it again afterwards, so for index 1 or 2 a
        /// level of 3 becomes 3000 inside the loop and 3 again in _waterLine.
        /// </summary>
        static readonly double[] FactorLength = new double[3] { 1, 1000, 1000 };     // factors used for unit conversion from model unit to N-m units
        /// <summary>
        /// Indexed the same way. Mass, gravity and density all carry it, so density is scaled by
        /// FactorMass over FactorLength cubed; for index 2 that turns 1000 into 1000 × 1000 / 1000³
        /// = 0.001.
        /// </summary>
        static readonly double[] FactorMass = new double[3] { 1, 1, 1000 };

        /// <summary>
        /// Reference volume for the capacity rows of the description table, which appear only when
        /// it is above zero. The copy constructor and Edit copy it; Save does not write it.
        /// </summary>
        private double _originalCapacity;
        /// <summary>
        /// Working list of selected plate element ids. A creation run fills it at the start,
        /// DefineLoadFaces refills it, and the finally block of each run empties it, so it holds
        /// nothing between runs.
        /// </summary>
        private readonly List<int> _entities = new();
        /// <summary>
        /// Ids of elements whose transformed center lay at or below the level in the last run.
        /// Rebuilt every iteration, saved with the load, and filtered by GetPressureData.
        /// </summary>
        private List<int> _elementUnderPressure = new();
        /// <summary>
        /// Computed level in model units after division by FactorLength. Creation resets it to zero
        /// unless the level is predefined.
        /// </summary>
        private double _waterLine;
        /// <summary>
        /// Per-element state keyed by element id: face side (1 or 2), pressure, start center and
        /// transformed center. Entries outlive a run, so sides chosen earlier stay until something
        /// re-orients them.
        /// </summary>
        private Dictionary<int, ElementPressure> _pressures = new();

        ///Summ forces
        private double _forceX;
        /// <summary>
        /// Force components from the last run, rounded to two decimals. X, Y and Z always come from
        /// the first three force slots of the host result, whatever axis is vertical.
        /// </summary>
        private double _forceY;
        private double _forceZ;
        #endregion

        #region Properties
        public override bool IsPressureLoad => true;

        /// <summary>
        /// Hands out the live _pressures map itself, so a caller that edits or replaces it changes
        /// the state the creation loop and Save work on.
        /// </summary>
        public Dictionary<int, ElementPressure> Pressures
        {
            get => _pressures;
            set => _pressures = value;
        }
        /// <summary>
        /// When true, DefineLoadFaces orients the sides, and a positive summed vertical force flips
        /// them all. When false, the user's sides are kept, and a positive force with a derived
        /// level ends the run with an error.
        /// </summary>
        public bool AutomaticallyRecognizeSides { get; set; }
        /// <summary>
        /// Set by DefineLoadFaces; false once the selection splits into more than one
        /// edge-connected group. Shown in the description table.
        /// </summary>
        private bool IsConnectedPart { get; set; }

        public override EntityType EntityType => EntityType.TankLoad;

        public double Density { get; set; }

        public bool WaterLinePredefined { get; set; }

        /// <summary>
        /// A predefined level returns the user input unchanged. Otherwise it returns the computed
        /// _waterLine, which is zero until a creation run sets it.
        /// </summary>
        public double WaterLine => WaterLinePredefined ? WaterLineInput : _waterLine;

        public double WaterLineInput { get; set; }

        /// <summary>
        /// Pitch and Roll are overwritten during creation with radians taken from the profile
        /// angles, pitch with its sign reversed, and are converted back to degrees after the loop.
        /// </summary>
        public double Pitch { get; set; }

        public double Roll { get; set; }

        /// <summary>
        /// Target fluid mass. Zero means no level search: the creation loop stops after one pass.
        /// </summary>
        public double Mass { get; set; }

        public bool UseAcceleration { get; set; }

        /// <summary>
        /// Copies and Edit assign this by reference, so several loads can hold the same
        /// acceleration object.
        /// </summary>
        public ITankLoadAcceleration Acceleration { get; set; }

        public bool WaveInfluence { get; set; }

        /// <summary>
        /// Holds axes, reference point, gravity, angles, convergence tolerance and wave data.
        /// Creation takes its inputs from here rather than from the load's own Pitch and Roll.
        /// </summary>
        public IBuoyancyProfile Profile { get; set; }

        public override DaltedorFemLoadType Type => DaltedorFemLoadType.TankLoad;

        public override string EntityTypeDescription => Resources.FemLoad_TankLoad;
        #endregion

        #region Main
        /// <summary>
        /// Converts density and gravity from kilogram, meter and second into the project unit
        /// system. With weight, length and time coefficients of 1, 1000 and 1, density is
        /// multiplied by 1 / 1000³ and gravity by 1000 / 1² = 1000.
        /// </summary>
        public TankBallastLoad(IModel model, IRecognitionTools recognitionTools, int id, string title, string description = "") : base(model, id, title, description)
        {
            IUnitConverterSystem unitSystem = Model.ProjectSettings.UnitSystem;
            double weightConvertionCoefficientFrom = unitSystem.GetWeightConvertionCoefficientFrom(UnitWeightType.Kilogram);
            double lengthConvertionCoefficientFrom = unitSystem.GetLengthConvertionCoefficientFrom(UnitLengthType.Meter);
            double timeConvertionCoefficientFrom = unitSystem.GetTimeConvertionCoefficientFrom(UnitTimeType.Second);

            double massToSIFactor = weightConvertionCoefficientFrom /
                                    Math.Pow(lengthConvertionCoefficientFrom, 3);
            // Scales the session gravity by the length coefficient over the time coefficient
            // squared.
            double forceToSIFactor = lengthConvertionCoefficientFrom /
                                     Math.Pow(timeConvertionCoefficientFrom, 2);

            // The session density passes through massToSIFactor; with the factor above, 1000
            // becomes 1e-6.
            Density = ApplicationSession.GetInstance().Density * massToSIFactor;
            Mass = 0;
            _originalCapacity = 0;
            WaterLinePredefined = false;

            // The selection works on elements; creation later narrows a clone of it to plate
            // elements.
            Selection = new SelectionRule(model, recognitionTools, MeshType.Element);
            Acceleration = new TankLoadAcceleration(0, "", "");
            // Profile gravity is the session gravity multiplied by forceToSIFactor.
            Profile = new BuoyancyProfile(0, "", "")
            {
                Gravity = ApplicationSession.GetInstance().Gravity * forceToSIFactor
            };

            // New loads orient their sides automatically by default.
            AutomaticallyRecognizeSides = true;
        }

        /// <summary>
        /// Copies everything except the transient _entities list. The selection and each
        /// ElementPressure are cloned, and profile values go into a fresh BuoyancyProfile, so edits
        /// to the copy leave the source's selection, pressures and profile alone. Acceleration is
        /// shared.
        /// </summary>
        public TankBallastLoad(TankBallastLoad source) : base(source.Model, source.Id, source.Title, source.Description)
        {
            Selection = source.Selection.Clone();
            Profile = new BuoyancyProfile(0, "", "");
            Profile.CopyValues(source.Profile);
            // Reads the WaterLine property, so a source with a predefined level stores its input
            // level in the copy's field.
            _waterLine = source.WaterLine;
            Density = source.Density;
            AutomaticallyRecognizeSides = source.AutomaticallyRecognizeSides;
            WaterLinePredefined = source.WaterLinePredefined;
            WaterLineInput = source.WaterLineInput;
            Pitch = source.Pitch;
            Roll = source.Roll;
            Mass = source.Mass;
            _originalCapacity = source._originalCapacity;
            Acceleration = source.Acceleration;
            WaveInfluence = source.WaveInfluence;
            UseAcceleration = source.UseAcceleration;
            _elementUnderPressure.AddRange(source._elementUnderPressure);
            IsConnectedPart = source.IsConnectedPart;
            _pressures.Clear();
            // Each entry is cloned, so sides and pressures change independently in the copy.
            foreach (var kvp in source._pressures)
            {
                _pressures.Add(kvp.Key, (ElementPressure)kvp.Value.Clone());
            }

            _forceX = source._forceX;
            _forceY = source._forceY;
            _forceZ = source._forceZ;
        }

        /// <summary>
        /// Copy constructor implementation without setting id and range selection
        /// </summary>
        /// <returns>New cloned load</returns>
        public override IEntityId Clone()
        {
            // The copy carries the source Id, Title and Description through the base constructor.
            return new TankBallastLoad(this);
        }

        /// <summary>
        /// Edit active TankBallastLoad load
        /// </summary>
        /// <param name="newEntity">TankBallastLoad load</param>
        public override void Edit(IEntityId newEntity)
        {
            // The base edit runs first; anything that is not a TankBallastLoad stops after it.
            // Profile values are copied into the existing profile object, so other holders of that
            // object see the change.
            base.Edit(newEntity);
            if (newEntity is not TankBallastLoad tankBallastLoad) return;
            Profile.CopyValues(tankBallastLoad.Profile);
            // Like the copy constructor, this takes the WaterLine property, which is the input
            // level when predefined.
            _waterLine = tankBallastLoad.WaterLine;
            Density = tankBallastLoad.Density;
            AutomaticallyRecognizeSides = tankBallastLoad.AutomaticallyRecognizeSides;
            WaterLinePredefined = tankBallastLoad.WaterLinePredefined;
            WaterLineInput = tankBallastLoad.WaterLineInput;
            Pitch = tankBallastLoad.Pitch;
            Roll = tankBallastLoad.Roll;
            Mass = tankBallastLoad.Mass;
            _originalCapacity = tankBallastLoad._originalCapacity;
            Acceleration = tankBallastLoad.Acceleration;
            WaveInfluence = tankBallastLoad.WaveInfluence;
            Selection = tankBallastLoad.Selection.Clone();
            UseAcceleration = tankBallastLoad.UseAcceleration;
            // Element lists and the pressure map are replaced, not merged, and each pressure entry
            // is cloned.
            _elementUnderPressure.Clear();
            _elementUnderPressure.AddRange(tankBallastLoad._elementUnderPressure);
            _pressures.Clear();
            foreach (var kvp in tankBallastLoad._pressures)
            {
                _pressures.Add(kvp.Key, (ElementPressure)kvp.Value.Clone());
            }

            IsConnectedPart = tankBallastLoad.IsConnectedPart;

            _forceX = tankBallastLoad._forceX;
            _forceY = tankBallastLoad._forceY;
            _forceZ = tankBallastLoad._forceZ;

        }
        #endregion

        #region Comand methods
        /// <summary>
        /// Create TankBallastLoad.
        /// </summary>
        public override bool CreateLoad(bool bringToTop = true)
        {
            // Delegates with a null status, so the run has no progress callback and cannot be
            // cancelled.
            return CreateLoad(null);
        }

        public override bool CreateLoad(object status, bool bringToTop = true)
        {
            // Chooses the implementation by host application; any other host gets false and the
            // load is left untouched.
            switch (Context.Get().AppType)
            {
                case AppName.Femap:
                    return CreateLoadFemap(status);
                case AppName.Nx:
                    return CreateLoadSimcenter(status);
                default:
                    return false;
            }
        }

        /// <summary>
        /// Runs the level search through FemapApp. Returns false on an empty selection, a cancel, a
        /// stalled step, a positive vertical force with user sides and a derived level, or any
        /// exception. Otherwise it stores the level, reports creation and calls base.CreateLoad. In
        /// this host the summed-force array holds forces at 9..11 and moments at 12..14, so the
        /// vertical force is read at (int)Profile.Vertical + 9.
        /// </summary>
        private bool CreateLoadFemap(object status, bool bringToTop = true)
        {
            // A non-null status must be an IProgressCallback; the cast throws otherwise, and it
            // runs before the try block.
            IProgressCallback callback = status == null ? null : (IProgressCallback)status;

            // Without a predefined level the stored level is cleared, so WaterLine reads zero
            // below and the loop derives the level from the mass.
            if (!WaterLinePredefined) _waterLine = 0;
            double[] cog = new double[3];
            double[] gravityForce = new double[3];
            double[] centerPoint = new double[3];
            double[] distanceToWater = new double[3];
            double[] summedForces = new double[6];
            double[] forceResultants = null;

            double prevWaterLine = 0;
            double prevForceResultant = 0;
            double pressureVolume = 0;
            
            try
            {
                #region Initiazation 

                double[] pos = {-500 * FactorLength[(int)Profile.ModelUnit],
                            -50 * FactorLength[(int)Profile.ModelUnit],
                            -50 * FactorLength[(int)Profile.ModelUnit]};
                bool useGravity = true;

                // Gravity sits only on the vertical slot of a three-slot vector; the other slots
                // stay zero.
                gravityForce[(int)Profile.Vertical] = Profile.Gravity * FactorMass[(int)Profile.ModelUnit];
                // A gravity that rounds to 0.0, such as 0.04, is replaced by -9.81 times the mass
                // factor and useGravity is cleared. The later divisions by gravity and the
                // pressure formula therefore always work with a nonzero value.
                if (Math.Round(gravityForce[(int)Profile.Vertical], 1).IsZero())
                {
                    //check that gravity is not 0, use earth gravity instead
                    useGravity = false;
                    gravityForce[(int)Profile.Vertical] = -9.81 * FactorMass[(int)Profile.ModelUnit];
                }

                // Moves the inputs into the internal units of the iteration: density by FactorMass
                // / FactorLength³, level by FactorLength, mass by FactorMass.
                var tankDensity = Density * FactorMass[(int)Profile.ModelUnit] / Math.Pow(FactorLength[(int)Profile.ModelUnit], 3);
                var waterLine = WaterLine * FactorLength[(int)Profile.ModelUnit];
                var mass = Mass * FactorMass[(int)Profile.ModelUnit];

                // Pitch and Roll hold radians from here until the conversion back after the loop.
                // The returns inside the try block come before that conversion.
                Pitch = -1 * Profile.PitchAngle * Math.PI / 180;
                Roll = Profile.RollAngle * Math.PI / 180;

                // All three residuals start at 100 times the tolerance c, so the loop test
                // (residual squared above c) holds on entry. With c = 0.01, 1² = 1 > 0.01. The
                // start value passes the test only when 10000·c² > c, that is for a tolerance
                // above 0.0001.
                double pressureConvergence = 100 * Profile.Convergence;
                double nullAXConvergence = 100 * Profile.Convergence;
                double nullBYConvergence = 100 * Profile.Convergence;
                bool firstItteration = true;

                // A failing selection lookup is swallowed and then caught by the empty check
                // below.
                try
                {
                    _entities.AddRange(GetSelectedPlateElements());
                }
                catch (Exception)
                { }

                if (_entities.Count == 0)
                {
                    // An empty selection stops the run before any host load is touched.
                    Msg.Errors(Resources.Selection_Contain0Entities, false);
                    return false;
                }

                // Wave height and length are scaled to internal length, and angle and phase are in
                // radians.
                var wave = GetWaveParameters();

                // A tilted tank moves the level by the vertical shift of the selection center
                // under the tilt and by the reference point; see UpdateLevel.
                if ((Pitch != 0) || (Roll != 0))
                {
                    var verticalTankDisplacement = CalculateTankVerticalDisplacement(_entities.ToArray(), wave);
                    waterLine = UpdateLevel(waterLine, verticalTankDisplacement);
                }

                try
                {
                    // Creates or refreshes an ElementPressure with its start center for each
                    // selected element. The pressure loop and GetMinMaxVerticalCoordinate index
                    // _pressures by these ids and need the entries to exist.
                    CalculateElementsCog(_entities.ToArray());
                }
                catch (Exception)
                { }

                // Gets the mass-weighted center of the selection from the host; its vertical value
                // seeds the level when none is given.
                GetElementsListCg(_entities.ToArray(), out _, out var ballastElementCOG);
                var summaryBallastCog = ballastElementCOG;

                // True when the level must be derived from the mass; recomputed in the first pass.
                var isZeroedLevel = waterLine == 0;

                CoordinateTransformation(ref pos, Pitch, Roll, wave, WaveInfluence);

                // Orients sides before any pressure is written. DefineLoadFaces refills _entities
                // from the selection.
                if (AutomaticallyRecognizeSides)
                    DefineLoadFaces();

                // matrixIteration, prevMatrixB and prevMatrixC keep the residuals of the previous
                // pass for the stall check.
                double matrixIteration = 0;
                double prevMatrixA = pressureConvergence;
                double prevMatrixB = nullAXConvergence;
                double prevMatrixC = nullBYConvergence;
                // Added above the lowest element center when a step lands below it. It grows by
                // 0.1 on every clamp, so repeated clamps never land on the same value.
                double perturbation = 0.1;
                var nconnect = new int[_entities.Count + 1, 3];
                // Lowest start center on the vertical axis, taken before any tilt.
                GetMinMaxVerticalCoordinate(out double minVerticalCoord, out double _);
                int iterationCount = 0;
                #endregion

                #region Press Elemets

                // The non-short-circuit | evaluates all three tests; the loop runs while any
                // squared residual exceeds the tolerance.
                while ((Math.Pow(pressureConvergence, 2) > Profile.Convergence | Math.Pow(nullAXConvergence, 2) > Profile.Convergence | Math.Pow(nullBYConvergence, 2) > Profile.Convergence))
                {
                    iterationCount++;
                    // Cancellation is checked once per pass, before any host work.
                    if ((callback != null) && callback.IsAborting)
                    {
                        Msg.Errors(Resources.CanceledByUser, false);
                        return false;
                    }

                    // After the first pass, residuals that exactly repeat the previous pass mean
                    // the step made no progress. The load is then removed from the host and the
                    // run fails. The two side residuals are zeroed every pass, so in practice this
                    // tests whether the vertical residual repeats.
                    if ((matrixIteration == pressureConvergence) & (prevMatrixB == nullAXConvergence) & (prevMatrixC == nullBYConvergence)
                         && !firstItteration)
                    {
                        Msg.Errors(string.Format(Resources.WaterlineCantBeCalculated, EntityTypeIdTitle), true);
                        FemapApp.DeleteFemLoad(Id);
                        return false;
                    }

                    matrixIteration = pressureConvergence;
                    prevMatrixB = nullAXConvergence;
                    prevMatrixC = nullBYConvergence;

                    var savedPreviousWaterLine = waterLine;

                    //first itteration
                    if (firstItteration)
                    {
                        // With no level, the search starts at the height of the selection center.
                        // prevWaterLine and prevForceResultant are seeded 1% above level and mass
                        // so the first secant step has a base to work from: level 2 and mass 50
                        // give 2.02 and 50.5.
                        if (waterLine.IsZero() && !WaterLinePredefined)
                        {
                            waterLine = ballastElementCOG[(int)Profile.Vertical];
                            prevWaterLine = waterLine * 1.01;
                            prevForceResultant = mass * 1.01;
                            isZeroedLevel = true;
                        }
                        else
                        {
                            isZeroedLevel = false;
                        }

                        // With no mass and no level, the level is put at the height of the
                        // selection center and the pass below runs only once.
                        if (mass.IsZero() & isZeroedLevel)
                        {
                            waterLine = summaryBallastCog[(int)Profile.Vertical];
                        }
                    }
                    else//other itterations
                    {
                        // Secant step on level against enclosed mass: new = w + (w − wPrev) / (F/g
                        // − mPrev) × (m − F/g), with F the vertical force. For w = 2, wPrev = 1,
                        // F/g = 50, mPrev = 30 and m = 70 this gives 2 + 1/20 × 20 = 3. Equal
                        // masses in two passes make the divisor zero.
                        waterLine = savedPreviousWaterLine + (savedPreviousWaterLine - prevWaterLine) / (forceResultants[(int)Profile.Vertical + 9] / 1 /
                            gravityForce[(int)Profile.Vertical] - prevForceResultant) * (mass - forceResultants[(int)Profile.Vertical + 9] / gravityForce[(int)Profile.Vertical]);
                        // A step below the lowest element center would press nothing, so the level
                        // is lifted just above it and the user is told.
                        if (waterLine < minVerticalCoord)
                        {
                            Msg.DefaultMessage(Resources.TankLoad_WariningLowLevel, false);
                            waterLine = minVerticalCoord + perturbation;
                            perturbation += 0.1;
                            Msg.DefaultMessage(string.Format(Resources.TankLoad_LevelIncresed, waterLine,
                                System.Globalization.CultureInfo.InvariantCulture), false);
                        }

                        // Saved for the next secant step after the new level has been chosen.
                        prevForceResultant = forceResultants[(int)Profile.Vertical + 9] / 1 / gravityForce[(int)Profile.Vertical];
                        prevWaterLine = savedPreviousWaterLine;
                    }

                    int loadId = Id;

                    // The host load is deleted and recreated under the same Id every pass, so only
                    // the latest pressures remain in the host.
                    FemapApp.DeleteFemLoad(Id);
                    loadId = FemapApp.PutFemLoad(new FemLoad(loadId, "", ""), Title).Id;

                    #region Define Element under Pressure
                    ///define new set of elements under pressure
                    _elementUnderPressure.Clear();
                    int k = 0;

                    // Each element starts again from StartCog, so the tilt and wave are applied
                    // afresh each pass rather than on top of the previous pass's result.
                    for (int i = 0; i < _entities.Count; i++)
                    {
                        int tmpEl = _entities[i];
                        // cog receives a copy, so StartCog stays untouched while the copy is
                        // transformed.
                        Array.Copy(_pressures[tmpEl].StartCog, cog, 3);
                        if (!Pitch.IsZero() | !Roll.IsZero() || WaveInfluence)
                        {
                            CoordinateTransformation(ref cog, Pitch, Roll, wave, WaveInfluence);
                        }

                        // Rounding to five decimals lets an element lying exactly at the level
                        // count as pressed. Pressure is density × (−gravity) × depth, so gravity
                        // −9.81, density 1000 and depth 2 give 19620. Elements above the level
                        // keep whatever pressure the map already held.
                        if (Math.Round(cog[(int)Profile.Vertical], 5) <= waterLine)
                        {
                            _elementUnderPressure.Add(tmpEl);
                            nconnect[k, (int)Profile.LengthAxis] = tmpEl;
                            _pressures[tmpEl].Pressure = tankDensity * -1 * gravityForce[(int)Profile.Vertical] * (waterLine - cog[(int)Profile.Vertical]);
                            for (int t = 0; t <= 2; t++)
                            {
                                _pressures[tmpEl].Cog[t] = cog[t];
                            }

                            k++;
                        }
                    }
                    #endregion

                    #region Save create  load

                    // Flat arrays with a fixed stride per element: the side goes at index 3·i of
                    // the connection array and the pressure at 5·i of the level array. The
                    // remaining slots and the whole flag array stay zero.
                    var createConnect = new int[4 * _elementUnderPressure.Count];
                    var createLvl = new double[5 * _elementUnderPressure.Count];
                    var createGlobCordFlg = new int[5 * _elementUnderPressure.Count];

                    for (int i = 0; i <= _elementUnderPressure.Count - 1; i++)
                    {
                        // An element without a map entry leaves zero side and pressure in its
                        // slots.
                        if (_pressures.ContainsKey(_elementUnderPressure[i]))
                        {
                            createConnect[3 * i] = _pressures[_elementUnderPressure[i]].Side;
                            createLvl[5 * i] = _pressures[_elementUnderPressure[i]].Pressure;
                        }
                    }

                    // Writes all pressed elements as one pressure load under Id.
                    FemapApp.PutLoadMesh(Id, _elementUnderPressure.ToArray(), 42, createConnect, createLvl, createGlobCordFlg);

                    #endregion

                    #region Calculate forces and sides

                    // Forces and moments are summed about the selection center; the vertical force
                    // sits at vertical index + 9.
                    FemapApp.GetAllSummedForces(_elementUnderPressure.ToArray(), summaryBallastCog, out forceResultants);

                    double zForce = forceResultants[(int)Profile.Vertical + 9];
                    int sumLoop = 0;
                    // A positive vertical force means the pressure pushes the wrong way. With
                    // automatic sides, every entry in the map, pressed or not, gets the opposite
                    // face and the load is rewritten. With user sides and a derived level the run
                    // fails.
                    if (zForce > 0)
                    {
                        if (AutomaticallyRecognizeSides)
                        {
                            FemapApp.DeleteFemLoad(Id);
                            loadId = FemapApp.PutFemLoad(new FemLoad(loadId, "", ""), Title).Id;

                            foreach (var keyValuePar in _pressures)
                            {
                                keyValuePar.Value.Side = GetOppositeFace(keyValuePar.Value.Side);
                            }

                            for (var i = 0; i < _elementUnderPressure.Count; i++)
                            {
                                createConnect[3 * i] = _pressures[_elementUnderPressure[i]].Side;
                            }

                            FemapApp.PutLoadMesh(Id, _elementUnderPressure.ToArray(), 42, createConnect, createLvl, createGlobCordFlg);
                        }
                        else
                        {
                            if (isZeroedLevel)
                            {
                                Msg.Errors(Resources.TankLoad_SumForcePositive, true);
                                return false;
                            }
                        }
                    }
                    #endregion

                    #region Calculate summary Mx My center
                    // Skipped when the vertical force is zero, so no division by zero occurs.
                    // Otherwise each in-plane coordinate of the force center is a moment divided
                    // by the vertical force, with the pair of moment slots chosen by the vertical
                    // and length axes.
                    if (!forceResultants[(int)Profile.Vertical + 9].IsZero())
                    {
                        switch (Profile.Vertical)
                        {
                            case Axis.X:
                                switch (Profile.LengthAxis)
                                {
                                    case Axis.Y:
                                        distanceToWater[1] = -forceResultants[14] / forceResultants[(int)Profile.Vertical + 9];
                                        distanceToWater[2] = forceResultants[13] / forceResultants[(int)Profile.Vertical + 9];
                                        break;
                                    case Axis.Z:
                                        distanceToWater[2] = -forceResultants[13] / forceResultants[(int)Profile.Vertical + 9];
                                        distanceToWater[1] = forceResultants[14] / forceResultants[(int)Profile.Vertical + 9];
                                        break;
                                }
                                centerPoint[1] = distanceToWater[1];
                                centerPoint[2] = distanceToWater[2];
                                break;
                            case Axis.Y:
                                switch (Profile.LengthAxis)
                                {
                                    case Axis.X:
                                        distanceToWater[0] = -forceResultants[14] / forceResultants[(int)Profile.Vertical + 9];
                                        distanceToWater[2] = forceResultants[12] / forceResultants[(int)Profile.Vertical + 9];
                                        break;
                                    case Axis.Z:
                                        distanceToWater[2] = -forceResultants[12] / forceResultants[(int)Profile.Vertical + 9];
                                        distanceToWater[0] = forceResultants[14] / forceResultants[(int)Profile.Vertical + 9];
                                        break;
                                }
                                centerPoint[0] = distanceToWater[0];
                                centerPoint[2] = distanceToWater[2];
                                break;
                            case Axis.Z:
                                switch (Profile.LengthAxis)
                                {
                                    case Axis.Y:
                                        distanceToWater[0] = -forceResultants[13] / forceResultants[(int)Profile.Vertical + 9];
                                        distanceToWater[1] = forceResultants[12] / forceResultants[(int)Profile.Vertical + 9];
                                        break;
                                    case Axis.X:
                                        distanceToWater[1] = -forceResultants[12] / forceResultants[(int)Profile.Vertical + 9];
                                        distanceToWater[0] = forceResultants[13] / forceResultants[(int)Profile.Vertical + 9];
                                        break;
                                }
                                centerPoint[0] = distanceToWater[0];
                                centerPoint[1] = distanceToWater[1];
                                break;
                        }
                    }
                    #endregion

                    #region Calculate loads from calculated pressure
                    // Read again because the sides may have been flipped above.
                    FemapApp.GetAllSummedForces(_elementUnderPressure.ToArray(), summaryBallastCog, out forceResultants);
                    #endregion

                    #region Refreash data
                    // Copies forces and moments into slots 0..5; the moments are divided by the
                    // length factor after the loop.
                    summedForces[0] = forceResultants[9];
                    summedForces[1] = forceResultants[10];
                    summedForces[2] = forceResultants[11];
                    summedForces[3] = forceResultants[12];
                    summedForces[4] = forceResultants[13];
                    summedForces[5] = forceResultants[14];

                    // Vertical residual: force minus mass times gravity. With gravity −9.81 and
                    // mass 10, a force of −98.1 gives 0.
                    pressureConvergence = forceResultants[(int)Profile.Vertical + 9] - mass * gravityForce[(int)Profile.Vertical];
                    nullAXConvergence = 0;
                    nullBYConvergence = 0;
                    #endregion

                    #region Write information to message
                    ShowInfoMessage(iterationCount, pressureConvergence, waterLine);
                    #endregion
                    // Forces are kept rounded to two decimals for the description table and Save.
                    _forceX = SystemTypesExtensions.Round(forceResultants[9], 2);
                    _forceY = SystemTypesExtensions.Round(forceResultants[10], 2);
                    _forceZ = SystemTypesExtensions.Round(forceResultants[11], 2);

                    
                    // Only a derived level with a nonzero mass keeps iterating. Every other case
                    // zeroes the residuals so the loop ends after this pass.
                    if (mass.IsZero() || !isZeroedLevel)
                    {
                        //prepare for exit from cycle
                        nullAXConvergence = 0;
                        nullBYConvergence = 0;
                        pressureConvergence = 0;
                    }

                    firstItteration = false;

                }

                #endregion

                #region Calculate Level and restore model data
                // The level is stored back in model units, and density and the result vectors are
                // converted back as well.
                _waterLine = waterLine / FactorLength[(int)Profile.ModelUnit];


                // Back to degrees with the reversed sign kept, so a profile pitch of 5 leaves
                // Pitch at −5.
                Pitch *= 180 / Math.PI;
                Roll *= 180 / Math.PI;
                if (!useGravity)
                {
                    gravityForce[(int)Profile.Vertical] = 0;
                }

                waterLine /= FactorLength[(int)Profile.ModelUnit];
                tankDensity *= Math.Pow(FactorLength[(int)Profile.ModelUnit], 3) / FactorMass[(int)Profile.ModelUnit];

                for (int i = 0; i <= 2; i++)
                {
                    centerPoint[i] /= FactorLength[(int)Profile.ModelUnit];
                    summedForces[i + 3] /= FactorLength[(int)Profile.ModelUnit];
                }

                #endregion

   
                //delete result load. Actual one stored in pressures
                FemapApp.DeleteFemLoad(-1);

                Msg.Simple(string.Format(Resources.ObjectCreated, EntityTypeIdTitle));
            }

            catch (Exception)
            {
                Msg.Errors(string.Format(Resources.CreateObjectFailed, EntityTypeIdTitle), false);
                return false;
            }

            finally
            {
                // Runs on every exit, including the early returns, so _entities starts empty on
                // the next call.
                _entities.Clear();
            }
            
            // Reached only on success; the base class finishes creation.
            base.CreateLoad();
            return true;
        }

        /// <summary>
        /// Same level search as CreateLoadFemap, run through NxApplication. Here summed forces come
        /// back in slots 0..2 and moments in 3..5. The direction of each pressure is carried by its
        /// sign rather than by its face, and the load is removed by Title rather than by Id.
        /// </summary>
        private bool CreateLoadSimcenter(object status)
        {
            IProgressCallback callback = status == null ? null : (IProgressCallback)status;

            // Same reset as in the other host: without a predefined level the search derives the
            // level from the mass.
            if (!WaterLinePredefined) _waterLine = 0;
            double[] cog = new double[3];
            double[] gravityForce = new double[3];
            double[] centerPoint = new double[3];
            double[] distanceToWater = new double[3];
            double[] summedForces = new double[6];
            double[] forceResultants = null;

            double prevWaterLine = 0;
            double prevForceResultant = 0;
            double pressureVolume = 0;

            NxApplication nxApp = Context.Get().FemApp<NxApplication>();

            try
            {
                #region Initiazation 

                double[] pos = {-500 * FactorLength[(int)Profile.ModelUnit],
                            -50 * FactorLength[(int)Profile.ModelUnit],
                            -50 * FactorLength[(int)Profile.ModelUnit]};
                bool useGravity = true;

                gravityForce[(int)Profile.Vertical] = Profile.Gravity * FactorMass[(int)Profile.ModelUnit];
                if (Math.Round(gravityForce[(int)Profile.Vertical], 1).IsZero())
                {
                    //check that gravity is not 0, use earth gravity instead
                    useGravity = false;
                    gravityForce[(int)Profile.Vertical] = -9.81 * FactorMass[(int)Profile.ModelUnit];
                }

                var tankDensity = Density * FactorMass[(int)Profile.ModelUnit] / Math.Pow(FactorLength[(int)Profile.ModelUnit], 3);
                var waterLine = WaterLine * FactorLength[(int)Profile.ModelUnit];
                var mass = Mass * FactorMass[(int)Profile.ModelUnit];

                Pitch = -1 * Profile.PitchAngle * Math.PI / 180;
                Roll = Profile.RollAngle * Math.PI / 180;

                double pressureConvergence = 100 * Profile.Convergence;
                double nullAXConvergence = 100 * Profile.Convergence;
                double nullBYConvergence = 100 * Profile.Convergence;
                bool firstItteration = true;

                try
                {
                    _entities.AddRange(GetSelectedPlateElements());
                }
                catch (Exception)
                { }

                if (_entities.Count == 0)
                {
                    Msg.Errors(Resources.Selection_Contain0Entities, false);
                    return false;
                }

                var wave = GetWaveParameters();

                if ((Pitch != 0) || (Roll != 0))
                {
                    var verticalTankDisplacement = CalculateTankVerticalDisplacement(_entities.ToArray(), wave);
                    waterLine = UpdateLevel(waterLine, verticalTankDisplacement);
                }

                try
                {
                    CalculateElementsCog(_entities.ToArray());
                }
                catch (Exception)
                { }

                GetElementsListCg(_entities.ToArray(), out _, out var ballastElementCOG);
                var summaryBallastCog = ballastElementCOG;


                var isZeroedLevel = waterLine == 0;

                CoordinateTransformation(ref pos, Pitch, Roll, wave, WaveInfluence);

                if (AutomaticallyRecognizeSides)
                    DefineLoadFaces();

                double matrixIteration = 0;
                double prevMatrixA = pressureConvergence;
                double prevMatrixB = nullAXConvergence;
                double prevMatrixC = nullBYConvergence;
                double perturbation = 0.1;
                var nconnect = new int[_entities.Count + 1, 3];
                GetMinMaxVerticalCoordinate(out double minVerticalCoord, out double _);
                int iterationCount = 0;
                #endregion

                #region Press Elemets

                while ((Math.Pow(pressureConvergence, 2) > Profile.Convergence | Math.Pow(nullAXConvergence, 2) > Profile.Convergence | Math.Pow(nullBYConvergence, 2) > Profile.Convergence))
                {
                    // A cancel returns false before the pass is counted.
                    if (callback is not null && callback.IsAborting)
                    {
                        return false;
                    }
                    iterationCount++;
                    if ((callback != null) && callback.IsAborting)
                    {
                        Msg.Errors(Resources.CanceledByUser, false);
                        return false;
                    }

                    if ((matrixIteration == pressureConvergence) & (prevMatrixB == nullAXConvergence) & (prevMatrixC == nullBYConvergence)
                         && !firstItteration)
                    {
                        Msg.Errors(string.Format(Resources.WaterlineCantBeCalculated, EntityTypeIdTitle), true);
                        // Removes the pressure load by Title before failing.
                        nxApp.RemovePressureFemLoad(Title, false);
                        return false;
                    }

                    matrixIteration = pressureConvergence;
                    prevMatrixB = nullAXConvergence;
                    prevMatrixC = nullBYConvergence;

                    var savedPreviousWaterLine = waterLine;

                    //first itteration
                    if (firstItteration)
                    {
                        if (waterLine.IsZero() && !WaterLinePredefined)
                        {
                            waterLine = ballastElementCOG[(int)Profile.Vertical];
                            prevWaterLine = waterLine * 1.01;
                            prevForceResultant = mass * 1.01;
                            isZeroedLevel = true;
                        }
                        else
                        {
                            isZeroedLevel = false;
                        }

                        if (mass.IsZero() & isZeroedLevel)
                        {
                            waterLine = summaryBallastCog[(int)Profile.Vertical];
                        }
                    }
                    else//other itterations
                    {
                        // Same secant step as in the other host, but the vertical force is read
                        // directly at (int)Profile.Vertical.
                        waterLine = savedPreviousWaterLine + (savedPreviousWaterLine - prevWaterLine) / (forceResultants[(int)Profile.Vertical] / 1 /
                                    gravityForce[(int)Profile.Vertical] - prevForceResultant) * (mass - forceResultants[(int)Profile.Vertical] / gravityForce[(int)Profile.Vertical]);
                        if (waterLine < minVerticalCoord)
                        {
                            Msg.DefaultMessage(Resources.TankLoad_WariningLowLevel, false);
                            waterLine = minVerticalCoord + perturbation;
                            perturbation += 0.1;
                            Msg.DefaultMessage(string.Format(Resources.TankLoad_LevelIncresed, waterLine,
                                System.Globalization.CultureInfo.InvariantCulture), false);
                        }

                        prevForceResultant = forceResultants[(int)Profile.Vertical] / 1 / gravityForce[(int)Profile.Vertical];
                        prevWaterLine = savedPreviousWaterLine;
                    }

                    // Removes the previous pass's load by Title before the new pressures are
                    // written.
                    nxApp.RemovePressureFemLoad(Title, false);
                    #region Define Element under Pressure
                    ///define new set of elements under pressure
                    _elementUnderPressure.Clear();
                    int k = 0;

                    for (int i = 0; i < _entities.Count; i++)
                    {
                        int tmpEl = _entities[i];
                        Array.Copy(_pressures[tmpEl].StartCog, cog, 3);
                        if (!Pitch.IsZero() | !Roll.IsZero() || WaveInfluence)
                        {
                            CoordinateTransformation(ref cog, Pitch, Roll, wave, WaveInfluence);
                        }

                        if (Math.Round(cog[(int)Profile.Vertical], 5) <= waterLine)
                        {
                            _elementUnderPressure.Add(tmpEl);
                            nconnect[k, (int)Profile.LengthAxis] = tmpEl;
                            _pressures[tmpEl].Pressure = tankDensity * -1 * gravityForce[(int)Profile.Vertical] * (waterLine - cog[(int)Profile.Vertical]);
                            for (int t = 0; t <= 2; t++)
                            {
                                _pressures[tmpEl].Cog[t] = cog[t];
                            }

                            k++;
                        }
                    }
                    #endregion

                    #region Save create  load
                    // p collects face numbers, pressure the signed values and cogArray the element
                    // centers, all in _elementUnderPressure order.
                    double zForce = 0;
                    var p = new List<int>();
                    var pressure = new List<double>();

                    List<double[]> cogArray = new ();

                    for (int i = 0; i < _elementUnderPressure.Count; i++)
                    {
                        int elementId = _elementUnderPressure[i];
                        // Every pressed id is looked up in the model to get its shell flag and
                        // center.
                        IElement el = Model.Elements.GetById(elementId);

                        // A shell element on side 2 is written as side 1 with the pressure
                        // unchanged. Every other element keeps its side and has its pressure
                        // negated, so side 2 is expressed through the sign.
                        if (el.IsShellElement && _pressures[elementId].Side == 2)
                        {
                            p.Add(1);
                            pressure.Add(_pressures[elementId].Pressure);
                        }
                        else
                        {
                            p.Add(_pressures[elementId].Side); 
                            pressure.Add(-_pressures[elementId].Pressure);
                        }

                        cogArray.Add(el.GetCenterArray);
                    }
                    #endregion

                    #region Calculate forces and sides
                    // Writes all pressed elements in one call under Id and Title, then sums forces
                    // about the selection center.
                    nxApp.PutPlateSolidPressureFemLoads(_elementUnderPressure.ToArray(), p.ToArray(), pressure.ToArray(), Id, Title, cogArray);

                    forceResultants = nxApp.GetAllSumOfForces(Id, summaryBallastCog);

                    zForce = forceResultants[(int)Profile.Vertical];

                    int sumLoop = 0;
                    // With automatic sides, a positive vertical force is corrected by negating
                    // every pressure and rewriting the load. In this host the sides stored in
                    // _pressures stay as they were.
                    if (zForce > 0)
                    {
                        if (AutomaticallyRecognizeSides)
                        {
                            nxApp.RemovePressureFemLoad(Title, false);

                            for (int pIndex = 0; pIndex < pressure.Count; pIndex++)
                            {
                                pressure[pIndex] = -1 * pressure[pIndex];
                            }

                            nxApp.PutPlateSolidPressureFemLoads(_elementUnderPressure.ToArray(), p.ToArray(), pressure.ToArray(), Id, Title, cogArray);
                        }
                        else
                        {
                            if (isZeroedLevel)
                            {
                                Msg.Errors(Resources.TankLoad_SumForcePositive, true);
                                return false;
                            }
                        }
                    }
                    #endregion

                    #region Calculate summary Mx My center
                    // The center, refreshed forces and vertical residual are updated only for a
                    // nonzero vertical force; otherwise the residual keeps the previous pass's
                    // value.
                    if (forceResultants[(int)Profile.Vertical].IsNotZero())
                    {
                        switch (Profile.Vertical)
                        {
                            case Axis.X:
                                switch (Profile.LengthAxis)
                                {
                                    case Axis.Y:
                                        distanceToWater[1] = -forceResultants[5] / forceResultants[(int)Profile.Vertical];
                                        distanceToWater[2] = forceResultants[4] / forceResultants[(int)Profile.Vertical];
                                        break;
                                    case Axis.Z:
                                        distanceToWater[1] = -forceResultants[4] / forceResultants[(int)Profile.Vertical];
                                        distanceToWater[2] = forceResultants[5] / forceResultants[(int)Profile.Vertical];
                                        break;
                                }
                                centerPoint[1] = distanceToWater[1];
                                centerPoint[2] = distanceToWater[2];
                                break;
                            case Axis.Y:
                                switch (Profile.LengthAxis)
                                {
                                    case Axis.X:
                                        distanceToWater[0] = -forceResultants[5] / forceResultants[(int)Profile.Vertical];
                                        distanceToWater[2] = forceResultants[3] / forceResultants[(int)Profile.Vertical];
                                        break;
                                    case Axis.Z:
                                        distanceToWater[0] = -forceResultants[3] / forceResultants[(int)Profile.Vertical];
                                        distanceToWater[2] = forceResultants[5] / forceResultants[(int)Profile.Vertical];
                                        break;
                                }
                                centerPoint[0] = distanceToWater[0];
                                centerPoint[2] = distanceToWater[2];
                                break;
                            case Axis.Z:
                                switch (Profile.LengthAxis)
                                {
                                    case Axis.X:
                                        distanceToWater[0] = -forceResultants[4] / forceResultants[(int)Profile.Vertical];
                                        distanceToWater[1] = forceResultants[3] / forceResultants[(int)Profile.Vertical];
                                        break;
                                    case Axis.Y:
                                        distanceToWater[0] = -forceResultants[3] / forceResultants[(int)Profile.Vertical];
                                        distanceToWater[1] = forceResultants[4] / forceResultants[(int)Profile.Vertical];
                                        break;
                                }
                                centerPoint[0] = distanceToWater[0];
                                centerPoint[2] = distanceToWater[2];
                                break;
                        }

                        // Read again after the possible sign flip.
                        forceResultants = nxApp.GetAllSumOfForces(Id, summaryBallastCog);
                        #endregion


                        #region Refreash data
                        summedForces[0] = forceResultants[0];
                        summedForces[1] = forceResultants[1];
                        summedForces[2] = forceResultants[2];
                        summedForces[3] = forceResultants[3];
                        summedForces[4] = forceResultants[4];
                        summedForces[5] = forceResultants[5];

                        // Vertical residual, computed as in the other host.
                        pressureConvergence = forceResultants[(int)Profile.Vertical] - mass * gravityForce[(int)Profile.Vertical];
                    }

                    nullAXConvergence = 0;
                    nullBYConvergence = 0;
                    #endregion

                    #region Write information to message
                    ShowInfoMessage(iterationCount, pressureConvergence, waterLine);
                    #endregion
                    // As in the other host, only a derived level with a nonzero mass keeps
                    // iterating.
                    if (mass.IsZero() || !isZeroedLevel)
                    {
                        //prepare for exit from cycle
                        nullAXConvergence = 0;
                        nullBYConvergence = 0;
                        pressureConvergence = 0;
                    }

                    firstItteration = false;

                    // Set after the exit check from the last forces read, rounded to two decimals.
                    _forceX = SystemTypesExtensions.Round(forceResultants[0], 2);
                    _forceY = SystemTypesExtensions.Round(forceResultants[1], 2);
                    _forceZ = SystemTypesExtensions.Round(forceResultants[2], 2);
                }

                #endregion

                #region Calculate Level and restore model data
                // The level is stored back in model units. The last load written stays in the host
                // under Id.
                _waterLine = waterLine / FactorLength[(int)Profile.ModelUnit];


                Pitch *= 180 / Math.PI;
                Roll *= 180 / Math.PI;
                if (!useGravity)
                {
                    gravityForce[(int)Profile.Vertical] = 0;
                }

                waterLine /= FactorLength[(int)Profile.ModelUnit];
                tankDensity *= Math.Pow(FactorLength[(int)Profile.ModelUnit], 3) / FactorMass[(int)Profile.ModelUnit];

                for (int i = 0; i <= 2; i++)
                {
                    centerPoint[i] /= FactorLength[(int)Profile.ModelUnit];
                    summedForces[i + 3] /= FactorLength[(int)Profile.ModelUnit];
                }

                #endregion


                Msg.Simple(string.Format(Resources.ObjectCreated, EntityTypeIdTitle));
            }

            catch (Exception)
            {
                Msg.Errors(string.Format(Resources.CreateObjectFailed, EntityTypeIdTitle), false);
                return false;
            }

            finally
            {
                _entities.Clear();
            }
            base.CreateLoad();
            return true;
        }


        /// <summary>
        /// Create new pressure elements or update Pressures collection
        /// paramter min ensures minimum count of elements being updated
        /// </summary>
        /// <param name="elementIds">ids of elements to process</param>
        public void InitilizePressureElements(int[] elementIds)
        {
            // With user sides, existing entries for the given ids are kept with their sides and
            // new ids get side 1; entries for ids not passed are dropped. The same dictionary is
            // cleared and refilled, so other holders of Pressures see the result.
            if (!AutomaticallyRecognizeSides)
            {
                Dictionary<int, ElementPressure> newPressures = new ();

                foreach (var id in elementIds)
                {
                    if (Pressures.ContainsKey(id))
                    {
                        var pressure = Pressures[id];
                        newPressures.Add(id, pressure);
                    }
                    else
                    {
                        var pressure = new ElementPressure()
                        {
                            Side = 1
                        };
                        newPressures.Add(id, pressure);
                    }
                }

                Pressures.Clear();
                foreach (var pressure in newPressures)
                {
                    Pressures.Add(pressure.Key, pressure.Value);
                }
            }
            else
            {
                // With automatic sides, every entry is rebuilt from the element center with side 1
                // and DefineLoadFaces then orients them, so earlier sides are discarded.
                _pressures.Clear();
                foreach (var id in elementIds)
                {
                    IElement element = Model.Elements.GetById(id);
                    ElementPressure pressure = new ElementPressure();
                    pressure.SetParameters(element.Center.Xyz);
                    pressure.Side = 1;
                    _pressures.Add(element.Id, pressure);
                }
                DefineLoadFaces();
            }
        }

        /// <summary>
        /// Create new pressure elements or update Pressures collection
        /// </summary>
        /// <param name="elementIds">ids of elements to process</param>
        public void CalculateElementsCog(int[] elementIds)
        {
            // Existing entries keep their side and only refresh their start center from the
            // element center; new ids get side 1. Nothing is removed, so entries for elements no
            // longer selected remain in the map.
            foreach (var id in elementIds)
            {
                IElement element = Model.Elements.GetById(id);
                if (!_pressures.ContainsKey(id))
                {
                    ElementPressure pressure = new ElementPressure();
                    pressure.SetParameters(element.Center.Xyz);
                    pressure.Side = 1;
                    _pressures.Add((element).Id, pressure);
                }
                else
                {
                    _pressures[id].SetParameters(element.Center.Xyz);
                }
            }
        }
         /// <summary>
         /// Return pressure data as donditioned by automatically combine pressure between eleents or user selected
        /// </summary>
         /// <param name="elementIDs">returns element IDs</param>
         /// <returns>return pressure values</returns>
        public List<double> GetPressureData(ref List<int> elementIDs)
        {
            // Create a set for faster lookup
            HashSet<int> filter = new HashSet<int>(Selection.Items());

            // Filter elements using the LINQ Where method
            HashSet<int> filteredElements = new HashSet<int>(_elementUnderPressure.Where(filter.Contains));

            // Create dictionaries for quick pressure and element ID retrieval
            var filteredPressures = _pressures.Where(pair => filteredElements.Contains(pair.Key)).ToArray();

            // Retrieve matched element IDs and pressures
            elementIDs = filteredPressures.Select(pair => pair.Key).ToList();
            // Ids and pressures come from one pass over the map, so they line up index by index.
            // Only elements that are both currently selected and pressed in the last run are
            // returned, and the caller's list is replaced, not appended to.
            List<double> pressureMatched = filteredPressures.Select(pair => pair.Value.Pressure).ToList();

            return pressureMatched;
        }

        #endregion

        #region 
        /// <summary>
        /// Check direction for elment with respect to each neigbour
        /// </summary>
        /// <param name="nconnect">index of check elements and its neighbour</param>
        /// <returns>true if direction isn't changed. false if itn´s changed</returns>
        private bool IsDirectionEqual(int[,] nconnect)
        {
            // As DefineLoadFaces fills it, row 0 holds the edge's start node index in the current
            // element (length column) and in the neighbour (width column), and row 1 does the same
            // for the end node. The current indices differ by one, so the result is true exactly
            // when the neighbour lists the edge in the same cyclic order. Neighbour indices 1→2 or
            // the wrap 3→0 give true; 2→1 or 0→3 give false.
            bool directioAX;
            var connectionEqualityAX = Math.Abs(nconnect[1, (int)Profile.LengthAxis] - nconnect[0, (int)Profile.LengthAxis]) <=
                                       1;

            if (Math.Abs(nconnect[1, (int)Profile.WidthAxis] - nconnect[0, (int)Profile.WidthAxis]) > 1)
            {
                directioAX = nconnect[1, (int)Profile.WidthAxis] >= nconnect[0, (int)Profile.WidthAxis];
            }
            else
            {
                directioAX = nconnect[1, (int)Profile.WidthAxis] < nconnect[0, (int)Profile.WidthAxis];
            }

            return !(connectionEqualityAX == directioAX);
        }

        /// <summary>
        /// Calculate vertical tank displacement due to pitch and roll angle
        /// </summary>
        /// <param name="entities">tank pressure element ids</param>
        /// <param name="wave">wave parameters</param>
        /// <returns>vertical tank displacement</returns>
        private double CalculateTankVerticalDisplacement(int[] entities, double[] wave)
        {
            // The center is transformed twice, both times without the wave: once with zero angles,
            // which for the axis pairs handled there only subtracts the reference point, and once
            // with the current Pitch and Roll in radians. The vertical difference is returned.
            // Reference height 1, center height 3 and a tilted relative height of 2.5 give 2.5 − 2
            // = 0.5.
            GetElementsListCg(entities, out _, out var cog);
            CoordinateTransformation(ref cog, 0, 0, wave, false);
            var verticalTankDisplacement = cog[(int)Profile.Vertical];

            GetElementsListCg(entities, out _, out cog);
            CoordinateTransformation(ref cog, Pitch, Roll, wave, false);
            verticalTankDisplacement = cog[(int)Profile.Vertical] - verticalTankDisplacement;

            return verticalTankDisplacement;
        }

        /// <summary>
        /// Update level
        /// </summary>
        /// <param name="level">initial level</param>
        /// <param name="verticalTankDisplacement">tank displacement</param>
        /// <returns>water level</returns>
        private double UpdateLevel(double level, double verticalTankDisplacement)
        {
            // Moves the level into coordinates relative to the reference point and adds the tilt
            // shift; level 4, reference height 1 and shift 0.5 give 3.5.
            return level - Profile.ReferencePoint[(int)Profile.Vertical] + verticalTankDisplacement;
        }

        /// <summary>
        /// Return wave prameters
        /// </summary>
        /// <returns>wave paramters</returns>
        private double[] GetWaveParameters()
        {
            // Slot order is height, length, angle, phase; CoordinateTransformation reads the slots
            // by these indices.
            var wave = new double[4];
            // Height and length are multiplied by the length factor. Angles go to radians.
            wave[0] = Profile.WaveHeight * FactorLength[(int)Profile.ModelUnit];
            wave[1] = Profile.WaveLength * FactorLength[(int)Profile.ModelUnit];
            wave[2] = Profile.WaveAngle * Math.PI / 180;
            wave[3] = Profile.WavePhase * Math.PI / 180;

            return wave;
        }

        /// <summary>
        /// Return Elements Center off Gravity
        /// </summary>
        /// <param name="elementIDs">checked Elements</param>
        /// <param name="structMass">Mass of given elements</param>
        /// <param name="centerOfGravity">cog of elements</param>
        private void GetElementsListCg(int[] elementIDs, out double structMass, out double[] centerOfGravity)
        {
            // Mass and center come from the active host application.
            MassCog myCog = Context.Get().FemApplication().CalculateMassAndCog(elementIDs);
            structMass = myCog.TotalMass;
            centerOfGravity = myCog.Cog.Xyz;
        }

        /// <summary>
        /// Calculate coordinates depending on selected otrientationa nd wave
        /// </summary>
        /// <param name="coord">input and output coordinate</param>
        /// <param name="pitch">pitch angle</param>
        /// <param name="roll">roll angle</param>
        /// <param name="wave">wave</param>
        private void CoordinateTransformation(
            ref double[] coord, double pitch, double roll, double[] wave,
            bool waveInfluence)
        {
            // Works on the point relative to Profile.ReferencePoint, and the output stays relative
            // without being shifted back. Rotation uses pitch and roll in radians with a matrix
            // chosen by the vertical and length axes, and a different set of matrices when the
            // level is predefined. Axis pairs not handled, such as equal vertical and length axes,
            // leave the input neither rotated nor shifted.
            double[] coordSubDisp = new double[3];
            double T = 0;

            for (int i = 0; i <= 2; i++)
            {
                coordSubDisp[i] = coord[i] - Profile.ReferencePoint[i];
            }

            if (!WaterLinePredefined)
            {
                if (Profile.Vertical == Axis.Z)
                {
                    if (Profile.LengthAxis == Axis.X)
                    {
                        coord[0] = Math.Cos(pitch) * coordSubDisp[0] -
                            Math.Sin(pitch) * Math.Sin(roll) * coordSubDisp[1] -
                            Math.Sin(pitch) * Math.Cos(roll) * coordSubDisp[2];
                        coord[1] = Math.Cos(roll) * coordSubDisp[1] - Math.Sin(roll) * coordSubDisp[2];
                        coord[2] = Math.Sin(pitch) * coordSubDisp[0] + Math.Cos(pitch) * Math.Sin(roll) * coordSubDisp[1] +
                            Math.Cos(pitch) * Math.Cos(roll) * coordSubDisp[2];
                    }
                    else if (Profile.LengthAxis == Axis.Y)
                    {
                        coord[0] = Math.Cos(pitch) * coordSubDisp[0] + Math.Sin(pitch) * coordSubDisp[2];
                        coord[1] = Math.Sin(roll) * Math.Sin(pitch) * coordSubDisp[0] + Math.Cos(roll) * coordSubDisp[1] -
                            Math.Sin(roll) * Math.Cos(pitch) * coordSubDisp[2];
                        coord[2] = -Math.Cos(roll) * Math.Sin(pitch) * coordSubDisp[0] + Math.Sin(roll) * coordSubDisp[1] +
                            Math.Cos(pitch) * Math.Cos(roll) * coordSubDisp[2];
                    }
                }
                else if (Profile.Vertical == Axis.Y)
                {
                    if (Profile.LengthAxis == Axis.X)
                    {
                        coord[0] = Math.Cos(roll) * coordSubDisp[0] - Math.Sin(roll) * Math.Cos(pitch) * coordSubDisp[1] +
                            Math.Sin(roll) * Math.Sin(pitch) * coordSubDisp[2];
                        coord[1] = Math.Sin(roll) * coordSubDisp[0] + Math.Cos(roll) * Math.Cos(pitch) * coordSubDisp[1] -
                            Math.Cos(roll) * Math.Sin(pitch) * coordSubDisp[2];
                        coord[2] = Math.Sin(pitch) * coordSubDisp[1] + Math.Cos(pitch) * coordSubDisp[2];
                    }
                    else if (Profile.LengthAxis == Axis.Z)
                    {
                        coord[0] = Math.Cos(pitch) * coordSubDisp[0] - Math.Sin(pitch) * Math.Cos(roll) * coordSubDisp[1] +
                            Math.Sin(pitch) * Math.Sin(roll) * coordSubDisp[2];
                        coord[1] = Math.Sin(pitch) * coordSubDisp[0] + Math.Cos(pitch) * Math.Cos(roll) * coordSubDisp[1] -
                            Math.Cos(pitch) * Math.Sin(roll) * coordSubDisp[2];
                        coord[2] = Math.Sin(roll) * coordSubDisp[1] + Math.Cos(roll) * coordSubDisp[2];
                    }
                }
                else
                {
                    if (Profile.LengthAxis == Axis.Y)
                    {
                        coord[0] = Math.Cos(pitch) * Math.Cos(roll) * coordSubDisp[0] -
                            Math.Cos(pitch) * Math.Sin(roll) * coordSubDisp[1] + Math.Sin(pitch) * coordSubDisp[2];
                        coord[1] = Math.Sin(roll) * coordSubDisp[0] + Math.Cos(roll) * coordSubDisp[1];
                        coord[2] = -Math.Sin(pitch) * Math.Cos(roll) * coordSubDisp[0] +
                            Math.Sin(pitch) * Math.Sin(roll) * coordSubDisp[1] + Math.Cos(pitch) * coordSubDisp[2];
                    }
                    else if (Profile.LengthAxis == Axis.Z)
                    {
                        coord[0] = Math.Cos(roll) * Math.Cos(pitch) * coordSubDisp[0] -
                            Math.Cos(roll) * Math.Sin(pitch) * coordSubDisp[1] + Math.Sin(roll) * coordSubDisp[2];
                        coord[1] = Math.Sin(pitch) * coordSubDisp[0] + Math.Cos(pitch) * coordSubDisp[1];
                        coord[2] = -Math.Sin(roll) * Math.Cos(pitch) * coordSubDisp[0] +
                            Math.Sin(roll) * Math.Sin(pitch) * coordSubDisp[1] + Math.Cos(roll) * coordSubDisp[2];
                    }

                }
            }
            else
            {
                if (Profile.Vertical == Axis.Z)
                {
                    if (Profile.LengthAxis == Axis.X)
                    {
                        coord[0] = Math.Cos(pitch) * coordSubDisp[0] + Math.Sin(roll) * Math.Sin(pitch) * coordSubDisp[1] +
                            Math.Sin(pitch) * Math.Cos(roll) * coordSubDisp[2];
                        coord[1] = Math.Cos(roll) * coordSubDisp[1] - Math.Sin(roll) * coordSubDisp[2];
                        coord[2] = -Math.Sin(pitch) * coordSubDisp[0] + Math.Sin(roll) * Math.Cos(pitch) * coordSubDisp[1] +
                            Math.Cos(roll) * Math.Cos(pitch) * coordSubDisp[2];
                    }
                    else if (Profile.LengthAxis == Axis.Y)
                    {
                        coord[0] = Math.Cos(roll) * coordSubDisp[0] + Math.Sin(roll) * coordSubDisp[2];
                        coord[1] = Math.Sin(pitch) * Math.Sin(roll) * coordSubDisp[0] + Math.Cos(pitch) * coordSubDisp[1] -
                            Math.Sin(pitch) * Math.Cos(roll) * coordSubDisp[2];
                        coord[2] = -Math.Cos(pitch) * Math.Sin(roll) * coordSubDisp[0] + Math.Sin(pitch) * coordSubDisp[1] +
                            Math.Cos(roll) * Math.Cos(pitch) * coordSubDisp[2];
                    }
                }
                else if (Profile.Vertical == Axis.Y)
                {

                    if (Profile.LengthAxis == Axis.X)
                    {
                        coord[0] = Math.Cos(pitch) * coordSubDisp[0] - Math.Sin(pitch) * Math.Cos(roll) * coordSubDisp[1] +
                            Math.Sin(pitch) * Math.Sin(roll) * coordSubDisp[2];
                        coord[1] = Math.Sin(pitch) * coordSubDisp[0] + Math.Cos(pitch) * Math.Cos(roll) * coordSubDisp[1] -
                            Math.Cos(pitch) * Math.Sin(roll) * coordSubDisp[2];
                        coord[2] = Math.Sin(roll) * coordSubDisp[1] + Math.Cos(roll) * coordSubDisp[2];
                    }
                    else if (Profile.LengthAxis == Axis.Z)
                    {
                        coord[0] = Math.Cos(roll) * coordSubDisp[0] - Math.Sin(roll) * Math.Cos(pitch) * coordSubDisp[1] +
                            Math.Sin(roll) * Math.Sin(pitch) * coordSubDisp[2];
                        coord[1] = Math.Sin(roll) * coordSubDisp[0] + Math.Cos(roll) * Math.Cos(pitch) * coordSubDisp[1] -
                            Math.Cos(roll) * Math.Sin(pitch) * coordSubDisp[2];
                        coord[2] = Math.Sin(pitch) * coordSubDisp[1] + Math.Cos(pitch) * coordSubDisp[2];
                    }
                }
                else
                {
                    if (Profile.LengthAxis == Axis.Y)
                    {
                        coord[0] = Math.Cos(roll) * Math.Cos(pitch) * coordSubDisp[0] -
                            Math.Cos(roll) * Math.Sin(pitch) * coordSubDisp[1] + Math.Sin(roll) * coordSubDisp[2];
                        coord[1] = Math.Sin(pitch) * coordSubDisp[0] + Math.Cos(pitch) * coordSubDisp[1];
                        coord[2] = -Math.Sin(roll) * Math.Cos(pitch) * coordSubDisp[0] +
                            Math.Sin(roll) * Math.Sin(pitch) * coordSubDisp[1] + Math.Cos(roll) * coordSubDisp[2];
                    }
                    else if (Profile.LengthAxis == Axis.Z)
                    {
                        coord[0] = Math.Cos(pitch) * Math.Cos(roll) * coordSubDisp[0] -
                            Math.Cos(pitch) * Math.Sin(roll) * coordSubDisp[1] + Math.Sin(pitch) * coordSubDisp[2];
                        coord[1] = Math.Sin(roll) * coordSubDisp[0] + Math.Cos(roll) * coordSubDisp[1];
                        coord[2] = -Math.Sin(pitch) * Math.Cos(roll) * coordSubDisp[0] +
                            Math.Sin(pitch) * Math.Sin(roll) * coordSubDisp[1] + Math.Cos(pitch) * coordSubDisp[2];
                    }

                }
            }

            // The wave adds a vertical offset T = −H/2 × cos(phase + kx·a + ky·b), with kx =
            // 2π·cos(angle)/λ, ky = 2π·sin(angle)/λ and a, b the in-plane coordinates before
            // rotation. A zero wavelength makes kx and ky zero, so T is uniform: H = 2 and phase 0
            // give T = −1 everywhere.
            if (waveInfluence)
            {
                double waveLengthX = 0, waveLengthY = 0;
                if (!wave[1].IsZero())
                {
                    waveLengthX = 2 * Math.PI * Math.Cos(wave[2]) / wave[1];
                    waveLengthY = 2 * Math.PI * Math.Sin(wave[2]) / wave[1];
                }
                else
                {
                    waveLengthX = 0;
                    waveLengthY = 0;
                }

                // Which in-plane coordinate pairs with kx depends on the vertical and length axes.
                // Only the vertical coordinate changes.
                switch (Profile.Vertical)
                {
                    case Axis.X:
                        if (Profile.LengthAxis == Axis.Y)
                        {
                            T = -wave[0] / 2 * Math.Cos(wave[3] + waveLengthX * coordSubDisp[1] + waveLengthY * coordSubDisp[2]);
                        }
                        else
                        {
                            T = -wave[0] / 2 * Math.Cos(wave[3] + waveLengthX * coordSubDisp[2] + waveLengthY * coordSubDisp[1]);
                        }

                        break;
                    case Axis.Y:
                        if (Profile.LengthAxis == Axis.X)
                        {
                            T = -wave[0] / 2 * Math.Cos(wave[3] + waveLengthX * coordSubDisp[0] + waveLengthY * coordSubDisp[2]);
                        }
                        else
                        {
                            T = -wave[0] / 2 * Math.Cos(wave[3] + waveLengthX * coordSubDisp[2] + waveLengthY * coordSubDisp[0]);
                        }

                        break;
                    case Axis.Z:
                        if (Profile.LengthAxis == Axis.Y)
                        {
                            T = -wave[0] / 2 * Math.Cos(wave[3] + waveLengthX * coordSubDisp[1] + waveLengthY * coordSubDisp[0]);
                        }
                        else
                        {
                            T = -wave[0] / 2 * Math.Cos(wave[3] + waveLengthX * coordSubDisp[0] + waveLengthY * coordSubDisp[1]);
                        }

                        break;
                }
                coord[(int)Profile.Vertical] += T;

            }
        }

        /// <summary>
        /// Return minimum and maximum vertical coordinate
        /// </summary>
        /// <param name="min">minimum vertical coordinate</param>
        /// <param name="max">maximum vertical coordinate</param>
        private void GetMinMaxVerticalCoordinate(out double min, out double max)
        {
            // Scans the start centers of _entities, so CalculateElementsCog must run first. Null
            // entries are skipped, and an empty list leaves min at double.MaxValue and max at
            // double.MinValue.
            min = double.MaxValue;
            max = double.MinValue;
            for (int i = 0; i <= _entities.Count - 1; i++)
            {
                if (_pressures[_entities[i]] == null) continue;
                {
                    if (_pressures[_entities[i]].StartCog[(int)Profile.Vertical] < min)
                    {
                        min = Convert.ToDouble(_pressures[_entities[i]].StartCog[(int)Profile.Vertical]);
                    }
                    if (_pressures[_entities[i]].StartCog[(int)Profile.Vertical] > max)
                    {
                        max = Convert.ToDouble(_pressures[_entities[i]].StartCog[(int)Profile.Vertical]);
                    }
                }
            }
        }

        #endregion

        #region Select
        /// <summary>
        /// Return tank pressure element ids
        /// </summary>
        /// <returns></returns>
        private int[] GetSelectedPlateElements()
        {
            // Works on a clone, so narrowing to plate elements leaves the stored selection as the
            // user made it.
            var clonedSelection = (SelectionRule)Selection.Clone();

            if (Selection == null)
            {
                Msg.Errors(string.Format(Resources.ObjectNotFound, Resources.Report_Selection), true);
            }

            clonedSelection.ReselectPlatesElements(false);
            return clonedSelection.Items();
        }
        #endregion

        #region Message
        /// <summary>
        /// Write iteration details to the message in form
        /// </summary>
        /// <param name="iterationCount">number of iteration</param>
        /// <param name="forceDifference">Mj for vertical axis minus gravity</param>
        /// <param name="waterLineLevel">waterline</param>
        private void ShowInfoMessage(int iterationCount, double forceDifference, double waterLineLevel)
        {
            // Prints the iteration number, the vertical residual and the level, each rounded to
            // three decimals, labelled with the project's force and length units. The numbers are
            // still in the loop's internal units.
            Msg.DefaultMessage(Resources.Iteration + " " + iterationCount.ToString() + "\t Fz " + Model.ProjectSettings.UnitSystem.ForceUnitDescription + " = " + Math.Round(forceDifference, 3).ToString() +
                               "\t " + Resources.Waterline + Model.ProjectSettings.UnitSystem.LengthDescription + ": " + Math.Round(waterLineLevel, 3), false);
        }
        #endregion

        #region Additional
        /// <summary>
        /// Check if clicked face is correct if automatic recognition is used
        /// if user selected seleted elemens for pressure not enough to determine load direction, then stop iterations
        /// </summary>
        /// <returns></returns>
        public void DefineLoadFaces()
        {
            int connectedElementIds;
            // Refills _entities from the selection, so any list the caller built is replaced.
            _entities.Clear();
            _entities.AddRange(GetSelectedPlateElements());
            if (_entities.Count == 0) return;

            // 3×3 scratch array for IsDirectionEqual, with columns picked by Profile.LengthAxis
            // and Profile.WidthAxis.
            var nconnect = new int[3, 3];
            int j = 1;
            int savedI = 0;
            bool[] actualConnection = null;
            int[] problematicConnection = null;
            // subsetKeys collects the element count of each connected group, and j counts elements
            // in the current group.
            List<int> subsetKeys = new();
            int connectionIndex = 1;
            // markedElem holds elements whose side is already fixed; deleteSet holds elements
            // visited or queued.
            HashSet<int> markedElem = new();
            HashSet<int> deleteSet = new();

            List<int> connect = new();
            List<int> storage = new();
            // start connection from the first element
            markedElem.Add(_entities[0]);

            // The walk starts from the first key of the pressure map when it has entries,
            // otherwise from the first selected element, which gets side 1.
            if (_pressures.Count > 0)
            {
                KeyValuePair<int, ElementPressure> first = _pressures.FirstOrDefault();
                connect.Add(first.Key);
            }
            else
            {
                _pressures.Add(_entities[0], new ElementPressure() { Side = 1 });
                connect.Add(_entities[0]);
            }

            // Membership lookup indexed by element id and sized by the model's highest id, so any
            // element id can be tested.
            var actualEntities = new bool[Model.Elements.MaximumId + 1];

            for (int l = 0; l <= _entities.Count - 1; l++)
            {
                actualEntities[_entities[l]] = true;
            }

            IsConnectedPart = true;

            // Breadth-first walk: connect is the current frontier and storage the next one.
            do
            {
                for (int g = 0; g <= connect.Count - 1; g++)
                {
                    IElement elem1 = Model.Elements.GetById(connect[g]);

                    deleteSet.Add(elem1.Id);

                    for (int i = 0; i <= elem1.Nodes.Count - 1; i++)
                    {

                        //get element connected to node
                        List<int> elems1, elems2;
                        // Each consecutive node pair forms an edge, with the last node pairing
                        // with the first. Elements found in both nodes' element lists share that
                        // edge.
                        if (i < elem1.Nodes.Count - 1)
                        {
                            elems1 = Model.ElementsInNode[elem1.Nodes[i].Id];
                            elems2 = Model.ElementsInNode[elem1.Nodes[i + 1].Id];
                        }
                        else
                        {
                            elems1 = Model.ElementsInNode[elem1.Nodes[i].Id];
                            elems2 = Model.ElementsInNode[elem1.Nodes[0].Id];
                        }

                        var shared = elems1.Intersect(elems2).ToArray();

                        //cycle over all connected elements to current element and add their to connect set
                        for (int k = 0; k < shared.Length; k++)
                        {
                            connectedElementIds = shared[k];
                            IElement connectedElement = Model.Elements.GetById(connectedElementIds);
                            if (Convert.ToInt32(elem1.Id) == Convert.ToInt32((connectedElement).Id)) continue;

                            // Neighbours outside the selection are ignored, so the walk never
                            // leaves the tank.
                            if (!actualEntities[(connectedElement).Id])
                                continue;

                            // A neighbour is queued once even if it is reached from several edges.
                            if (!deleteSet.Contains((connectedElement).Id))
                            {
                                storage.Add((connectedElement).Id);
                                deleteSet.Add((connectedElement).Id);
                            }

                            // A side is fixed only once; a later edge to an element that is
                            // already oriented does not change it.
                            if (markedElem.Contains((connectedElement).Id))
                                continue;

                            nconnect[0, (int)Profile.LengthAxis] = i;
                            nconnect[0, (int)Profile.WidthAxis] = connectedElement.GetNodeIndexInElement(elem1.Nodes[i].Id);
                            nconnect[1, (int)Profile.LengthAxis] = i + 1;

                            if (i < elem1.Nodes.Count - 1)
                            {
                                nconnect[1, (int)Profile.WidthAxis] =
                                connectedElement.GetNodeIndexInElement(elem1.Nodes[i + 1].Id);
                            }
                            else
                            {
                                nconnect[1, (int)Profile.WidthAxis] = connectedElement.GetNodeIndexInElement(elem1.Nodes[0].Id);
                            }

                            // Two consistently oriented shells run a shared edge in opposite
                            // directions. A neighbour that runs it the same way has a reversed
                            // normal, so it takes the opposite face to press the same physical
                            // side; otherwise it takes the same face. The neighbour must already
                            // have a _pressures entry.
                            if (IsDirectionEqual(nconnect))
                            {
                                _pressures[(connectedElement).Id].Side = GetOppositeFace(_pressures[elem1.Id].Side);
                            }
                            else
                            {
                                _pressures[(connectedElement).Id].Side = _pressures[elem1.Id].Side;
                            }

                            markedElem.Add((connectedElement).Id);
                            connectionIndex++;
                            j++;
                        }
                    }
                }

                connect.Clear();
                connect.AddRange(storage);
                storage.Clear();

                // continue in a do-while jumps to the loop test. The walk goes on while the
                // frontier has elements and ends when the frontier is empty and every element has
                // been oriented.
                if (!(connect.Count == 0 & connectionIndex < _entities.Count)) continue;
                // An empty frontier with elements left means the selection has more than one
                // edge-connected group. The first unvisited element seeds a new walk with side 1,
                // the finished group's count is recorded and j restarts.
                IsConnectedPart = false;

                for (int h = 0; h <= _entities.Count - 1; h++)
                {
                    if (!deleteSet.Contains(_entities[h]))
                    {
                        connect.Add(_entities[h]);
                        _pressures[_entities[h]].Side = 1;
                        subsetKeys.Add(j);
                        markedElem.Add(_entities[h]);
                        connectionIndex++;
                        j = 1;
                        break;
                    }
                }
            } while (connect.Count > 0);

            // Closes the last group. More than one group is reported to the user with the group
            // count.
            subsetKeys.Add(j);

            if (subsetKeys.Count <= 1) return;
            {
                var message = string.Format(Resources.TankLoad_NotConnectedSelection, Convert.ToString(subsetKeys.Count));
                Msg.Simple(message);
            }
        }

        /// <summary>
        /// Return opposite face id
        /// </summary>
        /// <param name="faceId">face Id</param>
        /// <returns>oppsite face id</returns>
        private static int GetOppositeFace(int faceId)
        {
            // Only faces 1 and 2 exist; any other value throws, and inside a creation run the
            // catch block turns that into the creation-failed message.
            switch (faceId)
            {
                case 1:
                    return 2;
                case 2:
                    return 1;
                default: throw new Exception("Face Id is incorrect");
            }
        }


        #endregion

        #region Data

        /// <summary>
        /// Return all attributes in format of
        /// dictionary(column name, value list by row)
        /// </summary>
        /// <returns>dictionary(column name, value list by row)</returns>
        public override CustomDataTable GetDescriptionTable(IUnitConverterSystem unitConverterSystem = null)
        {
            // Any exception yields null instead of a table.
            try
            {
                // The column count comes from FemLoad.InfoTitles; rows are added below, one per
                // title.
                var table = new CustomDataTable(FemLoad.InfoTitles.Count(), ResultColumnType.Text);

                for (int i = 0; i <= table.ColumnCount - 1; i++)
                {
                    table.ColumnsHeaders[i].Value = FemLoad.InfoTitles[i];
                }

                table.ShowRowHeader = false;
                double selMin = 0;
                double selMax = 0;
                double structMass = 0;

                // Volume is the stored Z force divided by profile gravity and density: 98100 /
                // 9.81 / 1000 = 10. It uses _forceZ whichever axis is vertical.
                var tankVolume = Math.Round(_forceZ / Profile.Gravity / Density, 3);
                this.Model.GetSelectionMinMax(this.Selection.Items(MeshType.Node), out var min, out var max);
                List<string> title = new();
                List<string> desc = new();
            
                // A null unit system leaves the unit labels empty, because concatenating null adds
                // nothing.
                var forceUnitDescription = unitConverterSystem?.WeightUnitDescriptionShort;
                var lengthUnitDescription = unitConverterSystem?.LengthUnitDescriptionShort;

                // title and desc are filled in matching order, so a row added to one must be added
                // to the other at the same position.
                title.AddRange(new[]
                {
                    Resources.FemLoadType,
                    Resources.Report_Selection,
                    Resources.Parameters,
                    Resources.TankLoad_Density + " [" + forceUnitDescription + "/" + lengthUnitDescription + "^3]",
                    Resources.TankLoad_Waterline_Global + " [" + lengthUnitDescription + "]",
                    Resources.TankLoad_Waterline_Local + " [" + lengthUnitDescription + "]",
                    Resources.Report_Mass + " [" + forceUnitDescription + "]",
                    Resources.TankLoad_ConnectedPart,
                    Resources.ProfileParameters,
                    Resources.TankLoad_Ref + Resources.X + " [" + lengthUnitDescription + "]",
                    Resources.TankLoad_Ref + Resources.Y + " [" + lengthUnitDescription + "]",
                    Resources.TankLoad_Ref + Resources.Z + " [" + lengthUnitDescription + "]",
                    Resources.TankLoad_Gravity + " [" + lengthUnitDescription + "/" + unitConverterSystem?.TimeUnitDescriptionShort + "^2]",
                    Resources.TankLoad_Convergence,
                    Resources.TankLoad_PitchAngle,
                    Resources.TankLoad_RollAngle,
                    "Force X " + unitConverterSystem?.ForceUnitDescription,
                    "Force Y " + unitConverterSystem?.ForceUnitDescription,
                    "Force Z " + unitConverterSystem?.ForceUnitDescription,
                    "Applied Volume [" + lengthUnitDescription + "^3]"
                });
                // The local level is the level minus the lowest selection node on the vertical
                // axis: level 5 over a lowest node at 2 gives 3.
                desc.AddRange(new[]
                {
                    this.EntityTypeDescription,
                    Selection.Title,
                    "",
                    Math.Round(Density, 2).ToString(System.Globalization.CultureInfo.InvariantCulture),
                    Math.Round(WaterLine, 2).ToString(System.Globalization.CultureInfo.InvariantCulture),
                    Math.Round(WaterLine - min[(int)Profile.Vertical], 2).ToString(System.Globalization.CultureInfo.InvariantCulture),
                    Math.Round(Mass, 2).ToString(System.Globalization.CultureInfo.InvariantCulture),
                    IsConnectedPart.ToString(),
                    "",
                    Profile.ReferencePointX.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    Profile.ReferencePointY.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    Profile.ReferencePointZ.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    Profile.Gravity.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    Profile.Convergence.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    Math.Round(Profile.PitchAngle, 2).ToString(System.Globalization.CultureInfo.InvariantCulture),
                    Math.Round(Profile.RollAngle, 2).ToString(System.Globalization.CultureInfo.InvariantCulture),
                    Math.Round(_forceX, 2).ToString(System.Globalization.CultureInfo.InvariantCulture),
                    Math.Round(_forceY, 2).ToString(System.Globalization.CultureInfo.InvariantCulture),
                    Math.Round(_forceZ, 2).ToString(System.Globalization.CultureInfo.InvariantCulture),
                    tankVolume.ToString(System.Globalization.CultureInfo.InvariantCulture)
                });
                
                
                // Height of the selection along the vertical axis, rounded to a whole number for
                // display.
                selMin = max[(int)Profile.Vertical] - min[(int)Profile.Vertical];


                title.Add(Resources.TankHeight + " [" + lengthUnitDescription + "]");
                desc.Add(Math.Round(selMin).ToString(System.Globalization.CultureInfo.InvariantCulture));

                // Capacity rows appear only for a positive reference. The difference is a
                // percentage, so volume 9 against capacity 10 gives 10.
                if (_originalCapacity > 0)
                {
                    var tankCapacity = Math.Round(Math.Abs(tankVolume - _originalCapacity) / _originalCapacity * 100, 2);
                    title.Add(Resources.TankCapacity);
                    title.Add(Resources.CapacityDifference);
                    desc.Add(_originalCapacity.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    desc.Add(tankCapacity.ToString(System.Globalization.CultureInfo.InvariantCulture));
                }

                
                for (var index = 0; index <= title.Count - 1; index++)
                {
                    // Before title 2 or 6 is added, a bottom border is drawn under the row added
                    // just before it, splitting the table into groups.
                    if (index is 2 or 6)
                    {
                        table.Rows[table.Rows.Count - 1][0].BorderBottom = 8;
                        table.Rows[table.Rows.Count - 1][1].BorderBottom = 8;
                    }

                    table.AddRow();
                    table.SetCellValue(table.Rows.Count - 1, 0, title[index]);
                    table.SetCellValue(table.Rows.Count - 1, 1, desc[index]);
                }

                // Wave values are listed in the profile's own units, and only when the wave is in
                // use.
                if (WaveInfluence)
                {
                    title.Clear();
                    desc.Clear();
                    title.AddRange(new[]
                    {
                        Resources.Wave_Height, Resources.Wave_Lenght, Resources.Wave_Angle, Resources.Wave_Phase
                    });
                    desc.AddRange(new[]
                    {
                        Profile.WaveHeight.ToString(System.Globalization.CultureInfo.InvariantCulture),
                        Profile.WaveLength.ToString(System.Globalization.CultureInfo.InvariantCulture),
                        Profile.WaveAngle.ToString(System.Globalization.CultureInfo.InvariantCulture),
                        Profile.WavePhase.ToString(System.Globalization.CultureInfo.InvariantCulture)
                    });

                    for (int l = 0; l <= title.Count - 1; l++)
                    {
                        table.AddRow();
                        table.SetCellValue(table.Rows.Count - 1, 0, title[l]);
                        table.SetCellValue(table.Rows.Count - 1, 1, desc[l]);
                    }
                }

                // The last row always gets a closing border.
                table.Rows[table.Rows.Count - 1][0].BorderBottom = 8;
                table.Rows[table.Rows.Count - 1][1].BorderBottom = 8;

                return table;
            }
            catch (Exception)
            {
                return null;
            }
        }

        #endregion

        #region File operation
        /// <summary>
        /// Load TankBallastLoad from disc.
        /// </summary>
        /// <param name="bReader">Reader</param>
        /// <param name="model">CadModel to put reference</param>
        public override bool LoadData(BinaryReader bReader, IModel model)
        {
            // The selection is emptied first so loaded items replace the current ones; the
            // session's file version then picks the reader.
            Selection.Clear();

            return ApplicationSession.GetInstance().FileVersion < 3800
                ? Loadv37(bReader, model)
                : Loadv38(bReader, model);
        }

        /// <summary>
        /// Method for loading information about load from model file version less then 3.8
        /// </summary>
        /// <param name="bReader">Reader</param>
        /// <param name="model">CadModel to put reference</param>
        /// <returns></returns>
        private bool Loadv37(BinaryReader bReader, IModel model)
        {
            // Reads the older layout: level, density, predefined flag and input, angles, mass, a
            // discarded selection flag, then ids that look up a shared acceleration and profile in
            // the model. Each trailing block is read only while bytes remain in the stream.
            try
            {
                _waterLine = bReader.ReadDouble();
                Density = bReader.ReadDouble();
                WaterLinePredefined = bReader.ReadBoolean();
                WaterLineInput = bReader.ReadDouble();
                Pitch = bReader.ReadDouble();
                Roll = bReader.ReadDouble();
                Mass = bReader.ReadDouble();
                bReader.ReadBoolean(); // selection rule
                // An id of −1 keeps the current object; any other id takes the model's object by
                // reference.
                int id = bReader.ReadInt32();
                if (id != -1)
                {
                    Acceleration = Model.HydroloadAccelerations.GetById(id);
                }
                WaveInfluence = bReader.ReadBoolean();
                id = bReader.ReadInt32();
                if (id != -1)
                {
                    Profile = Model.HydroloadProfiles.GetById(id);
                }

                Selection.LoadData(bReader, model);

                if (bReader.BaseStream.Position < bReader.BaseStream.Length)
                {
                    // A counted list of ints is read and dropped so the stream stays aligned.
                    var tmpCount = bReader.ReadInt32();
                    for (var i = 0; i <= tmpCount - 1; i++)
                    {
                        bReader.ReadInt32();
                    }
                }

                if (bReader.BaseStream.Position < bReader.BaseStream.Length)
                {
                    // Two counts are read and the loop runs over the first one. Every element read
                    // is also listed as pressed, and no side is read in this layout.
                    int numOfPressures = bReader.ReadInt32();
                    int numOfElmUnderPres = bReader.ReadInt32();
                    _pressures.Clear();

                    for (int i = 0; i < numOfPressures; i++)
                    {
                        var elementId = bReader.ReadInt32();
                        _elementUnderPressure.Add(elementId);
                        var pressure = new ElementPressure()
                        {
                            Pressure = bReader.ReadDouble()
                        };

                        _pressures.Add(elementId, pressure);
                    }
                }
                if (bReader.BaseStream.Position < bReader.BaseStream.Length)
                {
                    _forceX = bReader.ReadDouble();
                    _forceY = bReader.ReadDouble();
                    _forceZ = bReader.ReadDouble();
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Method for loading information about load from model file version 3.8 or higher
        /// </summary>
        /// <param name="binaryReader">Reader</param>
        /// <param name="model">CadModel to put reference</param>
        /// <returns></returns>
        private bool Loadv38(BinaryReader binaryReader, IModel model)
        {
            // Reads exactly what Save writes, in the same order: scalar fields, inline profile
            // values, acceleration vectors, then the selection. Optional trailing blocks depend on
            // the bytes left and, for the forces, on the file update number.
            try
            {
                _waterLine = binaryReader.ReadDouble();
                Density = binaryReader.ReadDouble();
                WaterLinePredefined = binaryReader.ReadBoolean();
                WaterLineInput = binaryReader.ReadDouble();
                Pitch = binaryReader.ReadDouble();
                Roll = binaryReader.ReadDouble();
                Mass = binaryReader.ReadDouble();
                WaveInfluence = binaryReader.ReadBoolean();

                // A missing profile or acceleration is created with this load's Id before its
                // values are filled in.
                if (Profile is null) Profile = new BuoyancyProfile(Id, "", "");

                Profile.LengthAxis = (Axis)binaryReader.ReadInt32();
                Profile.Vertical = (Axis)binaryReader.ReadInt32();
                Profile.Gravity = binaryReader.ReadDouble();
                Profile.PitchAngle = binaryReader.ReadDouble();
                Profile.RollAngle = binaryReader.ReadDouble();
                Profile.Convergence = binaryReader.ReadDouble();
                Profile.WaveHeight = binaryReader.ReadDouble();
                Profile.WaveLength = binaryReader.ReadDouble();
                Profile.WaveAngle = binaryReader.ReadDouble();
                Profile.WavePhase = binaryReader.ReadDouble();

                UseAcceleration = binaryReader.ReadBoolean();
                if (Acceleration is null)
                    Acceleration = new TankLoadAcceleration(Id, "", "");
                Acceleration.Acceleration.X = binaryReader.ReadDouble();
                Acceleration.Acceleration.Y = binaryReader.ReadDouble();
                Acceleration.Acceleration.Z = binaryReader.ReadDouble();
                Acceleration.RotationCenter.X = binaryReader.ReadDouble();
                Acceleration.RotationCenter.Y = binaryReader.ReadDouble();
                Acceleration.RotationCenter.Z = binaryReader.ReadDouble();
                Acceleration.RotationAcceleration.X = binaryReader.ReadDouble();
                Acceleration.RotationAcceleration.Y = binaryReader.ReadDouble();
                Acceleration.RotationAcceleration.Z = binaryReader.ReadDouble();

                Selection.LoadData(binaryReader, model);

                if (!(binaryReader.BaseStream.Position < binaryReader.BaseStream.Length)) return true;

                #region from version 3.7
                AutomaticallyRecognizeSides = binaryReader.ReadBoolean();

                int numOfPressures = binaryReader.ReadInt32();
                _pressures.Clear();

                for (int i = 0; i < numOfPressures; i++)
                {
                    var elementId = binaryReader.ReadInt32();
                    var pressure = new ElementPressure
                    {
                        Pressure = binaryReader.ReadDouble()
                    };

                    // Elements with positive pressure are listed as pressed for now; the explicit
                    // list that follows, when present, replaces them.
                    if (pressure.Pressure > 0)
                        _elementUnderPressure.Add(elementId);

                    pressure.Side = binaryReader.ReadInt32();

                    _pressures.Add(elementId, pressure);
                }

                if (binaryReader.BaseStream.Position < binaryReader.BaseStream.Length)
                {

                    int numOfElmUnderPres = binaryReader.ReadInt32();
                    _elementUnderPressure.Clear();

                    for (int i = 0; i < numOfElmUnderPres; i++)
                    {
                        _elementUnderPressure.Add(binaryReader.ReadInt32());
                    }
                }
                #endregion

                // Files with an update number below 169 stop here and leave the forces as they
                // were.
                if (!(ApplicationSession.GetInstance().UpdateNumberInFile >= 169)) return true;

                #region update nr. 169
                if (binaryReader.BaseStream.Position < binaryReader.BaseStream.Length)
                {
                    _forceX = binaryReader.ReadDouble();
                    _forceY = binaryReader.ReadDouble();
                    _forceZ = binaryReader.ReadDouble();
                }
                else
                {
                    // When the forces block is missing, the forces are read back from the host's
                    // existing load under Id; other hosts leave them unchanged.
                    switch (Context.Get().AppType)
                    {
                        case AppName.Nx:
                            Context.Get().FemApp<NxApplication>().GetSumOfForces(Id, ref _forceX, ref _forceY, ref _forceZ);
                            break;
                        case AppName.Femap:
                            FemapApp?.GetSumOfForces(Id, ref _forceX, ref _forceY, ref _forceZ);
                            break;
                    }
                }
                #endregion
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The layout matches Loadv38 field for field, with profile and acceleration written by
        /// value rather than by id. The pressure block, the pressed-element list and the forces are
        /// always written, so Loadv38 finds all of them.
        /// </summary>
        public override bool Save(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(_waterLine);
            binaryWriter.Write(Density);
            binaryWriter.Write(WaterLinePredefined);
            binaryWriter.Write(WaterLineInput);
            binaryWriter.Write(Pitch);
            binaryWriter.Write(Roll);
            binaryWriter.Write(Mass);
            binaryWriter.Write(WaveInfluence);
            binaryWriter.Write((int)Profile.LengthAxis);
            binaryWriter.Write((int)Profile.Vertical);
            binaryWriter.Write(Profile.Gravity);
            binaryWriter.Write(Profile.PitchAngle);
            binaryWriter.Write(Profile.RollAngle);
            binaryWriter.Write(Profile.Convergence);
            binaryWriter.Write(Profile.WaveHeight);
            binaryWriter.Write(Profile.WaveLength);
            binaryWriter.Write(Profile.WaveAngle);
            binaryWriter.Write(Profile.WavePhase);

            binaryWriter.Write(UseAcceleration);
            binaryWriter.Write(Acceleration.Acceleration.X);
            binaryWriter.Write(Acceleration.Acceleration.Y);
            binaryWriter.Write(Acceleration.Acceleration.Z);
            binaryWriter.Write(Acceleration.RotationCenter.X);
            binaryWriter.Write(Acceleration.RotationCenter.Y);
            binaryWriter.Write(Acceleration.RotationCenter.Z);
            binaryWriter.Write(Acceleration.RotationAcceleration.X);
            binaryWriter.Write(Acceleration.RotationAcceleration.Y);
            binaryWriter.Write(Acceleration.RotationAcceleration.Z);

            Selection.Save(binaryWriter);

            #region v38
            binaryWriter.Write(AutomaticallyRecognizeSides);
            binaryWriter.Write(_pressures.Count);
            foreach (var pressure in _pressures)
            {
                binaryWriter.Write(pressure.Key);
                binaryWriter.Write(pressure.Value.Pressure);
                binaryWriter.Write(pressure.Value.Side);
            }
            binaryWriter.Write(_elementUnderPressure.Count);
            foreach (var elementId in _elementUnderPressure)
            {
                binaryWriter.Write(elementId);
            }
            binaryWriter.Write(_forceX);
            binaryWriter.Write(_forceY);
            binaryWriter.Write(_forceZ);
            #endregion

            return true;
        }
        #endregion

        #region IDisposable Support

        private bool _disposedValue;

        /// <summary>
        /// Only the disposing path drops the pressure map and the element list, after which
        /// Pressures returns null. _disposedValue is set either way, so later calls do nothing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    _pressures = null;
                    _elementUnderPressure.Clear();
                    _elementUnderPressure = null;
                }
            }

            _disposedValue = true;
        }

        #endregion
    }
}
