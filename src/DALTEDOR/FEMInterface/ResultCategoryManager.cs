/*
 * Maps a CategoryResultType to the display name for that result category. GetName is static and
 * keeps no state: a switch returns a shared resource string, or the member's own description, for
 * each listed member.
 */
using System.Resources;

using SharedResources.Properties;

using Common;

namespace DALTEDOR.FEMInterface
{
	/// <summary>
	/// The class has no fields and its only method is static, so GetName is called without creating
	/// an instance.
	/// </summary>
	public class ResultCategoryManager
	{
		/// <summary>
		/// Most categories come from shared resource strings. VonNStresses, Composite and
		/// MidPlaneVectors use the enum's own description instead. OutputExtreme and OutputVector use
		/// Report_ strings rather than ResultCategory_ ones.
		/// </summary>
		public static string GetName(CategoryResultType category)
		{
			// Each resource property is read on every call, so this class caches no text. For
			// example, GetName(CategoryResultType.Stress) returns whatever ResultCategory_Stress
			// holds at that moment.
			switch (category)
			{
				case CategoryResultType.Applied:
					return SharedResources.Properties.Resources.ResultCategory_AppliedForces;
				case CategoryResultType.Reactions:
					return SharedResources.Properties.Resources.ResultCategory_ReactionForces;
				case CategoryResultType.Displacement:
					return SharedResources.Properties.Resources.ResultCategory_Displacement;
				case CategoryResultType.Stress:
					return SharedResources.Properties.Resources.ResultCategory_Stress;
				case CategoryResultType.MultiPointForce:
					return SharedResources.Properties.Resources.ResultCategory_MultiPointForce;
				case CategoryResultType.AppliedGPForce:
					return SharedResources.Properties.Resources.ResultCategory_AppliedGPForce;
				case CategoryResultType.ReactionGPForce:
					return SharedResources.Properties.Resources.ResultCategory_ReactionGPForce;
				case CategoryResultType.SummedGPForce:
					return SharedResources.Properties.Resources.ResultCategory_SummedGPForce;
				case CategoryResultType.Strain:
					return SharedResources.Properties.Resources.ResultCategory_Strain;
				case CategoryResultType.GPForce:
					return SharedResources.Properties.Resources.ResultCategory_GPForce;
				case CategoryResultType.StrainEnergy:
					return SharedResources.Properties.Resources.ResultCategory_StrainEnergy;
				case CategoryResultType.LineElementForce:
					return SharedResources.Properties.Resources.ResultCategory_LineElementForce;
				case CategoryResultType.PlaneElementForces:
					// The member name is plural, PlaneElementForces, but the resource key it reads
					// is singular, ResultCategory_PlaneElementForce.
					return SharedResources.Properties.Resources.ResultCategory_PlaneElementForce;
				case CategoryResultType.WeldStresses:
					return SharedResources.Properties.Resources.ResultCategory_WeldStresses;
				case CategoryResultType.VonNStresses:
					// This text comes from GetDescription on the member itself and does not pass
					// through SharedResources here.
					return CategoryResultType.VonNStresses.GetDescription();
				// MidplaneStresses and MidPlaneVectors are separate members that differ in letter
				// case, and their names come from different sources.
				case CategoryResultType.MidplaneStresses:
					return SharedResources.Properties.Resources.ResultCategory_MidPlaneStresses;
				case CategoryResultType.GlobalPlateStresses:
					return SharedResources.Properties.Resources.ResultCategory_GlobalPlateStresses;
				case CategoryResultType.OutputExtreme:
					return SharedResources.Properties.Resources.Report_ExtremeOutputVector;
				case CategoryResultType.Composite:
					return CategoryResultType.Composite.GetDescription();
				case CategoryResultType.MidPlaneVectors:
					return CategoryResultType.MidPlaneVectors.GetDescription();
                case CategoryResultType.OutputVector:
                    return SharedResources.Properties.Resources.Report_OutputVector;
                // None, and any value without a case, falls through and returns an empty string
                // rather than throwing.
                case CategoryResultType.None:
					break;
			}
			// Anything unmapped gets an empty string rather than null, so a caller can use the
			// result without a null check but must test its length to spot a missing name.
			return "";
		}
	}
}
