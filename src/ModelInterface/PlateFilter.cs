/*
 * Numbers plate filters 0 to 7. After None come three shape checks (undefined dimensions,
 * rectangular, four edges but not rectangular) and four measures (edge count, length, width,
 * thickness).
 */
using System.ComponentModel;

namespace ModelInterface
{
  public enum PlateFilter
  {
    [Description("None")]
    None = 0,
    [Description("Undefined dimensions")]
    Undefined = 1,
    [Description("Rectangular")]
    Rectangular = 2,
    [Description("Not rectangular (4 edges)")]
    NotRectangular = 3,
    [Description("Number of Edges")]
    NumberEdges = 4,
    [Description("Length")]
    Length = 5,
    [Description("Width")]
    Width = 6,
    [Description("Thickness")]
    Thickness = 7
  }
}
