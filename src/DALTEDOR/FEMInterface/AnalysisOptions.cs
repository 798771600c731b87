/*
 * Two enums name the settings and the kinds of analysis for a finite element model.
 * AnalysisOptions is a flat list of option keys: first a title, solver and analysis type, then
 * groups of keys whose names carry Nastran, Ansys and ABAQUS prefixes or that sit inside the
 * #region block named for that program. AnalysisType lists analysis kinds, numbered mostly
 * implicitly with one gap. Neither enum holds option values or behaviour, since each member is
 * only a named integer. The #region blocks group members for reading and have no effect on any
 * numeric value.
 */
namespace DALTEDOR.FEMInterface
{
    /// <summary>
    /// No member of AnalysisOptions has an explicit value, so each one is the previous value plus
    /// one, starting from Title = 0: Solver is 1, AnalysisType is 2, LaunchWithVisQ is 3 and
    /// CaseTitle is 4. Adding, removing or reordering a member anywhere renumbers every member
    /// after it. If these integers are ever stored, sent to another program or compared by number,
    /// append new members at the end. The enum has no Flags attribute, so combining members with |
    /// gives integers that match no member.
    /// </summary>
    public enum AnalysisOptions
    {
        #region General Analysis Options

        /// <summary>
        /// Title is the zero value, so default(AnalysisOptions), an unassigned field of this type
        /// and a cast from 0 all give Title.
        /// </summary>
        Title,

        Solver,

        /// <summary>
        /// This member has the same name as the AnalysisType enum declared below. Inside this enum,
        /// and when written as AnalysisOptions.AnalysisType, the name means this member; a bare
        /// AnalysisType elsewhere in the namespace means the type.
        /// </summary>
        AnalysisType,

        /// <summary>
        /// Used by Nastran and Ansys.
        /// </summary>
        LaunchWithVisQ,
        #endregion

        #region Nastran Analysis Options

        #region Nastran Case

        /// <summary>
        /// Case Title
        /// </summary>
        CaseTitle,

        /// <summary>
        /// Case Type.  Default to Defines the boundary condition subcase to 
        /// be run (see third solution set card). There can only be one boundary
        /// condition per solution sequence.
        /// </summary>
        CaseType,

        /// <summary>
        /// vBCSet
        /// </summary>
        vBCSet,

        /// <summary>
        /// vOutput
        /// </summary>
        vOutput,

        /// <summary>
        /// Echo
        /// </summary>
        Echo,

        /// <summary>
        /// Skip Standard Options
        /// </summary>
        SkipStandard,

        /// <summary>
        /// Start Text
        /// </summary>
        StartText,

        /// <summary>
        /// End Text
        /// </summary>
        EndText,

        /// <summary>
        /// Destination
        /// </summary>
        Destination,

        /// <summary>
        /// Imaginary
        /// </summary>
        Imaginary,

        /// <summary>
        /// CornerOutput
        /// </summary>
        CornerOutput,

        /// <summary>
        /// IntegrationOutput
        /// </summary>
        IntegrationOutput,

        /// <summary>
        /// NasOmodesOn
        /// </summary>
        NasOmodesOn,
            
        /// <summary>
        /// NasOmodes
        /// </summary>
        NasOmodes,

        #region CNL

        /// <summary>
        /// NasCnlOn
        /// </summary>
        NasCnlOn,

        /// <summary>
        /// NasCnlUseLoadSet
        /// </summary>
        NasCnlUseLoadSet,

        /// <summary>
        /// NasCnlIncrements
        /// </summary>
        NasCnlIncrements,

        /// <summary>
        /// NasCnlTime_Increment
        /// </summary>
        NasCnlTime_Increment,

        /// <summary>
        /// NasCnlMaxIter
        /// </summary>
        NasCnlMaxIter,

        /// <summary>
        /// vNasCnlConvergenceFlags
        /// </summary>
        vNasCnlConvergenceFlags,

