/*
 * Holds a legend's minimum, maximum, mode, number of levels and number format as plain
 * serializable properties.
 */
using System;
using Common.Enums;
using ModelInterface;

namespace DALTEDOR.FEMInterface
{
    [Serializable]
    public class LocalLegendSettings
    {
        public double Min { get; set; }
        public double Max { get; set; }
        public LegendModeNew Mode { get; set; }
        public int NumberOfLevels { get; set; }
        public NumberFormatType Format { get; set; }
    }
}
