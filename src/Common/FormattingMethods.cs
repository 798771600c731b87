/*
 * Joins strings into one tab-separated line, with the first one left-aligned and the rest
 * right-aligned in padValue columns: ["ab", "1"] with 4 gives "ab  \t   1\t".
 */
namespace Common
{
    public static class FormattingMethods
    {
        public static string CombineStringArrayWithPadding(string[] values, int padValue)
        {
            string text = "";

            text += values[0].PadRight(padValue) + "\t";

            for (int ii = 1; ii < values.Length; ++ii)
            {
                var value = values[ii];
                text += value.PadLeft(padValue) + "\t";
            }

            return text;
        }
    }
}
