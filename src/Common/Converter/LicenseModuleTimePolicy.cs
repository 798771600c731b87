/*
 * How long a licensed module stays valid; values start at 1, so the default 0 matches none.
 */
using System;

namespace Common.Converter
{
    public enum LicenseModuleTimePolicy
    {
        ExpireDate = 1,
        Unlimited = 2,
        AnsysControlled = 3,
    }
}
