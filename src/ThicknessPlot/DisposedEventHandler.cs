/*
 * Declares a parameterless delegate type that returns nothing, named for disposal notifications.
 */
namespace ThicknessPlot
{
    public delegate void DisposedEventHandler();
}
