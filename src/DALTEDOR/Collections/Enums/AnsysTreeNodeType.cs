using System.ComponentModel;

namespace DALTEDOR.Collections.Enums
{
    /// <summary>
    /// Enum to mark tree nodes type in Ansys UI.
    /// </summary>
    public enum AnsysTreeNodeType
    {
        /// <summary>
        /// None type of node
        /// </summary>
        [Description("None")]
        None,

        /// <summary>
        /// Recognition Tools
        /// </summary>
        [Description("Recognition Tools")]
        RecognitionTools,

        /// <summary>
        /// Joint finder
        /// </summary>
        [Description("Joint Finder")]
        JointFinder,

        /// <summary>
        /// Beam finder
        /// </summary>
        [Description("Beam Member Finder")]
        BeamMemberFinder,

        /// <summary>
        /// Panel finder
        /// </summary>
        [Description("Panel Finder")]
        PanelFinder,

        /// <summary>
        /// Weld finder
        /// </summary>
        [Description("Weld Finder")]
        WeldFinder,

        /// <summary>
        /// Jobs
        /// </summary>
        [Description("Jobs")]
        Jobs,

        /// <summary>
        /// Job
        /// </summary>
        [Description("Job")]
        Job,

        /// <summary>
        /// Standards
        /// </summary>
        [Description("Standards")]
        Standards,

        /// <summary>
        /// Standard
        /// </summary>
        [Description("Standard")]
        Standard,

        /// <summary>
        /// Reports
        /// </summary>
        [Description("Reports")]
        Reports,

        /// <summary>
        /// Report
        /// </summary>
        [Description("Report")]
        Report,

        /// <summary>
        /// Components
        /// </summary>
        [Description("Components")]
        Components,

        /// <summary>
        /// Component
        /// </summary>
        [Description("Component")]
        Component,

        /// <summary>
        /// Individual loads
        /// </summary>
        [Description("Individual Loads")]
        IndividualLoads,

        /// <summary>
        /// Individual load
        /// </summary>
        [Description("Individual Load")]
        IndividualLoad,

        /// <summary>
        /// Load sets
        /// </summary>
        [Description("Load Sets")]
        LoadSets,

        /// <summary>
        /// Load set
        /// </summary>
        [Description("Load Set")]
        LoadSet,

        /// <summary>
        /// Load groups
        /// </summary>
        [Description("Load Groups")]
        LoadGroups,

        /// <summary>
        /// Load group
        /// </summary>
        [Description("Load Group")]
        LoadGroup,

        /// <summary>
        /// Fatigue groups
        /// </summary>
        [Description("Fatigue Groups")]
        FatigueGroups,

        /// <summary>
        /// Fatigue group
        /// </summary>
        [Description("Fatigue Group")]
        FatigueGroup,

        /// <summary>
        /// Job tables
        /// </summary>
        [Description("Tables")]
        JobTables,

        /// <summary>
        /// Job table
        /// </summary>
        [Description("Job Table")]
        JobTable,

        /// <summary>
        /// Job plots
        /// </summary>
        [Description("Plots")]
        JobPlots,

        /// <summary>
        /// Job plot
        /// </summary>
        [Description("Job Plot")]
        JobPlot, // 25

        /// <summary>
        /// Job checks
        /// </summary>
        [Description("Checks")]
        Checks,

        /// <summary>
        /// Job check
        /// </summary>
        [Description("Check")]
        Check,

        /// <summary>
        /// Job check table
        /// </summary>
        [Description("Check Table")]
        CheckTable,

        /// <summary>
        /// Job check plot
        /// </summary>
        [Description("Check Plot")]
        CheckPlot,

        /// <summary>
        /// Post processing
        /// </summary>
        [Description("Post Processing")]
        PostProcessing = 31,

        /// <summary>
        /// Peak finders (calculate range of stress answer)
        /// </summary>
        [Description("Peak Finders")]
        PeakFinders,

        /// <summary>
        /// Peak finder (calculate range of stress answer)
        /// </summary>
        [Description("Peak Finder")]
        PeakFinder,

        /// <summary>
        /// Governing loads for post-processing
        /// </summary>
        [Description("Governing Loads")]
        GoverningLoads,

        /// <summary>
        /// Governing load for post-processing
        /// </summary>
        [Description("Governing Load")]
        GoverningLoad,

