/*
 * Colour for each arrow in DrawArrows; Blue is 0, the default.
 */
namespace DALTEDOR.FEMInterface.Enums
{
    public enum ArrowColor
    {
        Blue = 0,

        Green = 1,

        Red = 2
    }
}
