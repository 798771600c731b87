namespace DALTEDOR.Collections.Collections.Events
{
    /// <summary>
    /// Delegate defines range inserted event
    /// </summary>
    /// <param name="sender">Object that sends the event</param>
    /// <param name="e">Entities insertion event arguments</param>
    public delegate void RangeInsertedEventHandler(object sender, EntitiesRangeInsertedEventArgs e);
}
