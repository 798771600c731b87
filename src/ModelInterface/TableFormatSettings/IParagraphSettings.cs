/*
 * Holds paragraph formatting as a TextJustification plus integer left indent and spacing before
 * and after, and is cloneable and saveable.
 */
using System;

namespace ModelInterface.TableFormatSettings
{
    public interface IParagraphSettings : ICloneable, ISave
    {
        TextJustification Justification { get; set; }
        int LeftIndent { get; set; }
        int SpaceBefore { get; set; }
        int SpaceAfter { get; set; }
    }
}
