/*
 * Read-only contract for an analytics record: type, action, source names and category.
 */
namespace DALTEDOR.ApplicationLevel.Analytics
{
    public interface IAnalyticItem
    {
        string Action { get; }
        string Type { get; }
        string ViewModelName { get; }
        string CommandName { get; }
        string Category { get; }
    }
}
