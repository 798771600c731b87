/*
 * Element type codes with explicit values 1 through 38, many paired by L and P prefixes, such as
 * LShear 11 and PShear 12. No member has the value 0. As a result, a default-initialized
 * ElementType holds an unnamed value, and Enum.IsDefined returns false for it.
 */
namespace ModelInterface
{
    public enum ElementType
    {
            LRod = 1,
            LBar = 2,
            LTube = 3,
            LLink = 4,
            LBeam = 5,
            LSpring = 6,
            LDofSpring = 7,
            LCurvedBeam = 8,
            LGap = 9,
            PlotOnly = 10,
            LShear = 11,
            PShear = 12,
            LMembrane = 13,
            PMembrane = 14,
            LBending = 15,
            PBending = 16,
            LPlate = 17,
            PPlate = 18,
            LPlaneStrain = 19,
            PPlaneStrain = 20,
            LLaminate = 21,
            PLaminate = 22,
            LAxisymmetric = 23,
            PAxisymmetric = 24,
            LSolid = 25,
            PSolid = 26,
            LMass = 27,
            LMassMatrix = 28,
            LRigid = 29,
            LStiffnessMatrix = 30,
            LCurvedTube = 31,
            LPlotOnlyPlate = 32,
            LSlideLine = 33,
            LContact = 34,
            LAxisymmetricShell = 35,
            PAxisymmetricShell = 36,
            PBeam = 37,
            WeldFastener = 38,
    }
}
