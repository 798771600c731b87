/*
 * One bit per module, from Fatigue as 1 up to HotSpotAndRainflow as 4096, so any set of modules
 * fits in one int, combines with | and is tested with &.
 */
using System;

namespace Common.Converter
{
    [Flags]
    public enum Module
    {
        Fatigue = 0b0000000000001,
        PlateBuckling = 0b0000000000010,
        BeamBuckling = 0b0000000000100,
        WeldStrength = 0b0000000001000,
        Report = 0b0000000010000,
        AiscBeam = 0b0000000100000,
        Eurocode3Beam = 0b0000001000000,
        BeamAndJoint = 0b0000010000000,
        Optimization = 0b0000100000000,
        DaltedorApi = 0b0001000000000,
        Bolt = 0b0010000000000,
        Fkm = 0b0100000000000,
        HotSpotAndRainflow = 0b01000000000000,
    }
}
