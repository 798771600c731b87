/*
 * Delegate type for handlers that receive only the removed position's index, not the condition.
 */
using ModelInterface.Selection;

namespace ModelInterface
{
    public delegate void ConditionRemovedEventHandler(int index );
}
