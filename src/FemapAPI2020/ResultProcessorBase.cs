/*
 * Shared base for Femap result processors. It holds the model handle obtained at construction and
 * implements output set lookup, study grouping and vector listing on top of it. Derived classes
 * supply the vector ids of an output set and the AllOutputVectors map, and GetOutputSetInfo and
 * the listing methods build on those. GetOutputSetValue, GetOutputSets and
 * GetStudiesOutputSetsDictionary catch exceptions and return 0, false with empty arrays, or a
 * partial dictionary, so callers must check results.
 */
using Common;
using femap;
using ModelInterface;
using Microsoft.VisualBasic;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.FEMInterface.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FemapAPI2020
{
    public abstract class ResultProcessorBase
    {
        /// <summary>
        /// Model handle set once in the constructor and shared by every Femap call in this class.
        /// </summary>
        private femap.model _femap;
        /// <summary>
        /// Supplies the vector ids stored under an output set; GetOutputSetInfo calls it before
        /// loading the set.
        /// </summary>
        protected abstract int[] GetOutputSetVectors(int outputSetId);

        public abstract Dictionary<int, OutputVector> AllOutputVectors { get; }
        /// <summary>
        /// Eight vector ids per nodal category, with the same layout in every row: three ids, the
        /// lowest id, then the next three and the fourth lowest. For example, 42, 43, 44, 41 for
        /// applied force.
        /// </summary>
        protected static readonly Dictionary<CategoryResultType, int[]> NodalVectorsIds =
            new Dictionary<CategoryResultType, int[]>
            {
                {CategoryResultType.Applied, new[]{42, 43, 44, 41, 46, 47, 48, 45}},
                {CategoryResultType.Reactions, new[]{52, 53, 54, 51, 56, 57, 58, 55}},
                {CategoryResultType.Displacement, new[]{2, 3, 4, 1, 6, 7, 8, 5}},
                {CategoryResultType.MultiPointForce, new[]{152, 153, 154, 151, 156, 157, 158, 155}},
                {CategoryResultType.AppliedGPForce, new[]{172, 173, 174, 171, 176, 177, 178, 175}},
                {CategoryResultType.ReactionGPForce, new[]{182, 183, 184, 181, 186, 187, 188, 185}},
                {CategoryResultType.SummedGPForce, new[]{162, 163, 164, 161, 166, 167, 168, 165}}
            };

        protected static readonly int[] StrainEnergyVectorsIds = new[] {80000, 80001, 80002};

        public ResultProcessorBase()
        {
            // Attaches to the Femap instance registered under "femap.model".
            _femap = (model)DALTEDOR.FemapAPI.FemapManager.GetFemapModel();
        }

        /// <summary>
        /// Nodal force, reaction and displacement categories map to Node, and stress, strain and
        /// element force categories map to Element. LineElementForce, StrainEnergy and any unlisted
        /// value map to (MeshType)(-1), which neither listing accepts.
        /// </summary>
        protected static MeshType GetCategoryEntityType(CategoryResultType category)
        {
            switch (category)
            {
                case CategoryResultType.Applied:
                case CategoryResultType.Reactions:
                case CategoryResultType.Displacement:
                case CategoryResultType.MultiPointForce:
                case CategoryResultType.AppliedGPForce:
                case CategoryResultType.SummedGPForce:
                case CategoryResultType.ReactionGPForce:
                    return MeshType.Node;
                case CategoryResultType.PrincipalStress:
                case CategoryResultType.Stress:
                case CategoryResultType.Strain:
                case CategoryResultType.PlaneElementForces:
                case CategoryResultType.GlobalPlateStresses:
                case CategoryResultType.MidplaneStresses:
                case CategoryResultType.MaterialDirectionStresses:
                case CategoryResultType.WeldStresses:
                case CategoryResultType.PrincipalStrain:
                case CategoryResultType.HotSpotStresses:
                    return MeshType.Element;
                case CategoryResultType.LineElementForce:
                case CategoryResultType.StrainEnergy:
                default:
                    return (MeshType)(-1);
            }
        }

        public double GetOutputSetValue(int outputSetId)
        {
            try
            {
                var outputSet = _femap.feOutputSet;
                var code = outputSet.Get(outputSetId);
                // 0 comes back both for a set whose value is 0 and for a failed read, so callers
                // cannot tell them apart.
                return code == zReturnCode.FE_OK ? outputSet.value : 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public OutputSetInfo GetOutputSetInfo(int setId)
        {
            // Vector ids are gathered before the set is loaded, so the abstract lookup runs even
            // if the set then fails to load.
            var vectorsIds = GetOutputSetVectors(setId).ToList();

            var outputSet = _femap.feOutputSet;
            outputSet.ID = setId;
            var code = outputSet.Get(setId);
            // Only FE_FAIL yields null; any other return code goes on to read the solver.
            if (code == zReturnCode.FE_FAIL) return null;

            var solver = (int)outputSet.program;
            return new OutputSetInfo(vectorsIds, solver);
        }

        public bool GetOutputSets(out int[] ids, out string[] titles)
        {
            try
            {
                femap.OutputSet outputSets = _femap.feOutputSet;
                int size;
                object outIds;
                object outTitles;
                outputSets.GetTitleList(0, 0, out size, out outIds, out outTitles);

                // The COM call returns ids and titles as object, so they are cast to typed arrays
                // only when the list is non-empty.
                if (size == 0)
                {
                    ids = new int[0];
                    titles = new string[0];
                }
                else
                {
                    ids = (int[])outIds;
                    titles = (string[])outTitles;
                }

                if (size == 0)
                {
                    ids = new int[0];
                    titles = new string[0];
                    return true;
                }

                List<int> idList = new List<int>(ids);
                List<string> titleList = new List<string>(titles);

                // Walks backwards so RemoveAt does not shift entries not yet visited. Both lists
                // lose the same index, which keeps ids and titles paired: with titles A, work set,
                // B, index 1 goes from both.
                for (int i = titleList.Count - 1; i >= 0; i--)
                {
                    if (titleList[i] == "DALTEDOR.WorkOutputSet")
                    {
                        titleList.RemoveAt(i);
                        idList.RemoveAt(i);
                    }
                }
                ids = idList.ToArray();
                titles = titleList.ToArray();
                return true;
            }
            catch (Exception ex)
            {
                // On any exception the outs are reset to empty arrays, so callers never receive
                // null.
                Logger.Log(ex);
                ids = new int[0];
                titles = new string[0];
                return false;
            }
        }

        public Dictionary<IEntityIdTitle, List<IEntityIdTitle>> GetStudiesOutputSetsDictionary(
            IEnumerable<IEntityIdTitle> allOutputSets)
        {
            Dictionary<IEntityIdTitle, List<IEntityIdTitle>> studiesOSs =
                new Dictionary<IEntityIdTitle, List<IEntityIdTitle>>();

            var allOsWorkingCopy = allOutputSets.ToList();
            try
            {
                // Finding output sets in the study and connecting them
                femap.AnalysisStudy study = _femap.feAnalysisStudy;
                while (study.Next() == zReturnCode.FE_OK)
                {
                    Set set = _femap.feSet;
                    // Getting a list of output sets in the study
                    study.OutputSets(set.ID);
                    set.GetArray(out int n, out object ids);

                    if (n == 0) continue;

                    var studyEntity = new EntityIdTitle(study.ID, study.title, "");

                    int[] idsArray = (int[])ids;

                    // Each id is looked up in the remaining working copy, so an id missing from
                    // the input or already claimed by an earlier study becomes a null entry.
                    var studyOutputSets =
                        idsArray.Select(id => allOsWorkingCopy.FirstOrDefault(os => os.Id == id)).ToList();

                    // Claimed sets are removed so they are not listed again as standalone sets.
                    allOsWorkingCopy.RemoveAll(os => idsArray.Contains(os.Id));
                    studiesOSs.Add(studyEntity, studyOutputSets);
                }

                // Sets that no study claimed become their own keys with empty lists.
                foreach (var os in allOsWorkingCopy)
                {
                    studiesOSs.Add(new EntityIdTitle(os.Id, os.Title, ""), new List<IEntityIdTitle>());
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }
            return studiesOSs;
        }

        /// <summary>
        /// localIndex maps an entity id to its matrix in values. Each localValues[i] goes to cell
        /// [row, col] of the matrix for localIDs[i]. For example, ids {7, 9} with localIndex[7] = 0
        /// and localIndex[9] = 2, at row 1 and col 0, set values[0][1,0] and values[2][1,0].
        /// </summary>
        protected void FillGpForceVector(int row, int col, double[] localValues, int[] localIndex, int[] localIDs,
            double[][,] values)
        {
            for (int i = 0; i < localIDs.Length; i++)
            {
                int index = localIndex[localIDs[i]];
                values[index][row, col] = localValues[i];
            }
        }

        /// <summary>
        /// Keeps vectors whose category maps to Node, so LineElementForce and StrainEnergy vectors
        /// match neither this listing nor the elemental one.
        /// </summary>
        public IList<KeyValuePair<int, OutputVector>> GetNodalOutputVectors()
        {
            return AllOutputVectors
                .Where(v => GetCategoryEntityType(v.Value.Category) == MeshType.Node)
                .ToList();
        }

        public IList<KeyValuePair<int, OutputVector>> GetElementalOutputVectors()
        {
            return AllOutputVectors
                .Where(v => GetCategoryEntityType(v.Value.Category) == MeshType.Element)
                .ToList();
        }

        /// <summary>
        /// Filters on VectorCategory, a grouping separate from the Category that the two listings
        /// above use.
        /// </summary>
        public IList<KeyValuePair<int, OutputVector>> GetOutputVectorsByCategory(OutputVectorGroup category)
        {
            return AllOutputVectors
                .Where(v => v.Value.VectorCategory == category)
                .ToList();
        }
    }
}
