/*
 * Groups output vectors: None is minus one, and the rest count up from zero, AppliedLoad 0 through
 * NonlinearStrain 10.
 */
namespace DALTEDOR.FEMInterface.Enums
{
    /// <summary>
    /// Enum description for the WALLS_FEM_OUTPUT_VECTORS enumeration.
    /// </summary>
    public enum OutputVectorGroup
    {
        None = -1,
        /// <summary>
        /// Being zero, AppliedLoad, not None, is the default value.
        /// </summary>
        AppliedLoad,
        ReactionForce,
        Displacement,
        ConstraintEquationForces,
        NodalForceBalance,
        ElementForce,
        ElementStress,
        ElementStrain,
        ElementStrainEnergy,
        NonlinearStress,
        NonlinearStrain
    }
}
