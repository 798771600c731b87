/*
 * Numbers panel plot modes 0 to 2: colors only, colors with id labels, or dummy stiffeners.
 */
using System.ComponentModel;

namespace ModelInterface {
    public enum PanelPlotType
    {
        [Description("Colors only")]
        Colors = 0,
        [Description("Colors + Labels of ids")]
        ColorsAndIds = 1,
        [Description("Dummy Stiffeners")]
        DummyStiffeners = 2
    }
}
