/*
 * Selects elements, nodes or both when counting the contents of groups.
 */
namespace DALTEDOR.FEMInterface
{
    public enum ImportGroupType
    {
        Elemental,

        Nodal,

        Both
    }
}
