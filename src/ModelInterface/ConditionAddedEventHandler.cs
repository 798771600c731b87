/*
 * Delegate type for handlers that receive the newly added ICondition.
 */
using ModelInterface.Selection;

namespace ModelInterface
{
    public delegate void ConditionAddedEventHandler(ICondition condition);
}
