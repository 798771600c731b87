namespace SharedResources.Properties {
    public partial class Resources {
        
        public static string PF_Clear_Results_Question {
            get {
                return ResourceManager.GetString("PF_Clear_Results_Question", resourceCulture);
            }
        }
        
        public static string PF_Clear_Results_Warning {
            get {
                return ResourceManager.GetString("PF_Clear_Results_Warning", resourceCulture);
            }
        }
        
        public static string PF_CommonElementsInEntities {
            get {
                return ResourceManager.GetString("PF_CommonElementsInEntities", resourceCulture);
            }
        }
        
        public static string PF_EdgeCount {
            get {
                return ResourceManager.GetString("PF_EdgeCount", resourceCulture);
            }
        }
        
        public static string PF_Edges {
            get {
                return ResourceManager.GetString("PF_Edges", resourceCulture);
            }
        }
        
        public static string PF_Export_Panels_To_Components {
            get {
                return ResourceManager.GetString("PF_Export_Panels_To_Components", resourceCulture);
            }
        }
        
        public static string PF_Export_Plates_To_Components {
            get {
                return ResourceManager.GetString("PF_Export_Plates_To_Components", resourceCulture);
            }
        }
        
        public static string PF_Export_Siffeners_Girders_To_Components {
            get {
                return ResourceManager.GetString("PF_Export_Siffeners_Girders_To_Components", resourceCulture);
            }
        }
        
        public static string PF_Export_Stiffeners_Girders_To_Components {
            get {
                return ResourceManager.GetString("PF_Export_Stiffeners_Girders_To_Components", resourceCulture);
            }
        }
        
        public static string PF_Failed_To_Create_Panel {
            get {
                return ResourceManager.GetString("PF_Failed_To_Create_Panel", resourceCulture);
            }
        }
        
        public static string PF_Fialed_To_Analyze_Panels {
            get {
                return ResourceManager.GetString("PF_Fialed_To_Analyze_Panels", resourceCulture);
            }
        }
        
        public static string PF_Girder {
            get {
                return ResourceManager.GetString("PF_Girder", resourceCulture);
            }
        }
        
        public static string PF_GirderCombineError {
            get {
                return ResourceManager.GetString("PF_GirderCombineError", resourceCulture);
            }
        }
        
        public static string PF_GirdersCount {
            get {
                return ResourceManager.GetString("PF_GirdersCount", resourceCulture);
            }
        }
        
        public static string PF_GroupAllPlates {
            get {
                return ResourceManager.GetString("PF_GroupAllPlates", resourceCulture);
            }
        }
        
        public static string PF_GroupCustomPlates {
            get {
                return ResourceManager.GetString("PF_GroupCustomPlates", resourceCulture);
            }
        }
        
        public static string PF_GroupUndefinedCustom {
            get {
                return ResourceManager.GetString("PF_GroupUndefinedCustom", resourceCulture);
            }
        }
        
        public static string PF_GroupUndefinedDimensions {
            get {
                return ResourceManager.GetString("PF_GroupUndefinedDimensions", resourceCulture);
            }
        }
        
        public static string PF_Highlight_Selected_Panels {
            get {
                return ResourceManager.GetString("PF_Highlight_Selected_Panels", resourceCulture);
            }
        }
        
        public static string PF_Highlight_Selected_Plates {
            get {
                return ResourceManager.GetString("PF_Highlight_Selected_Plates", resourceCulture);
            }
        }
        
        public static string PF_Highlight_Selected_Stiffeners_Girders {
            get {
                return ResourceManager.GetString("PF_Highlight_Selected_Stiffeners_Girders", resourceCulture);
            }
        }
        
        public static string PF_Index {
            get {
                return ResourceManager.GetString("PF_Index", resourceCulture);
            }
        }
        
        public static string PF_Min {
            get {
                return ResourceManager.GetString("PF_Min", resourceCulture);
            }
        }
        
        public static string PF_None {
            get {
                return ResourceManager.GetString("PF_None", resourceCulture);
            }
        }
        
        public static string PF_NotDefined {
            get {
                return ResourceManager.GetString("PF_NotDefined", resourceCulture);
            }
        }
        
        public static string PF_Original {
            get {
                return ResourceManager.GetString("PF_Original", resourceCulture);
            }
        }
        
        public static string PF_Panel {
            get {
                return ResourceManager.GetString("PF_Panel", resourceCulture);
            }
        }
        
        public static string PF_PanelLength {
            get {
                return ResourceManager.GetString("PF_PanelLength", resourceCulture);
            }
        }
        
        public static string PF_PanelWidth {
            get {
                return ResourceManager.GetString("PF_PanelWidth", resourceCulture);
            }
        }
        
        public static string PF_PasteDataDimensionsError {
            get {
                return ResourceManager.GetString("PF_PasteDataDimensionsError", resourceCulture);
            }
        }
        
        public static string PF_PasteDataDirectionError {
            get {
                return ResourceManager.GetString("PF_PasteDataDirectionError", resourceCulture);
            }
        }
        
        public static string PF_PickBorderNodes {
            get {
                return ResourceManager.GetString("PF_PickBorderNodes", resourceCulture);
            }
        }
        
        public static string PF_PickElements {
            get {
                return ResourceManager.GetString("PF_PickElements", resourceCulture);
            }
        }
        
        public static string PF_PickElements_ForNewStiffener {
            get {
                return ResourceManager.GetString("PF_PickElements_ForNewStiffener", resourceCulture);
            }
        }
        
        public static string PF_PickExtraBorders {
            get {
                return ResourceManager.GetString("PF_PickExtraBorders", resourceCulture);
            }
        }
        
        public static string PF_Plate {
            get {
                return ResourceManager.GetString("PF_Plate", resourceCulture);
            }
        }
        
        public static string PF_PlateBorder {
            get {
                return ResourceManager.GetString("PF_PlateBorder", resourceCulture);
            }
        }
        
        public static string PF_Plates_Different_Panels {
            get {
                return ResourceManager.GetString("PF_Plates_Different_Panels", resourceCulture);
            }
        }
        
        public static string PF_Plates_Not_Connected {
            get {
                return ResourceManager.GetString("PF_Plates_Not_Connected", resourceCulture);
            }
        }
        
        public static string PF_PlatesColors {
            get {
                return ResourceManager.GetString("PF_PlatesColors", resourceCulture);
            }
        }
        
        public static string PF_PlatesCount {
            get {
                return ResourceManager.GetString("PF_PlatesCount", resourceCulture);
            }
        }
        
        public static string PF_PlatesDimensions {
            get {
                return ResourceManager.GetString("PF_PlatesDimensions", resourceCulture);
            }
        }
        
        public static string PF_PlatesIDs {
            get {
                return ResourceManager.GetString("PF_PlatesIDs", resourceCulture);
            }
        }
        
        public static string PF_PlatesLength {
            get {
                return ResourceManager.GetString("PF_PlatesLength", resourceCulture);
            }
        }
        
        public static string PF_PlatesNumberofCorners {
            get {
                return ResourceManager.GetString("PF_PlatesNumberofCorners", resourceCulture);
            }
        }
        
        public static string PF_PlatesWidth {
            get {
                return ResourceManager.GetString("PF_PlatesWidth", resourceCulture);
            }
        }
        
        public static string PF_Preview_Selected_Panels {
            get {
                return ResourceManager.GetString("PF_Preview_Selected_Panels", resourceCulture);
            }
        }
        
        public static string PF_Preview_Selected_Plates {
            get {
                return ResourceManager.GetString("PF_Preview_Selected_Plates", resourceCulture);
            }
        }
        
        public static string PF_Preview_Selected_Stiffeners_Girders {
            get {
                return ResourceManager.GetString("PF_Preview_Selected_Stiffeners_Girders", resourceCulture);
            }
        }
        
        public static string PF_PsiX {
            get {
                return ResourceManager.GetString("PF_PsiX", resourceCulture);
            }
        }
        
        public static string PF_PsiY {
            get {
                return ResourceManager.GetString("PF_PsiY", resourceCulture);
            }
        }
        
        public static string PF_RelatedSection {
            get {
                return ResourceManager.GetString("PF_RelatedSection", resourceCulture);
            }
        }
        
        public static string PF_RowsNotMatch {
            get {
                return ResourceManager.GetString("PF_RowsNotMatch", resourceCulture);
            }
        }
        
        public static string PF_DALTEDORPlot {
            get {
                return ResourceManager.GetString("PF_DALTEDORPlot", resourceCulture);
            }
        }
        
        public static string PF_SearchFailed {
            get {
                return ResourceManager.GetString("PF_SearchFailed", resourceCulture);
            }
        }
        
        public static string PF_SearchPlates {
            get {
                return ResourceManager.GetString("PF_SearchPlates", resourceCulture);
            }
        }
        
        public static string PF_SearchSections {
            get {
                return ResourceManager.GetString("PF_SearchSections", resourceCulture);
            }
        }
        
        public static string PF_SearchSectionsStopped {
            get {
                return ResourceManager.GetString("PF_SearchSectionsStopped", resourceCulture);
            }
        }
        
        public static string PF_Section_Analyzed {
            get {
                return ResourceManager.GetString("PF_Section_Analyzed", resourceCulture);
            }
        }
        
        public static string PF_SectionCustom {
            get {
                return ResourceManager.GetString("PF_SectionCustom", resourceCulture);
            }
        }
        
        public static string PF_Sections_Analysis_Finished {
            get {
                return ResourceManager.GetString("PF_Sections_Analysis_Finished", resourceCulture);
            }
        }
        
        public static string PF_Sections_Analyzed_Warning {
            get {
                return ResourceManager.GetString("PF_Sections_Analyzed_Warning", resourceCulture);
            }
        }
        
        public static string PF_Sections_Found {
            get {
                return ResourceManager.GetString("PF_Sections_Found", resourceCulture);
            }
        }
        
        public static string PF_SectionSearchFinished {
            get {
                return ResourceManager.GetString("PF_SectionSearchFinished", resourceCulture);
            }
        }
        
        public static string PF_SectionSearchStarted {
            get {
                return ResourceManager.GetString("PF_SectionSearchStarted", resourceCulture);
            }
        }
        
        public static string PF_SectionX {
            get {
                return ResourceManager.GetString("PF_SectionX", resourceCulture);
            }
        }
        
        public static string PF_SectionY {
            get {
                return ResourceManager.GetString("PF_SectionY", resourceCulture);
            }
        }
        
        public static string PF_SectionZ {
            get {
                return ResourceManager.GetString("PF_SectionZ", resourceCulture);
            }
        }
        
        public static string PF_Set_Dimensions_Plates {
            get {
                return ResourceManager.GetString("PF_Set_Dimensions_Plates", resourceCulture);
            }
        }
        
        public static string PF_Set_Dimensions_Stiffeners_Girders {
            get {
                return ResourceManager.GetString("PF_Set_Dimensions_Stiffeners_Girders", resourceCulture);
            }
        }
        
        public static string PF_Shared_Girders_Count {
            get {
                return ResourceManager.GetString("PF_Shared_Girders_Count", resourceCulture);
            }
        }
        
        public static string PF_SharedPlatesCount {
            get {
                return ResourceManager.GetString("PF_SharedPlatesCount", resourceCulture);
            }
        }
        
        public static string PF_SplitPart2 {
            get {
                return ResourceManager.GetString("PF_SplitPart2", resourceCulture);
            }
        }
        
        public static string PF_SplittingError {
            get {
                return ResourceManager.GetString("PF_SplittingError", resourceCulture);
            }
        }
        
        public static string PF_Stiffener {
            get {
                return ResourceManager.GetString("PF_Stiffener", resourceCulture);
            }
        }
        
        public static string PF_Stiffener_SplittingError {
            get {
                return ResourceManager.GetString("PF_Stiffener_SplittingError", resourceCulture);
            }
        }
        
        public static string PF_Stiffeners_Different_Panels {
            get {
                return ResourceManager.GetString("PF_Stiffeners_Different_Panels", resourceCulture);
            }
        }
        
        public static string PF_Stiffeners_Not_Connected {
            get {
                return ResourceManager.GetString("PF_Stiffeners_Not_Connected", resourceCulture);
            }
        }
        
        public static string PF_StiffenersCount {
            get {
                return ResourceManager.GetString("PF_StiffenersCount", resourceCulture);
            }
        }
        
        public static string PF_StiffenerType {
            get {
                return ResourceManager.GetString("PF_StiffenerType", resourceCulture);
            }
        }
        
        public static string Phone {
            get {
                return ResourceManager.GetString("Phone", resourceCulture);
            }
        }
        
        public static string PickCoordinate {
            get {
                return ResourceManager.GetString("PickCoordinate", resourceCulture);
            }
        }
        
        public static string PickNodes {
            get {
                return ResourceManager.GetString("PickNodes", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap PictureIcon {
            get {
                object obj = ResourceManager.GetObject("PictureIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap Plane {
            get {
                object obj = ResourceManager.GetObject("Plane", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Plate_DimensionWarning {
            get {
                return ResourceManager.GetString("Plate_DimensionWarning", resourceCulture);
            }
        }
        
        public static string Plate_SwapDimensionsQuestion {
            get {
                return ResourceManager.GetString("Plate_SwapDimensionsQuestion", resourceCulture);
            }
        }
        
        public static string Plate_Thickness {
            get {
                return ResourceManager.GetString("Plate_Thickness", resourceCulture);
            }
        }
        
        public static string Plate_Thicknesses {
            get {
                return ResourceManager.GetString("Plate_Thicknesses", resourceCulture);
            }
        }
        
        public static string Plate_UseComma {
            get {
                return ResourceManager.GetString("Plate_UseComma", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap PlateBucklingCheckIcon {
            get {
                object obj = ResourceManager.GetObject("PlateBucklingCheckIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string PlateBucklingConversion {
            get {
                return ResourceManager.GetString("PlateBucklingConversion", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap PlateBucklingTest {
            get {
                object obj = ResourceManager.GetObject("PlateBucklingTest", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Plates_Not_Loaded {
            get {
                return ResourceManager.GetString("Plates_Not_Loaded", resourceCulture);
            }
        }
        
        public static string PlatesNotFoundCorresponding {
            get {
                return ResourceManager.GetString("PlatesNotFoundCorresponding", resourceCulture);
            }
        }
        
        public static string PlatesNotSelected {
            get {
                return ResourceManager.GetString("PlatesNotSelected", resourceCulture);
            }
        }
        
        public static string PleaseWait {
            get {
                return ResourceManager.GetString("PleaseWait", resourceCulture);
            }
        }
        
        public static string Plot {
            get {
                return ResourceManager.GetString("Plot", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap plot_16x16 {
            get {
                object obj = ResourceManager.GetObject("plot_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Plot_AboveMaximum {
            get {
                return ResourceManager.GetString("Plot_AboveMaximum", resourceCulture);
            }
        }
        
        public static string Plot_Abs {
            get {
                return ResourceManager.GetString("Plot_Abs", resourceCulture);
            }
        }
        
        public static string Plot_And {
            get {
                return ResourceManager.GetString("Plot_And", resourceCulture);
            }
        }
        
        public static string Plot_Average {
            get {
                return ResourceManager.GetString("Plot_Average", resourceCulture);
            }
        }
        
        public static string Plot_BelowMinimum {
            get {
                return ResourceManager.GetString("Plot_BelowMinimum", resourceCulture);
            }
        }
        
        public static string Plot_Between {
            get {
                return ResourceManager.GetString("Plot_Between", resourceCulture);
            }
        }
        
        public static string Plot_CategoryIsNotRequested {
            get {
                return ResourceManager.GetString("Plot_CategoryIsNotRequested", resourceCulture);
            }
        }
        
        public static string Plot_Centroid {
            get {
                return ResourceManager.GetString("Plot_Centroid", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap Plot_Check_Criteria {
            get {
                object obj = ResourceManager.GetObject("Plot_Check_Criteria", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Plot_ContourError {
            get {
                return ResourceManager.GetString("Plot_ContourError", resourceCulture);
            }
        }
        
        public static string Plot_CornerResults {
            get {
                return ResourceManager.GetString("Plot_CornerResults", resourceCulture);
            }
        }
        
        public static string Plot_Criteria {
            get {
                return ResourceManager.GetString("Plot_Criteria", resourceCulture);
            }
        }
        
        public static string Plot_Infinity {
            get {
                return ResourceManager.GetString("Plot_Infinity", resourceCulture);
            }
        }
        
        public static string Plot_InvalidLabelsPerRow {
            get {
                return ResourceManager.GetString("Plot_InvalidLabelsPerRow", resourceCulture);
            }
        }
        
        public static string Plot_Max {
            get {
                return ResourceManager.GetString("Plot_Max", resourceCulture);
            }
        }
        
        public static string Plot_Min {
            get {
                return ResourceManager.GetString("Plot_Min", resourceCulture);
            }
        }
        
        public static string Plot_MultiLoadPlot {
            get {
                return ResourceManager.GetString("Plot_MultiLoadPlot", resourceCulture);
            }
        }
        
        public static string Plot_No_Welds {
            get {
                return ResourceManager.GetString("Plot_No_Welds", resourceCulture);
            }
        }
        
        public static string Plot_NoAveraging {
            get {
                return ResourceManager.GetString("Plot_NoAveraging", resourceCulture);
            }
        }
        
        public static string Plot_NoElementAccordingLimits {
            get {
                return ResourceManager.GetString("Plot_NoElementAccordingLimits", resourceCulture);
            }
        }
        
        public static string Plot_NotAllElementsDisplayed {
            get {
                return ResourceManager.GetString("Plot_NotAllElementsDisplayed", resourceCulture);
            }
        }
        
        public static string Plot_Outside {
            get {
                return ResourceManager.GetString("Plot_Outside", resourceCulture);
            }
        }
        
        public static string Plot_PlottingFailed {
            get {
                return ResourceManager.GetString("Plot_PlottingFailed", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap plot_welded_not_welded {
            get {
                object obj = ResourceManager.GetObject("plot_welded_not_welded", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap PlotAdd {
            get {
                object obj = ResourceManager.GetObject("PlotAdd", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap PlotBeamMemberLength {
            get {
                object obj = ResourceManager.GetObject("PlotBeamMemberLength", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string PlotContourNotDispayed {
            get {
                return ResourceManager.GetString("PlotContourNotDispayed", resourceCulture);
            }
        }
        
        public static string PlotCriteriaLoadFailed {
            get {
                return ResourceManager.GetString("PlotCriteriaLoadFailed", resourceCulture);
            }
        }
        
        public static string PlotDisplayed {
            get {
                return ResourceManager.GetString("PlotDisplayed", resourceCulture);
            }
        }
        
        public static string PlotForces {
            get {
                return ResourceManager.GetString("PlotForces", resourceCulture);
            }
        }
        
        public static string PlotLoadFailed {
            get {
                return ResourceManager.GetString("PlotLoadFailed", resourceCulture);
            }
        }
        
        public static string PlotProfile {
            get {
                return ResourceManager.GetString("PlotProfile", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap PlotsIcon {
            get {
                object obj = ResourceManager.GetObject("PlotsIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string PlotSignature {
            get {
                return ResourceManager.GetString("PlotSignature", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap plotstep_16x16 {
            get {
                object obj = ResourceManager.GetObject("plotstep_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap PlotThickness {
            get {
                object obj = ResourceManager.GetObject("PlotThickness", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Plotting {
            get {
                return ResourceManager.GetString("Plotting", resourceCulture);
            }
        }
        
        public static string Plotting_Failed {
            get {
                return ResourceManager.GetString("Plotting_Failed", resourceCulture);
            }
        }
        
        public static string PlotType_NotSelected {
            get {
                return ResourceManager.GetString("PlotType_NotSelected", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap PlotWeldType {
            get {
                object obj = ResourceManager.GetObject("PlotWeldType", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap plus_16x16 {
            get {
                object obj = ResourceManager.GetObject("plus_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string PointOfInterest {
            get {
                return ResourceManager.GetString("PointOfInterest", resourceCulture);
            }
        }
        
        public static string PointOfInterest_Invalid {
            get {
                return ResourceManager.GetString("PointOfInterest_Invalid", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap points {
            get {
                object obj = ResourceManager.GetObject("points", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap pois {
            get {
                object obj = ResourceManager.GetObject("pois", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap PostProcessingIcon {
            get {
                object obj = ResourceManager.GetObject("PostProcessingIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap PowerPoint {
            get {
                object obj = ResourceManager.GetObject("PowerPoint", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string PredefinedGoverningLoads {
            get {
                return ResourceManager.GetString("PredefinedGoverningLoads", resourceCulture);
            }
        }
        
        public static string PredefinedStandard {
            get {
                return ResourceManager.GetString("PredefinedStandard", resourceCulture);
            }
        }
        
        public static string Preface {
            get {
                return ResourceManager.GetString("Preface", resourceCulture);
            }
        }
        
        public static string Preface_City {
            get {
                return ResourceManager.GetString("Preface_City", resourceCulture);
            }
        }
        
        public static string Preface_ContactUs {
            get {
                return ResourceManager.GetString("Preface_ContactUs", resourceCulture);
            }
        }
        
        public static string Preface_Country {
            get {
                return ResourceManager.GetString("Preface_Country", resourceCulture);
            }
        }
        
        public static string Preface_Email {
            get {
                return ResourceManager.GetString("Preface_Email", resourceCulture);
            }
        }
        
        public static string Preface_ModelFile {
            get {
                return ResourceManager.GetString("Preface_ModelFile", resourceCulture);
            }
        }
        
        public static string Preface_ProjectFile {
            get {
                return ResourceManager.GetString("Preface_ProjectFile", resourceCulture);
            }
        }
        
        public static string Preface_ReportDateTime {
            get {
                return ResourceManager.GetString("Preface_ReportDateTime", resourceCulture);
            }
        }
        
        public static string Preface_ReportGeneratedUsing {
            get {
                return ResourceManager.GetString("Preface_ReportGeneratedUsing", resourceCulture);
            }
        }
        
        public static string Preface_ReportProfile {
            get {
                return ResourceManager.GetString("Preface_ReportProfile", resourceCulture);
            }
        }
        
        public static string Preface_Street {
            get {
                return ResourceManager.GetString("Preface_Street", resourceCulture);
            }
        }
        
        public static string Preface_Tel {
            get {
                return ResourceManager.GetString("Preface_Tel", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap PrefaceIcon {
            get {
                object obj = ResourceManager.GetObject("PrefaceIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Presentation_Designer {
            get {
                return ResourceManager.GetString("Presentation_Designer", resourceCulture);
            }
        }
        
        public static string PressureIsZero {
            get {
                return ResourceManager.GetString("PressureIsZero", resourceCulture);
            }
        }
        
        public static string Preview {
            get {
                return ResourceManager.GetString("Preview", resourceCulture);
            }
        }
        
        public static string PreviewFailed {
            get {
                return ResourceManager.GetString("PreviewFailed", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap PreviewIcon {
            get {
                object obj = ResourceManager.GetObject("PreviewIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string PreviewMode {
            get {
                return ResourceManager.GetString("PreviewMode", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap PreviewSelected {
            get {
                object obj = ResourceManager.GetObject("PreviewSelected", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap PreviewWithoutView {
            get {
                object obj = ResourceManager.GetObject("PreviewWithoutView", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap PreviewWithoutViewAndSelection {
            get {
                object obj = ResourceManager.GetObject("PreviewWithoutViewAndSelection", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap previous {
            get {
                object obj = ResourceManager.GetObject("previous", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap PrintPreview {
            get {
                object obj = ResourceManager.GetObject("PrintPreview", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string ProblemFinder_CheckingFreeEdges {
            get {
                return ResourceManager.GetString("ProblemFinder_CheckingFreeEdges", resourceCulture);
            }
        }
        
        public static string ProblemFinder_Init {
            get {
                return ResourceManager.GetString("ProblemFinder_Init", resourceCulture);
            }
        }
        
        public static string ProfileParameters {
            get {
                return ResourceManager.GetString("ProfileParameters", resourceCulture);
            }
        }
        
        public static string ProgressBuildTable {
            get {
                return ResourceManager.GetString("ProgressBuildTable", resourceCulture);
            }
        }
        
        public static string ProgressExcelExport {
            get {
                return ResourceManager.GetString("ProgressExcelExport", resourceCulture);
            }
        }
        
        public static string ProgressStop {
            get {
                return ResourceManager.GetString("ProgressStop", resourceCulture);
            }
        }
        
        public static string Project {
            get {
                return ResourceManager.GetString("Project", resourceCulture);
            }
        }
        
        public static string ProjectCantBeCreated {
            get {
                return ResourceManager.GetString("ProjectCantBeCreated", resourceCulture);
            }
        }
        
        public static string ProjectCreationFailed {
            get {
                return ResourceManager.GetString("ProjectCreationFailed", resourceCulture);
            }
        }
        
        public static string Projected {
            get {
                return ResourceManager.GetString("Projected", resourceCulture);
            }
        }
        
        public static string ProjectFileBelow2NotSupported {
            get {
                return ResourceManager.GetString("ProjectFileBelow2NotSupported", resourceCulture);
            }
        }
        
        public static string ProjectFileReadOnly {
            get {
                return ResourceManager.GetString("ProjectFileReadOnly", resourceCulture);
            }
        }
        
        public static string ProjectFileSaved {
            get {
                return ResourceManager.GetString("ProjectFileSaved", resourceCulture);
            }
        }
        
        public static string ProjectFileUnavaiable {
            get {
                return ResourceManager.GetString("ProjectFileUnavaiable", resourceCulture);
            }
        }
        
        public static string ProjectInformation {
            get {
                return ResourceManager.GetString("ProjectInformation", resourceCulture);
            }
        }
        
        public static string ProjectIsCurrentlyInUse {
            get {
                return ResourceManager.GetString("ProjectIsCurrentlyInUse", resourceCulture);
            }
        }
        
        public static string ProjectIsOpened {
            get {
                return ResourceManager.GetString("ProjectIsOpened", resourceCulture);
            }
        }
        
        public static string ProjectLoaded {
            get {
                return ResourceManager.GetString("ProjectLoaded", resourceCulture);
            }
        }
        
        public static string ProjectModelError {
            get {
                return ResourceManager.GetString("ProjectModelError", resourceCulture);
            }
        }
        
        public static string ProjectNotLoaded {
            get {
                return ResourceManager.GetString("ProjectNotLoaded", resourceCulture);
            }
        }
        
        public static string ProjectNotSaved {
            get {
                return ResourceManager.GetString("ProjectNotSaved", resourceCulture);
            }
        }
        
        public static string ProjectOutOfMemory {
            get {
                return ResourceManager.GetString("ProjectOutOfMemory", resourceCulture);
            }
        }
        
        public static string ProjectPropertiesUpdated {
            get {
                return ResourceManager.GetString("ProjectPropertiesUpdated", resourceCulture);
            }
        }
        
        public static string ProjectSavedInNewerVersion {
            get {
                return ResourceManager.GetString("ProjectSavedInNewerVersion", resourceCulture);
            }
        }
        
        public static string ProjectSavedTo {
            get {
                return ResourceManager.GetString("ProjectSavedTo", resourceCulture);
            }
        }
        
        public static string ProjectWasCreated {
            get {
                return ResourceManager.GetString("ProjectWasCreated", resourceCulture);
            }
        }
        
        public static string Prop {
            get {
                return ResourceManager.GetString("Prop", resourceCulture);
            }
        }
        
        public static string Prop_AllowTensionStress {
            get {
                return ResourceManager.GetString("Prop_AllowTensionStress", resourceCulture);
            }
        }
        
        public static string Prop_Area {
            get {
                return ResourceManager.GetString("Prop_Area", resourceCulture);
            }
        }
        
        public static string Prop_AreaMomentofInertia {
            get {
                return ResourceManager.GetString("Prop_AreaMomentofInertia", resourceCulture);
            }
        }
        
        public static string Prop_Axisymmetric {
            get {
                return ResourceManager.GetString("Prop_Axisymmetric", resourceCulture);
            }
        }
        
        public static string Prop_AxisymmetricShell {
            get {
                return ResourceManager.GetString("Prop_AxisymmetricShell", resourceCulture);
            }
        }
        
        public static string Prop_Bar {
            get {
                return ResourceManager.GetString("Prop_Bar", resourceCulture);
            }
        }
        
        public static string Prop_Beam {
            get {
                return ResourceManager.GetString("Prop_Beam", resourceCulture);
            }
        }
        
        public static string Prop_BendingOnly {
            get {
                return ResourceManager.GetString("Prop_BendingOnly", resourceCulture);
            }
        }
        
        public static string Prop_BendRadius {
            get {
                return ResourceManager.GetString("Prop_BendRadius", resourceCulture);
            }
        }
        
        public static string Prop_BendStiffness {
            get {
                return ResourceManager.GetString("Prop_BendStiffness", resourceCulture);
            }
        }
        
        public static string Prop_BondShear {
            get {
                return ResourceManager.GetString("Prop_BondShear", resourceCulture);
            }
        }
        
        public static string Prop_BottomFiber {
            get {
                return ResourceManager.GetString("Prop_BottomFiber", resourceCulture);
            }
        }
        
        public static string Prop_CoefficientforTorsionStress {
            get {
                return ResourceManager.GetString("Prop_CoefficientforTorsionStress", resourceCulture);
            }
        }
        
        public static string Prop_ComputeShape {
            get {
                return ResourceManager.GetString("Prop_ComputeShape", resourceCulture);
            }
        }
        
        public static string Prop_CurvedBeam {
            get {
                return ResourceManager.GetString("Prop_CurvedBeam", resourceCulture);
            }
        }
    }
}
