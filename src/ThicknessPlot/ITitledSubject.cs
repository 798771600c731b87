namespace ThicknessPlot
{
    /// <summary>
    /// Subject with customizable title. Title is assigned from user.
    /// It also has default title, which isn't editable.
    /// </summary>
    public interface ITitledSubject : ISubject
    {
        string Title { get; set; }
        string DefaultTitle { get; }
        /// <summary>
        /// The collection re-raises this event for each subject it holds.
        /// </summary>
        void OnTitleChanged(ITitledSubject sender);
        event UpdateEventHandler TitleChanged;
        string IdTitle { get; }
        string TypeDescription { get; }
        string TypeIdTitle { get; }
        string Description { get; set; }
    }
}
