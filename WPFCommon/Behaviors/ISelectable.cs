namespace WPFCommon.Behaviors
{
    /// <summary>
    /// An item that knows whether it is selected in its list.
    /// </summary>
    public interface ISelectable
    {
        bool IsSelected { get; set; }
    }
}
