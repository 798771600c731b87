/*
 * Holds a six-entry color table for level display and a Reversed flag, with several preset tables
 * to choose from.
 */
using Common;

namespace Entity.View
{
    public class ColorLevels
    {
        private int[] _colors;

        public static int[] StandardColors = { 4, 16408, 20, 16504, 100, 16488 };

        public static int[] NoMagentaColors = { 4, 16408, 20, 16504, 110, 16434 };

        public static int[] TemperatureColors = { 124, 16408, 14, 16388, 104, 16484 };

        public static int[] RedYellowGreenColors = { 4, 16398, 19, 16408, 21, 16399 };

        public static int[] GrayColors = { 149, 16529, 141, 16521, 133, 16513 };

        public static int[] Default => NoMagentaColors;

        public int[] Colors
        {
            // When unset, Colors falls back to Default and stores that same static array, so
            // changing its elements changes the shared preset.
            get => _colors ?? (_colors = Default);
            set => _colors = value;
        }

        public bool Reversed { get; set; }
    }
}
