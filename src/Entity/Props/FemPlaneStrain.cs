/*
 * Models a plane-strain plate property whose four values live in the inherited Fields array: T1 at
 * 0, non-structural mass at 1, top fiber at 2 and bottom fiber at 3. The constructor sizes Fields
 * from the parameter struct and fills it through the property setters. Three parallel static
 * arrays give each index its result group, unit and display name, which the base class uses to
 * label and format the values, so all three must keep that order. T2 to T4 mirror T1 because this
 * kind holds a single thickness.
 */
namespace Entity.Props;

using System;
using ModelInterface;
using ModelInterface.Material;
using ModelInterface.Property;
using DALTEDOR.Collections.Enums;
using SharedResources.Properties;

public class FemPlaneStrain : FemPlateBase, IPlateProperty
{
    public double T1
    {
        get => Fields[0];
        protected set => Fields[0] = value;
    }

    public double T2 => T1;

    public double T3 => T1;

    public double T4 => T1;

    public double NonStructuralMass
    {
        get => Fields[1];
        protected set => Fields[1] = value;
    }

    /// <summary>
    /// Indexed like Fields; the base class falls back to ResultGroup.None and
    /// UnitsType.Dimensionless for indices past the end.
    /// </summary>
    private static readonly ResultGroup[] PlateStrainFieldsResultGroups = { ResultGroup.Dimensions, ResultGroup.Mass, ResultGroup.Length, ResultGroup.Length };

    private static readonly UnitsType[] PlateStrainFieldsUnits = { UnitsType.Length, UnitsType.NonstructuralMassArea, UnitsType.Length, UnitsType.Length };

    public double BottomFiber
    {
        get => Fields[3];
        private set => Fields[3] = value;
    }

    public double TopFiber
    {
        get => Fields[2];
        private set => Fields[2] = value;
    }

    protected override ResultGroup[] FieldsResultGroups => PlateStrainFieldsResultGroups;

    protected override UnitsType[] FieldsUnitsType => PlateStrainFieldsUnits;

    public override string GetFieldName(int index)
    {
        // An index of 4 or more yields an empty name.
        return index < PlaneStrainValuesNames.Length ? PlaneStrainValuesNames[index] : "";
    }

    public override string EntityTypeDescription => Resources.Prop_PlaneStrain;

    public override EntityType EntityType => EntityType.FemStrain;

    public override FemPropertyType Type => FemPropertyType.PlaneStrain;

    public FemPlaneStrain(int id, string title, FemPlateStrainParameters parameters, string description = "")
        : base(id, title, description)
    {
        // Count is a fixed 4 even on a default struct, so Clone's default parameters still produce
        // four zeroed slots.
        Fields = new double[parameters.Count];
        T1 = parameters.T1;
        NonStructuralMass = parameters.NonStructuralMass;
        BottomFiber = parameters.BottomFiber;
        TopFiber = parameters.TopFiber;
    }

    public override DALTEDOR.Collections.Collections.Entity.IEntityId Clone()
    {
        // The default parameters only size Fields; Edit then overwrites the zeros with a copy of
        // this instance's values.
        FemPlaneStrain cln = new FemPlaneStrain(Id, Title, default, Description);
        cln.Edit(this);
        return cln;
    }

    private static readonly string[] PlaneStrainValuesNames = { Thicknesses, NonstructuralMassArea, PropTopFiber, PropBottomFiber };
}
