/*
 * Holds a report layout as three separate lists of rows, columns and cells; cells are not nested
 * under rows but carry their own Row and Col.
 */
using System.Collections.Generic;

namespace ModelInterface.TableFormatSettings
{
    public interface IReportLayoutItem
    {
        List<IReportLayoutRow> Rows { get; set; }
        List<IReportLayoutCol> Cols { get; set; }
        List<IReportLayoutCell> Cells { get; set; }
    }
}
