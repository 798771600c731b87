/*
 * Declares the delegate behind ITitledSubject.TitleChanged, passing the subject that changed.
 */
namespace ThicknessPlot
{
    public delegate void UpdateEventHandler(ITitledSubject sender);
}
