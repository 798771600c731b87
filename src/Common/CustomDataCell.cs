/*
 * Untyped cell that stores any object and infers its ResultColumnType from the value's runtime
 * type.
 */
using System;
using System.Xml.Serialization;

namespace Common
{
    [Obsolete("Use one of cell type that implement interface ICustomDataCell")]
    public class CustomDataCell : BaseCustomDataCell, ICustomDataCell
    {
        private object _value;

        public object Value
        {
            get => _value;
            set
            {
                _value = value;

                // Only string, int and double map to a type; anything else, null included, gives
                // -1, so a long or a float value also yields -1.
                if (_value is string)
                {
                    Type = ResultColumnType.Text;
                }
                else if (_value is int)
                {
                    Type = ResultColumnType.IntegerNumber;
                }
                else if (_value is double)
                {
                    Type = ResultColumnType.RealNumber;
                }
                else
                    Type = (ResultColumnType)(-1);
            }
        }

        /// <summary>
        /// A null value gives an empty string; otherwise the value's own ToString is used.
        /// </summary>
        public string ValueString => Value?.ToString() ?? "";

        public ResultColumnType Type { get; private set; }

        ICustomDataCell ICustomDataCell.Clone()
        {
            return Clone() as CustomDataCell;
        }

        public override BaseCustomDataCell Clone()
        {
            CustomDataCell clone = new CustomDataCell();

            clone.Edit(this);

            return clone;
        }

        /// <summary>
        /// Sources that are not a CustomDataCell become null and are ignored.
        /// </summary>
        public override void Edit(BaseCustomDataCell source)
        {
            Edit(source as CustomDataCell);
        }

        public void Edit(CustomDataCell source)
        {
            if (source == null)
                return;

            base.Edit(source);

            // The copy goes through the setter, so Type is recomputed from the copied value.
            Value = source.Value;
        }

    }
}
