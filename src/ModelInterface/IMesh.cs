/*
 * Declares a mesh as two id-keyed collections, one of nodes and one of elements.
 */
using ModelInterface.Elements;
using ModelInterface.Node;
using DALTEDOR.Collections.Collections;

namespace ModelInterface
{
    public interface IMesh
    {
        ICollectionId<INode> Nodes { get; }
        ICollectionId<IElement> Elements { get; }
    }
}
