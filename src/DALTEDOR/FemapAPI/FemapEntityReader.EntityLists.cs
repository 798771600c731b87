/*
 * Reads model data out of a live Femap model, held in the _femap object set by the constructor,
 * and turns it into the application's ID/title collections, coordinate systems, layups, global
 * plies and material values. Most readers ask a Femap entity object for its title list and copy
 * the returned ID and title arrays into a collection or out parameters. Layups and global plies
 * are built by loading each ID in turn into one shared Femap object and reading its fields.
 * Element data is read in bulk by loading the requested IDs into the model's shared Femap set and
 * requesting every array at once. Failures are mostly caught and turned into empty results,
 * sometimes logged, rather than thrown.
 */
using ModelInterface;
using ModelInterface.Layups;
using ModelInterface.Material;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.Collections.Collections;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.FEMInterface;
using Entity;
using Entity.Layups;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DALTEDOR.FemapAPI
{
    public partial class FemapEntityReader : FemapBase
    {
        /// <summary>
        /// Fixed index tables kept in the order listed; the beam table ends 19, 18, 16, 17, so the
        /// positions are not ascending and reordering them changes the result.
        /// </summary>
        private readonly int[] _beamValuesIndexes = new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 19, 18, 16, 17 };
        private readonly int[] _plateValuesIndexes = new int[] { 0, 1, 2, 3, 7, 8, 9, 10, 11 };

        /// <summary>
        /// Only stores the model; every reader below goes through this one instance, so no call
        /// order is required after construction.
        /// </summary>
        public FemapEntityReader(femap.model femap)
        {
            _femap = femap;
        }

        #region Titles
        /// <summary>
        /// Builds the Femap object for the requested entity kind through FemapObjectFactory and
        /// loads the given ID. A return of -1 is treated as success and yields the loaded title.
        /// Any other return code, or any exception (for example an unsupported type), yields an
        /// empty string, so callers cannot tell a missing entity from a blank title.
        /// </summary>
        public string GetEntityTitle(TitledEntityType type, int id)
        {
            try
            {
                dynamic feObject = FemapObjectFactory.CreateTitled(_femap, type);
                return feObject.Get(id) == -1 ? (string)feObject.title : "";
            }
            catch (Exception)
            {

                return "";
            }
        }
        #endregion

        #region Analysis Sets

        public ICollectionIdTitle<IEntityIdTitle> GetAnalysisSets()
        {
            var returnValue = new CollectionIdTitle<IEntityIdTitle>();
            try
            {
                int itemCount;
                femap.AnalysisMgr analysisSets = _femap.feAnalysisSet;

                // The first two arguments are passed as 0 and the count is not used; the loop
                // length comes from the ID array instead.
                analysisSets.GetTitleList(0, 0, out itemCount, out dynamic ids, out dynamic titles);

                // Null outputs become empty arrays, so an empty model produces an empty collection
                // without an exception.
                var fmpIds = ids == null ? new int[0] : (int[])ids;
                var fmpTitles = titles == null ? new string[0] : (string[])titles;

                for (int index = 0; index < fmpIds.Length; index++)
                {
                    // Assumes the title array is at least as long as the ID array; if it is
                    // shorter, the index exception is caught and the entries added so far are
                    // returned.
                    returnValue.Add(new EntityIdTitle(fmpIds[index], fmpTitles[index], ""));
                }

                return returnValue;

            }
            catch (Exception)
            {

                return returnValue;
            }
        }
        #endregion

        #region Constraints
        /// <summary>
        /// Returns false only when an exception is thrown; an empty model returns true with empty
        /// arrays. In both cases the out arrays are never null.
        /// </summary>
        public bool GetConstraints(out int[] ids, out string[] titles)
        {
            try
            {
                int itemCount;
                femap.BCSet bcsets = _femap.feBCSet;

                bcsets.GetTitleList(0, 0, out itemCount, out var objIds, out var objTitles);

                if (itemCount == 0)
                {
                    ids = new int[0];
                    titles = new string[0];
                }
                else
                {
                    ids = (int[])objIds;
                    titles = (string[])objTitles;
                }
            }
            catch (Exception)
            {
                ids = new int[0];
                titles = new string[0];
                return false;
            }
            return true;
        }
        #endregion Constraints

        #region Coordinate Systems
        /// <summary>
        /// The three basic systems with IDs 0, 1 and 2 are always placed first, with zero origin,
        /// rotation, type and reference system, because they are added here rather than read from
        /// the model. User systems follow in Femap iteration order.
        /// </summary>
        public List<ICoordinateSystem> GetCoordinateSystems()
        {
            try
            {
                var csys = new List<ICoordinateSystem>
                           {
                               new CoordinateSystem(0, SharedResources.Properties.Resources.CSys_BasicRectangular, 0, 0, 0, 0, 0, 0, 0,0),
                               new CoordinateSystem(1, SharedResources.Properties.Resources.CSys_BasicCylindrical, 0, 0, 0, 0, 0, 0, 0,0),
                               new CoordinateSystem(2, SharedResources.Properties.Resources.CSys_BasicSpherical, 0, 0, 0, 0, 0, 0, 0,0)
                           };
                femap.CSys cSys = _femap.feCSys;

                // Reset rewinds the shared CSys object so Next starts from the first system;
                // without it iteration would continue from wherever a previous caller left the
                // cursor.
                cSys.Reset();
                while (cSys.Next() == femap.zReturnCode.FE_OK)
                {
                    csys.Add(new CoordinateSystem(cSys.ID, cSys.title,
                                                  cSys.x, cSys.y, cSys.z,
                                                  cSys.rotx, cSys.roty, cSys.rotz,
                                                  (int)cSys.type,
                                                  cSys.defCSys));
                }
                return csys;
            }
            catch (Exception ex)
            {
                // On failure the result is an empty list, so even the three basic systems are
                // lost.
                Logger.Log(ex);
                return new List<ICoordinateSystem>();
            }
        }
        #endregion

        #region Elements

        #region private members

        /// <summary>
        /// Copies a window of at most length IDs starting at startIndex, shortening the window at
        /// the end of the array. Example: a source of 10 IDs with start 8 and length 5 gives 8 + 5
        /// = 13, which is not below 10, so length becomes 2 and IDs at positions 8 and 9 are
        /// returned. A startIndex past the end gives a negative length, and the array allocation
        /// throws.
        /// </summary>
        private int[] GetElementIDsSelection(int[] source, int startIndex, int length)
        {
            if (!(startIndex + length < source.Length))
            {
                length = source.Length - startIndex;
            }

            int[] result = new int[length];
            Array.Copy(source, startIndex, result, 0, length);

            return result;
        }

        /// <summary>
        /// Sizes every output buffer from itemCount using fixed per-element widths: 3 orientation
        /// values, 20 node slots, 12 release flags and 6 offset values per element, and one entry
        /// per element for the rest. With the default itemCount of 0 all arrays are empty.
        /// </summary>
        private void AllocateMemory(out int[] propertyIDs,
                                  out ModelInterface.FemElementType[] elemType,
                                  out int[] topology,
                                  out double[] orient,
                                  out int[] orientId,
                                  out int[] nodes,
                                  out int[] releases,
                                  out double[] offsets,
                                  out int[] layers,
                                  out int[] materialOrientType,
                                  out int[] materialCSys,                                  
                                  int itemCount = 0)
        {
            propertyIDs = new int[itemCount];
            elemType = new ModelInterface.FemElementType[itemCount];
            topology = new int[itemCount];
            orientId = new int[itemCount];
            orient = new double[itemCount * 3];
            nodes = new int[itemCount * 20];
            releases = new int[itemCount * 12];
            offsets = new double[itemCount * 6];
            layers = new int[itemCount];
            materialOrientType = new int[itemCount];
            materialCSys = new int[itemCount];
        }

        /// <summary>
        /// Bulk-reads the elements listed in elementIDs through Elem.GetAllArray. Colors,
        /// formulations, entity orientations, connect types and connect segments are requested but
        /// discarded. The plain casts below leave an out value null if Femap returns null, and
        /// throw if it returns an array of another type.
        /// </summary>
        private void GetElementData(int[] elementIDs,
                                    out int[] propIDs,
                                    out int[] elType,
                                    out int[] elTopology,
                                    out double[] elOrient,
                                    out int[] elOrientId,
                                    out int[] elNodes,
                                    out int[] elRelease,
                                    out double[] elOffset,
                                    out int[] elLayers)
        {
            femap.Elem elem = _femap.feElem;
            femap.Set elemSet = _femap.feSet;

            // The model's single feSet object is shared, so it is cleared first; otherwise IDs
            // left by an earlier call would be read as well.
            elemSet.clear();
            elemSet.AddArray(elementIDs.Length, elementIDs);
            elem.GetAllArray(elemSet.ID,
                             out var elemCount,
                             out var elems,
                             out var elProps,
                             out var elTypes,
                             out var elTopologies,
                             out var elLayups,
                             out var elColors,
                             out var elFormulations,
                             out var elOrientsVec,
                             out var elOffsets,
                             out var elReleases,
                             out var elEntityOrients,
                             out var elNodeStorages,
                             out var elConnects,
                             out var elConnectTypes,
                             out var elConnectSegments);
            propIDs = (int[])elProps;
            elType = (int[])elTypes;
            elTopology = (int[])elTopologies;
            elOrient = (double[])elOrientsVec;
            elOffset = (double[])elOffsets;
            elRelease = (int[])elReleases;
            // elOrientId is filled from the node-storage output, not from the entity-orientation
            // output.
            elOrientId = (int[])elNodeStorages;
            elNodes = (int[])elConnects;
            elLayers = (int[])elLayups;
        }

        /// <summary>
        /// Same bulk read as the overload above, but through GetAllArray3, which also returns
        /// existence flags, material orientation type and system, warping IDs and extra per-element
        /// values. The five extra outputs use as-casts, so a null or differently typed array yields
        /// null instead of throwing.
        /// </summary>
        private void GetElementData(int[] elementIDs,
                            out int[] propIDs,
                            out int[] elType,
                            out int[] elTopology,
                            out double[] elOrient,
                            out int[] elOrientId,
                            out int[] elNodes,
                            out int[] elRelease,
                            out double[] elOffset,
                            out int[] elLayers,
                            out bool[] elExist,
                            out int[] elMaterialOrientType,
                            out int[] elMaterialCSys,
                            out int[] elWarpingId,
                            out double[] elSpringLocation)
        {
            femap.Elem elem = _femap.feElem;
            femap.Set elemSet = _femap.feSet;

            object elemExistsObj = null;
            object matOriType = null;
            object matOriCSys = null;
            object warpCSys = null;
            object otherParams = null;

            // Clears the shared set for the same reason as in the other overload.
            elemSet.clear();
            elemSet.AddArray(elementIDs.Length, elementIDs);
            elem.GetAllArray3(elemSet.ID,
                             out var elemCount,
                             out var elems,
                             out elemExistsObj,
                             out var elProps,
                             out var elTypes,
                             out var elTopologies,
                             out var elLayups,
                             out var elColors,
                             out var elFormulations,
                             out var elOrientsVec,
                             out var elOffsets,
                             out var elReleases,
                             out var elEntityOrients,
                             out var elNodeStorages,
                             out var elConnects,
                             out var elConnectTypes,
                             out var elConnectSegments,
                             out matOriType,
                             out matOriCSys,
                             out warpCSys,
                             out otherParams);
            propIDs = (int[])elProps;
            elType = (int[])elTypes;
            elTopology = (int[])elTopologies;
            elOrient = (double[])elOrientsVec;
            elOffset = (double[])elOffsets;
            elRelease = (int[])elReleases;
            elOrientId = (int[])elNodeStorages;
            elNodes = (int[])elConnects;
            elLayers = (int[])elLayups;
            elExist = elemExistsObj as bool[];
            elMaterialOrientType = matOriType as int[];
            elMaterialCSys = matOriCSys as int[];
            elWarpingId = warpCSys as int[];
            // The extra per-element values from GetAllArray3 are exposed as elSpringLocation and
            // must be an array of doubles, or this out value is null.
            elSpringLocation = otherParams as double[];
        }
        #endregion private members

        #endregion Elements

        #region Load Sets
        /// <summary>
        /// Same contract as GetConstraints: false only on exception, and the out arrays are always
        /// non-null.
        /// </summary>
        public bool GetLoads(out int[] ids, out string[] titles)
        {
            try
            {
                int itemCount;
                femap.LoadSet loadSets = _femap.feLoadSet;

                loadSets.GetTitleList(0, 0, out itemCount, out var objIds, out var objTitles);

                if (itemCount == 0)
                {
                    ids = new int[0];
                    titles = new string[0];
                }
                else
                {
                    ids = (int[])objIds;
                    titles = (string[])objTitles;
                }
            }
            catch (Exception)
            {
                ids = new int[0];
                titles = new string[0];
                return false;
            }

            return true;
        }
        #endregion Loads

        #region Groups

        /// <summary>
        /// The cache counts as present whenever GroupsCache has been assigned, even when it holds
        /// no entries.
        /// </summary>
        private bool IsGroupsCached => GroupsCache != null;

        public void CacheGroups()
        {
            // Builds an ID-to-title map from GetGroups; ToDictionary throws if two groups share an
            // ID. The cache is not refreshed on its own, so it must be rebuilt or cleared after
            // groups change.
            GroupsCache = GetGroups().ToDictionary(pair => pair.Id, pair => pair.Title);
        }

        public void ClearGroupsCache()
        {
            GroupsCache = null;
        }

        /// <summary>
        /// Returns every group except the reserved work-group title, which is matched ordinal and
        /// case-insensitive. An empty model or any exception returns an empty collection.
        /// </summary>
        public ICollectionIdTitle<IEntityIdTitle> GetGroups()
        {
            try
            {
                int itemCount;
                femap.Group groups = _femap.feGroup;

                groups.GetTitleList(0, 0, out itemCount, out var objIds, out var objTitles);

                if (itemCount == 0) return new CollectionIdTitle<IEntityIdTitle>();

                var returnValue = new CollectionIdTitle<IEntityIdTitle>();
                int[] ids = (int[])objIds;
                string[] titles = (string[])objTitles;

                // The loop runs over the title array, so the ID array must be at least as long.
                for (int i = 0; i < titles.Length; i++)
                {
                    if (!string.Equals(titles[i], "daltedor.workgroup",
                        StringComparison.OrdinalIgnoreCase))
                    {
                        returnValue.Add(new EntityIdTitle(ids[i], titles[i], ""));
                    }
                }

                return returnValue;
            }
            catch (Exception)
            {
                return new CollectionIdTitle<IEntityIdTitle>();
            }
        }
        #endregion

        #region Layers

        /// <summary>
        /// Copies every layer's ID and title, with no filtering; errors give an empty collection
        /// and are not logged.
        /// </summary>
        public ICollectionIdTitle<IEntityIdTitle> GetLayers()
        {
            try
            {
                int itemCount;
                femap.layer layers = _femap.feLayer;

                layers.GetTitleList(0, 0, out itemCount, out var objIds, out var objTitles);

                if (itemCount == 0) return new CollectionIdTitle<IEntityIdTitle>();

                var returnValue = new CollectionIdTitle<IEntityIdTitle>();
                int[] ids = (int[])objIds;
                string[] titles = (string[])objTitles;

                for (int i = 0; i < titles.Length; i++)
                {
                    returnValue.Add(new EntityIdTitle(ids[i], titles[i], ""));
                }

                return returnValue;
            }
            catch (Exception)
            {
                return new CollectionIdTitle<IEntityIdTitle>();
            }
        }
        #endregion

        #region Layups

        /// <summary>
        /// ID/title list of layups via GetCollection; unlike the group and layer readers, failures
        /// are logged.
        /// </summary>
        public ICollectionIdTitle<IEntityIdTitle> GetLayupsIdTitle()
        {
            try
            {
                femap.Layup feLayup = _femap.feLayup;
                var collection = GetCollection(feLayup);

                return collection;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);

                return new CollectionIdTitle<IEntityIdTitle>();
            }
        }

        /// <summary>
        /// ID/title list of global plies via GetCollection, with failures logged.
        /// </summary>
        public ICollectionIdTitle<IEntityIdTitle> GetGlobalPliesIdTitle()
        {
            try
            {
                femap.globalply feGlobalPly = _femap.feGlobalPly;
                var collection = GetCollection(feGlobalPly);

                return collection;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);

                return new CollectionIdTitle<IEntityIdTitle>();
            }
        }

        /// <summary>
        /// Takes the Femap object as dynamic so the same code serves any entity kind that has a
        /// GetTitleList method. If that method is missing, the binder throws at run time, and the
        /// public callers catch and log it.
        /// </summary>
        private static CollectionIdTitle<IEntityIdTitle> GetCollection(dynamic feObject)
        {
            feObject.GetTitleList(0, 0, out int count, out dynamic ids, out dynamic titles);

            var returnValue = new CollectionIdTitle<IEntityIdTitle>();

            if (count == 0) return returnValue;

            int[] feIds = (int[])ids;
            string[] feTitles = (string[])titles;

            for (int i = 0; i < feTitles.Length; i++)
            {
                returnValue.Add(new EntityIdTitle(feIds[i], feTitles[i], ""));
            }

            return returnValue;
        }

        /// <summary>
        /// Loads each layup by ID in title-list order. Materials and global plies must be read
        /// beforehand, because each ply is linked by looking its ID up in these collections. If any
        /// single layup fails, the exception is logged and the whole result is empty, not partial.
        /// </summary>
        public ICollectionIdTitle<ILayup> GetLayups(ICollectionIdTitle<IMaterial> materials, ICollectionIdTitle<IGlobalPly> globalPlies)
        {
            try
            {
                femap.Layup feLayup = _femap.feLayup;
                feLayup.GetTitleList(0, 0, out var count, out dynamic objIds, out _);

                if (count == 0) return new CollectionIdTitle<ILayup>();

                var returnValue = new CollectionIdTitle<ILayup>();
                if (count > 0)
                {
                    int[] ids = (int[])objIds;
                    // ToArray forces every GetLayup call to run inside this try block. Each call
                    // reloads the same shared feLayup object, so the layups must be read one after
                    // another.
                    returnValue.AddRange(ids.Select(i => GetLayup(i, materials, globalPlies)).ToArray());
                }

                return returnValue;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);

                return new CollectionIdTitle<ILayup>();
            }
        }

        /// <summary>
        /// Loads the layup into the shared feLayup object, ignoring Get's return code, then reads
        /// its per-ply arrays. Ply IDs are numbered from 1, so ply i of a three-ply layup gets IDs
        /// 1, 2 and 3.
        /// </summary>
        private ILayup GetLayup(int id, ICollectionIdTitle<IMaterial> materials, ICollectionIdTitle<IGlobalPly> globalPlies)
        {
            femap.Layup feLayup = _femap.feLayup;
            feLayup.Get(id);

            var plies = new List<IPly>();

            double[] thetas = (double[])feLayup.vangle;
            double[] thicknesses = (double[])feLayup.vthickness;
            int[] materialIds = (int[])feLayup.vmatlID;
            int[] globalPliesIds = (int[])feLayup.vglobalply;


            // NumberOfPlys sets the count, so each of the four arrays must hold at least that many
            // entries or indexing throws.
            for (int i = 0; i < feLayup.NumberOfPlys; i++)
            {
                var ply = new FemPly
                                    {
                                        Id = i + 1,
                                        Thickness = thicknesses[i],
                                        Angle = thetas[i],
                                        Material = materials.GetById(materialIds[i]),
                                        GlobalPly = globalPlies.GetById(globalPliesIds[i])
                                    };
                plies.Add(ply);
            }

            var returnValue = new FemLayup
                              {
                                  Title = feLayup.title,
                                  Id = feLayup.ID,
                                  Plies = plies
                              };

            return returnValue;
        }

        #endregion

        #region Global Plies

        /// <summary>
        /// Global-ply counterpart of GetLayups: plies are loaded one by one through the shared
        /// feGlobalPly object, and any failure logs and returns an empty collection. Materials must
        /// be read first so each ply can be linked to its material.
        /// </summary>
        public ICollectionIdTitle<IGlobalPly> GetGlobalPlies(ICollectionIdTitle<IMaterial> materials)
        {
            try
            {
                femap.globalply feGlobalPly = _femap.feGlobalPly;
                feGlobalPly.GetTitleList(0, 0, out var count, out dynamic objIds, out _);

                if (count == 0) return new CollectionIdTitle<IGlobalPly>();

                var returnValue = new CollectionIdTitle<IGlobalPly>();
                if (count > 0)
                {
                    int[] ids = (int[])objIds;
                    returnValue.AddRange(ids.Select(i => GetGlobalPly(i, materials)).ToArray());
                }

                return returnValue;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);

                return new CollectionIdTitle<IGlobalPly>();
            }
        }

        /// <summary>
        /// Get's return code is ignored; the fields read afterwards are those of whatever the
        /// shared object currently holds.
        /// </summary>
        private IGlobalPly GetGlobalPly(int id, ICollectionIdTitle<IMaterial> materials)
        {
            femap.globalply feGlobalPly = _femap.feGlobalPly;
            feGlobalPly.Get(id);

            var globalPly = new FemGlobalPly
                            {
                                Title = feGlobalPly.title,
                                Id = feGlobalPly.ID,
                                Thickness = feGlobalPly.thickness,
                                Material = materials.GetById(feGlobalPly.matlID)
                            };


            return globalPly;
        }
        #endregion

        #region Material

        /// <summary>
        /// Same contract as GetConstraints: false only on exception, and the out arrays are always
        /// non-null.
        /// </summary>
        public bool GetMaterials(out int[] ids, out string[] titles)
        {
            try
            {
                int itemCount;
                femap.Matl matl = _femap.feMatl;

                matl.GetTitleList(0, 0, out itemCount, out var objIds, out var objTitles);

                if (itemCount == 0)
                {
                    ids = new int[0];
                    titles = new string[0];
                }
                else
                {
                    ids = (int[])objIds;
                    titles = (string[])objTitles;
                }
            }
            catch (Exception)
            {
                ids = new int[0];
                titles = new string[0];
                return false;
            }

            return true;
        }

        /// <summary>
        /// Loads the material and picks five values out of its mmat array, in the order given by
        /// Constants.MaterialPropIndexes; position i of the result holds mmat at that table's i-th
        /// index. Get's return code is ignored.
        /// </summary>
        public double[] GetMaterialProperties(int materialId)
        {
            try
            {
                var mpropsRefined = new double[5];

                femap.Matl matl = _femap.feMatl;
                matl.Get(materialId);

                var mpropsFromFemap = (double[])matl.mmat;

                for (int i = 0; i < 5; i++)
                {
                    mpropsRefined[i] = mpropsFromFemap[Constants.MaterialPropIndexes[i]];
                }

                return mpropsRefined;
            }
            catch (Exception)
            {
                // On any failure, such as a null mmat or an index out of range, an empty array is
                // returned instead of five values, so callers should check the length.
                return new double[0];
            }
        }
        #endregion
    }
}
