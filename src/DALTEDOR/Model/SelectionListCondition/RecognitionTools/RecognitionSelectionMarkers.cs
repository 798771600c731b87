namespace DALTEDOR.Model.SelectionListCondition.RecognitionTools
{
    /// <summary>
    /// Recognition selection that the welds condition can work on.
    /// </summary>
    public interface IWeldsRecognition : IRecognitionSelection
    {
    }

    /// <summary>
    /// Recognition selection that the sections condition can work on.
    /// </summary>
    public interface ISectionsRecognition : IRecognitionSelection
    {
    }

    /// <summary>
    /// Recognition selection that the connections condition can work on.
    /// </summary>
    public interface IConnectionsRecognition : IRecognitionSelection
    {
    }

    /// <summary>
    /// Recognition selection that the beam members condition can work on.
    /// </summary>
    public interface IBeamMembersRecognition : IRecognitionSelection
    {
    }
}
