/*
 * Lists the forms and tools that a client can ask the service to open through PopUpForm, one
 * member per entry. Each member carries a System.ComponentModel.Description attribute. That text
 * is the label readable through reflection, so the label and the member name can differ. Values
 * are grouped in numeric blocks: finders and load items from 1, report designers from 10, plots
 * and tables from 14, design standards from 20, tools and settings from 43, and later members
 * continuing from 52 and from 61. A member without an explicit value takes the previous value plus
 * one.
 */
namespace DALTEDOR.FEMInterface
{
    public enum AnsysPopUpForm
    {
        [System.ComponentModel.Description("Beam Member Finder")]
        BeamMemberFinder = 1,

        [System.ComponentModel.Description("Panel Finder")]
        PanelFinder = 2,

        [System.ComponentModel.Description("Joint Finder")]
        JointFinder = 3,

        [System.ComponentModel.Description("Weld Finder")]
        WeldFinder = 4,

        [System.ComponentModel.Description("Load Sets")]
        LoadSets = 5,

        [System.ComponentModel.Description("Load Groups")]
        LoadGroups = 6,

        /// <summary>
        /// The report designer block starts at 10, which leaves 7 and 8 unassigned; 9 is given
        /// further down to ComponentsExtremeTable.
        /// </summary>
        [System.ComponentModel.Description("Report Designer - Empty")]
        ReportEmpty = 10,

        [System.ComponentModel.Description("Report Designer - Model Setup")]
        ReportModelSetup = 11,

        [System.ComponentModel.Description("Report Designer - Result")]
        ReportResult = 12,

        [System.ComponentModel.Description("Report Designer - Full")]
        ReportFull = 13,

        [System.ComponentModel.Description("Criteria Plot")]
        PlotCriteria = 14,

        [System.ComponentModel.Description("Contour Plot")]
        PlotContour = 15,

        [System.ComponentModel.Description("Table (expand/extreme)")]
        Table = 16,

        [System.ComponentModel.Description("Flow Table (over Loads)")]
        FlowTable = 17,

        [System.ComponentModel.Description("Summation Table (over Loads)")]
        SummationTableLoads = 18,

        [System.ComponentModel.Description("Summation Table (over Selections)")]
        SummationTableSelections = 19,

        /// <summary>
        /// Declared after the 19 entry but worth 9, because the position in the source has no
        /// effect on the value. Enum.GetValues sorts by value, so it returns this member between
        /// LoadGroups and ReportEmpty.
        /// </summary>
        [System.ComponentModel.Description("Components Extreme Table (over Selections)")]
        ComponentsExtremeTable = 9,

        /// <summary>
        /// Design standards from here to StandardEurocode3Bolt carry explicit values 20 to 42, so
        /// inserting a member inside this block does not shift the ones after it.
        /// </summary>
        [System.ComponentModel.Description("Standard AISC 360-10 Members (14th, 2010)")]
        StandardAisc = 20,

        [System.ComponentModel.Description("Standard F.E.M. 1.001 (3rd, 1998)")]
        StandardFem = 21,

        [System.ComponentModel.Description("Standard AISC ASD 89 (9th, 1989)")]
        StandardAisc89 = 22,

        [System.ComponentModel.Description("Standard API RP 2A LRFD (1st, 1993)")]
        StandardApi2Arp = 23,

        [System.ComponentModel.Description("Standard API RP 2A-WSD (21st, 2007)")]
        StandardApi2Awsd2007 = 24,

        [System.ComponentModel.Description("Standard DIN 15018 (1984)")]
        StandardNen = 25,

        [System.ComponentModel.Description("Standard Eurocode3 Members (EN 1993-1-1, 2005)")]
        StandardEurocode3Members = 26,

        [System.ComponentModel.Description("Standard Eurocode3 Welds (EN 1993-1-8, 2005)")]
        StandardEurocode3Welds = 27,

        [System.ComponentModel.Description("Standard Eurocode3 Fatigue (EN 1993-1-9, 2005)")]
        StandardEurocode3Fatigue = 28,

        [System.ComponentModel.Description("Standard ISO 19902 (1st, Dec 2007)")]
        StandardIso19902 = 29,

        [System.ComponentModel.Description("Standard Norsok N004 (rev.3, Feb 2013)")]
        StandardNorsok = 30,

        [System.ComponentModel.Description("Standard ABS Plate Buckling (2004)")]
        StandardAbs2004 = 31,

