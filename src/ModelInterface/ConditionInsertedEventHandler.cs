/*
 * Delegate type for handlers that receive both the insertion index and the inserted condition.
 */
using ModelInterface.Selection;

namespace ModelInterface
{
    public delegate void ConditionInsertedEventHandler(int index, ICondition condition);
}
