/*
 * Describes a table font as family, integer size, color and bold and italic flags, and is
 * cloneable and saveable through ICloneable and ISave.
 */
using System;
using System.Drawing;

namespace ModelInterface.TableFormatSettings
{
    public interface IFontSettings : ICloneable, ISave
    {
        string FontFamily { get; set; }
        int FontSize { get; set; }
        Color Color { get; set; }
        int ColorAsArgb { get; set; }
        bool Bold { get; set; }
        bool Italic { get; set; }
    }
}
