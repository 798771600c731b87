/*
 * Integer cell that tells an unset value apart from zero: IsInitialized turns true on the first
 * assignment to Value and never turns false again.
 */
using System;

namespace Common
{
    public class IntNumberCustomDataCell : BaseCustomDataCell, ICustomDataCell
    {
        private int _value;

        public int Value
        {
            get => _value;
            set
            {
                _value = value;
                IsInitialized = true;
            }
        }
        public bool IsInitialized { get; private set; } = false;

        public Func<int, string> FormatFunction { get; set; }

        /// <summary>
        /// Empty until a value is set, then FormatFunction's text or, without one,
        /// Value.ToString(); so 0 shows as "0" once assigned but as an empty string before that.
        /// </summary>
        public string ValueString => IsInitialized ? FormatFunction == null ? Value.ToString() : FormatFunction(this.Value) : "";

        public ResultColumnType Type => ResultColumnType.IntegerNumber;

        ICustomDataCell ICustomDataCell.Clone()
        {
            // The overridden Clone always builds an IntNumberCustomDataCell, so this cast does not
            // produce null.
            return Clone() as IntNumberCustomDataCell;
        }

        public override BaseCustomDataCell Clone()
        {
            IntNumberCustomDataCell clone = new IntNumberCustomDataCell();

            clone.Edit(this);

            return clone;
        }

        /// <summary>
        /// Sources of another cell type become null here and are ignored.
        /// </summary>
        public override void Edit(BaseCustomDataCell source)
        {
            Edit(source as IntNumberCustomDataCell);
        }

        public void Edit(IntNumberCustomDataCell source)
        {
            if (source == null)
                return;

            base.Edit(source);

            // The initialized state is copied along with the value.
            // An empty source therefore stays empty.
            _value = source.Value;
            IsInitialized = source.IsInitialized;
            FormatFunction = source.FormatFunction;
        }
    }
}
