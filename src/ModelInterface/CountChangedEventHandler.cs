/*
 * Parameterless delegate type for count-change notifications, so handlers receive no arguments.
 */
namespace ModelInterface
{    
    public delegate void CountChangedEventHandler();
}
