/*
 * Names the load set kinds, Standard at 0 and Spectral at 1.
 */
using System.ComponentModel;

namespace ModelInterface
{
	public enum LoadSetType
	{
		[Description("Standard")]
		Standard,
		[Description("Spectral")]
		Spectral
	}
}
