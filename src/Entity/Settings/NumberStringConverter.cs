/*
 * Turns numbers into display strings in plain decimal, scientific or fixed-power form, and saves
 * and loads its settings through a binary stream. The setters rebuild the cached composite format
 * _sFormat, and in fixed-power mode also _sPower, from the current digit counts, scientific flag
 * and fixed-power flag. Convert picks either the general format or the fixed-power path.
 * ConvertAndFixIfZero does the same, but replaces a result that rounds to zero with a scientific
 * form. When several values are set together, Scientific goes last because its setter settles the
 * final format.
 */
namespace Entity.Settings
{
    using System;
    using System.IO;
    using DALTEDOR.Collections.Collections.Entity;
    using DALTEDOR.Collections.Enums;
    using Common;
    using Common.Enums;
    using ModelInterface;
    using SharedResources.Properties;

    public class NumberStringConverter : ICloneable, ISave
    {
        private bool _scientific;

        private int _digitsAfterDecimal;
        private int _digits4Power;
        private int _fixedPowerValue = 3;
        private bool _fixedPower;

        /// <summary>
        /// Format for the whole number or the fixed-power mantissa. With 3 decimals it is
        /// "{0:0.000}"; in scientific non-fixed mode with 2 power digits it becomes
        /// "{0:0.000e+00}".
        /// </summary>
        private string _sFormat;
        /// <summary>
        /// Exponent format for fixed-power mode. With 2 power digits it is "{0:00}", so a power of
        /// 3 prints as "03".
        /// </summary>
        private string _sPower;
        private const string DefaultScientificPowerPositive = "{0:0.000e+00}";
        private const string DefaultScientificPowerNegative = "{0:0.000e00}";

        public NumberFormatType Type => Scientific ? NumberFormatType.Scientific : NumberFormatType.General;

        /// <summary>
        /// A negative fixed power selects the pattern without the plus sign.
        /// </summary>
        private string GetDefaultScintificFormat => _fixedPowerValue >= 0 ? DefaultScientificPowerPositive : DefaultScientificPowerNegative;
        /// <summary>
        /// Setting this rebuilds _sFormat. In scientific mode with fixed power, the mantissa gets
        /// no exponent because ConvertFixedPower appends its own; otherwise the exponent is part of
        /// the format.
        /// </summary>
        public bool FixedPower
        {
            get
            {
                return _fixedPower;
            }
            set 
            {
                _fixedPower = value;
                if (Scientific)
                {
                    if (_fixedPower)
                    {
                        _sFormat = "{0:0." + new string('0', _digitsAfterDecimal) + "}";
                    }
                    else
                    {
                        _sFormat = "{0:0." + new string('0', _digitsAfterDecimal) + "e+" + new string('0', Digits4Power) + "}";
                    }
                }
                else 
                {
                    _sFormat = "{0:0." + new string('0', _digitsAfterDecimal) + "}";
                }
            }
        }
       
