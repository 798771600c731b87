/*
 * Supplies tolerance-based comparisons, truncation and rounding for floating-point numbers, a few
 * array and point helpers, and a float-to-double conversion. A second type, WriterExtension,
 * writes strings and numeric lists to a BinaryWriter as length-prefixed records and reads them
 * back. Each Write method has a matching Read method that expects the same record type at the same
 * stream position.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using DALTEDOR.Entities.Items;

namespace System
{
    public static class SystemTypesExtensions
    {
        private static double DecimalMaxValue { get; } = 79228162514264337593543950335d;
        private static double DecimalMinValue { get; } = -79228162514264337593543950335d;
        /// <summary>
        /// The comparison is strict, so a value exactly equal to the tolerance counts as non-zero;
        /// the float overload widens to double and uses the same 1e-10 default.
        /// </summary>
        public static bool IsZero(this double number, double tolerance = 1e-10) { return Math.Abs(number) < tolerance; }
        public static bool IsNotZero(this double number, double tolerance = 1e-10) { return !IsZero(number, tolerance); }
        public static bool IsZero(this float number, double tolerance = 1e-10) { return Math.Abs(number) < tolerance; }
        public static bool IsNotZero(this float number, double tolerance = 1e-10) { return !IsZero(number, tolerance); }

        public static bool IsZero(this decimal number, decimal tolerance = 0.0000000001M) { return Math.Abs(number) < tolerance; }
        public static bool IsNotZero(this decimal number, decimal tolerance = 0.0000000001M) { return !IsZero(number, tolerance); }

        public static bool IsEqual(this double number, double number2, double tolerance = 1e-10) { return Math.Abs(number2 - number) < tolerance; }
        public static bool IsNotEqual(this double number, double number2, double tolerance = 1e-10) { return !IsEqual(number, number2, tolerance); }
        /// <summary>
        /// Relative difference measured against the first argument, in percent: 100 and 100.00005
        /// differ by 0.00005 %, below the 0.0001 default, so true. A zero first argument cannot be
        /// divided by, so it is equal only to another zero.
        /// </summary>
        public static bool IsEqualPercents(this float number, float number2, double percentTolerance = 0.0001) 
        {if (number.IsZero() && number2.IsZero()) return true;
            if (number.IsZero() && number2.IsNotZero()) return false;
            return Math.Abs((number2 - number) / number)*100f < percentTolerance; 
        }
        public static bool IsEqualPercents(this double number, double number2, double percentTolerance = 0.0001)
        {
            if (number.IsZero() && number2.IsZero()) return true;
            if (number.IsZero() && number2.IsNotZero()) return false;
            return Math.Abs((number2 - number) / number) * 100d < percentTolerance;
        }
        public static bool IsEqual(this float number, float number2, double tolerance = 1e-10) { return Math.Abs(number2 - number) < tolerance; }
        public static bool IsNotEqual(this float number, float number2, double tolerance = 1e-10) { return !IsEqual(number, number2, tolerance); }
        public static bool IsNotEqual(this float? number, float? number2, double tolerance = 1e-10)
        {
            // Two nulls are equal; once that case is gone, the second test is true whenever
            // exactly one side is null.
            if (number == null && number2 == null) return false;
            if (number != null && number2 == null || number == null) return true;
            return !IsEqual((float)number, (float)number2, tolerance);
        }
        //Check that number is not infinity or NaN value
        public static bool IsValue(this float value)
        {
            return !(float.IsNaN(value) || float.IsInfinity(value));
        }
        public static bool IsValue(this double value)
        {
            return !(double.IsNaN(value) || double.IsInfinity(value));
        }

        

        public static float Truncate(this float value, int digits)
        {
            // NaN and infinity pass through unchanged, and digits are clamped to 0..10. The result
            // is cut toward zero, so 2.789 with 2 digits gives 2.78 and -2.789 gives -2.78.
            if (!value.IsValue()) return value;
            digits = Math.Min(digits, 10);
            if (digits < 0) digits = 0;
            // The extremes are returned as they are because multiplying them by the multiplier
            // would overflow to infinity.
            if (value.IsEqual(float.MaxValue) || value.IsEqual(float.MinValue)) return value;
            long multiplier = (long) Math.Pow(10, digits);
            var result = (float) (Math.Truncate(multiplier*value)/multiplier);
            return result;
        }
        public static double Truncate(this double value, int digits)
        {
            if (!value.IsValue()) return value;
            digits = Math.Min(digits, 10);
            if (digits < 0) digits = 0;
            if (value.IsEqual(double.MaxValue) || value.IsEqual(double.MinValue)) return value;
            long multiplier = (long)Math.Pow(10, digits);
            var result = (Math.Truncate(multiplier * value) / multiplier);
            return result;
        }

        /// <summary>
        /// Math.Round defaults to rounding half to even, so 2.5 with 0 digits gives 2.
        /// </summary>
        public static double Round(this double value, int digits = 6)
        {
            return Math.Round(value, digits);
        }
        public static float Round(this float value, int digits)
        {
            // Formats the widened value with a fixed number of decimals and parses that text back;
            // formatting and parsing both use the current culture, so the decimal separator
            // agrees.
            return Convert.ToSingle(((double)value).ToString($"F{digits}"));
        }


        /// <summary>
        /// Scans row by row and stops at the first match; an array with no rows or columns gives
        /// false.
        /// </summary>
        public static bool ContainsItem(this int[,] array, int inputValue)
        {
            var rows = array.GetLength(0);
            var columns = array.GetLength(1);

            for (var i = 0; i < rows; i++)
            {
                for (var j = 0; j < columns; j++)
                {
                    if (array[i,j] == inputValue) return true;

                }
            }

            return false;
        }

        public static bool IsCoordinatesEqual(this Drawing.PointF p , Drawing.PointF point)
        {
            // Euclidean distance below 1e-6; Drawing here resolves to System.Drawing because the
            // class is inside namespace System.
            var distance = Math.Sqrt(Math.Pow(p.X - point.X, 2) + Math.Pow(p.Y - point.Y, 2));
            return distance.IsZero(1e-6);
        }

        public static double ToDouble(this float value)
        {
            if (value.IsValue())
            {
                // Going through decimal keeps only the digits a float reliably holds, so 0.1f
                // becomes 0.1 rather than 0.100000001490116; floats beyond the decimal range go
                // through their string form instead.
                if (value < DecimalMaxValue && value > DecimalMinValue)
                {
                    return Convert.ToDouble(Convert.ToDecimal(value));
                }
                else return double.Parse(value.ToString());
            }
            return value;
        }
    }
}

namespace System
{
    public static class WriterExtension
    {
        
        /// <summary>
        /// Writes the UTF-32 byte count as an Int32 and then the bytes, four per code point: "ab"
        /// gives 8 and then 8 bytes. Null is written as count 0, so it reads back as an empty
        /// string; read it only with ReadStringS, not BinaryReader.ReadString.
        /// </summary>
        public static void WriteString(this BinaryWriter binaryWriter, string value)
        {
            if(value != null)
            {
                var bytes = Encoding.UTF32.GetBytes(value);
                binaryWriter.Write(bytes.Length);
                binaryWriter.Write(bytes);
            }
            else
            {
                binaryWriter.Write(0);
            }
        }

        public static string ReadStringS(this BinaryReader binaryReader)
        {
            var bytesCount = binaryReader.ReadInt32();
            // A zero or negative count reads nothing more and returns an empty string.
            if (bytesCount <= 0) return "";
            var bytes = binaryReader.ReadBytes(bytesCount);
            return Encoding.UTF32.GetString(bytes);
        }

        public static void WriteIntList(this BinaryWriter binaryWriter, IList<int>value)
        {
            // Count first, then each element; null is written as count 0 and so reads back as an
            // empty list, not null.
            if (value != null)
            {
                binaryWriter.Write(value.Count);
                for (int i=0;i<=value.Count-1;i++)
                {
                    binaryWriter.Write(value[i]);
                }
            }
            else
            {
                binaryWriter.Write(0);
            }
        }

        public static void WriteDoubleList(this BinaryWriter binaryWriter, IList<double> value)
        {
            if (value != null)
            {
                binaryWriter.Write(value.Count);
                for (int i = 0; i <= value.Count - 1; i++)
                {
                    binaryWriter.Write(value[i]);
                }
            }
            else
            {
                binaryWriter.Write(0);
            }
        }
        public static void WriteFloatList(this BinaryWriter binaryWriter, IList<float> value)
        {
            if (value != null)
            {
                binaryWriter.Write(value.Count);
                for (int i = 0; i <= value.Count - 1; i++)
                {
                    binaryWriter.Write(value[i]);
                }
            }
            else
            {
                binaryWriter.Write(0);
            }
        }

        public static List<int>ReadIntList(this BinaryReader binaryReader)
        {
            var result = new List<int>();
            // A zero or negative size leaves the loop unrun and returns an empty list.
            var size = binaryReader.ReadInt32();
            for (int i = 0; i < size; i++)
            {
                    result.Add(binaryReader.ReadInt32());
            }
            return result;
        }

        public static List<double> ReadDoubleList(this BinaryReader binaryReader)
        {
            var result = new List<double>();
            var size = binaryReader.ReadInt32();
            for (int i = 0; i < size; i++)
            {
                result.Add(binaryReader.ReadDouble());
            }
            return result;
        }

        public static List<float> ReadFloatList(this BinaryReader binaryReader)
        {
            var result = new List<float>();
            var size = binaryReader.ReadInt32();
            for (int i = 0; i < size; i++)
            {
                result.Add(binaryReader.ReadSingle());
            }
            return result;
        }
    }
}
