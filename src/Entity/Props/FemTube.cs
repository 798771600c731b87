/*
 * Tube cross-section property. Inner and outer diameter, non-structural mass per length and
 * internal pressure are kept in the base Fields array at slots 0 to 3. The Pipe and ClosedEnds
 * flags are held outside that array. Static tables give each slot its name, result group and unit
 * in that same slot order, and map stress directions to the tube's three stress results. Section
 * values are computed from the diameters on each read.
 */
using System;
using Common;
using DALTEDOR.Collections.Enums;
using ModelInterface;
using ModelInterface.Property;
using SharedResources.Properties;

namespace Entity.Props;

public class FemTube : FemProperty, ILineProperty, INonStructuralMass
{
    /// <summary>
    /// Indexed by (int)StressDirection: directions 0, 3 and 6 are available and map to results 0, 1
    /// and 2, which TubeStressDirection maps back to 0, 3 and 6.
    /// </summary>
    private readonly static bool[] TubeAvailable = new[] {true, false, false, true, false, false, true};
    private readonly static int[] TubeStressDirection = new[] {0, 3, 6, 7, 0, 0, 0};
    private readonly static int[] TubeStressIndex = new[] {0, -1, -1, 1, -1, -1, 2};
    
    private readonly static ResultGroup[] TubeFieldsResultGroups = {ResultGroup.Dimensions,
        ResultGroup.Dimensions, ResultGroup.Mass, ResultGroup.Stress};
    
    private readonly static UnitsType[] TubeFieldsUnits = {UnitsType.Length, UnitsType.Length, UnitsType.NonstructuralMassLength,
        UnitsType.Pressure};
    
    private readonly static string[] TubeValuesNames = {InnerDiameter, OuterDiameter, NonstructuralMassLength, PipePressure};
    private const int TubeStressCount = 3;
    protected override ResultGroup[] FieldsResultGroups { get => TubeFieldsResultGroups; }
    protected override UnitsType[] FieldsUnitsType { get => TubeFieldsUnits; }

    public override EntityType EntityType => EntityType.Tube;
    public override string EntityTypeDescription => Resources.Prop_Tube;
    public override FemPropertyType Type => FemPropertyType.Tube;
    public override string GetFieldName(int index)
    {
        // Indexes 0 to 3 return the slot names, and larger ones return an empty string; a negative
        // index throws.
        return index < TubeValuesNames.Length ? TubeValuesNames[index] : "";
    }

    public override int PointOfInterestCount(ElementTopology topology)
    {
        return 2;
    }

    public override int MaxPointOfInterest => 2;
    
    public override int StressResultCount => TubeStressCount;
    public bool Pipe { get; set; }
    public bool ClosedEnds { get; set; }

    public override int ConvetStressDirectionToIndex(StressDirection direction)
    {
        // A direction value outside 0 to 6 throws an index exception.
        return TubeStressIndex[(int)direction];
    }

    public override bool IsStressAvaible(StressDirection direction)
    {
        return TubeAvailable[(int)direction];
    }
    public override StressDirection ConvertStressIndexToDirection(int index)
    {
        return (StressDirection)TubeStressDirection[index];
    }

    public double NonStructuralMass { get => Fields[2];
        protected set => Fields[2] = value; }
    public double InnerD { get => Fields[0];
        protected set => Fields[0] = value; }
    public double OuterD { get => Fields[1];
        protected set => Fields[1] = value; }
    public double InternalPressure { get => Fields[3];
        protected set => Fields[3] = value; }
    public override DaltedorElementTopology DaltedorTopology => DaltedorElementTopology.Line;

    public FemTube(int id, string title, FemTubeParameters parameters, string description = "") : base(id, title, description)
    {
        // Fields must exist before the setters below, since each one writes into its slot.
        Fields = new double[parameters.Count];
        InnerD = parameters.InnerD;
        OuterD = parameters.OuterD;
        InternalPressure = parameters.InternalPressure;
        NonStructuralMass = parameters.NonStructuralMass;
        Pipe = parameters.Pipe;
        ClosedEnds = parameters.ClosedEnds;
    }

    public override bool IsPointOfInterestExist(ElementTopology topology, int point)
    {
        // Points 0 and 4 exist for every topology; any other point must fall in the base range
        // that starts at MaxPointCount.
        if (point == 0 || point == 4) return true;
        return (MaxPointCount <= point && point < MaxPointCount + TotalPointCount);
    }

    public override DALTEDOR.Collections.Collections.Entity.IEntityId Clone()
    {
        // Default parameters still size Fields to four slots before Edit is applied with this tube
        // as its source.
        var newProp = new FemTube(Id, Title, new FemTubeParameters(), Description);
        newProp.Edit(this);
        return newProp;
    }

    void CommonInterfaces.IEditable.Edit(CommonInterfaces.IEditable source)
    {
        // A source that is not a FemTube becomes null, so this tube is left unchanged.
        Edit(source as FemTube);
    }

    public void Edit(FemTube source)
    {
        if (source == null) return;
        base.Edit(source);
        Pipe = source.Pipe;
        ClosedEnds = source.ClosedEnds;
    }
    public double Height => OuterD;
    public double Width => OuterD;
    /// <summary>
    /// Annulus area π(D² − d²)/4: an outer diameter of 10 and an inner of 8 give π·36/4 ≈ 28.27.
    /// </summary>
    public double Area => Math.PI * OuterD * OuterD / 4 - Math.PI * InnerD * InnerD / 4;
    public double Perimetr => Math.PI * OuterD;
}

/// <summary>
/// Constructor input for FemTube, where Count fixes Fields at four slots.
/// </summary>
public struct FemTubeParameters
{

    public double InnerD { get; set; }
    public double NonStructuralMass { get; set; }
    public double OuterD { get; set; }
    public double InternalPressure { get; set; }
    public bool Pipe { get; set; }
    public bool ClosedEnds { get; set; }
    public int Count => 4;
}