        /// <summary>
        /// vNasCnlConvergenceValue
        /// </summary>
        vNasCnlConvergenceValue,

        /// <summary>
        /// NasCnlStiffnessMethod
        /// </summary>
        NasCnlStiffnessMethod,

        /// <summary>
        /// NasCnlKstep
        /// </summary>
        NasCnlKstep,

        /// <summary>
        /// NasCnlIntermediateOutput
        /// </summary>
        NasCnlIntermediateOutput,

        /// <summary>
        /// NasCnlOutputInterval
        /// </summary>
        NasCnlOutputInterval,

        /// <summary>
        /// NasCnlSolutionStrategy
        /// </summary>
        NasCnlSolutionStrategy,

        /// <summary>
        /// NasCnlSolutionOverrides
        /// </summary>
        NasCnlSolutionOverrides,

        /// <summary>
        /// NasCnlModnewtonLineSearch
        /// </summary>
        NasCnlModnewtonLineSearch,

        /// <summary>
        /// NasCnlModnewtonQuasiNewton
        /// </summary>
        NasCnlModnewtonQuasiNewton,

        /// <summary>
        /// NasCnlModnewtonBisection
        /// </summary>
        NasCnlModnewtonBisection,

        /// <summary>
        /// NasCnlArcConstraintType
        /// </summary>
        NasCnlArcConstraintType,

        /// <summary>
        /// NasCnlArcMinAdjust
        /// </summary>
        NasCnlArcMinAdjust,

        /// <summary>
        /// NasCnlArcMaxAdjust
        /// </summary>
        NasCnlArcMaxAdjust,

        /// <summary>
        /// NasCnlArcLoadScale
        /// </summary>
        NasCnlArcLoadScale,

        /// <summary>
        /// NasCnlArcDesiredIter
        /// </summary>
        NasCnlArcDesiredIter,

        /// <summary>
        /// NasCnlArcMaxSteps
        /// </summary>
        NasCnlArcMaxSteps,

        /// <summary>
        /// NasCnlTImeSkipAdjust
        /// </summary>
        NasCnlTimeSkipAdjust,

        /// <summary>
        /// NasCnlDominantPeriodSteps
        /// </summary>
        NasCnlDominantPeriodSteps,

        /// <summary>
        /// NasCnlBoundsRb
        /// </summary>
        NasCnlBoundsRb,

        /// <summary>
        /// NasCnlStabilityTolerance
        /// </summary>
        NasCnlStabilityTolerance,

        /// <summary>
        /// NasCnlDivergenceLimit
        /// </summary>
        NasCnlDivergenceLimit,

        /// <summary>
        /// NasCnlQuasiNewtonVectors
        /// </summary>
        NasCnlQuasiNewtonVectors,

        /// <summary>
        /// NasCnlMaxLineSearch
        /// </summary>
        NasCnlMaxLineSearch,

        /// <summary>
        /// NasCnlLineSearchTolerance
        /// </summary>
        NasCnlLineSearchTolerance,

        /// <summary>
        /// NasCnlMaxBisections
        /// </summary>
        NasCnlMaxBisections,

        /// <summary>
        /// NasCnlMaxRotation
        /// </summary>
        NasCnlMaxRotation,

        /// <summary>
        /// NasCnlFstress
        /// </summary>
        NasCnlFstress,

        /// <summary>
        /// NasCnlMaxAdjust
        /// </summary>
        NasCnlMaxAdjust,

        /// <summary>
        /// NasCnlCreep
        /// </summary>
        NasCnlCreep,

        /// <summary>
        /// NasCnlSkipNLPARM
        /// </summary>
        NasCnlSkipNLPARM,
        #endregion
        #endregion
        #region Nastran Exec

