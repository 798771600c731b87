/*
 * Declares an object whose plot label options can be read and replaced.
 */
namespace ModelInterface
{
    public interface IPlotLabels
    {
        PlotLabelsOptions LabelOptions { get; set; }
    }
}
