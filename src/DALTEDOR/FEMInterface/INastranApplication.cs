namespace DALTEDOR.FEMInterface
{
    using ModelInterface.Constraint;
    using ModelInterface.Fem_Load;

    /// <summary>
    /// The NastranApplication interface.
    /// </summary>
    public interface INastranApplication
    {
        /// <summary>
        /// Runs an analysis with the given IAnalysisFem settings, case titles, loads and
        /// constraints. outputSets, outputSetValues and abortAnalysis are passed by ref, so the
        /// caller's own variables can be read and replaced.
        /// </summary>
        bool Analyze(
            IAnalysisFem analysis,
            string title,
            string[] caseTitles,
            IFemLoad[] femLoadIDs,
            IConstraint[] constraintIDs,
            ref int[][] outputSets,
            ref double[][] outputSetValues,
            int[] elements,
            ref bool abortAnalysis,
            bool isInertiaRelief,
            int sourceAnalysisId);
    }
}
