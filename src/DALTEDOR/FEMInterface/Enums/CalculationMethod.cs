namespace DALTEDOR.FEMInterface.Enums
{
    /// <summary>
    /// Chooses where results come from: computed by Femap, computed by Daltedor, or imported from
    /// earlier Daltedor results.
    /// </summary>
    public enum CalculationMethod
    {
        
        Femap,

        Daltedor,

        ImportedDaltedorResults
    }
}
