/*
 * Models a general plate property with nine numeric values in Fields: four thicknesses (0 to 3),
 * non-structural mass (4), top and bottom fiber (5 and 6), bend stiffness (7) and Tshear (8). The
 * names, result groups and units arrays follow that same order, and the base class reads them to
 * label, classify and format each slot. Two boolean fiber flags are kept outside Fields. The
 * constructor allocates Fields from the parameter struct before any setter writes into it.
 */
namespace Entity.Props;

using DALTEDOR.Collections.Collections.Entity;
using ModelInterface;
using ModelInterface.Material;
using ModelInterface.Property;
using DALTEDOR.Collections.Enums;
using SharedResources.Properties;

public class FemPlate : FemPlateBase, IPlateProperty
{
	/// <summary>
	/// An index of 9 or more yields an empty name.
	/// </summary>
	public override string GetFieldName(int index)
	{
		return index < PlateValuesNames.Length ? PlateValuesNames[index] : "";
	}

	/// <summary>
	/// Nine entries, one per Fields slot; slot 7 is the only moment-of-inertia unit and slot 8 the
	/// only dimensionless one.
	/// </summary>
	private static readonly ResultGroup[] PlateFieldsResultGroups =
	{
		ResultGroup.Dimensions, ResultGroup.Dimensions, ResultGroup.Dimensions, ResultGroup.Dimensions,
		ResultGroup.Mass, ResultGroup.Length, ResultGroup.Length, ResultGroup.Scientific,
		ResultGroup.Coefficient
	};

	private static readonly UnitsType[] PlateFieldsUnits =
	{
		UnitsType.Length, UnitsType.Length, UnitsType.Length, UnitsType.Length,
		UnitsType.NonstructuralMassArea, UnitsType.Length, UnitsType.Length, UnitsType.MomentOfInertia,
		UnitsType.Dimensionless
	};

	public override FemPropertyType Type => FemPropertyType.Plate;

	protected override ResultGroup[] FieldsResultGroups => PlateFieldsResultGroups;

	protected override UnitsType[] FieldsUnitsType => PlateFieldsUnits;

	public double T1
	{
		get => Fields[0];
		private set => Fields[0] = value;
	}

	public double T2
	{
		get => Fields[1];
		private set => Fields[1] = value;
	}

	public double T3
	{
		get => Fields[2];
		private set => Fields[2] = value;
	}

	public double T4
	{
		get => Fields[3];
		private set => Fields[3] = value;
	}

	public double NonStructuralMass
	{
		get => Fields[4];
		private set => Fields[4] = value;
	}

	/// <summary>
	/// The fiber flags are plain properties outside Fields, so Edit does not carry them over;
	/// Clone copies them itself.
	/// </summary>
	public bool IsTopFiber
	{
		get;
		set;
	}

	public bool IsBottomFiber
	{
		get;
		set;
	}

	public double TopFiber
	{
		get => Fields[5];
		private set => Fields[5] = value;
	}

	public double BottomFiber
	{
		get => Fields[6];
		private set => Fields[6] = value;
	}

	public double BendStiffness
	{
		get => Fields[7];
		private set => Fields[7] = value;
	}

	public double Tshear
	{
		get => Fields[8];
		private set => Fields[8] = value;
	}

	private static readonly string[] PlateValuesNames =
		{
			Thicknesses1, Thicknesses2, Thicknesses3, Thicknesses4, NonstructuralMassArea, PropTopFiber, PropBottomFiber,
			PropBendStiffness, ShearMemThickness
		};

	public override string EntityTypeDescription => Resources.Prop_Plate;

	public FemPlate(
		int id,
		string title,
		FemPlateParameters parameters,
		string description = "")
		: base(id, title, description)
	{
		// Count is always 9, so even a default struct yields nine zeroed slots.
		Fields = new double[parameters.Count];
		T1 = parameters.T1;
		T2 = parameters.T2;
		T3 = parameters.T3;
		T4 = parameters.T4;
		NonStructuralMass = parameters.NonStructuralMass;
		// The setters write straight into Fields, so they must run only after the array is
		// allocated above.
		BottomFiber = parameters.BottomFiber;
		TopFiber = parameters.TopFiber;
		Tshear = parameters.Tshear;
		BendStiffness = parameters.BendStiffness;
		IsBottomFiber = parameters.IsBottomFiber;
		IsTopFiber = parameters.IsTopFiber;
	}

	public override IEntityId Clone()
	{
		// The default parameters only size Fields; its values come from Edit.
		FemPlate cln = new FemPlate(Id, Title, default, Description);
		cln.Edit(this);
		cln.IsTopFiber = IsTopFiber;
		cln.IsBottomFiber = IsBottomFiber;
		return cln;
	}
}
