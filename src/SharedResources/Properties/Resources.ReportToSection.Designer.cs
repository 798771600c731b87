namespace SharedResources.Properties {
    public partial class Resources {

        public static string Report_LabelsPerRow {
            get {
                return ResourceManager.GetString("Report_LabelsPerRow", resourceCulture);
            }
        }
        
        public static string Report_Layer {
            get {
                return ResourceManager.GetString("Report_Layer", resourceCulture);
            }
        }
        
        public static string Report_Layers {
            get {
                return ResourceManager.GetString("Report_Layers", resourceCulture);
            }
        }
        
        public static string Report_Layout {
            get {
                return ResourceManager.GetString("Report_Layout", resourceCulture);
            }
        }
        
        public static string Report_Length {
            get {
                return ResourceManager.GetString("Report_Length", resourceCulture);
            }
        }
        
        public static string Report_LGParameter {
            get {
                return ResourceManager.GetString("Report_LGParameter", resourceCulture);
            }
        }
        
        public static string Report_Limits {
            get {
                return ResourceManager.GetString("Report_Limits", resourceCulture);
            }
        }
        
        public static string Report_Limits_Not_OK {
            get {
                return ResourceManager.GetString("Report_Limits_Not_OK", resourceCulture);
            }
        }
        
        public static string Report_Load {
            get {
                return ResourceManager.GetString("Report_Load", resourceCulture);
            }
        }
        
        public static string Report_LoadCount {
            get {
                return ResourceManager.GetString("Report_LoadCount", resourceCulture);
            }
        }
        
        public static string Report_LoadItemsWereNotFound {
            get {
                return ResourceManager.GetString("Report_LoadItemsWereNotFound", resourceCulture);
            }
        }
        
        public static string Report_LoadNotFound {
            get {
                return ResourceManager.GetString("Report_LoadNotFound", resourceCulture);
            }
        }
        
        public static string Report_Loads {
            get {
                return ResourceManager.GetString("Report_Loads", resourceCulture);
            }
        }
        
        public static string Report_LoadsCount {
            get {
                return ResourceManager.GetString("Report_LoadsCount", resourceCulture);
            }
        }
        
        public static string Report_Mass {
            get {
                return ResourceManager.GetString("Report_Mass", resourceCulture);
            }
        }
        
        public static string Report_MassAndCOGTable {
            get {
                return ResourceManager.GetString("Report_MassAndCOGTable", resourceCulture);
            }
        }
        
        public static string Report_MassAndCOGTables {
            get {
                return ResourceManager.GetString("Report_MassAndCOGTables", resourceCulture);
            }
        }
        
        public static string Report_MassElements {
            get {
                return ResourceManager.GetString("Report_MassElements", resourceCulture);
            }
        }
        
        public static string Report_MassPointDescription {
            get {
                return ResourceManager.GetString("Report_MassPointDescription", resourceCulture);
            }
        }
        
        public static string Report_MaxDelta {
            get {
                return ResourceManager.GetString("Report_MaxDelta", resourceCulture);
            }
        }
        
        public static string Report_Maximum {
            get {
                return ResourceManager.GetString("Report_Maximum", resourceCulture);
            }
        }
        
        public static string Report_MaximumJointsDistance {
            get {
                return ResourceManager.GetString("Report_MaximumJointsDistance", resourceCulture);
            }
        }
        
        public static string Report_Minimum {
            get {
                return ResourceManager.GetString("Report_Minimum", resourceCulture);
            }
        }
        
        public static string Report_ModelEntities {
            get {
                return ResourceManager.GetString("Report_ModelEntities", resourceCulture);
            }
        }
        
        public static string Report_ModelEntitiesOld {
            get {
                return ResourceManager.GetString("Report_ModelEntitiesOld", resourceCulture);
            }
        }
        
        public static string Report_ModelInformation {
            get {
                return ResourceManager.GetString("Report_ModelInformation", resourceCulture);
            }
        }
        
        public static string Report_ModelSetup {
            get {
                return ResourceManager.GetString("Report_ModelSetup", resourceCulture);
            }
        }
        
        public static string Report_ModelSetupDescription {
            get {
                return ResourceManager.GetString("Report_ModelSetupDescription", resourceCulture);
            }
        }
        
        public static string Report_ModelSummary {
            get {
                return ResourceManager.GetString("Report_ModelSummary", resourceCulture);
            }
        }
        
        public static string Report_ModelTreeItems {
            get {
                return ResourceManager.GetString("Report_ModelTreeItems", resourceCulture);
            }
        }
        
        public static string Report_NodeID {
            get {
                return ResourceManager.GetString("Report_NodeID", resourceCulture);
            }
        }
        
        public static string Report_NumberGreaterThan {
            get {
                return ResourceManager.GetString("Report_NumberGreaterThan", resourceCulture);
            }
        }
        
        public static string Report_OutputID {
            get {
                return ResourceManager.GetString("Report_OutputID", resourceCulture);
            }
        }
        
        public static string Report_OutputNo {
            get {
                return ResourceManager.GetString("Report_OutputNo", resourceCulture);
            }
        }
        
        public static string Report_OutputSetID {
            get {
                return ResourceManager.GetString("Report_OutputSetID", resourceCulture);
            }
        }
        
        public static string Report_OutputSetValue {
            get {
                return ResourceManager.GetString("Report_OutputSetValue", resourceCulture);
            }
        }
        
        public static string Report_OutputVector {
            get {
                return ResourceManager.GetString("Report_OutputVector", resourceCulture);
            }
        }
        
        public static string Report_OutputVectorAreNotSelected {
            get {
                return ResourceManager.GetString("Report_OutputVectorAreNotSelected", resourceCulture);
            }
        }
        
        public static string Report_OutputVectorEmpty {
            get {
                return ResourceManager.GetString("Report_OutputVectorEmpty", resourceCulture);
            }
        }
        
        public static string Report_OutputVectorPlot {
            get {
                return ResourceManager.GetString("Report_OutputVectorPlot", resourceCulture);
            }
        }
        
        public static string Report_OutputVectorTable {
            get {
                return ResourceManager.GetString("Report_OutputVectorTable", resourceCulture);
            }
        }
        
        public static string Report_Page {
            get {
                return ResourceManager.GetString("Report_Page", resourceCulture);
            }
        }
        
        public static string Report_Panels {
            get {
                return ResourceManager.GetString("Report_Panels", resourceCulture);
            }
        }
        
        public static string Report_Parameter {
            get {
                return ResourceManager.GetString("Report_Parameter", resourceCulture);
            }
        }
        
        public static string Report_ParameterCount {
            get {
                return ResourceManager.GetString("Report_ParameterCount", resourceCulture);
            }
        }
        
        public static string Report_PB_AverageOnPlate {
            get {
                return ResourceManager.GetString("Report_PB_AverageOnPlate", resourceCulture);
            }
        }
        
        public static string Report_PB_ElementValues {
            get {
                return ResourceManager.GetString("Report_PB_ElementValues", resourceCulture);
            }
        }
        
        public static string Report_PB_MaxOnPlate {
            get {
                return ResourceManager.GetString("Report_PB_MaxOnPlate", resourceCulture);
            }
        }
        
        public static string Report_PB_MinOnPlate {
            get {
                return ResourceManager.GetString("Report_PB_MinOnPlate", resourceCulture);
            }
        }
        
        public static string Report_PlaneAngle {
            get {
                return ResourceManager.GetString("Report_PlaneAngle", resourceCulture);
            }
        }
        
        public static string Report_Plate_Thickness {
            get {
                return ResourceManager.GetString("Report_Plate_Thickness", resourceCulture);
            }
        }
        
        public static string Report_Plates {
            get {
                return ResourceManager.GetString("Report_Plates", resourceCulture);
            }
        }
        
        public static string Report_Plot {
            get {
                return ResourceManager.GetString("Report_Plot", resourceCulture);
            }
        }
        
        public static string Report_PlotDescription1 {
            get {
                return ResourceManager.GetString("Report_PlotDescription1", resourceCulture);
            }
        }
        
        public static string Report_PlotDescription2 {
            get {
                return ResourceManager.GetString("Report_PlotDescription2", resourceCulture);
            }
        }
        
        public static string Report_PlotProfiles {
            get {
                return ResourceManager.GetString("Report_PlotProfiles", resourceCulture);
            }
        }
        
        public static string Report_PlotsWereCreated {
            get {
                return ResourceManager.GetString("Report_PlotsWereCreated", resourceCulture);
            }
        }
        
        public static string Report_Point {
            get {
                return ResourceManager.GetString("Report_Point", resourceCulture);
            }
        }
        
        public static string Report_PreparedBy {
            get {
                return ResourceManager.GetString("Report_PreparedBy", resourceCulture);
            }
        }
        
        public static string Report_PreparedFor {
            get {
                return ResourceManager.GetString("Report_PreparedFor", resourceCulture);
            }
        }
        
        public static string Report_Pressure {
            get {
                return ResourceManager.GetString("Report_Pressure", resourceCulture);
            }
        }
        
        public static string Report_ProjectNumber {
            get {
                return ResourceManager.GetString("Report_ProjectNumber", resourceCulture);
            }
        }
        
        public static string Report_Properties {
            get {
                return ResourceManager.GetString("Report_Properties", resourceCulture);
            }
        }
        
        public static string Report_Property_ID {
            get {
                return ResourceManager.GetString("Report_Property_ID", resourceCulture);
            }
        }
        
        public static string Report_Rectangular {
            get {
                return ResourceManager.GetString("Report_Rectangular", resourceCulture);
            }
        }
        
        public static string Report_Regions {
            get {
                return ResourceManager.GetString("Report_Regions", resourceCulture);
            }
        }
        
        public static string Report_RelatedToLast {
            get {
                return ResourceManager.GetString("Report_RelatedToLast", resourceCulture);
            }
        }
        
        public static string Report_RepeatGeneration {
            get {
                return ResourceManager.GetString("Report_RepeatGeneration", resourceCulture);
            }
        }
        
        public static string Report_Replacement {
            get {
                return ResourceManager.GetString("Report_Replacement", resourceCulture);
            }
        }
        
        public static string Report_ReportTitle {
            get {
                return ResourceManager.GetString("Report_ReportTitle", resourceCulture);
            }
        }
        
        public static string Report_Requested {
            get {
                return ResourceManager.GetString("Report_Requested", resourceCulture);
            }
        }
        
        public static string Report_RequestedResults {
            get {
                return ResourceManager.GetString("Report_RequestedResults", resourceCulture);
            }
        }
        
        public static string Report_ResultCategoriesAreNotSelected {
            get {
                return ResourceManager.GetString("Report_ResultCategoriesAreNotSelected", resourceCulture);
            }
        }
        
        public static string Report_Results {
            get {
                return ResourceManager.GetString("Report_Results", resourceCulture);
            }
        }
        
        public static string Report_ResultTable {
            get {
                return ResourceManager.GetString("Report_ResultTable", resourceCulture);
            }
        }
        
        public static string Report_RTFConvertingError {
            get {
                return ResourceManager.GetString("Report_RTFConvertingError", resourceCulture);
            }
        }
        
        public static string Report_RTFGenerationError {
            get {
                return ResourceManager.GetString("Report_RTFGenerationError", resourceCulture);
            }
        }
        
        public static string Report_SafetyFactor {
            get {
                return ResourceManager.GetString("Report_SafetyFactor", resourceCulture);
            }
        }
        
        public static string Report_SaveEngineer {
            get {
                return ResourceManager.GetString("Report_SaveEngineer", resourceCulture);
            }
        }
        
        public static string Report_DALTEDORCount {
            get {
                return ResourceManager.GetString("Report_DALTEDORCount", resourceCulture);
            }
        }
        
        public static string Report_DALTEDORRelevant {
            get {
                return ResourceManager.GetString("Report_DALTEDORRelevant", resourceCulture);
            }
        }
        
        public static string Report_SearchType {
            get {
                return ResourceManager.GetString("Report_SearchType", resourceCulture);
            }
        }
        
        public static string Report_Section {
            get {
                return ResourceManager.GetString("Report_Section", resourceCulture);
            }
        }
        
        public static string Report_SectionConverted {
            get {
                return ResourceManager.GetString("Report_SectionConverted", resourceCulture);
            }
        }
        
        public static string Report_SectionPrinted {
            get {
                return ResourceManager.GetString("Report_SectionPrinted", resourceCulture);
            }
        }
        
        public static string Report_Sections {
            get {
                return ResourceManager.GetString("Report_Sections", resourceCulture);
            }
        }
        
        public static string Report_SectionTitle {
            get {
                return ResourceManager.GetString("Report_SectionTitle", resourceCulture);
            }
        }
        
        public static string Report_Selected {
            get {
                return ResourceManager.GetString("Report_Selected", resourceCulture);
            }
        }
        
        public static string Report_Selection {
            get {
                return ResourceManager.GetString("Report_Selection", resourceCulture);
            }
        }
        
        public static string Report_Selections {
            get {
                return ResourceManager.GetString("Report_Selections", resourceCulture);
            }
        }
        
        public static string Report_SendDetails {
            get {
                return ResourceManager.GetString("Report_SendDetails", resourceCulture);
            }
        }
        
        public static string Report_Shape {
            get {
                return ResourceManager.GetString("Report_Shape", resourceCulture);
            }
        }
        
        public static string Report_Short {
            get {
                return ResourceManager.GetString("Report_Short", resourceCulture);
            }
        }
        
        public static string Report_SmartText {
            get {
                return ResourceManager.GetString("Report_SmartText", resourceCulture);
            }
        }
        
        public static string Report_Standard {
            get {
                return ResourceManager.GetString("Report_Standard", resourceCulture);
            }
        }
        
        public static string Report_StandardDescription {
            get {
                return ResourceManager.GetString("Report_StandardDescription", resourceCulture);
            }
        }
        
        public static string Report_StandardTable {
            get {
                return ResourceManager.GetString("Report_StandardTable", resourceCulture);
            }
        }
        
        public static string Report_Stiffeners {
            get {
                return ResourceManager.GetString("Report_Stiffeners", resourceCulture);
            }
        }
        
        public static string Report_Sum {
            get {
                return ResourceManager.GetString("Report_Sum", resourceCulture);
            }
        }
        
        public static string Report_Summary {
            get {
                return ResourceManager.GetString("Report_Summary", resourceCulture);
            }
        }
        
        public static string Report_Table {
            get {
                return ResourceManager.GetString("Report_Table", resourceCulture);
            }
        }
        
        public static string Report_TableDescription1 {
            get {
                return ResourceManager.GetString("Report_TableDescription1", resourceCulture);
            }
        }
        
        public static string Report_TableDescription2 {
            get {
                return ResourceManager.GetString("Report_TableDescription2", resourceCulture);
            }
        }
        
        public static string Report_TableExpand {
            get {
                return ResourceManager.GetString("Report_TableExpand", resourceCulture);
            }
        }
        
        public static string Report_TableExtreme {
            get {
                return ResourceManager.GetString("Report_TableExtreme", resourceCulture);
            }
        }
        
        public static string Report_TableLimitation {
            get {
                return ResourceManager.GetString("Report_TableLimitation", resourceCulture);
            }
        }
        
        public static string Report_TableNotDisplayed {
            get {
                return ResourceManager.GetString("Report_TableNotDisplayed", resourceCulture);
            }
        }
        
        public static string Report_TableProfiles {
            get {
                return ResourceManager.GetString("Report_TableProfiles", resourceCulture);
            }
        }
        
        public static string Report_TableType {
            get {
                return ResourceManager.GetString("Report_TableType", resourceCulture);
            }
        }
        
        public static string Report_Text {
            get {
                return ResourceManager.GetString("Report_Text", resourceCulture);
            }
        }
        
        public static string Report_Thickness {
            get {
                return ResourceManager.GetString("Report_Thickness", resourceCulture);
            }
        }
        
        public static string Report_Time {
            get {
                return ResourceManager.GetString("Report_Time", resourceCulture);
            }
        }
        
        public static string Report_Title {
            get {
                return ResourceManager.GetString("Report_Title", resourceCulture);
            }
        }
        
        public static string Report_Tolerance {
            get {
                return ResourceManager.GetString("Report_Tolerance", resourceCulture);
            }
        }
        
        public static string Report_TooboxCreateError {
            get {
                return ResourceManager.GetString("Report_TooboxCreateError", resourceCulture);
            }
        }
        
        public static string Report_TooboxError {
            get {
                return ResourceManager.GetString("Report_TooboxError", resourceCulture);
            }
        }
        
        public static string Report_ToolsDescription {
            get {
                return ResourceManager.GetString("Report_ToolsDescription", resourceCulture);
            }
        }
        
        public static string Report_TotalCalculationType {
            get {
                return ResourceManager.GetString("Report_TotalCalculationType", resourceCulture);
            }
        }
        
        public static string Report_Type {
            get {
                return ResourceManager.GetString("Report_Type", resourceCulture);
            }
        }
        
        public static string Report_TypesAreNotSelected {
            get {
                return ResourceManager.GetString("Report_TypesAreNotSelected", resourceCulture);
            }
        }
        
        public static string Report_UnexpectedError {
            get {
                return ResourceManager.GetString("Report_UnexpectedError", resourceCulture);
            }
        }
        
        public static string Report_UnitSystem {
            get {
                return ResourceManager.GetString("Report_UnitSystem", resourceCulture);
            }
        }
        
        public static string Report_Update_Content_Manually {
            get {
                return ResourceManager.GetString("Report_Update_Content_Manually", resourceCulture);
            }
        }
        
        public static string Report_User_Title {
            get {
                return ResourceManager.GetString("Report_User_Title", resourceCulture);
            }
        }
        
        public static string Report_Value {
            get {
                return ResourceManager.GetString("Report_Value", resourceCulture);
            }
        }
        
        public static string Report_ValuesToPlot {
            get {
                return ResourceManager.GetString("Report_ValuesToPlot", resourceCulture);
            }
        }
        
        public static string Report_VectorCount {
            get {
                return ResourceManager.GetString("Report_VectorCount", resourceCulture);
            }
        }
        
        public static string Report_Vectors {
            get {
                return ResourceManager.GetString("Report_Vectors", resourceCulture);
            }
        }
        
        public static string Report_Version {
            get {
                return ResourceManager.GetString("Report_Version", resourceCulture);
            }
        }
        
        public static string Report_View {
            get {
                return ResourceManager.GetString("Report_View", resourceCulture);
            }
        }
        
        public static string Report_ViewDoesNotExist {
            get {
                return ResourceManager.GetString("Report_ViewDoesNotExist", resourceCulture);
            }
        }
        
        public static string Report_ViewNotExist {
            get {
                return ResourceManager.GetString("Report_ViewNotExist", resourceCulture);
            }
        }
        
        public static string Report_Weight {
            get {
                return ResourceManager.GetString("Report_Weight", resourceCulture);
            }
        }
        
        public static string Report_WeldFinder {
            get {
                return ResourceManager.GetString("Report_WeldFinder", resourceCulture);
            }
        }
        
        public static string Report_Width {
            get {
                return ResourceManager.GetString("Report_Width", resourceCulture);
            }
        }
        
        public static string Report_X_min_max {
            get {
                return ResourceManager.GetString("Report_X_min_max", resourceCulture);
            }
        }
        
        public static string Report_Y_min_max {
            get {
                return ResourceManager.GetString("Report_Y_min_max", resourceCulture);
            }
        }
        
        public static string Report_Z_min_max {
            get {
                return ResourceManager.GetString("Report_Z_min_max", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap Report256 {
            get {
                object obj = ResourceManager.GetObject("Report256", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string ReportDesigner {
            get {
                return ResourceManager.GetString("ReportDesigner", resourceCulture);
            }
        }
        
        public static string ReportFull {
            get {
                return ResourceManager.GetString("ReportFull", resourceCulture);
            }
        }
        
        public static string ReportGenerating {
            get {
                return ResourceManager.GetString("ReportGenerating", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap Reports {
            get {
                object obj = ResourceManager.GetObject("Reports", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap ReportStructure {
            get {
                object obj = ResourceManager.GetObject("ReportStructure", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string ReportWizard {
            get {
                return ResourceManager.GetString("ReportWizard", resourceCulture);
            }
        }
        
        public static string Resolveconflictsfailed {
            get {
                return ResourceManager.GetString("Resolveconflictsfailed", resourceCulture);
            }
        }
        
        public static string ResolveConstraintConflictFailed {
            get {
                return ResourceManager.GetString("ResolveConstraintConflictFailed", resourceCulture);
            }
        }
        
        public static string ResolveFemLoadConflictFailed {
            get {
                return ResourceManager.GetString("ResolveFemLoadConflictFailed", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap Restore_view {
            get {
                object obj = ResourceManager.GetObject("Restore_view", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Result_ElementForce {
            get {
                return ResourceManager.GetString("Result_ElementForce", resourceCulture);
            }
        }
        
        public static string Result_GridPointForce {
            get {
                return ResourceManager.GetString("Result_GridPointForce", resourceCulture);
            }
        }
        
        public static string ResultCaseDoesNotExist {
            get {
                return ResourceManager.GetString("ResultCaseDoesNotExist", resourceCulture);
            }
        }
        
        public static string ResultCategory_AppliedForces {
            get {
                return ResourceManager.GetString("ResultCategory_AppliedForces", resourceCulture);
            }
        }
        
        public static string ResultCategory_AppliedGPForce {
            get {
                return ResourceManager.GetString("ResultCategory_AppliedGPForce", resourceCulture);
            }
        }
        
        public static string ResultCategory_Displacement {
            get {
                return ResourceManager.GetString("ResultCategory_Displacement", resourceCulture);
            }
        }
        
        public static string ResultCategory_GlobalPlateStresses {
            get {
                return ResourceManager.GetString("ResultCategory_GlobalPlateStresses", resourceCulture);
            }
        }
        
        public static string ResultCategory_GPForce {
            get {
                return ResourceManager.GetString("ResultCategory_GPForce", resourceCulture);
            }
        }
        
        public static string ResultCategory_LineElementForce {
            get {
                return ResourceManager.GetString("ResultCategory_LineElementForce", resourceCulture);
            }
        }
        
        public static string ResultCategory_LineElementStress {
            get {
                return ResourceManager.GetString("ResultCategory_LineElementStress", resourceCulture);
            }
        }
        
        public static string ResultCategory_MidPlaneStresses {
            get {
                return ResourceManager.GetString("ResultCategory_MidPlaneStresses", resourceCulture);
            }
        }
        
        public static string ResultCategory_MultiPointForce {
            get {
                return ResourceManager.GetString("ResultCategory_MultiPointForce", resourceCulture);
            }
        }
        
        public static string ResultCategory_PlaneElementForce {
            get {
                return ResourceManager.GetString("ResultCategory_PlaneElementForce", resourceCulture);
            }
        }
        
        public static string ResultCategory_PrincipalStrain {
            get {
                return ResourceManager.GetString("ResultCategory_PrincipalStrain", resourceCulture);
            }
        }
        
        public static string ResultCategory_PrincipalStress {
            get {
                return ResourceManager.GetString("ResultCategory_PrincipalStress", resourceCulture);
            }
        }
        
        public static string ResultCategory_ReactionForces {
            get {
                return ResourceManager.GetString("ResultCategory_ReactionForces", resourceCulture);
            }
        }
        
        public static string ResultCategory_ReactionGPForce {
            get {
                return ResourceManager.GetString("ResultCategory_ReactionGPForce", resourceCulture);
            }
        }
        
        public static string ResultCategory_Strain {
            get {
                return ResourceManager.GetString("ResultCategory_Strain", resourceCulture);
            }
        }
        
        public static string ResultCategory_StrainEnergy {
            get {
                return ResourceManager.GetString("ResultCategory_StrainEnergy", resourceCulture);
            }
        }
        
        public static string ResultCategory_StrainEnergyDensity {
            get {
                return ResourceManager.GetString("ResultCategory_StrainEnergyDensity", resourceCulture);
            }
        }
        
        public static string ResultCategory_StrainEnergyPercent {
            get {
                return ResourceManager.GetString("ResultCategory_StrainEnergyPercent", resourceCulture);
            }
        }
        
        public static string ResultCategory_Stress {
            get {
                return ResourceManager.GetString("ResultCategory_Stress", resourceCulture);
            }
        }
        
        public static string ResultCategory_SummedGPForce {
            get {
                return ResourceManager.GetString("ResultCategory_SummedGPForce", resourceCulture);
            }
        }
        
        public static string ResultCategory_WeldStresses {
            get {
                return ResourceManager.GetString("ResultCategory_WeldStresses", resourceCulture);
            }
        }
        
        public static string ResultGroup_BucklingFactor {
            get {
                return ResourceManager.GetString("ResultGroup_BucklingFactor", resourceCulture);
            }
        }
        
        public static string ResultGroup_Coefficient {
            get {
                return ResourceManager.GetString("ResultGroup_Coefficient", resourceCulture);
            }
        }
        
        public static string ResultGroup_Deflection {
            get {
                return ResourceManager.GetString("ResultGroup_Deflection", resourceCulture);
            }
        }
        
        public static string ResultGroup_Dimensions {
            get {
                return ResourceManager.GetString("ResultGroup_Dimensions", resourceCulture);
            }
        }
        
        public static string ResultGroup_Dimensions3 {
            get {
                return ResourceManager.GetString("ResultGroup_Dimensions3", resourceCulture);
            }
        }
        
        public static string ResultGroup_Dimensions6 {
            get {
                return ResourceManager.GetString("ResultGroup_Dimensions6", resourceCulture);
            }
        }
        
        public static string ResultGroup_Displacements {
            get {
                return ResourceManager.GetString("ResultGroup_Displacements", resourceCulture);
            }
        }
        
        public static string ResultGroup_Forces {
            get {
                return ResourceManager.GetString("ResultGroup_Forces", resourceCulture);
            }
        }
        
        public static string ResultGroup_General {
            get {
                return ResourceManager.GetString("ResultGroup_General", resourceCulture);
            }
        }
        
        public static string ResultGroup_Moments {
            get {
                return ResourceManager.GetString("ResultGroup_Moments", resourceCulture);
            }
        }
        
        public static string ResultGroup_Scientific {
            get {
                return ResourceManager.GetString("ResultGroup_Scientific", resourceCulture);
            }
        }
        
        public static string ResultGroup_Strain {
            get {
                return ResourceManager.GetString("ResultGroup_Strain", resourceCulture);
            }
        }
        
        public static string ResultGroup_Stress {
            get {
                return ResourceManager.GetString("ResultGroup_Stress", resourceCulture);
            }
        }
        
        public static string ResultGroup_UtilizationFactor {
            get {
                return ResourceManager.GetString("ResultGroup_UtilizationFactor", resourceCulture);
            }
        }
        
        public static string Results_reading_aborted {
            get {
                return ResourceManager.GetString("Results_reading_aborted", resourceCulture);
            }
        }
        
        public static string ResultsCalculationFailed {
            get {
                return ResourceManager.GetString("ResultsCalculationFailed", resourceCulture);
            }
        }
        
        public static string ResultsNotFound {
            get {
                return ResourceManager.GetString("ResultsNotFound", resourceCulture);
            }
        }
        
        public static string ResultsThatSatisfyCriteriaNotFound {
            get {
                return ResourceManager.GetString("ResultsThatSatisfyCriteriaNotFound", resourceCulture);
            }
        }
        
        public static string ResultsWereCalculatedFor {
            get {
                return ResourceManager.GetString("ResultsWereCalculatedFor", resourceCulture);
            }
        }
        
        public static string ResultsWereNotRead {
            get {
                return ResourceManager.GetString("ResultsWereNotRead", resourceCulture);
            }
        }
        
        public static string ResultsWereRead {
            get {
                return ResourceManager.GetString("ResultsWereRead", resourceCulture);
            }
        }
        
        public static string ResultsWereRestored {
            get {
                return ResourceManager.GetString("ResultsWereRestored", resourceCulture);
            }
        }
        
        public static string ResultsWereStored {
            get {
                return ResourceManager.GetString("ResultsWereStored", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap ResultVariable {
            get {
                object obj = ResourceManager.GetObject("ResultVariable", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap Rigid {
            get {
                object obj = ResourceManager.GetObject("Rigid", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Rotation {
            get {
                return ResourceManager.GetString("Rotation", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap run {
            get {
                object obj = ResourceManager.GetObject("run", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap save_16x16 {
            get {
                object obj = ResourceManager.GetObject("save_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap save_report {
            get {
                object obj = ResourceManager.GetObject("save_report", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string SaveBackup {
            get {
                return ResourceManager.GetString("SaveBackup", resourceCulture);
            }
        }
        
        public static string SaveChangesTo {
            get {
                return ResourceManager.GetString("SaveChangesTo", resourceCulture);
            }
        }
        
        public static string SaveCustomCheck {
            get {
                return ResourceManager.GetString("SaveCustomCheck", resourceCulture);
            }
        }
        
        public static string SaveObject {
            get {
                return ResourceManager.GetString("SaveObject", resourceCulture);
            }
        }
        
        public static string SaveProject_Message {
            get {
                return ResourceManager.GetString("SaveProject_Message", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap SaveReport {
            get {
                object obj = ResourceManager.GetObject("SaveReport", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string SaveReport_Question {
            get {
                return ResourceManager.GetString("SaveReport_Question", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap SaveToComponents {
            get {
                object obj = ResourceManager.GetObject("SaveToComponents", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SaveToLibrary {
            get {
                object obj = ResourceManager.GetObject("SaveToLibrary", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Saving {
            get {
                return ResourceManager.GetString("Saving", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap scientific6 {
            get {
                object obj = ResourceManager.GetObject("scientific6", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap DALTEDOR_16x16 {
            get {
                object obj = ResourceManager.GetObject("DALTEDOR_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string DALTEDOR_API_Console {
            get {
                return ResourceManager.GetString("DALTEDOR_API_Console", resourceCulture);
            }
        }
        
        public static string DALTEDOR_NotLicensedCountLimited {
            get {
                return ResourceManager.GetString("DALTEDOR_NotLicensedCountLimited", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap daltedor_verifier_logo_outlines {
            get {
                object obj = ResourceManager.GetObject("daltedor_verifier_logo_outlines", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string DALTEDORFile {
            get {
                return ResourceManager.GetString("DALTEDORFile", resourceCulture);
            }
        }
        
        public static string DALTEDORToolbarFailed {
            get {
                return ResourceManager.GetString("DALTEDORToolbarFailed", resourceCulture);
            }
        }
        
        public static string DraviRenDemoVersion {
            get {
                return ResourceManager.GetString("DraviRenDemoVersion", resourceCulture);
            }
        }
        
        public static string DraviRenProgram {
            get {
                return ResourceManager.GetString("DraviRenProgram", resourceCulture);
            }
        }
        
        public static string Section_AllDimensionsZero {
            get {
                return ResourceManager.GetString("Section_AllDimensionsZero", resourceCulture);
            }
        }
        
        public static string Section_BuildType {
            get {
                return ResourceManager.GetString("Section_BuildType", resourceCulture);
            }
        }
        
        public static string Section_BuiltUp {
            get {
                return ResourceManager.GetString("Section_BuiltUp", resourceCulture);
            }
        }
    }
}
