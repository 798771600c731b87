/*
 * License kinds with explicit values, plus column-width constants used in text formatting.
 */
namespace Common
{
    public enum LicenseType
    {
        Demo = 0,
        Dongle = 1,
        SingleComputer = 2,
        Trial = 3,
        Floating = 4,
        Educational = 5,
        FloatingServer = 6,
        /// <summary>
        /// Value 7 is skipped; this member follows 6.
        /// </summary>
        FloatingWebClient = 8,
        AnsysInternal = 9,
    }

    public static class FormatingConstants
    {
        public const int FirstTab = 5;

        /// <summary>
        /// A const may refer to one declared later, so this evaluates to +20. As a composite-format
        /// alignment, a positive width right-aligns and a negative width left-aligns.
        /// </summary>
        public const int ColumnSizeRightAlign = -ColumnSizeLeftAlign;
        public const int ColumnSizeLeftAlign = -20;

        public const int TextColumnSizeRightAlign = -TextColumnSizeLeftAlign;
        public const int TextColumnSizeLeftAlign = -30;
    }
}
