/*
 * Holds shared colors for tables and reports as System.Drawing colors, plus WPF brushes that are
 * built lazily and frozen. In this file Color means System.Drawing.Color, while WPF colors are
 * reached through the sm alias or full System.Windows.Media names. The table colors are public
 * static fields that callers read directly, and IsTableColor tells whether a given color is one of
 * three of them by comparing names. Each brush property builds its brush on first read, freezes it
 * and hands back that same instance on every later read.
 */
using System.Windows.Media;
using System.Drawing;
using sm = System.Windows.Media;
using System.Windows;
using Color = System.Drawing.Color;

namespace Common
{
    public static class DaltedorColors
    {
        /// <summary>
        /// These are colors that will be used for table cells
        /// </summary>
        public struct TableColors
        {
            /// <summary>
            /// Here are colors used
            /// </summary>
            public static Color MinColor = Color.FromArgb(0xff, 0xa9, 0xfe, 0xfe);
            /// <summary>
            /// Pale green 155,238,156 at full alpha. GreenBrush repeats these numbers instead of
            /// sharing this field, so editing one leaves the other unchanged.
            /// </summary>
            public static Color GreenColor = Color.FromArgb(0xff, 0x9b, 0xee, 0x9c);
            /// <summary>
            /// Pale red 255,176,161 at full alpha. RedBrush builds its WPF brush from the same four
            /// numbers, but the two are not linked.
            /// </summary>
            public static Color RedColor = Color.FromArgb(0xff, 0xff, 0xb0, 0xa1);
            /// <summary>
            /// The three-argument FromArgb takes red, green and blue and sets alpha to 255, so this
            /// is an opaque 223,218,218 gray. The leading zeros in 0x00df change nothing.
            /// </summary>
            public static Color GrayColor = Color.FromArgb(0x00df, 0xda, 0xda);
            /// <summary>
            /// A named color keeps its name in Color.Name, here "LightGray", while a FromArgb color
            /// gets a hex name; this difference matters to IsTableColor's name comparison.
            /// </summary>
            public static Color LightGrayColor = Color.LightGray;
            public static Color WhiteSmokeColor = Color.WhiteSmoke;
            public static Color OldLaceColor = Color.OldLace;
            /// <summary>
            /// Opaque white 255,255,255 built from numbers. Unlike Color.White, its Name is the hex
            /// string "ffffffff" and it is not a known color.
            /// </summary>
            public static Color WhiteColor = Color.FromArgb(0xff, 0xff, 0xff);


            /// <summary>
            /// Returns true only for MinColor, RedColor or GreenColor; the gray, white and other
            /// table colors give false. Matching is on Color.Name, so FromArgb(0xff, 0xff, 0xb0,
            /// 0xa1) has Name "ffffb0a1" and matches RedColor. A named color with equal ARGB
            /// carries its own name instead and does not match. The fields are read on each call
            /// and can be reassigned, so a new value in them changes the answer.
            /// </summary>
            public static bool IsTableColor(System.Drawing.Color inputColor)
            {
                // A color with ARGB value 0, such as an empty Color, has the hex name "0" and is
                // turned away before the name comparison.
                if (inputColor.Name == "0")
                    return false;

                if (inputColor.Name == MinColor.Name || inputColor.Name == RedColor.Name || inputColor.Name == GreenColor.Name)
                    return true;

                return false;
            }

        }
        /// <summary>
        /// Holds one report color: a default border of 152,51,189 at full alpha.
        /// </summary>
        public struct ReportColors
        {
            public static Color BorderColorDefault = Color.FromArgb(0xff, 0x98, 0x33, 0xbd);
        }

