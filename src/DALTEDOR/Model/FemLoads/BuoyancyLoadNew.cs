/*
 * Computes a hydrostatic buoyancy load for the selected shell and line elements of a floating
 * model. It searches for the waterline level, and then for pitch and roll, at which the pressure
 * resultant read back from FemapApp balances the target weight and the source loads. CreateLoad
 * runs CreateLoadNewton, which fixes the reference point and mass, reduces tank and nodal source
 * loads to one resultant, solves the untilted waterline with a secant search, orients element
 * faces by walking over shared edges, and then runs a two-variable Newton loop on the moments.
 * Each trial goes through ApplyAndGetMoment: ApplyPressure picks the submerged elements from
 * transformed centres, ApplyPressureInFemapp rewrites the load, and the summed forces give the
 * residuals. The methods share _elementsIds, _pressures, _elementUnderPressure and the Pitch and
 * Roll properties, which hold radians during a calculation and degrees after it, and Save and
 * LoadData handle the same fields in the same order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ModelInterface;
using ModelInterface.Elements;
using ModelInterface.Fem_Load;
using ModelInterface.Property;
using ModelInterface.Unit_System;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Collections.Enums;
using DALTEDOR.Model.Enums;

namespace DALTEDOR.Model.FemLoads;

/// <summary>
/// Класс описывает нагрузку осадки судна
/// </summary>
public class BuoyancyLoadNew : ComplexFemLoad, IPressureLoad
{
    /// <summary>
    /// Вспомогательный класс, для работы с центром коробки тензоров и их результатирующей силой
    /// </summary>
    private class CoGAndForce
    {
        /// <summary>
        /// Координаты центра масс тензора
        /// </summary>
        public double[] CoG { get; set; }

        /// <summary>
        /// Результирующая коробки тензоров
        /// </summary>
        public double[] Force { get; set; }

        /// <summary>
        /// Вспомогательный класс, для работы с центром коробки тензоров и их результатирующей силой
        /// </summary>
        /// <param name="cog">Координаты центра масс тензора</param>
        /// <param name="force">Результирующая коробки тензоров</param>
        public CoGAndForce(double[] cog, double[] force)
        {
            // Both arrays are kept as the given references, not copied, so later writes by the
            // caller show up in this instance and the other way round.
            CoG = cog;
            Force = force;
        }
    }

    /// <summary>
    /// Рассчитанная ватерлиния
    /// </summary>
    private double _waterLine;

    /// <summary>
    /// Нагрузки, которые будут изменены в соответствии с осадкой судна и которые по результату будут удалены из модели
    /// </summary>
    public List<IFemLoad> SourceFemLoads { get; set; }

    /// <summary>
    /// Файл, содержащий информацию о том, какие из нагрузок модели будут изменены в данной загрузке, чтобы данный элемент загрузки мог корректно необходимые параметры тех элементов загрузки
    /// </summary>
    public List<bool> SourceFemLoadsGravityDep { get; set; }

    /// <summary>
    /// Автоматически определять поверхности элементов, которые следует использовать для расчетов давления
    /// </summary>
    public bool AutomaticallyRecognizeSides { get; set; }

    /// <summary>
    /// Карта элементов по которым рассчитана осадка и координаты центров масс которых расчитаны относительно точки forceCenter
    /// ключь    - номер элемента
    /// значение - свойства элемента
    /// </summary>
    public Dictionary<int, ElementPressure> Pressures
    {
        // Returns the live dictionary, so a caller that changes an entry changes the state that
        // ApplyPressure, DefineLoadFaces and Save work with.
        get => _pressures;

        // Replacing the dictionary drops every stored side and pressure; CalculateElementsCog
        // creates entries again for ids that are missing when a calculation runs.
        set => _pressures = value;
    }

    /// <summary>
    /// Признак нагрузки давлением
    /// </summary>
    public override bool IsPressureLoad => true;

    /// <summary>
    /// Тип рассчета уровня воды
    /// </summary>
    public WaterLineCalculationType WaterLineCalculationType { get; set; }

    /// <summary>
    /// DALTEDOR тип сущности
    /// </summary>
    public override EntityType EntityType => EntityType.Hydroload;

    /// <summary>
    /// Удельная плотность воды
    /// </summary>
    public double Density { get; set; }

    /// <summary>
    /// Ватерлиния
    /// </summary>
    public double WaterLine
    {
        // In user units. With UsePredefinedWaterline it reports the input level untouched;
        // otherwise it reports _waterLine, which CreateLoadNewton sets from the solved level
        // divided by the length factor of Profile.ModelUnit and which LoadData restores.
        get => WaterLineCalculationType == WaterLineCalculationType.UsePredefinedWaterline ? WaterLineInput : _waterLine;
    }

    /// <summary>
    /// Высота установленной ватерлинии
    /// </summary>
    public double WaterLineInput { get; set; }

    /// <summary>
    /// Угол дифферента
    /// </summary>
    public double Pitch { get; set; }

    /// <summary>
    /// Угол крена
    /// </summary>
    public double Roll { get; set; }

    /// <summary>
    /// При расчете с предопределенной массой Ватерлиния
    /// </summary>
    public double PredefinedMass { get; set; }

    /// <summary>
    /// Профиль, описывающий нагрузку осадки судна
    /// </summary>
    public BuoyancyProfile Profile { get; set; }

    /// <summary>
    /// Тип нагрузки
    /// </summary>
    public override DaltedorFemLoadType Type => DaltedorFemLoadType.Buoyancy;

    /// <summary>
    /// DALTEDOR тип сущности
    /// </summary>
    public override string EntityTypeDescription => SharedResources.Properties.Resources.FemLoad_BuoyancyLoad;

    /// <summary>
    /// Вспомогательная переменная, используемая при определении сторон элементов, на которые действует нагрузка
    /// </summary>
    private readonly List<int> _elementsIds = new();

    /// <summary>
    /// Номера всех элементов, к которым будет приложена нагрузка
    /// </summary>
    private List<int> _elementUnderPressure = new();

    /// <summary>
    /// Карта элементов по которым рассчитана осадка и координаты центра масс которых расчитаны относительно точки forceCenter
    /// ключь    - номер элемента
    /// значение - свойства элемента
    /// </summary>
    private Dictionary<int, ElementPressure> _pressures = new();

    /// <summary>
    /// Конструктор по умолчанию.
    /// </summary>
    /// <param name="model">Ссылка на абстрактную модель, с которой проводятся все дальнейшие операции</param>
    /// <param name="recognitionTools">Ссылка на объект, который содержит средства распознавания объектов модели</param>
    /// <param name="id">ID нагрузки</param>
    /// <param name="title">Имя нагрузки</param>
    /// <param name="description">Описание загрузки</param>
    public BuoyancyLoadNew(IModel model, IRecognitionTools recognitionTools, int id, string title,
        string description = "") :
        base(model, id, title, description)
    {
        // Defaults come from the application session. The profile starts with a fixed id and title
        // and the session gravity, and PredefinedMass 0 makes GetMass fall back to the whole-model
        // mass.
        Density = ApplicationLevel.ApplicationSession.GetInstance().Density;
        PredefinedMass = 0;
        Profile = new BuoyancyProfile(1, "test_new");
        Profile.Gravity = ApplicationLevel.ApplicationSession.GetInstance().Gravity;

        // The selection collects element entities; GetSelectedPlateElements and
        // GetSelectedBeamAndBarElements later work on clones of it, so it is never narrowed in
        // place.
        Selection = new DALTEDOR.Model.Selection.SelectionRule(model, recognitionTools, MeshType.Element);

        // With side recognition on, DefineLoadFaces orients the faces and ApplyPressureInFemapp
        // may flip all of them when the resultant comes out negative.
        AutomaticallyRecognizeSides = true;
        SourceFemLoadsGravityDep = new List<bool>();
        SourceFemLoads = new List<IFemLoad>();
    }

    /// <summary>
    /// Конструктор, использующий поля прототипа
    /// </summary>
    /// <param name="source">Сущность, любые изменения которой не окажут влияния на модель</param>
    public BuoyancyLoadNew(BuoyancyLoadNew source)
        : base(source.Model, source.Id, source.Title, source.Description)
    {
        // Selection is cloned, but Profile is assigned by reference, so the copy and the source
        // share one profile object. A change to its axes, angles or reference point through either
        // one, including the write in CalculateRefPoint, is seen by both.
        Selection = source.Selection.Clone();

        Profile = source.Profile;
        // Reads the public WaterLine, so when the source uses a predefined waterline the copy's
        // _waterLine takes WaterLineInput rather than the source's stored _waterLine.
        _waterLine = source.WaterLine;

        AutomaticallyRecognizeSides = source.AutomaticallyRecognizeSides;

        Density = source.Density;
        WaterLineCalculationType = source.WaterLineCalculationType;
        WaterLineInput = source.WaterLineInput;
        Pitch = source.Pitch;
        Roll = source.Roll;
        PredefinedMass = source.PredefinedMass;

        // The ids under pressure go into this instance's own list and each ElementPressure is
        // cloned, so pressure and side edits on the copy leave the source untouched.
        _elementUnderPressure.AddRange(source._elementUnderPressure);
        _pressures.Clear();
        foreach (var item in source._pressures)
        {
            _pressures.Add(item.Key, (ElementPressure)item.Value.Clone());
        }

        // The source-load list is rebuilt with the same load objects, so both instances refer to
        // identical nested loads. The gravity flags below are copied value by value and must stay
        // index-aligned with these loads.
        if (SourceFemLoads == null) SourceFemLoads = new List<IFemLoad>();
        else SourceFemLoads.Clear();
        foreach (var item in source.SourceFemLoads)
        {
            SourceFemLoads.Add(item);
        }

        if (SourceFemLoadsGravityDep == null) SourceFemLoadsGravityDep = new List<bool>();
        else SourceFemLoadsGravityDep.Clear();
        foreach (var item in source.SourceFemLoadsGravityDep)
        {
            SourceFemLoadsGravityDep.Add(item);
        }
    }

    /// <summary>
    /// Копирует весь объект
    /// </summary>
    /// <returns>Ссылку на сущность</returns>
    public override IEntityId Clone()
    {
        return new BuoyancyLoadNew(this);
    }

    /// <summary>
    /// Заменяет все свойства класса свойствами другого класса
    /// </summary>
    /// <param name="newEntity">Ссылка на сущность, свойства которой будут приняты</param>
    public override void Edit(IEntityId newEntity)
    {
        // The base edit runs before the type check, so an entity of a different type still has its
        // common fields applied and only the buoyancy-specific state below is skipped.
        base.Edit(newEntity);
        if (newEntity is not BuoyancyLoadNew entity) return;
        Selection = entity.Selection.Clone();

        Profile = entity.Profile;
        // As in the copy constructor, the public WaterLine is read, so a predefined waterline of
        // the other entity becomes this instance's _waterLine.
        _waterLine = entity.WaterLine;

        AutomaticallyRecognizeSides = entity.AutomaticallyRecognizeSides;

        Density = entity.Density;
        WaterLineCalculationType = entity.WaterLineCalculationType;
        WaterLineInput = entity.WaterLineInput;
        Pitch = entity.Pitch;
        Roll = entity.Roll;
        PredefinedMass = entity.PredefinedMass;

        // The list is cleared before refilling because this instance may already hold ids; the
        // pressure map gets clones so that later edits of the other entity do not leak in.
        _elementUnderPressure.Clear();
        _elementUnderPressure.AddRange(entity._elementUnderPressure);
        _pressures.Clear();
        foreach (var item in entity._pressures)
        {
            _pressures.Add(item.Key, (ElementPressure)item.Value.Clone());
        }

        if (SourceFemLoads == null) SourceFemLoads = new List<IFemLoad>();
        else SourceFemLoads.Clear();
        foreach (var item in entity.SourceFemLoads)
        {
            SourceFemLoads.Add(item);
        }

        if (SourceFemLoadsGravityDep == null) SourceFemLoadsGravityDep = new List<bool>();
        else SourceFemLoadsGravityDep.Clear();
        foreach (var item in entity.SourceFemLoadsGravityDep)
        {
            SourceFemLoadsGravityDep.Add(item);
        }
    }

    /// <summary>
    /// Получить массу данных загрузки
    /// </summary>
    /// <param name="elementIDs">Идентификаторы элементов, к которым относится нагрузка</param>
    /// <returns>Список давлений, которые входят в загрузку</returns>
    public List<double> GetPressureData(ref List<int> elementIDs)
    {
        // Ids are appended to the caller's list without clearing it, and the returned pressures
        // follow the same order, so index i of the result belongs to the i-th appended id. Every
        // id in _elementUnderPressure must have an entry in _pressures, otherwise the dictionary
        // lookup throws.
        elementIDs.AddRange(_elementUnderPressure);
        return _elementUnderPressure.Select(t => _pressures[t].Pressure).ToList();
    }

    /// <summary>
    /// Определение направленности элементов
    /// </summary>
    /// <param name="nconnect">Индексы узлов общего ребра в обоих элементах</param>
    /// <returns>Возвращает true, если соседний элемент обходит общее ребро в том же направлении</returns>
    public bool IsDirectionEqual(int[,] nconnect)
    {
        // Row 0 holds, for the first node of the shared edge, its position in the current element
        // (column LengthAxis) and in the neighbour (column WidthAxis); row 1 holds the same for
        // the second node. As DefineLoadFaces fills it, with distinct length and width axes,
        // column LengthAxis differs by exactly 1, so isDirectX is true and the result is the
        // negation of isDirectZ.
        var isDirectX = Math.Abs(nconnect[1, (int)Profile.LengthAxis] - nconnect[0, (int)Profile.LengthAxis]) <= 1;
        // A gap larger than 1 in the neighbour's positions means its edge wraps past the last
        // node. For a quad neighbour: positions 0 then 1 give isDirectZ false and a result of
        // true, as do 3 then 0; positions 1 then 0, or 0 then 3, give isDirectZ true and a result
        // of false.
        var isDirectZ = Math.Abs(nconnect[1, (int)Profile.WidthAxis] - nconnect[0, (int)Profile.WidthAxis]) > 1
            ? nconnect[1, (int)Profile.WidthAxis] >= nconnect[0, (int)Profile.WidthAxis]
            : nconnect[1, (int)Profile.WidthAxis] < nconnect[0, (int)Profile.WidthAxis];
        return isDirectX != isDirectZ;
    }

    /// <summary>
    /// Создать нагрузку
    /// </summary>
    /// <param name="bringToTop">Перенести окно нагрузки на вершину</param>
    /// <returns>Успешность операции</returns>
    public override bool CreateLoad(bool bringToTop = true)
    {
        // bringToTop is not passed on; the call resolves to the overload taking a status object
        // and runs without a progress callback.
        return CreateLoad(null);
    }

    /// <summary>
    /// Missing elements get a new entry facing side 1; existing entries keep their side and only
    /// have their position parameters refreshed from the element centre, so the orientation found
    /// by DefineLoadFaces survives a recomputation. It has to run before ApplyPressure, which skips
    /// ids without an entry, and before DefineLoadFaces, which indexes _pressures directly.
    /// </summary>
    public void CalculateElementsCog(int[] elementIds)
    {
        foreach (var elementId in elementIds)
        {
            var element = Model.Elements.GetById(elementId);
            if (!_pressures.ContainsKey(elementId))
            {
                var pressure = new ElementPressure();
                pressure.SetParameters(element.Center.Xyz);
                pressure.Side = 1;
                _pressures.Add(element.Id, pressure);
            }
            else
            {
                _pressures[elementId].SetParameters(element.Center.Xyz);
            }
        }
    }

    /// <summary>
    /// Evaluates one trial at the current Pitch and Roll: ApplyPressure chooses the submerged
    /// elements and their pressures, ApplyPressureInFemapp replaces the load, and the summed forces
    /// about centerForce give the residuals. forceDifference is the summed entry at the vertical
    /// index plus 9 minus massInUnits times vertical gravity; since GetMass negates the mass and
    /// gravity is negative along the vertical, a mass of 1000 under -9.81 gives a target of +9810.
    /// </summary>
    private void ApplyAndGetMoment(out double forceDifference, double[] wave, double waterLineLevel, double rho, double[] grav, double[] centerForce, bool iteraterationalCalculation, double massInUnits, double[] moment, int pitchIndex, ref double[] elementCg, out double pitchDifference, out double rollDifference)
    {
        // elementCg is only a scratch buffer; it may come back as a different array, because
        // CoordinateTransformation replaces it when it rotates.
        elementCg = ApplyPressure(elementCg, wave, waterLineLevel, rho, grav);
        ApplyPressureInFemapp(waterLineLevel, rho, grav, centerForce, iteraterationalCalculation);
        double[]? summedForces = default;

        forceDifference = 100 * Profile.Convergence;
        pitchDifference = 100 * Profile.Convergence;
        rollDifference = 100 * Profile.Convergence;

        // Summed after ApplyPressureInFemapp because that method may have flipped every face side,
        // which changes the sign of the resultant.
        FemapApp.GetAllSummedForces(_elementUnderPressure.ToArray(), centerForce, out summedForces);

        forceDifference = summedForces[(int)Profile.Vertical + 9] - massInUnits * grav[(int)Profile.Vertical];

        pitchDifference = GetPitchAndRollDifference(pitchDifference, summedForces, ref rollDifference);

        // moment holds the source-load moments about the same centre, indexed by axis, so each
        // residual is the buoyancy moment plus the source moment about the pitch axis or about the
        // length axis.
        pitchDifference = pitchDifference + moment[pitchIndex];
        rollDifference = rollDifference + moment[(int)Profile.LengthAxis];
    }
    /// <summary>
    /// Logs a metacentre estimate for the current angles. The buoyancy centre of the submerged
    /// elements and centerForce are rotated by Pitch about the pitch axis and then by Roll about
    /// the length axis, and supVector is the rotated vertical of length 10. intersact2 lies on the
    /// line through the rotated centerForce along supVector where its length-axis coordinate
    /// matches the rotated buoyancy centre; rotated back by the negative angles, its height above
    /// centerForce is MCDistance, whose sign picks the stable or unstable text.
    /// </summary>
    private double GetMetaCenter(int pitchIndex, double[] centerForce)
    {
        GetElementsListCg(_elementUnderPressure.ToArray(), out _, out var cog);
        var newcog = RotateVector(RotateVector(cog, (Axis)pitchIndex, Pitch), Profile.LengthAxis, Roll);
        var newCenterForce = RotateVector(RotateVector(centerForce, (Axis)pitchIndex, Pitch), Profile.LengthAxis, Roll);
        var textCenterForce = new double[] { centerForce[0], centerForce[1], centerForce[2] };
        textCenterForce[(int)Profile.Vertical] += 10;
        var textNewCenterForce = RotateVector(RotateVector(textCenterForce, (Axis)pitchIndex, Pitch), Profile.LengthAxis, Roll);
        var textCOG = new double[] { newcog[0], newcog[1], newcog[2] };
        textCOG[(int)Profile.Vertical] += 1;
        var supVector = new double[] { textNewCenterForce[0] - newCenterForce[0], textNewCenterForce[1] - newCenterForce[1], textNewCenterForce[2] - newCenterForce[2] };
        var intersact = new double[3];
        var t1 = (textCOG[pitchIndex] - newCenterForce[pitchIndex]) / supVector[pitchIndex];
        var t2 = (textCOG[(int)Profile.LengthAxis] - newCenterForce[(int)Profile.LengthAxis]) / supVector[(int)Profile.LengthAxis];
        intersact[pitchIndex] = textCOG[pitchIndex];
        intersact[(int)Profile.LengthAxis] = t1 * supVector[(int)Profile.LengthAxis] + newCenterForce[(int)Profile.LengthAxis];
        intersact[(int)Profile.Vertical] = t1 * supVector[(int)Profile.Vertical] + newCenterForce[(int)Profile.Vertical];
        var intersact2 = new double[3];
        intersact2[pitchIndex] = t2 * supVector[pitchIndex] + newCenterForce[pitchIndex];
        intersact2[(int)Profile.LengthAxis] = textCOG[(int)Profile.LengthAxis];
        intersact2[(int)Profile.Vertical] = t2 * supVector[(int)Profile.Vertical] + newCenterForce[(int)Profile.Vertical];
        var newnewCog = RotateVector(RotateVector(intersact2, (Axis)pitchIndex, -Pitch), Profile.LengthAxis, -Roll);
        var MCDistance = newnewCog[(int)Profile.Vertical] - centerForce[(int)Profile.Vertical];
        var newPitch = newcog[pitchIndex] - newCenterForce[pitchIndex];
        var newRoll = newcog[(int)Profile.LengthAxis] - newCenterForce[(int)Profile.LengthAxis];

        var l1 = newPitch / Math.Sin(Pitch);
        var l2 = newRoll / Math.Sin(Roll);

        var l3 = Math.Sqrt(newPitch * newPitch + newRoll * newRoll);
        var l4 = newRoll * Math.Tan(Roll);
        var l5 = newPitch * Math.Tan(Pitch);

        // l3 is the horizontal distance between the rotated buoyancy centre and the rotated
        // centerForce, and l6 combines it at right angles with the roll term l4, so l3 = 3 and l4
        // = 4 return 5.
        var l6 = Math.Sqrt(l3 * l3 + l4 * l4);
        var l7 = Math.Sqrt(l3 * l3 + l5 * l5);
        SharedResources.Message.Msg.DefaultMessage($"\tMetaCenter Distance= {Math.Round(MCDistance, 5)}" + (MCDistance > 0 ? " stable state" : " unstable state") +
            $"\n\t\tCOG ({Math.Round(centerForce[0], 5)}; {Math.Round(centerForce[1], 5)}; {Math.Round(centerForce[2], 5)})" +
            $"\n\t\tMetaCenter ({Math.Round(newnewCog[0], 5)}; {Math.Round(newnewCog[1], 5)}; {Math.Round(newnewCog[2], 5)})" +
            $"\n\t\tbuoyancy center ({Math.Round(cog[0], 5)}; {Math.Round(cog[1], 5)}; {Math.Round(cog[2], 5)})", false);
        return l6;
    }

    /// <summary>
    /// Создать нагрузку
    /// </summary>
    /// <param name="status">Статус</param>
    /// <param name="bringToTop">Перенести окно нагрузки на вершину</param>
    /// <returns>Успешность операции</returns>
    public override bool CreateLoad(object? status, bool bringToTop = true)
    {
        // isNewton is a local set to true, so this overload runs CreateLoadNewton;
        // CreateLoadStepByStep is public and can be called on its own.
        bool isNewton = true;
        if (isNewton)
        {
            return CreateLoadNewton(status);
        }
        else
        {
            return CreateLoadStepByStep(status);
        }
    }

    /// <summary>
    /// Returns false on cancel, on a stalled iteration or on any exception, and true after
    /// base.CreateLoad has run. On every exit the finally block clears _elementsIds and deletes
    /// each source load from FemapApp by id, so the source loads leave FemapApp even when the
    /// calculation fails. On success Pitch and Roll are left in degrees and _waterLine in user
    /// units.
    /// </summary>
    public bool CreateLoadNewton(object? status)
    {
        // status must be null or an IProgressCallback; anything else fails this cast, which runs
        // before the try block and so leaves the method as an exception.
        var progress = status == null ? null : (IProgressCallback?)status;

        // Any source load flagged as gravity-dependent turns on the outer loop, which rebuilds
        // those loads for the angles found and repeats the Newton solve until the angles stop
        // moving.
        var recalc = SourceFemLoadsGravityDep.Exists(i => i);

        // The pitch axis is the one left after removing the length and vertical axes; with
        // Vertical Z and LengthAxis X it is Y. If the two profile axes were equal, two axes would
        // remain and First would take the earlier one in enum order.
        var bPitchAxis = (int)Enum.GetValues(typeof(Axis)).Cast<Axis>().Except(new Axis[] { Profile.LengthAxis, Profile.Vertical }).First();

        // ватерлиния
        if (WaterLineCalculationType != WaterLineCalculationType.UsePredefinedWaterline)
            _waterLine = 0;

        // Only the vertical component of gravity is set and the other two stay 0, so every weight
        // computed from this array acts along Profile.Vertical alone.
        var gravity = new double[3];
        var forces = new double[3];

        // dPitch and dRoll hold the angles produced by the previous Newton update, starting at 0.
        double dPitch = 0, dRoll = 0;

        // моменты при текущих значениях крена и дифферента
        double dMomPitch0 = 0, dMomRoll0 = 0;
        // моменты при дифференте, измененном на шаг
        double dMomPitch1 = 0, dMomRoll1 = 0;
        // моменты при крене, измененном на шаг
        double dMomPitch2 = 0, dMomRoll2 = 0;

        // NaN angles are reset to 0 because every sine and cosine in the coordinate transformation
        // would otherwise turn the transformed positions into NaN.
        if (double.IsNaN(Pitch)) Pitch = 0;
        if (double.IsNaN(Roll)) Roll = 0;

        double[] total_cg0 = null;
        try
        {
            // The reference point must be fixed first: UpdateLevel and CoordinateTransformation
            // both read Profile.ReferencePoint.
            CalculateRefPoint();

            // Example: Profile.Gravity -9.81 with a ModelUnit whose mass factor is 1000 gives
            // -9810. A value that rounds to 0.0 at one decimal is replaced by -9.81 times the same
            // factor.
            gravity[(int)Profile.Vertical] = Profile.Gravity * FactorMass[(int)Profile.ModelUnit];
            // Если ноль, переопределяем его
            if (Math.Round(gravity[(int)Profile.Vertical], 1).IsZero())
            {
                gravity[(int)Profile.Vertical] = -9.81 * FactorMass[(int)Profile.ModelUnit];
            }
            // Density is scaled by the mass factor over the cube of the length factor; with
            // ModelUnit index 1, whose factors are 1 and 1000, a density of 1000 becomes 1000 /
            // 10^9 = 1e-6.
            var rho = Density * FactorMass[(int)Profile.ModelUnit] / Math.Pow(FactorLength[(int)Profile.ModelUnit], 3);
            // For every mode except UsePredefinedWaterline, WaterLine reads _waterLine, which was
            // just reset to 0, so the waterline search below starts from zero and iterates; a
            // predefined level is scaled here and used as given.
            var waterlineLevel = WaterLine * FactorLength[(int)Profile.ModelUnit];
            var massInUnits = PredefinedMass * FactorMass[(int)Profile.ModelUnit];

            // GetMass negates the mass and may fill total_cg0 with the whole-model centre of
            // gravity; the negative sign pairs with negative vertical gravity so that massInUnits
            // times gravity is a positive target force.
            massInUnits = GetMass(massInUnits, ref total_cg0);

            if (WaterLineCalculationType == WaterLineCalculationType.UsePredefinedMass)
            {
                // With a predefined mass the weight acts at Profile.GravityCenter instead of the
                // model's computed centre; a zero mass gives the origin.
                total_cg0 = GetCenterForce(massInUnits);
            }

            var allLoaded = SourceFemLoads;

            // Tank and nodal-force source loads are each reduced to one resultant force and a
            // centre weighted by vertical force, then combined into loadedData; a group without
            // loads is left out of the combination.
            var tankCogsandForce = GetListOfAllTanksLoadCog(allLoaded);
            var tankTotalforce = CalculeteCoGAndForce(tankCogsandForce, (int)Profile.Vertical);

            var nodalLoadCogsandForce = GetListOfAllNodalForceCog(allLoaded);
            var nodalLoadTotalforce = CalculeteCoGAndForce(nodalLoadCogsandForce, (int)Profile.Vertical);

            var list = new List<CoGAndForce>();

            if (tankCogsandForce.Count > 0) list.Add(tankTotalforce);
            if (nodalLoadCogsandForce.Count > 0) list.Add(nodalLoadTotalforce);

            var loadedData = CalculeteCoGAndForce(list, (int)Profile.Vertical);
            var loadedForces = loadedData.Force;
            // loadedMoments is the cross product of the offset from total_cg0 to the combined
            // centre with the combined force, so it is taken about the same point as the summed
            // buoyancy forces.
            var loadedMoments = CalculeteMoment(loadedData.Force, loadedData.CoG, total_cg0);

            // The mass before source forces are folded in is kept for the waterline re-solve after
            // nodal loads are rebuilt, since that call adds the rebuilt forces itself.
            var originalmassInUnits = massInUnits;

            // Zeroed because GetWaterLineWithoutPitchAndRoll reads the Pitch and Roll properties
            // when it transforms coordinates.
            Pitch = 0;
            Roll = 0;

            // A null result, from a cancel, a stall or a failed apply, leaves waterlineLevel
            // unchanged. The call also appends the plate ids to _elementsIds and creates their
            // pressure entries, and fsum_1 receives the last summed-force array, which gives the
            // starting moments below.
            var _changedWaterline = GetWaterLineWithoutPitchAndRoll(waterlineLevel, massInUnits, rho, total_cg0, loadedForces, out var fsum_1, progress);
            if (_changedWaterline.HasValue)
            {
                waterlineLevel = _changedWaterline.Value;
            }
            // Source forces count as extra mass: with vertical gravity -9.81 and a source
            // resultant of -19620, massInUnits changes by -2000, so -1000 becomes -3000.
            massInUnits += -loadedForces[(int)Profile.Vertical] / gravity[(int)Profile.Vertical];

            // The profile angles in degrees become radians, pitch with its sign reversed; here
            // they decide whether UpdateLevel shifts the waterline, and the starting guesses below
            // then replace them.
            Pitch = -1 * Profile.PitchAngle * Math.PI / 180;
            Roll = Profile.RollAngle * Math.PI / 180;

            var dMomPitch = 100 * Profile.Convergence;
            var dMomRoll = 100 * Profile.Convergence;
            var _force = 100 * Profile.Convergence;

            var isFirstStep = true;
            var waveParameters = GetWaveParameters();

            // Non-short-circuit |: the level is shifted by the reference point whenever either
            // angle is non-zero beyond 1e-10.
            if (!Pitch.IsZero(1e-10) | !Roll.IsZero(1e-10))
            {
                waterlineLevel = UpdateLevel(waterlineLevel);
            }

            // определение центра масс всех элементов
            try
            {
                CalculateElementsCog(_elementsIds.ToArray());
            }
            catch (Exception ex)
            {

            }

            GetElementsListCg(_elementsIds.ToArray(), out var structMass, out var cog);
            var isIterationalCalculation = true;

            if (isIterationalCalculation)
            {
                // Starting guesses are 10 degrees in radians, each signed against the initial
                // moment about its axis: the source-load moment plus the summed entry from the
                // untilted waterline solve. A positive pitch moment gives -10 degrees, and a
                // moment within 1e-10 of zero starts that angle at 0.
                Pitch = 10 * Math.PI / 180;
                dPitch = 0;
                Roll = 10 * Math.PI / 180;
                dRoll = 0;
                var initialPitchMoment = loadedMoments[bPitchAxis] + fsum_1[bPitchAxis + 9];
                var initialRollMoment = loadedMoments[(int)Profile.LengthAxis] + fsum_1[(int)Profile.LengthAxis + 9];
                if (initialPitchMoment > 0)
                {
                    Pitch = -Pitch;
                }
                if (initialRollMoment > 0)
                {
                    Roll = -Roll;
                }
                if (initialRollMoment.IsZero(1e-10))
                {
                    Roll = 0;
                }
                if (initialPitchMoment.IsZero(1e-10))
                {
                    Pitch = 0;
                }
            }

            // Forward-difference step of 0.01 radians, about 0.57 degrees, added to each angle in
            // turn to estimate the slopes of the moment residuals.
            var step = 0.01;

            var iterationCount = 0;

            // DefineLoadFaces resets _elementsIds to the selected plates and orients their
            // entries; it relies on CalculateElementsCog having created an entry for each of them.
            if (AutomaticallyRecognizeSides)
                DefineLoadFaces();

            // lastPitch and lastRoll start at 100 radians so the first outer pass cannot count as
            // settled; without gravity-dependent loads the outer loop runs once because its
            // condition ends with & recalc.
            double lastPitch = 100, lastRoll = 100, pitchShift, rollShift;
            do
            {
                var rollChange = double.MaxValue;
                var pitchChange = double.MaxValue;

                // Inner Newton loop: it stops when both angle changes, in degrees, are at most 1 /
                // Convergence, so Convergence 1000 means 0.001 degrees. The changes start at
                // double.MaxValue and the first pass only evaluates, so at least two passes run.
                while (rollChange > (1 / Profile.Convergence) | pitchChange > (1 / Profile.Convergence))
                {
                    // A cancel returns false from inside try, so the finally block still clears
                    // _elementsIds and deletes the source loads.
                    if (progress is { IsAborting: true })
                    {
                        SharedResources.Message.Msg.Errors(SharedResources.Properties.Resources.CanceledByUser, false);
                        return false;
                    }

                    // If the roll-stepped moments equal the base moments exactly, dPitchByRoll and
                    // dRollByRoll are both zero and so is the determinant; the load is then
                    // removed from FemapApp and the method stops rather than divide by it. The
                    // first pass is exempt because no moments exist yet.
                    if (dMomRoll0 == dMomRoll2 & dMomPitch0 == dMomPitch2 && !isFirstStep)
                    {
                        SharedResources.Message.Msg.Errors(
                            string.Format(SharedResources.Properties.Resources.WaterlineCantBeCalculated, EntityTypeIdTitle), true);
                        FemapApp.DeleteFemLoad(Id);
                        return false;
                    }

                    iterationCount++;

                    if (isFirstStep)
                    {
                        isIterationalCalculation = true;
                    }
                    else
                    {
                        // Each slope is (stepped moment - base moment) / step; a base pitch moment
                        // of 50 that becomes 30 after the pitch step gives dPitchByPitch = -2000.
                        var dPitchByPitch = -(dMomPitch0 - dMomPitch1) / step;
                        var dRollByRoll = -(dMomRoll0 - dMomRoll2) / step;
                        var dPitchByRoll = -(dMomPitch0 - dMomPitch2) / step;
                        var dRollByPitch = -(dMomRoll0 - dMomRoll1) / step;
                        // The new angles are a two-by-two linear step from the previous update's
                        // dPitch and dRoll, built from the base moments, the four slopes and their
                        // determinant.
                        var determinant = dPitchByPitch * dRollByRoll - dPitchByRoll * dRollByPitch;
                        Pitch = dPitch - (dMomPitch0 * dRollByRoll - dMomRoll0 * dRollByPitch) / determinant;
                        // Angles beyond a full turn are wrapped with %, which keeps the sign of
                        // the dividend: 7 becomes about 0.717 and -7 about -0.717.
                        if (Math.Abs(Pitch) > 2 * Math.PI)
                        {
                            Pitch %= 2 * Math.PI;
                        }
                        // The change between successive updates goes into degrees for the stop
                        // test, and dPitch takes the new value for the next step.
                        pitchChange = Math.Abs(Pitch - dPitch) * 180 / Math.PI;
                        dPitch = Pitch;
                        Roll = dRoll - (dMomRoll0 * dPitchByPitch - dMomPitch0 * dPitchByRoll) / determinant;
                        if (Math.Abs(Roll) > 2 * Math.PI)
                        {
                            Roll %= 2 * Math.PI;
                        }
                        rollChange = Math.Abs(Roll - dRoll) * 180 / Math.PI;
                        dRoll = Roll;
                    }
                    // Three evaluations per pass: roll stepped, pitch stepped, then the unstepped
                    // angles last, so that FemapApp, _pressures and _elementUnderPressure end the
                    // pass in the state of the current angles. Pitch and Roll are restored between
                    // them because ApplyPressure reads the properties.
                    var roll = Roll;
                    var pitch = Pitch;
                    Roll = roll + step;
                    // 1) определение невязки при крене меняющемся на шаг крена
                    ApplyAndGetMoment(out _force, waveParameters, waterlineLevel, rho, gravity, total_cg0,
                        isIterationalCalculation, massInUnits, loadedMoments, bPitchAxis, ref forces,
                        out dMomPitch2, out dMomRoll2);

                    Roll = roll;
                    Pitch = pitch + step;
                    // 2) определение невязки при дифференте меняющимся на шаг дифферента
                    ApplyAndGetMoment(out _force, waveParameters, waterlineLevel, rho, gravity, total_cg0,
                        isIterationalCalculation, massInUnits, loadedMoments, bPitchAxis, ref forces,
                        out dMomPitch1, out dMomRoll1);

                    Roll = roll;
                    Pitch = pitch;
                    // 3) определение невязки при текущих значениях крена и дифферента
                    ApplyAndGetMoment(out _force, waveParameters, waterlineLevel, rho, gravity, total_cg0,
                        isIterationalCalculation, massInUnits, loadedMoments, bPitchAxis, ref forces,
                        out dMomPitch, out dMomRoll);
                    // The base moments are kept for the slopes and for the stall check of the next
                    // pass.
                    dMomPitch0 = dMomPitch;
                    dMomRoll0 = dMomRoll;

                    // Weight of the target mass as a vertical force at total_cg0 is -massInUnits
                    // times gravity, so a mass of -1000 under -9.81 gives -9810. Combined with the
                    // source-load resultant it gives the centre that GetMetaCenter uses for its
                    // stability message.
                    var init_cog_xyz = new double[3];
                    init_cog_xyz[(int)Profile.Vertical] = -massInUnits * gravity[(int)Profile.Vertical];
                    var bounancy = CalculeteCoGAndForce(new List<CoGAndForce> { loadedData, new CoGAndForce(total_cg0, init_cog_xyz) }, (int)Profile.Vertical);
                    var metacenter = GetMetaCenter(bPitchAxis, bounancy.CoG);
                    ShowInfoMessage(iterationCount, _force, waterlineLevel, dMomPitch, dMomRoll);

                    if (massInUnits.IsZero(1e-10))
                    {
                        dMomRoll = 0;
                        dMomPitch = 0;
                        _force = 0;
                    }

                    isFirstStep = false;
                }

                // пересчет нагрузок, зависящих от осадки
                if (recalc)
                {
                    // Rebuilds the gravity-dependent source loads for the angles just found.
                    // allLoaded keeps the original loads, so each pass rotates the originals by
                    // the current angles instead of compounding earlier rotations; flags pair with
                    // loads by index, so SourceFemLoadsGravityDep needs at least as many entries
                    // as SourceFemLoads.
                    SharedResources.Message.Msg.DefaultMessage("-----------------------ReApply----------------------", false);
                    var allLoadedReloaded = new List<IFemLoad>();
                    var wasmodified = false;
                    for (var i = 0; i < allLoaded.Count; i++)
                    {
                        // Nodal and multi-nodal forces become rotated copies, and tank loads are
                        // cloned and recreated in FemapApp at the current angles. A flagged load
                        // of any other type adds nothing to the rebuilt list, and a null from a
                        // failed cast is skipped by the later type tests.
                        if (SourceFemLoadsGravityDep[i])
                        {
                            switch (allLoaded[i].Type)
                            {
                                case DaltedorFemLoadType.NodeForce:
                                    var nodalforse = ModifyNodalForceLoad(status, allLoaded[i] as NodalForceLoad, bPitchAxis, (int)Profile.LengthAxis);
                                    allLoadedReloaded.Add(nodalforse!);
                                    wasmodified = true;
                                    break;
                                case DaltedorFemLoadType.TankLoad:
                                    var tankload = ModifyTanksLoad(status, allLoaded[i] as TankBallastLoad);
                                    allLoadedReloaded.Add(tankload!);
                                    break;
                                case DaltedorFemLoadType.MultiNodalForce:
                                    var multinodalforce = ModifyMultiNodalForceLoad(status, allLoaded[i] as MultiNodalForceLoad, bPitchAxis, (int)Profile.LengthAxis);
                                    allLoadedReloaded.Add(multinodalforce!);
                                    wasmodified = true;
                                    break;
                            }
                        }
                        else
                        {
                            allLoadedReloaded.Add(allLoaded[i]);
                        }
                    }
                    tankCogsandForce = GetListOfAllTanksLoadCog(allLoadedReloaded);
                    tankTotalforce = CalculeteCoGAndForce(tankCogsandForce, (int)Profile.Vertical);

                    nodalLoadCogsandForce = GetListOfAllNodalForceCog(allLoadedReloaded);
                    nodalLoadTotalforce = CalculeteCoGAndForce(nodalLoadCogsandForce, (int)Profile.Vertical);

                    list.Clear();

                    if (tankCogsandForce.Count > 0) list.Add(tankTotalforce);
                    if (nodalLoadCogsandForce.Count > 0) list.Add(nodalLoadTotalforce);
                    loadedData = CalculeteCoGAndForce(list, (int)Profile.Vertical);
                    loadedMoments = CalculeteMoment(loadedData.Force, loadedData.CoG, total_cg0);
                    // Rotated nodal forces trigger a fresh untilted waterline solve, from the
                    // predefined level or from 0, with the original mass and the rebuilt
                    // resultant; the current angles are parked and restored around the call
                    // because the solve reads Pitch and Roll.
                    if (wasmodified)
                    {
                        var currentPitch = Pitch;
                        var currentRoll = Roll;
                        Pitch = 0;
                        Roll = 0;
                        _changedWaterline = GetWaterLineWithoutPitchAndRoll(WaterLineCalculationType == WaterLineCalculationType.UsePredefinedWaterline ? WaterLine * FactorLength[(int)Profile.ModelUnit] : 0, originalmassInUnits, rho, total_cg0, loadedData.Force, out var _, progress);
                        Pitch = currentPitch;
                        Roll = currentRoll;
                        if (_changedWaterline.HasValue)
                        {
                            waterlineLevel = _changedWaterline.Value;
                            // The re-solved level gets the reference-point shift when the profile
                            // angles are non-zero, matching the shift applied before the first
                            // Newton pass.
                            if (!Profile.PitchAngle.IsZero(1e-10) | !Profile.RollAngle.IsZero(1e-10))
                            {
                                waterlineLevel = UpdateLevel(waterlineLevel);
                            }
                        }
                    }
                    SharedResources.Message.Msg.DefaultMessage("-----------------------End Block------------------", false);
                    // The next inner pass then evaluates without a Newton update and skips the
                    // stall check, since the moments changed with the rebuilt loads.
                    isFirstStep = true;
                }
                // Outer convergence uses how far each angle moved since the previous outer pass,
                // in degrees, against the same 1 / Convergence threshold.
                rollShift = Math.Abs(lastRoll - Roll) * 180 / Math.PI;
                pitchShift = Math.Abs(lastPitch - Pitch) * 180 / Math.PI;

                lastRoll = Roll;
                lastPitch = Pitch;
            }
            while ((rollShift > (1 / Profile.Convergence) | pitchShift > (1 / Profile.Convergence)) & recalc);

            // The solved level goes back to user units, so 2000 model units with length factor
            // 1000 are stored as 2; Pitch and Roll then turn into degrees, the form Save writes.
            _waterLine = waterlineLevel / FactorLength[(int)Profile.ModelUnit];

            Pitch = Pitch * 180 / Math.PI;

            Roll = Roll * 180 / Math.PI;
            SharedResources.Message.Msg.DefaultMessage(
                string.Format(SharedResources.Properties.Resources.ObjectCreated, EntityTypeIdTitle), false);
        }
        catch (Exception ex)
        {
            // Any exception inside the calculation ends here: the failure is reported, false is
            // returned and base.CreateLoad is not called.
            SharedResources.Message.Msg.Errors(string.Format(SharedResources.Properties.Resources.CreateObjectFailed, EntityTypeIdTitle), false);
            return false;
        }
        finally
        {
            // Runs on every exit path, including the early returns: the shared id list is emptied
            // and each source load is deleted from FemapApp, so the next calculation collects its
            // ids from the selection again.
            _elementsIds.Clear();
            foreach (var a in SourceFemLoads)
            {
                FemapApp.DeleteFemLoad(a.Id);
            }
        }

        // Reached only when the try block finished without returning.
        base.CreateLoad();
        return true;
    }
    /// <summary>
    /// Grid search instead of Newton. After the same set-up as CreateLoadNewton it evaluates pitch
    /// and roll over a grid of about plus or minus 11.25 degrees and keeps the points where both
    /// squared moment residuals fall below Convergence. The first such point in grid order, pitch
    /// ascending in the outer loop and roll ascending in the inner, becomes the result; with none,
    /// the load is deleted and false returned.
    /// </summary>
    public bool CreateLoadStepByStep(object? status)
    {
        var progress = status == null ? null : (IProgressCallback?)status;

        var recalc = SourceFemLoadsGravityDep.Exists(i => i);

        var bPitchAxis = (int)Enum.GetValues(typeof(Axis)).Cast<Axis>().Except(new Axis[] { Profile.LengthAxis, Profile.Vertical }).First();

        // ватерлиния
        if (WaterLineCalculationType != WaterLineCalculationType.UsePredefinedWaterline)
            _waterLine = 0;

        var gravity = new double[3];
        var forces = new double[3];

        double[] total_cg0 = null;

        // step
        var dp = -Math.PI / 16;
        // dp runs over roll and pr0 over pitch, both from -pi/16 to pi/16; stepp and stepr are
        // (pi/8)/33, about 0.68 degrees, and each loop runs while its value is at most the upper
        // bound.
        var dr = Math.PI / 16;
        var nPointsTilt = 33;
        // pp0 keeps the roll start so the inner loop can restart for every pitch value.
        var pp0 = dp;
        var pr0 = -Math.PI / 16;
        var pr1 = Math.PI / 16;
        var nPointsTrim = 33;
        var stepp = (dr - dp) / nPointsTilt;
        var stepr = (pr1 - pr0) / nPointsTrim;
        // Each hit stores the waterline level in model units followed by pitch and roll in
        // radians.
        List<double[]> results = new List<double[]>();
        try
        {
            CalculateRefPoint();

            gravity[(int)Profile.Vertical] = Profile.Gravity * FactorMass[(int)Profile.ModelUnit];
            // Если ноль, переопределяем его
            if (Math.Round(gravity[(int)Profile.Vertical], 1).IsZero())
            {
                gravity[(int)Profile.Vertical] = -9.81 * FactorMass[(int)Profile.ModelUnit];
            }
            var rho = Density * FactorMass[(int)Profile.ModelUnit] / Math.Pow(FactorLength[(int)Profile.ModelUnit], 3);
            var waterlineLevel = WaterLine * FactorLength[(int)Profile.ModelUnit];
            var massInUnits = PredefinedMass * FactorMass[(int)Profile.ModelUnit];

            massInUnits = GetMass(massInUnits, ref total_cg0);

            if (WaterLineCalculationType == WaterLineCalculationType.UsePredefinedMass)
            {
                total_cg0 = GetCenterForce(massInUnits);
            }

            var allLoaded = SourceFemLoads;

            var tankCogsandForce = GetListOfAllTanksLoadCog(allLoaded);
            var tankTotalforce = CalculeteCoGAndForce(tankCogsandForce, (int)Profile.Vertical);

            var nodalLoadCogsandForce = GetListOfAllNodalForceCog(allLoaded);
            var nodalLoadTotalforce = CalculeteCoGAndForce(nodalLoadCogsandForce, (int)Profile.Vertical);

            var list = new List<CoGAndForce>();

            if (tankCogsandForce.Count > 0) list.Add(tankTotalforce);
            if (nodalLoadCogsandForce.Count > 0) list.Add(nodalLoadTotalforce);

            var loadedData = CalculeteCoGAndForce(list, (int)Profile.Vertical);
            var loadedForces = loadedData.Force;
            var loadedMoments = CalculeteMoment(loadedData.Force, loadedData.CoG, total_cg0);

            var originalmassInUnits = massInUnits;

            Pitch = 0;
            Roll = 0;

            var _changedWaterline = GetWaterLineWithoutPitchAndRoll(waterlineLevel, massInUnits, rho, total_cg0, loadedForces, out var _z, progress);
            if (_changedWaterline.HasValue)
            {
                waterlineLevel = _changedWaterline.Value;
            }
            massInUnits += -loadedForces[(int)Profile.Vertical] / gravity[(int)Profile.Vertical];

            Pitch = -1 * Profile.PitchAngle * Math.PI / 180;
            Roll = Profile.RollAngle * Math.PI / 180;

            var dMomPitch = 100 * Profile.Convergence;
            var dMomRoll = 100 * Profile.Convergence;
            var _force = 100 * Profile.Convergence;

            var waveParameters = GetWaveParameters();

            if (!Pitch.IsZero(1e-10) | !Roll.IsZero(1e-10))
            {
                waterlineLevel = UpdateLevel(waterlineLevel);
            }

            // определение центра масс всех элементов
            try
            {
                CalculateElementsCog(_elementsIds.ToArray());
            }
            catch (Exception ex)
            {

            }

            GetElementsListCg(_elementsIds.ToArray(), out var structMass, out var cog);
            var isIterationalCalculation = true;

            var iterationCount = 0;

            if (AutomaticallyRecognizeSides)
                DefineLoadFaces();

            // Every grid point sets Pitch from pr0 and Roll from dp and evaluates one trial at
            // that attitude.
            while (pr0 <= pr1)
            {
                while (dp <= dr)
                {

                    if (progress?.IsAborting == true)
                    {
                        SharedResources.Message.Msg.Errors(SharedResources.Properties.Resources.CanceledByUser, false);
                        return false;
                    }

                    iterationCount++;
                    Pitch = pr0;
                    Roll = dp;

                    // The same rebuild of gravity-dependent loads as in the Newton loop runs at
                    // every grid point, so each evaluation sees source loads rotated to that
                    // point's angles.
                    if (recalc)
                    {
                        var allLoadedReloaded = new List<IFemLoad>();
                        var wasmodified = false;
                        for (var i = 0; i < allLoaded.Count; i++)
                        {
                            if (SourceFemLoadsGravityDep[i])
                            {
                                switch (allLoaded[i].Type)
                                {
                                    case DaltedorFemLoadType.NodeForce:
                                        var nodalforse = ModifyNodalForceLoad(status, allLoaded[i] as NodalForceLoad, bPitchAxis, (int)Profile.LengthAxis);
                                        allLoadedReloaded.Add(nodalforse!);
                                        break;
                                    case DaltedorFemLoadType.TankLoad:
                                        var tankload = ModifyTanksLoad(status, allLoaded[i] as TankBallastLoad);
                                        allLoadedReloaded.Add(tankload!);
                                        break;
                                    case DaltedorFemLoadType.MultiNodalForce:
                                        var multinodalforce = ModifyMultiNodalForceLoad(status, allLoaded[i] as MultiNodalForceLoad, bPitchAxis, (int)Profile.LengthAxis);
                                        allLoadedReloaded.Add(multinodalforce!);
                                        break;
                                }
                            }
                            else
                            {
                                allLoadedReloaded.Add(allLoaded[i]);
                            }
                        }
                        tankCogsandForce = GetListOfAllTanksLoadCog(allLoadedReloaded);
                        tankTotalforce = CalculeteCoGAndForce(tankCogsandForce, (int)Profile.Vertical);

                        nodalLoadCogsandForce = GetListOfAllNodalForceCog(allLoadedReloaded);
                        nodalLoadTotalforce = CalculeteCoGAndForce(nodalLoadCogsandForce, (int)Profile.Vertical);

                        list.Clear();
                        if (tankCogsandForce.Count > 0) list.Add(tankTotalforce);
                        if (nodalLoadCogsandForce.Count > 0) list.Add(nodalLoadTotalforce);
                        loadedData = CalculeteCoGAndForce(list, (int)Profile.Vertical);
                        loadedMoments = CalculeteMoment(loadedData.Force, loadedData.CoG, total_cg0);
                        if (wasmodified)
                        {
                            _changedWaterline = GetWaterLineWithoutPitchAndRoll(waterlineLevel, originalmassInUnits, rho, total_cg0, loadedData.Force, out var _, progress);
                            if (_changedWaterline.HasValue)
                            {
                                waterlineLevel = _changedWaterline.Value;
                            }
                        }
                    }

                    // 3) определение невязки при текущих значениях крена и дифферента
                    ApplyAndGetMoment(out _force, waveParameters, waterlineLevel, rho, gravity, total_cg0,
                        isIterationalCalculation, massInUnits, loadedMoments, bPitchAxis, ref forces,
                        out dMomPitch, out dMomRoll);
                    // A grid point counts as balanced when both moment residuals squared are below
                    // Convergence; the vertical force residual takes no part in the test. With
                    // Convergence 1, residuals of 0.5 and -0.8 pass.
                    if (Math.Pow(dMomPitch, 2) < Profile.Convergence && Math.Pow(dMomRoll, 2) < Profile.Convergence)
                    {
                        var res= new double[] { waterlineLevel, Pitch, Roll };
                        results.Add(res);
                    }

                    var init_cog_xyz = new double[3];
                    init_cog_xyz[(int)Profile.Vertical] = -massInUnits * gravity[(int)Profile.Vertical];
                    var bounancy = CalculeteCoGAndForce(new List<CoGAndForce> { loadedData, new CoGAndForce(total_cg0, init_cog_xyz) }, (int)Profile.Vertical);
                    var metacenter = GetMetaCenter(bPitchAxis, bounancy.CoG);
                    ShowInfoMessage(iterationCount, _force, waterlineLevel, dMomPitch, dMomRoll);
                    dp = dp + stepp;
                }

                // Roll restarts from its lower bound while pitch advances one step.
                dp = pp0;
                pr0 = pr0 + stepr;
            }
            // An empty result list reports that no waterline was found, removes the load from
            // FemapApp and returns false; the finally block still runs.
            if (results.Count == 0)
            {
                SharedResources.Message.Msg.Errors(
                    string.Format(SharedResources.Properties.Resources.WaterlineCantBeCalculated, EntityTypeIdTitle), true);
                FemapApp.DeleteFemLoad(Id);
                return false;
            }
            // The first hit in grid order is taken; _waterLine is stored in user units and the
            // angles converted to degrees.
            waterlineLevel = results.First()[0];
            _waterLine = waterlineLevel / FactorLength[(int)Profile.ModelUnit];
            Pitch = results.First()[1]*180/Math.PI;
            Roll = results.First()[2]*180/Math.PI;
            ApplyAndGetMoment(out _force, waveParameters, waterlineLevel, rho, gravity, total_cg0,
                        isIterationalCalculation, massInUnits, loadedMoments, bPitchAxis, ref forces,
                        out dMomPitch, out dMomRoll);

            SharedResources.Message.Msg.DefaultMessage(
                string.Format(SharedResources.Properties.Resources.ObjectCreated, EntityTypeIdTitle), false);
        }
        catch (Exception ex)
        {
            SharedResources.Message.Msg.Errors(string.Format(SharedResources.Properties.Resources.CreateObjectFailed, EntityTypeIdTitle), false);
            return false;
        }
        finally
        {
            _elementsIds.Clear();
            foreach (var a in SourceFemLoads)
            {
                FemapApp.DeleteFemLoad(a);
            }
        }

        base.CreateLoad();
        return true;
    }

    /// <summary>
    /// Модификация нагрузки массы
    /// </summary>
    /// <param name="status">Статус</param>
    /// <param name="tankBallast">Нагрузка, которую необходимо модифицировать</param>
    /// <returns>Модифицированна версия массы</returns>
    private TankBallastLoad ModifyTanksLoad(object? status, TankBallastLoad tankBallast)
    {
        // Clones the tank load and gives the clone its own profile copied from the original, so
        // setting the current angles in degrees does not reach the original's profile, then
        // recreates the clone's load in FemapApp. A null input yields null.
        if (tankBallast != null)
        {
            var newtank = (TankBallastLoad)((EntityId)tankBallast).Clone();
            newtank.Profile = new BuoyancyProfile(0, "");
            newtank.Profile.CopyValues(tankBallast.Profile);
            newtank.Profile.PitchAngle = Pitch * 180 / Math.PI;
            newtank.Profile.RollAngle = Roll * 180 / Math.PI;
            newtank.CreateLoad(status);
            return newtank;
        }
        else return null;        
    }

    /// <summary>
    /// Модификация нагрузки
    /// </summary>
    /// <param name="status">Статус</param>
    /// <param name="nodalForce">Нагрузка, которую необходимо модифицировать</param>
    /// <returns>Модифицированна версия нагрузки</returns>
    private NodalForceLoad ModifyNodalForceLoad(object? status, NodalForceLoad nodalForce, int pitchAxis, int rollAxis)
    {
        if (nodalForce != null)
        {
            // Only the clone's force vector changes: it is rotated by Pitch about the pitch axis
            // and then by Roll about the roll axis, and the node selection stays as the clone
            // carries it.
            var newNodalForce = (NodalForceLoad)((EntityId)nodalForce).Clone();

            newNodalForce.Force = RotateVector(RotateVector(newNodalForce.Force, (Axis)pitchAxis, Pitch), (Axis)rollAxis, Roll);
            return newNodalForce;
        }
        else return null;
    }

    /// <summary>
    /// Модификация нагрузки multi force
    /// </summary>
    /// <param name="status">Статус</param>
    /// <param name="nodalForce">Нагрузка, которую необходимо модифицировать</param>
    /// <returns>Модифицированна версия нагрузки</returns>
    private MultiNodalForceLoad ModifyMultiNodalForceLoad(object? status, MultiNodalForceLoad nodalForce, int pitchAxis, int rollAxis)
    {
        if (nodalForce != null)
        {
            // Each Forces entry is a list whose first array is the force and whose second array is
            // kept as it is; the entry is replaced by a new two-item list with the rotated force
            // first, built from the first three components.
            var newNodalForce = (MultiNodalForceLoad)((EntityId)nodalForce).Clone();
            var oldforces = newNodalForce.Forces.Select(f => new double[] { f[0][0], f[0][1], f[0][2] }).ToList();
            for (var i = 0; i < oldforces.Count; i++)
            {
                var newf = RotateVector(RotateVector(oldforces[i], (Axis)pitchAxis, Pitch), (Axis)rollAxis, Roll);
                newNodalForce.Forces[i] = new List<double[]> { newf, newNodalForce.Forces[i][1] };
            }
            return newNodalForce;
        }
        else return null;
    }

    /// <summary>
    /// This method performes the calculation of the pressure and initializes the private field _elementUnderPressure with element ids that are under the waterline.
    /// Parameters are:
    /// elementCg - center of gravity of element,
    /// wave - wave influence values,
    /// waterLineLevel - already calculated waterline,
    /// rho - приведенная плотность воды
    /// </summary>
    private double[] ApplyPressure(double[] elementCg, double[] wave, double waterLineLevel, double rho, double[] grav)
    {
        // Rebuilds the submerged set from scratch on each call; entries of elements above the
        // level keep their old pressure but drop out of _elementUnderPressure, so they are not
        // applied.
        _elementUnderPressure.Clear();

        foreach (var elementId in _elementsIds)
        {
            // Elements without a pressure entry are skipped.
            if (!_pressures.ContainsKey(elementId)) continue;

            // Starts from the stored untransformed position every time, so earlier transformations
            // never accumulate.
            Array.Copy(_pressures[elementId].StartCog, elementCg, 3);
            // The transformation runs only for non-zero angles or with waves; otherwise the stored
            // position is compared directly with the level.
            if (!Pitch.IsZero(1e-10) | !Roll.IsZero(1e-10) || Profile.WaveInfluence)
            {
                CoordinateTransformation(ref elementCg, Pitch, Roll, wave, Profile.WaveInfluence);
            }

            // After rounding to 5 decimals, an element whose height is within rounding of the
            // level counts as submerged.
            if (Math.Round(elementCg[(int)Profile.Vertical], 5) > waterLineLevel) continue;
            _elementUnderPressure.Add(elementId);
            // Hydrostatic pressure rho times -g times depth: rho 1025, vertical gravity -9.81,
            // level 2 and a centre at 0.5 give 1025 * 9.81 * 1.5, about 15083.
            _pressures[elementId].Pressure = rho * -1 * grav[(int)Profile.Vertical] * (waterLineLevel - elementCg[(int)Profile.Vertical]);
            for (var i = 0; i <= 2; i++)
            {
                _pressures[elementId].Cog[i] = elementCg[i];
            }
        }

        // Returns the buffer holding the last transformed position; callers only pass it back in
        // as scratch space.
        return elementCg;
    }

    /// <summary>
    /// Подсчет суммарного момента
    /// </summary>
    /// <param name="force">Приложенная сила</param>
    /// <param name="applyPoint">Точка приложения</param>
    /// <param name="reletedPoint">Точка, к которой крепится плечо</param>
    /// <returns>Момент силы</returns>
    private double[] CalculeteMoment(double[] force, double[] applyPoint, double[] reletedPoint)
    {
        // Cross product of radius and force: radius (1, 0, 0) and force (0, 0, -10) give (0, 10,
        // 0).
        double[] radius = new double[] { applyPoint[0] - reletedPoint[0], applyPoint[1] - reletedPoint[1], applyPoint[2] - reletedPoint[2] };
        var x = radius[1] * force[2] - radius[2] * force[1];
        var y = radius[2] * force[0] - radius[0] * force[2];
        var z = radius[0] * force[1] - radius[1] * force[0];
        return new[] { x, y, z };
    }

    /// <summary>
    /// Расчет ватерлинии, без учета крена и дифферента
    /// </summary>
    /// <param name="waterLineLevel">Базовая высота ватерлинии</param>
    /// <param name="massInUnits">Масса в единицах ед измерения модели</param>
    /// <param name="rho">Приведенная плотность воды, к единицам ед. измерения модели</param>
    /// <param name="centerForce">Координаты точки приложения результируюшей силы осадки</param>
    /// <param name="forcesSum">Сумма сил приложенных к судну</param>
    /// <param name="forceAll">Суммарные силы, действующие в контексте загрузки</param>
    private double? GetWaterLineWithoutPitchAndRoll(double waterLineLevel, double massInUnits, double rho, double[] centerForce, double[] forcesSum, out double[] forceAll, IProgressCallback? callback)
    {
        double[] grav = new double[3];
        double[] realcoord = new double[3];
        double Zg = 0, oldwaterlineLevel2 = 0, oldwaterlineLevel1 = 0;
        double _force = 100 * Profile.Convergence;
        bool isFirstStep = true;
        // Appends the selected plate ids to the shared _elementsIds without clearing it;
        // DefineLoadFaces later replaces the list and the finally blocks of the CreateLoad methods
        // empty it.
        _elementsIds.AddRange(GetSelectedPlateElements());
        GetSelectedBeamAndBarElements();


        grav[(int)Profile.Vertical] = Profile.Gravity * FactorMass[(int)Profile.ModelUnit];
        // Если ноль, переопределяем его
        if (Math.Round(grav[(int)Profile.Vertical], 1).IsZero())
        {
            grav[(int)Profile.Vertical] = -9.81 * FactorMass[(int)Profile.ModelUnit];
        }

        // The same folding of source forces into the mass as in CreateLoadNewton, so the target
        // weight covers the structure and the source loads.
        massInUnits += -forcesSum[(int)Profile.Vertical] / grav[(int)Profile.Vertical];

        var waveParameters = GetWaveParameters();

        if (!Pitch.IsZero(1e-10) | !Roll.IsZero(1e-10))
        {
            waterLineLevel =
            UpdateLevel(waterLineLevel);
        }


        //определение центра масс всех элементов к точке начала координат
        try
        {
            CalculateElementsCog(_elementsIds.ToArray());
        }
        catch (Exception ex)
        {

        }

        GetElementsListCg(_elementsIds.ToArray(), out Zg, out var cog);
        // A zero starting level selects the iterative search; any other level is applied once as
        // given, because the non-iterative branch sets the residual to zero after the first pass.
        var isIterationalCalculation = waterLineLevel.IsZero(1e-10);
        double[]? summedForces = default;
        var iterationCount = 0;

        if (AutomaticallyRecognizeSides) DefineLoadFaces();

        var _forceold = _force;
        // eps is the margin added when a step falls below the lowest element; it grows by 0.1 each
        // time, so repeated undershoots are lifted further.
        var eps = 0.1;
        // The bounds come from the stored starting positions of all pressure entries.
        GetMinMaxVerticalCoordinate(out var minVertical, out var maxVertical);

        forceAll = default;
        SharedResources.Message.Msg.DefaultMessage("-=== waterline without pitch and roll ===-", false);

        // Stops once the squared vertical residual is at most Convergence, so with Convergence 1
        // the residual must lie within plus or minus 1.
        while (Math.Pow(_force, 2) > Profile.Convergence)
        {
            if (callback is { IsAborting: true })
            {
                SharedResources.Message.Msg.Errors(SharedResources.Properties.Resources.CanceledByUser, false);
                return null;
            }

            // An exactly repeated residual means the last step did not change the result; the load
            // is removed and null returned instead of looping on.
            if (_forceold == _force && !isFirstStep)
            {
                SharedResources.Message.Msg.Errors(
                    string.Format(SharedResources.Properties.Resources.WaterlineCantBeCalculated, EntityTypeIdTitle), true);
                FemapApp.DeleteFemLoad(Id);

                return null;
            }

            _forceold = _force;
            iterationCount++;
            var prewaterLineLevel = waterLineLevel;

            if (isFirstStep)
            {
                // First iterative pass: the level starts at the vertical coordinate of the centre
                // of gravity of the elements in _elementsIds, and artificial earlier points (level
                // times 1.01, mass times 1.01) seed the secant step of the next pass.
                if (waterLineLevel.IsZero())
                {
                    waterLineLevel = cog[(int)Profile.Vertical];
                    oldwaterlineLevel2 = waterLineLevel * 1.01;
                    prewaterLineLevel = waterLineLevel * 1.02;
                    oldwaterlineLevel1 = massInUnits * 1.01;
                    isIterationalCalculation = true;
                }
                else
                {
                    isIterationalCalculation = false;
                }
            }
            else
            {
                // Secant step on buoyant mass, the summed vertical force over gravity, against
                // level. If level 1 gave -400, level 2 gave -800 and the target is -1000, the next
                // level is 2 + (2 - 1) / (-800 + 400) * (-1000 + 800) = 2.5.
                waterLineLevel = prewaterLineLevel + (prewaterLineLevel - oldwaterlineLevel2) /
                    (summedForces[(int)Profile.Vertical + 9] / grav[(int)Profile.Vertical] - oldwaterlineLevel1) *
                    (massInUnits - summedForces[(int)Profile.Vertical + 9] / grav[(int)Profile.Vertical]);
                // A level below the lowest element would submerge nothing, so it is lifted to the
                // lowest position plus eps and the change is reported.
                if (waterLineLevel < minVertical)
                {
                    SharedResources.Message.Msg.DefaultMessage(
                        Convert.ToString(SharedResources.Properties.Resources.Buoyancy_WaterlineWarning), false);
                    waterLineLevel = minVertical + eps;
                    eps += 0.1;
                    SharedResources.Message.Msg.DefaultMessage(
                    string.Format(SharedResources.Properties.Resources.TankLoad_LevelIncresed,
                        Convert.ToString(waterLineLevel, System.Globalization.CultureInfo.InvariantCulture)), false);
                }

                // Shifts the secant history: the current buoyant mass and level become the older
                // point for the next step.
                oldwaterlineLevel1 = summedForces[(int)Profile.Vertical + 9] / grav[(int)Profile.Vertical];
                oldwaterlineLevel2 = prewaterLineLevel;
                prewaterLineLevel = waterLineLevel;
            }

            // Same submersion test and pressure formula as ApplyPressure, with realcoord as
            // scratch space.
            _elementUnderPressure.Clear();
            foreach (var elementId in _elementsIds)
            {
                if (!_pressures.ContainsKey(elementId)) continue;

                Array.Copy(_pressures[elementId].StartCog, realcoord, 3);
                if (!Pitch.IsZero(1e-10) | !Roll.IsZero(1e-10) || Profile.WaveInfluence)
                {
                    CoordinateTransformation(ref realcoord, Pitch, Roll, waveParameters, Profile.WaveInfluence);
                }

                if (Math.Round(realcoord[(int)Profile.Vertical], 5) > waterLineLevel) continue;
                _elementUnderPressure.Add(elementId);
                _pressures[elementId].Pressure = rho * -1 * grav[(int)Profile.Vertical] * (waterLineLevel - realcoord[(int)Profile.Vertical]);
                for (int i = 0; i <= 2; i++)
                {
                    _pressures[elementId].Cog[i] = realcoord[i];
                }
            }

            // A failed apply, a negative resultant during an iterative search with side
            // recognition off, ends the search with null.
            if (!ApplyPressureInFemapp(waterLineLevel, rho, grav, centerForce, isIterationalCalculation))
            {
                return null;
            }

            FemapApp.GetAllSummedForces(_elementUnderPressure.ToArray(), centerForce, out summedForces);

            // Residual between the summed vertical force and the target weight; forceAll keeps the
            // last summed-force array for the caller.
            _force = summedForces[(int)Profile.Vertical + 9] - massInUnits * grav[(int)Profile.Vertical];
            forceAll = summedForces;

            ShowInfoMessage(iterationCount, _force, waterLineLevel, 0, 0);
            // A zero mass or a fixed starting level sets the residual to 0, so the loop ends after
            // this pass.
            if (massInUnits.IsZero(1e-10) || !isIterationalCalculation)
            {
                _force = 0;
            }
            isFirstStep = false;
        }

        SharedResources.Message.Msg.DefaultMessage("-=== =========================== ===-", false);
        return waterLineLevel;
    }

    /// <summary>
    /// Приложить рассчитанное давление к элементам в Femap
    /// </summary>
    /// <param name="waterLineLevel">Высота ватерлинии</param>
    /// <param name="rho">Плотность воды в Femap</param>
    /// <param name="grav">Гравитация Femap</param>
    /// <param name="centerForce">Точка, относительно которой суммируются силы</param>
    /// <param name="iteraterationalCalculation">Выполняется ли итерационный расчет</param>
    /// <returns>Успешность операции</returns>
    private bool ApplyPressureInFemapp(double waterLineLevel, double rho, double[] grav, double[] centerForce,
        bool iteraterationalCalculation)
    {
        double[]? summedValues = default;
        var addingFemLoadId = Id;
        bool done = true;

        // The load is deleted and recreated under the same id and title, so each trial replaces
        // the previous pressures instead of adding to them.
        FemapApp.DeleteFemLoad(Id);
        addingFemLoadId = FemapApp.PutFemLoad(new global::Entity.FemLoad(addingFemLoadId, Title), Title).Id;

        // Per element, selectors carries the face side at index 3 * i and data the pressure at
        // index 5 * i; every other slot and every enforce flag stays zero.
        var selectors = new int[4 * _elementUnderPressure.Count];
        var data = new double[5 * _elementUnderPressure.Count];
        var enforceFlags = new int[5 * _elementUnderPressure.Count];

        for (var i = 0; i <= _elementUnderPressure.Count - 1; i++)
        {
            selectors[3 * i] = _pressures[_elementUnderPressure[i]].Side;
            data[5 * i] = _pressures[_elementUnderPressure[i]].Pressure;
        }

        // Plate pressures go in first; line-element forces are then added to the same load id.
        FemapApp.PutLoadMesh(Id, _elementUnderPressure.ToArray(), 42, selectors, data, enforceFlags);

        // Line elements at or below the level get nodal forces in the same load, so they count in
        // the sums read next.
        ApplyBuoyancyToLineElements(waterLineLevel, rho, grav);

        FemapApp.GetAllSummedForces(_elementUnderPressure.ToArray(), centerForce, out summedValues);

        // With side recognition on, a negative entry at the vertical index plus 6 of the summed
        // values makes every stored side flip and the load be rebuilt; flipping all sides together
        // keeps the relative orientation found by DefineLoadFaces.
        var lzGlobal = summedValues[(int)Profile.Vertical + 6];
        if (lzGlobal < 0)
        {
            if (AutomaticallyRecognizeSides)
            {
                FemapApp.DeleteFemLoad(Id);
                addingFemLoadId = FemapApp.PutFemLoad(new global::Entity.FemLoad(addingFemLoadId, Title), Title).Id;

                // Every entry flips, not only the submerged ones, so later trials start from the
                // flipped orientation too.
                foreach (var el in _pressures)
                {
                    el.Value.Side = GetOppositeFace(el.Value.Side);
                }
                for (var i = 0; i < _elementUnderPressure.Count; i++)
                {
                    selectors[3 * i] = _pressures[_elementUnderPressure[i]].Side;
                }

                // data is reused unchanged; only the sides differ from the first attempt.
                FemapApp.PutLoadMesh(Id, _elementUnderPressure.ToArray(), 42, selectors, data, enforceFlags);

                ApplyBuoyancyToLineElements(waterLineLevel, rho, grav);
            }
            else
            {
                // Without side recognition a negative resultant counts as an error only during an
                // iterative search; a single application at a given level still returns true.
                if (iteraterationalCalculation)
                {
                    SharedResources.Message.Msg.Errors(SharedResources.Properties.Resources.Buoyancy_SumOfAppliedNegative, true);
                    done = false;
                }
            }
        }

        return done;
    }

    /// <summary>
    /// Объединить нагрузки в единую коробку 
    /// </summary>
    /// <param name="modelCog">Центр масс всей модели</param>
    /// <param name="modelGravityForce">Приведенная сила гравитации действущее на центр масс модели</param>
    /// <returns>Центр коробки тензоров, сила его описывающая</returns>
    private CoGAndForce GetOveralCoGAndForce(double[] modelCog, double modelGravityForce)
    {
        // Combines the model weight at modelCog with every tank load currently in the model,
        // weighting positions by vertical force: a weight of -100 at height 2 and a tank force of
        // -50 at height 5 give a centre height of (-200 - 250) / -150 = 3.
        var skrawer = GetListOfAllTanksLoadCog(Model.FemapLoads.ToList());

        var modelmomentum = new double[3];

        // Фиктивный тензор, описывающий работу силы веса модели мат модели
        var cogAndForce = new double[3];
        for (var i = 0; i < 3; i++)
        {
            modelmomentum[i] = modelCog[i] * modelGravityForce;
        }
        cogAndForce[(int)Profile.Vertical] += modelGravityForce;

        foreach (var crawl in skrawer)
        {
            for (var i = 0; i < 3; i++)
            {
                modelmomentum[i] += crawl.Force[(int)Profile.Vertical] * crawl.CoG[i];
                cogAndForce[i] += crawl.Force[i];
            }
        }

        for (var i = 0; i < 3; i++)
        {
            modelmomentum[i] =  modelmomentum[i] / cogAndForce[(int)Profile.Vertical];
        }

        return new CoGAndForce(modelmomentum, cogAndForce);
    }

    /// <summary>
    /// Sums the force vectors and averages the centres weighted by each vertical component: -10 at
    /// x = 0 and -30 at x = 4 give -40 at x = (0 - 120) / -40 = 3. An empty list gives zero force
    /// at the origin, and a coordinate whose weighted sum is exactly 0 stays 0 without division.
    /// </summary>
    private CoGAndForce CalculeteCoGAndForce(List<CoGAndForce> theCoGsAndForces, int gravityDirection)
    {
        var summForce = new double[3];
        var summedtCog = new double[3];

        foreach (var crawl in theCoGsAndForces)
        {
            for (var i = 0; i < 3; i++)
            {
                summedtCog[i] += crawl.Force[gravityDirection] * crawl.CoG[i];
                summForce[i] += crawl.Force[i];
            }
        }

        for (var i = 0; i < 3; i++)
        {
            if (summedtCog[i] != 0)
            {
                summedtCog[i] = summedtCog[i] / summForce[gravityDirection];
            }
        }

        return new CoGAndForce(summedtCog, summForce);
    }

    /// <summary>
    /// Рассчитать центры коробок тензоров для всех нагрузок в модели, которые будут вычтены
    /// </summary>
    /// <returns>Информацию по каждой из нагрузок в модели, тип Tank</returns>
    private List<CoGAndForce> GetListOfAllTanksLoadCog(List<IFemLoad> femLoads)
    {
        // Only TankBallastLoad entries contribute; null entries and other types fail the pattern
        // test and are skipped.
        var knoopsAndForces = new List<CoGAndForce>();
        foreach (var crawl in femLoads)
        {
            if (crawl is TankBallastLoad load)
            {
                knoopsAndForces.Add(CalculateTankLoadCog(load));
            }
        }

        return knoopsAndForces;
    }

    /// <summary>
    /// Рассчитать центры коробок тензоров для всех нагрузок в модели, которые будут вычтены
    /// </summary>
    /// <returns>Информацию по каждой из нагрузок в модели, тип Nodal</returns>
    private List<CoGAndForce> GetListOfAllNodalForceCog(List<IFemLoad> femLoads)
    {
        // Entries that are NodalForceLoad instances contribute; null entries from a failed rebuild
        // fail the pattern test and are skipped.
        var knoopsAndForces = new List<CoGAndForce>();
        foreach (var crawl in femLoads)
        {
            if (crawl is NodalForceLoad load)
            {
                knoopsAndForces.Add(CalculateNodalForceLoadCog(load));
            }
        }

        return knoopsAndForces;
    }
    /// <summary>
    /// Рассчитать центры коробок тензоров для всех нагрузок в модели, которые будут вычтены
    /// </summary>
    /// <returns>Информацию по каждой из нагрузок в модели, тип MultiNodal</returns>
    private List<CoGAndForce> GetListOfAllMultiNodalForceCog(List<IFemLoad> femLoads)
    {
        // The same selection for MultiNodalForceLoad, reduced through the multi-node overload of
        // CalculateNodalForceLoadCog.
        var knoopsAndForces = new List<CoGAndForce>();
        foreach (var crawl in femLoads)
        {
            if (crawl is MultiNodalForceLoad load)
            {
                knoopsAndForces.Add(CalculateNodalForceLoadCog(load));
            }
        }

        return knoopsAndForces;
    }

    /// <summary>
    /// Рассчитать Тензор узловых загрузок
    /// </summary>
    /// <param name="nodalLoad">Узловая загрузка</param>
    /// <returns>Информация по тензору</returns>
    private CoGAndForce CalculateNodalForceLoadCog(NodalForceLoad nodalLoad)
    {
        // Every selected node carries the full Force vector, so the resultant is the node count
        // times Force. Nodes at x = 0 and x = 2 with vertical force -5 give -10 at x = 1, the
        // plain mean of the node positions.
        var summForce = new double[3];
        var summedtCog = new double[3];

        var knoots = nodalLoad.Selection.GetEntitiesIDs(MeshType.Node);
        foreach (var no in knoots)
        {
            var fm = Model.Nodes.GetById(no);
            var crawlCog = new double[] { fm.X, fm.Y, fm.Z };
            // сложение момента и силы по всем осям
            for (var i = 0; i < 3; i++)
            {
                summedtCog[i] += crawlCog[i] * nodalLoad.Force[(int)Profile.Vertical];
                summForce[i] += nodalLoad.Force[i];
            }
        }

        // центр приложения: суммарный момент, деленный на вертикальную составляющую силы
        for (var i = 0; i < 3; i++)
        {
            // Dividing by the total vertical force gives the centre. A load with no vertical
            // component keeps a zero centre.
            if (summForce[(int)Profile.Vertical] != 0)
            {
                summedtCog[i] = summedtCog[i] / summForce[(int)Profile.Vertical];
            }
        }


        return new CoGAndForce(summedtCog, summForce);
    }
    /// <summary>
    /// Рассчитать Тензор узловых загрузок
    /// </summary>
    /// <param name="nodalLoad">Узловая загрузка</param>
    /// <returns>Информация по тензору</returns>
    private CoGAndForce CalculateNodalForceLoadCog(MultiNodalForceLoad nodalLoad)
    {
        var summForce = new double[3];
        var summedtCog = new double[3];
        // Only the first three components of each entry's first array are used; Forces is indexed
        // in step with NodeIDs, so it needs at least as many entries.
        var forces = nodalLoad.Forces.Select(f => new double[] { f[0][0], f[0][1], f[0][2] }).ToList();

        for (var i = 0; i < nodalLoad.NodeIDs.Count; i++)
        {
            var fm = Model.Nodes.GetById(nodalLoad.NodeIDs[i]);
            var crawlCog = new double[] { fm.X, fm.Y, fm.Z };
            // сложение момента и силы по всем осям
            for (var j = 0; j < 3; j++)
            {
                summedtCog[j] += crawlCog[j] * forces[i][(int)Profile.Vertical];
                summForce[j] += forces[i][j];
            }
        }

        // центр приложения: суммарный момент, деленный на вертикальную составляющую силы
        for (var i = 0; i < 3; i++)
        {
            if (summForce[(int)Profile.Vertical] != 0)
            {
                summedtCog[i] = summedtCog[i] / summForce[(int)Profile.Vertical];
            }
        }


        return new CoGAndForce(summedtCog, summForce);
    }

    /// <summary>
    /// Рассчитать Тензор массы корабля
    /// </summary>
    /// <param name="tankBallastLoad">Резервуар</param>
    /// <returns>Информация по тензору</returns>
    private CoGAndForce CalculateTankLoadCog(TankBallastLoad tankBallastLoad)
    {
        // Each face element contributes pressure times area along the negative normal of its
        // stored side, acting at the element centre; entries whose element is not a face element
        // are skipped, and the centre is weighted by vertical force as in the nodal case.
        var summForce = new double[3];
        var summedtCog = new double[3];

        foreach (var elementKeyValue in tankBallastLoad.Pressures)
        {
            var elementId = elementKeyValue.Key;
            var pressure = elementKeyValue.Value.Pressure;

            var element = Model.Elements.GetById(elementId) as IFaceElement;
            if (element == null) continue;

            var crawlCog = new double[]
            {
                element.Center.X,
                element.Center.Y,
                element.Center.Z
            };

            var area = element.CalculateArea();
            var forceXyz = pressure * area;

            var normal = element.NormalToFace(elementKeyValue.Value.Side);
            double[] force = { -forceXyz * normal[0], -forceXyz * normal[1], -forceXyz * normal[2] };

            // сложение момента и силы по всем осям
            for (var i = 0; i < 3; i++)
            {
                summedtCog[i] += crawlCog[i] * force[(int)Profile.Vertical];
                summForce[i] += force[i];
            }
        }

        // центр приложения: суммарный момент, деленный на вертикальную составляющую силы
        for (var i = 0; i < 3; i++)
        {
            if (summForce[(int)Profile.Vertical] != 0)
            {
                summedtCog[i] = summedtCog[i] / summForce[(int)Profile.Vertical];
            }
        }

        return new CoGAndForce(summedtCog, summForce);
    }

    /// <summary>
    /// Определение опорных координат
    /// </summary>
    private void CalculateRefPoint()
    {
        // With the automatic reference point off, the stored point is kept as entered.
        if (!Profile.AutomaticallyCalculateReferencePoint)
            return;
        // Horizontal coordinates take the middle of the selection's bounding box and the vertical
        // one its bottom: a box from (0, -5, 0) to (100, 5, 10) with Z vertical gives (50, 0, 0).
        Model.GetSelectionMinMax(Selection.Items(), out var minxyz, out var maxxyz);

        for (var i = 0; i <= 2; i++)
        {
            Profile.ReferencePoint[i] = (maxxyz[i] + minxyz[i]) / 2;
        }

        Profile.ReferencePoint[(int)Profile.Vertical] = minxyz[(int)Profile.Vertical];
    }

    /// <summary>
    /// Отобразить информацию на каждой итерации
    /// </summary>
    private void ShowInfoMessage(int iterationCount, double forceDifference, double waterLineLevel, double pitchDifference, double rollDifference)
    {
        // Forces and moments are shown divided by 1000; Pitch and Roll are printed as stored,
        // which is radians while an iteration runs.
        SharedResources.Message.Msg.DefaultMessage(
            SharedResources.Properties.Resources.Iteration + " " + iterationCount +
            "\t Fz * 10^3 = " + Math.Round(forceDifference / 1000, 3) +
            "\t " + SharedResources.Properties.Resources.Waterline + ", m: " + Math.Round(waterLineLevel, 3) +
            "\t Mpitch * 10^3 = " + Math.Round(pitchDifference / 1000, 3) +
            "\t " + SharedResources.Properties.Resources.Buoyancy_Pitch + ": " + Math.Round(Pitch, 4) +
            "\t Mroll * 10^3 = " + Math.Round(rollDifference / 1000, 3) +
            "\t " + SharedResources.Properties.Resources.Buoyancy_Roll + ": " + Math.Round(Roll, 4), false);
    }

    /// <summary>
    /// Получить значения моментов
    /// </summary>
    /// <param name="my2">Момент my2 до определения моментов</param>
    /// <param name="summedForces">Summed forces</param>
    /// <param name="mx2">Момент mx2</param>
    /// <returns>Момент my2 после определения моментов</returns>
    private double GetMoments(double my2, double[] summedForces, ref double mx2)
    {

        // Picks two of the summed entries 12 to 14 from the vertical and length axes; when the
        // axes match no case, both inputs come back unchanged.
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
                }
                break;
        }

        return my2;
    }

    /// <summary>
    ///  Получить значения моментов
    /// </summary>
    /// <param name="pitchDifference">Значение pitchDifference, до определения моментов</param>
    /// <param name="summedForces">Summed forces</param>
    /// <param name="rollDifference">Значение rollDifference, до определения моментов</param>
    /// <returns>Значение pitchDifference, после определения моментов</returns>
    private double GetPitchAndRollDifference(double pitchDifference, double[] summedForces, ref double rollDifference)
    {
        // In every case pitchDifference gets entry 12 plus the index of the axis that is neither
        // vertical nor length, and rollDifference gets entry 12 plus the length-axis index, so
        // Vertical Z with LengthAxis X gives entries 13 and 12. If Vertical equals LengthAxis, no
        // case matches and the inputs come back unchanged.
        switch (Profile.Vertical)
        {
            case Axis.X:
                switch (Profile.LengthAxis)
                {
                    case Axis.Y:
                        pitchDifference = summedForces[14];
                        rollDifference = summedForces[13];
                        break;
                    case Axis.Z:
                        pitchDifference = summedForces[13];
                        rollDifference = summedForces[14];
                        break;
                }
                break;
            case Axis.Y:
                switch (Profile.LengthAxis)
                {
                    case Axis.X:
                        pitchDifference = summedForces[14];
                        rollDifference = summedForces[12];
                        break;
                    case Axis.Z:
                        pitchDifference = summedForces[12];
                        rollDifference = summedForces[14];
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
                }
                break;
        }

        return pitchDifference;
    }

    /// <summary>
    /// Получить одномерные элементы, подлежащие нагрузке
    /// </summary>
    /// <param name="waterLineLevel">Текущая высота ватерлинии</param>
    /// <returns>Номера подлежащих изменению элементов</returns>
    private int[] GetLineElementsUnderBuoyancy(double waterLineLevel)
    {
        // Takes the beam and bar elements of the selection and compares each stored centre
        // directly with the level; an element counts once its centre is at or below it.
        var lineElements = GetSelectedBeamAndBarElements();
        var elementsId = new List<int>();
        for (var i = 0; i <= lineElements.Count() - 1; i++)
        {
            var elId = lineElements[i];
            var element = Model.Elements.GetById(elId);
            if (element == null) continue;
            if (element.GetCenterArray[(int)Profile.Vertical] <= waterLineLevel)
            {
                elementsId.Add(element.Id);
            }
        }

        return elementsId.ToArray();
    }

    /// <summary>
    /// Применить нагрузку к одномерным элементам
    /// </summary>
    /// <param name="waterLineLevel">Высота ватерлинии</param>
    /// <param name="rho">Плотность воды в Femap</param>
    /// <param name="gravity">Гравитация Femap</param>
    private void ApplyBuoyancyToLineElements(double waterLineLevel, double rho, double[] gravity)
    {
        var lineElements = GetLineElementsUnderBuoyancy(waterLineLevel);

        var nodeids = new List<int>();
        var nodeforces = new List<double>();
        // Check if array contains any elements, if not do not add it to the result
        if (lineElements.Length == 0)
            return;
        foreach (var elId in lineElements)
        {
            var element = Model.Elements.GetById(elId) as ILineElement;
            if (element == null) continue;
            foreach (var node in element.Nodes)
            {
                nodeids.Add(node.Id);
                // Each node of a submerged line element gets an equal share of rho times -g times
                // area times length: rho 1000, vertical gravity -9.81, area 0.01 and length 2 over
                // two nodes give 98.1 per node. A property without an area contributes 0.
                nodeforces.Add((-1 * rho * gravity[(int)Profile.Vertical]) * ((element.Property as ILineProperty)?.Area ?? 0) * element.Length / element.Nodes.Count);
            }
        }

        //because sometimes one node can be compesated in severar elements we need to calculate the result values
        if (nodeids.Count == 0) return;
        // A node shared by several elements receives several shares, so they are summed in an
        // array indexed by node id and sized by the largest id; only non-zero totals are kept.
        var sumPres = new double[nodeids.Max() + 1];
        for (int i = 0; i < nodeids.Count; i++)
        {
            sumPres[nodeids[i]] += nodeforces[i];
        }
        nodeids.Clear();
        nodeforces.Clear();
        for (var i = 0; i < sumPres.Count(); i++)
        {
            if (sumPres[i].IsZero(1e-10))
            {
                continue;
            }
            nodeids.Add(i);
            nodeforces.Add(sumPres[i]);
        }
        var thearray1 = new int[4 * nodeids.Count];
        var thearray2 = new double[5 * nodeids.Count];
        var thearray3 = new int[5 * nodeids.Count];
        for (var i = 0; i <= nodeids.Count - 1; i++)
        {
            // Each node's block of five values carries the force in the vertical slot only.
            thearray2[5 * i + (int)Profile.Vertical] = nodeforces[i];
        }

        FemapApp.PutLoadMesh(Id, nodeids.ToArray(), 1, thearray1, thearray2, thearray3);
    }

    /// <summary>
    /// Пересчитать уровень
    /// </summary>
    /// <param name="level">Высота до пересчета</param>
    /// <returns>Высота после пересчета</returns>
    private double UpdateLevel(double level)
    {
        // Moves a level into the reference-point frame that CoordinateTransformation produces:
        // level 5 with reference height 1 becomes 4.
        return level - Profile.ReferencePoint[(int)Profile.Vertical];
    }

    /// <summary>
    /// Scale factors indexed by Profile.ModelUnit: index 0 leaves values as they are, indexes 1 and
    /// 2 multiply lengths by 1000, and index 2 alone multiplies masses by 1000.
    /// </summary>
    private static readonly double[] FactorLength = new double[3] { 1, 1000, 1000 };
    private static readonly double[] FactorMass = new double[3] { 1, 1, 1000 };

    private double[] GetWaveParameters()
    {
        // Returns height and length scaled to model units, then direction and phase converted from
        // degrees to radians, in that order.
        var wave = new double[4];

        wave[0] = Profile.WaveHeight * FactorLength[(int)Profile.ModelUnit];
        wave[1] = Profile.WaveLength * FactorLength[(int)Profile.ModelUnit];
        wave[2] = Profile.WaveAngle * Math.PI / 180;
        wave[3] = Profile.WavePhase * Math.PI / 180;
        return wave;
    }

    /// <summary>
    /// Метод, определяющий центр масс и массу по идентификаторам элементов
    /// </summary>
    /// <param name="elementIDs">Номера элементов</param>
    /// <param name="structMass">Масса элемента</param>
    /// <param name="centerOfGravity">Координаты центра масс элемента</param>
    private void GetElementsListCg(int[] elementIDs, out double structMass, out double[] centerOfGravity)
    {
        // Mass and centre of gravity come from the FEM application for exactly the ids passed in.
        var massCog = FEM.Context.Get().FemApplication().CalculateMassAndCog(elementIDs);
        structMass = massCog.TotalMass;
        centerOfGravity = massCog.Cog.Xyz;
    }

    /// <summary>
    /// Поворот вектора
    /// </summary>
    /// <param name="vector">Вектор</param>
    /// <param name="axis">Ось</param>
    /// <param name="angle">Угл</param>
    /// <returns>Новый вектор</returns>
    private double[] RotateVector(double[] vector, Axis axis, double angle)
    {
        // Right-handed rotation about a coordinate axis: rotating (0, 1, 0) about X by pi/2 gives
        // (0, 0, 1). Any other axis value throws.
        var u = new double[3];
        var x = vector[0];
        var y = vector[1];
        var z = vector[2];
        switch (axis)
        {
            case Axis.X:
                u[0] = x;
                u[1] = y * Math.Cos(angle) - z * Math.Sin(angle);
                u[2] = y * Math.Sin(angle) + z * Math.Cos(angle);
                break;
            case Axis.Y:
                u[0] = x * Math.Cos(angle) + z * Math.Sin(angle);
                u[1] = y;
                u[2] = -x * Math.Sin(angle) + z * Math.Cos(angle);
                break;
            case Axis.Z:
                u[0] = x * Math.Cos(angle) - y * Math.Sin(angle);
                u[1] = x * Math.Sin(angle) + y * Math.Cos(angle);
                u[2] = z;
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(axis), axis, null);
        }

        return u;
    }
    /// <summary>
    /// Обратный поворот вектора
    /// </summary>
    /// <param name="vector">Вектор</param>
    /// <param name="axis">Ось</param>
    /// <param name="angle">Угл</param>
    /// <returns>Новый вектор</returns>
    private double[] RotateVectorNested(double[] vector, Axis axis, double angle)
    {
        // The inverse of RotateVector for the same angle: rotating (0, 1, 0) about X by pi/2 gives
        // (0, 0, -1).
        var u = new double[3];
        var x = vector[0];
        var y = vector[1];
        var z = vector[2];
        switch (axis)
        {
            case Axis.X:
                u[0] = x;
                u[1] = y * Math.Cos(angle) + z * Math.Sin(angle);
                u[2] = -y * Math.Sin(angle) + z * Math.Cos(angle);
                break;
            case Axis.Y:
                u[0] = x * Math.Cos(angle) - z * Math.Sin(angle);
                u[1] = y;
                u[2] = x * Math.Sin(angle) + z * Math.Cos(angle);
                break;
            case Axis.Z:
                u[0] = x * Math.Cos(angle) + y * Math.Sin(angle);
                u[1] = -x * Math.Sin(angle) + y * Math.Cos(angle);
                u[2] = z;
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(axis), axis, null);
        }

        return u;
    }

    /// <summary>
    /// Поворот координат
    /// </summary>
    /// <param name="coord">Координаты</param>
    /// <param name="pitch">Дифферент</param>
    /// <param name="roll">Крен</param>
    /// <param name="wave">Параметры волны</param>
    /// <param name="waveInfluence">Учтено ли волнение</param>
    private void CoordinateTransformation(ref double[] coord, double pitch, double roll, double[] wave, bool waveInfluence)
    {
        // Positions are first taken relative to Profile.ReferencePoint and are not shifted back
        // afterwards, so the output lies in the reference-point frame.
        var tempcoord = new double[3];
        var depth = 0.0;
        for (var i = 0; i <= 2; i++)
        {
            tempcoord[i] = coord[i] - Profile.ReferencePoint[i];
        }
        // Except for predefined waterlines, each supported axis pair applies the inverse roll
        // rotation about the length axis first and the inverse pitch rotation about the remaining
        // axis second, replacing coord with a new array. A pair with equal vertical and length
        // axes leaves coord as the original absolute position.
        if (WaterLineCalculationType != WaterLineCalculationType.UsePredefinedWaterline)
        {
            if (Profile.Vertical == Axis.Z)
            {
                if (Profile.LengthAxis == Axis.X)
                {
                    coord = RotateVectorNested(RotateVectorNested(tempcoord, Axis.X, roll), Axis.Y, pitch);
                }

                else if (Profile.LengthAxis == Axis.Y)
                {
                    coord = RotateVectorNested(RotateVectorNested(tempcoord, Axis.Y, roll), Axis.X, pitch);
                }
            }
            else if (Profile.Vertical == Axis.Y)
            {
                if (Profile.LengthAxis == Axis.X)
                {
                    coord = RotateVectorNested(RotateVectorNested(tempcoord, Axis.X, roll), Axis.Z, pitch);
                }
                else if (Profile.LengthAxis == Axis.Z)
                {
                    coord = RotateVectorNested(RotateVectorNested(tempcoord, Axis.Z, roll), Axis.X, pitch);
                }
            }
            else if (Profile.Vertical == Axis.X)
            {
                if (Profile.LengthAxis == Axis.Y)
                {
                    coord = RotateVectorNested(RotateVectorNested(tempcoord, Axis.Y, roll), Axis.Z, pitch);
                }
                else if (Profile.LengthAxis == Axis.Z)
                {
                    coord = RotateVectorNested(RotateVectorNested(tempcoord, Axis.Z, roll), Axis.Y, pitch);
                }
            }
        }
        else
        {
            // For predefined waterlines the combined rotation is written out component by
            // component into the existing array; tempcoord keeps the relative input, so each row
            // reads unmodified values.
            if (Profile.Vertical == Axis.Z)
            {
                if (Profile.LengthAxis == Axis.X)
                {
                    coord[0] = Math.Cos(pitch) * tempcoord[0] + Math.Sin(roll) * Math.Sin(pitch) * tempcoord[1] + Math.Sin(pitch) * Math.Cos(roll) * tempcoord[2];
                    coord[1] = Math.Cos(roll) * tempcoord[1] - Math.Sin(roll) * tempcoord[2];
                    coord[2] = -Math.Sin(pitch) * tempcoord[0] + Math.Sin(roll) * Math.Cos(pitch) * tempcoord[1] + Math.Cos(roll) * Math.Cos(pitch) * tempcoord[2];
                }
                else if (Profile.LengthAxis == Axis.Y)
                {
                    coord[0] = Math.Cos(roll) * tempcoord[0] + Math.Sin(roll) * tempcoord[2];
                    coord[1] = Math.Sin(pitch) * Math.Sin(roll) * tempcoord[0] + Math.Cos(pitch) * tempcoord[1] - Math.Sin(pitch) * Math.Cos(roll) * tempcoord[2];
                    coord[2] = -Math.Cos(pitch) * Math.Sin(roll) * tempcoord[0] + Math.Sin(pitch) * tempcoord[1] + Math.Cos(roll) * Math.Cos(pitch) * tempcoord[2];
                }
            }
            else if (Profile.Vertical == Axis.Y)
            {
                if (Profile.LengthAxis == Axis.X)
                {
                    coord[0] = Math.Cos(pitch) * tempcoord[0] - Math.Sin(pitch) * Math.Cos(roll) * tempcoord[1] + Math.Sin(pitch) * Math.Sin(roll) * tempcoord[2];
                    coord[1] = Math.Sin(pitch) * tempcoord[0] + Math.Cos(pitch) * Math.Cos(roll) * tempcoord[1] - Math.Cos(pitch) * Math.Sin(roll) * tempcoord[2];
                    coord[2] = Math.Sin(roll) * tempcoord[1] + Math.Cos(roll) * tempcoord[2];
                }
                else if (Profile.LengthAxis == Axis.Z)
                {
                    coord[0] = Math.Cos(roll) * tempcoord[0] - Math.Sin(roll) * Math.Cos(pitch) * tempcoord[1] + Math.Sin(roll) * Math.Sin(pitch) * tempcoord[2];
                    coord[1] = Math.Sin(roll) * tempcoord[0] + Math.Cos(roll) * Math.Cos(pitch) * tempcoord[1] - Math.Cos(roll) * Math.Sin(pitch) * tempcoord[2];
                    coord[2] = Math.Sin(pitch) * tempcoord[1] + Math.Cos(pitch) * tempcoord[2];
                }
            }
            else if (Profile.Vertical == Axis.X)
            {
                if (Profile.LengthAxis == Axis.Y)
                {
                    coord[0] = Math.Cos(roll) * Math.Cos(pitch) * tempcoord[0] - Math.Cos(roll) * Math.Sin(pitch) * tempcoord[1] + Math.Sin(roll) * tempcoord[2];
                    coord[1] = Math.Sin(pitch) * tempcoord[0] + Math.Cos(pitch) * tempcoord[1];
                    coord[2] = -Math.Sin(roll) * Math.Cos(pitch) * tempcoord[0] + Math.Sin(roll) * Math.Sin(pitch) * tempcoord[1] + Math.Cos(roll) * tempcoord[2];
                }
                else if (Profile.LengthAxis == Axis.Z)
                {
                    coord[0] = Math.Cos(pitch) * Math.Cos(roll) * tempcoord[0] - Math.Cos(pitch) * Math.Sin(roll) * tempcoord[1] + Math.Sin(pitch) * tempcoord[2];
                    coord[1] = Math.Sin(roll) * tempcoord[0] + Math.Cos(roll) * tempcoord[1];
                    coord[2] = -Math.Sin(pitch) * Math.Cos(roll) * tempcoord[0] + Math.Sin(pitch) * Math.Sin(roll) * tempcoord[1] + Math.Cos(pitch) * tempcoord[2];
                }
            }
        }

        // Adds depth = -H/2 * cos(phase + k . position) to the vertical coordinate, with wave
        // numbers 2 pi cos(angle) / L and 2 pi sin(angle) / L over the untilted relative position.
        // With H = 2 at a point where the cosine argument is 0, depth is -1; a zero wave length
        // makes depth -H/2 * cos(phase) everywhere.
        if (waveInfluence)
        {
            double x1, x2;
            if (!wave[1].IsZero(1e-10))
            {
                x1 = (2 * Math.PI * Math.Cos(wave[2]) / wave[1]);
                x2 = (2 * Math.PI * Math.Sin(wave[2]) / wave[1]);
            }
            else
            {
                x1 = 0;
                x2 = 0;
            }
            switch (Profile.Vertical)
            {
                case Axis.X:
                    if (Profile.LengthAxis == Axis.Y)
                    {
                        depth = -wave[0] / 2 * Math.Cos(wave[3] + x1 * tempcoord[1] + x2 * tempcoord[2]);
                    }
                    else
                    {
                        depth = -wave[0] / 2 * Math.Cos(wave[3] + x1 * tempcoord[2] + x2 * tempcoord[1]);
                    }
                    break;
                case Axis.Y:
                    if (Profile.LengthAxis == Axis.X)
                    {
                        depth = -wave[0] / 2 * Math.Cos(wave[3] + x1 * tempcoord[0] + x2 * tempcoord[2]);
                    }
                    else
                    {
                        depth = -wave[0] / 2 * Math.Cos(wave[3] + x1 * tempcoord[2] + x2 * tempcoord[0]);
                    }
                    break;
                case Axis.Z:
                    if (Profile.LengthAxis == Axis.Y)
                    {
                        depth = -wave[0] / 2 * Math.Cos(wave[3] + x1 * tempcoord[1] + x2 * tempcoord[0]);
                    }
                    else
                    {
                        depth = -wave[0] / 2 * Math.Cos(wave[3] + x1 * tempcoord[0] + x2 * tempcoord[1]);
                    }
                    break;
            }
            coord[(int)Profile.Vertical] = coord[(int)Profile.Vertical] + depth;
        }
    }

    /// <summary>
    /// Scans the starting positions of every pressure entry; with no entries min stays
    /// double.MaxValue and max double.MinValue.
    /// </summary>
    private void GetMinMaxVerticalCoordinate(out double min, out double max)
    {
        min = double.MaxValue;
        max = Double.MinValue;
        foreach (var element in _pressures)
        {
            if(element.Value.StartCog[(int)Profile.Vertical] < min)
            {
                min = element.Value.StartCog[(int)Profile.Vertical];
            }
            if (element.Value.StartCog[(int)Profile.Vertical] > max)
            {
                max = element.Value.StartCog[(int)Profile.Vertical];
            }
        }
    }
    /// <summary>
    /// Получить плоские элементы
    /// </summary>
    /// <returns>Номера элементов</returns>
    private int[] GetSelectedPlateElements()
    {
        // Works on a clone so the load's own selection is not narrowed to plates.
        var selection = (DALTEDOR.Model.Selection.SelectionRule)Selection.Clone();
        selection.ReselectPlatesElements(false);
        return selection.Items();
    }

    /// <summary>
    /// Получить одномерные элементы
    /// </summary>
    /// <returns>Номера элементов</returns>
    private int[] GetSelectedBeamAndBarElements()
    {
        // Works on a clone so the load's own selection is not narrowed to beams and bars.
        var selection = (DALTEDOR.Model.Selection.SelectionRule)Selection.Clone();
        selection.ReselectBeamBarElements();
        return selection.Items();
    }

    /// <summary>
    /// Получить массу
    /// </summary>
    /// <param name="massa">Масса</param>
    /// <param name="gravityCenter">Ссылка на гравитационный центр масс</param>
    /// <returns>Масса</returns>
    private double GetMass(double massa, ref double[] gravityCenter)
    {
        // gravityCenter receives the whole-model centre of gravity for UseModelMass,
        // UsePredefinedMass or a zero mass, and keeps the caller's value otherwise. The result is
        // negative: UseModelMass or a zero input returns minus the model mass, any other case
        // minus massa, so 500 with UsePredefinedMass gives -500.
        var structMass = 0.0;

        if (WaterLineCalculationType == WaterLineCalculationType.UseModelMass |
            WaterLineCalculationType == WaterLineCalculationType.UsePredefinedMass | massa.IsZero(1e-10))
        {
            GetElementsListCg(Model.Elements.GetIds(), out structMass, out gravityCenter);
        }

        if (WaterLineCalculationType == WaterLineCalculationType.UseModelMass | massa.IsZero(1e-10))
        {
            return -1 * structMass;
        }

        return -1 * massa;
    }

    /// <summary>
    /// Получить точку приложения силы тяжести
    /// </summary>
    /// <param name="massa">Масса</param>
    /// <returns>Координаты центра тяжести</returns>
    private double[] GetCenterForce(double massa)
    {
        // A zero mass gives the origin; otherwise a copy of Profile.GravityCenter is returned, so
        // callers may change it without touching the profile.
        var returnForce = new double[3];

        if (massa.IsZero(1e-10)) return returnForce;
        returnForce[0] = Profile.GravityCenter[0];
        returnForce[1] = Profile.GravityCenter[1];
        returnForce[2] = Profile.GravityCenter[2];

        return returnForce;
    }

    /// <summary>
    /// Инициализация карты осадки в зависимости от учитывания ближних элементов
    /// </summary>
    /// <param name="elementIds">Номера элементов</param>
    public void InitilizePressureElements(int[] elementIds)
    {
        // Does nothing with side recognition off; otherwise discards all entries, including their
        // sides, and creates one facing side 1 per id. A duplicate id makes Dictionary.Add throw.
        if (!AutomaticallyRecognizeSides) return;
        _pressures.Clear();

        foreach (var elementId in elementIds)
        {
            var element = Model.Elements.GetById(elementId);
            var pressure = new ElementPressure();
            pressure.SetParameters(element.Center.Xyz);
            pressure.Side = 1;
            _pressures.Add(element.Id, pressure);
        }
    }

    /// <summary>
    /// Определить грани элементов для расчета нагрузок
    /// </summary>
    public void DefineLoadFaces()
    {
        // Breadth-first walk over selected plates that share an edge, seeded with the first id on
        // side 1. A neighbour met for the first time takes the opposite side when IsDirectionEqual
        // reports the same traversal direction and the current side otherwise, so faces end up
        // consistently oriented across each connected patch. Every id needs an entry in _pressures
        // beforehand.
        _elementsIds.Clear();
        _elementsIds.AddRange(GetSelectedPlateElements());

        if (_elementsIds.Count == 0) return;

        var nconnect = new int[3, 3];

        var count = 1;

        var originalPost = new List<int>();
        var signPos = 1;

        // Flag arrays are indexed by element id and sized by the largest selected id; mask, sized
        // by the model's largest id, limits neighbours to the selection.
        var maxId = _elementsIds.Max();
        var isProcessed = new bool[maxId + 1];
        var isAdded = new bool[maxId + 1];
        var digitalPressurePitch = new List<int>();
        var modelSearchQueue = new List<int>();

        isProcessed[_elementsIds[0]] = true;

        _pressures[_elementsIds[0]].Side = 1;
        modelSearchQueue.Add(_elementsIds[0]);
        var mask = new bool[((IMesh)Model).Elements.MaximumId + 1];
        foreach (var elementId in _elementsIds)
        {
            mask[elementId] = true;
        }
        do
        {
            foreach (var modelId in modelSearchQueue)
            {
                var element = Model.Elements.GetById(modelId);
                // isAdded marks elements already queued or visited so each is queued once;
                // isProcessed marks elements whose side is already fixed.
                isAdded[element.Id] = true;
                for (var k = 0; k < element.Nodes.Count; k++)
                {
                    List<int> a;
                    List<int> b;
                    // Edge k joins node k and node k + 1, and the last edge wraps to node 0;
                    // elements found in both nodes' lists share that edge.
                    if (k < (element.Nodes.Count - 1))
                    {
                        a = Model.ElementsInNode[element.Nodes[k].Id];
                        b = Model.ElementsInNode[element.Nodes[k + 1].Id];
                    }
                    else
                    {
                        a = Model.ElementsInNode[element.Nodes[k].Id];
                        b = Model.ElementsInNode[element.Nodes[0].Id];
                    }
                    
                    var result = a.Intersect(b).ToArray();

                    for (var i = 0; i < result.Count(); i++)
                    {
                        var adjacentElement = Model.Elements.GetById(result[i]);
                        if (element.Id == adjacentElement.Id) continue;
                        if(!(mask[adjacentElement.Id])) continue;
                        if (!isAdded[adjacentElement.Id])
                        {
                            digitalPressurePitch.Add(adjacentElement.Id);
                            isAdded[adjacentElement.Id] = true;
                        }
                        if (isProcessed[adjacentElement.Id]) continue;

                        // Column LengthAxis holds k and k + 1 in the current element and column
                        // WidthAxis the positions of the same two nodes in the neighbour, which
                        // IsDirectionEqual compares.
                        nconnect[0, (int)Profile.LengthAxis] =  k ;
                        nconnect[0, (int)Profile.WidthAxis] = adjacentElement.GetNodeIndexInElement(Convert.ToInt32(element.Nodes[k].Id));
                        nconnect[1, (int)Profile.LengthAxis] = k + 1;
                        if (k < (element.Nodes.Count - 1))
                        {
                            nconnect[1, (int)Profile.WidthAxis] = adjacentElement.GetNodeIndexInElement(Convert.ToInt32(element.Nodes[k + 1].Id));
                        }
                        else
                        {
                            nconnect[1, (int)Profile.WidthAxis] = adjacentElement.GetNodeIndexInElement(Convert.ToInt32(element.Nodes[0].Id));
                        }

                        // определение направлений элементов
                        if (IsDirectionEqual(nconnect))
                        {
                            _pressures[adjacentElement.Id].Side = GetOppositeFace(_pressures[element.Id].Side);
                        }
                        else
                        {
                            _pressures[adjacentElement.Id].Side = _pressures[element.Id].Side;
                        }

                        isProcessed[adjacentElement.Id] = true;
                        count++;
                        signPos++;
                    }
                }
            }

            modelSearchQueue.Clear();
            modelSearchQueue.AddRange(digitalPressurePitch);

            digitalPressurePitch.Clear();
            // When a patch is exhausted but not every id has been reached, the next unreached id
            // seeds a new patch on side 1 and the size of the finished patch is recorded; patches
            // are oriented independently of each other.
            if (modelSearchQueue.Count == 0 & count < _elementsIds.Count)
            {
                for (var i = 0; i <= _elementsIds.Count - 1; i++)
                {
                    if (isAdded[_elementsIds[i]]) continue;
                    modelSearchQueue.Add(_elementsIds[i]);
                    _pressures[_elementsIds[i]].Side = 1;
                    originalPost.Add(signPos);
                    isProcessed[_elementsIds[i]] = true;
                    count++;
                    signPos = 1;
                    break;
                }
            }
        } while (modelSearchQueue.Count > 0);

        // originalPost gets one size per patch, so its count is the number of disconnected parts,
        // reported when above one.
        originalPost.Add(signPos);
        if (originalPost.Count <= 1) return;
        var notConnectedParts = string.Format(SharedResources.Properties.Resources.TankLoad_NotConnectedSelection, Convert.ToString(originalPost.Count));
        SharedResources.Message.Msg.Simple(notConnectedParts,
            SharedResources.Message.MessageColor.Green, SharedResources.Message.MessageStyle.Normal);
    }

    /// <summary>
    /// Получить противоположную сторону
    /// </summary>
    /// <param name="faceId">ID лица для которого ищется противоположная сторона</param>
    /// <returns>ID лица</returns>
    /// <exception cref="Exception">При неправильно заданном номере лица</exception>
    private static int GetOppositeFace(int faceId)
    {
        // Faces are numbered 1 and 2 only; any other value throws.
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

    /// <summary>
    /// Получить таблицу с описанием
    /// </summary>
    /// <param name="unitConverterSystem">Ссылка на конвертер единиц системы измерений</param>
    /// <returns>Таблица с описанием</returns>
    public override Common.CustomDataTable GetDescriptionTable(IUnitConverterSystem? unitConverterSystem = null)
    {
        try
        {
            // Builds a two-column name and value table whose force rows come from the load's sum
            // of forces in FemapApp divided by 1000, and whose applied volume is fz / Gravity /
            // Density; wave rows follow when waves are on. Any exception returns null.
            var result = new Common.CustomDataTable(global::Entity.FemLoad.InfoTitles.Length);

            for (var i = 0; i <= result.ColumnCount - 1; i++)
            {
                result.ColumnsHeaders[i].Value = global::Entity.FemLoad.InfoTitles[i];
            }

            result.ShowRowHeader = false;

            double fx = 0, fy = 0, fz = 0;
            FemapApp.GetSumOfForces(Id, ref fx, ref fy, ref fz);

            var titles = new[]
            {
                SharedResources.Properties.Resources.FemLoadType,
                SharedResources.Properties.Resources.Report_Selection,
                SharedResources.Properties.Resources.Parameters,
                SharedResources.Properties.Resources.TankLoad_Density,
                SharedResources.Properties.Resources.Waterline,
                SharedResources.Properties.Resources.Report_Mass,
                SharedResources.Properties.Resources.ProfileParameters,
                SharedResources.Properties.Resources.TankLoad_Ref + SharedResources.Properties.Resources.X,
                SharedResources.Properties.Resources.TankLoad_Ref + SharedResources.Properties.Resources.Y,
                SharedResources.Properties.Resources.TankLoad_Ref + SharedResources.Properties.Resources.Z,
                SharedResources.Properties.Resources.TankLoad_Gravity,
                SharedResources.Properties.Resources.TankLoad_ModelUnit,
                SharedResources.Properties.Resources.TankLoad_Convergence,
                SharedResources.Properties.Resources.TankLoad_PitchAngle,
                SharedResources.Properties.Resources.TankLoad_RollAngle,
                SharedResources.Properties.Resources.TankLoad_ForceX,
                SharedResources.Properties.Resources.TankLoad_ForceY,
                SharedResources.Properties.Resources.TankLoad_ForceZ,
                SharedResources.Properties.Resources.BuoyancyAppliedVolume
            };

            var values = new[]
            {
                EntityTypeDescription,
                Selection.Title,
                "",
                Convert.ToString(Density, System.Globalization.CultureInfo.InvariantCulture),
                Convert.ToString(WaterLine, System.Globalization.CultureInfo.InvariantCulture),
                Convert.ToString(PredefinedMass, System.Globalization.CultureInfo.InvariantCulture),
                string.Empty,
                Convert.ToString(Profile.ReferencePointX, System.Globalization.CultureInfo.InvariantCulture),
                Convert.ToString(Profile.ReferencePointY, System.Globalization.CultureInfo.InvariantCulture),
                Convert.ToString(Profile.ReferencePointZ, System.Globalization.CultureInfo.InvariantCulture),
                Convert.ToString(Profile.Gravity, System.Globalization.CultureInfo.InvariantCulture),
                Convert.ToString(Profile.ModelUnit),
                Convert.ToString(Profile.Convergence, System.Globalization.CultureInfo.InvariantCulture),
                Convert.ToString(Profile.PitchAngle, System.Globalization.CultureInfo.InvariantCulture),
                Convert.ToString(Profile.RollAngle, System.Globalization.CultureInfo.InvariantCulture),
                Convert.ToString(Math.Round(fx / 1000, 3), System.Globalization.CultureInfo.InvariantCulture),
                Convert.ToString(Math.Round(fy / 1000, 3), System.Globalization.CultureInfo.InvariantCulture),
                Convert.ToString(Math.Round(fz / 1000, 3), System.Globalization.CultureInfo.InvariantCulture),
                Convert.ToString(Math.Round(fz / Profile.Gravity / Density, 3), System.Globalization.CultureInfo.InvariantCulture)
            };

            for (var i = 0; i <= titles.Length - 1; i++)
            {
                // Before rows 2 and 6 are added, the previous row gets a bottom border, separating
                // the block after the selection row and the block after the mass row.
                if (i == 2 | i == 6)
                {
                    ((List<Common.ICustomDataCell>)result.Rows[result.Rows.Count - 1])[0].BorderBottom = 8;
                    ((List<Common.ICustomDataCell>)result.Rows[result.Rows.Count - 1])[1].BorderBottom = 8;
                }

                result.AddRow();
                result.SetCellValue(result.Rows.Count - 1, 0, titles[i]);
                result.SetCellValue(result.Rows.Count - 1, 1, values[i]);
            }

            if (Profile.WaveInfluence)
            {
                titles = new[]
                {
                    SharedResources.Properties.Resources.Wave_Height,
                    SharedResources.Properties.Resources.Wave_Lenght,
                    SharedResources.Properties.Resources.Wave_Angle,
                    SharedResources.Properties.Resources.Wave_Phase
                };
                values = new[]
                {
                    Convert.ToString(Profile.WaveHeight, System.Globalization.CultureInfo.InvariantCulture),
                    Convert.ToString(Profile.WaveLength, System.Globalization.CultureInfo.InvariantCulture),
                    Convert.ToString(Profile.WaveAngle, System.Globalization.CultureInfo.InvariantCulture),
                    Convert.ToString(Profile.WavePhase, System.Globalization.CultureInfo.InvariantCulture)
                };
                for (var i = 0; i <= titles.Length - 1; i++)
                {
                    result.AddRow();
                    result.SetCellValue(result.Rows.Count - 1, 0, titles[i]);
                    result.SetCellValue(result.Rows.Count - 1, 1, values[i]);
                }
            }

            ((List<Common.ICustomDataCell>)result.Rows[result.Rows.Count - 1])[0].BorderBottom = 8;
            ((List<Common.ICustomDataCell>)result.Rows[result.Rows.Count - 1])[1].BorderBottom = 8;

            return result;
        }
        catch (Exception ex)
        {
            return null;
        }
    }

    /// <summary>
    /// Загрузить данные
    /// </summary>
    /// <param name="binaryReader">Ссылка на бинарный читатель</param>
    /// <param name="model">Ссылка на модель, из которой необходимо получить данные</param>
    /// <returns>Успешность операции</returns>
    public override bool LoadData(BinaryReader binaryReader, IModel model)
    {
        // Fields are read in exactly the order Save writes them, so a change to one side needs the
        // same change on the other.
        Selection.Clear();
        try
        {
            _waterLine = binaryReader.ReadDouble();
            Density = binaryReader.ReadDouble();
            WaterLineCalculationType = (WaterLineCalculationType)binaryReader.ReadInt32();
            WaterLineInput = binaryReader.ReadDouble();
            Pitch = binaryReader.ReadDouble();
            Roll = binaryReader.ReadDouble();
            PredefinedMass = binaryReader.ReadDouble();
            Profile ??= new BuoyancyProfile(Id);
            Profile.WaveInfluence = binaryReader.ReadBoolean();
            Profile.Gravity = binaryReader.ReadDouble();
            Profile.Convergence = binaryReader.ReadDouble();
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

            // A stream that ends right after the selection is accepted, leaving side recognition,
            // pressures and source loads as they were.
            if (binaryReader.BaseStream.Position >= binaryReader.BaseStream.Length) return true;
            AutomaticallyRecognizeSides = binaryReader.ReadBoolean();
            var amount = binaryReader.ReadInt32();
            // Only pressure and side are stored per element; positions are refreshed by
            // CalculateElementsCog before a calculation reads them.
            _pressures.Clear();
            for (int i = 0; i < amount; i++)
            {
                var elementid = binaryReader.ReadInt32();
                var pressure = new ElementPressure()
                {
                    Pressure = binaryReader.ReadDouble(),
                };
                if (pressure.Pressure > 0) _elementUnderPressure.Add(elementid);

                pressure.Side = binaryReader.ReadInt32();
                _pressures.Add(elementid, pressure);
            }

            var elAmount = binaryReader.ReadInt32();
            // The under-pressure list is replaced by the explicit list that follows in the stream.
            _elementUnderPressure.Clear();
            for (int i = 0; i < elAmount; i++)
            {
                _elementUnderPressure.Add(binaryReader.ReadInt32());
            }

            // 3.2
            var newAmount = binaryReader.ReadInt32();
            // Gravity flags and source loads are read as two separate lists that the calculations
            // pair by index.
            SourceFemLoadsGravityDep.Clear();
            for (int i = 0; i < newAmount; i++)
            {
                SourceFemLoadsGravityDep.Add(binaryReader.ReadBoolean());
            }
            var sizeOfCollect = binaryReader.ReadInt32();
            SourceFemLoads.Clear();
            for (int i = 0; i < sizeOfCollect; i++)
            {
                // Each nested load is preceded by its type, id, title and description, matching
                // Save; an unrecognised type falls back to a buoyancy load.
                var type = (DaltedorFemLoadType)binaryReader.ReadInt32();
                var id = binaryReader.ReadInt32();
                var title = binaryReader.ReadString();
                var desc = binaryReader.ReadString();
                // Each nested load is rebuilt as the type stored before it and reads its own data.
                ComplexFemLoad newFemLoad = type switch
                {
                    DaltedorFemLoadType.NodeForce => new NodalForceLoad(model, Selection.RecognitionTools, id, title, desc),
                    DaltedorFemLoadType.TankLoad => new TankBallastLoad(model, Selection.RecognitionTools, id, title, desc),
                    DaltedorFemLoadType.MultiNodalForce => new MultiNodalForceLoad(model, Selection.RecognitionTools, id, title, desc),
                    _ => new BuoyancyLoadNew(model, Selection.RecognitionTools, id, title, desc)
                };
                newFemLoad.LoadData(binaryReader, model);
                SourceFemLoads.Add(newFemLoad);
            }
        }
        catch (Exception ex)
        {
            // Any read error returns false and leaves the fields read so far in place.
            return false;
        }

        return true;
    }

    /// <summary>
    /// Сохранить текущий объект
    /// </summary>
    /// <param name="binaryWriter">Ссылка на бинарный писатель</param>
    /// <returns>Успешность операции</returns>
    public override bool Save(BinaryWriter binaryWriter)
    {
        // Writes every field without error handling, so writer exceptions reach the caller;
        // Profile.GravityCenter needs three entries.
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
        foreach (var pressure in _pressures)
        {
            binaryWriter.Write(pressure.Key);
            binaryWriter.Write(pressure.Value.Pressure);
            binaryWriter.Write(pressure.Value.Side);
        }
        binaryWriter.Write(_elementUnderPressure.Count);
        foreach (var item in _elementUnderPressure)
        {
            binaryWriter.Write(item);
        }

        // 3.2
        binaryWriter.Write(SourceFemLoadsGravityDep.Count);
        foreach (var item in SourceFemLoadsGravityDep)
        {
            binaryWriter.Write(item);
        }
        // Each source load first writes the header LoadData reads to pick and construct its type,
        // then its own data.
        binaryWriter.Write(SourceFemLoads.Count);
        foreach (var item in SourceFemLoads)
        {
            binaryWriter.Write((int)item.Type);
            binaryWriter.Write(item.Id);
            binaryWriter.Write(item.Title);
            binaryWriter.Write(item.Description);
            item.Save(binaryWriter);
        }
        return true;
    }

    /// <summary>
    /// Сущность освобождена
    /// </summary>
    private bool _disposedValue;

    /// <summary>
    /// Освобождение объекта
    /// </summary>
    /// <param name="disposing">Вызвал ли пользователь данный метод</param>
    protected override void Dispose(bool disposing)
    {
        // Once disposed with disposing true, _pressures and _elementUnderPressure are null, so a
        // later calculation, GetPressureData or Save throws.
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
}