        /// <summary>
        /// NasExecOn is 54. Before it come the four general members (0 to 3), fourteen Case members
        /// from CaseTitle to NasOmodes (4 to 17) and thirty-six CNL members from NasCnlOn to
        /// NasCnlSkipNLPARM (18 to 53). The twenty-four Exec members then run from 54 to 77.
        /// </summary>
        NasExecOn,

        NasExecVersion,

        NasExecOutDir,

        NasExecProblem,

        NasExecSolName,

        NasExecMaxTime,

        NasExecDiag,

        NasExecIterSolve,

        NasExecIterSolve2,

        NasExecNumCPU,

        NasExecSaveDB,

        NasExecRestart,

        NasExecRestartDB,

        /// <summary>
        /// NasExecSkipStandard, NasExecStartText and NasExecEndText are separate values from the
        /// Case group's SkipStandard, StartText and EndText. The Bulk, AbaMod and AnsMod groups
        /// each declare their own trio as well, so each of these names is its own distinct key.
        /// </summary>
        NasExecSkipStandard,

        NasExecStartText,

        NasExecEndText,

        NasExecMemory,

        NasExecExtendedMessages,

        NasExecSystemCell,

        NasExecScratchDir1,

        NasExecScratchDir2,

        NasExecScratchSize1,

        NasExecScratchSize2,

        NasExecSolutionMonitor,

        #endregion
        #region Nastran Bulk Data

        /// <summary>
        /// NasBulkOn is 78, one past NasExecSolutionMonitor at 77.
        /// </summary>
        NasBulkOn,

        NasBulkGroupID,

        NasBulkAutospc,

        NasBulkAutompc,

        NasBulkGrdpnt,

        /// <summary>
        /// Several Bulk keys come as a name plus the same name ending in Val, such as NasBulkGrdpnt
        /// and NasBulkGrdpntVal. The enum gives each its own number, and nothing here links the
        /// two.
        /// </summary>
        NasBulkGrdpntVal,

        NasBulkWtmass,

        NasBulkWtmassVal,

        NasBulkK6rot,

        NasBulkK6rotVal,

        NasBulkMaxratio,

        NasBulkMaxratioVal,

        NasBulkNdamp,

        NasBulkNdampVal,

        NasBulkInrel,

        NasBulkLangle,

        NasBulkPrgpst,

        NasBulkLgdisp,

        NasBulkDdrmmOff,

        NasBulkModacc,

        /// <summary>
        /// Used by Nastran.
        /// </summary>
        NasBulkResVec,

        /// <summary>
        /// NasBulkResVecOn is declared after NasBulkResVec, while most groups declare their On
        /// member first. Only the resulting numbers depend on this order.
        /// </summary>
        NasBulkResVecOn,

        NasBulkOgeom,

        NasBulkLargeField,

        NasBulkQuadr,

        NasBulkSkipStandard,

        NasBulkStartText,

        NasBulkEndText,

        NasBulkSkipBeamShape,

        NasBulkAutospcType,

        NasBulkRigidThermalExp,

        NasBulkSrcomps,

        NasBulkNofisr,

        NasBulkLgstrn,

        /// <summary>
        /// NasBulkInrelVal is declared far below NasBulkInrel, so the pair's values are not
        /// adjacent, unlike the Grdpnt, Wtmass and similar pairs above.
        /// </summary>
        NasBulkInrelVal,

        NasBulkGapsAsContact,

        /// <summary>
        /// Used by Nastran.
        /// </summary>
        NasBulkBoltFact,

        NasBulkBoltFactVal,

        NasBulkDynLdAsLOADSET,

        NasBulkResViner,

        NasBulkWriteAllLoadBCSets,

        NasBulkEnfmotn,

        NasBulkEnfmotnOpt,

        #endregion

        #region Nastran Nonlin

        /// <summary>
        /// Used by Nastran.
        /// </summary>
        NasNonlinOn,

        /// <summary>
        /// Used by Nastran.
        /// </summary>
        NasNonlinNDT,

