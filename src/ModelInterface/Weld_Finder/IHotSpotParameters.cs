/*
 * Holds three IHotSpotPointData entries, each with a coefficient and a distance, plus a
 * RelatedToThickness flag; it is cloneable and saveable.
 */
using System;

namespace ModelInterface.Weld_Finder
{
    public interface IHotSpotParameters : ICloneable, ISave
    {
        IHotSpotPointData PointData1 { get; set; }
        IHotSpotPointData PointData2 { get; set; }
        IHotSpotPointData PointData3 { get; set; }
        bool RelatedToThickness { get; set; }
    }
}
