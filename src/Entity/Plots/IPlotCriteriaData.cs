/*
 * Exposes a plot's title, subtitle, and arrays of ids, values and display ids.
 */
namespace Entity.Plots
{
    public interface IPlotCriteriaData
    {
        string Title { get; }
        string SubTitle { get; }
        int[] Ids { get; }
        double[] Values { get; }
        int[] DisplayIds { get; }
    }
}
