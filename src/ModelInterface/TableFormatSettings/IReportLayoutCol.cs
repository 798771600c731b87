/*
 * Describes one report layout column by its integer Width alone.
 */
using ModelInterface.Node;

namespace ModelInterface.TableFormatSettings
{
    public interface IReportLayoutCol
    {
        int Width { get; set; }
    }
}
