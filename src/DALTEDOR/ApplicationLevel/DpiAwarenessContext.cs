/*
 * Lists five DPI awareness modes valued 1 to 5, each labelled through a System.ComponentModel
 * Description attribute.
 */
using System.ComponentModel;

namespace DALTEDOR.ApplicationLevel
{
    public enum DpiAwarenessContext
    {
        [Description("Unaware (System)")]
        Unaware = 1,
        [Description("SystemAware (Application)")]
        SystemAware = 2,
        [Description("PerMonitorAware (Application)")]
        PerMonitorAware = 3,
        [Description("PerMonitorAwareV2 (Application)")]
        PerMonitorAwareV2 = 4,
        [Description("UnawareGdiScaled (System - enhanced)")]
        UnawareGdiScaled = 5,
    }
}
