/*
 * Separates nodes (0) from elements (1), the choice that GetSorted takes.
 */
namespace ModelInterface
{
	public enum MeshType
	{
		Node = 0,
		Element = 1
	}
}
