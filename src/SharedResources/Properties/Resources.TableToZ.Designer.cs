namespace SharedResources.Properties {
    
    
    public partial class Resources {
        
        public static string Table_SomeVectorSkipped {
            get {
                return ResourceManager.GetString("Table_SomeVectorSkipped", resourceCulture);
            }
        }
        
        public static string Table_StiffenerExtreme {
            get {
                return ResourceManager.GetString("Table_StiffenerExtreme", resourceCulture);
            }
        }
        
        public static string Table_Summarized_Forces {
            get {
                return ResourceManager.GetString("Table_Summarized_Forces", resourceCulture);
            }
        }
        
        public static string Table_SummedAppliedForces {
            get {
                return ResourceManager.GetString("Table_SummedAppliedForces", resourceCulture);
            }
        }
        
        public static string Table_SummedReactionForces {
            get {
                return ResourceManager.GetString("Table_SummedReactionForces", resourceCulture);
            }
        }
        
        public static string Table_UFOnly {
            get {
                return ResourceManager.GetString("Table_UFOnly", resourceCulture);
            }
        }
        
        public static string Table_Weld_Expand {
            get {
                return ResourceManager.GetString("Table_Weld_Expand", resourceCulture);
            }
        }
        
        public static string Table_Weld_Extreme {
            get {
                return ResourceManager.GetString("Table_Weld_Extreme", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap TableAdd {
            get {
                object obj = ResourceManager.GetObject("TableAdd", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap TableBuclkingIcon {
            get {
                object obj = ResourceManager.GetObject("TableBuclkingIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string TableBuildType {
            get {
                return ResourceManager.GetString("TableBuildType", resourceCulture);
            }
        }
        
        public static string TableFillFailed {
            get {
                return ResourceManager.GetString("TableFillFailed", resourceCulture);
            }
        }
        
        public static string TableForceSummationLoads {
            get {
                return ResourceManager.GetString("TableForceSummationLoads", resourceCulture);
            }
        }
        
        public static string TableForceSummationSelections {
            get {
                return ResourceManager.GetString("TableForceSummationSelections", resourceCulture);
            }
        }
        
        public static string TableIsEmpty {
            get {
                return ResourceManager.GetString("TableIsEmpty", resourceCulture);
            }
        }
        
        public static string TableIsSaved {
            get {
                return ResourceManager.GetString("TableIsSaved", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap TableOfContent_16 {
            get {
                object obj = ResourceManager.GetObject("TableOfContent_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string TableOpeningFailed {
            get {
                return ResourceManager.GetString("TableOpeningFailed", resourceCulture);
            }
        }
        
        public static string TableOrientation {
            get {
                return ResourceManager.GetString("TableOrientation", resourceCulture);
            }
        }
        
        public static string TableRowCountPart1Question {
            get {
                return ResourceManager.GetString("TableRowCountPart1Question", resourceCulture);
            }
        }
        
        public static string TableRowCountPart2Question {
            get {
                return ResourceManager.GetString("TableRowCountPart2Question", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap Tables26 {
            get {
                object obj = ResourceManager.GetObject("Tables26", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string TableSaveQuestion {
            get {
                return ResourceManager.GetString("TableSaveQuestion", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap TablesIcon {
            get {
                object obj = ResourceManager.GetObject("TablesIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string TableWillBeCleaned {
            get {
                return ResourceManager.GetString("TableWillBeCleaned", resourceCulture);
            }
        }
        
        public static string Tank_NoAcceleration {
            get {
                return ResourceManager.GetString("Tank_NoAcceleration", resourceCulture);
            }
        }
        
        public static string TankCapacity {
            get {
                return ResourceManager.GetString("TankCapacity", resourceCulture);
            }
        }
        
        public static string TankHeight {
            get {
                return ResourceManager.GetString("TankHeight", resourceCulture);
            }
        }
        
        public static string TankLoad_AppliedVolume {
            get {
                return ResourceManager.GetString("TankLoad_AppliedVolume", resourceCulture);
            }
        }
        
        public static string TankLoad_ConnectedPart {
            get {
                return ResourceManager.GetString("TankLoad_ConnectedPart", resourceCulture);
            }
        }
        
        public static string TankLoad_Convergence {
            get {
                return ResourceManager.GetString("TankLoad_Convergence", resourceCulture);
            }
        }
        
        public static string TankLoad_Density {
            get {
                return ResourceManager.GetString("TankLoad_Density", resourceCulture);
            }
        }
        
        public static string TankLoad_ExtraAcceleration {
            get {
                return ResourceManager.GetString("TankLoad_ExtraAcceleration", resourceCulture);
            }
        }
        
        public static string TankLoad_ForceX {
            get {
                return ResourceManager.GetString("TankLoad_ForceX", resourceCulture);
            }
        }
        
        public static string TankLoad_ForceY {
            get {
                return ResourceManager.GetString("TankLoad_ForceY", resourceCulture);
            }
        }
        
        public static string TankLoad_ForceZ {
            get {
                return ResourceManager.GetString("TankLoad_ForceZ", resourceCulture);
            }
        }
        
        public static string TankLoad_Gravity {
            get {
                return ResourceManager.GetString("TankLoad_Gravity", resourceCulture);
            }
        }
        
        public static string TankLoad_LevelIncresed {
            get {
                return ResourceManager.GetString("TankLoad_LevelIncresed", resourceCulture);
            }
        }
        
        public static string TankLoad_ModelUnit {
            get {
                return ResourceManager.GetString("TankLoad_ModelUnit", resourceCulture);
            }
        }
        
        public static string TankLoad_NotConnectedSelection {
            get {
                return ResourceManager.GetString("TankLoad_NotConnectedSelection", resourceCulture);
            }
        }
        
        public static string TankLoad_PitchAngle {
            get {
                return ResourceManager.GetString("TankLoad_PitchAngle", resourceCulture);
            }
        }
        
        public static string TankLoad_Ref {
            get {
                return ResourceManager.GetString("TankLoad_Ref", resourceCulture);
            }
        }
        
        public static string TankLoad_RollAngle {
            get {
                return ResourceManager.GetString("TankLoad_RollAngle", resourceCulture);
            }
        }
        
        public static string TankLoad_SumForcePositive {
            get {
                return ResourceManager.GetString("TankLoad_SumForcePositive", resourceCulture);
            }
        }
        
        public static string TankLoad_WariningLowLevel {
            get {
                return ResourceManager.GetString("TankLoad_WariningLowLevel", resourceCulture);
            }
        }
        
        public static string TankLoad_Waterline_Global {
            get {
                return ResourceManager.GetString("TankLoad_Waterline_Global", resourceCulture);
            }
        }
        
        public static string TankLoad_Waterline_Local {
            get {
                return ResourceManager.GetString("TankLoad_Waterline_Local", resourceCulture);
            }
        }
        
        public static string Tapered_Beam_Tool {
            get {
                return ResourceManager.GetString("Tapered_Beam_Tool", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap teamviewer {
            get {
                object obj = ResourceManager.GetObject("teamviewer", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Temperature {
            get {
                return ResourceManager.GetString("Temperature", resourceCulture);
            }
        }
        
        public static string TextBox {
            get {
                return ResourceManager.GetString("TextBox", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap TextIcon {
            get {
                object obj = ResourceManager.GetObject("TextIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string ThicknessPlot {
            get {
                return ResourceManager.GetString("ThicknessPlot", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap ThicknessPlotIcon {
            get {
                object obj = ResourceManager.GetObject("ThicknessPlotIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string TitleCanContain {
            get {
                return ResourceManager.GetString("TitleCanContain", resourceCulture);
            }
        }
        
        public static string TitleCanNotBeBlank {
            get {
                return ResourceManager.GetString("TitleCanNotBeBlank", resourceCulture);
            }
        }
        
        public static string Tool_Results {
            get {
                return ResourceManager.GetString("Tool_Results", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap ToolBox {
            get {
                object obj = ResourceManager.GetObject("ToolBox", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap ToolsIcon {
            get {
                object obj = ResourceManager.GetObject("ToolsIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Top {
            get {
                return ResourceManager.GetString("Top", resourceCulture);
            }
        }
        
        public static string Topology {
            get {
                return ResourceManager.GetString("Topology", resourceCulture);
            }
        }
        
        public static string TorsionLimit {
            get {
                return ResourceManager.GetString("TorsionLimit", resourceCulture);
            }
        }
        
        public static string TotalAmountOfCycles {
            get {
                return ResourceManager.GetString("TotalAmountOfCycles", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap trajectory {
            get {
                object obj = ResourceManager.GetObject("trajectory", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Trial {
            get {
                return ResourceManager.GetString("Trial", resourceCulture);
            }
        }
        
        public static string TypeCharacteristic {
            get {
                return ResourceManager.GetString("TypeCharacteristic", resourceCulture);
            }
        }
        
        public static string TypeUpToDate {
            get {
                return ResourceManager.GetString("TypeUpToDate", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap uncheckedItem {
            get {
                object obj = ResourceManager.GetObject("uncheckedItem", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Undefined {
            get {
                return ResourceManager.GetString("Undefined", resourceCulture);
            }
        }
        
        public static string UnitSystem {
            get {
                return ResourceManager.GetString("UnitSystem", resourceCulture);
            }
        }
        
        public static string UnitSystem_Clear_Results_Question {
            get {
                return ResourceManager.GetString("UnitSystem_Clear_Results_Question", resourceCulture);
            }
        }
        
        public static string UnitSystem_Fps {
            get {
                return ResourceManager.GetString("UnitSystem_Fps", resourceCulture);
            }
        }
        
        public static string UnitSystem_Ips {
            get {
                return ResourceManager.GetString("UnitSystem_Ips", resourceCulture);
            }
        }
        
        public static string UnitSystem_Mks {
            get {
                return ResourceManager.GetString("UnitSystem_Mks", resourceCulture);
            }
        }
        
        public static string UnitSystem_MmKMs {
            get {
                return ResourceManager.GetString("UnitSystem_MmKMs", resourceCulture);
            }
        }
        
        public static string UnitSystem_MmKS {
            get {
                return ResourceManager.GetString("UnitSystem_MmKS", resourceCulture);
            }
        }
        
        public static string UnitSystem_Mmts {
            get {
                return ResourceManager.GetString("UnitSystem_Mmts", resourceCulture);
            }
        }
        
        public static string UnitSystem_Mts {
            get {
                return ResourceManager.GetString("UnitSystem_Mts", resourceCulture);
            }
        }
        
        public static string Unlimited {
            get {
                return ResourceManager.GetString("Unlimited", resourceCulture);
            }
        }
        
        public static string Untitiled {
            get {
                return ResourceManager.GetString("Untitiled", resourceCulture);
            }
        }
        
        public static string Untitled {
            get {
                return ResourceManager.GetString("Untitled", resourceCulture);
            }
        }
        
        public static string UnusedEntities {
            get {
                return ResourceManager.GetString("UnusedEntities", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap UnusedEntitiesIcon {
            get {
                object obj = ResourceManager.GetObject("UnusedEntitiesIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string UnusedObjects {
            get {
                return ResourceManager.GetString("UnusedObjects", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap up {
            get {
                object obj = ResourceManager.GetObject("up", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Update {
            get {
                return ResourceManager.GetString("Update", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap update3 {
            get {
                object obj = ResourceManager.GetObject("update3", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string UpdateFailed {
            get {
                return ResourceManager.GetString("UpdateFailed", resourceCulture);
            }
        }
        
        public static string Updating {
            get {
                return ResourceManager.GetString("Updating", resourceCulture);
            }
        }
        
        public static string USBDongleNotFound {
            get {
                return ResourceManager.GetString("USBDongleNotFound", resourceCulture);
            }
        }
        
        public static string UseCentroidalResults {
            get {
                return ResourceManager.GetString("UseCentroidalResults", resourceCulture);
            }
        }
        
        public static string UseCornerResults {
            get {
                return ResourceManager.GetString("UseCornerResults", resourceCulture);
            }
        }
        
        public static string UserChapter {
            get {
                return ResourceManager.GetString("UserChapter", resourceCulture);
            }
        }
        
        public static string UserLength {
            get {
                return ResourceManager.GetString("UserLength", resourceCulture);
            }
        }
        
        public static string userNameCannotBeEmpty {
            get {
                return ResourceManager.GetString("userNameCannotBeEmpty", resourceCulture);
            }
        }
        
        public static string UserStandard {
            get {
                return ResourceManager.GetString("UserStandard", resourceCulture);
            }
        }
        
        public static string UserWithSameNameExist {
            get {
                return ResourceManager.GetString("UserWithSameNameExist", resourceCulture);
            }
        }
        
        public static string Value0_10 {
            get {
                return ResourceManager.GetString("Value0_10", resourceCulture);
            }
        }
        
        public static string ValueIsEmpty {
            get {
                return ResourceManager.GetString("ValueIsEmpty", resourceCulture);
            }
        }
        
        public static string ValueIsNotValid {
            get {
                return ResourceManager.GetString("ValueIsNotValid", resourceCulture);
            }
        }
        
        public static string ValueToPlot {
            get {
                return ResourceManager.GetString("ValueToPlot", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap Variable {
            get {
                object obj = ResourceManager.GetObject("Variable", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap VariableAdd {
            get {
                object obj = ResourceManager.GetObject("VariableAdd", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap VariableList {
            get {
                object obj = ResourceManager.GetObject("VariableList", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string View {
            get {
                return ResourceManager.GetString("View", resourceCulture);
            }
        }
        
        public static string View_ChangedTo {
            get {
                return ResourceManager.GetString("View_ChangedTo", resourceCulture);
            }
        }
        
        public static string View_CopyFailed {
            get {
                return ResourceManager.GetString("View_CopyFailed", resourceCulture);
            }
        }
        
        public static string View_Exported {
            get {
                return ResourceManager.GetString("View_Exported", resourceCulture);
            }
        }
        
        public static string View_ExportedToFile {
            get {
                return ResourceManager.GetString("View_ExportedToFile", resourceCulture);
            }
        }
        
        public static string View_Imported {
            get {
                return ResourceManager.GetString("View_Imported", resourceCulture);
            }
        }
        
        public static string View_ImportedAmount {
            get {
                return ResourceManager.GetString("View_ImportedAmount", resourceCulture);
            }
        }
        
        public static string View_ImportFailed {
            get {
                return ResourceManager.GetString("View_ImportFailed", resourceCulture);
            }
        }
        
        public static string View_IsNotSelected {
            get {
                return ResourceManager.GetString("View_IsNotSelected", resourceCulture);
            }
        }
        
        public static string View_NoInModel {
            get {
                return ResourceManager.GetString("View_NoInModel", resourceCulture);
            }
        }
        
        public static string View_PlotCantBeDisplayed {
            get {
                return ResourceManager.GetString("View_PlotCantBeDisplayed", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap ViewFemap {
            get {
                object obj = ResourceManager.GetObject("ViewFemap", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string ViewIsMissing {
            get {
                return ResourceManager.GetString("ViewIsMissing", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap Views {
            get {
                object obj = ResourceManager.GetObject("Views", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap Views_export {
            get {
                object obj = ResourceManager.GetObject("Views_export", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap Views_import {
            get {
                object obj = ResourceManager.GetObject("Views_import", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap views_multiple {
            get {
                object obj = ResourceManager.GetObject("views_multiple", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Views_NotSelected {
            get {
                return ResourceManager.GetString("Views_NotSelected", resourceCulture);
            }
        }
        
        public static string WarningTitle {
            get {
                return ResourceManager.GetString("WarningTitle", resourceCulture);
            }
        }
        
        public static string Waterline {
            get {
                return ResourceManager.GetString("Waterline", resourceCulture);
            }
        }
        
        public static string WaterlineCantBeCalculated {
            get {
                return ResourceManager.GetString("WaterlineCantBeCalculated", resourceCulture);
            }
        }
        
        public static string Wave_Angle {
            get {
                return ResourceManager.GetString("Wave_Angle", resourceCulture);
            }
        }
        
        public static string Wave_Height {
            get {
                return ResourceManager.GetString("Wave_Height", resourceCulture);
            }
        }
        
        public static string Wave_Lenght {
            get {
                return ResourceManager.GetString("Wave_Lenght", resourceCulture);
            }
        }
        
        public static string Wave_Phase {
            get {
                return ResourceManager.GetString("Wave_Phase", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap WaveSettingsImage {
            get {
                object obj = ResourceManager.GetObject("WaveSettingsImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Website {
            get {
                return ResourceManager.GetString("Website", resourceCulture);
            }
        }
        
        public static string Weld {
            get {
                return ResourceManager.GetString("Weld", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap Weld_angle {
            get {
                object obj = ResourceManager.GetObject("Weld_angle", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap weld_check_different_properties {
            get {
                object obj = ResourceManager.GetObject("weld_check_different_properties", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Weld_CommonElements {
            get {
                return ResourceManager.GetString("Weld_CommonElements", resourceCulture);
            }
        }
        
        public static string Weld_Finder_0_Welds {
            get {
                return ResourceManager.GetString("Weld_Finder_0_Welds", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap weld_finder_same_prop {
            get {
                object obj = ResourceManager.GetObject("weld_finder_same_prop", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Weld_Force_Summation {
            get {
                return ResourceManager.GetString("Weld_Force_Summation", resourceCulture);
            }
        }
        
        public static string Weld_FreeEdges {
            get {
                return ResourceManager.GetString("Weld_FreeEdges", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap weld_hot_spot {
            get {
                object obj = ResourceManager.GetObject("weld_hot_spot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Weld_Not_Found_Corresponding {
            get {
                return ResourceManager.GetString("Weld_Not_Found_Corresponding", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap weld_same_property {
            get {
                object obj = ResourceManager.GetObject("weld_same_property", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Weld_UpdateDirections {
            get {
                return ResourceManager.GetString("Weld_UpdateDirections", resourceCulture);
            }
        }
        
        public static string Weld_Weld_Finder_Info {
            get {
                return ResourceManager.GetString("Weld_Weld_Finder_Info", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap WeldDescription_2 {
            get {
                object obj = ResourceManager.GetObject("WeldDescription_2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string WeldElements {
            get {
                return ResourceManager.GetString("WeldElements", resourceCulture);
            }
        }
        
        public static string WeldExportToComponentsGroups {
            get {
                return ResourceManager.GetString("WeldExportToComponentsGroups", resourceCulture);
            }
        }
        
        public static string WeldFinder_DimensionsNotSet {
            get {
                return ResourceManager.GetString("WeldFinder_DimensionsNotSet", resourceCulture);
            }
        }
        
        public static string WeldFinder_NotRecognized {
            get {
                return ResourceManager.GetString("WeldFinder_NotRecognized", resourceCulture);
            }
        }
        
        public static string WeldIntersections {
            get {
                return ResourceManager.GetString("WeldIntersections", resourceCulture);
            }
        }
        
        public static string WeldNodes {
            get {
                return ResourceManager.GetString("WeldNodes", resourceCulture);
            }
        }
        
        public static string WeldNoElements {
            get {
                return ResourceManager.GetString("WeldNoElements", resourceCulture);
            }
        }
        
        public static string WeldParts_Not_Found_Corresponding {
            get {
                return ResourceManager.GetString("WeldParts_Not_Found_Corresponding", resourceCulture);
            }
        }
        
        public static string Welds {
            get {
                return ResourceManager.GetString("Welds", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap WeldsIcon {
            get {
                object obj = ResourceManager.GetObject("WeldsIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap WeldSizesPoints {
            get {
                object obj = ResourceManager.GetObject("WeldSizesPoints", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap WeldStressesExpandIcon {
            get {
                object obj = ResourceManager.GetObject("WeldStressesExpandIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap WeldStressesExtremeIcon {
            get {
                object obj = ResourceManager.GetObject("WeldStressesExtremeIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap wf {
            get {
                object obj = ResourceManager.GetObject("wf", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string WF_Clear_Results_Question {
            get {
                return ResourceManager.GetString("WF_Clear_Results_Question", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap wf2 {
            get {
                object obj = ResourceManager.GetObject("wf2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap WFDirections {
            get {
                object obj = ResourceManager.GetObject("WFDirections", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap WFExample {
            get {
                object obj = ResourceManager.GetObject("WFExample", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap white_square {
            get {
                object obj = ResourceManager.GetObject("white_square", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Wind_From {
            get {
                return ResourceManager.GetString("Wind_From", resourceCulture);
            }
        }
        
        public static string Wind_Height {
            get {
                return ResourceManager.GetString("Wind_Height", resourceCulture);
            }
        }
        
        public static string Wind_PressureNotSet {
            get {
                return ResourceManager.GetString("Wind_PressureNotSet", resourceCulture);
            }
        }
        
        public static string Wind_RangeAsce {
            get {
                return ResourceManager.GetString("Wind_RangeAsce", resourceCulture);
            }
        }
        
        public static string Wind_To {
            get {
                return ResourceManager.GetString("Wind_To", resourceCulture);
            }
        }
        
        public static string WindAttitude {
            get {
                return ResourceManager.GetString("WindAttitude", resourceCulture);
            }
        }
        
        public static string WindColumName {
            get {
                return ResourceManager.GetString("WindColumName", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap Word {
            get {
                object obj = ResourceManager.GetObject("Word", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string X {
            get {
                return ResourceManager.GetString("X", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap XSPlatformParametric {
            get {
                object obj = ResourceManager.GetObject("XSPlatformParametric", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap xyz {
            get {
                object obj = ResourceManager.GetObject("xyz", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Y {
            get {
                return ResourceManager.GetString("Y", resourceCulture);
            }
        }
        
        public static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
        
        public static string Yield_Greater_Tensile {
            get {
                return ResourceManager.GetString("Yield_Greater_Tensile", resourceCulture);
            }
        }
        
        public static string YieldOrTensileZeroWarning {
            get {
                return ResourceManager.GetString("YieldOrTensileZeroWarning", resourceCulture);
            }
        }
        
        public static string YieldZeroCount {
            get {
                return ResourceManager.GetString("YieldZeroCount", resourceCulture);
            }
        }
        
        public static string YieldZeroCountResolve {
            get {
                return ResourceManager.GetString("YieldZeroCountResolve", resourceCulture);
            }
        }
        
        public static string Z {
            get {
                return ResourceManager.GetString("Z", resourceCulture);
            }
        }
        
        public static string ZeroValueCantbeSet {
            get {
                return ResourceManager.GetString("ZeroValueCantbeSet", resourceCulture);
            }
        }
        
        public static string ZeroWarpingOffset {
            get {
                return ResourceManager.GetString("ZeroWarpingOffset", resourceCulture);
            }
        }
        
        public static string Property_MaterialGroup {
            get {
                return ResourceManager.GetString("Property_MaterialGroup", resourceCulture);
            }
        }
        
        public static string Property_ThicknessGroup {
            get {
                return ResourceManager.GetString("Property_ThicknessGroup", resourceCulture);
            }
        }
        
        public static string Property_SectionGroup {
            get {
                return ResourceManager.GetString("Property_SectionGroup", resourceCulture);
            }
        }
        
        public static string Load_CombinationGroup {
            get {
                return ResourceManager.GetString("Load_CombinationGroup", resourceCulture);
            }
        }
        
        public static string Property_Collector {
            get {
                return ResourceManager.GetString("Property_Collector", resourceCulture);
            }
        }
        
        public static string MaxLoad {
            get {
                return ResourceManager.GetString("MaxLoad", resourceCulture);
            }
        }
        
        public static string MinLoad {
            get {
                return ResourceManager.GetString("MinLoad", resourceCulture);
            }
        }
        
        public static string Femap_RepresentationalLine {
            get {
                return ResourceManager.GetString("Femap_RepresentationalLine", resourceCulture);
            }
        }
        
        public static string PropertiesGeometricMass {
            get {
                return ResourceManager.GetString("PropertiesGeometricMass", resourceCulture);
            }
        }
        
        public static string Center {
            get {
                return ResourceManager.GetString("Center", resourceCulture);
            }
        }
        
        public static string ResultGroup_UtilizationFactorMin {
            get {
                return ResourceManager.GetString("ResultGroup_UtilizationFactorMin", resourceCulture);
            }
        }
        
        public static string ResultGroup_UtilizationFactorMax {
            get {
                return ResourceManager.GetString("ResultGroup_UtilizationFactorMax", resourceCulture);
            }
        }
    }
}
