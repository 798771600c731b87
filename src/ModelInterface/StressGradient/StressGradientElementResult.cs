/*
 * Holds one element's results in a 2D float array indexed first by stress direction, as its enum
 * value, then by point of interest.
 */
namespace ModelInterface.StressGradient
{
    public struct StressGradientElementResult
    {
        public int ElementId { get; set; }
        public float[,] Results { get; set; }

        /// <summary>
        /// An index out of range makes the array access throw, and on a default struct Results is
        /// null.
        /// </summary>
        public float GetResult(StressDirection direction, int pointOfInterest)
        {
            return Results[(int) direction, pointOfInterest];
        }

        public StressGradientElementResult(int elementId, float[,] results)
        {
            ElementId = elementId;
            Results = results;
        }
    }
}
