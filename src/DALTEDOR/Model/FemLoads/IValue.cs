/*
 * Describes a function of one variable that yields a double value at x.
 */
namespace DALTEDOR.Model.FemLoads
{
    public interface IValue
    {
        double Value(double x);
    }
}
