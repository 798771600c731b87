/*
 * Represents one table row: a list of typed cells, plus a header cell and a tree of child rows in
 * Rows. The SetCellValue overloads write a value into a column, reusing the cell when it already
 * has the right type and otherwise replacing it with a new typed cell that keeps the old cell's
 * styling. AllRowsCount walks the tree, and CutTable uses that count to trim descendant rows from
 * the end until a limit is met. Clone and SetBorder act on every cell of this row.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Common
{
    public class CustomDataTableRow : List<ICustomDataCell>
    {
        public object Tag { get; set; }

        public double HeaderCellWidthPercentage
        {
            get;
            set;
        }

        public bool IsRowDisplayed { get; set; } = true;

        /// <summary>
        /// रिकार्डों की सूची
        /// </summary>
        public List<CustomDataTableRow> ChildRows { get; set; } = new List<CustomDataTableRow>();

        public bool FiltrableRow { get; set; } = true;

        public RowHeaderCell HeaderCell { get; set; } = new RowHeaderCell();

        public ObservableCollection<CustomDataTableRow> Rows { get; private set; } = new ObservableCollection<CustomDataTableRow>();

        /// <summary>
        /// Counts all descendants but not this row: each child adds one plus its own count.
        /// Example: child A with three children and child B with none give (3+1)+(0+1)=5.
        /// </summary>
        public int AllRowsCount
        {
            get
            {
                var value = Rows.Sum(row => row.AllRowsCount + 1);
                return value;
            }
        }

        public CustomDataTableRow()
        {
            HeaderCellWidthPercentage = 0;
        }

        /// <summary>
        /// The column index must already exist in the list, or the indexer throws; a replaced cell
        /// of another type passes its styling to the new text cell.
        /// </summary>
        public void SetCellValue(int columnIndex, string value)
        {
            if (this[columnIndex] is TextCustomDataCell cell)
            {
                cell.Value = value;
            }
            else
            {
                this[columnIndex] = BaseCustomDataCell.CreateString(value, this[columnIndex]);
            }
        }

        public void SetCellValue(int columnIndex, int value, Func<int, string> formatFunction = null)
        {
            if (this[columnIndex] is IntNumberCustomDataCell cell)
            {
                cell.Value = value;
                cell.FormatFunction = formatFunction;
            }
            else
            {
                var newCell = BaseCustomDataCell.CreateInt(value, this[columnIndex]);
                newCell.FormatFunction = formatFunction;
                this[columnIndex] = newCell;
            }
        }

        /// <summary>
        /// Both delegates are wrapped in a new GetDisplayFormatValue on every call, even when both
        /// are null; in that case ValueString falls back to DisplayValue.ToString().
        /// </summary>
        public void SetCellValue(int columnIndex, double value, Func<double, string> stringFormatFunction = null,
            Func<double, double> displayUnitsFormatFunction = null)
        {
            if (this[columnIndex] is RealNumberCustomDataCell cell)
            {
                cell.Value = value;
                cell.FormatFunction = new GetDisplayFormatValue(stringFormatFunction, displayUnitsFormatFunction);
            }
            else
            {
                var newCell = BaseCustomDataCell.CreateDouble(value, this[columnIndex]);
                newCell.FormatFunction = new GetDisplayFormatValue(stringFormatFunction, displayUnitsFormatFunction);
                this[columnIndex] = newCell;
            }
        }


        public void SetCellValue(int columnIndex, System.Drawing.Bitmap value,
            Func<System.Drawing.Bitmap, string> formatFunction = null)
        {
            if (this[columnIndex] is BitmapCustomDataCell cell)
            {
                cell.Value = value;
                cell.FormatFunction = formatFunction;
            }
            else
            {
                var newCell = BaseCustomDataCell.CreateBitmap(value, this[columnIndex]);
                newCell.FormatFunction = formatFunction;
                this[columnIndex] = newCell;
            }
        }

        /// <summary>
        /// Removes the last descendants until at most leaveCount remain. Example: children A(a1,
        /// a2) and B with leaveCount 2 give toDelete 4-2=2; B is removed, then a2, and A(a1) stays.
        /// </summary>
        public void CutTable(int leaveCount)
        {
            var toDelete = AllRowsCount - leaveCount;
            if (toDelete <= 0)
                return;
            var childRows = Rows;
            DeleteExceedingRow(ref childRows, ref toDelete);
        }

        /// <summary>
        /// Walks the rows from last to first, depth first: a row's own children are trimmed before
        /// the row itself is removed. toDelete is shared through ref across all levels, so the
        /// recursion stops as soon as it reaches zero, and a row survives when its children used up
        /// the remaining count. CutTable calls this only with a positive count.
        /// </summary>
        public void DeleteExceedingRow(ref ObservableCollection<CustomDataTableRow> rows, ref int toDelete)
        {
            if (toDelete == 0 || rows.Count == 0)
                return;
            for (var ii = rows.Count - 1; ii >= 0; --ii)
            {
                if (toDelete == 0)
                {
                    break;
                }
                var childRows = rows[ii].Rows;
                DeleteExceedingRow(ref childRows, ref toDelete);
                if (toDelete == 0)
                {
                    break;
                }
                rows.RemoveAt(ii);
                --toDelete;
            }
        }

        /// <summary>
        /// Appends a new child row filled with columnCount untyped CustomDataCell instances and
        /// returns it; zero or a negative count gives an empty row.
        /// </summary>
        public CustomDataTableRow AddChildRow(int columnCount)
        {
            Rows.Add(new CustomDataTableRow());
            var childRow = Rows[Rows.Count - 1];
            for (var index = 1;
                index <= columnCount;
                index++)
            {
                childRow.Add(new CustomDataCell());
            }
            return childRow;
        }

        /// <summary>
        /// The cells and the header cell are cloned, but the new Rows collection holds the same
        /// child row objects as this one, and Tag is copied by reference.
        /// </summary>
        public CustomDataTableRow Clone()
        {
            var customDataTableRow = new CustomDataTableRow
            {
                HeaderCell = this.HeaderCell.Clone() as RowHeaderCell,
                HeaderCellWidthPercentage = this.HeaderCellWidthPercentage,
                Rows = new ObservableCollection<CustomDataTableRow>(this.Rows),
                Tag = this.Tag,
                IsRowDisplayed = this.IsRowDisplayed,
                FiltrableRow = this.FiltrableRow
            };

            var newRow = customDataTableRow;

            for (var ii = 0; ii < Count; ii++)
            {
                newRow.Add(this[ii].Clone());
            }

            return newRow;
        }

        public void SetBorder(CustomTableBorderType borderType)
        {
            // Full turns on all four sides, and None matches no side, so every side gets 4.
            // Example: Top gives the top side 8 and the other three sides 4.
            bool bottom = borderType == CustomTableBorderType.Bottom || borderType == CustomTableBorderType.Full;
            bool top = borderType == CustomTableBorderType.Top || borderType == CustomTableBorderType.Full;
            bool left = borderType == CustomTableBorderType.Left || borderType == CustomTableBorderType.Full;
            bool right = borderType == CustomTableBorderType.Right || borderType == CustomTableBorderType.Full;

            for (int j = 0; j < Count; j++)
            {
                this[j].BorderBottom = bottom ? 8 : 4;
                this[j].BorderTop = top ? 8 : 4;
                this[j].BorderLeft = left ? 8 : 4;
                this[j].BorderRight = right ? 8 : 4;
            }
        }
    }
}
