/*
 * Declares read-write settings as interfaces: five boolean switches and a ComposeType value, plus
 * a derived interface that also carries an integer report id.
 */
namespace DALTEDOR.Report.Composer
{
    public interface IReportResultsComposerOptions
    {
        bool IncludeLoadsContainer { get; set; }
        bool IncludeJobsContainer { get; set; }
        bool SearchSelectionContainerUnderLoads { get; set; }
        bool IncludeStandardContainers { get; set; }
        bool ConvertContainers { get; set; }
        ComposeType ComposeType { get; set; }
    }

    /// <summary>
    /// Implementers must also provide every property of the base options interface.
    /// </summary>
    public interface IReportResultsComposerWithReportReference : IReportResultsComposerOptions
    {
        int ReportId { get; set; }
    }
}
