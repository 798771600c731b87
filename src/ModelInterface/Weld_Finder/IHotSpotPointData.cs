/*
 * Pairs a Coefficient with a Distance for one hot-spot point, and is cloneable and saveable.
 */
using System;

namespace ModelInterface.Weld_Finder
{
    public interface IHotSpotPointData : ICloneable, ISave
    {
        double Coefficient { get; set; }
        double Distance { get; set; }
    }
}
