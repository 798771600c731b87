/*
 * Numbers plate label kinds 0 to 3: None first, then dimensions, corner counts and ids.
 */
using System.ComponentModel;

namespace ModelInterface
{
  public enum PlatesLabelType
  {
    [Description("None")]
    None = 0,
    [Description("Plates Dimensions")]
    Dimensions = 1,
    [Description("Plates Number of Corners")]
    CornerNumbers = 2,
    [Description("Plates Ids")]
    Ids = 3
  }
}
