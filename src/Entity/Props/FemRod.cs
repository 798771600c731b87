/*
 * Describes a line-element property whose numeric values live in the inherited Fields array at
 * fixed slots. Parallel static tables give each slot its name, result group and unit. The
 * constructor sizes Fields from the parameter struct's Count and then writes each value through
 * its property, so slot indices must agree with the tables. Three lookup arrays translate between
 * StressDirection values and the three stress results a rod reports. Cable and CompressOnlyGap are
 * not stored in Fields, so Edit copies them explicitly after calling base.Edit.
 */
using System;
using CommonInterfaces;
using ModelInterface;
using DALTEDOR.Collections.Collections.Entity;
using ModelInterface.Property;
using DALTEDOR.Collections.Enums;
using SharedResources;


namespace Entity.Props
{
	public class FemRod : FemProperty, ILineProperty, IEditable, IPropTorsional, INonStructuralMass
	{
		protected override ResultGroup[] FieldsResultGroups => RodFieldsResultGroups;
		protected override UnitsType[] FieldsUnitsType => RodFieldsUnits;
		public override EntityType EntityType => EntityType.Rod;
		public override string EntityTypeDescription => SharedResources.Properties.Resources.Prop_Rod;
		public override FemPropertyType Type => FemPropertyType.Rod;
		/// <summary>
		/// Indexed by (int)StressDirection; true only at directions 0, 3 and 6, the same directions
		/// that have a non-negative entry in RodStressIndex.
		/// </summary>
		private static readonly bool[] RodAvailable ={ true, false, false, true, false, false, true };

		/// <summary>
		/// Maps a stress result index to a direction value: 0→0, 1→3, 2→6. Only the first
		/// RodStressCount entries correspond to results a rod reports.
		/// </summary>
		private static readonly int[] RodStressDirection ={
			0,
			3,
			6,
			7, 0, 0, 0
		};

		/// <summary>
		/// Inverse of the first three RodStressDirection entries: direction 3 gives index 1 and
		/// direction 6 gives index 2, while -1 marks directions a rod does not report. A direction
		/// cast outside 0..6 throws IndexOutOfRangeException.
		/// </summary>
		private static readonly int[] RodStressIndex ={0, -1, -1, 1, -1, -1, 2};

		public override string GetFieldName(int index)
		{
			// Any index past the nine names yields an empty string; a negative index is not
			// guarded.
			return index < RodValuesNames.Length ? RodValuesNames[index] : "";
		}

		public override int PointOfInterestCount(ElementTopology topology)
		{
			// The topology is ignored, so every rod reports two points of interest.
			return 2;
		}

		public override int MaxPointOfInterest => 2;
		private const int RodStressCount = 3;
		public override int StressResultCount => RodStressCount;

		public bool Cable { get; set; }
		
		public bool CompressOnlyGap { get; set; }
		
		public override int ConvetStressDirectionToIndex(StressDirection direction)
		{
			return RodStressIndex[(int) direction];
		}
		
		public override bool IsStressAvaible(StressDirection direction)
		{
			return RodAvailable[(int) direction];
		}

		public override StressDirection ConvertStressIndexToDirection(int index)
		{
			return (StressDirection) RodStressDirection[index];
		}


		/// <summary>
		/// Diameter of a solid circular section with this Area, d = 2·sqrt(A/π); for example, Area
		/// = π gives 2. Width below returns the same value.
		/// </summary>
		public double Height => 2 * Math.Sqrt(Area / Math.PI);
		public double Width => 2 * Math.Sqrt(Area / Math.PI);
		/// <summary>
		/// Slot order (0 Area, 1 Torsional, 2 Perimetr, 3 coefficient, 4 mass, 5–8 the rest) must
		/// match RodValuesNames, RodFieldsResultGroups and RodFieldsUnits entry by entry.
		/// </summary>
		public double Area
		{
			get => Fields[0];
			private set => Fields[0] = value;
		}

		public double Torsional
		{
			get => Fields[1];
			private set => Fields[1] = value;
		}

		public double Perimetr
		{
			get => Fields[2];
			private set => Fields[2] = value;
		}

		public double NonStructuralMass
		{
			get => Fields[4];
			protected set => Fields[4] = value;
		}

		public double CoeffForTorsionalStress
		{
			get => Fields[3];
			private set => Fields[3] = value;
		}

