/*
 * Numbers panel border kinds 0 to 5; BeamBorder carries the Description Stiffener Border and
 * PlateBorder carries Wall Border.
 */
using System.ComponentModel;

namespace ModelInterface
{
	public enum PanelFinderBorderType
	{
		[Description("FreeEdge")]
		FreeEdge = 0,
		[Description("Stiffener Border")]
		BeamBorder = 1,
		[Description("Wall Border")]
		PlateBorder = 2,
		[Description("Thickness Border")]
		ThicknessBorder = 3,
		[Description("Different Property Border")]
		DifferentPropertyBorder = 4,
		[Description("Predefined Girder Border")]
		PredefinedGirderBorder = 5
	}
}
