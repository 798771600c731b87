/*
 * Numbers section plot modes: colors only (0) or colors with id labels (1).
 */
using System.ComponentModel;

namespace ModelInterface
{
  public enum SectionPlotType
  {
    [Description("Colors only")]
    Colors = 0,
    [Description("Colors + Labels of ids")]
    ColorsAndIds = 1
  }
}
