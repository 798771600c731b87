/*
 * Chooses all connected entities or common weld entities for intersections; AllConnectedEntities
 * is 0.
 */
using System.ComponentModel;

namespace ModelInterface.Selection.Enums
{
    public enum WeldIntersectionType
    {
        [Description("All Connected Entities")]
        AllConnectedEntities,
        [Description("Common Weld Entities")]
        CommonWeldEntities,
        
    }
}
