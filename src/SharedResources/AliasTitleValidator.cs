/*
 * Checks user-entered alias and title text against a set of allowed characters, optionally showing
 * warnings, and builds replacement names. IsCorrectInput runs three checks in order (blank,
 * spaces, disallowed characters) and stops at the first failure. IsAliasCorrectInput and
 * IsTitleCorrectInput call it with a fixed field name and their own extra characters. The
 * character check and ReplaceForCorrect share the negated regex class built by AllowedChars, so a
 * match means an offending character. The other helpers pick an unused numbered name, ask whether
 * to use a default title, or add a copy suffix.
 */
using SharedResources.Message;
using SharedResources.Properties;
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace SharedResources {
    public class AliasTitleValidator {
        /// <summary>
        /// Recursively tries the title plus a number, then the next number, until the predicate
        /// says the name is free. For example, "Item" with "Item1" taken returns "Item2". The bare
        /// title itself is never returned.
        /// </summary>
        public static string GetFreeNameWithIncrement(Predicate<string> isTitleExistAction, string title, int number = 1) {
            string newTitle = title + number;
            if (isTitleExistAction(newTitle)) {
                number++;
                return GetFreeNameWithIncrement(isTitleExistAction, title, number);
            } else
                return newTitle;
        }

        public static bool IsCorrectInput(string text, string feildTitle, bool spaceAllowed, bool showErrorMsg, string allowedCharacters = "") {
            // The blank check runs first so the later checks never call Contains or a regex on
            // null. Whitespace-only text does not count as blank here.
            if (IsBlank(text, feildTitle, showErrorMsg))
                return false;
            return IsSpacesCorrect(text, feildTitle, spaceAllowed, showErrorMsg) &&
                IsAlphaNumericUnderscoreCorrect(text, feildTitle, spaceAllowed, showErrorMsg, allowedCharacters);
        }

        private static bool IsBlank(string text, string feildTitle, bool showErrorMsg) {
            if (!string.IsNullOrEmpty(text))
                return false;

            if (showErrorMsg) {
                Msg.Warning(string.Format(Resources.ObjectCanNotBeBlank, feildTitle), true);
            }
            return true;
        }

        private static bool IsSpacesCorrect(string text, string feildTitle, bool spaceAllowed, bool showErrorMsg) {
            if (spaceAllowed) {
                return true;
            } else if (!text.Contains(" ")) {
                return true;
            } else {
                if (showErrorMsg) {
                    Msg.Warning(string.Format(Resources.ObjectAllowedChars, feildTitle), true);
                }
                return false;
            }
        }

        private static bool IsAlphaNumericUnderscoreCorrect(string text, string feildTitle, bool spaceAllowed, bool showErrorMsg, string allowedCharacters = "") {
            string allowedChars = AllowedChars(spaceAllowed, allowedCharacters);
            Regex rgx = new Regex(allowedChars);
            // IsMatch succeeds when any single character falls outside the allowed set, so a match
            // means the input is invalid.
            if (rgx.IsMatch(text)) {
                if (showErrorMsg) {
                    string msg = string.Format(Resources.ObjectOnlyLettersDigitsUnderscore, feildTitle);
                    if (allowedCharacters.Length > 0) {
                        msg += ", " + allowedCharacters;
                    }

                    Msg.Warning(msg, true);
                }
                return false;
            }
            return true;
        }

        private static string AllowedChars(bool spaceAllowed, string allowedCharacters = "") {
            // Extra characters are inserted into the class as given. For titles this yields
            // [^a-zA-Z0-9_ ,_()-], where the trailing hyphen is literal.
            string allowedChars = @"[^a-zA-Z0-9_" + allowedCharacters + "]";
            if (spaceAllowed) {
                allowedChars = @"[^a-zA-Z0-9_ " + allowedCharacters + "]";
            }
            return allowedChars;
        }

        public static string ReplaceForCorrect(string text, bool spaceAllowed = false) {
            // Uses only the base set, so characters that titles allow as extras, such as
            // parentheses, are stripped as well.
            string allowedChars = AllowedChars(spaceAllowed);
            Regex rgx = new Regex(allowedChars);
            return rgx.Replace(text, "");
        }

        public static bool IsAliasCorrectInput(string text, bool showErrorMsg = false) {
            if (IsCorrectInput(text, "Alias", spaceAllowed: false, showErrorMsg))
                if (int.TryParse(text, out int n)) {
                    if (showErrorMsg) {
                        Msg.Warning(Resources.AliasCanCannotContainOnlyNumbers, true);
                    }
                    return false;
                } else
                    return true;

            else
                return false;
        }

        public static bool IsTitleCorrectInput(string text, bool showErrorMsg = false, string allowedCharacters = ",_()-") {
            return IsCorrectInput(text, "Title", true, showErrorMsg, allowedCharacters);
        }

        public static bool AskToSetDefaultTitle(string defaultText, string fieldTitle) {
            // With no default to offer, it warns and returns false without asking.
            if (string.IsNullOrEmpty(defaultText)) {
                Msg.Warning(string.Format(Resources.ObjectCanNotBeBlank, fieldTitle), true);
                return false;
            } else {
                string msg = fieldTitle + " " + Resources.CanNotBeBlank + ".\nSet default " + fieldTitle + " (\"" + defaultText + "\")?";
                // Returns true only if the user answers Yes in the dialog.
                return MessageBox.Show(msg, Resources.DraviRenProgram, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
            }
        }

        public static string GetCopyTitle(string title) {
            return title + " " + Resources.Copy;
        }
    }
}