        /// <summary>
        /// Brushes are created on demand. Each property checks its own private field, builds a
        /// SolidColorBrush on first read, freezes it and keeps it, so later reads return the same
        /// object.
        /// </summary>
        public struct SolidBrushColors
        {
            /// <summary>
            /// These backing fields stay null until their property is first read. Once set, they
            /// are never cleared in this code.
            /// </summary>
            private static SolidColorBrush _transparentBrush;
            private static SolidColorBrush _blackBrush;
            private static SolidColorBrush _whiteBrush;
            private static SolidColorBrush _whiteSmokeBrush;
            private static SolidColorBrush _redBrush;
            private static SolidColorBrush _greenBrush;
            private static SolidColorBrush _blueBrush;
            private static SolidColorBrush _darkOrangeBrush;
            private static SolidColorBrush _darkGrayBrush;
            private static SolidColorBrush _lightGrayBrush;
            private static SolidColorBrush _gainsboroBrush;
            private static SolidColorBrush _skyBlueBrush;
            private static SolidColorBrush _blanchedAlmondBrush;
            private static SolidColorBrush _cadetBlueBrush;
            private static SolidColorBrush _chocolateBrush;
            private static SolidColorBrush _coralBrush;
            private static SolidColorBrush _cornflowerBlueBrush;
            private static SolidColorBrush _yellowBrush;
            private static SolidColorBrush _cyanBrush;
            private static SolidColorBrush _yellowGreenBrush;
            private static SolidColorBrush _deepSkyBlueBrush;

