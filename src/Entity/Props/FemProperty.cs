/*
 * Base property entity that keeps numeric values in a Fields array and describes each slot through
 * virtual hooks for name, result group and unit. Each hook falls back to a default when a subclass
 * supplies fewer entries. Subclasses override type, topology and stress mappings, and the defaults
 * here report none of these (None, 0, -1 or false). Create maps a FemPropertyType to an empty
 * instance of the matching subclass. Cloning builds a new instance and calls Edit, which copies
 * Fields, Color and Material, and the interface Clone and Edit entry points all route into those
 * methods.
 */
namespace Entity.Props;

using DALTEDOR.Collections.Collections.Entity;
using ModelInterface;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CommonInterfaces;
using Entity.Settings;
using ModelInterface.Material;
using ModelInterface.Property;
using ModelInterface.Shape;
using DALTEDOR.Collections.Enums;
using SharedResources.Properties;

/// <summary>
///     The fem property.
/// </summary>
[Serializable]
public class FemProperty : EntityIdTitle, IProperty
{
	/// <summary>
	/// Localized labels that subclasses place in their field-name arrays.
	/// </summary>
	protected static readonly string AllowTensionStress = Resources.Prop_AllowTensionStress;

	protected static readonly string PropArea = Resources.Prop_Area;

	protected static readonly string PropAreaMomentOfInertia = Resources.Prop_AreaMomentofInertia;

	protected static readonly string PropBendStiffness = Resources.Prop_BendStiffness;

	protected static readonly string BondShear = Resources.Prop_BondShear;

	protected static readonly string PropBottomFiber = Resources.Prop_BottomFiber;

	protected static readonly string CoefficientForTorsionStress = Resources.Prop_CoefficientforTorsionStress;

	protected static readonly string Damping = Resources.Prop_Damping;

	protected static readonly string EffectiveDiameter = Resources.Prop_EffectiveDiameter;

	protected static readonly string EffectivenessFactor1 = Resources.Prop_EffectivenessFactor1;

	protected static readonly string EffectivenessFactor2 = Resources.Prop_EffectivenessFactor2;

	protected static readonly string EffectivenessFactor3 = Resources.Prop_EffectivenessFactor3;

	protected static readonly string EffectivenessFactor4 = Resources.Prop_EffectivenessFactor4;

	protected static readonly string InnerDiameter = Resources.Prop_InnerDiameter;

	protected static readonly string PropInitialSlack = Resources.Prop_InitialSlack;

	protected static readonly string PropInitialTension = Resources.Prop_InitialTension;

	protected static readonly string NonstructuralMass = Resources.Prop_NonstructuralMass;

	protected static readonly string NonstructuralMassArea = Resources.Prop_NonstructuralMassArea;

	protected static readonly string NonstructuralMassLength = Resources.Prop_NonstructuralMassLength;

	protected static readonly string OffsetFromNodeX = Resources.Prop_OffsetfromNodeX;

	protected static readonly string OffsetFromNodeY = Resources.Prop_OffsetfromNodeY;

	protected static readonly string OffsetFromNodeZ = Resources.Prop_OffsetfromNodeZ;

	protected static readonly string OuterDiameter = Resources.Prop_OuterDiameter;

	protected static readonly string Perimeter = Resources.Prop_Perimeter;

	protected static readonly string PipePressure = Resources.Prop_PipePressure;

	protected static readonly string PointOfInterest1 = Resources.Prop_PointofInterest1;

	protected static readonly string PointOfInterest2 = Resources.Prop_PointofInterest2;

	protected static readonly string PointOfInterest3 = Resources.Prop_PointofInterest3;

	protected static readonly string PointOfInterest4 = Resources.Prop_PointofInterest4;

	protected static readonly string RefTemp = Resources.Prop_RefTemp;

	protected static readonly string Thicknesses = Resources.Prop_Thicknesses;

	protected static readonly string Thicknesses1 = Resources.Prop_Thicknesses1;

	protected static readonly string Thicknesses2 = Resources.Prop_Thicknesses2;

	protected static readonly string Thicknesses3 = Resources.Prop_Thicknesses3;

	protected static readonly string Thicknesses4 = Resources.Prop_Thicknesses4;

	protected static readonly string PropTopFiber = Resources.Prop_TopFiber;

	protected static readonly string TorsionConstant = Resources.Prop_TorsionConstant;

	protected static readonly string ShearMemThickness = Resources.Prop_TShearMemThickness;

	protected static readonly string WarpingConstant = Resources.Prop_WarpingConstant;

	protected static readonly string NeutralAxisOffsetY = Resources.Prop_YNeutralAxisOffset;