        public bool Scientific
        {
            get
            {
                return _scientific;
            }

             set
            {
                _scientific = value;
                if (!value)
                {
                    _sFormat = "{0:0." + new string('0', _digitsAfterDecimal) + "}";
                }
                else
                {
                    if (FixedPower) _sFormat = "{0:0." + new string('0', _digitsAfterDecimal) + "}";
                    else _sFormat = "{0:0." + new string('0', _digitsAfterDecimal) + "e+" + new string('0', Digits4Power) + "}";
                }
            }
        }
        /// <summary>
        /// Negative values are ignored and leave the current digits and format unchanged.
        /// </summary>
        public int DigitsAfterDecimal
        {
            get
            {
                return _digitsAfterDecimal;
            }
            set 
            {
                if (value < 0) { }
                else 
                {
                    _digitsAfterDecimal = value;
                    if (!Scientific)
                    {
                       _sFormat = "{0:0." + new string('0', _digitsAfterDecimal) + "}";
                    }
                    else
                    {
                        if (FixedPower) 
                            _sFormat = "{0:0." + new string('0', _digitsAfterDecimal) + "}";
                        else 
                            _sFormat = "{0:0." + new string('0', _digitsAfterDecimal) + "e+" + new string('0', Digits4Power) + "}";
                    }
                } 
            }
        }
        /// <summary>
        /// Values of zero or below are ignored. Outside scientific mode, only the stored count
        /// changes and no cached format is rebuilt.
        /// </summary>
        public int Digits4Power
        {
            get
            {
                return _digits4Power;
            }
            set 
            {
                if (!(value > 0))
                { }
                else 
                {
                    _digits4Power = value;
                    if (!Scientific) return;
                    if (FixedPower)
                    {
                        _sPower = "{0:" + new string('0', Digits4Power) + "}";
                    }
                    else 
                    {
                        _sFormat = "{0:0." + new string('0', _digitsAfterDecimal) + "e+" + new string('0', Digits4Power) + "}";
                    }
                }
            }
        }
        /// <summary>
        /// Rebuilds _sPower with the current power digits whenever the fixed power changes.
        /// </summary>
        public int FixedPowerVal 
        {
            get
            {
                return _fixedPowerValue;
            }
            set 
            {
                _fixedPowerValue = value;
                _sPower = "{0:" + new string('0', Digits4Power) + "}";
            }
        }
        /// <summary>
        /// Plain decimal format with the given digits after the decimal point.
        /// </summary>
        public NumberStringConverter(int digitsAfterDecimal) : this(digitsAfterDecimal, 1)
        {
        }

        public NumberStringConverter(int digitsAfterDecimal, int digits4Power) : this(digitsAfterDecimal, digits4Power, false, 3, false)
        {
        }

        /// <summary>
        /// Fields are set directly first, then the setters run in the order fixed power value,
        /// fixed power flag, scientific. Scientific comes last because it builds the final _sFormat
        /// from the flag set just before it.
        /// </summary>
        public NumberStringConverter(int digitsAfterDecimal, int digits4Power, bool fixedPower, int fixedPowerVal, bool scientific)
        {
            _digits4Power = digits4Power;
            _digitsAfterDecimal = digitsAfterDecimal;
            _sFormat = "{0:0." + new string('0', digitsAfterDecimal)+ "}";
            _sPower = "{0:" + new string('0',digits4Power)+ "}";
            FixedPowerVal = fixedPowerVal;
            FixedPower = fixedPower;
            Scientific = scientific;
            // This check runs after the setters, so a scientific converter with zero power digits
            // is rejected only once its state is built.
            if (scientific & digits4Power == 0) throw new ArgumentOutOfRangeException("digits4Power", "Digits for power cannot be 0 for scientific format");
        }
        /// <summary>
        /// Fixed-power output needs both Scientific and the fixed-power flag; every other
        /// combination uses the cached general format.
        /// </summary>
        public string Convert(double num)
        {
            if (Scientific && _fixedPower) return ConvertFixedPower(num);
            else return ConvertGeneral(num);
        }
       public string Convert(float num)
        {
            return Convert((double)num);
        }
       public string Convert(int num)
        {
            return Convert((double)num);
        }

        /// <summary>
        /// Numbers for which IsValue is false are returned through ToString without formatting.
        /// </summary>
        public string ConvertAndFixIfZero(double number)
        {
            if (!number.IsValue()) return number.ToString();

            return Scientific && _fixedPower ? ConvertAndFixFixedPower(number) : ConvertAndFixGeneral(number);    
        }

        private string ConvertAndFixGeneral(double number) 
        {
            if (number.IsZero()) return "0";
            string result = string.Format(_sFormat, number);
            
            // With 2 decimals, 0.0001 formats to "0.00", which parses as zero, so the default
            // scientific pattern gives "1.000e-04" instead.
            var resValue = GetNumberInScientificFormatIfZero(number, result, DefaultScientificPowerPositive);
            return resValue;
        }