		public double InitialTension
		{
			get => Fields[5];
			private set => Fields[5] = value;
		}

		public double InitialSlack
		{
			get => Fields[6];
			private set => Fields[6] = value;
		}

		public double AllowableTensileStress
		{
			get => Fields[7];
			private set => Fields[7] = value;
		}

		public double AreaMomentOfInertia
		{
			get => Fields[8];
			private set => Fields[8] = value;
		}

		public override DaltedorElementTopology DaltedorTopology => DaltedorElementTopology.Line;

		public FemRod(int id, string title, FemRodParameters parameters, string description = "")
			: base(id, title, description)
		{
			// Fields must exist before any setter below runs, because each setter writes into it.
			// parameters.Count is always 9, one slot per stored value.
			Fields = new double[parameters.Count];
			Area = parameters.Area;
			Torsional = parameters.Tortional;
			Perimetr = parameters.Perimetr;
			NonStructuralMass = parameters.NonStructuralMass;
			CoeffForTorsionalStress = parameters.CoeffForTorsionalStress;
			InitialTension = parameters.InitialTension;
			InitialSlack = parameters.InitialSlack;
			AllowableTensileStress = parameters.AllowableTensileStress;
			AreaMomentOfInertia = parameters.AreaMomentOfInertia;
			Cable = parameters.Cable;
			CompressOnlyGap = parameters.CompressOnlyGap;
		}

		public override bool IsPointOfInterestExist(ElementTopology topology, int point)
		{
			// | and & evaluate both sides, but the results match || and && here. Points 0 and 4
			// always exist; any other point must lie in [MaxPointCount, MaxPointCount +
			// TotalPointCount).
			if (point == 0 | point == 4) return true;
			return (FemProperty.MaxPointCount <= point) & (point < FemProperty.MaxPointCount + FemProperty.TotalPointCount);
		}

		private static readonly ResultGroup[] RodFieldsResultGroups =
		{
			ResultGroup.Area,
			ResultGroup.Stress,
			ResultGroup.General,
			ResultGroup.Coefficient,
			ResultGroup.Mass,
			ResultGroup.Forces,
			ResultGroup.Forces,
			ResultGroup.Forces,
			ResultGroup.Area
		};

		private static readonly UnitsType[] RodFieldsUnits =
		{
			UnitsType.Length2,
			UnitsType.Stress,
			UnitsType.Dimensionless,
			UnitsType.Dimensionless,
			UnitsType.NonstructuralMassArea,
			UnitsType.Length,
			UnitsType.Length,
			UnitsType.Length,
			UnitsType.MomentOfInertia
		};

		private static readonly string[] RodValuesNames =
		{
			PropArea, TorsionConstant, Perimeter, CoefficientForTorsionStress, NonstructuralMass,
			PropInitialTension, PropInitialSlack, AllowTensionStress, PropAreaMomentOfInertia
		};


		public override IEntityId Clone()
		{
			// Starts from a default parameter struct (all zeros, both flags false) and then copies
			// this instance's state through Edit.
			var fem = new FemRod(Id, Title, new FemRodParameters(), Description);
			fem.Edit(this);
			return fem;
		}

		void IEditable.Edit(IEditable source)
		{
			// A source of any other type becomes null, which Edit ignores.
			Edit(source as FemRod);
		}

		public void Edit(FemRod source)
		{
			// A null source leaves this instance unchanged.
			if (source != null)
			{
				base.Edit(source);
				Cable = source.Cable;
				CompressOnlyGap = source.CompressOnlyGap;
			}
		}
	}

	/// <summary>
	/// Value bag consumed only by the FemRod constructor.
	/// </summary>
	public struct FemRodParameters
	{
		public double Area { get; set; }
		public double Tortional { get; set; }
		public double Perimetr { get; set; }
		public double NonStructuralMass { get; set; }
		public double CoeffForTorsionalStress { get; set; }
		public double InitialTension { get; set; }
		public double InitialSlack { get; set; }
		public double AllowableTensileStress { get; set; }
		public double AreaMomentOfInertia { get; set; }
		
		public bool Cable { get; set; }
		
		public bool CompressOnlyGap { get; set; }
		
		/// <summary>
		/// Counts the nine numeric values; the two flags are excluded because they are not stored
		/// in Fields.
		/// </summary>
		public int Count => 9;
	}
}
