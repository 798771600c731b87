/*
 * Delegate type for condition-edited handlers, which receive only the index.
 */
using ModelInterface.Selection;

namespace ModelInterface
{
    public delegate void ConditionEditedEventHandler(int index);
}
