/*
 * Pairs a name with a double value as a mutable value type.
 */
namespace ModelInterface.Shape
{
    public struct NameValue
    {
        public string Name { get; set; }

        public double Value { get; set; }
    }
}
