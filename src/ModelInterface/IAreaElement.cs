/*
 * Declares a single method that returns an element's area as a double.
 */
namespace ModelInterface
{
    public interface IAreaElement
    {
        double CalculateArea();
    }
}
