using ModelInterface.Elements;

namespace ModelInterface.Results
{
    /// <summary>
    /// Provides methods to interact with stress results base.
    /// </summary>
    public interface IStressResultBaseGetResult
    {
        /// <summary>
        /// Returns one stress component at one point of an element; groupParameter defaults to Min
        /// when the caller gives none.
        /// </summary>
        float GetResult(IElement element, int pointIndex, int stressIndex,
            LoadGroupParameter groupParameter = LoadGroupParameter.Min);
    }
}
