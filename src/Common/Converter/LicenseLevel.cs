/*
 * License tiers numbered from 1, so the default value 0 names no member.
 */
using System;

namespace Common.Converter
{
    public enum LicenseLevel
    {
        Professional = 1,
        Enterprise = 2,
    }
}
