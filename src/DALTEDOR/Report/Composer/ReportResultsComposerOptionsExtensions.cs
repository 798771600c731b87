/*
 * Copies report-composer option settings from one object onto another, one property at a time. The
 * overload for objects with a report reference first runs the plain-options copy and then copies
 * ReportId. Both overloads overwrite the target in place and return nothing.
 */
namespace DALTEDOR.Report.Composer
{
    public static class ReportResultsComposerOptionsExtensions
    {
        /// <summary>
        /// Use to copy ReportResultsComposerOptions object
        /// </summary>
        public static void SetOptions(this IReportResultsComposerOptions target, IReportResultsComposerOptions source)
        {
            // Six settings are copied here. A property added to the options interface must also be
            // added here, or copies will keep the target's old value for it.
            target.ComposeType = source.ComposeType;
            target.IncludeJobsContainer = source.IncludeJobsContainer;
            target.IncludeLoadsContainer = source.IncludeLoadsContainer;
            target.SearchSelectionContainerUnderLoads = source.SearchSelectionContainerUnderLoads;
            target.IncludeStandardContainers = source.IncludeStandardContainers;
            target.ConvertContainers = source.ConvertContainers;
        }

        /// <summary>
        /// Use to copy ReportResultsComposerOptions object
        /// </summary>
        public static void SetOptions(this IReportResultsComposerWithReportReference target, IReportResultsComposerWithReportReference source)
        {
            // The casts make this call bind to the options-only overload rather than to this one.
            SetOptions((IReportResultsComposerOptions)target, (IReportResultsComposerOptions)source);
            target.ReportId = source.ReportId;
        }
    }
}
