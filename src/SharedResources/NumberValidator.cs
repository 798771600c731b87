/*
 * Validates numeric user input from text boxes, grid cells and plain strings. Parsed values go out
 * through ref parameters, and problems are reported through Message.Msg.Errors. Text-box overloads
 * delegate to the string parsers; on failure they focus the box and select all its text so the
 * user can retype. The double and float parsers, and the ConvertTextToNumber int overload, first
 * swap the separator the current culture does not use for the one it does, so "1,5" and "1.5" both
 * parse. IsNumberPositive, GetNumberPositive and IsNumberNotNegative test the sign only after a
 * successful parse.
 */
using System;
using System.Windows.Forms;
using System.Globalization;
using SharedResources.Properties;
using SharedResources.Message;

namespace SharedResources
{
    public class NumberValidator
    {
        /// <summary>
        /// Returns the decimal separator based on the current system settings
        /// </summary>
        /// <returns></returns>
        private static string GetSeparator()
        {
            // Read from the current thread's culture on every call, so a culture change takes
            // effect immediately.
            return NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
        }

        private static string GetWrongSeparator()
        {
            // Returns "," when the culture uses "." and returns "." for any other separator.
            return GetSeparator() == "." ? "," : ".";
        }

        /// <summary>
        /// Parses the text field into a double
        /// Writes to the parameter target and returns result
        /// </summary>
        /// <param name="source">The source TextBox</param>
        /// <param name="target">Place where input will be written to</param>
        /// <param name="targetName">The name of the TextBox</param>
        /// <returns>True if successful</returns>
        public static bool ParseTextFieldToNumber(TextBox source, ref double target, string targetName, bool showMessageBox = true)
        {
            // On failure the box is focused and its text selected. An empty box also fails here,
            // with no message, because the string parser returns false silently on empty text.
            if (!ParseTextToNumber(source.Text, ref target, targetName, showMessageBox))
            {
                source.Focus();
                source.Select(0, source.Text.Length);
                return false;
            }
            return true;
        }

        public static bool ParseTextFieldToNumber(TextBox source, ref float target, string targetName, bool showMessageBox = true)
        {
            // Float counterpart with the same focus-and-select behaviour on failure.
            if (!ParseTextToNumber(source.Text, ref target, targetName, showMessageBox))
            {
                source.Focus();
                source.Select(0, source.Text.Length);
                return false;
            }
            return true;
        }

        /// <summary>
        ///     Parses the text into a double and returns the result.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        /// <param name="targetName"></param>
        /// <param name="showMessageBox"></param>
        /// <returns></returns>
        public static bool ParseTextToNumber(string source, ref double target, string targetName, bool showMessageBox = true)
        {
            // The swap runs before the empty check, so source must not be null. It also changes
            // grouping separators: under en-US, "1,234.5" becomes "1.234.5", which then fails to
            // parse.
            CorrectNumberSeparator(ref source);

            if (source.Length > 0)
            {
                // NumberStyles.Any also accepts grouping separators, the culture's currency
                // symbol, parentheses for negatives, and exponents.
                if (!double.TryParse(
                         source,
                         NumberStyles.Any, CultureInfo.CurrentCulture, out target))
                {
                    // A parse failure reports the field name plus the resource text, passes
                    // showMessageBox on to Msg.Errors, and falls through to the final false.
                    Message.Msg.Errors(targetName + " " + Resources.InvalidNumberFormat, showMessageBox);
                }
                else
                {
                    return true;
                }
            }
            else
            {
                // Empty text fails silently, with no message.
                return false;
            }

            return false;
        }