        /// <summary>
        /// Freebody tools (nodal free body calculator)
        /// </summary>
        [Description("Freebody Tools")]
        FreebodyTools,

        /// <summary>
        /// Freebody tool (nodal free body calculator)
        /// </summary>
        [Description("Freebody Tool")]
        FreebodyTool,

        /// <summary>
        /// Materials
        /// </summary>
        [Description("Materials")]
        Materials,

        /// <summary>
        /// Material
        /// </summary>
        [Description("Material")]
        Material,

        /// <summary>
        /// Properties
        /// </summary>
        [Description("Properties")]
        Properties,

        /// <summary>
        /// Property
        /// </summary>
        [Description("Property")]
        Property,

        /// <summary>
        /// Model
        /// </summary>
        [Description("Model")]
        Model,

        /// <summary>
        /// Job criteria plot
        /// </summary>
        [Description("Job Criteria Plot")]
        JobCriteriaPlot,

        /// <summary>
        /// Job contour plot
        /// </summary>
        [Description("Job Contour Plot")]
        JobContourPlot,

        /// <summary>
        /// Job flow table
        /// </summary>
        [Description("Flow Table")]
        FlowTable,

        /// <summary>
        /// Job force summation load table
        /// </summary>
        [Description("Summarized Forces Over Loads Table")]
        SummarizedForcesOverLoadsTable,

        /// <summary>
        /// Job force summation selection table
        /// </summary>
        [Description("Summarized Forces Over Selections Table")]
        SummarizedForcesOverSelectionsTable,

        /// <summary>
        /// Job component extreme table
        /// </summary>
        [Description("Component Extreme Table")]
        ComponentExtremeTable,

        /// <summary>
        /// Job flow table check
        /// </summary>
        [Description("Flow Table Check")]
        CheckFlowTable,

        /// <summary>
        /// Job component extreme check table
        /// </summary>
        [Description("Component Extreme Check Table")]
        CheckComponentExtremeTable,

        /// <summary>
        /// Job peak finder table
        /// </summary>
        [Description("Peak Finder Table")]
        PeakFinderTable,

        /// <summary>
        /// Job check table expanded by load
        /// </summary>
        [Description("Expand Check Table By Load")]
        CheckExpandByLoadTable,

        /// <summary>
        /// Weld check
        /// </summary>
        [Description("Weld Check")]
        CheckWeld,

        /// <summary>
        /// Plate buckling check
        /// </summary>
        [Description("Plate Buckling Check")]
        CheckPlateBuckling,

        /// <summary>
        /// Fatigue check
        /// </summary>
        [Description("Fatigue Check")]
        CheckFatigue,

        /// <summary>
        /// Property check
        /// </summary>
        [Description("Property Check")]
        CheckProperty,

        /// <summary>
        /// Joint check
        /// </summary>
        [Description("Joint Check")]
        CheckJoint,

        /// <summary>
        /// Job check criteria plot
        /// </summary>
        [Description("Check Criteria Plot")]
        CheckCriteriaPlot,

        /// <summary>
        /// Job check contour plot
        /// </summary>
        [Description("Check Contour Plot")]
        CheckContourPlot,

        /// <summary>
        /// Fatigue check contour plot
        /// </summary>
        [Description("Fatigue Check Contour Plot")]
        FatigueCheckContourPlot,

        /// <summary>
        /// Weld check table
        /// </summary>
        [Description("Weld Check Table")]
        WeldCheckTable,

        /// <summary>
        /// Plate buckling check table
        /// </summary>
        [Description("Plate Buckling Check Table")]
        PlateBucklingCheckTable,

        /// <summary>
        /// Fatigue check table
        /// </summary>
        [Description("Fatigue Check Table")]
        FatigueCheckTable,

        /// <summary>
        /// Property check table
        /// </summary>
        [Description("Property Check Table")]
        PropertyCheckTable,

        /// <summary>
        /// Joint check table
        /// </summary>
        [Description("Joint Check Table")]
        JointCheckTable,

        /// <summary>
        /// Fatigue check flow table
        /// </summary>
        [Description("Fatigue Check Flow Table")]
        FatigueCheckFlowTable,

        /// <summary>
        /// Fatigue check extreme component table
        /// </summary>
        [Description("Fatigue Check Extreme Component Table")]
        FatigueCheckExtremeComponentTable,

