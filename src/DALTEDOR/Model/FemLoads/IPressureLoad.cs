/*
 * Returns a list of pressure values; element IDs are passed by ref, so an implementation may
 * replace the caller's list.
 */
using System.Collections.Generic;

namespace DALTEDOR.Model.FemLoads
{
    public interface IPressureLoad
    {
        List<double> GetPressureData(ref List<int> elementIDs);
    }
}
