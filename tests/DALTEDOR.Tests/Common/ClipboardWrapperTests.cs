/*
 * Tests of reading clipboard text as lines, as nonempty lines, and as tab-split cells.
 */
using System;
using System.Windows.Forms;
using SharedResources;
using Xunit;

namespace DALTEDOR.Tests
{
    public class ClipboardWrapperTests
    {
        [Fact]
        public void LinesComeBackFromTheClipboard()
        {
            string nl = Environment.NewLine;
            Clipboard.SetText("a\tb" + nl + nl + "c" + nl + nl);
            // Trailing empty lines are dropped, but the empty line between text lines is kept.
            Assert.Equal(new[] { "a\tb", "", "c" }, ClipboardWrapper.GetClipboardLines());
            Assert.Equal(new[] { "a\tb", "c" }, ClipboardWrapper.GetClipboardLinesWithoutEmpty());
            var cells = ClipboardWrapper.GetClipboardLinesMultiDimensional();
            Assert.Equal(new[] { "a", "b" }, cells[0]);
            // The cell rows keep the empty line, so index 2 holds the third line, "c".
            Assert.Equal(new[] { "c" }, cells[2]);
        }
    }
}
