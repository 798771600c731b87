/*
 * Names the sources for plot view settings, implicitly numbered 0 to 2.
 */
namespace ModelInterface
{
	public enum PlotViewSettingType
	{
		CurrentSettings,
		CurrentSettingsDaltedorLegend,
		ViewId
	}
}
