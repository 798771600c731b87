namespace DALTEDOR.FemapAPI.Enums
{
    /// <summary>
    /// Solver that wrote an output set, numbered as Femap's output set program code.
    /// </summary>
    public enum AnalysisProgram
    {
        NXNastran = 36
    }
}
