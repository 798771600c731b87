/*
 * Numbers view setting groups; no member uses 4, so Limits is 5 after Deform at 3.
 */
namespace ModelInterface
{
	public enum ViewSettingParameters
	{
		Show = 0,
		View = 1,
		Legend = 2,
		Deform = 3,
		Limits = 5
	}		 
}