        /// <summary>
        /// Used by Nastran.
        /// </summary>
        NasNonlinDT,

        /// <summary>
        /// Used by Nastran.
        /// </summary>
        NasNonlinNO,

        /// <summary>
        /// Used by Nastran.
        /// </summary>
        NasNonlinMaxIter,

        /// <summary>
        /// Used by Nastran.
        /// </summary>
        vNasNonlinEpsFlag,

        /// <summary>
        /// Used by Nastran.
        /// </summary>
        vNasNonlinEps,

        #endregion

        #region Nastran Mode

        /// <summary>
        /// The Nonlin, Mode, Dynamic and later Nastran groups each open with a member ending in On.
        /// The enum itself does not tie the rest of a group to that member.
        /// </summary>
        NasModeOn,

        NasModeEigrSet,

        NasModeMethod,

        NasModeSolutionType,

        vNasModeFreqRange,

        NasModeEstRoots,

        NasModeDesiredRoots,

        NasModeNormOpt,

        NasModeNormNode,

        NasModeNormDOF,

        NasModeMassForm,

        NasModesSkipEigr,

        vNasModeImagFreqRange,

        NasModesComplexConverge,

        NasModesComplexRegionWidth,

        NasModeDampOverall,
        #endregion

        #region Nastran Dynamic

        /// <summary>
        /// Used by Ansys, Nastran.
        /// </summary>
        NasDynOn,

        NasDynUseLoadSet,

        NasDynDampOverall,

        NasDynDampW3,

        NasDynDampW4,

        vNasDynKeepFreq,

        NasDynTranDT,

        NasDynFreqTbl,

        NasDynDampModalTbl,

        NasDynKeepModes,

        /// <summary>
        /// Used by Nastran.
        /// </summary>
        NasDynTranTimeSteps,

        NasDynTransOutInt,

        NasDynDampModalMethod,

        NasDynRespSpect,

        vNasDynNoFreq,

        vNasDynLogInterp,

        vNasDynFreqType,

        vNasDynMaxFreq,

        vNasDynSpreadCluster,

        NasDynFzero,

        NasDynFzeroVal,

        NasDynWmodal,
        #endregion

        #region Nastran Random

        /// <summary>
        /// The Random, ModeXY, RandXY and GenSpec groups each start with an On member followed by a
        /// v-prefixed Request member. The prefix is part of the name only and does not change the
        /// value.
        /// </summary>
        NasRandomOn,

        vNasRandomRequest,
        #endregion

        #region Nastran Modal XY

        NasModeXYOn,

        vNasModeXYRequest,

        NasModeXYRefNode,
        #endregion

        #region Nastran RandXY

        NasRandXYOn,

        vNasRandXYRequest,

        NasRandXYSummary,

        NasRandXYNodeGroup,

        NasRandXYElemGroup,
        #endregion

        #region Nastran GenSpec

        NasGenSpecOn,

        vNasGenSpecRequest,

        NasGenSpecAbsolute,

        NasGenSpecNodeGroup,
        #endregion

        #region Nastran AppSpec

        NasAppSpecOn,

        NasAppSpecType,

        NasAppSpecFunction,

        NasAppSpecScale,

        NasAppSpecMethod,

        NasAppSpecClose,

        NasAppSpecSuport,

        NasAppSpecDamp,
        #endregion

        #region Nastran GCheck

        /// <summary>
        /// NasGCheckNone is an ordinary member with a nonzero value. It is not the enum's zero
        /// value, which is Title.
        /// </summary>
        NasGCheckOn,

        NasGCheckNone,

        vNasGCheckTest,

        vNasGCheckTol,

        vNasGCheckMsg,

        NasGCheckSummary,

        NasGCheckMsgLimit,
        #endregion

        #region Nastran MCheck

        NasMCheckOn,

        vNasMCheckWtDOFSet,

        NasMCheckWtCG,

        NasMCheckWtRefNode,

