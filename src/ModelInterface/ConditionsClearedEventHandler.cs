/*
 * Parameterless delegate type for handlers told that conditions were cleared.
 */
using ModelInterface.Selection;

namespace ModelInterface
{
    public delegate void ConditionsClearedEventHandler();
}
