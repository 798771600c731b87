/*
 * Validates numeric text typed into the UI, parsing it into an int or double passed by reference
 * and reporting problems in an error MessageBox titled with the program name. IsNumberPositive
 * builds on ParseTextToNumber and adds an empty-value message and a greater-than-zero rule.
 * ConvertTextToNumber is a separate double parser whose messages appear only when a field name is
 * given.
 */
using SharedResources.Properties;
using System.Windows;
using System.Windows.Controls;

namespace Entities
{
    public static class NumberValidator
    {
        /// <summary>
        /// Returns true only for text that parses and is above zero. For example, "12" sets number
        /// to 12 and passes, and "0" or "-3" parse but then fail with the NumberPositive message.
        /// "abc" fails inside ParseTextToNumber with its format message, and TryParse leaves number
        /// at 0.
        /// </summary>
        public static bool IsNumberPositive(string sourceText, ref int number, string targetName, bool checkEmpty = false)
        {
            var result = ParseTextToNumber(sourceText, ref number, targetName);
            // Empty text arrives here with no message shown, because ParseTextToNumber returns
            // false before parsing. With checkEmpty the empty-value message is added; otherwise
            // the method just returns false and number keeps its previous value.
            if (!result && checkEmpty && string.IsNullOrEmpty(sourceText))
            {
                if (targetName != "")
                {
                    MessageBox.Show(string.Format(Resources.ValueIsEmpty, targetName), Resources.DraviRenProgram,
                    MessageBoxButton.OK, MessageBoxImage.Error);
                }
                return false;
            }
            if (!result) return false;
            if (number <= 0)
            {
                MessageBox.Show(string.Format(Resources.NumberPositive, targetName), Resources.DraviRenProgram,
                    MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same rules as the int overload, for doubles parsed with the current culture.
        /// </summary>
        public static bool IsNumberPositive(string sourceText, ref double number, string targetName, bool checkEmpty = false)
        {
            var result = ParseTextToNumber(sourceText, ref number, targetName);

            if (!result && checkEmpty && string.IsNullOrEmpty(sourceText))
            {
                if (targetName != "")
                {
                    MessageBox.Show(string.Format(Resources.ValueIsEmpty, targetName), Resources.DraviRenProgram,
                    MessageBoxButton.OK, MessageBoxImage.Error);
                }
                return false;
            }

            if (!result) return false;
            if (number <= 0)
            {
                MessageBox.Show(string.Format(Resources.NumberPositive, targetName), Resources.DraviRenProgram,
                    MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Empty text returns false silently and leaves target unchanged. Unparsable text shows the
        /// format message prefixed by targetName, and TryParse has already reset target to 0.
        /// </summary>
        public static bool ParseTextToNumber(string source, ref int target, string targetName, bool showMessageBox = true)
        {
            if (source.Length <= 0) return false;
            if (int.TryParse(source, out target))
            {
                return true;
            }

            MessageBox.Show(targetName + " " + Resources.InvalidNumberFormat, Resources.DraviRenProgram, MessageBoxButton.OK, MessageBoxImage.Error);
            return false;
        }

        public static bool ParseTextToNumber(string source, ref double target, string targetName, bool showMessageBox = true)
        {
            if (source.Length <= 0) return false;
            if (double.TryParse(source, out target))
            {
                return true;
            }

            MessageBox.Show(targetName + " " + Resources.InvalidNumberFormat, Resources.DraviRenProgram, MessageBoxButton.OK, MessageBoxImage.Error);
            return false;
        }

        /// <summary>
        /// Unlike ParseTextToNumber, null input returns false. Both the format message and the
        /// empty-value message are suppressed when fieldName is empty, so callers can validate
        /// quietly.
        /// </summary>
        public static bool ConvertTextToNumber(string source, ref double target, string fieldName = "")
        {
            if (source == null) return false;
            if (source.Length > 0)
            {
                if (double.TryParse(source, out target))
                {
                    return true;
                }

                if (fieldName != "")
                {
                    MessageBox.Show(fieldName + " " + Resources.InvalidNumberFormat, Resources.DraviRenProgram, MessageBoxButton.OK, MessageBoxImage.Error);
                }

                return false;
            }
            if (fieldName != "")
            {
                MessageBox.Show(string.Format(Resources.ValueIsEmpty, fieldName), Resources.DraviRenProgram, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return false;
        }
    }
}
