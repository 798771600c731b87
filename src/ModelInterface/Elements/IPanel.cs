namespace ModelInterface.Elements
{
    /// <summary>
    /// An element that stands for a whole dummy panel, with the distance to the closest panel it is
    /// connected to.
    /// </summary>
    public interface IPanel
    {
        float MinDistanceToClosestConnectedPanel { get; }
    }
}
