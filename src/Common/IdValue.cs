/*
 * An integer id paired with a double value; the parameterless constructor leaves both at zero.
 */
namespace Common
{
    public class IdValue
    {
        public int Id { get; set; }

        public double Value { get; set; }

        public IdValue(){}

        public IdValue(int id, double value)
        {
            Id = id;
            Value = value;
        }
    }
}
