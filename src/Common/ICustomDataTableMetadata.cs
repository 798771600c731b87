/*
 * Table metadata that exposes only a read-only InputSettings string.
 */
namespace Common
{
    public interface ICustomDataTableMetadata
    {
        string InputSettings { get; }
    }
}
