/*
 * Extension helpers for numeric sequences, arrays, lists, dictionaries, strings and booleans.
 * Minimum, Maximum and AbsoluteMaximum return 0 on empty input instead of throwing. The clone
 * helpers make shallow copies, except CloneArray1Level, which calls Clone on each element. The
 * set-style helpers hash one list and lazily filter another. The string helpers strip, quote or
 * measure text, and measuring goes through GDI+.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace SharedResources
{
    public static class Extention
    {
        public static float Minimum(this IEnumerable<float> values)
        {
            // If the input is already a float array it is reused, so a lazy sequence is enumerated
            // only once across Any and Min.
            var floats = values as float[] ?? values.ToArray();

            // Empty input gives 0 instead of the exception Min throws, so a caller cannot tell
            // empty input from a true minimum of 0.
            return !floats.Any() ? 0 : floats.Min();
        }

        public static float Maximum(this IEnumerable<float> values)
        {
            var floats = values as float[] ?? values.ToArray();

            return !floats.Any() ? 0 : floats.Max();
        }

        /// <summary>
        /// Keeps the element with the largest magnitude but returns it with its sign. For {3, -7,
        /// 5} the result is -7. The comparison is strict, so among equal magnitudes the first one
        /// seen wins. Empty input returns 0.
        /// </summary>
        public static float AbsoluteMaximum(this IEnumerable<float> values)
        {
            var max = 0f;
            foreach (var value in values)
            {
                if (Math.Abs(max) < Math.Abs(value))
                    max = value;
            }

            return max;
        }

        public static double AbsoluteMaximum(this IEnumerable<double> values)
        {
            var max = 0d;

            // NaN is never picked, because any comparison with NaN is false.
            foreach (var value in values)
            {
                if (Math.Abs(max) < Math.Abs(value))
                    max = value;
            }

            return max;
        }

        public static T[] CloneArray<T>(this T[] values)
        {
            var clone = new T[values.Length];
            // Array.Copy copies element values, so reference-type elements are shared with the
            // source array.
            Array.Copy(values, clone, values.Length);
            return clone;
        }

        public static T[,] Clone2DArray<T>(this T[,] values)
        {
            // Copies cell by cell into a new array with the same dimensions; like CloneArray, this
            // is a shallow copy.
            var clone = new T[values.GetLength(0), values.GetLength(1)];
            for (var i = 0; i < values.GetLength(0); i++)
                for (var j = 0; j < values.GetLength(1); j++)
                {
                    clone[i, j] = values[i, j];
                }

            return clone;
        }


        public static Dictionary<TKey, TValue> Clone<TKey, TValue>(
            this Dictionary<TKey, TValue> dictionary)
        {
            // The new dictionary uses the default key comparer, not the source dictionary's
            // comparer.
            var result = new Dictionary<TKey, TValue>();
            foreach (var pair in dictionary)
                result.Add(pair.Key, pair.Value);
            return result;
        }

        public static T[] CloneArray1Level<T>(this T[] values) where T : ICloneable
        {
            // Each element's Clone result is cast back to T, so a null element throws a
            // NullReferenceException here.
            var cloned = values.Select(item => (T)item.Clone()).ToArray();
            return cloned;
        }

        public static List<T> CloneList<T>(this List<T> values)
        {
            var cloned = new List<T>();
            cloned.AddRange(values);
            return cloned;
        }

        public static IEnumerable<int> IntersectWith(this IList<int> sourceArray, IList<int> inputArray)
        {
            // Hashes the smaller list and scans the larger one, so order and duplicates come from
            // the scanned list. For source {2,2,9,1} and input {2}, the result is {2,2}. For
            // source {1,2,2} and input {2,3,4,5}, it is {2}.
            if (sourceArray.Count < inputArray.Count)
            {
                var temp = new HashSet<int>(sourceArray);
                // The Where is lazy: the result is computed on enumeration, and later edits to the
                // scanned list show up then.
                return inputArray.Where(id => temp.Contains(id));
            }
            else
            {
                var temp = new HashSet<int>(inputArray);
                return sourceArray.Where(id => temp.Contains(id));
            }
        }

        public static IEnumerable<int> ExcludeItems(this IList<int> sourceArray, IList<int> inputArray)
        {
            // Every occurrence of any value in inputArray is dropped. The remaining source items
            // keep their order and duplicates, and evaluation is lazy.
            var temp = new HashSet<int>(inputArray);
            return sourceArray.Where(id => !temp.Contains(id));
        }

        public static bool IsEqual(this IList<int> sourceArray, IList<int> inputArray)
        {
            // The comparison is position by position, so order matters; lists of different lengths
            // are never equal.
            if (sourceArray.Count == inputArray.Count)
            {
                return !sourceArray.Where((t, i) => t != inputArray[i]).Any();
            }

            return false;
        }

        public static bool IsEqual(this IList<double> sourceArray, IList<double> inputArray, double tolerance = 1e-10)
        {
            if (sourceArray.Count == inputArray.Count)
            {
                // Two values match when they differ by less than tolerance. With the default
                // 1e-10, 1.0 and 1.00000000005 are equal. A NaN on either side makes the pair
                // unequal.
                return !sourceArray.Where((t, i) => !IsEqual(t, inputArray[i], tolerance)).Any();
            }

            return false;
        }

        public static bool IsEqual(this IList<float> sourceArray, IList<float> inputArray)
        {
            // A null inputArray makes this lifted comparison false, so the method returns false
            // instead of throwing.
            if (sourceArray.Count == inputArray?.Count)
            {
                return !sourceArray.Where((t, i) => !IsEqual(t, inputArray[i])).Any();
            }

            return false;
        }

        private static bool IsEqual(this double number, double number2, double tolerance = 1e-10) => Math.Abs(number2 - number) < tolerance;

        /// <summary>
        /// Floats near 1.0 that differ at all differ by about 1.2e-7 or more, so at that magnitude
        /// the 1e-10 tolerance works as exact equality.
        /// </summary>
        private static bool IsEqual(this float number, float number2, double tolerance = 1e-10) => Math.Abs(number2 - number) < tolerance;

        public static bool ContainsItem(this IList<int> sourceArray, int input)
        {
            // Builds a whole HashSet for one lookup, so each call costs time linear in the list
            // length.
            var temp = new HashSet<int>(sourceArray);
            
            return temp.Contains(input);
        }

        public static double[] Round(this double[] sourceArray, int digits = 6)
        {
            // Rounds in place and returns the same array, so the caller's array changes.
            // Math.Round's default midpoint rule rounds halves to even.
            for (int i = 0; i < sourceArray.Length; i++)
                sourceArray[i] = Math.Round(sourceArray[i], digits);

            return sourceArray;
        }

        public static T[] GetArray<T>(this T number)
        {
            return new[] { number };
        }

        public static float[] ConvertToFloat(this double[] doubleArray)
        {
            var floatArray = new float[doubleArray.Length];
            for (int i = 0; i < doubleArray.Length; i++)
            {
                double value = doubleArray[i];
                // Clamping runs before the cast, so 1e39 becomes about 3.4028235e38 instead of
                // infinity. Infinities also hit this clamp first and end as plus or minus
                // float.MaxValue. NaN passes through as NaN.
                if (value > 3.4028234663852886E+38)
                    value = 3.4028234663852886E+38;
                if (value < -3.4028234663852886E+38)
                    value = -3.4028234663852886E+38;
                if (double.IsNaN(value))
                    value = double.NaN;
                if (double.IsPositiveInfinity(value))
                    value = double.PositiveInfinity;
                if (double.IsNegativeInfinity(value))
                    value = double.NegativeInfinity;
                floatArray[i] = (float)value;
            }

            return floatArray;
        }

        public static double[] ConvertToDouble(this float[] floatArray)
        {
            return floatArray.Select(value => (double)value).ToArray();
        }

        public static List<T> GetList<T>(this T number)
        {
            return new List<T>() { number };
        }

        public static string RemoveSpecialCharacters(this string value)
        {
            // Drops every character outside ASCII letters and digits, including spaces and
            // accented letters. For example, "a-b c_é1" becomes "abc1".
            return Regex.Replace(value, "[^0-9a-zA-Z]+", "");
        }

        public static string RemoveWhitespaces(this string value)
        {
            // Only the plain space is removed; tabs and line breaks stay.
            return value.Replace(" ", string.Empty);
        }

        public static string EncloseInQuotes(this string value)
        {
            // Quote characters already inside value are not escaped.
            return "\"" + value + "\"";
        }

        public static string ToYesNoString(this bool value)
        {
            return value ? "Yes" : "No";
        }

        public static string ToYesNoString(this bool? value)
        {
            // Null maps to an empty string, so an unset tri-state value shows as blank.
            if (!value.HasValue) return "";

            return value == true ? "Yes" : "No";
        }

        public static SizeF GetLengthInPixels(this string value, Font font)
        {
            // A null font returns an empty SizeF, 0 by 0, without measuring.
            if (font == null)
                return new SizeF();
            // Measures on a Graphics made from a 1x1 bitmap, so no control or window is needed.
            using (Graphics graphics = Graphics.FromImage(new Bitmap(1, 1)))
                return graphics.MeasureString(text: value, font: font);
        }
    }
}
