/*
 * Names finite element types with explicit codes one through thirty-eight, consecutive with no
 * gaps; most linear variants are directly followed by their parabolic counterpart at the next
 * code.
 */
namespace DALTEDOR.FEMInterface.Enums
{
    public enum NastranElementType
    {
        /// <summary>
        /// No member has the value zero, so an uninitialized NastranElementType matches no named
        /// type.
        /// </summary>
        Rod = 1,
        Bar = 2,
        Tube = 3,
        Link = 4,
        LinearBeam = 5,
        SpringDamper = 6,
        DofSpring = 7,
        CurvedBeam = 8,
        Gap = 9,
        PlotOnly = 10,
        LinearShearPanel = 11,
        ParabolicShearPanel = 12,
        LinearMembrane = 13,
        ParabolicMembrane = 14,
        LinearBendingOnly = 15,
        ParabolicBendingOnly = 16,
        LinearPlate = 17,
        ParabolicPlate = 18,
        LinearPlaneStrain = 19,
        ParabolicPlaneStrain = 20,
        LinearLaminatePlate = 21,
        ParabolicLaminatePlate = 22,
        LinearAxisymmetric = 23,
        ParabolicAxisymmetric = 24,
        LinearSolid = 25,
        ParabolicSolid = 26,
        Mass = 27,
        MassMatrix = 28,
        Rigid = 29,
        StiffnessMatrix = 30,
        CurvedTube = 31,
        PlotPlanar = 32,
        SlideLine = 33,
        Contact = 34,
        LinearAxisymmetricShell = 35,
        ParabolicAxisymmetricShell = 36,
        /// <summary>
        /// ParabolicBeam sits apart from LinearBeam, at 37 rather than next to code 5.
        /// </summary>
        ParabolicBeam = 37,
        Weld = 38
    }
}
