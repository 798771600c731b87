/*
 * Selects the waterline basis: model mass, a predefined waterline, or predefined mass.
 */
namespace DALTEDOR.Model.Enums
{
    public enum WaterLineCalculationType
    {
        UseModelMass = 0,
        UsePredefinedWaterline = 1,
        UsePredefinedMass = 2,
    }
}