        private string ConvertAndFixFixedPower(double number)
        {
            if (number.IsZero()) return "0";
            // With fixed power 3, 2 decimals and 1 power digit, 2500 becomes 2.5 formatted as
            // "2.50", followed by "e+" and "3", giving "2.50e+3".
            string result = string.Format(_sFormat, number / Math.Pow(10, _fixedPowerValue)) + GetEFormat() + string.Format(_sPower, _fixedPowerValue);
            var res = GetNumberInScientificFormatIfZero(number, result, GetDefaultScintificFormat);
            return res;
        }

        /// <summary>
        /// Parses the formatted text back under the same current culture that string.Format used;
        /// text that does not parse is returned unchanged.
        /// </summary>
        private static string GetNumberInScientificFormatIfZero(double num, string value, string scienfiticFormat)
        {
            double val;
            bool parsingResult = double.TryParse(value, out val);
            if (!parsingResult) return value;

            return val.IsZero() ? string.Format(scienfiticFormat, num) : value;
        }

        private string ConvertGeneral(double num)
        {
            // Zero prints as "0" only in scientific mode. In plain mode it goes through the
            // decimal format, giving for example "0.000".
            if (num.IsZero()&&Scientific) return "0";
            return string.Format(_sFormat, num);
        }
        private string ConvertFixedPower(double num)
        {
            return string.Format(_sFormat, num / Math.Pow(10, _fixedPowerValue)) + GetEFormat() + string.Format(_sPower, _fixedPowerValue);
        }

        private string GetEFormat()
        {
            // A non-negative power gets an explicit plus sign; a negative one already prints its
            // minus through _sPower.
            return _fixedPowerValue >= 0 ? "e+" : "e";
        }
        #region ICloneable Members

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Rebuilds through the five-argument constructor, so the clone's cached formats come from
        /// its settings rather than from this instance's cached strings.
        /// </summary>
        public NumberStringConverter Clone()
        {
            return new NumberStringConverter(DigitsAfterDecimal, Digits4Power, FixedPower, FixedPowerVal, Scientific);
        }

        /// <summary>
        /// Scientific is assigned last so that its setter builds _sFormat from the digits and
        /// fixed-power flag already copied.
        /// </summary>
        public void Edit(NumberStringConverter source)
        {
            DigitsAfterDecimal = source.DigitsAfterDecimal;
            Digits4Power = source.Digits4Power;
            FixedPower = source.FixedPower;
            FixedPowerVal = source.FixedPowerVal;
            Scientific = source.Scientific;
        }

        /// <summary>
        /// Reads the fields in the same order Save writes them and assigns them directly, so the
        /// stored format strings are used as they are rather than rebuilt. A negative decimal count
        /// is raised to 0.
        /// </summary>
        public bool LoadData(BinaryReader binaryReader)
        {
            _scientific = binaryReader.ReadBoolean();
            _digitsAfterDecimal = binaryReader.ReadInt32();
            if (_digitsAfterDecimal < 0)
            {
                _digitsAfterDecimal = 0;
            }
            _digits4Power = binaryReader.ReadInt32();
            _digits4Power = 1;
            _fixedPowerValue = binaryReader.ReadInt32();
            _fixedPower = binaryReader.ReadBoolean();
            _sFormat = binaryReader.ReadString();
            _sPower = binaryReader.ReadString();
            return true;
        }

        /// <summary>
        /// The write order here must match the read order in LoadData.
        /// </summary>
        public bool Save(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(_scientific);
            binaryWriter.Write(_digitsAfterDecimal);
            binaryWriter.Write(_digits4Power);
            binaryWriter.Write(_fixedPowerValue);
            binaryWriter.Write(_fixedPower);
            binaryWriter.Write(_sFormat);
            binaryWriter.Write(_sPower);
            return true;
        }

        #endregion

        /// <summary>
        /// Same order as Edit, with Scientific last to settle the format.
        /// </summary>
        public void SetParameters(int digitsAfterDecimal, int digits4Power, bool fixedPower, int fixedPowerVal, bool scientific)
        {
            DigitsAfterDecimal = digitsAfterDecimal;
            Digits4Power = digits4Power;
            FixedPower = fixedPower;
            FixedPowerVal = fixedPowerVal;
            Scientific = scientific;
        }
    }
}
