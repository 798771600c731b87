/*
 * Selects the AUTOSPC method stored in IAnalysisFem.NasBulkAutospcType.
 */
namespace DALTEDOR.FEMInterface
{
    public enum AutospcType
    {
        Eigenvalue,
        SingularValueDecomposition
    }
}
