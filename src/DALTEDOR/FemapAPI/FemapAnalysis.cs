using System;
using System.Collections.Generic;
using System.Linq;
using femap;
using FemapAPI2020;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.FEMInterface;
using DALTEDOR.FEMInterface.Enums;
using MeshType = ModelInterface.MeshType;

namespace DALTEDOR.FemapAPI
{
    /// <summary>
    /// Runs an analysis through Femap's analysis manager and reports the output sets it made.
    /// </summary>
    public class FemapAnalysis : FemapBase
    {
        private readonly FemapManager _femapManager;
        private readonly IFemapResultProcessor _resultProcessor;

        public FemapAnalysis(FemapManager femapManager, IFemapResultProcessor resultProcessor, int version)
        {
            _femapManager = femapManager;
            _resultProcessor = resultProcessor;
        }

        /// <summary>
        /// Writes an analysis set with one case per title (load set and constraint set of the same
        /// index), runs it, and returns per case the ids of the output sets it produced and their
        /// values (eigenvalues for buckling). A non-empty element list limits the analysis to a
        /// group of those elements; a source analysis id restarts from that analysis.
        /// </summary>
        public bool Analyze(IAnalysisFem analysis, string title, string[] caseTitles, int[] femLoadIds, int[] constraintIds,
            ref int[][] outputSets, ref double[][] outputSetValues, int[] elements, FemapModelInfo modelInfo,
            FemapEntityWriter entityWriter, FemapEntityReader entityReader, FemapTools tools, ref bool abortAnalysis,
            bool isInertiaRelief, int sourceAnalysisId)
        {
            if (abortAnalysis)
                return false;
            try
            {
                var femap = _femapManager.FemapApp;
                var manager = femap.feAnalysisMgr;
                var analysisId = manager.NextEmptyID();
                manager.title = title;
                manager.Solver = (zAnalysisMgrProgram)analysis.Solver;
                manager.AnalysisType = analysis.AnalysisTypeDaltedor == DaltedorAnalysisType.Buckling
                    ? zAnalysisType.FAT_BUCKLING
                    : zAnalysisType.FAT_STATIC;
                manager.NasBulkInertiaRelief = isInertiaRelief;
                manager.NasRestartAnalysis = sourceAnalysisId;
                if (elements != null && elements.Length > 0)
                    manager.Group = entityWriter.PutGroup(0, title, MeshType.Element, elements);

                for (var i = 0; i < caseTitles.Length; i++)
                {
                    var analysisCase = femap.feAnalysisCase;
                    analysisCase.title = caseTitles[i];
                    analysisCase.LoadSet = femLoadIds[i];
                    analysisCase.BCSet = constraintIds[i];
                    manager.AddCase(analysisCase);
                }
                manager.Put(analysisId);

                var before = new HashSet<int>(OutputSetIds());
                if (abortAnalysis || manager.Analyze(analysisId) != zReturnCode.FE_OK)
                    return false;

                var created = OutputSetIds().Where(id => !before.Contains(id)).OrderBy(id => id).ToArray();
                // Femap writes the output sets of the cases one after the other, so the new sets are
                // shared out evenly in case order.
                var perCase = caseTitles.Length == 0 ? 0 : created.Length / caseTitles.Length;
                outputSets = new int[caseTitles.Length][];
                outputSetValues = new double[caseTitles.Length][];
                for (var i = 0; i < caseTitles.Length; i++)
                {
                    outputSets[i] = created.Skip(i * perCase).Take(perCase).ToArray();
                    outputSetValues[i] = outputSets[i].Select(_resultProcessor.GetOutputSetValue).ToArray();
                }
                return created.Length > 0;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                OnErrorMessage(ex.Message);
                return false;
            }
        }

        private int[] OutputSetIds()
        {
            return _resultProcessor.GetOutputSets(out var ids, out _) ? ids : new int[0];
        }
    }
}
