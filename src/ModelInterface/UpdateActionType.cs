/*
 * Numbers update actions: clear results (0), remove links (1) or continue (2).
 */
namespace ModelInterface
{
	public enum UpdateActionType
	{
		ClearResults = 0,
		RemoveLinks = 1,
		Continue = 2
	}
}
