/*
 * Describes one report layout row by its integer Height alone.
 */
using ModelInterface.Node;

namespace ModelInterface.TableFormatSettings
{
    public interface IReportLayoutRow
    {
        int Height { get; set; }
    }
}
