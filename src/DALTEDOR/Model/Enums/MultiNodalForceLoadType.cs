/*
 * Marks a multi-nodal load as either forces and moments or displacements and rotations.
 */
using System.ComponentModel;

namespace DALTEDOR.Model.Enums
{
    public enum MultiNodalForceLoadType
    {
        [Description("Force and Moment")]
        ForceAndMoment = 0,

        [Description("Displacement and Rotation")]
        DisplacementAndRotation = 1
    }
}
