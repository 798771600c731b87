/*
 * Contract for one table cell: read-only text and column type, settable alignment, color, bold,
 * four border widths and rotation, plus Clone.
 */
namespace Common
{
    public interface ICustomDataCell
    {
        string ValueString { get; }

        ResultColumnType Type { get; }

        ICustomDataCell Clone();

        ValueAlign Align { get; set; }

        System.Drawing.Color Color { get; set; }

        bool IsBold { get; set; }

        int BorderTop { get; set; }

        int BorderBottom { get; set; }

        int BorderRight { get; set; }

        int BorderLeft { get; set; }

        double RotateTransform { get; set; }
    }
}
