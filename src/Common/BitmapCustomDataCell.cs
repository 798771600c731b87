/*
 * Cell holding a bitmap whose text comes only from an optional FormatFunction; without one,
 * ValueString is empty.
 */
using System;

namespace Common
{
    public class BitmapCustomDataCell : BaseCustomDataCell, ICustomDataCell
    {
        public System.Drawing.Bitmap Value { get; set; }

        public Func<System.Drawing.Bitmap, string> FormatFunction { get; set; }

        public string ValueString => FormatFunction == null ? "" : FormatFunction(this.Value);

        /// <summary>
        /// ResultColumnType has no bitmap member, so this cell reports -1.
        /// </summary>
        public ResultColumnType Type => (ResultColumnType)(-1);

        ICustomDataCell ICustomDataCell.Clone()
        {
            return Clone() as BitmapCustomDataCell;
        }

        public override BaseCustomDataCell Clone()
        {
            BitmapCustomDataCell clone = new BitmapCustomDataCell();

            clone.Edit(this);

            return clone;
        }

        /// <summary>
        /// A source that is not a bitmap cell becomes null here, so the call changes nothing, not
        /// even the styling.
        /// </summary>
        public override void Edit(BaseCustomDataCell source)
        {
            Edit(source as BitmapCustomDataCell);
        }

        public void Edit(BitmapCustomDataCell source)
        {
            if (source == null)
                return;

            base.Edit(source);

            // The bitmap reference is shared, so the source and the copy point to the same image.
            Value = source.Value;
            FormatFunction = source.FormatFunction;
        }
    }
}
