/*
 * Describes a volume-element property with no stored fields, used mainly for stress and
 * point-of-interest bookkeeping. All seven stress directions are available, and each maps to the
 * result index with the same number. PointOfInterestCount gives a per-topology count.
 * IsPointOfInterestExist removes the point slots a topology lacks, then applies a common upper
 * bound.
 */
using System;
using ModelInterface;
using DALTEDOR.Collections.Collections.Entity;
using ModelInterface.Property;
using DALTEDOR.Collections.Enums;

using SharedResources;

namespace Entity.Props
{
	public class FemSolid : FemProperty
	{
		private const int SolidStressCount = 7;
		public override PropertyDimension Dimension => PropertyDimension.ThreeD;
		public override EntityType EntityType => EntityType.Solid;
		public override string EntityTypeDescription => SharedResources.Properties.Resources.Prop_Solid;
		public override FemPropertyType Type => FemPropertyType.Solid;

		private static readonly bool[] SolidAvailable = { true, true, true, true, true, true, true };

		/// <summary>
		/// This table and SolidStressIndex are identity maps, so both conversions return their
		/// input for values 0 through 6.
		/// </summary>
		private static readonly int[] SolidStressDirection = { 0, 1, 2, 3, 4, 5, 6 };

		private static readonly int[] SolidStressIndex = { 0, 1, 2, 3, 4, 5, 6 };

		public override string GetFieldName(int index)
		{
			return "";
		}

		public override int MaxPointOfInterest => 8;
		/// <summary>
		/// An empty array, so GetFieldName returns an empty string for any index.
		/// </summary>
		public override double[] Fields { get; set; } = new double[0];

		public override int PointOfInterestCount(ElementTopology topology)
		{
			switch (topology)
			{
				case ElementTopology.Brick20:
					return 8;
				case ElementTopology.Weld15:
					return 6;
				case ElementTopology.Tetra10:
					return 4;
				case ElementTopology.Piramid13:
					return 5;
				// Any topology not listed has no points of interest.
				default:
					return 0;
			}
		}

		public override int StressResultCount => SolidStressCount;


		public override int ConvetStressDirectionToIndex(StressDirection direction)
		{
			return SolidStressIndex[(int) direction];
		}
		public override bool IsStressAvaible(StressDirection direction)
		{
			return SolidAvailable[(int) direction];
		}
		public override StressDirection ConvertStressIndexToDirection(int index)
		{
			return (StressDirection) SolidStressDirection[index];
		}

		public override DaltedorElementTopology DaltedorTopology => DaltedorElementTopology.Volume;
		

		public FemSolid(int id, string title, string description = "")
			: base(id, title, description)
		{ }

		public override bool IsPointOfInterestExist(ElementTopology topology, int point)
		{
			switch (topology)
			{
				case ElementTopology.Weld15:
				{
					// Point slots MaxPointCount − 1 and MaxPointCount/2 − 1 (integer division) are
					// excluded. For example, with a MaxPointCount of 8, points 3 and 7 are
					// removed.
					if (point == FemProperty.MaxPointCount - 1 | point == FemProperty.MaxPointCount / 2 - 1)
					{
						return false;
					}
					break;
				}
				case ElementTopology.Tetra10:
				{
					// & binds tighter than |, so this reads as a | (b & c). It excludes
					// MaxPointCount/2 − 1 and every point strictly between MaxPointCount/2 and
					// MaxPointCount; with 8, points 3, 5, 6 and 7 are removed.
					if (point == FemProperty.MaxPointCount / 2 - 1 | (FemProperty.MaxPointCount / 2 < point) & (point < FemProperty.MaxPointCount))
					{
						return false;
					}
					break;
				}
				case ElementTopology.Piramid13:
				{
					// The 2.0 divisor makes this a floating comparison. With 8, points 5, 6 and 7
					// are removed and point 4 is kept.
					if ((FemProperty.MaxPointCount / 2.0 < point) & (point < FemProperty.MaxPointCount))
					{
						return false;
					}
					break;
				}
			}
			// Points that were not excluded above exist when they are below the combined point
			// count.
			return point < FemProperty.MaxPointCount + FemProperty.TotalPointCount;
		}

		public override IEntityId Clone()
		{
			var fem = new FemSolid(Id, Title, Description);
			fem.Edit(this);
			return fem;
		}
	}
}
