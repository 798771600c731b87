/*
 * Holds label texts and a flat list of coordinates for plotting them, both starting as empty
 * lists.
 */
using System.Collections.Generic;

namespace ModelInterface
{
    public class LabelPlotData
    {
        public List<string> Texts { get; set; }
        public List<double> Coordinates { get; set; }

        public LabelPlotData()
        {
            Texts = new List<string>();
            Coordinates = new List<double>();
        }
    }
}