            public static SolidColorBrush TransparentBrush
            {
                get
                {
                    if (_transparentBrush == null)
                    {
                        _transparentBrush = new SolidColorBrush(System.Windows.Media.Colors.Transparent);
                        // Freezing makes the shared brush immutable. A caller that tries to change
                        // its Color gets an InvalidOperationException instead of recoloring every
                        // user, and a frozen brush can also be used from threads other than the
                        // one that created it.
                        _transparentBrush.Freeze();
                    }

                    // The same instance comes back on every later read, so reference comparisons
                    // against TransparentBrush hold.
                    return _transparentBrush;
                }
            }
            public static SolidColorBrush BlackBrush
            {
                get
                {
                    if (_blackBrush == null)
                    {
                        _blackBrush = new SolidColorBrush(System.Windows.Media.Colors.Black);
                        _blackBrush.Freeze();
                    }

                    return _blackBrush;
                }
            }
            public static SolidColorBrush WhiteBrush
            {
                get
                {
                    if (_whiteBrush == null)
                    {
                        _whiteBrush = new SolidColorBrush(System.Windows.Media.Colors.White);
                        _whiteBrush.Freeze();
                    }

                    return _whiteBrush;
                }
            }
            public static SolidColorBrush WhiteSmokeBrush
            {
                get
                {
                    if (_whiteSmokeBrush == null)
                    {
                        _whiteSmokeBrush = new SolidColorBrush(System.Windows.Media.Colors.WhiteSmoke);
                        _whiteSmokeBrush.Freeze();
                    }

                    return _whiteSmokeBrush;
                }
            }
            public static SolidColorBrush RedBrush
            {
                get
                {
                    if (_redBrush == null)
                    {
                        // This is not Colors.Red but the same pale 255,176,161 as
                        // TableColors.RedColor, written again as a WPF color. WPF cells and
                        // System.Drawing cells show the same tone only while both sets of numbers
                        // agree.
                        _redBrush = new SolidColorBrush(sm.Color.FromArgb(0xff, 0xff, 0xb0, 0xa1));
                        _redBrush.Freeze();
                    }

                    return _redBrush;
                }
            }
            public static SolidColorBrush GreenBrush
            {
                get
                {
                    if (_greenBrush == null)
                    {
                        // Same numbers as TableColors.GreenColor, 155,238,156, in WPF form. Like
                        // RedBrush, and unlike the other brushes, it uses no named WPF color.
                        _greenBrush = new SolidColorBrush(sm.Color.FromArgb(0xff, 0x9b, 0xee, 0x9c));
                        _greenBrush.Freeze();
                    }

                    return _greenBrush;
                }
            }
            public static SolidColorBrush BlueBrush
            {
                get
                {
                    if (_blueBrush == null)
                    {
                        // From here on, each brush wraps a named WPF color and follows the same
                        // build, freeze and cache steps as TransparentBrush.
                        _blueBrush = new SolidColorBrush(System.Windows.Media.Colors.Blue);
                        _blueBrush.Freeze();
                    }

                    return _blueBrush;
                }
            }
            public static SolidColorBrush DarkOrangeBrush
            {
                get
                {
                    if (_darkOrangeBrush == null)
                    {
                        _darkOrangeBrush = new SolidColorBrush(System.Windows.Media.Colors.DarkOrange);
                        _darkOrangeBrush.Freeze();
                    }

                    return _darkOrangeBrush;
                }
            }
            public static SolidColorBrush DarkGrayBrush
            {
                get
                {
                    if (_darkGrayBrush == null)
                    {
                        _darkGrayBrush = new SolidColorBrush(System.Windows.Media.Colors.DarkGray);
                        _darkGrayBrush.Freeze();
                    }

                    return _darkGrayBrush;
                }
            }
            public static SolidColorBrush LightGrayBrush
            {
                get
                {
                    if (_lightGrayBrush == null)
                    {
                        _lightGrayBrush = new SolidColorBrush(System.Windows.Media.Colors.LightGray);
                        _lightGrayBrush.Freeze();
                    }

                    return _lightGrayBrush;
                }
            }
            public static SolidColorBrush GainsboroBrush
            {
                get
                {
                    if (_gainsboroBrush == null)
                    {
                        _gainsboroBrush = new SolidColorBrush(System.Windows.Media.Colors.Gainsboro);
                        _gainsboroBrush.Freeze();
                    }

                    return _gainsboroBrush;
                }
            }
            public static SolidColorBrush SkyBlueBrush
            {
                get
                {
                    if (_skyBlueBrush == null)
                    {
                        _skyBlueBrush = new SolidColorBrush(System.Windows.Media.Colors.SkyBlue);
                        _skyBlueBrush.Freeze();
                    }

                    return _skyBlueBrush;
                }
            }
            public static SolidColorBrush BlanchedAlmondBrush
            {
                get
                {
                    if (_blanchedAlmondBrush == null)
                    {
                        _blanchedAlmondBrush = new SolidColorBrush(System.Windows.Media.Colors.BlanchedAlmond);
                        _blanchedAlmondBrush.Freeze();
                    }

                    return _blanchedAlmondBrush;
                }
            }
            public static SolidColorBrush CadetBlueBrush
            {
                get
                {
                    if (_cadetBlueBrush == null)
                    {
                        _cadetBlueBrush = new SolidColorBrush(System.Windows.Media.Colors.CadetBlue);
                        _cadetBlueBrush.Freeze();
                    }

                    return _cadetBlueBrush;
                }
            }
            public static SolidColorBrush ChocolateBrush
            {
                get
                {
                    if (_chocolateBrush == null)
                    {
                        _chocolateBrush = new SolidColorBrush(System.Windows.Media.Colors.Chocolate);
                        _chocolateBrush.Freeze();
                    }

                    return _chocolateBrush;
                }
            }
            public static SolidColorBrush CoralBrush
            {
                get
                {
                    if (_coralBrush == null)
                    {
                        _coralBrush = new SolidColorBrush(System.Windows.Media.Colors.Coral);
                        _coralBrush.Freeze();
                    }

                    return _coralBrush;
                }
            }
            public static SolidColorBrush CornflowerBlueBrush
            {
                get
                {
                    if (_cornflowerBlueBrush == null)
                    {
                        _cornflowerBlueBrush = new SolidColorBrush(System.Windows.Media.Colors.CornflowerBlue);
                        _cornflowerBlueBrush.Freeze();
                    }

                    return _cornflowerBlueBrush;
                }
            }
            public static SolidColorBrush YellowBrush
            {
                get
                {
                    if (_yellowBrush == null)
                    {
                        _yellowBrush = new SolidColorBrush(System.Windows.Media.Colors.Yellow);
                        _yellowBrush.Freeze();
                    }

                    return _yellowBrush;
                }
            }
            public static SolidColorBrush CyanBrush
            {
                get
                {
                    if (_cyanBrush == null)
                    {
                        _cyanBrush = new SolidColorBrush(System.Windows.Media.Colors.Cyan);
                        _cyanBrush.Freeze();
                    }

                    return _cyanBrush;
                }
            }
            public static SolidColorBrush YellowGreenBrush
            {
                get
                {
                    if (_yellowGreenBrush == null)
                    {
                        _yellowGreenBrush = new SolidColorBrush(System.Windows.Media.Colors.YellowGreen);
                        _yellowGreenBrush.Freeze();
                    }

                    return _yellowGreenBrush;
                }
            }
            public static SolidColorBrush DeepSkyBlueBrush
            {
                get
                {
                    if (_deepSkyBlueBrush == null)
                    {
                        _deepSkyBlueBrush = new SolidColorBrush(System.Windows.Media.Colors.DeepSkyBlue);
                        _deepSkyBlueBrush.Freeze();
                    }

                    return _deepSkyBlueBrush;
                }
            }
        }
    }
}
