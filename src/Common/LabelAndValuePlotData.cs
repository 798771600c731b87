/*
 * Holds ids, values and titles for a plot as three arrays.
 */
namespace Common
{
    public class LabelAndValuePlotData
    {
        public int[] Ids { get; set; }

        public double[] Values { get; set; }

        public string[] Titles { get; set; }
    }
}