        NasMCheckWtUnits,

        NasMCheckGrndRefNode,

        vNasMCheckGrndDOFSet,

        NasMCheckMaxStrnEn,

        NasMCheckDataRec,

        NasMCheckDataTol,
        #endregion

        #region Nastran NXStrat

        NasNXStratOn,

        NasNXStratSolver,

        NasNXStratAuto,

        NasNXStratNposit,

        NasNXStratMasstyp,

        NasNXStratTint,

        NasNXStratMstab,

        NasNXStratMsfac,

        NasNXStratDtdelay,

        NasNXStratSdofang,

        NasNXStratUpform,

        NasNXStratDispopt,

        NasNXStratLoadopt,

        NasNXStratAlpha,

        NasNXStratDelta,

        NasNXStratItemax,

        NasNXStratEpsia,

        NasNXStratEpsib,

        NasNXStratEpsii,

        NasNXStratLsearch,

        NasNXStratMaxite,

        NasNXStratConvcri,

        NasNXStratEtol,

        NasNXStratRtol,

        NasNXStratRnorm,

        NasNXStratRmnorm,

        NasNXStratRctol,

        NasNXStratDtol,

        NasNXStratDnorm,

        NasNXStratDmnorm,

        NasNXStratStol,

        NasNXStratRconsm,

        NasNXStratEnlsth,

        NasNXStratAtssubd,

        NasNXStratAtsmxdt,

        NasNXStratAtsnext,

        NasNXStratAtsdfac,

        NasNXStratAtslows,

        NasNXStratAtsdamp,

        NasNXStratLdcgrid,

        NasNXStratLdcdof,

        NasNXStratLdcdisp,

        NasNXStratLdcimax,

        NasNXStratLdcdmax,

        NasNXStratLdccont,

        NasNXStratLdcsubd,

        NasNXStratImpact,

        NasNXStratNsupp,

        NasNXStratModex,

        /// <summary>
        /// NasNXStratModexNew is a separate value next to NasNXStratModex; both members exist side
        /// by side.
        /// </summary>
        NasNXStratModexNew,
        
        NasNXStratTstart,
            
        NasNXStratIrint,
            
        NasNXStratNsubgrp,
            
        NasNXStratElcv,
            
        NasNXStratEqrbar,
            
        NasNXStratEqrbe2,
            
        NasNXStratSpringk,
            
        NasNXStratBeame,
            
        NasNXStratBeama,
            
        NasNXStratRblcrit,
            
        NasNXStratXstep,
            
        NasNXStratXdtcal,
            
        NasNXStratXdtfac,
            
        NasNXStratXmscale,
            
        NasNXStratXdtmin1,
            
        NasNXStratXdtmin2,
            
        NasNXStratIcmode,
            
        NasNXStratUlform,
            
        NasNXStratTimeSteps,
            
        NasNXStratTimeIncrement,
            
        NasNXStratSkipFactor,
            
        NasNXStratRtsubd,
            
        NasNXStratCstype,
            
        NasNXStratElrescs,
            
        NasNXStratMaxDisp,
            
        NasNXStratBoltstp,
            
        NasNXStratCvssval,
            
        NasNXStratRtalg,
            
        NasNXStratTnslcf,
            
        NasNXStratDrillkf,
            
        NasNXStratLslower,
            
        NasNXStratLsupper,
            
        NasNXStratXtcurve,
        
        /// <summary>
        /// NasNXStratAtsmass is the last NXStrat member. Any NXStrat key added after it still
        /// shifts DDAM, Rotor and every member below.
        /// </summary>
        NasNXStratAtsmass, 
        #endregion

        #region Nastran DDAM

        /// <summary>
        /// NasDdamOn and NasDdamEnabled are two distinct members, and NasRotorOn and
        /// NasRotorEnabled follow the same pattern.
        /// </summary>
        NasDdamOn,

        NasDdamEnabled,

        NasDdamIncludePath,

