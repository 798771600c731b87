/*
 * Column header cell: it adds header text, width and its unit, tooltip, value type and filter
 * settings to the base styling, and it raises ColumnDisplayChanged whenever the column's
 * visibility is set.
 */
using System;
using System.Xml.Serialization;

namespace Common
{
    public class ColumnHeaderCell : BaseCustomDataCell
    {
        public System.Action<ColumnHeaderCell> ColumnDisplayChanged;

        private bool _isColumnDisplayed = true;

        public ResultColumnType Type { get; set; } = ResultColumnType.RealNumber;

        public CustomDataTableHeaderLengthUnitType LengthType { get; set; } = CustomDataTableHeaderLengthUnitType.Star;

        public bool ColumnFilteringEnabled { get; set; } = true;

        public string Value { get; set; }

        public double Width { get; set; }

        public string Tooltip { get; set; }

        /// <summary>
        /// Derived from FilterType: any filter type other than None counts as enabled.
        /// </summary>
        public bool FilterEnabled => FilterType != ColumnHeaderFilterType.None;

        public ColumnHeaderFilterType FilterType { get; set; }

        /// <summary>
        /// Показывать/скрывать целый столбец в таблице
        /// </summary>
        public bool IsColumnDisplayed
        {
            get => _isColumnDisplayed;
            set
            {
                _isColumnDisplayed = value;
                // Raised on every assignment, even when the value does not change, and also when
                // Edit copies the visibility.
                ColumnDisplayChanged?.Invoke(this);
            }
        }

        public override void Edit(BaseCustomDataCell source)
        {
            // Styling is copied from any source, but the header fields below are copied only from
            // another ColumnHeaderCell.
            base.Edit(source);

            var columnHeaderCell = source as ColumnHeaderCell;

            if (columnHeaderCell == null)
                return;

            this.ColumnFilteringEnabled = columnHeaderCell.ColumnFilteringEnabled;
            this.IsColumnDisplayed = columnHeaderCell.IsColumnDisplayed;
            this.FilterType = columnHeaderCell.FilterType;
            this.Tooltip = columnHeaderCell.Tooltip;
            this.LengthType = columnHeaderCell.LengthType;
            this.Width = columnHeaderCell.Width;
            this.Value = columnHeaderCell.Value;
            this.Type = columnHeaderCell.Type;
        }

        /// <summary>
        /// Edit does not copy the ColumnDisplayChanged delegate, so the clone starts with no
        /// handler.
        /// </summary>
        public override BaseCustomDataCell Clone()
        {
            var cell = new ColumnHeaderCell();
            cell.Edit(this);
            return cell;
        }
    }
}
