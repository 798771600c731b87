/*
 * Custom-node input: reference/related node pairs, plus one reference and one related element id.
 */
using System.Collections.Generic;

namespace ModelInterface.StressGradient
{
    public interface IStressGradientConditionByCustomNodes
    {
        List<ReferenceRelatedNodesPair> NodePairs { get; set; } 
        int ReferenceElementId { get; set; }
        int RelatedElementId { get; set; }
    }
}