	protected static readonly string YShearArea = Resources.Prop_YShearArea;

	protected static readonly string NeutralAxisOffsetZ = Resources.Prop_ZNeutralAxisOffset;

	protected static readonly string ZShearArea = Resources.Prop_ZShearArea;

	/// <summary>
	/// Point-of-interest limits read by FemPlateBase.IsPointOfInterestExist. They are static and
	/// writable, so any change applies to every property.
	/// </summary>
	protected static int TotalPointCount = 3;

	protected static int MaxPointCount = 8;

	public bool IsLineProperty => this is ILineProperty;

	public override EntityType EntityType => EntityType.Prop;

	public override string EntityTypeDescription => Resources.Prop;

	public int Color
	{
		get;
		set;
	}

	public virtual int MaxPointOfInterest => 0;

	public virtual IMaterial Material
	{
		get;
		set;
	}

	public virtual double[] Fields
	{
		get;
		set;
	}

	public virtual string GetFieldName(int index)
	{
		return "";
	}

	public ResultGroup GetFieldResultGroup(int index)
	{
		// An index past the subclass's table yields ResultGroup.None, and with the base's empty
		// table every index does.
		return (ResultGroup)(index < FieldsResultGroups.Length ? (int)FieldsResultGroups[index] : (int)ResultGroup.None);
	}

	protected virtual UnitsType[] FieldsUnitsType => Array.Empty<UnitsType>();

	public UnitsType GetFieldUnitType(int index)
	{
		// Same fallback scheme as the result group, defaulting to Dimensionless.
		return (UnitsType)(index < FieldsUnitsType.Length ? (int)FieldsUnitsType[index] : (int)UnitsType.Dimensionless);
	}

	/// <summary>
	/// Zero when Fields is null, which Edit can produce if the source's Fields was null.
	/// </summary>
	public virtual int FieldCount => Fields?.Length ?? 0;

	public virtual PropertyDimension Dimension
	{
		get
		{
			// The line check comes first, so a type that is both a line and a plate property
			// reports OneD.
			if (IsLineProperty)
			{
				return PropertyDimension.OneD;
			}

			if (this is IPlateProperty)
			{
				return PropertyDimension.TwoD;
			}

			return PropertyDimension.ThreeD;
		}
	}

	public bool FieldCanBeSkipped(int i)
	{
		// Only Mass properties can skip a field, and only when its value is zero; for other types
		// the short-circuit means Fields[i] is never read.
		return Type == FemPropertyType.Mass && Fields[i].IsZero();
	}

	public virtual string GetFieldValue(int i)
	{
		// An index past the end gives an empty string; otherwise CategorySettings formats the
		// value using the slot's result group.
		return i < Fields.Length ? CategorySettings.ConvertAndFixIfZero(Fields[i], GetFieldResultGroup(i)) : "";
	}

	protected virtual ResultGroup[] FieldsResultGroups => Array.Empty<ResultGroup>();

	public virtual int PointOfInterestCount(ElementTopology topology)
	{
		return 0;
	}

	public virtual int StressResultCount => 0;

	public virtual bool HasMaterial => true;

	public virtual int ConvetStressDirectionToIndex(StressDirection direction)
	{
		return -1;
	}

	public virtual bool IsStressAvaible(StressDirection direction)
	{
		return false;
	}

	public virtual StressDirection ConvertStressIndexToDirection(int index)
	{
		return (StressDirection)(-1);
	}

	/// <summary>
	/// Stays None on the plain FemProperty that Create returns as its fallback.
	/// </summary>
	public virtual FemPropertyType Type { get; } = FemPropertyType.None;

	public virtual DaltedorElementTopology DaltedorTopology { get; } = DaltedorElementTopology.None;

	public FemProperty(int id, string title, string description = "")
		: base(id, title, description)
	{
		// Starts empty, so FieldCount is 0 and GetFieldValue returns an empty string until a
		// subclass constructor replaces the array.
		Fields = Array.Empty<double>();
	}

	public virtual bool IsPointOfInterestExist(ElementTopology topology, int pointOfInterest)
	{
		return false;
	}

	public virtual MajorAxis GetVerticalAxis()
	{
		return (MajorAxis)(-1);
	}

