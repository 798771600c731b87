/*
 * Declares a panel filter enum whose only member is None, at 0.
 */
using System.ComponentModel;

namespace ModelInterface
{

	#region Panel Filter

	public enum PanelFilter
	{
        [Description("None")]
        None = 0
    }
	#endregion

}
