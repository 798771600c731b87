/*
 * Codes for analysis programs, each set explicitly and equal to the same-named zAnalysisProgram
 * member; FAM_UNKNOWN takes the implicit 0.
 */
namespace femap
{
    using System.Runtime.InteropServices;

    public enum zAnalysisMgrProgram
    {
        FAM_UNKNOWN,
        FAM_MSC_NASTRAN = 4,
        FAM_ANSYS = 5,
        FAM_ABAQUS = 0x10,
        FAM_MARC = 0x1d,
        FAM_NE_NASTRAN = 0x1f,
        FAM_FEMAP_STRUCTURAL = 0x22,
        FAM_NX_NASTRAN = 0x24,
        FAM_LS_DYNA = 0x1c
    }
}
