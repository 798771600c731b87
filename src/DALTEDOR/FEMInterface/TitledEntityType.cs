/*
 * Kinds of titled model entity, numbered from Material as 0 to CoordinateSystem as 9.
 */
namespace DALTEDOR.FEMInterface
{
    public enum TitledEntityType
    {
        Material,
        Prop,
        ConstraintSet,
        LoadSet,
        View,
        Analysis,
        OutputSet,
        OutputVectorData,
        Group,
        CoordinateSystem,
    }
}
