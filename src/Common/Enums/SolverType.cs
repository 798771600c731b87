/*
 * Solver kinds with explicit, gapped values from 4 to 36; any other number, including the default
 * 0, matches no member.
 */
namespace Common.Enums
{
    public enum SolverType
    {
        MscMdNastran = 4,
        Ansys = 5,
        Abaqus = 16,
        LsDyna = 28,
        MscMarc = 29,
        NeiNastran = 31,
        FemapStructural = 34,
        Nastran = 36,
    }
}
