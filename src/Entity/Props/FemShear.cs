/*
 * Describes a two-dimensional shear panel property that keeps thickness, nonstructural mass and
 * four effectiveness factors in six Fields slots. Parallel tables give each slot its name, result
 * group and unit. The panel reports no stress results and no points of interest. Clone builds an
 * instance from default parameters and then fills it through the inherited Edit.
 */
using System;
using ModelInterface;
using DALTEDOR.Collections.Collections.Entity;
using ModelInterface.Property;
using DALTEDOR.Collections.Enums;

using SharedResources;

namespace Entity.Props
{
	public class FemShear : FemProperty, IThickness, INonStructuralMass
	{
		public override PropertyDimension Dimension => ModelInterface.Property.PropertyDimension.TwoD;

		protected override ResultGroup[] FieldsResultGroups => ShearFieldsResultGroups;
		protected override UnitsType[] FieldsUnitsType => ShearFieldsUnits;
		public override string EntityTypeDescription => SharedResources.Properties.Resources.Prop_Shear;
		public override EntityType EntityType => EntityType.Shear;

		public override string GetFieldName(int index)
		{
			// Any index past the six names yields an empty string.
			return index < ShearValuesNames.Length ? ShearValuesNames[index] : "";
		}
		public override FemPropertyType Type => FemPropertyType.ShearPanel;

		/// <summary>
		/// Entry k describes Fields[k], in the same order as ShearValuesNames and ShearFieldsUnits.
		/// </summary>
		private static readonly ResultGroup[] ShearFieldsResultGroups =
		{
			ResultGroup.General,
			ResultGroup.Mass,
			ResultGroup.Coefficient,
			ResultGroup.Coefficient,
			ResultGroup.Coefficient,
			ResultGroup.Coefficient
		};

		private static readonly UnitsType[] ShearFieldsUnits =
		{
			UnitsType.Dimensionless,
			UnitsType.NonstructuralMassArea,
			UnitsType.Dimensionless,
			UnitsType.Dimensionless,
			UnitsType.Dimensionless,
			UnitsType.Dimensionless
		};

		private static readonly string[] ShearValuesNames =
		{
			Thicknesses, NonstructuralMassArea, EffectivenessFactor1, EffectivenessFactor2,
			EffectivenessFactor3, EffectivenessFactor4
		};

		public override int StressResultCount => 0;

		/// <summary>
		/// Slot 0 holds the value passed as parameters.Thicknesses.
		/// </summary>
		public double T1
		{
			get => Fields[0];
			private set => Fields[0] = value;
		}

		public double NonStructuralMass
		{
			get => Fields[1];
			protected set => Fields[1] = value;
		}

		/// <summary>
		/// Unlike T1 and NonStructuralMass, the four factors have public setters and can be changed
		/// after construction.
		/// </summary>
		public double FactorEffectiveness1
		{
			get => Fields[2];
			set => Fields[2] = value;
		}

		public double FactorEffectiveness2
		{
			get => Fields[3];
			set => Fields[3] = value;
		}

		public double FactorEffectiveness3
		{
			get => Fields[4];
			set => Fields[4] = value;
		}

		public double FactorEffectiveness4
		{
			get => Fields[5];
			set =>Fields[5] = value;
		}

		public FemShear(int id, string title, FemShearParameters parameters, string description = "")
			: base(id, title, description)
		{
			// Allocated first because the setters below write into it; parameters.Count is 6.
			Fields = new double[parameters.Count];
			T1 = parameters.Thicknesses;
			NonStructuralMass = parameters.NonstructuralMassArea;
			FactorEffectiveness1 = parameters.EffectivenessFactor1;
			FactorEffectiveness2 = parameters.EffectivenessFactor2;
			FactorEffectiveness3 = parameters.EffectivenessFactor3;
			FactorEffectiveness4 = parameters.EffectivenessFactor4;
		}

		public override bool IsPointOfInterestExist(ElementTopology topology, int point)
		{
			// No topology and no point index has a point of interest.
			return false;
		}


		public override IEntityId Clone()
		{
			// FemShear declares no Edit of its own, so the copy contains exactly what the
			// inherited Edit transfers.
			var fem = new FemShear(Id, Title, new FemShearParameters(), Description);
			fem.Edit(this);
			return fem;
		}
	}

	public struct FemShearParameters
	{
		public double Thicknesses { get; set; }
		public double NonstructuralMassArea { get; set; }
		public double EffectivenessFactor1 { get; set; }
		public double EffectivenessFactor2 { get; set; }
		public double EffectivenessFactor3 { get; set; }
		public double EffectivenessFactor4 { get; set; }
		
		/// <summary>
		/// Six values, one per Fields slot.
		/// </summary>
		public int Count => 6;
	}
}
