/*
 * Maps color names to fixed integer codes. The members are listed out of numeric order, so each
 * value is explicit and must stay unchanged.
 */
namespace DALTEDOR.FEMInterface.Enums
{
    public enum FemColor
    {
        DarkGray = 135,
        LightGray = 145,
        LightYellow = 99,
        /// <summary>
        /// Because its value is zero, Black is the default FemColor value.
        /// </summary>
        Black = 0,
        Aqua = 120,
        Purple = 104,
        LightPink = 119,
        Brown = 2,
        DarkPurple = 102,
        DarkGreen = 10,
        Orange = 14,
        LightGreen = 20,
        Red = 4,
        LightBlue = 110,
        Yellow = 24,
        DarkBlue = 100,
        Green = 15,
        Gray = 144,
        Blue = 105,
        LightOrange = 19,
        White = 124,
    }
}
