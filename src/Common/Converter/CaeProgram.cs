/*
 * Host programs as bit flags 1, 2, 4 and 8, so several can be combined.
 */
using System;

namespace Common.Converter
{
    [Flags]
    public enum CaeProgram
    {
        Femap = 1, 
        Simcenter = 2, 
        Ansys = 4, 
        Standalone = 8,
    }
}
