/*
 * Declares a parameterless delegate for type change events.
 */
namespace ModelInterface
{
	public delegate void TypeChangedEventHandler();
}
