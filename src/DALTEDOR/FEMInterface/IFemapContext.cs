/*
 * Gives the Femap main window handle and the working view and group ids.
 */
using System;

namespace DALTEDOR.FEMInterface
{
    public interface IFemapContext
    {
        IntPtr FemapMainWindowHandler { get; }

        int GetWorkingViewId();

        int GetWorkingGroupId();
    }
}
