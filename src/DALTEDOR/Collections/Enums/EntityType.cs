namespace DALTEDOR.Collections.Enums
{
    /// <summary>
    /// Types of the entities
    /// </summary>
    public enum EntityType
    {
        /// <summary>
        /// Entity type of Model
        /// </summary>
        Model,

        /// <summary>
        /// Entity type of Material
        /// </summary>
        Material,

        /// <summary>
        /// Entity type of Model View
        /// </summary>
        View,

        /// <summary>
        /// Entity type of Prop
        /// </summary>
        Prop,

        /// <summary>
        /// Entity type of FemLoad
        /// </summary>
        FemLoad,

        /// <summary>
        /// Entity type of Constraint
        /// </summary>
        Constraint,

        /// <summary>
        /// Entity type of Analysis
        /// </summary>
        Job,

        /// <summary>
        /// Entity type of Individual Load
        /// </summary>
        IndividualLoad,

        /// <summary>
        /// Entity type of LoadSet
        /// </summary>
        LoadSet,

        /// <summary>
        /// Entity type of LoadGroup
        /// </summary>
        LoadGroup,

        /// <summary>
        /// Entity type of Quick Plots
        /// </summary>
        Plots,

        /// <summary>
        /// Entity type of WF
        /// </summary>
        Wf,

        /// <summary>
        /// Entity type of Wind
        /// </summary>
        Wind,

        /// <summary>
        /// Entity type of Hydroload
        /// </summary>
        Hydroload,

        /// <summary>
        /// Entity type of Earthquake
        /// </summary>
        Earthquake,

        /// <summary>
        /// Entity type of Check Extreme Component Table
        /// </summary>
        CheckExtremeComponentTable,

        /// <summary>
        /// Entity type of Snow
        /// </summary>
        Snow,

        /// <summary>
        /// Entity type of Storm
        /// </summary>
        Storm,

        /// <summary>
        /// Entity type of Table
        /// </summary>
        Table,

        /// <summary>
        /// Entity type of Components
        /// </summary>
        Components,

        /// <summary>
        /// Entity type of Reports
        /// </summary>
        Reports,

        /// <summary>
        /// Entity type of Checks
        /// </summary>
        Checks,

        /// <summary>
        /// Entity type of vector set
        /// </summary>
        VectorSet,

        /// <summary>
        /// Entity type of load vector
        /// </summary>
        LoadVector,

        /// <summary>
        /// Entity type of characteristics
        /// </summary>
        Characteristics,

        /// <summary>
        /// Entity type of criteria
        /// </summary>
        Criteria,

        /// <summary>
        /// Entity type of contour
        /// </summary>
        Contour,

        /// <summary>
        /// Entity type of mass tuner
        /// </summary>
        MassTuner,

        /// <summary>
        /// Entity type of classification
        /// </summary>
        Classification,

        /// <summary>
        /// Entity type of applied
        /// </summary>
        Applied,

        /// <summary>
        /// Entity type of reaction
        /// </summary>
        Reaction,

        /// <summary>
        /// Entity type of displacement
        /// </summary>
        Displacement,

        /// <summary>
        /// Entity type of stress
        /// </summary>
        Stress,

        /// <summary>
        /// Entity type of applied extreme
        /// </summary>
        AppliedExtreme,

        /// <summary>
        /// Entity type of reaction extreme
        /// </summary>
        ReactionExtreme,

        /// <summary>
        /// Entity type of displacement extreme
        /// </summary>
        DisplacementExtreme,

        /// <summary>
        /// Entity type of stress extreme
        /// </summary>
        StressExtreme,

        /// <summary>
        /// Entity type of flow table
        /// </summary>
        FlowTable,

        /// <summary>
        /// Entity type of flow table extreme
        /// </summary>
        FlowTableExtreme,

        /// <summary>
        /// Entity type of Rod. Truss
        /// </summary>
        Rod,

        /// <summary>
        /// Entity type of Tube
        /// </summary>
        Tube,

        /// <summary>
        /// Entity type of Bar
        /// </summary>
        Bar,

        /// <summary>
        /// Entity type of Beam
        /// </summary>
        Beam,

        /// <summary>
        /// Entity type of Shell. Plate
        /// </summary>
        Plate,

        /// <summary>
        /// Entity type of Solid
        /// </summary>
        Solid,

        /// <summary>
        /// Entity type of Job's FEM load
        /// </summary>
        JobFemLoad,

        /// <summary>
        /// Entity type of Jobs
        /// </summary>
        Jobs,

        /// <summary>
        /// Entity type of Modes
        /// </summary>
        ModesTable,

        /// <summary>
        /// Entity type of Components Extreme Table
        /// </summary>
        ComponentsExtremeTable,

        /// <summary>
        /// Entity type of DALTEDOR FemLoad
        /// </summary>
        DaltedorFemLoad,

        /// <summary>
        /// Entity type of Nodal force
        /// </summary>
        NodalForce,

        /// <summary>
        /// Entity type of Output vector
        /// </summary>
        OutputVector,

        /// <summary>
        /// Entity type of variable
        /// </summary>
        Variable,
        
        /// <summary>
        /// Entity type of variable list
        /// </summary>
        VariableList,

        /// <summary>
        /// Entity type of Vector table
        /// </summary>
        VectorTable,

        /// <summary>
        /// Entity type of Model checks
        /// </summary>
        ModelChecks,

        /// <summary>
        /// Entity type of extreme summed group forces
        /// </summary>
        ExtremeSummedGp,

        /// <summary>
        /// Entity type of expand applied group forces
        /// </summary>
        ExpandAppliedGp,

        /// <summary>
        /// Entity type of expand group forces
        /// </summary>
        ExpandGpForces,

        /// <summary>
        /// Entity type of expand multipoint results
        /// </summary>
        ExpandMultipoint,

        /// <summary>
        /// Entity type of expand reaction idealization results
        /// </summary>
        ExpandReactionGp,

        /// <summary>
        /// Entity type of expand strain
        /// </summary>
        ExpandStrain,

        /// <summary>
        /// Entity type of expand strain energy
        /// </summary>
        ExpandStrainEnergy,

        /// <summary>
        /// Entity type of expand summed group forces
        /// </summary>
        ExpandSummedGp,

        /// <summary>
        /// Entity type of extreme applied group forces
        /// </summary>
        ExtremeAppliedGp,

        /// <summary>
        /// Entity type of extreme group forces
        /// </summary>
        ExtremeGpForces,

        /// <summary>
        /// Entity type of extreme multipoint results
        /// </summary>
        ExtremeMultipoint,

        /// <summary>
        /// Entity type of extreme reaction idealization results
        /// </summary>
        ExtremeReactionGp,

        /// <summary>
        /// Entity type of extreme strain
        /// </summary>
        ExtremeStrain,

        /// <summary>
        /// Entity type of extreme strain energy
        /// </summary>
        ExtremeStrainEnergy,

        /// <summary>
        /// Entity type of contour check plot
        /// </summary>
        ContourCheckPlot,

        /// <summary>
        /// Entity type of criteria check plot
        /// </summary>
        CriteriaCheckPlot,

        /// <summary>
        /// Entity type of other props
        /// </summary>
        OtherProps,

        /// <summary>
        /// Entity type of report designer
        /// </summary>
        ReportDesigner,

        /// <summary>
        /// Entity type of il inertia relief
        /// </summary>
        IlInertiaRelief,

        /// <summary>
        /// Entity type of il imported
        /// </summary>
        IlImported,

        /// <summary>
        /// Entity type of il ansys time
        /// </summary>
        IlAnsysTime,

        /// <summary>
        /// Entity type of expand line elements forces
        /// </summary>
        ExpandLineEf,

        /// <summary>
        /// Entity type of expand plane element stresses
        /// </summary>
        ExpandPlaneEf,

        /// <summary>
        /// Entity type of extreme line elements forces
        /// </summary>
        ExtremeLineEf,

        /// <summary>
        /// Entity type of extreme plane element stresses
        /// </summary>
        ExtremePlaneEf,

        /// <summary>
        /// Entity type of Standard
        /// </summary>
        Standard,

        /// <summary>
        /// Entity type of Beam Member
        /// </summary>
        BeamMember,

        /// <summary>
        /// Entity type of Panel Finder
        /// </summary>
        PanelFinder,

        /// <summary>
        /// Entity type of Joints
        /// </summary>
        Joints,

        /// <summary>
        /// Entity type of Standard Tables
        /// </summary>
        StandardTables,

        /// <summary>
        /// Entity type of Beam Member Finder
        /// </summary>
        BeamMemberFinder,

        /// <summary>
        /// Entity type of Standard Model
        /// </summary>
        StandardModel,

        /// <summary>
        /// Entity type of 2D Joint
        /// </summary>
        Joint2D,

        /// <summary>
        /// Entity type of 3D Joint
        /// </summary>
        Joint3D,

        /// <summary>
        /// Entity type of Joint Plate
        /// </summary>
        JointPlate,

        /// <summary>
        /// Entity type of user defined joint joint
        /// </summary>
        JointUser,

        /// <summary>
        /// Entity type of constant 
        /// </summary>
        Constant,

        /// <summary>
        /// Entity type of 1D Joint
        /// </summary>
        Joint1D,

        /// <summary>
        /// Entity type of Tank Load
        /// </summary>
        TankLoad,

        /// <summary>
        /// Entity type of output extreme vector
        /// </summary>
        OutputExtremeVector,

        /// <summary>
        /// Entity type of multi nodal force
        /// </summary>
        MultiNodalForce,

        /// <summary>
        /// Entity type of joint free
        /// </summary>
        JointFree,

        /// <summary>
        /// Entity type for property plot
        /// </summary>
        PropertyPlot,

        /// <summary>
        /// Entity type for moment shear force
        /// </summary>
        MomentShearForce,

        /// <summary>
        /// Entity type of mass and cog
        /// </summary>
        MassAndCog,

        /// <summary>
        /// Entity type of plate buckling plot
        /// </summary>
        PlateBucklingPlot,

        /// <summary>
        /// Entity type of histogram plot
        /// </summary>
        HistogramPlot,

        /// <summary>
        /// Entity type of weld
        /// </summary>
        Weld,

        /// <summary>
        /// Entity type of locked standard
        /// </summary>
        LockedStandard,

        /// <summary>
        /// Entity type of unlocked standard
        /// </summary>
        UnLockedStandard,

        /// <summary>
        /// Entity type of settings 
        /// </summary>
        Settings,

        /// <summary>
        /// Entity type of Mesh Quality
        /// </summary>
        MeshQualityTable,

        /// <summary>
        /// Entity type of Mesh Quality Plot
        /// </summary>
        MeshQualityPlot,

        /// <summary>
        /// Entity type of Check Expand Table
        /// </summary>
        CheckExpandTable,

        /// <summary>
        /// Entity type of Check Extreme Table
        /// </summary>
        CheckExtremeTable,

        /// <summary>
        /// Entity type of Classification Type
        /// </summary>
        ClassificationType,

        /// <summary>
        /// Entity type of Tools
        /// </summary>
        Tools,

        /// <summary>
        /// Entity type of Mesh Quality Tool
        /// </summary>
        MeshQualityTool,

        /// <summary>
        /// Entity type of Recognition Tool
        /// </summary>
        RecognitionTool,

        /// <summary>
        /// Entity type of Number Format
        /// </summary>
        NumberFormat,

        /// <summary>
        /// Entity type of Free Edge
        /// </summary>
        FreeEdge,

        /// <summary>
        /// Entity type of Histogram Expand
        /// </summary>
        HistogramExpand,

        /// <summary>
        /// Entity type of Thickness Plot
        /// </summary>
        ThicknessPlot,

        /// <summary>
        /// Entity type of Fatigue
        /// </summary>
        LoadGroupFatigue,

        /// <summary>
        /// Entity type Output Vector
        /// </summary>
        OutputVectorContour,

        /// <summary>
        /// Entity type Plate Buckling Check
        /// </summary>
        PlateBucklingCheck,

        /// <summary>
        /// Entity type Weld Stress extreme
        /// </summary>
        WeldStressExtreme,

        /// <summary>
        /// Entity type Weld Stress expand
        /// </summary>
        WeldStressExpand,

        /// <summary>
        /// Entity type Global plate stresses extreme
        /// </summary>
        GlobalPlateStressesExtreme,

        /// <summary>
        /// Entity type Global Plate Stresses Expand
        /// </summary>
        GlobalPlateStressesExpand,

        /// <summary>
        /// Entity type Legend Settings
        /// </summary>
        LegendSettings,

        /// <summary>
        /// Entity type UnitSystem
        /// </summary>
        UnitSystem,

        /// <summary>
        /// Entity type Moment Ratio Tool
        /// </summary>
        MomentRatioTool,

        /// <summary>
        /// Entity type Stiffener Buckling
        /// </summary>
        StiffenerBuckling,

        /// <summary>
        /// Entity type Peak Finder
        /// </summary>
        PeakFinder,

        /// <summary>
        /// Entity type EffectiveWidth
        /// </summary>
        EffectiveWidth,

        /// <summary>
        /// Entity type PropertyCheck
        /// </summary>
        PropertyCheck,

        /// <summary>
        /// Entity type JointCheck
        /// </summary>
        JointCheck,

        /// <summary>
        /// Entity type Fatigue Summation Check
        /// </summary>
        FatigueSummationCheck,

        /// <summary>
        /// Entity type New Panel Finder
        /// </summary>
        NewPanelFinder,

        /// <summary>
        /// Entity type Peak Zone
        /// </summary>
        PeakZone,

        /// <summary>
        /// Entity type User Chapter
        /// </summary>
        UserChapter,

        /// <summary>
        /// Entity type Presentation
        /// </summary>
        Presentation,

        /// <summary>
        /// Entity type Governing Loads
        /// </summary>
        GoverningLoads,

        /// <summary>
        /// Entity type Post Processing
        /// </summary>
        PostProcessing,

        /// <summary>
        /// Entity type Mid Plane stress extreme
        /// </summary>
        MidPlaneStressExtreme,

        /// <summary>
        /// Entity type Mid Plane stress expand
        /// </summary>
        MidPlaneStressExpand,

        /// <summary>
        /// Entity type Force Balance
        /// </summary>
        ForceBalance,

        /// <summary>
        /// Entity type force summation loads
        /// </summary>
        TableForceSummationLoads,

        /// <summary>
        /// Entity type force summation selections
        /// </summary>
        TableForceSummationSelections,

        /// <summary>
        /// Entity type coefficients
        /// </summary>
        Coefficients,

        /// <summary>
        /// Entity type drag coefficients
        /// </summary>
        DragCoefficients,

        /// <summary>
        /// Entity type table loads selections
        /// </summary>
        TableLoadsSelections,

        /// <summary>
        /// Entity type table check loads selections
        /// </summary>
        TableCheckLoadsSelections,

        /// <summary>
        /// Entity type wave coefficients
        /// </summary>
        WaveCoefficients,

        /// <summary>
        /// Entity type Material Characteristic
        /// </summary>
        MaterialCharacteristic,

        /// <summary>
        /// Entity type Prop Characteristic
        /// </summary>
        PropCharacteristic,

        /// <summary>
        /// Entity type Nodal Characteristic
        /// </summary>
        NodalCharacteristic,

        /// <summary>
        /// Entity type Element Characteristic
        /// </summary>
        ElementCharacteristic,

        /// <summary>
        /// Entity type Load Characteristic
        /// </summary>
        LoadCharacteristic,

        /// <summary>
        /// Entity type Standard Predefined
        /// </summary>
        StandardPredefined,

        /// <summary>
        /// Entity type Standard Custom
        /// </summary>
        StandardCustom,

        /// <summary>
        /// Entity type Standard Custom Locked
        /// </summary>
        StandardCustomLocked,

        /// <summary>
        /// Entity type WaveLoad
        /// </summary>
        WaveLoad,

        /// <summary>
        /// Entity type FreeBody
        /// </summary>
        FreeBody,

        /// <summary>
        /// Standard Input entity type
        /// </summary>
        StandardInput,

        /// <summary>
        /// Entity type BeamSectionFinder
        /// </summary>
        BeamSectionFinder,

        /// <summary>
        /// Entity type Link
        /// </summary>
        Link,

        /// <summary>
        /// Entity type Curved Tube
        /// </summary>
        CurvedTube,

        /// <summary>
        /// Entity type Curved Beam
        /// </summary>
        CurvedBeam,

        /// <summary>
        /// Entity type Axisymmetric Shell
        /// </summary>
        AxisymmetricShell,

        /// <summary>
        /// Entity type Axisymmetric
        /// </summary>
        Axisymmetric,

        /// <summary>
        /// Entity type BendingOnly
        /// </summary>
        BendingOnly,

        /// <summary>
        /// Entity type DofSpring
        /// </summary>
        DofSpring,

        /// <summary>
        /// Entity type Gap
        /// </summary>
        Gap,

        /// <summary>
        /// Entity type SpringDamper
        /// </summary>
        SpringDamper,

        /// <summary>
        /// Entity type FaceMembrane
        /// </summary>
        Membrane,

        /// <summary>
        /// Entity type FemStrain
        /// </summary>
        FemStrain,

        /// <summary>
        /// Entity type FaceShear
        /// </summary>
        Shear,

        /// <summary>
        /// Entity type Rect Bar
        /// </summary>
        RectangularBar,

        /// <summary>
        /// Entity type Rectangular Tube
        /// </summary>
        RectangularTube,

        /// <summary>
        /// Entity type Trapezoidal Bar
        /// </summary>
        TrapezoidalBar,
        
        /// <summary>
        /// Entity type Trapezoidal Tube
        /// </summary>
        TrapezoidalTube,
        
        /// <summary>
        /// Entity type Circular Tube
        /// </summary>
        CircularTube,

        /// <summary>
        /// Entity type Hexagonal Bar
        /// </summary>
        HexagonalBar,

        /// <summary>
        /// Entity type Hexagonal Tube
        /// </summary>
        HexagonalTube,

        /// <summary>
        /// Entity type I-shape
        /// </summary>
        IShape,

        /// <summary>
        /// Entity type C-shape
        /// </summary>
        CShape,

        /// <summary>
        /// Entity type L-shape
        /// </summary>
        LShape,

        /// <summary>
        /// Entity type T-shape
        /// </summary>
        TShape,

        /// <summary>
        /// Entity type T1-shape
        /// </summary>
        T1Shape,

        /// <summary>
        /// Entity type T2-shape
        /// </summary>
        T2Shape,

        /// <summary>
        /// Entity type Z-shape
        /// </summary>
        ZShape,

        /// <summary>
        /// Entity type Hat
        /// </summary>
        Hat,

        /// <summary>
        /// Entity type Hat1
        /// </summary>
        Hat1,

        /// <summary>
        /// Entity type Cross
        /// </summary>
        Cross,

        /// <summary>
        /// Entity type H
        /// </summary>
        HShape,

        /// <summary>
        /// Entity type Channel 2
        /// </summary>
        Chan2,
        
        /// <summary>
        /// Entity type PlanePlotOnly
        /// </summary>
        PlanePlotOnly,

        /// <summary>
        /// Entity type LinePlotOnly
        /// </summary>
        LinePlotOnly,

        /// <summary>
        /// Entity type Laminate
        /// </summary>
        Laminate,

        /// <summary>
        /// Entity type Weld check
        /// </summary>
        WeldCheck,

        /// <summary>
        /// Entity type Mass PRop
        /// </summary>
        MassProp,

        /// <summary>
        /// Entity type General Shape
        /// </summary>
        GeneralShape,

        /// <summary>
        /// Entity type Solid Laminate
        /// </summary>
        SolidLaminate,

        /// <summary>
        /// Entity type Beam Member Diagram
        /// </summary>
        BeamMemberDiagram,

        /// <summary>
        /// Entity type Riser Optimization Tools
        /// </summary>
        OptimizationTools,

        /// <summary>
        /// Entity type Riser Optimization Tool
        /// </summary>
        OptimizationTool,

        /// <summary>
        /// Entity type Stress Gradient Tool (Fatigue Tool).
        /// </summary>
        StressGradientTool,

        /// <summary>
        /// Connection Finders
        /// </summary>
        ConnectionFinder,

        /// <summary>
        /// Braces Stress Tool
        /// </summary>
        BraceStressTool,

        /// <summary>
        /// Brace Classification Tool
        /// </summary>
        BraceClassificationTool,

        /// <summary>
        /// Beam Member Diagram check type
        /// </summary>
        CheckBeamMemberDiagram,

        /// <summary>
        /// Connection Check
        /// </summary>
        ConnectionCheck,

        /// <summary>
        /// Rainflow counting tool
        /// </summary>
        RainflowCountingTool,

        /// <summary>
        /// Interpolation Tool
        /// </summary>
        InterpolationTool,

        /// <summary>
        /// Compression Only Support Tool
        /// </summary>
        CompressionOnlySupportTool,

        /// <summary>
        /// Table Force Summation
        /// </summary>
        TableForceSummation,

        /// <summary>
        /// Rainflow Fatigue Summation Check
        /// </summary>
        RainflowFatigueSummationCheck,

        /// <summary>
        /// Last EntityType Enum
        /// </summary>
        Last = RainflowFatigueSummationCheck,

        /// <summary>
        /// None type of an entity
        /// </summary>
        None,

        /// <summary>
        /// Coordinate system
        /// </summary>
        CoordinateSystem,
    }
}
