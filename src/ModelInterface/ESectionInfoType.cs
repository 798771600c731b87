/*
 * Five section info kinds with explicit values 0 through 4.
 */
namespace ModelInterface
{
    public enum ESectionInfoType
    {
        Panels = 0,
        Plates = 1,
        Girders = 2,
        Stiffeners = 3,
        Welds = 4
    }
}
