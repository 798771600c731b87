/*
 * Drawable shape kinds; 0, the default value, names no member.
 */
namespace DALTEDOR.FEMInterface
{
    public enum DrawEntityType
    {
        Tria3 = 1,
        Quad4 = 2,
    }
}
