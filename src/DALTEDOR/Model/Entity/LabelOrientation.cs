/*
 * Gives the two label orientations, Vertical (0) and Horizontal (1).
 */
namespace DALTEDOR.Model.Entity
{
    public enum LabelOrientation
    {
        Vertical, Horizontal
    }
}
