/*
 * Names the scope of view settings, Local at 0 or Global at 1.
 */
namespace ModelInterface
{
	public enum ViewSettingsType
	{
		Local,
		Global
	}
}