        NasDdamIsDDAM,

        NasDdamUseBuiltInCoeff,

        NasDdamEquationType,

        NasDdamSurfaceShip,

        NasDdamEquipmentLocation,

        NasDdamElasticPlastic,

        NasDdamForeAftDirection,

        NasDdamVerticalDirection,

        NasDdamDirectionSequence,

        NasDdamMassToWeight,

        NasDdamWeightCutoffPct,

        NasDdamGCutoff,

        NasDdamSpecCoeffFile,

        vNasDdamCoeffOn,

        vNasDdamCoeffVal,

        NasDdamForceConversion,

        NasDdamAccelConversion,
        #endregion

        #region Nastran Rotor

        /// <summary>
        /// Used by Nastran.
        /// </summary>
        NasRotorOn,

        NasRotorEnabled,

        NasRotorIncludePath,

        NasRotorSingleRotor,

        NasRotorFixedRefSys,

        NasRotorAsyncResponse,

        NasRotorSteinerInertia,

        NasRotorForceExcitation,

        NasRotorDoCSV,

        NasRotorDoGPF,

        NasRotorInputUnits,

        NasRotorOutputUnits,

        NasRotorPrintedOutput,

        NasRotorSpeedNumSteps,

        NasRotorComplexModeOutput,

        NasRotorWhirlThreshold,

        NasRotorExcitationOrder,

        NasRotorSpeedStart,

        NasRotorSpeedStep,

        NasRotorModeSelection,
        #endregion
        #endregion

        #region Ansys Analysis Options
        #region Ansys ABAMOD

        /// <summary>
        /// The Ansys region opens with the AbaMod group. Region names change neither member names
        /// nor values.
        /// </summary>
        AbaModOn,

        AbaModTitleSetNames,

        AbaModGroupsAsSets,

        /// <summary>
        /// Used by Ansys.
        /// </summary>
        AbaModSkipStandard,

        AbaModStartText,

        AbaModEndText,

        AbaModVersion,
        #endregion

        #region Ansys ANSMOD
        AnsModOn,

        AnsModTitleSetNames,

        AnsModGroupsAsSets,

        AnsModSkipStandard,

        AnsModStartText,

        AnsModEndText,

        AnsModTitle,

        AnsModWriteSolCmd,

        AnsModWriteIter,

        AnsModWriteLargeDef,

        AnsModMemory,

        AnsModVersion,
        #endregion

        #region Ansys ANSRAND

        AnsRandOn,

        AnsRandDisp,

        AnsRandVel,

        AnsRandAccel,

        AnsRandDispRelative,

        AnsRandVelRelative,

        AnsRandAccelRelative,
        #endregion
        #endregion

        #region ABAQUS Analysis Options
        #region ABAQUS FILOPT
        /// <summary>
        /// ABAQUS File Options7
        /// </summary>
        FStFilOn,

        /// <summary>
        /// Every member with the FSt prefix, from FStFilOn through FStSolElemGroup, lies inside the
        /// ABAQUS region.
        /// </summary>
        FStFilLogFile,

        FStFilKeepLogFile,

        FStFilEchoLogFile,

        FStFilHyper1,

        FStFilHyper2,

        FStFilKeepHyper,

        FStFilScratch1,

        FStFilScratch2,
        #endregion

        #region ABAQUS HeatOpt
        /// <summary>
        /// ABAQUS Heat Options
        /// </summary>
        FStHeatOn,

        FStHeatTempTol,

        FStHeatConvergeType,

        FStHeatMaxIter,
        #endregion

        #region ABAQUS DynOpt

        FStDynOn,

        FStDynSolMethod,

        FStDynMassForm,

        FStDynModalDamp,

        FStDynModalNorm,

        FStDynNumModes,

        FStDynRigidModes,

        FStDynFreqMethod,

        vFStDynFreqRange,

        FStDynMassDir,