	public static IProperty Create(int id, FemPropertyType propertyType)
	{
		// Each case passes an empty title and default or newly built parameters. For FemPlate and
		// FemPlaneStrain this gives zeroed Fields of 9 and 4 slots.
		switch (propertyType)
		{
			case FemPropertyType.Beam:
				return new FemBeam(id, "", default, "");
			case FemPropertyType.Bar:
				return new FemBar(id, "", default, "");
			case FemPropertyType.Plate:
				return new FemPlate(id, "", default, "");
			case FemPropertyType.Solid:
				return new FemSolid(id, "", "");
			case FemPropertyType.Mass:
				return new FemMass(id, "", "");
			case FemPropertyType.CurvedBeam:
				return new FemCurvedBeam(id, "", default, "");
			case FemPropertyType.CurvedTube:
				return new FemCurvedTube(id, "", default, "");
			case FemPropertyType.Tube:
				return new FemTube(id, "", default, "");
			case FemPropertyType.Rod:
				return new FemRod(id, "", default, "");
			case FemPropertyType.Membrane:
				return new FemMembrane(id, "", default, "");
			case FemPropertyType.Axisymmetric:
				return new FemAxisymmetric(id, "", "");
			case FemPropertyType.AxisymmetricShell:
				return new FemAxisymmetricShell(id, "", 0, "");
			case FemPropertyType.BendingOnly:
				return new FemBending(id, "", default, "");
			case FemPropertyType.DofSpring:
				return new FemDofSpring(id, "", new FemDofSpringParameters(), "");
			case FemPropertyType.Gap:
				return new FemGap(id, "", new FemGapParameters(), "");
			case FemPropertyType.Laminate:
				return new FemLaminate(id, "", default, "");
			case FemPropertyType.SlideLine:
				return new FemSlideLine(id, "", "");
			case FemPropertyType.LinePlotOnly:
				return new FemLinePlotOnly(id, "", "");
			case FemPropertyType.Link:
				return new FemLink(id, "", default, "");
			case FemPropertyType.MassMatrix:
				return new FemMassMatrix(id, "", new FemMatrixParameters(), "");
			case FemPropertyType.PlanePlotOnly:
				return new FemPlanePlotOnly(id, "", "");
			case FemPropertyType.SpringDamper:
				return new FemSpringDamper(id, "", new SpringDataParameters(), "");
			case FemPropertyType.WeldFastener:
				return new FemWeldFastener(id, "", "");
			case FemPropertyType.ShearPanel:
				return new FemShear(id, "", default, "");
			case FemPropertyType.PlaneStrain:
				return new FemPlaneStrain(id, "", default, "");
			case FemPropertyType.Rigid:
				return new FemRigid(id, "", "");
			case FemPropertyType.StiffenessMatrix:
				return new FemStiffnessMatrix(id, "", new FemMatrixParameters(), "");
		}

		// Any type without a case, including None, yields a plain FemProperty.
		return new FemProperty(id, "", "");
	}

	public virtual bool Save(BinaryWriter binaryWriter)
	{
		// Writes nothing and reports success.
		return true;
	}

	public virtual bool LoadData(BinaryReader binaryReader)
	{
		// Reads nothing and reports success.
		return true;
	}

	public bool IsContentEqual(IProperty obj)
	{
		if (obj == null)
		{
			return false;
		}

		// A type mismatch returns false, so properties of different types are never content-equal.
		if (obj.Type != Type)
		{
			return false;
		}

		// Walks obj.Fields by index into this Fields; this throws when obj has more fields than
		// this. A missing Material matches only another missing Material.
		return !
			obj.Fields.Where((t, i) => !t.IsEqual((Fields[i])))
			       .Any() && (obj.Material == null || Material == null
				? obj.Material == Material
				: obj.Material.IsContentEqual(Material));
	}

	public List<int> GetElementsIdsFromModel(IModel model)
	{
		// The lookup is delegated to the model and keyed by this property's Id.
		return model.GetElementsByProperty(Id);
	}

	public override IEntityId Clone()
	{
		FemProperty cln = new FemProperty(Id, Title, Description);
		cln.Edit(this);
		return cln;
	}

	object ICloneable.Clone()
	{
		// Routes to the virtual Clone, so the subclass override decides the concrete type.
		return Clone();
	}

	void IEditable.Edit(IEditable source)
	{
		// The as-cast turns any source that is not a FemProperty into null, which Edit then
		// ignores.
		Edit(source as FemProperty);
	}

	public override void Edit(IEntityId newEntity)
	{
		Edit(newEntity as FemProperty);
	}

	public void Edit(FemProperty source)
	{
		if (source != null)
		{
			base.Edit(source);
			// The array is copied, so a clone and its source keep separate Fields.
			Fields = (double[])source.Fields?.Clone();
			Color = source.Color;
			// Material is assigned, not cloned, so the source and the copy share the same material
			// object.
			Material = source.Material;
		}
	}
}
