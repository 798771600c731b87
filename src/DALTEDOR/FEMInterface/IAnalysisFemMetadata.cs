/*
 * Exposes only Linear, the same flag IAnalysisFem also declares.
 */
namespace DALTEDOR.FEMInterface
{
    public interface IAnalysisFemMetadata
    {
        bool Linear { get; }
    }
}
