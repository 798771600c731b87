namespace SharedResources.Properties {
    using System;
    
    
    public partial class Resources {
        
        public static string Created {
            get {
                return ResourceManager.GetString("Created", resourceCulture);
            }
        }
        
        public static string CreateEmpty {
            get {
                return ResourceManager.GetString("CreateEmpty", resourceCulture);
            }
        }
        
        public static string CreateNewProject {
            get {
                return ResourceManager.GetString("CreateNewProject", resourceCulture);
            }
        }
        
        public static string CreateObjectFailed {
            get {
                return ResourceManager.GetString("CreateObjectFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap CreateSingleComponent {
            get {
                object obj = ResourceManager.GetObject("CreateSingleComponent", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap CreateSingleGroup {
            get {
                object obj = ResourceManager.GetObject("CreateSingleGroup", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string CreateTablesAndPlots {
            get {
                return ResourceManager.GetString("CreateTablesAndPlots", resourceCulture);
            }
        }
        
        public static string CReportItemPeakFinder {
            get {
                return ResourceManager.GetString("CReportItemPeakFinder", resourceCulture);
            }
        }
        
        public static string CReportItemPeakTable {
            get {
                return ResourceManager.GetString("CReportItemPeakTable", resourceCulture);
            }
        }
        
        public static string CReportItemPeakZonesTable {
            get {
                return ResourceManager.GetString("CReportItemPeakZonesTable", resourceCulture);
            }
        }
        
        public static string CriteriaPlot {
            get {
                return ResourceManager.GetString("CriteriaPlot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap CriteriaPlot1 {
            get {
                object obj = ResourceManager.GetObject("CriteriaPlot1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap CriteriaPlotCheckIcon {
            get {
                object obj = ResourceManager.GetObject("CriteriaPlotCheckIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string CriteriaPlotDisplacementFailed {
            get {
                return ResourceManager.GetString("CriteriaPlotDisplacementFailed", resourceCulture);
            }
        }
        
        public static string CriteriaPlotViewNotFound {
            get {
                return ResourceManager.GetString("CriteriaPlotViewNotFound", resourceCulture);
            }
        }
        
        public static string Csys {
            get {
                return ResourceManager.GetString("Csys", resourceCulture);
            }
        }
        
        public static string CSys_BasicCylindrical {
            get {
                return ResourceManager.GetString("CSys_BasicCylindrical", resourceCulture);
            }
        }
        
        public static string CSys_BasicRectangular {
            get {
                return ResourceManager.GetString("CSys_BasicRectangular", resourceCulture);
            }
        }
        
        public static string CSys_BasicSpherical {
            get {
                return ResourceManager.GetString("CSys_BasicSpherical", resourceCulture);
            }
        }
        
        public static string CSysDefaultCanNotBeRemoved {
            get {
                return ResourceManager.GetString("CSysDefaultCanNotBeRemoved", resourceCulture);
            }
        }
        
        public static string CSysDoesNotExist {
            get {
                return ResourceManager.GetString("CSysDoesNotExist", resourceCulture);
            }
        }
        
        public static string Custom {
            get {
                return ResourceManager.GetString("Custom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Custom_Result_Table {
            get {
                object obj = ResourceManager.GetObject("Custom_Result_Table", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string CustomAnalysis {
            get {
                return ResourceManager.GetString("CustomAnalysis", resourceCulture);
            }
        }
        
        public static string CustomerLogoFailed {
            get {
                return ResourceManager.GetString("CustomerLogoFailed", resourceCulture);
            }
        }
        
        public static string Customers {
            get {
                return ResourceManager.GetString("Customers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap cuticon {
            get {
                object obj = ResourceManager.GetObject("cuticon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string CwYCantBeEmpty {
            get {
                return ResourceManager.GetString("CwYCantBeEmpty", resourceCulture);
            }
        }
        
        public static string CwYCantBeZero {
            get {
                return ResourceManager.GetString("CwYCantBeZero", resourceCulture);
            }
        }
        
        public static string CwYMustBePositive {
            get {
                return ResourceManager.GetString("CwYMustBePositive", resourceCulture);
            }
        }
        
        public static string CwZCantBeEmpty {
            get {
                return ResourceManager.GetString("CwZCantBeEmpty", resourceCulture);
            }
        }
        
        public static string CwZCantBeZero {
            get {
                return ResourceManager.GetString("CwZCantBeZero", resourceCulture);
            }
        }
        
        public static string CwZMustBePositive {
            get {
                return ResourceManager.GetString("CwZMustBePositive", resourceCulture);
            }
        }
        
        public static string Cycles {
            get {
                return ResourceManager.GetString("Cycles", resourceCulture);
            }
        }
        
        public static string Data {
            get {
                return ResourceManager.GetString("Data", resourceCulture);
            }
        }
        
        public static string Data_in_clipboard_wrong_structure {
            get {
                return ResourceManager.GetString("Data_in_clipboard_wrong_structure", resourceCulture);
            }
        }
        
        public static string Deck {
            get {
                return ResourceManager.GetString("Deck", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap default_settings {
            get {
                object obj = ResourceManager.GetObject("default_settings", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap default_settings_standard {
            get {
                object obj = ResourceManager.GetObject("default_settings_standard", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string DefaultMailClientFailed {
            get {
                return ResourceManager.GetString("DefaultMailClientFailed", resourceCulture);
            }
        }
        
        public static string DefaultView {
            get {
                return ResourceManager.GetString("DefaultView", resourceCulture);
            }
        }
        
        public static string DefaultViewCreated {
            get {
                return ResourceManager.GetString("DefaultViewCreated", resourceCulture);
            }
        }
        
        public static string Defined {
            get {
                return ResourceManager.GetString("Defined", resourceCulture);
            }
        }
        
        public static string Definition_Single {
            get {
                return ResourceManager.GetString("Definition_Single", resourceCulture);
            }
        }
        
        public static string Definitions {
            get {
                return ResourceManager.GetString("Definitions", resourceCulture);
            }
        }
        
        public static string Deflection_InvalidLoadType {
            get {
                return ResourceManager.GetString("Deflection_InvalidLoadType", resourceCulture);
            }
        }
        
        public static string Deflection_Submember_BothEndsUnsupportedFormat {
            get {
                return ResourceManager.GetString("Deflection_Submember_BothEndsUnsupportedFormat", resourceCulture);
            }
        }
        
        public static string Deflection_Submember_JointsNotFoundFormat {
            get {
                return ResourceManager.GetString("Deflection_Submember_JointsNotFoundFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap delete_16x16 {
            get {
                object obj = ResourceManager.GetObject("delete_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap delete_multiple___16x16 {
            get {
                object obj = ResourceManager.GetObject("delete_multiple___16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Demo {
            get {
                return ResourceManager.GetString("Demo", resourceCulture);
            }
        }
        
        public static string DemoLicenseIsUsed {
            get {
                return ResourceManager.GetString("DemoLicenseIsUsed", resourceCulture);
            }
        }
        
        public static string DemoLicenseLimitation {
            get {
                return ResourceManager.GetString("DemoLicenseLimitation", resourceCulture);
            }
        }
        
        public static string DescriptionTablePosition {
            get {
                return ResourceManager.GetString("DescriptionTablePosition", resourceCulture);
            }
        }
        
        public static string Design_Condition_NotSelected {
            get {
                return ResourceManager.GetString("Design_Condition_NotSelected", resourceCulture);
            }
        }
        
        public static string DetailedOverview {
            get {
                return ResourceManager.GetString("DetailedOverview", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap details {
            get {
                object obj = ResourceManager.GetObject("details", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Details_Exception {
            get {
                return ResourceManager.GetString("Details_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap diagram {
            get {
                object obj = ResourceManager.GetObject("diagram", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap dialog_apply2 {
            get {
                object obj = ResourceManager.GetObject("dialog_apply2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Difference {
            get {
                return ResourceManager.GetString("Difference", resourceCulture);
            }
        }
        
        public static string DifferenceBetweenFemapAndDALTEDOR {
            get {
                return ResourceManager.GetString("DifferenceBetweenFemapAndDALTEDOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap dimensions {
            get {
                object obj = ResourceManager.GetObject("dimensions", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string DIN_ElementGroup {
            get {
                return ResourceManager.GetString("DIN_ElementGroup", resourceCulture);
            }
        }
        
        public static string DIN_MaterialType {
            get {
                return ResourceManager.GetString("DIN_MaterialType", resourceCulture);
            }
        }
        
        public static string DIN_WeldType {
            get {
                return ResourceManager.GetString("DIN_WeldType", resourceCulture);
            }
        }
        
        public static string Direction_Invalid {
            get {
                return ResourceManager.GetString("Direction_Invalid", resourceCulture);
            }
        }
        
        public static string Direction_IsNotSelected {
            get {
                return ResourceManager.GetString("Direction_IsNotSelected", resourceCulture);
            }
        }
        
        public static string Directions {
            get {
                return ResourceManager.GetString("Directions", resourceCulture);
            }
        }
        
        public static string Directions_WereNotSelected {
            get {
                return ResourceManager.GetString("Directions_WereNotSelected", resourceCulture);
            }
        }
        
        public static string Displacement {
            get {
                return ResourceManager.GetString("Displacement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Display_plot {
            get {
                object obj = ResourceManager.GetObject("Display_plot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string DisplayType {
            get {
                return ResourceManager.GetString("DisplayType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap DisplExtrTbl {
            get {
                object obj = ResourceManager.GetObject("DisplExtrTbl", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap DisplTbl {
            get {
                object obj = ResourceManager.GetObject("DisplTbl", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap DivideOnL {
            get {
                object obj = ResourceManager.GetObject("DivideOnL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string DNV2010_ResistanceFactor {
            get {
                return ResourceManager.GetString("DNV2010_ResistanceFactor", resourceCulture);
            }
        }
        
        public static string DNV95_SafetyFactor {
            get {
                return ResourceManager.GetString("DNV95_SafetyFactor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap DockAll {
            get {
                object obj = ResourceManager.GetObject("DockAll", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap DockBottom {
            get {
                object obj = ResourceManager.GetObject("DockBottom", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap DockCenter {
            get {
                object obj = ResourceManager.GetObject("DockCenter", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap DockLeft {
            get {
                object obj = ResourceManager.GetObject("DockLeft", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap DockRight {
            get {
                object obj = ResourceManager.GetObject("DockRight", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap DockTop {
            get {
                object obj = ResourceManager.GetObject("DockTop", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string DOF {
            get {
                return ResourceManager.GetString("DOF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap down {
            get {
                object obj = ResourceManager.GetObject("down", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Edit {
            get {
                return ResourceManager.GetString("Edit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Edit_Multiple {
            get {
                object obj = ResourceManager.GetObject("Edit_Multiple", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string EditComponent {
            get {
                return ResourceManager.GetString("EditComponent", resourceCulture);
            }
        }
        
        public static string Edited {
            get {
                return ResourceManager.GetString("Edited", resourceCulture);
            }
        }
        
        public static string EditedSkipped {
            get {
                return ResourceManager.GetString("EditedSkipped", resourceCulture);
            }
        }
        
        public static string EditObject {
            get {
                return ResourceManager.GetString("EditObject", resourceCulture);
            }
        }
        
        public static string EditObjectFailed {
            get {
                return ResourceManager.GetString("EditObjectFailed", resourceCulture);
            }
        }
        
        public static string EditProject {
            get {
                return ResourceManager.GetString("EditProject", resourceCulture);
            }
        }
        
        public static string EditStandardIsNotPossible {
            get {
                return ResourceManager.GetString("EditStandardIsNotPossible", resourceCulture);
            }
        }
        
        public static string Educational {
            get {
                return ResourceManager.GetString("Educational", resourceCulture);
            }
        }
        
        public static string EducationalLicenseLimitation {
            get {
                return ResourceManager.GetString("EducationalLicenseLimitation", resourceCulture);
            }
        }
        
        public static string EffectiveWidthTool {
            get {
                return ResourceManager.GetString("EffectiveWidthTool", resourceCulture);
            }
        }
        
        public static string Element {
            get {
                return ResourceManager.GetString("Element", resourceCulture);
            }
        }
        
        public static string ElementalResults {
            get {
                return ResourceManager.GetString("ElementalResults", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ElementByTypes {
            get {
                object obj = ResourceManager.GetObject("ElementByTypes", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ElementByTypesIcon {
            get {
                object obj = ResourceManager.GetObject("ElementByTypesIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ElementQualityIcon {
            get {
                object obj = ResourceManager.GetObject("ElementQualityIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string ElementQualityItemAlternateTaper {
            get {
                return ResourceManager.GetString("ElementQualityItemAlternateTaper", resourceCulture);
            }
        }
        
        public static string ElementQualityItemAspectRatio {
            get {
                return ResourceManager.GetString("ElementQualityItemAspectRatio", resourceCulture);
            }
        }
        
        public static string ElementQualityItemCellHeader1 {
            get {
                return ResourceManager.GetString("ElementQualityItemCellHeader1", resourceCulture);
            }
        }
        
        public static string ElementQualityItemCellHeader2 {
            get {
                return ResourceManager.GetString("ElementQualityItemCellHeader2", resourceCulture);
            }
        }
        
        public static string ElementQualityItemCountText {
            get {
                return ResourceManager.GetString("ElementQualityItemCountText", resourceCulture);
            }
        }
        
        public static string ElementQualityItemInternalAngle {
            get {
                return ResourceManager.GetString("ElementQualityItemInternalAngle", resourceCulture);
            }
        }
        
        public static string ElementQualityItemJacobian {
            get {
                return ResourceManager.GetString("ElementQualityItemJacobian", resourceCulture);
            }
        }
        
        public static string ElementQualityItemNastranWarping {
            get {
                return ResourceManager.GetString("ElementQualityItemNastranWarping", resourceCulture);
            }
        }
        
        public static string ElementQualityItemSkew {
            get {
                return ResourceManager.GetString("ElementQualityItemSkew", resourceCulture);
            }
        }
        
        public static string ElementQualityItemTaper {
            get {
                return ResourceManager.GetString("ElementQualityItemTaper", resourceCulture);
            }
        }
        
        public static string ElementQualityItemTitle {
            get {
                return ResourceManager.GetString("ElementQualityItemTitle", resourceCulture);
            }
        }
        
        public static string ElementQualityItemWarping {
            get {
                return ResourceManager.GetString("ElementQualityItemWarping", resourceCulture);
            }
        }
        
        public static string ElementResults {
            get {
                return ResourceManager.GetString("ElementResults", resourceCulture);
            }
        }
        
        public static string Elements_No_Result_Message {
            get {
                return ResourceManager.GetString("Elements_No_Result_Message", resourceCulture);
            }
        }
        
        public static string Elements_NothingToPreview {
            get {
                return ResourceManager.GetString("Elements_NothingToPreview", resourceCulture);
            }
        }
        
        public static string ElementsByPropertyType {
            get {
                return ResourceManager.GetString("ElementsByPropertyType", resourceCulture);
            }
        }
        
        public static string ElementsFailedToRead {
            get {
                return ResourceManager.GetString("ElementsFailedToRead", resourceCulture);
            }
        }
        
        public static string ElementsNotSelected {
            get {
                return ResourceManager.GetString("ElementsNotSelected", resourceCulture);
            }
        }
        
        public static string ElementsPastedToComponentFormat {
            get {
                return ResourceManager.GetString("ElementsPastedToComponentFormat", resourceCulture);
            }
        }
        
        public static string ElementsWereRead {
            get {
                return ResourceManager.GetString("ElementsWereRead", resourceCulture);
            }
        }
        
        public static string ElemID {
            get {
                return ResourceManager.GetString("ElemID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Ellipse {
            get {
                object obj = ResourceManager.GetObject("Ellipse", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string EllipseText {
            get {
                return ResourceManager.GetString("EllipseText", resourceCulture);
            }
        }
        
        public static string Email {
            get {
                return ResourceManager.GetString("Email", resourceCulture);
            }
        }
        
        public static string Empty {
            get {
                return ResourceManager.GetString("Empty", resourceCulture);
            }
        }
        
        public static string EmptyFilterValue {
            get {
                return ResourceManager.GetString("EmptyFilterValue", resourceCulture);
            }
        }
        
        public static string EmptySelection {
            get {
                return ResourceManager.GetString("EmptySelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap EN13001Phi1 {
            get {
                object obj = ResourceManager.GetObject("EN13001Phi1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap EN13001Phi2 {
            get {
                object obj = ResourceManager.GetObject("EN13001Phi2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap EN13001Phi3 {
            get {
                object obj = ResourceManager.GetObject("EN13001Phi3", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap EN13001Phi4 {
            get {
                object obj = ResourceManager.GetObject("EN13001Phi4", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap EN13001Phi6 {
            get {
                object obj = ResourceManager.GetObject("EN13001Phi6", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap EN13001Phi7 {
            get {
                object obj = ResourceManager.GetObject("EN13001Phi7", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap EN13001PhiL {
            get {
                object obj = ResourceManager.GetObject("EN13001PhiL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap EN13001TableImage {
            get {
                object obj = ResourceManager.GetObject("EN13001TableImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Enabled {
            get {
                return ResourceManager.GetString("Enabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap EnableDisableSubItemDisable {
            get {
                object obj = ResourceManager.GetObject("EnableDisableSubItemDisable", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap EnableDisableSubItemEnable {
            get {
                object obj = ResourceManager.GetObject("EnableDisableSubItemEnable", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap EnableDisableSubItemRevert {
            get {
                object obj = ResourceManager.GetObject("EnableDisableSubItemRevert", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string EndA {
            get {
                return ResourceManager.GetString("EndA", resourceCulture);
            }
        }
        
        public static string EndB {
            get {
                return ResourceManager.GetString("EndB", resourceCulture);
            }
        }
        
        public static string EndloadProjectFile {
            get {
                return ResourceManager.GetString("EndloadProjectFile", resourceCulture);
            }
        }
        
        public static string Engineers {
            get {
                return ResourceManager.GetString("Engineers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] EngineersAndCustomers {
            get {
                object obj = ResourceManager.GetObject("EngineersAndCustomers", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static string EnterInteger {
            get {
                return ResourceManager.GetString("EnterInteger", resourceCulture);
            }
        }
        
        public static string EnterObjectTitle {
            get {
                return ResourceManager.GetString("EnterObjectTitle", resourceCulture);
            }
        }
        
        public static string EntitiesNotExistInJob {
            get {
                return ResourceManager.GetString("EntitiesNotExistInJob", resourceCulture);
            }
        }
        
        public static string EntitiesNotSelected {
            get {
                return ResourceManager.GetString("EntitiesNotSelected", resourceCulture);
            }
        }
        
        public static string EntitiesUpdated {
            get {
                return ResourceManager.GetString("EntitiesUpdated", resourceCulture);
            }
        }
        
        public static string EntityShape {
            get {
                return ResourceManager.GetString("EntityShape", resourceCulture);
            }
        }
        
        public static string EntityType {
            get {
                return ResourceManager.GetString("EntityType", resourceCulture);
            }
        }
        
        public static string Envelope {
            get {
                return ResourceManager.GetString("Envelope", resourceCulture);
            }
        }
        
        public static string EnvelopeIL {
            get {
                return ResourceManager.GetString("EnvelopeIL", resourceCulture);
            }
        }
        
        public static string EnvelopeLS {
            get {
                return ResourceManager.GetString("EnvelopeLS", resourceCulture);
            }
        }
        
        public static string Error_ExportFailed {
            get {
                return ResourceManager.GetString("Error_ExportFailed", resourceCulture);
            }
        }
        
        public static string Error_SetFolderPermissionFailed {
            get {
                return ResourceManager.GetString("Error_SetFolderPermissionFailed", resourceCulture);
            }
        }
        
        public static string Error_SourceIsNothing {
            get {
                return ResourceManager.GetString("Error_SourceIsNothing", resourceCulture);
            }
        }
        
        public static string Error_TypesListEmpty {
            get {
                return ResourceManager.GetString("Error_TypesListEmpty", resourceCulture);
            }
        }
        
        public static string Error_Usb_CantFindInstance {
            get {
                return ResourceManager.GetString("Error_Usb_CantFindInstance", resourceCulture);
            }
        }
        
        public static string Error_USB_CantGetNumberOfPorts {
            get {
                return ResourceManager.GetString("Error_USB_CantGetNumberOfPorts", resourceCulture);
            }
        }
        
        public static string Error_Usb_DriveIsNotUSB {
            get {
                return ResourceManager.GetString("Error_Usb_DriveIsNotUSB", resourceCulture);
            }
        }
        
        public static string Error_WindLibraryRange {
            get {
                return ResourceManager.GetString("Error_WindLibraryRange", resourceCulture);
            }
        }
        
        public static string Error_ZipValidPath {
            get {
                return ResourceManager.GetString("Error_ZipValidPath", resourceCulture);
            }
        }
        
        public static string Error1 {
            get {
                return ResourceManager.GetString("Error1", resourceCulture);
            }
        }
        
        public static string ErrorFactorsOnlyNumbers {
            get {
                return ResourceManager.GetString("ErrorFactorsOnlyNumbers", resourceCulture);
            }
        }
        
        public static string ErrorFileStructure {
            get {
                return ResourceManager.GetString("ErrorFileStructure", resourceCulture);
            }
        }
        
        public static string ErrorInTree {
            get {
                return ResourceManager.GetString("ErrorInTree", resourceCulture);
            }
        }
        
        public static string ErrorTitle {
            get {
                return ResourceManager.GetString("ErrorTitle", resourceCulture);
            }
        }
        
        public static string EscToClose {
            get {
                return ResourceManager.GetString("EscToClose", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Eurocode0TableImage {
            get {
                object obj = ResourceManager.GetObject("Eurocode0TableImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Excel {
            get {
                object obj = ResourceManager.GetObject("Excel", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string ExcelCannotBeStarted {
            get {
                return ResourceManager.GetString("ExcelCannotBeStarted", resourceCulture);
            }
        }
        
        public static string Executed {
            get {
                return ResourceManager.GetString("Executed", resourceCulture);
            }
        }
        
        public static string Existing_Items_Skipped {
            get {
                return ResourceManager.GetString("Existing_Items_Skipped", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap expand {
            get {
                object obj = ResourceManager.GetObject("expand", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ExpandAppliedGP {
            get {
                object obj = ResourceManager.GetObject("ExpandAppliedGP", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ExpandCheckTableIcon {
            get {
                object obj = ResourceManager.GetObject("ExpandCheckTableIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ExpandDisplacementTable {
            get {
                object obj = ResourceManager.GetObject("ExpandDisplacementTable", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string ExpandFlow {
            get {
                return ResourceManager.GetString("ExpandFlow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ExpandGPForces {
            get {
                object obj = ResourceManager.GetObject("ExpandGPForces", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string ExpandGraph {
            get {
                return ResourceManager.GetString("ExpandGraph", resourceCulture);
            }
        }
        
        public static string ExpandGraph_Exceed100 {
            get {
                return ResourceManager.GetString("ExpandGraph_Exceed100", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ExpandLineElementForceIcon {
            get {
                object obj = ResourceManager.GetObject("ExpandLineElementForceIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ExpandMultiPoint {
            get {
                object obj = ResourceManager.GetObject("ExpandMultiPoint", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ExpandPlaneElementForceIcon {
            get {
                object obj = ResourceManager.GetObject("ExpandPlaneElementForceIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ExpandReactionGP {
            get {
                object obj = ResourceManager.GetObject("ExpandReactionGP", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ExpandStrain {
            get {
                object obj = ResourceManager.GetObject("ExpandStrain", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ExpandStrainEnergy {
            get {
                object obj = ResourceManager.GetObject("ExpandStrainEnergy", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ExpandSummedGP {
            get {
                object obj = ResourceManager.GetObject("ExpandSummedGP", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string ExpiresOn {
            get {
                return ResourceManager.GetString("ExpiresOn", resourceCulture);
            }
        }
        
        public static string Exponent {
            get {
                return ResourceManager.GetString("Exponent", resourceCulture);
            }
        }
        
        public static string Export {
            get {
                return ResourceManager.GetString("Export", resourceCulture);
            }
        }
        
        public static string Export_4Edges {
            get {
                return ResourceManager.GetString("Export_4Edges", resourceCulture);
            }
        }
        
        public static string Export_CornerCount {
            get {
                return ResourceManager.GetString("Export_CornerCount", resourceCulture);
            }
        }
        
        public static string Export_CornerEqual {
            get {
                return ResourceManager.GetString("Export_CornerEqual", resourceCulture);
            }
        }
        
        public static string Export_NotQuadrangular {
            get {
                return ResourceManager.GetString("Export_NotQuadrangular", resourceCulture);
            }
        }
        
        public static string Export_NotRectangular {
            get {
                return ResourceManager.GetString("Export_NotRectangular", resourceCulture);
            }
        }
        
        public static string Export_Rectangular {
            get {
                return ResourceManager.GetString("Export_Rectangular", resourceCulture);
            }
        }
        
        public static string Export_To_Components {
            get {
                return ResourceManager.GetString("Export_To_Components", resourceCulture);
            }
        }
        
        public static string Export_UndefinedDimensions {
            get {
                return ResourceManager.GetString("Export_UndefinedDimensions", resourceCulture);
            }
        }
        
        public static string Export_UnusedElements {
            get {
                return ResourceManager.GetString("Export_UnusedElements", resourceCulture);
            }
        }
        
        public static string Export_UnusedWholeModel {
            get {
                return ResourceManager.GetString("Export_UnusedWholeModel", resourceCulture);
            }
        }
    }
}
