/*
 * Holds a weld node id together with two element-and-node id pairs, and gives each a readable text
 * form. Values are set only through the constructors. The five-int constructor builds the two
 * pairs and forwards to the pair-based one.
 */
using ModelInterface.HotSpotLocationFinder;

namespace DALTEDOR.Model.Tools
{
    internal class ElementNodeHotSpotLocation : IElementNodeHotSpotLocation
    {
        public int WeldNodeId { get; private set; }
        public IElementNodeIdsPair FirstElementNodePair { get; private set; }
        public IElementNodeIdsPair SecondElementNodePair { get; private set; }

        public ElementNodeHotSpotLocation(int weldNodeId,
            int firstElemId, int firstNodeId,
            int secondElemId, int secondNodeId) : this(
            weldNodeId,
            new ElementNodeIdsPair(firstElemId, firstNodeId),
            new ElementNodeIdsPair(secondElemId, secondNodeId))
        {
        }

        public ElementNodeHotSpotLocation(
            int weldNodeId,
            IElementNodeIdsPair firstPair,
            IElementNodeIdsPair secondPair)
        {
            WeldNodeId = weldNodeId;
            FirstElementNodePair = firstPair;
            SecondElementNodePair = secondPair;
        }

        /// <summary>
        /// Weld node 7 with pairs (10, 3) and (11, 4) prints "Nd.: 7 -&gt; [{El.: 10, Nd.: 3},
        /// {El.: 11, Nd.: 4}]".
        /// </summary>
        public override string ToString()
        {
            return $"Nd.: {WeldNodeId} -> " +
                $"[{FirstElementNodePair}, {SecondElementNodePair}]";
        }
    }

    internal class ElementNodeIdsPair : IElementNodeIdsPair
    {
        public int ElementId { get; private set; }

        public int NodeId { get; private set; }

        public ElementNodeIdsPair(int elemId, int nodeId)
        {
            ElementId = elemId;
            NodeId = nodeId;
        }

        public override string ToString()
        {
            // The doubled braces emit literal braces around the text.
            return $"{{El.: {ElementId}, Nd.: {NodeId}}}";
        }
    }
}
