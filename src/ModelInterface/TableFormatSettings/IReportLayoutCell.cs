/*
 * Positions an ICustomOptionsItem in a report layout grid through Row, Col, ColSpan and RowSpan,
 * and can be cloned.
 */
using System;

namespace ModelInterface.TableFormatSettings
{
    public interface IReportLayoutCell : ICloneable
    {
        int Row { get; set; }
        int Col { get; set; }
        int ColSpan { get; set; }
        int RowSpan { get; set; }
        ICustomOptionsItem Item { get; set; }
    }
}