        /// <summary>
        /// Joint check flow table
        /// </summary>
        [Description("Joint Check Flow Table")]
        JointCheckFlowTable,

        /// <summary>
        /// Weld check criteria plot
        /// </summary>
        [Description("Weld Check Criteria Plot")]
        WeldCheckCriteriaPlot,

        /// <summary>
        /// Plate buckling check criteria plot
        /// </summary>
        [Description("Plate Buckling Check Criteria Plot")]
        PlateBucklingCheckCriteriaPlot,

        /// <summary>
        /// Fatigue check criteria plot
        /// </summary>
        [Description("Fatigue Check Criteria Plot")]
        FatigueCheckCriteriaPlot,

        /// <summary>
        /// Property check criteria plot
        /// </summary>
        [Description("Property Check Criteria Plot")]
        PropertyCheckCriteriaPlot,

        /// <summary>
        /// Joint check criteria plot
        /// </summary>
        [Description("Joint Check Criteria Plot")]
        JointCheckCriteriaPlot,

        /// <summary>
        /// Weld force summation
        /// </summary>
        [Description("Weld Force Summation")]
        WeldForceSummation,

        /// <summary>
        /// Moment shear force
        /// </summary>
        [Description("Moment Shear Force")]
        MomentShearForceTool,

        /// <summary>
        /// Moment shear force tools
        /// </summary>
        [Description("Moment Shear Force")]
        MomentShearForceTools,

        /// <summary>
        /// Moment ratio tools
        /// </summary>
        [Description("Moment Ratio Tools")]
        MomentRatioTools,

        /// <summary>
        /// Moment ratio tool
        /// </summary>
        [Description("Moment Ratio Tool")]
        MomentRatioTool,

        /// <summary>
        /// Model views
        /// </summary>
        [Description("Views")]
        Views,

        /// <summary>
        /// Model view
        /// </summary>
        [Description("View")]
        View,

        /// <summary>
        /// Beam finder
        /// </summary>
        [Description("Beam Section Finder")]
        BeamSectionFinder,

        /// <summary>
        /// Combined tools
        /// </summary>
        [Description("Tools")]
        Tools,

        /// <summary>
        /// Effective width 
        /// </summary>
        [Description("Effective Width")]
        EffectiveWidth,

        /// <summary>
        /// Constants
        /// </summary>
        [Description("Constants")]
        Constants,

        /// <summary>
        /// Characteristics
        /// </summary>
        [Description("Characteristics")]
        Characteristics,

        /// <summary>
        /// Material Characteristic
        /// </summary>
        [Description("Material Characteristic")]
        MaterialCharacteristic,

        /// <summary>
        /// Property Characteristic
        /// </summary>
        [Description("Property Characteristic")]
        PropertyCharacteristic,

        /// <summary>
        /// Elemental Characteristic
        /// </summary>
        [Description("Elemental Characteristic")]
        ElementalCharacteristic,

        /// <summary>
        /// Nodal Characteristic
        /// </summary>
        [Description("Nodal Characteristic")]
        NodalCharacteristic,

        /// <summary>
        /// Load Characteristic
        /// </summary>
        [Description("Load Characteristic")]
        LoadCharacteristic,

        /// <summary>
        /// Classification Types
        /// </summary>
        [Description("Types")]
        ClassificationTypes,

        /// <summary>
        /// Classification Type
        /// </summary>
        [Description("Type")]
        ClassificationType,

        /// <summary>
        /// Classifications
        /// </summary>
        [Description("Classifications")]
        Classifications,

        /// <summary>
        /// Classification
        /// </summary>
        [Description("Classification")]
        Classification,

        /// <summary>
        /// Standard Tables
        /// </summary>
        [Description("Standard Tables")]
        StandardTables,

        /// <summary>
        /// Standard Table
        /// </summary>
        [Description("Standard Table")]
        StandardTable,

        /// <summary>
        /// Standard Input
        /// </summary>
        [Description("Input")]
        StandardInput,

        /// <summary>
        /// Deflection Check
        /// </summary>
        [Description("Deflection Check")]
        CheckDeflection,

        /// <summary>
        /// Stiffener Buckling Check
        /// </summary>
        [Description("Stiffener Buckling Check")]
        CheckStiffenerBuckling,

        /// <summary>
        /// Deflection Check Table
        /// </summary>
        [Description("Deflection Check Table")]
        DeflectionCheckTable,

