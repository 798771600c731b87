/*
 * Names six characteristic kinds, valued 0 to 5 in declared order.
 */
namespace DALTEDOR.ApplicationLevel
{
    public enum CharacteristicType
    {
        Materials, Properties, Node, Elements, Linked, Loads
    }
}
