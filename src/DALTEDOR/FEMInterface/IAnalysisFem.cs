/*
 * Holds the settings of one finite element analysis run as read and write properties. These cover
 * the solver choice, output requests, Nastran nonlinear and bulk data options, modal frequency
 * range and nonlinear iteration controls. INastranApplication.Analyze receives an instance of this
 * interface together with the loads and constraints to run. Linear, HasOptions and GetOptions are
 * read-only.
 */
namespace DALTEDOR.FEMInterface
{
    using System;
    using System.Collections.Generic;

    using ModelInterface;

    using DALTEDOR.FEMInterface.Enums;

    /// <summary>
    /// Clone from ICloneable returns object, so callers must cast the copy back to IAnalysisFem.
    /// </summary>
    public interface IAnalysisFem : ICloneable
    {
        bool ParamBailOut { get; set; }

        int Solver { get; set; }

        DaltedorAnalysisType AnalysisTypeDaltedor { get; set; }

        bool LaunchWithVisQ { get; set; }

        int[] vOutput { get; set; }

        bool CornerOutput { get; set; }

        bool NasCnlOn { get; set; }

        bool[] vNasCnlConvergenceFlags { get; set; }
        double[] vNasCnlConvergenceValue { get; set; }

        int NasCnlStiffnessMethod { get; set; }
        int NasCnlIntermediateOutput { get; set; }
        int NasCnlSolutionStrategy { get; set; }
        int NasCnlSolutionOverrides { get; set; }
        bool NasCnlModnewtonLineSearch { get; set; }
        bool NasCnlModnewtonQuasiNewton { get; set; }
        bool NasCnlModnewtonBisection { get; set; }
        int NasCnlQuasiNewtonVectors { get; set; }
        int NasCnlMaxBisections { get; set; }
        int NasExecNumCPU { get; set; }
        bool NasBulkAutospc { get; set; }
        bool NasBulkK6rot { get; set; }
        double NasBulkK6rotVal { get; set; }
        bool NasBulkMaxratio { get; set; }
        double NasBulkMaxratioVal { get; set; }
        AutospcType NasBulkAutospcType { get; set; }
        double[] vNasModeFreqRange { get; set; }
        int NasModeDesiredRoots { get; set; }
        /// <summary>
        /// This is a set, so adding the same connector id twice keeps only one entry.
        /// </summary>
        HashSet<int> ConnectorsToAnalyze { get; set; }

        int MaxIterPerStep { get; set; }
        int IncrementsNumber { get; set; }
        int StiffnessIterNum { get; set; }
        bool ArcLengthMethod { get; set; }
        bool DisplacementFlag { get; set; }
        double DisplacementVal { get; set; }
        bool LoadFlag { get; set; }
        double LoadVal { get; set; }
        bool WorkFlag { get; set; }
        double WorkVal { get; set; }
        bool NewtRaphLineSearch { get; set; }
        bool NewtRaphQuasiNewton { get; set; }
        bool NewtRaphBisection { get; set; }

        bool Linear { get; }
        bool HasOptions { get; }
        /// <summary>
        /// Reports success as the return value and fills two out lists, one of AnalysisOptions keys
        /// and one of values typed as object.
        /// </summary>
        bool GetOptions(out List<AnalysisOptions> parameters, out List<object> values);
    }
}
