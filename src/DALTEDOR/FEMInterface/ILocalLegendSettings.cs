/*
 * Lets an implementer expose a read-write LocalLegendSettings value through its LegendSettings
 * property.
 */
namespace DALTEDOR.FEMInterface
{
    public interface ILocalLegendSettings
    {
        LocalLegendSettings LegendSettings { get; set; }
    }
}
