#pragma warning disable 1591

namespace SharedResources.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Resources {
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Helpdesk_skype {
            get {
                return ResourceManager.GetString("Helpdesk_skype", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string HelpRunner_UnableToOpenFile {
            get {
                return ResourceManager.GetString("HelpRunner_UnableToOpenFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap HighligheAmongOtherWelds {
            get {
                object obj = ResourceManager.GetObject("HighligheAmongOtherWelds", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap HighLightPoints {
            get {
                object obj = ResourceManager.GetObject("HighLightPoints", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap HistogramExpand {
            get {
                object obj = ResourceManager.GetObject("HistogramExpand", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string HistogramPlot {
            get {
                return ResourceManager.GetString("HistogramPlot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap HistogramPlotIcon {
            get {
                object obj = ResourceManager.GetObject("HistogramPlotIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap HotSpotStressFormula {
            get {
                object obj = ResourceManager.GetObject("HotSpotStressFormula", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap HotSpotTypes {
            get {
                object obj = ResourceManager.GetObject("HotSpotTypes", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string HoursMinutes {
            get {
                return ResourceManager.GetString("HoursMinutes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string HydroloadOptionsNotDefined {
            get {
                return ResourceManager.GetString("HydroloadOptionsNotDefined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string HydroloadProfileNotSelected {
            get {
                return ResourceManager.GetString("HydroloadProfileNotSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap icon_excel {
            get {
                object obj = ResourceManager.GetObject("icon_excel", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap icon_move_right {
            get {
                object obj = ResourceManager.GetObject("icon_move_right", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap iconno {
            get {
                object obj = ResourceManager.GetObject("iconno", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap IconNone {
            get {
                object obj = ResourceManager.GetObject("IconNone", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap iconyes {
            get {
                object obj = ResourceManager.GetObject("iconyes", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ILoadIcon {
            get {
                object obj = ResourceManager.GetObject("ILoadIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ILoadModeTable {
            get {
                return ResourceManager.GetString("ILoadModeTable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ILoadSummaryIcon {
            get {
                object obj = ResourceManager.GetObject("ILoadSummaryIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ImageFileCorrupted {
            get {
                return ResourceManager.GetString("ImageFileCorrupted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ImageSaved {
            get {
                return ResourceManager.GetString("ImageSaved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Import {
            get {
                return ResourceManager.GetString("Import", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Import_CalculatedByDALTEDOR {
            get {
                return ResourceManager.GetString("Import_CalculatedByDALTEDOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Import_FromObject {
            get {
                return ResourceManager.GetString("Import_FromObject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap import_results {
            get {
                object obj = ResourceManager.GetObject("import_results", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ImportCmType {
            get {
                return ResourceManager.GetString("ImportCmType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ImportDistribute {
            get {
                return ResourceManager.GetString("ImportDistribute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ImportDocXTag {
            get {
                return ResourceManager.GetString("ImportDocXTag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ImportFailed {
            get {
                return ResourceManager.GetString("ImportFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ImportFEMLoad {
            get {
                object obj = ResourceManager.GetObject("ImportFEMLoad", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ImportFromAnsysMechanical32 {
            get {
                object obj = ResourceManager.GetObject("ImportFromAnsysMechanical32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ImportFromGroup {
            get {
                object obj = ResourceManager.GetObject("ImportFromGroup", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ImportFromNamedSelection {
            get {
                object obj = ResourceManager.GetObject("ImportFromNamedSelection", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ImportFromReport {
            get {
                object obj = ResourceManager.GetObject("ImportFromReport", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap importGeneralIcon {
            get {
                object obj = ResourceManager.GetObject("importGeneralIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ImportILVector {
            get {
                object obj = ResourceManager.GetObject("ImportILVector", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ImportLength {
            get {
                return ResourceManager.GetString("ImportLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ImportLengthFactor {
            get {
                return ResourceManager.GetString("ImportLengthFactor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ImportLoads_PasteOnlyForCells {
            get {
                return ResourceManager.GetString("ImportLoads_PasteOnlyForCells", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ImportPlot {
            get {
                object obj = ResourceManager.GetObject("ImportPlot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ImportResults {
            get {
                return ResourceManager.GetString("ImportResults", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ImportSectionFrom {
            get {
                return ResourceManager.GetString("ImportSectionFrom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ImportSlenderness {
            get {
                return ResourceManager.GetString("ImportSlenderness", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ImportTables {
            get {
                object obj = ResourceManager.GetObject("ImportTables", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ImportWordDocument {
            get {
                object obj = ResourceManager.GetObject("ImportWordDocument", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string IncludeContent {
            get {
                return ResourceManager.GetString("IncludeContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Included {
            get {
                return ResourceManager.GetString("Included", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string IncludedConstraints {
            get {
                return ResourceManager.GetString("IncludedConstraints", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string IncludedFemLoads {
            get {
                return ResourceManager.GetString("IncludedFemLoads", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string IncludeLoadsTable {
            get {
                return ResourceManager.GetString("IncludeLoadsTable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string IncludeLoadTimeHistory {
            get {
                return ResourceManager.GetString("IncludeLoadTimeHistory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string IncludeSumForces {
            get {
                return ResourceManager.GetString("IncludeSumForces", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string IncludeTables {
            get {
                return ResourceManager.GetString("IncludeTables", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string IncorrectInputData {
            get {
                return ResourceManager.GetString("IncorrectInputData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string IndividualLoad {
            get {
                return ResourceManager.GetString("IndividualLoad", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string IndividualLoadDoesNotExist {
            get {
                return ResourceManager.GetString("IndividualLoadDoesNotExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string IndividualLoads {
            get {
                return ResourceManager.GetString("IndividualLoads", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap info {
            get {
                object obj = ResourceManager.GetObject("info", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string InitializeControls {
            get {
                return ResourceManager.GetString("InitializeControls", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string InitializeControlsFailed {
            get {
                return ResourceManager.GetString("InitializeControlsFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string InitializeMainFormFailed {
            get {
                return ResourceManager.GetString("InitializeMainFormFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Input {
            get {
                return ResourceManager.GetString("Input", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string InsertMinMax {
            get {
                return ResourceManager.GetString("InsertMinMax", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string InsertNodesCoords {
            get {
                return ResourceManager.GetString("InsertNodesCoords", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string InsertPlot {
            get {
                return ResourceManager.GetString("InsertPlot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Interpolation {
            get {
                object obj = ResourceManager.GetObject("Interpolation", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Introduction {
            get {
                return ResourceManager.GetString("Introduction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string InvalidNumber {
            get {
                return ResourceManager.GetString("InvalidNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string InvalidNumberFormat {
            get {
                return ResourceManager.GetString("InvalidNumberFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string InvalidNumberFormat2 {
            get {
                return ResourceManager.GetString("InvalidNumberFormat2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string InvalidNumberFormatCellsHighlighted {
            get {
                return ResourceManager.GetString("InvalidNumberFormatCellsHighlighted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string InvalidNumberSeparator {
            get {
                return ResourceManager.GetString("InvalidNumberSeparator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string InvalidPath {
            get {
                return ResourceManager.GetString("InvalidPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Invertion {
            get {
                object obj = ResourceManager.GetObject("Invertion", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap isect {
            get {
                object obj = ResourceManager.GetObject("isect", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string IsNotDefined {
            get {
                return ResourceManager.GetString("IsNotDefined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Iso_AiscNotDefined {
            get {
                return ResourceManager.GetString("Iso_AiscNotDefined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Item {
            get {
                return ResourceManager.GetString("Item", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Item_Label_Plot {
            get {
                return ResourceManager.GetString("Item_Label_Plot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Item_Plotter {
            get {
                return ResourceManager.GetString("Item_Plotter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ItemCannotBePasted {
            get {
                return ResourceManager.GetString("ItemCannotBePasted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Items {
            get {
                return ResourceManager.GetString("Items", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Items_NotFound {
            get {
                return ResourceManager.GetString("Items_NotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Items_NotSelected {
            get {
                return ResourceManager.GetString("Items_NotSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ItemsInTalbe {
            get {
                return ResourceManager.GetString("ItemsInTalbe", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ItemsWithCycles {
            get {
                return ResourceManager.GetString("ItemsWithCycles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Iteration {
            get {
                return ResourceManager.GetString("Iteration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Job {
            get {
                return ResourceManager.GetString("Job", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Job_AnalysisChanged {
            get {
                return ResourceManager.GetString("Job_AnalysisChanged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Job_AnalysisTypeNotSelected {
            get {
                return ResourceManager.GetString("Job_AnalysisTypeNotSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Job_FailedImportAnalysis {
            get {
                return ResourceManager.GetString("Job_FailedImportAnalysis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Job_NoLoads {
            get {
                return ResourceManager.GetString("Job_NoLoads", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Job_NotAllLoadsWereIncludedInAnalysis {
            get {
                return ResourceManager.GetString("Job_NotAllLoadsWereIncludedInAnalysis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Job_Plot {
            get {
                return ResourceManager.GetString("Job_Plot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Job_ResultNotRequest {
            get {
                return ResourceManager.GetString("Job_ResultNotRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Job_SelectionEmpty {
            get {
                return ResourceManager.GetString("Job_SelectionEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Job_SourceAnalysisNone {
            get {
                return ResourceManager.GetString("Job_SourceAnalysisNone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Job_Table {
            get {
                return ResourceManager.GetString("Job_Table", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Job_UpdateModel {
            get {
                return ResourceManager.GetString("Job_UpdateModel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string JobAnalysisNoLoads {
            get {
                return ResourceManager.GetString("JobAnalysisNoLoads", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string JobCalcualtionStopped {
            get {
                return ResourceManager.GetString("JobCalcualtionStopped", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap JobIcon {
            get {
                object obj = ResourceManager.GetObject("JobIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string JobLinearModeTableError {
            get {
                return ResourceManager.GetString("JobLinearModeTableError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string JobNotContainsLoads {
            get {
                return ResourceManager.GetString("JobNotContainsLoads", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string JobSelectionEmpty {
            get {
                return ResourceManager.GetString("JobSelectionEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string JobsNotAnalyzed {
            get {
                return ResourceManager.GetString("JobsNotAnalyzed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap JobSummaryIcon {
            get {
                object obj = ResourceManager.GetObject("JobSummaryIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Joint {
            get {
                return ResourceManager.GetString("Joint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Joint_1D {
            get {
                return ResourceManager.GetString("Joint_1D", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Joint_2D {
            get {
                return ResourceManager.GetString("Joint_2D", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Joint_3D {
            get {
                return ResourceManager.GetString("Joint_3D", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Joint_BeamPlate {
            get {
                return ResourceManager.GetString("Joint_BeamPlate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Joint_Check_Eurocode {
            get {
                return ResourceManager.GetString("Joint_Check_Eurocode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Joint_Check_ISO {
            get {
                return ResourceManager.GetString("Joint_Check_ISO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Joint_Check_LRFD {
            get {
                return ResourceManager.GetString("Joint_Check_LRFD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Joint_Check_Norsok {
            get {
                return ResourceManager.GetString("Joint_Check_Norsok", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Joint_Check_WSD {
            get {
                return ResourceManager.GetString("Joint_Check_WSD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Joint_Export {
            get {
                return ResourceManager.GetString("Joint_Export", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Joint_Free {
            get {
                return ResourceManager.GetString("Joint_Free", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Joint_ParametersWereCalculated {
            get {
                return ResourceManager.GetString("Joint_ParametersWereCalculated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Joint_RecalculateParameters {
            get {
                return ResourceManager.GetString("Joint_RecalculateParameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Joint_UserJoints {
            get {
                return ResourceManager.GetString("Joint_UserJoints", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string JointCheck {
            get {
                return ResourceManager.GetString("JointCheck", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string JointCheck_AngleWarning {
            get {
                return ResourceManager.GetString("JointCheck_AngleWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string JointCheck_BraceEffectiveLc {
            get {
                return ResourceManager.GetString("JointCheck_BraceEffectiveLc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string JointCheck_Chord_Angle_Warning {
            get {
                return ResourceManager.GetString("JointCheck_Chord_Angle_Warning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string JointCheck_Chords_with_Cans {
            get {
                return ResourceManager.GetString("JointCheck_Chords_with_Cans", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string JointCheck_ClearAll {
            get {
                return ResourceManager.GetString("JointCheck_ClearAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string JointCheck_NomianalChordT {
            get {
                return ResourceManager.GetString("JointCheck_NomianalChordT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string JointCheck_NoResultsThatPassLimits {
            get {
                return ResourceManager.GetString("JointCheck_NoResultsThatPassLimits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap JointCheckIcon {
            get {
                object obj = ResourceManager.GetObject("JointCheckIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string JointExported {
            get {
                return ResourceManager.GetString("JointExported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string JointFinder_AllJointsWillBeRemoved {
            get {
                return ResourceManager.GetString("JointFinder_AllJointsWillBeRemoved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string JointFinder_JointExist {
            get {
                return ResourceManager.GetString("JointFinder_JointExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string JointFinder_NoJointsToDisplay {
            get {
                return ResourceManager.GetString("JointFinder_NoJointsToDisplay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string JointFinder_SelectNode {
            get {
                return ResourceManager.GetString("JointFinder_SelectNode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string JointFinderWereRead {
            get {
                return ResourceManager.GetString("JointFinderWereRead", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string JointFound {
            get {
                return ResourceManager.GetString("JointFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string JointIDs {
            get {
                return ResourceManager.GetString("JointIDs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string JointPlotFailed {
            get {
                return ResourceManager.GetString("JointPlotFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Joints {
            get {
                return ResourceManager.GetString("Joints", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string LabelType {
            get {
                return ResourceManager.GetString("LabelType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string LatestVersionIsUsed {
            get {
                return ResourceManager.GetString("LatestVersionIsUsed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Layers {
            get {
                object obj = ResourceManager.GetObject("Layers", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Layup_Id {
            get {
                return ResourceManager.GetString("Layup_Id", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Layups {
            get {
                return ResourceManager.GetString("Layups", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string LegendSettings {
            get {
                return ResourceManager.GetString("LegendSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap LegendSettings1 {
            get {
                object obj = ResourceManager.GetObject("LegendSettings1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Length_Allowable {
            get {
                return ResourceManager.GetString("Length_Allowable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string LengthGreaterWidth {
            get {
                return ResourceManager.GetString("LengthGreaterWidth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string LevelsAreNotAsceending {
            get {
                return ResourceManager.GetString("LevelsAreNotAsceending", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string LevelValuesAreNotDescending {
            get {
                return ResourceManager.GetString("LevelValuesAreNotDescending", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap LGroupIcon {
            get {
                object obj = ResourceManager.GetObject("LGroupIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string LGroupItemNotFound {
            get {
                return ResourceManager.GetString("LGroupItemNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap LGroupResults {
            get {
                object obj = ResourceManager.GetObject("LGroupResults", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap LGroupSummary {
            get {
                object obj = ResourceManager.GetObject("LGroupSummary", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string LGVector {
            get {
                return ResourceManager.GetString("LGVector", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string LGVectorExist {
            get {
                return ResourceManager.GetString("LGVectorExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap library {
            get {
                object obj = ResourceManager.GetObject("library", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Library_CantConnect {
            get {
                return ResourceManager.GetString("Library_CantConnect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Library_Overwrite {
            get {
                return ResourceManager.GetString("Library_Overwrite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string License_AnsysInternalLicense {
            get {
                return ResourceManager.GetString("License_AnsysInternalLicense", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string License_Available_Software {
            get {
                return ResourceManager.GetString("License_Available_Software", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string License_CaeProgramNotSelected {
            get {
                return ResourceManager.GetString("License_CaeProgramNotSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string License_CantGetSN {
            get {
                return ResourceManager.GetString("License_CantGetSN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string License_ChooseAnother {
            get {
                return ResourceManager.GetString("License_ChooseAnother", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string License_Corporate {
            get {
                return ResourceManager.GetString("License_Corporate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string License_CorporateComputerMissing {
            get {
                return ResourceManager.GetString("License_CorporateComputerMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string License_CorporateLicenseObtained {
            get {
                return ResourceManager.GetString("License_CorporateLicenseObtained", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string License_DemoIsUsed {
            get {
                return ResourceManager.GetString("License_DemoIsUsed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string License_Dongle {
            get {
                return ResourceManager.GetString("License_Dongle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string License_Dongle_SNInvalid {
            get {
                return ResourceManager.GetString("License_Dongle_SNInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string License_Educational {
            get {
                return ResourceManager.GetString("License_Educational", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string License_ExpirationDate {
            get {
                return ResourceManager.GetString("License_ExpirationDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string License_Expired {
            get {
                return ResourceManager.GetString("License_Expired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string License_FailedToGet {
            get {
                return ResourceManager.GetString("License_FailedToGet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string License_FileOnStickNotFound {
            get {
                return ResourceManager.GetString("License_FileOnStickNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string License_Floating {
            get {
                return ResourceManager.GetString("License_Floating", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string License_IsNotValidLicenseFile {
            get {
                return ResourceManager.GetString("License_IsNotValidLicenseFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string License_MessageNotSent {
            get {
                return ResourceManager.GetString("License_MessageNotSent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string License_MessageSent {
            get {
                return ResourceManager.GetString("License_MessageSent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string License_ModuleNotSelected {
            get {
                return ResourceManager.GetString("License_ModuleNotSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string License_No_Plugin {
            get {
                return ResourceManager.GetString("License_No_Plugin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string License_RemovableDriveNotFound {
            get {
                return ResourceManager.GetString("License_RemovableDriveNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string License_SerialNotCorrect {
            get {
                return ResourceManager.GetString("License_SerialNotCorrect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string License_SerialNumberNotFound {
            get {
                return ResourceManager.GetString("License_SerialNumberNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string License_SingleComputer {
            get {
                return ResourceManager.GetString("License_SingleComputer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string License_SingleNotForThisCOmputer {
            get {
                return ResourceManager.GetString("License_SingleNotForThisCOmputer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string License_SuccessfullyObtained {
            get {
                return ResourceManager.GetString("License_SuccessfullyObtained", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string License_Trial {
            get {
                return ResourceManager.GetString("License_Trial", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string License_TrialObtained {
            get {
                return ResourceManager.GetString("License_TrialObtained", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string License_UnableToSendRequest {
            get {
                return ResourceManager.GetString("License_UnableToSendRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string License_USB_sendfile {
            get {
                return ResourceManager.GetString("License_USB_sendfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string License_USB_sendfile2 {
            get {
                return ResourceManager.GetString("License_USB_sendfile2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string License_USB_sendStick {
            get {
                return ResourceManager.GetString("License_USB_sendStick", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string License_USB_SN {
            get {
                return ResourceManager.GetString("License_USB_SN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string License_USB_uptodate {
            get {
                return ResourceManager.GetString("License_USB_uptodate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string License_USBDongleNotFound {
            get {
                return ResourceManager.GetString("License_USBDongleNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string License_USBNotFound {
            get {
                return ResourceManager.GetString("License_USBNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string License_VersionFailed {
            get {
                return ResourceManager.GetString("License_VersionFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string LicenseDemoIsUsed {
            get {
                return ResourceManager.GetString("LicenseDemoIsUsed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string LicensedtoCompany {
            get {
                return ResourceManager.GetString("LicensedtoCompany", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string LicenseFloatingActiveAmount {
            get {
                return ResourceManager.GetString("LicenseFloatingActiveAmount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string LicenseFloatingConnecting {
            get {
                return ResourceManager.GetString("LicenseFloatingConnecting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string LicenseFloatingDeclined0 {
            get {
                return ResourceManager.GetString("LicenseFloatingDeclined0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string LicenseFloatingDeclined2 {
            get {
                return ResourceManager.GetString("LicenseFloatingDeclined2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string LicenseFloatingLost {
            get {
                return ResourceManager.GetString("LicenseFloatingLost", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string LicenseFloatingLost3 {
            get {
                return ResourceManager.GetString("LicenseFloatingLost3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string LicenseFloatingLost4 {
            get {
                return ResourceManager.GetString("LicenseFloatingLost4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string LicenseFloatingNotObtained {
            get {
                return ResourceManager.GetString("LicenseFloatingNotObtained", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string LicenseFloatingNotRespoding {
            get {
                return ResourceManager.GetString("LicenseFloatingNotRespoding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string LicenseFloatingObtained {
            get {
                return ResourceManager.GetString("LicenseFloatingObtained", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string LicenseFloatingRequestNoRespond {
            get {
                return ResourceManager.GetString("LicenseFloatingRequestNoRespond", resourceCulture);
            }
        }
    }
}
#pragma warning restore 1591
