/*
 * Declares a read-only torsional value, plus enums for spring/damper direction and type,
 * end-connection degrees of freedom, FEM matrix kinds and link types.
 */
namespace Entity.Props
{
    public interface IPropTorsional
    {
        double Torsional { get; }
    }

    public enum SpringDamperDirection
    {
        Axial = 0,
        Torsional
    }

    public enum DofEndConnect
    {
        /// <summary>
        /// Numbered from 1, so Tx through Rz take the values 1 to 6.
        /// </summary>
        Tx = 1,
        Ty,
        Tz,
        Rx,
        Ry,
        Rz
    }

    public enum SpringDamperType
    {
        Cbush=0,
        Other
    }

    public enum FemMatrixType
    {
        Mass,
        Stiffness,
        Damping
    }

    public enum LinkType
    {
        Structural = 1,
        Conduction = 2,
        Convection = 3,
        Advection = 4,
        Radiation = 5
    }
}