        /// <summary>
        /// Stiffener Buckling Table
        /// </summary>
        [Description("Stiffener Buckling Check Table")]
        StiffenerBucklingCheckTable,

        /// <summary>
        /// Deflection Check Criteria Plot
        /// </summary>
        [Description("Deflection Check Criteria Plot")]
        DeflectionCheckCriteriaPlot,

        /// <summary>
        /// Stiffener Buckling Criteria Plot
        /// </summary>
        [Description("Stiffener Buckling Check Criteria Plot")]
        StiffenerBucklingCheckCriteriaPlot,

        /// <summary>
        /// Report Wizard
        /// </summary>
        [Description("Report Wizard")]
        ReportWizard,

        /// <summary>
        /// Strand set fatigue stress gradient tool
        /// </summary>
        [Description("Stress Gradient")]
        StressGradient,

        /// <summary>
        /// Riser optimization tools
        /// </summary>
        [Description("Optimizations")]
        OptimizationTools,

        /// <summary>
        /// Riser optimization tool
        /// </summary>
        [Description("Optimization")]
        OptimizationTool,

        /// <summary>
        /// Beam Member Diagram (BMD)
        /// </summary>
        [Description("Beam Member Diagram")]
        BeamMemberDiagram,

        /// <summary>
        /// Connections Finder
        /// </summary>
        [Description("Connection Finder")]
        ConnectionFinder,

        /// <summary>
        /// Braces Stress
        /// </summary>
        [Description("Braces Stress")]
        BracesStress,

        /// <summary>
        /// Brace Classification
        /// </summary>
        [Description("Brace Classification")]
        BraceClassification,

        /// <summary>
        /// Connection Check
        /// </summary>
        [Description("Connection Check")]
        ConnectionCheck,

        /// <summary>
        /// Connection Check Table
        /// </summary>
        [Description("Connection Check Table")]
        ConnectionCheckTable,

        /// <summary>
        /// Connection Check Criteria Plot
        /// </summary>
        [Description("Connection Check Criteria Plot")]
        ConnectionCheckCriteriaPlot,

        /// <summary>
        /// Rainflow Counting
        /// </summary>
        [Description("Rainflow Counting")]
        RainflowCounting,

        /// <summary>
        /// Job weld check flow table
        /// </summary>
        [Description("Weld Check Flow Table")]
        WeldCheckFlowTable,

        /// <summary>
        /// Interpolation
        /// </summary>
        [Description("Interpolation")]
        Interpolation,

        /// <summary>
        /// Compression Only Support tools
        /// </summary>
        [Description("Compression Only Support")]
        CompressionOnlySupportTools,

        /// <summary>
        /// Compression Only Support tool
        /// </summary>
        [Description("Compression Only Support")]
        CompressionOnlySupportTool,

        /// <summary>
        /// Rainflow Check Criteria Plot
        /// </summary>
        [Description("Rainflow Summation Check Criteria Plot")]
        RainflowSummationCheckCriteriaPlot,

        /// <summary>
        /// Rainflow Check Contour Plot
        /// </summary>
        [Description("Rainflow Summation Check Contour Plot")]
        RainflowSummationCheckContourPlot,

        /// <summary>
        /// Rainflow Check Flow Table
        /// </summary>
        [Description("Rainflow Summation Check Flow Table")]
        RainflowSummationCheckFlowTable,

        /// <summary>
        /// Rainflow Check Table
        /// </summary>
        [Description("Rainflow Summation Check Table")]
        RainflowSummationCheckTable,

        /// <summary>
        /// Rainflow Check Component Extreme Table
        /// </summary>
        [Description("Rainflow Summation Check Component Extreme Table")]
        RainflowSummationCheckComponentExtremeTable,

        /// <summary>
        /// Predefined Load Cases
        /// </summary>
        [Description("Predefined Load Cases")]
        PredefinedLoadCases,

        /// <summary>
        /// Predefined Load Case
        /// </summary>
        [Description("Predefined Load Case")]
        PredefinedLoadCase,

        /// <summary>
        /// Rainflow Check
        /// </summary>
        [Description("Rainflow Check")]
        RainflowFatigueSummation,

        /// <summary>
        /// Summarized Forces Table (over nodes)
        /// </summary>
        [Description("Summarized Forces (over nodes)")]
        SummarizedForcesTable,

    }
}
