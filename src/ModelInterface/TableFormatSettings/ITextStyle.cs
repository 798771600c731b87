/*
 * Names a text style that pairs font and paragraph settings; Font is get-only, while Paragraph can
 * be replaced.
 */
using System;

namespace ModelInterface.TableFormatSettings
{
    public interface ITextStyle : ICloneable, ISave
    {
        string Name { get; set; }
        IFontSettings Font { get; }
        IParagraphSettings Paragraph { get; set; }
    }
}