        [System.ComponentModel.Description("Standard ABS Plate Buckling (2014)")]
        StandardAbs2014 = 32,

        [System.ComponentModel.Description("Standard DNV CN30 Plate Buckling (1995)")]
        StandardDnv = 33,

        [System.ComponentModel.Description("Standard DNV RP-C201 Plate Buckling (2010)")]
        StandardDnv2010 = 34,

        [System.ComponentModel.Description("Standard DNV OS C101 LRFD Weld Strength (2011)")]
        StandardDnvOsC101Lrfd = 35,

        [System.ComponentModel.Description("Standard DNV OS C201 WSD Weld Strength (2011)")]
        StandardDnvOsC201 = 36,

        [System.ComponentModel.Description("Standard ASME VIII (2010)")]
        StandardAsme = 37,

        [System.ComponentModel.Description("Standard Custom")]
        StandardCustom = 38,

        [System.ComponentModel.Description("Standard EN 13001 (2018)")]
        StandardEn13001 = 39,

        [System.ComponentModel.Description("Standard DNV RP C203 Fatigue (2016)")]
        StandardDnvRpC203 = 40,

        [System.ComponentModel.Description("Standard AISC 360-10 Bolt (14th, 2010)")]
        StandardAiscBolt = 41,

        [System.ComponentModel.Description("Standard Eurocode3 Bolt ()")]
        StandardEurocode3Bolt = 42,

        /// <summary>
        /// Values 43 to 51 cover tools and settings rather than standards.
        /// </summary>
        [System.ComponentModel.Description("Add predefined standard")]
        AddPredefinedStandard = 43,

        [System.ComponentModel.Description("View Log File")]
        ViewLogFile = 44,

        [System.ComponentModel.Description("Immediate Window")]
        ImmediateWindow = 45,

        [System.ComponentModel.Description("Quick Support")]
        QuickSupport = 46,

        [System.ComponentModel.Description("Help")]
        Help = 47,

        [System.ComponentModel.Description("View Messages")]
        ViewMessages = 48,

        [System.ComponentModel.Description("Weld Force Summation")]
        WeldForceSummation = 49,

        [System.ComponentModel.Description("Preferences")]
        Preferences = 50,

        [System.ComponentModel.Description("License Manager")]
        LicenseManager = 51,

        /// <summary>
        /// Has no explicit value, so it becomes 52; BeamSectionFinder follows as 53 and
        /// EffectiveWidth as 54.
        /// </summary>
        [System.ComponentModel.Description("License Information")]
        LicenseInfo,

        [System.ComponentModel.Description("Beam Section Finder")]
        BeamSectionFinder,

        [System.ComponentModel.Description("Effective Width")]
        EffectiveWidth,

        /// <summary>
        /// Numbering restarts at 61, so 55 to 60 stay unassigned. The implicit members after this
        /// one count on from here, with ReportWizardModelSetup as 62 through StandardComparison as
        /// 70.
        /// </summary>
        [System.ComponentModel.Description("Report Wizard - Empty")]
        ReportWizardEmpty = 61,

        [System.ComponentModel.Description("Report Wizard - Model Setup")]
        ReportWizardModelSetup,

        [System.ComponentModel.Description("Report Wizard - Result)")]
        ReportWizardResult,

        [System.ComponentModel.Description("Report Wizard - Full")]
        ReportWizardFull,

        /// <summary>
        /// StandardFkm is 65 and StandardDvs 66, so they sit outside the 20 to 42 block that holds
        /// the other standards.
        /// </summary>
        [System.ComponentModel.Description("Standard FKM (rev. 5th, 2003")]
        StandardFkm,

        [System.ComponentModel.Description("Standard DVS 1608 and 1612")]
        StandardDvs,

        [System.ComponentModel.Description("Stress Gradient")]
        StressGradient,

        /// <summary>
        /// OpenApi is 68, and its Description text differs from the member name, so code that
        /// matches on the label must read the attribute rather than the name.
        /// </summary>
        [System.ComponentModel.Description("Api Console")]
        OpenApi,

        [System.ComponentModel.Description("Deflection")]
        StandardDeflection,

        /// <summary>
        /// The last member gets 70 by counting on from 61, so adding an implicit member anywhere
        /// after ReportWizardEmpty raises its value.
        /// </summary>
        [System.ComponentModel.Description("Comparison Standard")]
        StandardComparison
    }
}
