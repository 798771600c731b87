/*
 * Real-number cell that keeps the raw value and shows it through an optional
 * GetDisplayFormatValue: DisplayValue applies the unit conversion, and ValueString formats the
 * converted number. As with the integer cell, IsInitialized separates an unset value from zero.
 */
using System;

namespace Common
{
    public class RealNumberCustomDataCell : BaseCustomDataCell, ICustomDataCell
    {
        private double _value;

        public double Value
        {
            get => _value;
            set
            {
                _value = value;
                IsInitialized = true;
            }
        }
        public bool IsInitialized { get; private set; } = false;

        public GetDisplayFormatValue FormatFunction { get; set; }

        /// <summary>
        /// Empty until a value is set; then GetValueString(DisplayValue), or
        /// DisplayValue.ToString() without one. Example: Value 1500 with the conversion v / 1000
        /// and the format v =&gt; v.ToString("F2") gives DisplayValue 1.5 and the text "1.50" in
        /// the current culture's notation.
        /// </summary>
        public string ValueString => IsInitialized ? FormatFunction?.GetValueString == null ? DisplayValue.ToString() : FormatFunction?.GetValueString(DisplayValue) : "";

        public double DisplayValue
        {
            get
            {
                double value;
                // An unset cell reads as 0; without a conversion delegate the raw Value is
                // returned.
                if (!IsInitialized)
                    value = 0;
                else value = FormatFunction?.GetValueInDisplayUnits?.Invoke(Value) ?? Value;
                return value;
            }
        }

        public ResultColumnType Type => ResultColumnType.RealNumber;

        ICustomDataCell ICustomDataCell.Clone()
        {
            return Clone() as RealNumberCustomDataCell;
        }

        public override BaseCustomDataCell Clone()
        {
            RealNumberCustomDataCell clone = new RealNumberCustomDataCell();

            clone.Edit(this);

            return clone;
        }

        public override void Edit(BaseCustomDataCell source)
        {
            Edit(source as RealNumberCustomDataCell);
        }

        public void Edit(RealNumberCustomDataCell source)
        {
            if (source == null)
                return;

            base.Edit(source);

            // Like the int cell, the initialized state is copied along with the value. A null
            // source FormatFunction leaves the target's own FormatFunction as it was.
            _value = source.Value;
            IsInitialized = source.IsInitialized;
            if (source.FormatFunction != null)
            {
                // Builds a new wrapper holding the same two delegates, so the copy does not share
                // the source's GetDisplayFormatValue object.
                SetFormatFunction(source.FormatFunction.GetValueString, source.FormatFunction.GetValueInDisplayUnits);
            }
        }

        public void SetFormatFunction(Func<double, string> getValueString, Func<double, double> getValueInDisplayUnits)
        {
            this.FormatFunction = new GetDisplayFormatValue(getValueString, getValueInDisplayUnits);
        }
    }
}
