using Common;
using ModelInterface;

namespace DALTEDOR.Model
{
	/// <summary>
	/// Provides methods to convert <see cref="T:Common.CategoryResultType" /> to <see cref="T:ModelInterface.ResultGroup" />.
	/// </summary>
	public class ResultCategoryConverter
	{
		/// <summary>
		/// Display order of result groups; a group's position here is its sort key, and the array
		/// size must match the number of entries.
		/// </summary>
		public static ResultGroup[] SortedResultGroup = new ResultGroup[19]
		{
			ResultGroup.Strain,
			ResultGroup.StressLinearized,
			ResultGroup.FailureCriteria,
			ResultGroup.StressLinBending,
			ResultGroup.StressLinMembrane,
			ResultGroup.Stress,
			ResultGroup.StressLinMemAndBen,
			ResultGroup.StressMembrane,
			ResultGroup.StressBending,
			ResultGroup.Unknown,
			ResultGroup.StressPeakPlus,
			ResultGroup.StressPeakMinus,
			ResultGroup.StressPeakPlusMinus,
			ResultGroup.StressRadialInTransShLin,
			ResultGroup.StressRadialInTransShNL,
			ResultGroup.StressRadialOutTransShLin,
			ResultGroup.StressRadialOutTransShNL,
			ResultGroup.StressUserDefined,
			ResultGroup.StressWelds
		};

		/// <summary>
		/// Gets the sorted index of a specified result category group within a predefined sorted result group array.
		/// </summary>
		/// <param name="category">The result category group to find in the sorted result group array.</param>
		/// <returns>The index of category in the predefined sorted result group array.</returns>
		public static int GetSortedGroupIndex(ResultGroup category)
		{
			for (int i = 0; i < SortedResultGroup.Length; i++)
			{
				if (SortedResultGroup[i] == category)
					return i;
			}
			// Groups not listed return -1 and so sort before all listed ones.
			return -1;
		}

		/// <summary>
		/// Converts a <see cref="T:Common.CategoryResultType" /> to a <see cref="T:ModelInterface.ResultGroup" />.
		/// </summary>
		/// <param name="category">The <see cref="T:Common.CategoryResultType" /> to convert.</param>
		/// <returns>The corresponding <see cref="T:ModelInterface.ResultGroup" />.</returns>
		public static ResultGroup GetResultGroup(CategoryResultType category)
		{
			switch (category)
			{
				case CategoryResultType.Basic:
				case CategoryResultType.BasicResult:
				case CategoryResultType.Stress:
				case CategoryResultType.Stressnodal:
				case CategoryResultType.PrincipalStress:
				case CategoryResultType.MaximumShearStress:
				case CategoryResultType.TrescaStress:
				case CategoryResultType.VonNStresses:
					return ResultGroup.Stress;
				case CategoryResultType.Strain:
					return ResultGroup.Strain;
				case CategoryResultType.Criteria:
				case CategoryResultType.SigmaAll:
				case CategoryResultType.PredefinedFailure:
					return ResultGroup.FailureCriteria;
				case CategoryResultType.StressClassified:
				case CategoryResultType.LinearizedStress:
				case CategoryResultType.LinStressMembrane:
				case CategoryResultType.LinStressBending:
				case CategoryResultType.LinStressMembraneBending:
				case CategoryResultType.StressMembrane:
				case CategoryResultType.StressBending:
				case CategoryResultType.StressPeak:
					return ResultGroup.StressLinearized;
				// Any category not listed, including new ones, falls into Unknown.
				default:
					return ResultGroup.Unknown;
			}
		}
	}
}
