/*
 * How a shape is made: undefined, rolled or built-up; Undefined is 0.
 */
using System.ComponentModel;

namespace ModelInterface.Shape
{
    public enum ManufactureType
    {
        [Description("Undefined")]
        Undefined,
        [Description("Rolled")]
        Rolled,
        [Description("Built-Up")]
        BuiltUp
    }
}
