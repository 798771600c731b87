/*
 * Declares the contract for reading and writing Femap analysis results. It covers listing output
 * sets and analysis studies, reading nodal, elemental, force, stress, strain and strain-energy
 * results from an output set, and creating new output vectors. Most readers take an output set id,
 * return a bool and hand results back through ref or out arrays whose shape varies by element
 * kind. ResultProcessorBase has members with matching signatures for the output set, study and
 * vector listing parts.
 */
using Common;
using ModelInterface;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.FEMInterface;
using DALTEDOR.FEMInterface.Enums;

using System.Collections.Generic;

namespace FemapAPI2020
{
    public interface IFemapResultProcessor
    {
        /// <summary>
        /// Output vectors keyed by vector id; in ResultProcessorBase the three listing methods at
        /// the end filter this map.
        /// </summary>
        Dictionary<int, OutputVector> AllOutputVectors { get; }

        string GetOutputVectorName(int outputVectorId);
        string GetOutputVectorName(int outputSetId, int outputVectorId);

        /// <summary>
        /// Hands the vector's ids, values and title back through ref parameters alongside the bool
        /// result.
        /// </summary>
        bool GetOutputVector(int outputSetId, int outputVectorId, ref int[] ids, ref double[] values, ref string title);

        /// <summary>
        /// Uses out rather than ref for values and ids, so an implementation must assign both on
        /// every path, including failure.
        /// </summary>
        bool GetNodalResults(int outputSetId, CategoryResultType category, int direction, out double[] values,
            out int[] ids);

        /// <summary>
        /// Beam, bar and rod/tube readers share one shape: ids plus a jagged values array, both by
        /// ref so the implementation may replace them.
        /// </summary>
        bool GetBeamElementalResults(int outputSetId, CategoryResultType category, ref int[] ids, ref double[][] values);
        bool GetBarElementalResults(int outputSetId, CategoryResultType category, ref int[] ids, ref double[][] values);


        bool GetRodTubeElementalResults(int outputSetId, CategoryResultType category, ref int[] ids,
            ref double[][] values);

        /// <summary>
        /// Plate and solid stress use a two-dimensional grid of arrays. Solids pass ids as a list
        /// of arrays instead of a flat array, and both take a StressReadingMethod.
        /// </summary>
        bool GetPlateStress(int outputSetId, CategoryResultType category, ref int[] ids, ref double[,][] values,
            int[] topologies, Jobs.Enums.StressReadingMethod plateStressMethod);

        bool GetSolidStress(int outputSetId, CategoryResultType category, ref List<int[]> ids, ref double[,][] values,
            Jobs.Enums.StressReadingMethod solidStressMethod);

        bool GetBeamElemForces(int outputSetId, ref int[] ids, ref double[,][] values);
        bool GetBarElemForces(int outputSetId, ref int[] ids, ref double[,][] values);
        bool GetRodElemForces(int outputSetId, ref int[] ids, ref double[][] values);

        bool GetStrainEnergy(int outputSetId, ref int[] ids, out double[][] values);

        /// <summary>
        /// Here ids is passed by value, so the caller's id array cannot be replaced.
        /// </summary>
        bool GetPlaneElemenentForces(int outputSetId, int[] ids, ref double[,][] values);

        /// <summary>
        /// Grid point forces use an array of two-dimensional arrays, the shape that
        /// ResultProcessorBase.FillGpForceVector writes into one cell at a time.
        /// </summary>
        bool GetGridPointForces(int outputSetId, ref int[] ids, ref double[][,] values);

        bool IsEmptyPlot(int outputId, int vectorId, int[] ids, PlotLimit limitType, double minimum,
            double maximum, bool absolute);

        OutputSetInfo GetOutputSetInfo(int setId);
        double GetOutputSetValue(int outputSetId);
        /// <summary>
        /// In ResultProcessorBase the internal work output set is dropped from the list, and false
        /// is returned only after an exception.
        /// </summary>
        bool GetOutputSets(out int[] ids, out string[] titles);

        /// <summary>
        /// In ResultProcessorBase each study that holds output sets maps to them, and every
        /// unclaimed set maps to an empty list.
        /// </summary>
        Dictionary<IEntityIdTitle, List<IEntityIdTitle>> GetStudiesOutputSetsDictionary(
            IEnumerable<IEntityIdTitle> allOutputSets);

        bool CreateElementalVector(int outputsetId, int outputVectorId, string vectorTitle, int[] ids, double[] values);
        bool CreateNodalVector(int outputSetId, int vectorId, string vectorName, int[] nodeIds, double[] values);

        bool CreateNodalVector(int outputSetId, int vectorId, string vectorName, int[] nodeIds, double[] values,
            ForceDirection forceDirection, double[] valueX, double[] valueY, double[] valueZ);

        void SetViewVectorIds(int viewId, int deformData, int contourData, int contourVecAdditional, int contourVector3);
        bool IsVectorExist(int outputSetId, int outputVectorId);
        void CreateBeamVector(int outputSetId, int beamEndA, int beamEndB, string outputVectorTitle, int[] ids, double[][] values);

        void CreatePlateVectors(int outputSetId, ContourPlotData contourData,
            string outputVectorTitle, int[] planeIDs, double[][] planeValues, int[][] planePointIDs,
            double[][] planePointValues);

        void CreateSolidVectors(int outputSetId, ContourPlotData contourData,
            string outputVectorTitle, int[] solidIDs, double[] solidValues, int[][] solidPointIDs,
            double[][] solidPointValues);

        int[] StartVectorIdsByCategory { get; }
        int[] StressVectorIdsByElementType { get; }
        int[] StrainVectorIdsByElementType { get; }
        int[,] BeamElementForceVectorsIds { get; }
        int[] RodElementForceVectorsIds { get; }
        int[,] BarElementForceVectorsIds { get; }
        int[] BeamStressVectorsIds { get; }
        int[] RodTubeStressVectorsIds { get; }
        int[] BarStressVectorsIds { get; }
        int[] BeamStrainVectorsIds { get; }
        int[] RodTubeStrainVectorsIds { get; }
        int[] BarStrainVectorsIds { get; }
        int[,] SolidCornerStressVectorsIds { get; }
        int[,] SolidCornerNonlinearStressVectorsIds { get; }
        int[,] PlateCornerStressVectorsIds { get; }
        int[,] PlateCentroidStressVectorsIds { get; }
        int[,] PlateCornerNonlinearStressVectorsIds { get; }
        int[,] PlateCentroidNonlinearStressVectorsIds { get; }
        int[,] PlateCornerStrainVectorsIds { get; }
        int[,] PlateCentroidStrainVectorsIds { get; }
        int[,] SolidCornerStrainVectorsIds { get; }
        int[,] PlateCornerNonlinearStrainVectorsIds { get; }
        int[,] PlateCentroidNonlinearStrainVectorsIds { get; }
        int[,] SolidCornerNonlinearStrainVectorsIds { get; }

        bool IsLineElementForceVector(int outputVectorId);
        /// <summary>
        /// ResultProcessorBase builds these lists by filtering AllOutputVectors on category entity
        /// type or on VectorCategory.
        /// </summary>
        IList<KeyValuePair<int, OutputVector>> GetNodalOutputVectors();
        IList<KeyValuePair<int, OutputVector>> GetElementalOutputVectors();
        IList<KeyValuePair<int, OutputVector>> GetOutputVectorsByCategory(OutputVectorGroup category);
    }
}
