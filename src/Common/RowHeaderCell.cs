/*
 * Row header cell holding an arbitrary object Value on top of the base styling, and
 * ColumnHeaderData, a plain record of a column header's text, tooltip, value type and filter type.
 */
using System;
using System.Xml.Serialization;

namespace Common
{
    public class RowHeaderCell : BaseCustomDataCell
    {
        public object Value { get; set; }

        public void Edit(RowHeaderCell source)
        {
            if (source == null)
                return;

            base.Edit(source);

            Value = source.Value;
        }

        /// <summary>
        /// Sources that are not a RowHeaderCell become null and are ignored.
        /// </summary>
        public override void Edit(BaseCustomDataCell source)
        {
            Edit(source as RowHeaderCell);
        }

        public override BaseCustomDataCell Clone()
        {
            RowHeaderCell clone = new RowHeaderCell();

            clone.Edit(this);

            return clone;
        }
    }

    public class ColumnHeaderData
    {
        public string Header { get; set; }

        public string ToolTip { get; set; }

        public ResultColumnType Type { get; set; }

        public ColumnHeaderFilterType FilterType { get; set; }
    }
}
