/*
 * Splits girders and stiffeners into beam and plate forms; each Description keeps only the girder
 * or stiffener part.
 */
using System.ComponentModel;

namespace ModelInterface
{
  public enum PanelFinderStiffenerSubType
	{
		[Description("Girder")]
		BeamGirder =0,
		[Description("Stiffener")]
		BeamStiffener = 1,
		[Description("Girder")]
		PlateGirder=2,
		[Description("Stiffener")]
		PlateStiffener=3
  }
}
