/*
 * A list of two-node weld id pairs that carries the weld it came from.
 */
using System.Collections.Generic;
using ModelInterface.Weld_Finder;

namespace DALTEDOR.Model.Tools
{
    public class NodePairsListForWeld: List<int[]>
    {
        public IWeld Weld { get; set; }

        public NodePairsListForWeld()
        {

        }
    }
}
