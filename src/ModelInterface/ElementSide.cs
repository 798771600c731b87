/*
 * Two element sides, with Top as 0 and Bottom as 1.
 */
namespace ModelInterface
{
    public enum ElementSide
    {
        Top = 0,
        Bottom = 1
    }
}