        public static bool ParseTextToNumber(string source, ref float target, string targetName, bool showMessageBox = true)
        {
            CorrectNumberSeparator(ref source);

            if (source.Length > 0)
            {
                // Same parsing rules as the double version; values beyond the float range fail to
                // parse.
                if (!float.TryParse(
                         source,
                         NumberStyles.Any, CultureInfo.CurrentCulture, out target))
                {
                    Message.Msg.Errors(targetName + " " + Resources.InvalidNumberFormat, showMessageBox);
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return false;
            }

            return false;
        }

        public static void CorrectNumberSeparator(ref string source)
        {
            // Every occurrence of the other separator is replaced. A null source throws from
            // Contains.
            var sep = GetSeparator();
            var ws = GetWrongSeparator();

            if (source.Contains(ws))
            {
                source = source.Replace(ws, sep);
            }
        }

        /// <summary>
        ///     Parses the text into an integer and returns the result.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        /// <param name="targetName"></param>
        /// <param name="showMessageBox"></param>
        /// <returns></returns>
        public static bool ParseTextToNumber(string source, ref int target, string targetName,
            bool showMessageBox = true)
        {
            // The int parser does no separator swap and uses int.TryParse's default integer style,
            // so "1.0" and "1,000" both fail. A null source throws on Length.
            if (source.Length > 0)
            {
                if (!int.TryParse(source, out target))
                {
                    Message.Msg.Errors(targetName + " " + Resources.InvalidNumberFormat, showMessageBox);
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return false;
            }

            return false;
        }

        public static bool ParseTextFieldToNumber(TextBox source, ref int target, string targetName)
        {
            // Unlike the double and float box overloads, this one checks for a null box and throws
            // Error_SourceIsNothing. Its Msg.Errors call passes no showMessageBox flag, and empty
            // text returns false with no message and no focus change.
            if (source != null)
            {
                if (source.Text.Length > 0)
                {
                    if (!int.TryParse(source.Text, out target))
                    {
                        Message.Msg.Errors(targetName + " " + Resources.InvalidNumberFormat);
                        source.Focus();
                        source.Select(0, source.Text.Length);
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                throw new Exception(Resources.Error_SourceIsNothing);
            }

            return false;
        }

        public static bool IsTextFieldEmpty(TextBox source, ref string target, string targetName)
        {
            if (source == null)
                throw new Exception(Resources.Error_SourceIsNothing);

            // The sense is inverted: the method returns true when the box is empty, after
            // reporting ValueIsEmpty and focusing it. It returns false when the box has text,
            // which is copied to target. Whitespace-only text counts as non-empty.
            if (source.Text.Length > 0)
            {
                target = source.Text;
                return false;
            }
            else
            {
                Message.Msg.Errors(string.Format(Resources.ValueIsEmpty, targetName));
                source.Focus();
                source.Select(0, source.Text.Length);
                return true;
            }
        }

        public static bool IsValid(string source, ref double target)
        {
            // No separator swap and no messages. Null or empty text returns false and leaves
            // target unchanged, because TryParse is never reached.
            if (source == null) return false;

            return source.Length > 0 && double.TryParse(source, out target);
        }

        public static bool IsValid(string source, ref int target)
        {
            if (source == null) return false;

            return source.Length > 0 && int.TryParse(source, out target);
        }

        public static bool ConvertTextToNumber(string source, ref double target, string fieldName = "", bool showMessageBox = true, bool showMessageBoxOnNullSource = false)
        {
            // Null text is reported only when showMessageBoxOnNullSource is set. Every message in
            // this method also needs a non-empty fieldName.
            if (source == null)
            {
                if (showMessageBoxOnNullSource)
                {
                    if (fieldName != "")
                    {
                        Message.Msg.Errors(string.Format(Resources.ValueIsEmpty, fieldName));
                    }
                }

                return false;
            }

            CorrectNumberSeparator(ref source);

            if (source.Length > 0)
            {
                // double.TryParse's default style is narrower than the NumberStyles.Any used by
                // ParseTextToNumber, so under en-US "$5" fails here but parses there.
                if (double.TryParse(source, out target)) return true;
                if (fieldName != "")
                {
                    Message.Msg.Errors(fieldName + " " + Resources.InvalidNumber, showMessageBox);
                }

                return false;
            }
            else
            {
                // This empty-text message ignores showMessageBox.
                if (fieldName != "")
                {
                    Message.Msg.Errors(string.Format(Resources.ValueIsEmpty, fieldName));
                }

                return false;
            }
        }

        public static bool ConvertTextToNumber(string source, ref float target, string fieldName = "", bool showMessageBox = true, bool showMessageBoxOnNullSource = false)
        {
            // Float counterpart of the double overload, with the same null, empty and invalid
            // message rules.
            if (source == null)
            {
                if (showMessageBoxOnNullSource)
                {
                    if (fieldName != "")
                    {
                        Message.Msg.Errors(string.Format(Resources.ValueIsEmpty, fieldName));
                    }
                }

                return false;
            }

            CorrectNumberSeparator(ref source);
            if (source.Length > 0)
            {
                if (float.TryParse(source, out target)) return true;
                if (fieldName != "")
                {
                    Message.Msg.Errors(fieldName + " " + Resources.InvalidNumber, showMessageBox);
                }

                return false;
            }
            else
            {
                if (fieldName != "")
                {
                    Message.Msg.Errors(string.Format(Resources.ValueIsEmpty, fieldName));
                }

                return false;
            }
        }

        public static bool ConvertTextToNumber(string source, ref int target, string fieldName = "", bool showMessageBox = true, bool showMessageBoxOnNullSource = false)
        {
            if (source == null)
            {
                if (showMessageBoxOnNullSource)
                {
                    if (fieldName != "")
                    {
                        Message.Msg.Errors(string.Format(Resources.ValueIsEmpty, fieldName));
                    }
                }

                return false;
            }

            // Same flow as the double overload. After the swap, any decimal separator still makes
            // int.TryParse fail.
            CorrectNumberSeparator(ref source);
            if (source.Length > 0)
            {
                if (int.TryParse(source, out target)) return true;
                if (fieldName != "")
                {
                    Message.Msg.Errors(fieldName + " " + Resources.InvalidNumber, showMessageBox);
                }

                return false;
            }
            else
            {
                if (fieldName != "")
                {
                    Message.Msg.Errors(string.Format(Resources.ValueIsEmpty, fieldName));
                }

                return false;
            }
        }
        public static bool ConvertTextToNumber(string source, ref int target, string targetName = "")
        {
            // Unlike the five-parameter int overload, this one returns false on null or empty text
            // with no message and does no separator swap.
            if (source == null) return false;
            if (!(source.Length > 0)) return false;

            if (int.TryParse(source, out target))
                return true;
            if (targetName != "")
            {
                Message.Msg.Errors(targetName + " " + Resources.InvalidNumber);
            }

            return false;
        }

        public static bool ConvertCellToNumber(DataGridViewCell cell, ref double result, string fieldName)
        {
            // A null cell or null value returns false with no message. Otherwise the value's
            // ToString, which uses the current culture, goes through ConvertTextToNumber.
            if (cell?.Value == null) return false;

            return ConvertTextToNumber(cell.Value.ToString(), ref result, fieldName, true);
        }

        public static bool IsNumberPositive(TextBox source, ref double number, string targetName)
        {
            // The double box parser fails silently on an empty box, so only invalid text and
            // non-positive numbers raise messages. Zero is rejected.
            bool ret = ParseTextFieldToNumber(source, ref number, targetName, true);
            if (!ret)
            {
                return false;
            }

            if (number > 0)
            {
                return true;
            }

            Message.Msg.Errors(string.Format(Resources.NumberPositive, targetName));
            source.Focus();
            source.Select(0, source.Text.Length);
            return false;
        }

        public static bool IsNumberPositive(string sourceText, ref double number, string targetName, bool showMessageBox = true, bool printMessage = true, bool checkEmpty = false)
        {

            // A null sourceText throws inside the parser's separator swap before checkEmpty is
            // read. So checkEmpty only adds a ValueIsEmpty message for empty text, which the
            // parser otherwise skips.
            if (!ParseTextToNumber(sourceText, ref number, targetName, showMessageBox))
            {
                if (checkEmpty && string.IsNullOrEmpty(sourceText))
                {
                    if (targetName != "")
                    {
                        Message.Msg.Errors(string.Format(Resources.ValueIsEmpty, targetName));
                    }

                    return false;
                }

                return false;
            }

            if (number > 0)
            {
                return true;
            }

            // printMessage controls only the not-positive message; parse errors follow
            // showMessageBox.
            if (printMessage)
            {
                Message.Msg.Errors(string.Format(Resources.NumberPositive, targetName), showMessageBox);
            }

            return false;
        }
        public static bool IsNumberPositive(string sourceText, ref int number, string targetName, bool checkEmpty = false)
        {

            // Goes through the int string parser with showMessageBox at its default. The
            // not-positive message below is always sent.
            if (!ParseTextToNumber(sourceText, ref number, targetName))
            {
                if (checkEmpty && string.IsNullOrEmpty(sourceText))
                {
                    if (targetName != "")
                    {
                        Message.Msg.Errors(string.Format(Resources.ValueIsEmpty, targetName));
                    }

                    return false;
                }

                return false;
            }

            if (number > 0)
            {
                return true;
            }

            Message.Msg.Errors(string.Format(Resources.NumberPositive, targetName));
            return false;
        }
        public static bool IsNumberPositive(TextBox source, ref int number, string targetName)
        {
            // Uses the null-checking int box parser, so a null box throws Error_SourceIsNothing
            // instead of a NullReferenceException.
            bool ret = ParseTextFieldToNumber(source, ref number, targetName);
            if (!ret)
            {
                return false;
            }

            if (number > 0)
            {
                return true;
            }

            Message.Msg.Errors(string.Format(Resources.NumberPositive, targetName));
            source.Focus();
            source.Select(0, source.Text.Length);
            return false;
        }

        public static bool GetNumberPositive(string source, ref int number, string targetName)
        {
            // Like the int IsNumberPositive without checkEmpty: empty text returns false with no
            // message.
            bool ret = ParseTextToNumber(source, ref number, targetName);
            if (!ret)
            {
                return false;
            }

            if (number > 0)
            {
                return true;
            }

            Message.Msg.Errors(string.Format(Resources.NumberPositive, targetName));
            return false;
        }

        public static bool GetNumberPositive(string source, ref double number, string targetName)
        {
            // Double counterpart. Parsing uses the separator swap and NumberStyles.Any, and zero
            // is rejected as not positive.
            bool ret = ParseTextToNumber(source, ref number, targetName);
            if (!ret)
            {
                return false;
            }

            if (number > 0)
            {
                return true;
            }

            Message.Msg.Errors(string.Format(Resources.NumberPositive, targetName));
            return false;
        }

        public static bool IsNumberNotNegative(TextBox source, ref double number, string targetName)
        {
            bool ret = ParseTextFieldToNumber(source, ref number, targetName);
            if (!ret)
            {
                return false;
            }

            // Zero passes and only negatives fail. The message text is built here, not taken from
            // resources.
            if (number >= 0)
            {
                return true;
            }

            // "Value" stands in for the field name when targetName is null or empty.
            string field = string.IsNullOrEmpty(targetName) ? "Value" : targetName;
            Message.Msg.Errors(field + " has to be non-negative");
            source.Focus();
            source.Select(0, source.Text.Length);
            return false;
        }

        public static bool IsNumberNotNegative(TextBox source, ref float number, string targetName)
        {
            bool ret = ParseTextFieldToNumber(source, ref number, targetName);
            if (!ret)
            {
                return false;
            }

            if (number >= 0)
            {
                return true;
            }

            string field = string.IsNullOrEmpty(targetName) ? "Value" : targetName;
            Message.Msg.Errors(field + " has to be non-negative");
            source.Focus();
            source.Select(0, source.Text.Length);
            return false;
        }

        public static bool IsNumberNotNegative(TextBox source, ref int number, string targetName)
        {
            bool ret = ParseTextFieldToNumber(source, ref number, targetName);
            if (!ret)
            {
                return false;
            }

            // For an int, !(number < 0) is the same test as number >= 0.
            if (!(number < 0))
            {
                return true;
            }

            string field = string.IsNullOrEmpty(targetName) ? "Value" : targetName;
            Message.Msg.Errors(field + " has to be non-negative");
            source.Focus();
            source.Select(0, source.Text.Length);
            return false;
        }

        public static bool IsNumberNotNegative(string text, ref double number, string targetName, bool showMessageBox = true)
        {
            // Goes through ConvertTextToNumber, so empty text gets a ValueIsEmpty message when
            // targetName is set. Null text returns false silently, because
            // showMessageBoxOnNullSource keeps its false default.
            bool ret = ConvertTextToNumber(text, ref number, targetName, showMessageBox);
            if (!ret)
            {
                return false;
            }

            if (number >= 0)
            {
                return true;
            }

            string field = string.IsNullOrEmpty(targetName) ? "Value" : targetName;
            Message.Msg.Errors(field + " has to be non-negative", showMessageBox);
            return false;
        }

        public static bool IsNumberNotNegative(string text, ref float number, string targetName, bool showMessageBox = true)
        {
            // Float counterpart with the same message rules as the double string overload.
            bool ret = ConvertTextToNumber(text, ref number, targetName, showMessageBox);
            if (!ret)
            {
                return false;
            }

            if (number >= 0)
            {
                return true;
            }

            string field = string.IsNullOrEmpty(targetName) ? "Value" : targetName;
            Message.Msg.Errors(field + " has to be non-negative", showMessageBox);
            return false;
        }

        public static bool IsNumberNotNegative(string text, ref int number, string targetName, bool showMessageBox = true)
        {
            // Int counterpart. The five-parameter int ConvertTextToNumber applies the separator
            // swap before int.TryParse.
            bool ret = ConvertTextToNumber(text, ref number, targetName, showMessageBox);
            if (!ret)
            {
                return false;
            }

            if (!(number < 0))
            {
                return true;
            }

            string field = string.IsNullOrEmpty(targetName) ? "Value" : targetName;
            Message.Msg.Errors(field + " has to be non-negative", showMessageBox);
            return false;
        }

        /// <summary>
        /// Returns false when the source string is null, empty or parses to zero
        /// </summary>
        /// <param name="source"></param>
        /// <param name="targetName"></param>
        /// <returns></returns>
        public static bool IsNotZeroOrEmpty(string source, string targetName)
        {
            // Null or empty text returns false without parsing.
            if (string.IsNullOrEmpty(source) && string.IsNullOrEmpty(source))
                return false;
            
            double parsedValue = 0;
            // The parser is told not to show a message box. Text that fails to parse counts as
            // non-zero and returns true. Under a "." culture, "0,0" becomes "0.0" and returns
            // false.
            if (ParseTextToNumber(source, ref parsedValue, targetName, false))
            {
                return parsedValue != 0;
            }
            
            return true;
        }

        public static string IsCorrectString(string input)
        {
            // Null or empty input is returned as it is.
            string str = input;
            if (string.IsNullOrEmpty(str))
                return str;
            // Scans from the end so removals do not shift indices still to be visited.
            for (int startIndex = input.Length - 1; startIndex >= 0; --startIndex)
            {
                char c = input[startIndex];
                // Keeps letters, digits, punctuation, separators, symbols and whitespace, so "\t"
                // stays and "\0" goes. Each half of a surrogate pair fails all five tests, so
                // characters such as emoji are removed too.
                if (!char.IsLetterOrDigit(c) && !char.IsPunctuation(c) && !char.IsSeparator(c) && !char.IsSymbol(c) && !char.IsWhiteSpace(c))
                    str = str.Remove(startIndex, 1);
            }
            return str;
        }
    }
}