        FStDynMassTol,

        FStDynIterVec,

        FStDynMaxIter,

        FStDynSigDigits,
        #endregion

        #region ABAQUS SolOpt

        FStSolOn,

        FStSolIter,

        FStSolIterConvTol,

        FStSolIterMaxIter,

        FStSolMemIterMax,

        FStSolMemVirtMax,

        FStSolMemAppPct,

        FStSolMemFortranPct,

        FStSolStressStiff,

        FStSolSpinSoft,

        FStSolStiffSoftLoad,

        FStSolShellAuto,

        FStSolSingularity,

        FStSolVerification,

        FStSolShellAutoAng,

        FStSolSingCriteria,

        FStSolNodeGroup,

        FStSolElemGroup,
        #endregion

        /// <summary>
        /// ParamBailOut and the AnsDOF, AnsModes and AnsHeat members after it are declared inside
        /// the ABAQUS region but outside its FSt sub-regions. Their numbers simply continue from
        /// FStSolElemGroup.
        /// </summary>
        ParamBailOut,

        AnsDOFOn,

        AnsDOFDoSet,

        AnsDOFAutomatic,

        AnsDOFNoRotation,

        AnsDOFSetID,

        AnsDOFNumber,

        #region Modes
        AnsModesOn,

        AnsModesNumModes,

        AnsModesMinFreq,

        AnsModesMaxFreq,

        AnsModesModalMethod,

        AnsModesElemResults,
        #endregion

        #region Thermal
        AnsHeatOn,

        AnsHeatEndTime,

        AnsHeatTimeStep,

        /// <summary>
        /// The four members after AnsHeatOutputFreq lie outside every region and are the last
        /// values of the enum. The numbers in their summaries are text only, and each member's
        /// value still comes from its position.
        /// </summary>
        AnsHeatOutputFreq,
        #endregion
        #endregion

        /// <summary>
        /// MaximumIterations per step: 0:
        /// </summary>
        MaxIterPerStep,

        /// <summary>
        /// Increments per step: 11
        /// </summary>
        IncrementsNumber,

        /// <summary>
        /// ANSYS maximum stiffness iterations: 2
        /// </summary>
        StiffnessIterNum,

        /// <summary>
        /// ANSYS arc-length method: 3
        /// </summary>
        ArcLengthMethod,
    };

    /// <summary>
    /// Unknown is pinned to 0 and Static through NonlinearTransient count up to 12.
    /// CompFluidDynamics is pinned to 19, leaving 13 to 18 without a member. The members after it
    /// continue from 19: SteadyStateHeatTransfer is 20, TransientHeat 21, and so on up to
    /// AdvancedNonlinearExplicit at 24.
    /// </summary>
    public enum AnalysisType
    {

        /// <summary>
        /// Because Unknown is 0, default(AnalysisType) and an unset field of this type read as
        /// Unknown. Casting an unlisted integer such as 15 to AnalysisType still succeeds and gives
        /// a value that matches no member, so a switch over this enum needs a default branch.
        /// </summary>
        Unknown = 0,

        Static,

        Modes,

        Transient,

        FrequencyResponse,

        ResponseSpectrum,

        Random,

        LinearBuckling,

        DesignOpt,

        Explicit,

        NonlinearStatic,

        NonlinearBuckling,

        NonlinearTransient,

        /// <summary>
        /// The explicit 19 keeps this member's number fixed even if a member is added above it. The
        /// members below it have no explicit numbers and would move if one were inserted between
        /// here and the end.
        /// </summary>
        CompFluidDynamics = 19,

        SteadyStateHeatTransfer,

        TransientHeat,

        AdvancedNonlinearStatic,

        AdvancedNonlinearTransient,

        /// <summary>
        /// AdvancedNonlinearExplicit is 24, the largest value, so a member appended after it would
        /// get 25.
        /// </summary>
        AdvancedNonlinearExplicit,
    };
}
