/*
 * ClearHighlight returns at once for a null application; otherwise it calls EntityShow with a new
 * empty id list and false.
 */
using System.Collections.Generic;

namespace DALTEDOR.FEMInterface
{
    public static class ExtentionIFemApplication
	{
		public static void ClearHighlight(this IFemApplication femApp)
		{
			if (femApp == null) return;
			List<int> savedIds = new();
			femApp.EntityShow(savedIds, false);
        }
	}
}
