/*
 * RBE kinds numbered from 0: RBE1 0, RBE2 1, RBE3 2.
 */
namespace ModelInterface.Common_enums
{
    public enum RBEType
    {
        RBE1 = 0,
        RBE2,
        RBE3
    }
}
