/*
 * Gives each analysis program a fixed integer code, written in a mix of hex and decimal. Members
 * are not in value order, yet the 37 entries use every value from 0 through 0x24 exactly once, so
 * no two names share a code.
 */
namespace femap
{
    using System.Runtime.InteropServices;

    public enum zAnalysisProgram
    {
        FAP_AP_SATOOLKIT = 0x20,
        FAP_ABAQUS = 0x10,
        FAP_ADINA = 0x17,
        FAP_ALGOR = 10,
        FAP_ANSYS = 5,
        FAP_CAEFEM = 20,
        FAP_CDA_SPRINT = 0x13,
        FAP_CFDESIGN = 0x1b,
        FAP_COSMIC_NASTRAN = 14,
        FAP_COSMOS = 7,
        FAP_CSA_NASTRAN = 0x1a,
        FAP_FEMAP_GEN = 1,
        FAP_FEMAP_STRUCTURAL = 0x22,
        FAP_GENESIS = 0x18,
        FAP_IDEAS = 0x15,
        FAP_LS_DYNA = 0x1c,
        FAP_MARC = 0x1d,
        FAP_ME_NASTRAN = 0x16,
        FAP_MSC_NASTRAN = 4,
        FAP_NE_NASTRAN = 0x1f,
        FAP_NEUTRAL = 9,
        FAP_NX_NASTRAN = 0x24,
        FAP_ODBC = 0x19,
        FAP_PAL = 2,
        FAP_PAL2 = 3,
        FAP_PATRAN = 8,
        FAP_PC_NASTRAN = 11,
        FAP_SAP = 0x12,
        FAP_SINDA = 30,
        FAP_STAAD = 15,
        FAP_STARDYNE = 6,
        FAP_TABLE = 12,
        FAP_TMG = 0x21,
        FAP_UAI_NASTRAN = 13,
        /// <summary>
        /// Being 0, FAP_UNKNOWN is also default(zAnalysisProgram), the value of any unassigned
        /// field of this type.
        /// </summary>
        FAP_UNKNOWN = 0,
        FAP_VR_NASTRAN = 0x23,
        FAP_WECAN = 0x11
    }
}
