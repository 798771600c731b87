/*
 * Reads clipboard text as a list of lines, which can also be split into tab-separated cells or
 * filtered of blank lines; both variants build on GetClipboardLines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace SharedResources {
    public static class ClipboardWrapper {
        public static List<string> GetClipboardLines() {
            string clbTxt = Clipboard.GetText();

            // Splits only on Environment.NewLine, so a lone line feed stays inside a line.
            List<string> lines = clbTxt.Split(new string[] { Environment.NewLine }, StringSplitOptions.None).ToList();

            if (!lines.Any())
                return lines;

            // Drops trailing blank lines, such as the one left by a final newline. Blank lines
            // between other lines are kept.
            while (lines.Any() && string.IsNullOrWhiteSpace(lines.Last())) {
                lines.RemoveAt(lines.Count - 1);
            }
            return lines;
        }

        public static string[][] GetClipboardLinesMultiDimensional() {
            string[][] clbLinesSplited =
                GetClipboardLines().Select(line => line.Split('\t').ToArray()).ToArray();
            return clbLinesSplited;
        }

        public static List<string> GetClipboardLinesWithoutEmpty() {
            List<string> lines = GetClipboardLines();
            lines.RemoveAll(string.IsNullOrWhiteSpace);
            return lines;
        }
    }
}
