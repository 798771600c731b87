/*
 * One bit per shape family, so families combine with |, e.g. Ibeam | Channel is 4 + 8 = 12.
 */
using System;

namespace ModelInterface.Shape
{
    [Flags]
    public enum ShapeFamily
    {
        None = 0,
        CircularTube = 0b00000001,
        RectangularTube = 0b00000010,
        Ibeam = 0b00000100,
        Channel = 0b00001000,
        Angle = 0b00010000,
        TeeShape = 0b00100000,
        CircularBar = 0b01000000,
        RectangularBar = 0b10000000
    }
}
