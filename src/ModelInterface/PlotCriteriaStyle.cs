/*
 * Names the plot styles, continuous at 0 and criteria level at 1.
 */
namespace ModelInterface
{
	public enum PlotCriteriaStyle
	{
		Continuous,
		CriteriaLevel
	}
}
