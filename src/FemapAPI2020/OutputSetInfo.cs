/*
 * Holds an output set's vector ids and solver code in readonly fields, as built by
 * ResultProcessorBase.GetOutputSetInfo.
 */
using System.Collections.Generic;

namespace FemapAPI2020
{
    public class OutputSetInfo
    {
        public readonly List<int> OutputVectorIds;
        public readonly int SolverId;

        public OutputSetInfo(List<int> outputVectorIds, int solver)
        {
            OutputVectorIds = outputVectorIds;
            SolverId = solver;
        }
    }
}
