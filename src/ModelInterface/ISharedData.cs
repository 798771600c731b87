/*
 * Exposes file-level shared data: an update number, a settable file version and the application
 * type.
 */
namespace ModelInterface
{
    public interface ISharedData
    {
        int UpdateNumberInFile { get; }
        double FileVersion { get; set; }
        AppName ApplicationType { get; }
    }
}
