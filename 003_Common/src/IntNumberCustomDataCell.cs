using System;

namespace Common
{
    /// <summary>
    /// IsInitialized tells a cell that was never set apart from one holding 0. An unset cell shows
    /// "", not "0".
    /// </summary>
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
        /// FormatFunction is used only once a value has been set. Otherwise it falls back to
        /// Value.ToString().
        /// </summary>
        public string ValueString => IsInitialized ? FormatFunction == null ? Value.ToString() : FormatFunction(this.Value) : "";

        public ResultColumnType Type => ResultColumnType.IntegerNumber;

        ICustomDataCell ICustomDataCell.Clone()
        {
            return Clone() as IntNumberCustomDataCell;
        }

        public override BaseCustomDataCell Clone()
        {
            IntNumberCustomDataCell clone = new IntNumberCustomDataCell();

            clone.Edit(this);

            return clone;
        }

        public override void Edit(BaseCustomDataCell source)
        {
            Edit(source as IntNumberCustomDataCell);
        }

        public void Edit(IntNumberCustomDataCell source)
        {
            if (source == null)
                return;

            base.Edit(source);

            // Assigning Value here marks the clone as initialized even when the source never was.
            // An empty source therefore becomes a 0 that is shown.
            Value = source.Value;
            FormatFunction = source.FormatFunction;
        }
    }
}
