/*
 * Writes model data into a running Femap session through its COM object model: load sets and load
 * meshes, constraints, materials and properties, groups, output vectors, texts, geometry and
 * temporary graphics. Most public methods wrap their work in try/catch, log any exception and
 * report failure as false, 0 or -1 instead of throwing. Femap objects are mostly used in a
 * Get(id), change fields, Put(id) cycle, and a non-positive id usually means "take NextEmptyID".
 * New entities are often found by putting all IDs of a type into a set before a command and
 * subtracting that snapshot afterwards. Text IDs created here go into a shared list so later calls
 * can group or delete them, and RefreshView redraws the screen after many writes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using femap;
using DALTEDOR.FEMInterface;
using DALTEDOR.FEMInterface.Enums;
using FemapAPI2020;
using ModelInterface;
using ModelInterface.Material;
using ModelInterface.Node;
using ModelInterface.Shape;
using ModelInterface.Surface;
using Entity.Props;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.Collections.Collections.Entity;
using SharedResources;
using SharedResources.Message;
using zColor = femap.zColor;

namespace DALTEDOR.FemapAPI
{
    /// <summary>
    /// Holds one Femap model handle, the manager that supplies the working group, working output
    /// set and version number, and the result processor that builds output vectors. The _textIDs
    /// list is instance state that persists between calls, so text created by one method can be
    /// deleted or regrouped by another on the same writer.
    /// </summary>
    public class FemapEntityWriter : FemapBase
    {
        #region Public Methods

        /// <summary>
        /// The Femap model handle is taken from the manager once here. Every later call on _femap
        /// talks to that same session.
        /// </summary>
        public FemapEntityWriter(FemapManager femapManager, IFemapResultProcessor resultProcessor)
        {
            _femap = femapManager.FemapApp;
            _femapManager = femapManager;
            _resultProcessor = resultProcessor;
        }

        /// <summary>
        /// Create a load
        /// </summary>
        public IEntityIdTitle PutLoadSet(int id, string title)
        {
            EntityIdTitle item;

            try
            {

                var loadSet = _femap.feLoadSet;

                if (id <= 0) id = loadSet.NextEmptyID();

                // The return code of Get is not checked, so an id with no existing set still ends
                // up stored by the Put below under that id.
                loadSet.Get(id);
                loadSet.title = title;
                loadSet.Put(id);
                loadSet.Active = id;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return new EntityIdTitle(0, "", "");
            }
            item = new EntityIdTitle(id, title, "");
            return item;
        }

        /// <summary>
        /// Create Femap load
        /// </summary>
        public int PutNodalLoadSet(int id, string title, int[] nodeIDs, double[] forces, ForceType forceType)
        {
            try
            {
                var loadSet = _femap.feLoadSet;
                var loadDefinitionId = 0;

                // Only a negative id asks for a new set. An id of 0 falls through to Get(0). The
                // "Untitled" fallback applies only to newly numbered sets, so an existing set
                // given an empty title is stored with that empty title.
                if (id < 0)
                {
                    id = loadSet.NextEmptyID();
                    if (title == "") title = "Untitled";
                }
                else
                {
                    loadSet.Get(id);
                }

                loadSet.title = title;
                loadSet.Put(id);

                // ForceType is cast numerically to zLoadType, so its member values must equal
                // Femap's load type codes. Passing loadDefinitionId as 0 makes PutLoadDefinition
                // pick the next free definition ID and write it back through the ref.
                PutLoadDefinition(id, (zLoadType)forceType, zDataType.FT_SURF_LOAD, ref loadDefinitionId);
                // Only forces[0..2] are read, and that same vector is written for every node.
                PutNodalForceMesh(id, loadDefinitionId, nodeIDs, forces, (zLoadType)forceType);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return 0;
            }

            return id;
        }

        /// <summary>
        /// Create Femap load
        /// </summary>
        public int PutNodalLoadSet(int id, string title, int[] nodeIDs, List<List<double[]>> forces, List<int> cSystems)
        {
            try
            {
                var loadSet = _femap.feLoadSet;
                
                if (id <= 0)
                {
                    id = loadSet.NextEmptyID();
                    if (title == "") title = "Untitled";
                }
                else
                {
                    loadSet.Get(id);
                }

                loadSet.title = title;
                loadSet.Put(id);

                // Keys are fresh List<object> instances, and the dictionary compares them by
                // reference. Add therefore never collides, even when two nodes carry identical
                // loads, and the dictionary ends up with one entry per node and vector.
                var loadForceDict = new Dictionary<List<object>, int>();
                for (int i = 0; i < nodeIDs.Length; i++)
                {
                    for (int j = 0; j < forces[i].Count; j++)
                    {   
                        // The first vector of a node (j == 0) is tagged as a nodal force. Every
                        // later vector is tagged as a nodal moment. The node's coordinate system
                        // is carried in the key.
                        loadForceDict.Add(j!= 0? new List<object>{forces[i][j], zLoadType.FLT_NMOMENT, cSystems[i]} : new List<object> { forces[i][j], zLoadType.FLT_NFORCE, cSystems[i]},  nodeIDs[i]);
                    }
                }

                var groupedLoadForceDict = new Dictionary<List<object>, List<int>>();
                // Merges entries by content. Example: nodes [10, 11] with vectors
                // {[1,0,0],[0,0,0]} and {[1,0,0],[0,0,5]}, all in csys 0. This yields three
                // groups: force [1,0,0] on nodes 10 and 11, moment [0,0,0] on node 10, and moment
                // [0,0,5] on node 11.
                foreach (var key in loadForceDict.Keys)
                {
                    // Looks for a group whose vector matches element by element and whose load
                    // type and coordinate system match as integers. If one is found, this key's
                    // nodes were already collected when that group was built.
                    var sameKey = groupedLoadForceDict.Keys.Any(
                        groupedDictKey => ((double[])groupedDictKey[0]).ToList()
                                              .SequenceEqual(((double[])key[0]).ToList()) &&
                                          Convert.ToInt32(groupedDictKey[1]) == Convert.ToInt32(key[1]) &&
                                          Convert.ToInt32(groupedDictKey[2]) == Convert.ToInt32(key[2])
                    );
                    if (sameKey)
                    {
                        continue;
                    }

                    var keyList = groupedLoadForceDict.Keys.ToList();
                    if (keyList.Contains(key)) continue;

                    var nodeIdList = new List<int>();
                    // Collects the node ID of every entry whose vector, load type and coordinate
                    // system equal the current key's. This includes the key's own entry.
                    foreach (var dictKey in loadForceDict.Keys)
                    {
                        if (((double[])dictKey[0]).ToList()
                                              .SequenceEqual(((double[])key[0]).ToList()) &&
                                          Convert.ToInt32(dictKey[1]) == Convert.ToInt32(key[1]) &&
                                          Convert.ToInt32(dictKey[2]) == Convert.ToInt32(key[2]))
                        {   
                            // The node is found by the key's position in Keys, which works because
                            // Dictionary enumerates Keys and Values in the same order and every
                            // key here is a distinct reference.
                            nodeIdList.Add(loadForceDict.Values.ToList()[loadForceDict.Keys.ToList().IndexOf(dictKey)]);
                        }
                    }

                    groupedLoadForceDict.Add(key, nodeIdList);
                }

                // Each merged group becomes its own load definition inside the same load set.
                for (int i = 0; i < groupedLoadForceDict.Keys.Count; i++)
                {

                    var force = (double[])groupedLoadForceDict.Keys.ToList()[i][0];
                    var loadType = (zLoadType) groupedLoadForceDict.Keys.ToList()[i][1];
                    var cSys = Convert.ToInt32(groupedLoadForceDict.Keys.ToList()[i][2]);
                    var nodeIDsToApplyForce = groupedLoadForceDict[groupedLoadForceDict.Keys.ToList()[i]];

                    // An all-zero vector creates nothing. In the example above, the moment [0,0,0]
                    // group on node 10 is skipped.
                    if (force[0].IsZero() && force[1].IsZero() && force[2].IsZero()) continue;

                    // Create load set
                    var nodalLoadId = 0;

                    // Check how many nodes there are that have the force
                    var sLoadDefinitionTitle = "";
                    // Up to four nodes are listed by ID. Five or more are summarised as a count.
                    // So nodes 10 and 11 give "10, 11", and seven nodes give "7 nodes".
                    if (nodeIDsToApplyForce.Count < 5)
                    {
                        foreach (var nodeId in nodeIDsToApplyForce)
                        {
                            sLoadDefinitionTitle += nodeId.ToString();
                            // The separator is skipped after the last ID. A single node therefore
                            // gives just its number.
                            if (nodeId != nodeIDsToApplyForce.Last() && nodeIDsToApplyForce.Count != 1)
                            {
                                sLoadDefinitionTitle += ", ";
                            }
                        }
                    }
                    else
                    {
                        sLoadDefinitionTitle += $"{nodeIDsToApplyForce.Count} nodes";
                    }

                    var sLoadPrefix = loadType == zLoadType.FLT_NFORCE
                        ? $"{SharedResources.Properties.Resources.Force} "
                        : $"{SharedResources.Properties.Resources.Moment} ";

                    // Example: the force group above gives the localized force word, then "[1; 0;
                    // 0] on node(s): 10, 11. ". A non-zero coordinate system appends "Csys: n".
                    sLoadDefinitionTitle = $"{sLoadPrefix}[{force[0]}; {force[1]}; {force[2]}] on node(s): {sLoadDefinitionTitle}. ";
                    if (cSys != 0)
                    {
                        sLoadDefinitionTitle += $"Csys: {cSys}";
                    }

                    // nodalLoadId starts at 0 on every pass, so each group gets a new definition
                    // ID. That ID is then handed to the mesh call below.
                    PutLoadDefinition(sLoadDefinitionTitle, id, loadType, zDataType.FT_SURF_LOAD, ref nodalLoadId);
                    PutNodalForceMesh(id, nodalLoadId, nodeIDsToApplyForce.ToArray(), force, loadType, cSys);
                }
                // The view is redrawn once, after all groups are written.
                RefreshView();
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return 0;
            }

            return id;
        }

        /// <summary>
        /// Works like the grouped PutNodalLoadSet but for prescribed motion: index 0 of each node's
        /// list is a translation and later indexes are rotations. Only a negative id creates a new
        /// set here, and no redraw is done at the end. Returns the set ID, or 0 on failure.
        /// </summary>
        public int PutDisplacementLoad(int id, string title, int[] nodeIDs, List<List<double[]>> forces, List<int> cSystems)
        {
            try
            {
                var loadSet = _femap.feLoadSet;

                if (id < 0)
                {
                    id = loadSet.NextEmptyID();
                    if (title == "") title = "Untitled";
                }
                else
                {
                    loadSet.Get(id);
                }

                loadSet.title = title;
                loadSet.Put(id);

                var loadForceDict = new Dictionary<List<object>, int>();
                for (int i = 0; i < nodeIDs.Length; i++)
                {
                    for (int j = 0; j < forces[i].Count; j++)
                    {
                        // j == 0 is tagged as nodal displacement and every later vector as nodal
                        // rotation. Entries are then grouped by vector, type and coordinate system
                        // exactly as in PutNodalLoadSet.
                        loadForceDict.Add(j != 0 ? new List<object> { forces[i][j], zLoadType.FLT_NROTDISPLACEMENT, cSystems[i] } : new List<object> { forces[i][j], zLoadType.FLT_NDISPLACEMENT, cSystems[i] }, nodeIDs[i]);
                    }
                }

                var groupedLoadForceDict = new Dictionary<List<object>, List<int>>();
                foreach (var key in loadForceDict.Keys)
                {
                    var sameKey = groupedLoadForceDict.Keys.Any(
                        groupedDictKey => ((double[])groupedDictKey[0]).ToList()
                                              .SequenceEqual(((double[])key[0]).ToList()) &&
                                          Convert.ToInt32(groupedDictKey[1]) == Convert.ToInt32(key[1]) &&
                                          Convert.ToInt32(groupedDictKey[2]) == Convert.ToInt32(key[2])
                    );
                    if (sameKey)
                    {
                        continue;
                    }

                    var keyList = groupedLoadForceDict.Keys.ToList();
                    if (keyList.Contains(key)) continue;

                    var nodeIdList = new List<int>();
                    foreach (var dictKey in loadForceDict.Keys)
                    {
                        if (((double[])dictKey[0]).ToList()
                                              .SequenceEqual(((double[])key[0]).ToList()) &&
                                          Convert.ToInt32(dictKey[1]) == Convert.ToInt32(key[1]) &&
                                          Convert.ToInt32(dictKey[2]) == Convert.ToInt32(key[2]))
                        {
                            nodeIdList.Add(loadForceDict.Values.ToList()[loadForceDict.Keys.ToList().IndexOf(dictKey)]);
                        }
                    }

                    groupedLoadForceDict.Add(key, nodeIdList);
                }

                for (int i = 0; i < groupedLoadForceDict.Keys.Count; i++)
                {

                    var force = (double[])groupedLoadForceDict.Keys.ToList()[i][0];
                    var loadType = (zLoadType)groupedLoadForceDict.Keys.ToList()[i][1];
                    var cSys = Convert.ToInt32(groupedLoadForceDict.Keys.ToList()[i][2]);
                    var nodeIDsToApplyForce = groupedLoadForceDict[groupedLoadForceDict.Keys.ToList()[i]];

                    if (force[0].IsZero() && force[1].IsZero() && force[2].IsZero()) continue;

                    // Create load set
                    var nodalLoadId = 0;

                    // Check how many nodes there are that have the force
                    var sLoadDefinitionTitle = "";
                    var sLoadPrefix = "";
                    if (nodeIDsToApplyForce.Count < 5)
                    {
                        foreach (var nodeId in nodeIDsToApplyForce)
                        {
                            sLoadDefinitionTitle += nodeId.ToString();
                            if (nodeId != nodeIDsToApplyForce.Last() && nodeIDsToApplyForce.Count != 1)
                            {
                                sLoadDefinitionTitle += ", ";
                            }
                        }
                    }
                    else
                    {
                        sLoadDefinitionTitle += $"{nodeIDsToApplyForce.Count} nodes";
                    }

                    // Picks the localized title word from the load type. Only the displacement and
                    // rotation cases can occur from the keys built above. The force and moment
                    // cases share the same switch.
                    switch (loadType)
                    {
                        case zLoadType.FLT_NFORCE:
                            sLoadPrefix = $"{SharedResources.Properties.Resources.Force} ";
                            break;
                        case zLoadType.FLT_NMOMENT:
                            sLoadPrefix = $"{SharedResources.Properties.Resources.Moment} ";
                            break;
                        case zLoadType.FLT_NDISPLACEMENT:
                            sLoadPrefix = $"{SharedResources.Properties.Resources.Displacement} ";
                            break;
                        case zLoadType.FLT_NROTDISPLACEMENT:
                            sLoadPrefix = $"{SharedResources.Properties.Resources.Rotation} ";
                            break;
                    }

                    sLoadDefinitionTitle = $"{sLoadPrefix}[{force[0]}; {force[1]}; {force[2]}] on node(s): {sLoadDefinitionTitle}. ";
                    if (cSys != 0) sLoadDefinitionTitle += $"Csys: {cSys}";
                    PutLoadDefinition(sLoadDefinitionTitle, id, loadType, zDataType.FT_SURF_LOAD, ref nodalLoadId);
                    PutNodalForceMesh(id, nodalLoadId, nodeIDsToApplyForce.ToArray(), force, loadType, cSys);
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return 0;
            }
            return id;
        }


        /// <summary>
        /// Variant that reports success as a bool and returns the set ID through ref id. A negative
        /// id is replaced by a new ID, and the load definition gets its own title. As in the first
        /// overload, one vector is applied to all nodes.
        /// </summary>
        public bool PutNodalLoadSet(int[] nodeIDs, double[] forces, ForceType forceType, string loadSetTitle, string loadDefinitionTitle, ref int id)
        {

            try
            {
                var loadSet = _femap.feLoadSet;
                var loadDefinitionId = 0;

                if (id < 0)
                {
                    id = loadSet.NextEmptyID();
                    if (loadSetTitle == "")
                    {
                        loadSetTitle = "Untitled";
                    }
                }
                else
                {
                    loadSet.Get(id);
                }

                loadSet.title = loadSetTitle;
                loadSet.Put(id);

                // Passing loadDefinitionId as 0 lets PutLoadDefinition choose and return the next
                // free definition ID.
                PutLoadDefinition(loadDefinitionTitle, id, (zLoadType)forceType, zDataType.FT_SURF_LOAD, ref loadDefinitionId);
                PutNodalForceMesh(id, loadDefinitionId, nodeIDs, forces, (zLoadType)forceType);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }

            return true;
        }


        /// <summary>
        /// Creates an element line load with three components per element: forces[3*i .. 3*i+2] are
        /// the x, y and z values for elementIDs[i]. Returns false if any step throws.
        /// </summary>
        public bool PutDistributeLoadSet(int id, string title, int[] elementIDs, double[] forces, FemapModelInfo modelInfo)
        {
            try
            {
                var loadSet = _femap.feLoadSet;

                if (id <= 0)
                {
                    id = loadSet.NextEmptyID();
                    if (title == "") title = "Untitled";
                }
                else
                {
                    // A positive id is read only when the model info reports that the load set
                    // exists. Otherwise the set is created under that id with the given title.
                    if (modelInfo.GetEntityExist(FemEntityType.LoadSet, id))
                    {
                        loadSet.Get(id);
                    }
                }

                loadSet.title = title;
                loadSet.Put(id);

                var loadDefinitionId = 0;

                // Both distributed variants use the element line-load type, and each gets one new
                // load definition.
                PutLoadDefinition(id, zLoadType.FLT_ELINELOAD, zDataType.FT_SURF_LOAD, ref loadDefinitionId);
                PutDistributeMesh(id, loadDefinitionId, elementIDs, forces);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Like PutDistributeLoadSet, but each element carries six values in forces: x, y, z at end
        /// A, then x, y, z at end B. This allows a linearly varying load along the element.
        /// </summary>
        public bool PutDistributeLoadSetNodal(int id, string title, int[] elementIDs, double[] forces, FemapModelInfo modelInfo)
        {
            try
            {
                var loadSet = _femap.feLoadSet;

                if (id <= 0)
                {
                    id = loadSet.NextEmptyID();
                    if (title == "") title = "Untitled";
                }
                else
                {
                    if (modelInfo.GetEntityExist(FemEntityType.LoadSet, id))
                    {
                        loadSet.Get(id);
                    }
                }

                loadSet.title = title;
                loadSet.Put(id);

                var loadDefinitionId = 0;

                PutLoadDefinition(id, zLoadType.FLT_ELINELOAD, zDataType.FT_SURF_LOAD, ref loadDefinitionId);
                PutDistributeMeshNodal(id, loadDefinitionId, elementIDs, forces);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes a pressure on each element face. pressures[i] and faces[i] belong to
        /// elementIDs[i]. An optional direction vector sets the load direction. Returns the load
        /// set ID, or 0 on failure.
        /// </summary>
        public int PutPressureLoadSet(int id, string title, int[] elementIDs, double[] pressures, int[] faces, double[] direction)
        {
            try
            {
                var loadSet = _femap.feLoadSet;

                // A positive id is not read first. Only the title is set before Put under that id.
                if (id <= 0)
                {
                    id = loadSet.NextEmptyID();
                    if (title == "") title = "Untitled";
                }

                loadSet.title = title;
                loadSet.Put(id);

                var loadDefinitionId = 0;

                PutLoadDefinition(id, zLoadType.FLT_EPRESSURE, zDataType.FT_SURF_LOAD, ref loadDefinitionId);
                PutPressureMesh(id, loadDefinitionId, elementIDs, pressures, faces, direction);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return 0;
            }

            return id;
        }

        /// <summary>
        /// Customize material with needed values
        /// </summary>
        /// <param name="props">double[] { young modulus, poisson ratio, density, yield stress }</param>
        public bool PutMaterial(int id, string title, double[] props)
        {
            try
            {
                var material = _femap.feMatl;

                material.Get(id);
                material.title = title;
                // Starts from the stored property matrix, so every slot not written below keeps
                // its current value.
                var matValues = (double[])material.mmat;
                // Each of the first three values is written into three consecutive slots, starting
                // at the position that Constants.MaterialPropIndexes gives for it. This is the
                // same value for all three directions.
                for (var i = 0; i < 3; i++)
                {
                    matValues[Constants.MaterialPropIndexes[i]] = props[i];
                    matValues[Constants.MaterialPropIndexes[i] + 1] = props[i];
                    matValues[Constants.MaterialPropIndexes[i] + 2] = props[i];
                }

                // density
                matValues[56] = props[3];

                // yield stress
                matValues[49] = props[4];
                // The modified array is assigned back, because changes to the local copy are not
                // seen by Femap until mmat is set.
                material.mmat = matValues;
                material.Put(id);

                RefreshView();
                return true;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
        }

        /// <summary>
        /// Redraws the status area and regenerates the active view. A failure here is only logged,
        /// so callers never fail because of the redraw.
        /// </summary>
        private void RefreshView()
        {
            try
            {
                _femap.feAppStatusRedraw();
                _femap.feViewRegenerate(0);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }
        }

        /// <summary>
        /// Rebuilds a constraint set from scratch: any set already at id is deleted first. A
        /// positive id is then reused, otherwise the next free ID is taken. One nodal constraint
        /// definition is always made. With empty set to true the set and definition exist but hold
        /// no nodes and no redraw happens. nodesDof pairs with nodeIDs and is passed straight to
        /// AddArray.
        /// </summary>
        public bool PutConstraint(int id, string title, int[] nodeIDs, int[] nodesDof, bool empty = false)
        {
            try
            {
                var bcset = _femap.feBCSet;
                bcset.Delete(id);

                int setId = bcset.NextEmptyID();
                // setId starts as the next free ID and is overridden by any positive id. So id 0
                // or below always creates a new set.
                if (id > 0)
                {
                    setId = id;
                }

                bcset.title = title;
                bcset.Put(setId);

                var def = _femap.feBCDefinition;
                def.OnType = zDataType.FT_NODE;
                def.dataType = zDataType.FT_BCO;
                def.setID = setId;
                // The definition is stored under the next free definition ID, and its ID is then
                // used to link the node constraints below to it.
                def.Put(def.NextEmptyID());

                if (!empty)
                {
                    var bc = _femap.feBCNode;
                    bc.setID = setId;
                    bc.BCDefinitionID = def.ID;
                    bc.AddArray(nodeIDs.Length, true, nodeIDs, nodesDof);

                    RefreshView();
                }

            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }


            return true;
        }

        /// <summary>
        /// Same rebuild as the array overload, but one constraint definition is made per group:
        /// nodeIDs[i] pairs with nodesDof[i], so both lists need at least as many entries as
        /// nodeIDs has. No redraw is done at the end.
        /// </summary>
        public bool PutConstraint(int id, string title, List<int[]> nodeIDs, List<int[]> nodesDof, bool empty = false)
        {
            try
            {
                var bcset = _femap.feBCSet;
                bcset.Delete(id);

                int setId = bcset.NextEmptyID();
                if (id > 0)
                {
                    setId = id;
                }

                bcset.title = title;
                bcset.Put(setId);

                for (int i = 0; i < nodeIDs.Count; i++)
                {
                    var nodesIDsArray = nodeIDs[i];
                    var nodesDofArray = nodesDof[i];

                    var def = _femap.feBCDefinition;
                    def.OnType = zDataType.FT_NODE;
                    def.dataType = zDataType.FT_BCO;
                    def.setID = setId;
                    def.Put(def.NextEmptyID());

                    if (!empty)
                    {
                        var bc = _femap.feBCNode;
                        bc.setID = setId;
                        bc.BCDefinitionID = def.ID;
                        bc.AddArray(nodesIDsArray.Length, true, nodesIDsArray, nodesDofArray);
                    }
                }

            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// The factory returns null for types it cannot build, which gives false. Otherwise the
        /// entity is read, retitled and written back under the same id. Get and Put results are not
        /// checked, so only an exception makes the method return false.
        /// </summary>
        public bool PutTitle(TitledEntityType titledType, int id, string title)
        {

            try
            {
                dynamic o = FemapObjectFactory.CreateTitled(_femap, titledType);
                if (o == null)
                {
                    return false;
                }

                o.Get(id);
                o.Title = title;
                o.Put(id);

                RefreshView();
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Creates or overwrites a group that holds the given elements or nodes. groupId 0 selects
        /// the next free group ID. Returns the group ID, or 0 on failure.
        /// </summary>
        public int PutGroup(int groupId, string title, MeshType meshType, int[] meshIds)
        {
            try
            {
                // loading the group
                var femapGroup = _femap.feGroup;
                if (groupId == 0)
                {
                    // create a new group
                    femapGroup.Last();
                    groupId = femapGroup.NextEmptyID();
                }

                // A new group object is taken before the title is set, so only the title and the
                // set added below are written under groupId.
                femapGroup = _femap.feGroup;
                femapGroup.title = title;

                var set = _femap.feSet;
                set.AddArray(meshIds.Length, meshIds);

                // MeshType.Element adds the IDs as elements. Any other mesh type adds them as
                // nodes.
                femapGroup.SetAdd(meshType == MeshType.Element ? zDataType.FT_ELEM : zDataType.FT_NODE, set.ID);

                femapGroup.Put(groupId);
                RefreshView();
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return 0;
            }
            return groupId;
        }

        /// <summary>
        /// Adds entities to the manager's working group, which must already exist or the method
        /// returns false. FemEntityType is cast directly to zDataType here, so its values must
        /// equal Femap data type codes for this call.
        /// </summary>
        public bool AddEntitiesToGroup(FemEntityType type, int[] entityIDs, bool clearGroup = false)
        {
            try
            {
                var femapGroup = _femap.feGroup;
                var groupId = _femapManager.GetWorkingGroupId();

                if (femapGroup.Get(groupId) != zReturnCode.FE_OK)
                {
                    return false;
                }

                // For clearing, the loaded group is swapped for a new group object that keeps only
                // the old title. The Put below then stores the group with just the entities added
                // now.
                if (clearGroup)
                {
                    var oldTitle = femapGroup.title;
                    femapGroup = _femap.feGroup;
                    femapGroup.title = oldTitle;
                }

                var set = _femap.feSet;
                set.AddArray(entityIDs.Length, entityIDs);

                femapGroup.SetAdd((zDataType)type, set.ID);
                femapGroup.Put(groupId);
                RefreshView();
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Creates a group, or overwrites the title of group groupId, without adding any entities.
        /// groupId 0 picks the next free ID and returns it through the ref. An empty title becomes
        /// "Untitled".
        /// </summary>
        public bool PutGroup(ref int groupId, string groupTitle = "")
        {
            try
            {
                // loading the group
                var femapGroup = _femap.feGroup;
                if (groupId == 0)
                {
                    // create a new group
                    femapGroup.Last();
                    groupId = femapGroup.NextEmptyID();
                }
                
                femapGroup.title = groupTitle != "" ? groupTitle : "Untitled";
                femapGroup.Put(groupId);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// With recreateOutput false and an existing set, the set is only made active. Otherwise
        /// any set at id is deleted and stored again, empty, under the given title. id 0 picks the
        /// next free ID. The resulting set becomes the active output set.
        /// </summary>
        public bool PutOutputSet(string title, ref int id, bool recreateOutput = true)
        {
            try
            {
                var outputSet = _femap.feOutputSet;

                // not recreate and the outputset exists, get it
                if (!recreateOutput && outputSet.Exist(id) == zReturnCode.FE_OK)
                {
                    outputSet.Active = id;
                    return true;
                }

                // delete the outputset
                outputSet.Delete(id);
                outputSet.title = title;
                if (id == 0)
                {
                    id = outputSet.NextEmptyID();
                }

                outputSet.Put(id);
                outputSet.Active = id;

                _femap.feViewRegenerate(0);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Delete all texts that has added throughout the moment
        /// </summary>
        public bool DeleteText()
        {
            try
            {
                if (_textIDs == null)
                {
                    return true;
                }

                var set = _femap.feSet;

                set.AddArray(_textIDs.Count, _textIDs.ToArray());
                var result = _femap.feDelete(zDataType.FT_TEXT, set.ID) == zReturnCode.FE_OK;

                _femap.feAppStatusRedraw();
                _femap.feViewRegenerate(0);

                _textIDs.Clear();

                return result;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
        }

        /// <summary>
        /// Put all texts in the picked plane, sets the group id to the texts and still remembers 
        /// its ids so that they can be deleted in the future
        /// </summary>
        public bool AddSelectedTextToGroup(int groupId)
        {
            try
            {
                //Get present text
                var present = _femap.feSet;

                //set group
                _femap.set_Info_ActiveID(zDataType.FT_GROUP, groupId);

                //activate view for the group
                int viewId;
                _femap.feAppGetActiveView(out viewId);

                var view = _femap.feView;
                view.Get(viewId);

                // The active view is set to draw text, with colour mode 0 and no transparency, and
                // to display only this group. The view is then stored back. The same view setup
                // repeats in each text-placing method below.
                view.set_Draw(zViewOptions.FVI_TEXT, true);
                view.set_ColorMode(zViewOptions.FVI_TEXT, 0);
                view.Group = groupId;

                view.TransparencyPercent = 0;
                view.Put(viewId);

                var set = _femap.feSet;
                set.AddAllExcept(zDataType.FT_TEXT, present.ID);

                RememberCustomTextIds(set);

                var femapGroup = _femap.feGroup;

                femapGroup.Get(groupId);
                femapGroup.SetAdd(zDataType.FT_TEXT, set.ID);

                femapGroup.Put(groupId);

                _femap.feViewRegenerate(0);
                return true;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
        }
        
        /// <summary>
        /// Thin wrapper that converts integer colours to zColor and always remembers the new
        /// labels. Placement and grouping are left to PutMultipleText, which uses the working
        /// group.
        /// </summary>
        public bool PutMultipleTextByColor(string[] textValues, double[] coordinates, int textColor, int backgroundColor)
        {
            try
            {
                return PutMultipleText(textValues, coordinates, true, (zColor)backgroundColor, (zColor)textColor);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
        }

        /// <summary>
        /// Places the texts in the manager's working group. coordinates is a flat sequence of x, y,
        /// z per text.
        /// </summary>
        public bool PutMultipleText(IReadOnlyCollection<string> textValues, IEnumerable<double> coordinates, bool rememberLabels, zColor bgColor = zColor.FCL_BLACK, zColor textColor = zColor.FCL_YELLOW, int fontId = 7)
        {
            // get the current working group ID to display the texts
            var groupId = _femapManager.GetWorkingGroupId();
            return CreateMultipleText(textValues, coordinates, rememberLabels, groupId, bgColor, textColor, fontId);
        }

        /// <summary>
        /// Same as the overload above, but the caller names the group that receives the texts.
        /// </summary>
        public bool PutMultipleText(IReadOnlyCollection<string> textValues, IEnumerable<double> coordinates, bool rememberLabels, int groupId, zColor bgColor = zColor.FCL_BLACK, zColor textColor = zColor.FCL_YELLOW, int fontId = 7)
        {
            return CreateMultipleText(textValues, coordinates, rememberLabels, groupId, bgColor, textColor, fontId);
        }

        /// <summary>
        /// Takes a snapshot of all text IDs, creates every label in one feTextMultiPut call, then
        /// takes the difference to find the new IDs. Those IDs are always added to the group and
        /// are remembered only when rememberLabels is true. The result reflects only the text
        /// creation call. The group and view updates are not checked.
        /// </summary>
        private bool CreateMultipleText(IReadOnlyCollection<string> textValues, IEnumerable coordinates, bool rememberLabels, int groupId,zColor bgColor = zColor.FCL_BLACK, zColor textColor = zColor.FCL_YELLOW, int fontId = 7)
        {

            try
            {
                //Get present text
                var present = _femap.feSet;

                //set group
                _femap.set_Info_ActiveID(zDataType.FT_GROUP, groupId);

                //activate view for the group
                int viewId;
                _femap.feAppGetActiveView(out viewId);

                var view = _femap.feView;
                view.Get(viewId);

                view.set_Draw(zViewOptions.FVI_TEXT, true);
                view.set_ColorMode(zViewOptions.FVI_TEXT, 0);
                view.Group = groupId;

                view.TransparencyPercent = 0;
                view.Put(viewId);

                present.AddAll(zDataType.FT_TEXT);

                // The same coordinates object is passed for both vector arguments, so each label
                // gets identical values for both.
                var returnCode = _femap.feTextMultiPut(false, true, true, 0, 0, -1, 1, fontId, bgColor, zColor.FCL_BLACK, textColor, textValues.Count, coordinates, coordinates, textValues);

                var set = _femap.feSet;
                set.AddAll(zDataType.FT_TEXT);
                set.RemoveSet(present.ID);

                if (rememberLabels)
                {
                    RememberCustomTextIds(set);
                }

                var femapGroup = _femap.feGroup;

                femapGroup.Get(groupId);
                femapGroup.SetAdd(zDataType.FT_TEXT, set.ID);

                femapGroup.Put(groupId);

                _femap.feViewRegenerate(0);
                return returnCode == zReturnCode.FE_OK;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
        }

        /// <summary>
        /// Places one text at a time with feTextPut. Per text i it uses coordinates[i], bgColors[i]
        /// and borderColors[i]. When textColors is null, the text colour is derived from the
        /// background with GetTextColor. New IDs are found by the snapshot difference, remembered,
        /// and added to the working group.
        /// </summary>
        public bool PutTexts(string[] textValues, double[][] coordinates, int[] bgColors, int[] textColors, int[] borderColors, int fontId = 7, bool showBorder = true)
        {
            try
            {
                //Get present text
                var present = _femap.feSet;

                // get the current working group ID to display the texts
                var groupId = _femapManager.GetWorkingGroupId();

                // set group
                _femap.set_Info_ActiveID(zDataType.FT_GROUP, groupId);

                //activate view for the group
                int viewId;
                _femap.feAppGetActiveView(out viewId);
                var view = _femap.feView;
                view.Get(viewId);

                view.set_Draw(zViewOptions.FVI_TEXT, true);
                view.set_ColorMode(zViewOptions.FVI_TEXT, 0);
                view.Group = groupId;
                view.TransparencyPercent = 0;

                view.Put(viewId);

                present.AddAll(zDataType.FT_TEXT);

                var text = _femap.feText;

                // Only the last text's return code survives the loop. An empty textValues array
                // leaves FE_BAD_DATA, so the method returns false even though the view and group
                // were still updated.
                var returnCode = zReturnCode.FE_BAD_DATA;
 
                for (int i = 0; i < textValues.Length; i++)
                {
                    var textColor = textColors != null? textColors[i] : GetTextColor(bgColors[i]);

                    var txtId = text.NextEmptyID();
                    returnCode = _femap.feTextPut(txtId, false, showBorder, true, 0, 0, 0, 1, fontId,(zColor) bgColors[i], (zColor)borderColors[i], (zColor)textColor, coordinates[i], coordinates[i], textValues[i]);
                }

                var set = _femap.feSet;
                set.AddAll(zDataType.FT_TEXT);
                set.RemoveSet(present.ID);

                RememberCustomTextIds(set);

                var femapGroup = _femap.feGroup;

                femapGroup.Get(groupId);
                femapGroup.SetAdd(zDataType.FT_TEXT, set.ID);

                femapGroup.Put(groupId);

                _femap.feViewRegenerate(0);
                return returnCode == zReturnCode.FE_OK;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
        }

        /// <summary>
        /// Reads the IDs of a set and appends them to _textIDs, so that DeleteText or a later
        /// regrouping can find them. An empty set adds nothing, because the array is cast only when
        /// the count is positive.
        /// </summary>
        private void RememberCustomTextIds(Set textSetAfter)
        {
            // get the new created texts
            var count = 0;
            int[] ids = null;
            object ret;
            textSetAfter.GetArray(out count, out ret);

            if (count > 0)
            {
                ids = (int[])ret;
            }

            // put them in a list so that they can be cleared later
            if (count > 0)
            {
                if (ids != null) _textIDs.AddRange(ids);
            }
        }

        /// <summary>
        /// Places each text at the x, y, z triple starting at coordinates[3*i]. Each text is drawn
        /// on a background taken from colors[i] when present, or white otherwise, with a
        /// contrasting text colour from GetTextColor. All remembered texts, old and new, end up in
        /// the working group.
        /// </summary>
        public bool PutMultipleScreenTexts(string[] textValues, double[] coordinates, FemColor[] colors = null, int fontId = 11, DALTEDOR.FEMInterface.Enums.HorizontalJustification horizontalJustification = DALTEDOR.FEMInterface.Enums.HorizontalJustification.Left)
        {
            try
            {
                // load the current text set so that it is possible to recognize the new generated texts by comparing it with the one from after
                var setBefore = _femap.feSet;
                setBefore.Next();

                // create a set that has all texts
                var textSetAfter = _femap.feSet;
                textSetAfter.Next();

                // get the current working group ID to display the texts
                var groupId = _femapManager.GetWorkingGroupId();                     

                // set group
                _femap.set_Info_ActiveID(zDataType.FT_GROUP, groupId);

                //activate view for the group
                int viewId;
                _femap.feAppGetActiveView(out viewId);
                var view = _femap.feView;
                view.Get(viewId);

                view.set_Draw(zViewOptions.FVI_TEXT, true);
                view.set_ColorMode(zViewOptions.FVI_TEXT, 0);
                view.Group = groupId;
                view.TransparencyPercent = 0;

                view.Put(viewId);

                setBefore.AddAll(zDataType.FT_TEXT);

                // Previously remembered texts are taken out of the before-snapshot and the list is
                // cleared. The difference computed after creation then contains them again
                // together with the new ones, so they are re-remembered and all go into the group
                // together.
                if (_textIDs != null)
                {
                    setBefore.RemoveArray(_textIDs.Count, _textIDs.ToArray());
                    textSetAfter.AddArray(_textIDs.Count, _textIDs.ToArray());
                    _textIDs.Clear();
                }

                var returnCode = zReturnCode.FE_FAIL;

                var coordinatesArray = new double[3];
                var direction = new double[3];

                for (int i = 0; i < textValues.Length; i++)
                {
                    coordinatesArray[0] = coordinates[i * 3];
                    coordinatesArray[1] = coordinates[i * 3 + 1];
                    coordinatesArray[2] = coordinates[i * 3 + 2];

                    // Only when a colour array is given is the drawing flag passed as true.
                    var stepDrawText = colors != null;
                    var background = zColor.FCL_WHITE;
                    // A colours array shorter than textValues leaves the remaining texts on white.
                    if (colors != null? colors.Length > i : false)
                    {
                        background = (zColor) colors[i];
                    }
                    var textColor = (zColor) GetTextColor((int)background);

                    // One call per text, with a count of 1, a zero direction vector and the
                    // justification cast to its integer code.
                    returnCode = _femap.feTextMultiPut(false, stepDrawText, false, (int)horizontalJustification, 0, -1, 1, fontId,
                        background, zColor.FCL_BLACK, textColor, 1, coordinatesArray, direction, new[] { textValues[i] });
                }

                var set = _femap.feSet;
                set.AddAllExcept(zDataType.FT_TEXT, setBefore.ID);
                RememberCustomTextIds(set);

                var textSet = _femap.feSet;
                // The group receives every remembered ID, not only the texts from this call.
                textSet.AddArray(_textIDs.Count, _textIDs.ToArray());

                var femapGroup = _femap.feGroup;

                femapGroup.Get(groupId);
                femapGroup.SetAdd(zDataType.FT_TEXT, textSet.ID);

                femapGroup.Put(groupId);

                _femap.feViewRegenerate(0);
                return returnCode == zReturnCode.FE_OK;
                
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
        }

        /// <summary>
        /// Picks one of two text colour codes from a background colour code, using its remainder
        /// modulo 256 and then modulo 25. Example: 10 gives 10 and so 124; 300 gives 44, then 19,
        /// and so 0; 122 gives 22 and so 0.
        /// </summary>
        private static int GetTextColor(int propColor)
        {
            var mod = propColor % 256 % 25;
            return mod < 14 ? 124 : 0;
        }

        /// <summary>
        /// Creates a single text at a model position under the next free text ID and returns that
        /// ID through the ref. A Put result of 0 gives false and leaves textId unchanged. This text
        /// is not added to _textIDs, so DeleteText does not remove it.
        /// </summary>
        public bool PutText(string text, double x, double y, double z, ref int textId, bool drawPointer = false, double pointerPositionX = 0, double pointerPositionY = 0, double pointerPositionZ = 0, EViewColor color = EViewColor.Black, bool allViews = true, bool drawBorder = false, EViewColor borderColor = EViewColor.Black, EViewColor backgroundColor = EViewColor.Gray10, int fontId = 3)
        {
            try
            {
                var xyz = new double[3];

                var femapText = _femap.feText;
                femapText.ModelPosition = true;
                femapText.color = color;

                femapText.DrawBorder = drawBorder;
                // The border colour is set only when a border is drawn.
                if (drawBorder)
                {
                    femapText.BorderColor = borderColor;
                }

                femapText.BackColor = backgroundColor;
                femapText.AllViews = allViews;

                xyz[0] = x;
                xyz[1] = y;
                xyz[2] = z;
                femapText.vTextPosition = xyz;

                femapText.DrawPointer = drawPointer;
                // The pointer end point is written through the text object's indexer, only when a
                // pointer is drawn.
                if (drawPointer)
                {
                    femapText[0] = pointerPositionX;
                    femapText[1] = pointerPositionY;
                    femapText[2] = pointerPositionZ;
                }

                femapText.FontNumber = fontId;
                femapText.text = text;

                var newId = femapText.NextEmptyID();
                var returnCode = femapText.Put(newId);
                if (returnCode == 0)
                {
                    return false;
                }
                textId = newId;

                return true;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
        }

        /// <summary>
        /// Maps the entity type through Constants.Entity2ZDataType and deletes one entity. The ID
        /// is passed negated, which Femap's set-or-ID arguments read as a single entity ID rather
        /// than a set ID. The fast output delete preference is set before the delete.
        /// </summary>
        public bool DeleteEntity(FemEntityType type, int id)
        {
            try
            {
                _femap.Pref_FastOutputDelete = 1;
                return _femap.feDelete((zDataType)Constants.Entity2ZDataType[(int)type], -id) == zReturnCode.FE_OK;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
        }

        /// <summary>
        /// A null ids returns false and leaves isRemoved as it was. Otherwise isRemoved[i] records
        /// whether ids[i] passed the deletable check, and only those IDs are deleted together. The
        /// method returns the result of that single feDelete. isRemoved reflects the check, not the
        /// outcome of the delete.
        /// </summary>
        public bool DeleteEntities(FemEntityType type, int[] ids, ref bool[] isRemoved)
        {
            try
            {
                var set = _femap.feSet;
                if (ids == null)
                {
                    return false;
                }

                isRemoved = new bool[ids.Length];
                var deletableIds = new List<int>();

                for (int i = 0; i < ids.Length; i++)
                {
                    dynamic o = FemapObjectFactory.Create(_femap, (FemEntityType)Constants.Entity2ZDataType[(int)type]);
                    // -1 is the COM value for true, so only IDs that Femap reports as deletable
                    // are collected.
                    if (o.deletable(ids[i]) == -1)
                    {
                        isRemoved[i] = true;
                        deletableIds.Add(ids[i]);
                    }
                    else
                    {
                        isRemoved[i] = false;
                    }
                }

                set.AddArray(deletableIds.Count, deletableIds.ToArray());

                var result = _femap.feDelete((zDataType)Constants.Entity2ZDataType[(int)type], set.ID) == zReturnCode.FE_OK;
                _femap.feAppStatusRedraw();
                _femap.feViewRegenerate(0);
                return result;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
        }

        /// <summary>
        /// Changes the title only when the entity can be read. A missing entity or an unsupported
        /// type (null from the factory) gives false. The Put result is not checked.
        /// </summary>
        public bool PutEntityTitle(TitledEntityType type, int id, string title)
        {

            try
            {
                dynamic o = FemapObjectFactory.CreateTitled(_femap, type);
                if (o == null)
                {
                    return false;
                }

                if (o.Get(id) == zReturnCode.FE_OK)
                {
                    o.title = title;

                    o.Put(id);

                    return true;
                }

                return false;

            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
        }

        /// <summary>
        /// Spreads the caller's field list into a 75-slot array at the positions listed for the
        /// property type. Example for Tube with fields [a, b, c, d]: slot 1 gets a, slot 0 gets b,
        /// slot 7 gets c and slot 8 gets d. Extra fields beyond the index table are ignored.
        /// </summary>
        private static double[] GetPropertyData(ModelInterface.Property.FemPropertyType type, double[] propFields)
        {
            var indexes = GetPropertyIndexes(type);
            var vpval = new double[75];
            for (int i = 0; i < indexes.Length; i++)
            {
                // Fields missing at the end leave their target slots at 0. UpdateProp still writes
                // those zeros, because it updates every listed index.
                if (i < propFields.Length)
                {
                    vpval[indexes[i]] = propFields[i];
                }
            }
            return vpval;
        }

        /// <summary>
        /// For each propValue array gives the order of the parameters that are valid
        /// </summary>
        private static int[] GetPropertyIndexes(ModelInterface.Property.FemPropertyType type)
        {
            switch (type)
            {
                case ModelInterface.Property.FemPropertyType.Plate:
                    return PlateValuesIndexes;
                case ModelInterface.Property.FemPropertyType.Bar:
                    return BarValuesIndexes;
                case ModelInterface.Property.FemPropertyType.Rod:
                    return RodValuesIndexes;
                case ModelInterface.Property.FemPropertyType.Tube:
                    return TubeValuesIndexes;
                case ModelInterface.Property.FemPropertyType.Mass:
                    return MassValuesIndexes;
                case ModelInterface.Property.FemPropertyType.Laminate:
                    return LaminateValuesIndexes;
                case ModelInterface.Property.FemPropertyType.Membrane:
                    return MembraneValuesIndexes;
                case ModelInterface.Property.FemPropertyType.PlaneStrain:
                    return PlaneStrainValuesIndexes;
                case ModelInterface.Property.FemPropertyType.ShearPanel:
                    return ShearValuesIndexes;
                case ModelInterface.Property.FemPropertyType.BendingOnly:
                    return BendingValuesIndexes;
                case ModelInterface.Property.FemPropertyType.Beam:
                    return BeamValuesIndexes;
                default:
                    return new int[0];
            }
        }

        /// <summary>
        /// Gets the flags for each property, values that are -1 had no flags
        /// </summary>
        private static int[] GetPropertyFlags(ModelInterface.Property.IProperty prop)
        {
            switch (prop.Type)
            {
                case ModelInterface.Property.FemPropertyType.Tube:
                    return GetTubeFlags(prop);
                case ModelInterface.Property.FemPropertyType.Rod:
                    return GetRodFlags(prop);
                case ModelInterface.Property.FemPropertyType.Beam:
                    return GetBeamFlags(prop);
                case ModelInterface.Property.FemPropertyType.Plate:
                    return GetPlateFlags(prop);
                default:
                    return new int[] { -1, -1, -1, -1 };
            }
        }

        /// <summary>
        /// Each flag helper throws when the property object is not of the expected class.
        /// UpdateProp catches that, logs it and returns false.
        /// </summary>
        private static int[] GetTubeFlags(ModelInterface.Property.IProperty prop)
        {

            if (!(prop is FemTube tube))
            {
                throw new Exception("Wrong Property Type. Tube Expected");
            }

            // Booleans become 1 or 0 through Convert.ToInt32 and go into the first two flag slots.
            // The remaining two slots are set to 0.
            return new[] { Convert.ToInt32(tube.Pipe), Convert.ToInt32(tube.ClosedEnds), 0, 0 };
        }

        private static int[] GetRodFlags(ModelInterface.Property.IProperty prop)
        {

            if (!(prop is FemRod rod))
            {
                throw new Exception("Wrong Property Type. Rod Expected");
            }

            return new[] { Convert.ToInt32(rod.Cable), Convert.ToInt32(rod.CompressOnlyGap), 0, 0 };
        }

        private static int[] GetBeamFlags(ModelInterface.Property.IProperty prop)
        {

            if (!(prop is FemBeam beam))
            {
                throw new Exception("Wrong Property Type. Plate Expected");
            }

            // Only slot 1 is replaced, with the numeric value of the first shape's type. The other
            // slots keep Femap's stored flags.
            return new[] { -1, Convert.ToInt32(beam.ShapeA.Type), -1, -1 };

        }

        private static int[] GetPlateFlags(ModelInterface.Property.IProperty prop)
        {

            if (!(prop is FemPlate plate))
            {
                throw new Exception("Wrong Property Type. Plate Expected");
            }

            return new[] { Convert.ToInt32(plate.IsTopFiber), Convert.ToInt32(plate.IsBottomFiber), 0, 0 };

        }

        /// <summary>
        /// Update the Shape data for Femap property
        /// </summary>
        public bool UpdateShape(int id, ModelInterface.Shape.ShapeType shapeType, double[] dimensions)
        {

            try
            {
                var prop = _femap.feProp;

                prop.Get(id);
                prop.type = (zElementType)shapeType;

                dynamic values = prop.vpval;

                for (int i = 0; i < dimensions.Length; i++)
                {
                    values[40 + i] = dimensions[i];
                }

                // Update Shear Factor
                values[46] = 1; // Top
                values[47] = 1; // Bottom
                values[48] = 1; // Influence
                values[49] = 1; // Neutral

                prop.vpval = values;
                prop.ComputeShape(false, true, false);
                prop.Put(id);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Update Femap property
        /// </summary>
        public bool UpdateProp(ModelInterface.Property.IProperty prop)
        {

            try
            {
                // The prop should always have a valid id to be updated!
                if (prop.Id < 1) return false;

                var femProp = _femap.feProp;

                // Show error case cannot read femap property
                if (femProp.Get(prop.Id) != zReturnCode.FE_OK)
                {
                    throw new Exception(SharedResources.Properties.Resources.Section_FailedToReadProps);
                }

                femProp.title = prop.Title;
                femProp.matlID = prop.Material.Id;

                // Here we will put the data in the property, only values above zero are valid
                // this will prepare the data that will be passed to Femap and update the property
                dynamic femVpval = femProp.vpval;
                double[] values = femVpval;
                var propValues = GetPropertyData(prop.Type, prop.Fields);
                var valuesToUpdate = new HashSet<int>(GetPropertyIndexes(prop.Type));

                // Only slots named by the type's index table are overwritten. All other slots keep
                // the values just read from Femap.
                for (int i = 0; i < propValues.Length; i++)
                {
                    if (valuesToUpdate.Contains(i))
                    {
                        values[i] = propValues[i];
                    }
                }

                // Check for shape related data
                var shapedProperty = prop as ModelInterface.Property.IShapedProperty;
                if (shapedProperty != null)
                {
                    // ShapeA values
                    var dims = shapedProperty.ShapeA as IFemapDimensions;
                    if (dims != null)
                    {

                        var shapeValues = dims.GetDimensions();
                        int start = 40;
                        // Up to six dimensions of the first shape go into slots 40 to 45. A
                        // shorter dimension array leaves the remaining slots untouched.
                        for (int i = 0; i < 6; i++)
                        {
                            if (shapeValues.Length > i)
                            {
                                values[start + i] = shapeValues[i];
                            }
                        }

                        // Nastran flags for non-custom sections
                        if (shapedProperty.ShapeA.IsNastranSection)
                        {
                            values[50] = 0;
                        }
                        else
                        {
                            values[50] = (int)shapedProperty.ShapeA.Orientation;
                        }
                    }

                    // ShapeB Values
                    var dimsb = shapedProperty.ShapeB as IFemapDimensions;
                    if (dimsb != null)
                    {

                        var shapeValues = dimsb.GetDimensions();
                        // The second shape is written in the same layout, shifted by 15:
                        // dimensions into slots 55 to 60 and its flag into slot 65.
                        int start = 55;
                        for (int i = 0; i < 6; i++)
                        {
                            if (shapeValues.Length > i)
                            {
                                values[start + i] = shapeValues[i];
                            }
                        }

                        // Nastran flags for non-custom sections
                        if (shapedProperty.ShapeB.IsNastranSection)
                        {
                            values[65] = 0;
                        }
                        else
                        {
                            values[65] = (int)shapedProperty.ShapeB.Orientation;
                        }
                    }

                    // For a non-tapered section whose slots 36 and 37 are both zero, slots 16 and
                    // 17 are copied into them. Example: values 0.2 and -0.1 in slots 16 and 17
                    // make slots 36 and 37 also 0.2 and -0.1.
                    if (!shapedProperty.Tapered && values[36].IsZero() && values[37].IsZero())
                    {
                        values[36] = values[16];
                        values[37] = values[17];
                    }
                }

                femProp.vpval = values;

                // Flags
                var flags = GetPropertyFlags(prop);
                var femflags = new int[flags.Length];

                // A -1 from GetPropertyFlags keeps Femap's stored flag at that position. Example:
                // a beam gives [-1, t, -1, -1], so only the second flag becomes the shape type t.
                for (int i = 0; i < flags.Length; i++)
                {
                    if (flags[i] != -1)
                    {
                        femflags[i] = flags[i];
                    }
                    else
                    {
                        femflags[i] = femProp.vflagI[i];
                    }
                }
                
                femProp.vflagI = femflags;

                femProp.Put(prop.Id);
                RefreshView();
                return true;
                
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
        }

        /// <summary>
        /// Put Femap property
        /// </summary>
        public bool PutProp(ModelInterface.Property.IProperty prop)
        {

            try
            {
                // The prop should always have a valid id to be updated!
                if (prop.Id < 1) return false;

                var femProp = _femap.feProp;

                // Show error case cannot read femap property
                if (femProp.Get(prop.Id) != zReturnCode.FE_OK)
                {
                    throw new Exception(SharedResources.Properties.Resources.Section_FailedToReadProps);
                }

                femProp.title = prop.Title;
                femProp.matlID = prop.Material.Id;
                femProp.Put(prop.Id);
                RefreshView();

                return true;

            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
        }
        
        /// <summary>
        /// Automatically adds related entities such as labels to the group
        /// </summary>
        public bool GroupAddRelatedEntities(int groupId, int[] elements)
        {
            try
            {
                var set = _femap.feSet;
                set.AddArray(elements.Length, elements);

                var femapGroup = _femap.feGroup;
                // add in the niew or old grouo
                if (femapGroup.Get(groupId) != zReturnCode.FE_OK)
                {
                    femapGroup.SetAdd(zDataType.FT_ELEM, set.ID);
                }

                // select the relationships so that they can be added too
                femapGroup.SelectMesh(set.ID);

                // Add curves
                set.AddAll(zDataType.FT_SURFACE);
                set.AddAll(zDataType.FT_CURVE);
                set.AddAll(zDataType.FT_POINT);
                set.AddAll(zDataType.FT_SURF_LOAD);
                set.AddAll(zDataType.FT_LOAD_DIR);

                set.AddAll(zDataType.FT_LOAD_DEFINITION);
                set.AddAll(zDataType.FT_GEOM_LOAD);

                set.AddAll(zDataType.FT_BC_DEFINITION);
                set.AddAll(zDataType.FT_BEQ);
                set.AddAll(zDataType.FT_BCO_GEOM);
                set.AddAll(zDataType.FT_BC_DIR);
                set.AddAll(zDataType.FT_CSYS);

                // Add Labels
                femapGroup.SetAddOpt(zDataType.FT_SURFACE, set.ID, 1);
                femapGroup.SetAddOpt(zDataType.FT_CURVE, set.ID, 1);
                femapGroup.SetAddOpt(zDataType.FT_POINT, set.ID, 1);

                // Each RangeAdd covers IDs 1 through 1,000,000,000 for one rule type, so the group
                // takes loads, constraints, connections, contacts and coordinate systems by rule
                // over that whole span.
                femapGroup.RangeAdd(zGroupDefinitionType.FGD_LOAD_BYCURVE, 1, 1000000000, 1, 1);
                femapGroup.RangeAdd(zGroupDefinitionType.FGD_LOAD_BYPOINT, 1, 1000000000, 1, 1);
                femapGroup.RangeAdd(zGroupDefinitionType.FGD_LOAD_BYSURFACE, 1, 1000000000, 1, 1);
                femapGroup.RangeAdd(zGroupDefinitionType.FGD_LOAD_BYREGION, 1, 1000000000, 1, 1);

                femapGroup.RangeAdd(zGroupDefinitionType.FGD_BCO_BYCURVE, 1, 1000000000, 1, 1);
                femapGroup.RangeAdd(zGroupDefinitionType.FGD_BCO_BYPOINT, 1, 1000000000, 1, 1);
                femapGroup.RangeAdd(zGroupDefinitionType.FGD_BCO_BYSURFACE, 1, 1000000000, 1, 1);

                femapGroup.RangeAdd(zGroupDefinitionType.FGD_CONNECTION_ID, 1, 1000000000, 1, 1);
                femapGroup.RangeAdd(zGroupDefinitionType.FGD_CONNECTIONPROP_ID, 1, 1000000000, 1, 1);

                femapGroup.RangeAdd(zGroupDefinitionType.FGD_CONTACT_ONCONNECTION, 1, 1000000000, 1, 1);
                femapGroup.RangeAdd(zGroupDefinitionType.FGD_CONTACT_BYSURFACE, 1, 1000000000, 1, 1);
                femapGroup.RangeAdd(zGroupDefinitionType.FGD_CONTACT_BYPROP, 1, 1000000000, 1, 1);
                femapGroup.RangeAdd(zGroupDefinitionType.FGD_CONTACT_BYNODE, 1, 1000000000, 1, 1);
                femapGroup.RangeAdd(zGroupDefinitionType.FGD_CONTACT_BYELEM, 1, 1000000000, 1, 1);
                femapGroup.RangeAdd(zGroupDefinitionType.FGD_CONTACT_BYLAYER, 1, 1000000000, 1, 1);
                femapGroup.RangeAdd(zGroupDefinitionType.FGD_CONTACT_BYCURVE, 1, 1000000000, 1, 1);

                femapGroup.RangeAdd(zGroupDefinitionType.FGD_CSYS_ID, 1, 1000000000, 1, 1);

                femapGroup.Put(groupId);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Form a new output vector and overwrites it if it already exists
        /// </summary>
        public bool SetOutputVector(ref int outputSetId, string outputSetTitle, int vectorId, string vectorName, int[] elementIDs, double[] values, bool isElementalType)
        {
            try
            {
                if (vectorId < 1)
                {
                    return false;
                }


                // load the outputset
                var femapOutputSet = _femap.feOutputSet;
                if (outputSetId < 1)
                {
                    outputSetId = femapOutputSet.NextEmptyID();
                    femapOutputSet.title = outputSetTitle;
                    femapOutputSet.Put(outputSetId);
                }

                if (femapOutputSet.Get(outputSetId) != zReturnCode.FE_OK)
                {
                    return false;
                }

                // put the data in the vector
                return PutVector(outputSetId, vectorId, vectorName, elementIDs, values, isElementalType);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
        }

        /// <summary>
        /// Same as SetOutputVector, but always targets the manager's working output set and never
        /// creates a set.
        /// </summary>
        public bool SetOutputVectorToWorkingOutputSet(int vectorId, string vectorName, int[] elementIDs, double[] values, bool isElementalType)
        {
            try
            {
                if (vectorId < 1)
                {
                    return false;
                }

                // load the outputset
                var femapOutputSet = _femap.feOutputSet;
                var outputSetId = _femapManager.GetWorkingOutputSetId();

                if (femapOutputSet.Get(outputSetId) != zReturnCode.FE_OK)
                {
                    return false;
                }

                // put the data in the vector
                return PutVector(outputSetId, vectorId, vectorName, elementIDs, values, isElementalType);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
        }

        /// <summary>
        /// Delegates to the result processor: an elemental vector when isElementalType is set,
        /// otherwise a nodal one, in which case elementIDs are passed as node IDs. The view is
        /// redrawn either way, and the processor's result is returned.
        /// </summary>
        private bool PutVector(int outputSetId, int vectorId, string vectorName, int[] elementIDs, double[] values, bool isElementalType)
        {
            var returnCode = isElementalType
                ? _resultProcessor.CreateElementalVector(outputSetId, vectorId, vectorName, elementIDs, values)
                : _resultProcessor.CreateNodalVector(outputSetId, vectorId, vectorName, elementIDs, values);

            RefreshView();
            return returnCode;
        }

        /// <summary>
        /// Like SetOutputVector, but always builds a nodal vector that also carries the force
        /// direction and per-node x, y and z components. No redraw is done here.
        /// </summary>
        public bool SetNodalOutputVector(ref int setId, string outputSetTitle, int vectorId, string vectorName,
            int[] nodeIds, double[] values, ForceDirection forceDirection, double[] valueX, double[] valueY,
            double[] valueZ)
        {
            try
            {
                if (vectorId < 1)
                {
                    return false;
                }

                // load the outputset
                var femapOutputSet = _femap.feOutputSet;
                if (setId < 1)
                {
                    setId = femapOutputSet.NextEmptyID();
                    femapOutputSet.title = outputSetTitle;
                    femapOutputSet.Put(setId);
                }

                if (femapOutputSet.Get(setId) != zReturnCode.FE_OK)
                {
                    return false;
                }

                // put the data in the vector
                return _resultProcessor.CreateNodalVector(setId, vectorId, vectorName, nodeIds, values, forceDirection,
                    valueX,
                    valueY, valueZ); 
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
        }

        /// <summary>
        /// Nodal vector with components written into the working output set. A missing working set
        /// gives false.
        /// </summary>
        public bool SetNodalOutputVectorToWorkingOutputSet(int vectorId, string vectorName,
            int[] nodeIds, double[] values,  ForceDirection forceDirection, double[] valueX, double[] valueY,
            double[] valueZ)
        {
            try
            {
                if (vectorId < 1)
                {
                    return false;
                }

                // load the outputset
                var femapOutputSet = _femap.feOutputSet;
                var outputSetId = _femapManager.GetWorkingOutputSetId();


                if (femapOutputSet.Get(outputSetId) != zReturnCode.FE_OK)
                {
                    return false;
                }

                // put the data in the vector
                return _resultProcessor.CreateNodalVector(outputSetId, vectorId, vectorName, nodeIds, values,
                    forceDirection, valueX,
                    valueY, valueZ);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
        }

        /// <summary>
        /// color is cast to zMessageColor, so callers pass Femap message colour codes as integers.
        /// </summary>
        public bool PrintMessage(string message, int color)
        {

            try
            {
                _femap.feAppMessage((zMessageColor)color, message);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }

            return true;

        }

        /// <summary>
        /// Draw lines above a certain property and creates a surface based in the lines boundary
        /// </summary>
        public bool CreateSurfaceFromLines(List<double> startPoints, List<double> endPoints)
        {
            if (startPoints.Count == endPoints.Count)
            {
                var numberOfLines = startPoints.Count / 3;
                var lines = new ILine[numberOfLines];
                for (var i = 0; i < numberOfLines; i++)
                {
                    var startPoint = new[] {(double)startPoints[3 * i], startPoints[3 * i + 1], startPoints[3 * i + 2]}.ToArray();
                    var endPoint = new[] {(double)endPoints[3 * i], endPoints[3 * i + 1], endPoints[3 * i + 2]}.ToArray();
                    lines[i] = new Line
                    {
                        Start = new Location(startPoint),
                        End = new Location(endPoint)
                    };
                }

                return CreateSurfaceFromLines(lines, true) > 0;
            }
            return false;
        }

        /// <summary>
        /// Creates a surface based on the boundary of a set of lines. Already creates the property and material based on the parameters
        /// </summary>
        /// <param name="lines">List of lines, each Point must have x, y and z </param>
        /// <param name="isBoundary"> If it is to have surface as a boundary or not</param>
        /// <returns>A femap solid entity with all that was created within the method</returns>
        public int CreateSurfaceFromLines(IEnumerable<ILine> lines, bool isBoundary = true)
        {
            if (lines != null)
            {
                var currentCurves = _femap.feSet;
                currentCurves.AddAll(zDataType.FT_CURVE);

                foreach (var line in lines)
                {
                    _femap.feLinePoints(false, line.Start.Xyz, line.End.Xyz, false);
                }

                var setCurves = _femap.feSet;
                setCurves.AddAll(zDataType.FT_CURVE);
                setCurves.RemoveSet(currentCurves.ID);

                var currentBoundary = _femap.feSet;
                currentBoundary.AddAll(zDataType.FT_BOUNDARY);

                // Only the curves drawn by this call are passed, because pre-existing curves were
                // subtracted above.
                var returnCode = _femap.feBoundaryFromCurves(setCurves.ID);

                var newBoundary = _femap.feSet;
                newBoundary.AddAll(zDataType.FT_BOUNDARY);
                newBoundary.RemoveSet(currentBoundary.ID);
                var createdBoundaryId = newBoundary.First();

                if (!isBoundary)
                {
                    var presentSurface = _femap.feSet;
                    presentSurface.AddAll(zDataType.FT_SOLID);
                    // Converts the new boundary into a surface. The new solid is found by the same
                    // before-and-after difference.
                    returnCode = _femap.feSurfaceConvert(newBoundary.ID, true);
                    var setSurface = _femap.feSet;
                    setSurface.AddAll(zDataType.FT_SOLID);
                    setSurface.RemoveSet(presentSurface.ID);
                    createdBoundaryId = setSurface.First();
                }

                return returnCode == zReturnCode.FE_OK ? createdBoundaryId : -1;
            }

            return -1;
        }

        /// <summary>
        /// Creates a surface based on either triangle or rectangle shape by its corners
        /// </summary>
        /// <param name="points"> How many corners it has, must be either 3 or 4</param>
        public int CreateSurface(List<double[]> points)
        {
            try
            {
                if (points.Count != 3 && points.Count != 4) return -1;
                var presentSurface = _femap.feSet;
                presentSurface.AddAll(zDataType.FT_SOLID);

                if (points.Count == 4)
                    _femap.feSurfaceCorners(true, points[0], points[1], points[2], points[3]);
                if (points.Count == 3) _femap.feSurfaceCorners(false, points[0], points[1], points[2], points[0]);

                var setSurface = _femap.feSet;
                setSurface.AddAll(zDataType.FT_SOLID);
                setSurface.RemoveSet(presentSurface.ID);
                return setSurface.First();
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return -1;
            }
        }

        /// <summary>
        /// Joins the given surfaces into one non-manifold solid. Returns the surviving solid's ID
        /// (titled when a title is given), 0 when the survivor cannot be determined, and -1 on null
        /// input, a failed Femap call or an exception.
        /// </summary>
        public int CreateNonMainfold(IEnumerable<int> surfaceIds, double tolerance = 0.0001, bool intermediatCheck = false, string title = null)
        {
            try
            {
                if (surfaceIds == null)
                    return -1;
                var presentSurface = _femap.feSet;
                var nextSurfaceId = zDataType.FT_SOLID;
                presentSurface.AddAll(nextSurfaceId);
                
                var surfaceIdsList = _femap.feSet;
                var surfaceIdsArray = surfaceIds as int[] ?? surfaceIds.ToArray();
                var surfaceIdsValues = surfaceIdsArray.ToArray();
                surfaceIdsList.AddArray(surfaceIdsValues.Length, surfaceIdsValues);
                
                var nmAddResult = _femap.feSurfaceNonManifoldAdd3(surfaceIdsList.ID, tolerance, intermediatCheck);
                if (nmAddResult == zReturnCode.FE_OK)
                {
                    var setSurface = _femap.feSet;
                    setSurface.AddAll(nextSurfaceId);
                    // Removing the solids that still exist leaves presentSurface holding only the
                    // solids that disappeared during the join.
                    presentSurface.RemoveSet(setSurface.ID);
                    var setSurfaces = 0;
                    object ret = null;
                    presentSurface.GetArray(out setSurfaces, out ret);
                    if (ret is int[] setIds)
                    {
                        var setIdsHash = new HashSet<int>(setIds);
                        // The input IDs that did not disappear are the candidates. Example: input
                        // [5, 6, 7] where 6 and 7 were absorbed leaves [5], which is returned. Any
                        // other count yields 0.
                        var toAdd = surfaceIdsArray.Where(i => !setIdsHash.Contains(i)).ToArray();

                        //Here We added a check to see if the number of missing surfaces is 1,
                        //if is bigger than 1 then a problem had happened while adding 
                        if (toAdd.Length == 1)
                        {
                            var targetSurface = toAdd.First();
                            if (!string.IsNullOrEmpty(title))
                            {
                                var femapSolid = _femap.feSolid;
                                femapSolid.Get(targetSurface);
                                // Titles longer than 79 characters are cut to 75 and followed by
                                // "...". So an 80-character title is stored as 78 characters.
                                femapSolid.title = title.Length > 79 ? title.Substring(0, 75) + "..." : title;
                                femapSolid.Put(femapSolid.ID);
                            }
                            return targetSurface;
                        }
                    }
                    return 0;
                }
                else
                {
                    return -1;
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return -1;
            }
        }

        /// <summary>
        /// Creates one surface per corner list. The first list that has neither three nor four
        /// points returns false, but surfaces from earlier lists have already been created by then.
        /// Returns true once all lists are processed.
        /// </summary>
        public bool CreateSurfaceAndStitch(List<List<double[]>> surfaces)
        {
            try
            {
                var presentSurface = _femap.feSet;
                presentSurface.AddAll(zDataType.FT_SURFACE);
                foreach (var points in surfaces)
                {
                    if (points.Count != 3 && points.Count != 4) return false;

                    if (points.Count == 4)
                        _femap.feSurfaceCorners(true, points[0], points[1], points[2], points[3]);
                    if (points.Count == 3) _femap.feSurfaceCorners(false, points[0], points[1], points[2], points[0]);
                }

                var setSurface = _femap.feSet;
                setSurface.AddAll(zDataType.FT_SURFACE);
                setSurface.RemoveSet(presentSurface.ID);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Creates a surface while also defining its property by its id
        /// </summary>
        /// <param name="points">Corners of the rectangle surface,  must be 3 or 4</param>
        /// <param name="propertyId"> Id of the property associated with the Surface </param>
        public int CreateSurface(List<double[]> points, int propertyId)
        {
            try
            {
                var presentSurface = _femap.feSet;
                presentSurface.AddAll(zDataType.FT_SURFACE);

                if (points.Count != 3 && points.Count != 4) return 0;

                if (points.Count == 4)
                    _femap.feSurfaceCorners(true, points[0], points[1], points[2], points[3]);
                if (points.Count == 3) _femap.feSurfaceCorners(false, points[0], points[1], points[2], points[0]);

                var setSurface = _femap.feSet;
                setSurface.AddAll(zDataType.FT_SURFACE);
                setSurface.RemoveSet(presentSurface.ID);

                _femap.feMeshAttrSurface(setSurface.ID, propertyId, 0.0);

                return setSurface.First();
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return 0;
            }
        }

        /// <summary>
        /// Creates a closed chain of curves through a given set of points 
        /// </summary>
        /// <param name="points">Points of the curves, relative to the center</param>
        /// <param name="center">Offset added to every point</param>
        public int CreateCurvesByPoints(List<double[]> points, double[] center)
        {
            try
            {
                var presentPoints = _femap.feSet;
                presentPoints.AddAll(zDataType.FT_POINT);
                
                var pointIds = new List<int>();

                for (int i = 0; i < points.Count; i++)
                {
                    var point = _femap.fePoint;
                    // Each point object picks the next free ID before Put, so points are numbered
                    // in input order.
                    point.ID = point.NextEmptyID();
                    point.x = points[i][0] + center[0];
                    point.y = points[i][1] + center[1];
                    point.z = points[i][2] + center[2];

                    var id = point.ID;
                    point.Put(point.ID);
                    pointIds.Add(id);

                }

                for (int i = 0; i < pointIds.Count - 1; i++)
                {
                    var curve = _femap.feCurve;
                    curve.Point1 = pointIds[i];
                    curve.Point2 = pointIds[i+1];
                    curve.Put(curve.NextEmptyID());

                }

                var lastCurve = _femap.feCurve;
                lastCurve.Point1 = pointIds[pointIds.Count - 1];
                lastCurve.Point2 = pointIds[0];
                lastCurve.Put(lastCurve.NextEmptyID());

                _femap.feAppStatusRedraw();
                return 0;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return 0;
            }
        }

        /// <summary>
        /// Locks the application and its drawing while the surfaces are created and stitched with a
        /// 1e-6 tolerance. The finally block releases both locks on every path. Corner lists that
        /// are not three or four long are skipped without error.
        /// </summary>
        public bool CreateStitchedSurface(List<List<double[]>> points)
        {
            _femap.feAppLock();
            _femap.feAppLockDraw();
            try
            {
                var presentSurface = _femap.feSet;
                presentSurface.AddAll(zDataType.FT_SURFACE);

                foreach (var pointList in points)
                {
                    if (pointList.Count == 4)
                        _femap.feSurfaceCorners(true, pointList[0], pointList[1], pointList[2], pointList[3]);
                    if (pointList.Count == 3) _femap.feSurfaceCorners(false, pointList[0], pointList[1], pointList[2], pointList[0]);
                }

                var setSurface = _femap.feSet;
                setSurface.AddAll(zDataType.FT_SURFACE);
                setSurface.RemoveSet(presentSurface.ID);
                _femap.feSolidStitch(setSurface.ID, 0.000001);



                return true;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
            finally
            {
                _femap.feAppUnlock();
                _femap.feAppUnlockDraw();
            }
        }

        /// <summary>
        ///  Draws a cylindrical surface by points
        /// </summary>
        public bool CreateCylindricalSurface(double height, double[] workplaneX, double[] workplaneY, double[] workplaneZ,
            double[] center, double outterRadius)
        {
            try
            {
                _femap.set_Info_WorkplaneOrigin(0, center[0]);
                _femap.set_Info_WorkplaneOrigin(1, center[1]);
                _femap.set_Info_WorkplaneOrigin(2, center[2]);

                _femap.set_Info_WorkplaneX(0, workplaneZ[0]);
                _femap.set_Info_WorkplaneX(1, workplaneZ[1]);
                _femap.set_Info_WorkplaneX(2, workplaneZ[2]);

                _femap.set_Info_WorkplaneY(0, workplaneY[0]);
                _femap.set_Info_WorkplaneY(1, workplaneY[1]);
                _femap.set_Info_WorkplaneY(2, workplaneY[2]);

                _femap.set_Info_WorkplaneZ(0, workplaneX[0]);
                _femap.set_Info_WorkplaneZ(1, workplaneX[1]);
                _femap.set_Info_WorkplaneZ(2, workplaneX[2]);

                // Z = X * Y (Cross Product)
                var crossProduct = new double[]{workplaneZ[1]* workplaneY[2] - workplaneZ[2] * workplaneY[1], workplaneZ[2] * workplaneY[0] - workplaneZ[0]* workplaneY[2],
                                workplaneZ[0] * workplaneY[1] - workplaneZ[1]* workplaneY[0]};
                var test = Math.Acos((workplaneX[0] * crossProduct[0] + workplaneX[1] * crossProduct[1] + workplaneX[2] * crossProduct[2]) /
                    (Math.Sqrt(workplaneX[0] * workplaneX[0] + workplaneX[1] * workplaneX[1] + workplaneX[2] * workplaneX[2]) * Math.Sqrt(
                         crossProduct[0] * crossProduct[0] + crossProduct[1] * crossProduct[1] + crossProduct[2] * crossProduct[2]))) *
                      180/Math.PI;

                _femap.feSolidPrimitive(0, //primtype
                2, //cylinder
                test < 90, //positive
                new[] { 0.0, 0.0 }, // rns
                new[] { outterRadius, 0.0, height }, //vals
                "test");



            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Certifies that the new surfaces will work as a Solid so that its volume can be evaluated, also alters the property that works with the new shape
        /// </summary>
        /// <param name="propertyId"> Property associated with the new shape</param>
        /// <param name="createdSurfacesIds"> Surfaces created that originate the shape</param>
        /// <param name="description"> Description of the shape that will be attributed to the new shapes</param>
        public bool CreateNewShapeForProperty(int propertyId, List<int> createdSurfacesIds, string description, bool positiveOrientation)
        {
            try
            {
                // Get the surfaces before
                var setSurface = _femap.feSet;
                setSurface.AddAll(zDataType.FT_SURFACE);

                // Add the created ones
                var newSurface = _femap.feSet;
                newSurface.AddArray(createdSurfacesIds.Count, createdSurfacesIds.ToArray());

                // Get the Solids before
                var presentSolid = _femap.feSet;
                presentSolid.AddAll(zDataType.FT_SOLID);

                Set resultSurfaceSet;
                
                // Below Femap version 1200 the result is every surface that did not exist before
                // the stitch. From 1200 on it is the intersection of all current surfaces with the
                // given IDs.
                if (_femapManager.GetVersion() < 1200)
                {
                    // Stich Surfaces to Create Solid
                    _femap.feSolidStitch(newSurface.ID, 0);

                    resultSurfaceSet = _femap.feSet;
                    resultSurfaceSet.AddAll(zDataType.FT_SURFACE);
                    resultSurfaceSet.RemoveSet(setSurface.ID);
                }
                else
                {
                    _femap.feSolidStitch(newSurface.ID, 0);

                    resultSurfaceSet = _femap.feSet;
                    resultSurfaceSet.AddAll(zDataType.FT_SURFACE);
                    resultSurfaceSet.RemoveNotCommon(newSurface.ID);
                }

                resultSurfaceSet.GetArray(out var noSurfaces, out var ret);
                var resultSurfaceIds = noSurfaces == 0 ? new int[0] : (int[])ret;
                

                // Error case: The stitching resulted in more than one surface
                if (resultSurfaceIds.Length != 1) return false;
                var firstSurfaceId = resultSurfaceIds[0];
                if (firstSurfaceId == 0) return false;
                // Get the present property
                var femProp = _femap.feProp;
                femProp.Get(propertyId);

                // Diferentiate the created solid
                var solidSet = _femap.feSet;
                solidSet.AddAll(zDataType.FT_SOLID);
                solidSet.RemoveSet(presentSolid.ID);
                solidSet.GetArray(out var noSolids, out ret);
                var resultSolidIds = noSolids == 0 ? new int[0] : (int[])ret;

                foreach (var solidId in resultSolidIds)
                {
                    var femSolid = _femap.feSolid;
                    femSolid.Get(solidId);
                    // Example title: property 12 named "Deck" with description "Cut A" gives "Prop
                    // 12..Deck - Cut A".
                    femSolid.title = string.Format("Prop {0}..{1} - {2}", propertyId, femProp.title, description);
                    femSolid.Put(solidId);
                }

                // The sign of the start direction follows positiveOrientation: +X or -X.
                var startDirection = positiveOrientation ? new[] { 1.0, 0.0, 0.0 } : new[] { -1.0, 0.0, 0.0 };

                // Creating the general shape
                var retCode = femProp.ComputeGeneralShape(
                    firstSurfaceId, // Id of the surface with the General Cross Section 
                    startDirection, // To be used to determine the start of the shape, indicates the coord that will be X
                        
                    // Offset of the shape 
                    zShapeOrient.FSOR_RIGHT,

                    zShapeEvaluator.FSEV_ORIG, // To use Femap's code to evaluate the part
                    true,  // To update in Femap
                    true, // Force the update
                    false // Only updates the section data
                );

                // Updates Femap Property
                femProp.Put(propertyId);
                return retCode == zReturnCode.FE_OK;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
        }

        /// <summary>
        /// Draws a circle by 3 of its points "proper way is to put the middle point of it in both center and pt1 fields"
        /// </summary>
        /// <param name="center">Center of the circle</param>
        /// <param name="pt1">Point on the initial slice of the circle</param>
        /// <param name="pt2">Point on the end of the slice</param>
        public bool DrawCircle(double[] center, double[] pt1, double[] pt2)
        {
            try
            {
                var retCode = _femap.feCircleCenterPoints(center, pt1, pt2, false);
                return retCode == zReturnCode.FE_OK;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
        }

        /// <summary>
        /// Draws the circle, finds its new curves by snapshot difference, and extrudes exactly
        /// those curves by length along direction. A failed circle returns false before any
        /// extrusion.
        /// </summary>
        public bool DrawTube(double[] center, double[] pt1, double[] pt2, double[] direction, double length)
        {
            try
            {
                var curveSet = _femap.feSet;
                curveSet.AddAll(zDataType.FT_CURVE);
                var retCodeCircle = _femap.feCircleCenterPoints(center, pt1, pt2, false);
                if (retCodeCircle != zReturnCode.FE_OK) return false;
                var setAfter = _femap.feSet;
                setAfter.AddAll(zDataType.FT_CURVE);
                setAfter.RemoveSet(curveSet.ID);
                var retCode = _femap.feSurfaceExtrude(setAfter.ID, length, direction);
                return retCode == zReturnCode.FE_OK;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
        }

        /// <summary>
        /// Same as the bool overload, but records surface creation with feTrackData and returns the
        /// new surface IDs. An empty array means failure or no surfaces were created.
        /// </summary>
        public int[] DrawTube(double[] center, double[] pt1, double[] pt2, double[] direction, double length, int propertyId)
        {
            try
            {
                var curveSet = _femap.feSet;
                curveSet.AddAll(zDataType.FT_CURVE);
                var retCodeCircle = _femap.feCircleCenterPoints(center, pt1, pt2, false);
                if (retCodeCircle != zReturnCode.FE_OK) return new int[0];
                var setAfter = _femap.feSet;
                setAfter.AddAll(zDataType.FT_CURVE);
                setAfter.RemoveSet(curveSet.ID);
                var tracker = _femap.feTrackData;
                tracker.Start(zDataType.FT_SURFACE);
                _femap.feSurfaceExtrude(setAfter.ID, length, direction);
                var set = _femap.feSet;
                tracker.Created(zDataType.FT_SURFACE, set.ID, true);
                set.GetArray(out var ct, out object ids);
                return ct == 0 ? new int[0] : (int[])ids;

            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return new int[0];
            }
        }

        /// <summary>
        /// Copy the material from one place to another, creates a copy on the new location and alters the yield stress
        /// </summary>

        public bool CopyMaterial(int id, int destinationId, double yieldStress)
        {
            try
            {
                var matl = _femap.feMatl;
                matl.Get(id);
                var yieldValue = matl[85];
                matl[85] = yieldStress;
                return matl.Put(destinationId) == zReturnCode.FE_OK;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
        }

        /// <summary>
        /// Copies property id to destinationId with materialId assigned, leaving the source record
        /// unchanged unless the IDs coincide. Returns whether the Put succeeded.
        /// </summary>
        public bool CopyProperty(int id, int destinationId, int materialId)
        {
            try
            {
                var prop = _femap.feProp;
                prop.Get(id);
                prop.matlID = materialId;
                return prop.Put(destinationId) == zReturnCode.FE_OK;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
        }

        /// <summary>
        /// Always creates a new property under the next free ID with the given material, title and
        /// type, where type is cast to zElementType. The new ID is returned through the ref.
        /// </summary>
        public bool CreateProperty(ref int id, int materialId, string title, int type)
        {
            try
            {
                var property = _femap.feProp;
                property.Last();
                property.ID = property.NextEmptyID();
                property.matlID = materialId;
                property.title = title;
                property.type = (zElementType)type;
                property.Put(property.ID);

                id = property.ID;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Update elements with the given property
        /// </summary>
        public bool UpdateElementsProperties(int[] elementIds, int propertyId)
        {
            try
            {
                var set = _femap.feSet;
                set.AddArray(elementIds.Length, elementIds);
                
                return _femap.feModifyElemPropID(set.ID, propertyId) == zReturnCode.FE_OK;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
        }

        /// <summary>
        /// Loads one temporary graphics entity with four corner points and selects it for display.
        /// Columns 1 to 4 of coords hold the corners, column 0 stays zero, and the index table
        /// refers to the corners by those column numbers.
        /// </summary>
        public bool DrawRectangle(double[] point1, double[] point2, double[] point3, double[] point4)
        {
            try
            {
                var coords = new double[3, 5];
                var indexes = new int[4, 1];

                coords[0, 1] = point1[0];
                coords[1, 1] = point1[1];
                coords[2, 1] = point1[2];
                coords[0, 2] = point2[0];
                coords[1, 2] = point2[1];
                coords[2, 2] = point2[2];
                coords[0, 3] = point3[0];
                coords[1, 3] = point3[1];
                coords[2, 3] = point3[2];
                coords[0, 4] = point4[0];
                coords[1, 4] = point4[1];
                coords[2, 4] = point4[2];

                indexes[0, 0] = 1;
                indexes[1, 0] = 2;
                indexes[2, 0] = 3;
                indexes[3, 0] = 4;

                _femap.feGFXLoad(1, 5, coords, 1, indexes, zColor.FCL_RED, zColor.FCL_ORANGE,
                    zGFXPointSymbol.GPS_DIAMOND);
                _femap.feGFXSelect(1, true, true);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Clears every existing graphic arrow, then puts one arrow per length value. xyz and dxyz
        /// are passed straight through, with ArrowColor mapped by ConvertColor, and the arrow set
        /// is selected for display. Failed codes are logged, and only the selection code decides
        /// the result.
        /// </summary>
        public bool DrawArrows(double[] xyz, double[] dxyz, double[] lengths, ArrowColor[] colors)
        {
            try
            {
                var arrow = _femap.feGFXArrow;
                arrow.DeleteAll(true, -1);

                var arrowSets = lengths.Length;
                var otherSystems = Enumerable.Repeat(0, lengths.Length).ToArray();
                var nodeIds = Enumerable.Repeat(0, lengths.Length).ToArray();
                var type = Enumerable.Repeat(0, lengths.Length).ToArray();
                var indexes = Enumerable.Range(1, lengths.Length).ToArray();
                var colorsTranslated = colors.Select(ConvertColor).ToArray();

                var returnCode = arrow.PutAllArray(arrowSets, indexes, xyz, dxyz, lengths, otherSystems, nodeIds, colorsTranslated, type);
                if (returnCode != zReturnCode.FE_OK)
                {
                    Logger.Log("FemapEntityWriter DrawArrows PutAllArray return code: " + returnCode);
                }
                returnCode = _femap.feGFXSelect(arrow.setID, true, true);
                if (returnCode != zReturnCode.FE_OK)
                {
                    Logger.Log("FemapEntityWriter DrawArrows feGFXSelect return code: " + returnCode);
                }
                return returnCode == zReturnCode.FE_OK;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
        }

        /// <summary>
        /// Clears every existing graphic quad, then packs each quad's four corners into one flat
        /// array, twelve numbers per quad. The quad count comes from corners1Coordinates.Count / 3,
        /// so the other three lists need at least as many values. The quads are put with fixed
        /// type, colour and display settings and then selected.
        /// </summary>
        public bool DrawQuads(IList<double> corners1Coordinates, IList<double> corners2Coordinates, IList<double> corners3Coordinates, IList<double> corners4Coordinates)
        {
            try
            {
                var quad = _femap.feGFXQuad4;
                quad.DeleteAll(true, -1);

                var coords = new List<double>();
                var quadSets = corners1Coordinates.Count / 3;

                for (int i = 0; i < quadSets; i++)
                {
                    coords.Add(corners1Coordinates[i*3]);
                    coords.Add(corners1Coordinates[i*3 + 1]);
                    coords.Add(corners1Coordinates[i*3 + 2]);

                    coords.Add(corners2Coordinates[i * 3]);
                    coords.Add(corners2Coordinates[i * 3 + 1]);
                    coords.Add(corners2Coordinates[i * 3 + 2]);

                    coords.Add(corners3Coordinates[i * 3]);
                    coords.Add(corners3Coordinates[i * 3 + 1]);
                    coords.Add(corners3Coordinates[i * 3 + 2]);

                    coords.Add(corners4Coordinates[i * 3]);
                    coords.Add(corners4Coordinates[i * 3 + 1]);
                    coords.Add(corners4Coordinates[i * 3 + 2]);
                }
            
                var indexes = Enumerable.Range(1, quadSets).ToArray();
                var types = Enumerable.Repeat(15, coords.Count).ToArray();
                var translucency = Enumerable.Repeat(0.0, coords.Count).ToArray();
                var useAttitudes = Enumerable.Repeat(true, coords.Count).ToArray();
                var meshTypes = Enumerable.Repeat(0, coords.Count).ToArray();
                var colorBacks = Enumerable.Repeat(122, coords.Count).ToArray();
                var colors = Enumerable.Repeat(122, coords.Count).ToArray();

                var returnCode = quad.PutAllArray(quadSets, indexes, coords.ToArray(), types, translucency, useAttitudes, meshTypes, colorBacks, colors);
                if (returnCode != zReturnCode.FE_OK)
                {
                    Logger.Log("FemapEntityWriter DrawQuads PutAllArray return code: " + returnCode);
                }
                returnCode = _femap.feGFXSelect(quad.setID, true, true);
                if (returnCode != zReturnCode.FE_OK)
                {
                    Logger.Log("FemapEntityWriter DrawQuads feGFXSelect return code: " + returnCode);
                }
                return returnCode == zReturnCode.FE_OK;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
        }

        /// <summary>
        /// Draws each entity as one temporary polygon of three or four points, all in the first
        /// entity's colour, or light blue when there is none. The graphics with ID 1 are cleared
        /// first. Example: a triangle then a quad give seven point columns and index columns
        /// [0,1,2,-1] and [3,4,5,6].
        /// </summary>
        public bool Draw(IEnumerable<DrawEntityInfo> dataInput)
        {
            try
            {
                if (dataInput == null)
                {
                    return false;
                }
                var data = dataInput.ToArray();
                var entities = data.Length;
                var nodes = data.Sum(d => d.Points.Count);
                var pointIndexCounter = 0;
                var quadIndexes = new int[4, entities];
                var quadData = new double[3, nodes];
                var color = (int)(data.FirstOrDefault()?.Color ?? FemColor.LightBlue);

                for (int i = 0; i < data.Length; i++)
                {
                    var pointsOfThisEntity = data[i];
                    // Unused corner slots stay -1, which marks a triangle. An entity with more
                    // than four points throws here, which is logged and returns false.
                    var pointIndexesForThisEntity = new[] { -1, -1, -1, -1 };
                    for (int j = 0; j < pointsOfThisEntity.Points.Count; j++)
                    {
                        var point = pointsOfThisEntity.Points[j];
                        pointIndexesForThisEntity[j] = pointIndexCounter;

                        for (int k = 0; k < 3; k++)
                        {
                            quadData[k, pointIndexCounter] = point[k];
                        }

                        pointIndexCounter++;
                    }

                    for (int j = 0; j < 4; j++)
                    {
                        quadIndexes[j, i] = pointIndexesForThisEntity[j];
                    }
                }
                // Clears graphics ID 1 right before loading new data under the same ID.
                DeleteGraphicObjects();

                var id = 1;
                var returnCode = _femap.feGFXLoad(id, nodes, quadData, entities, quadIndexes, (zColor)color, (zColor)color, zGFXPointSymbol.GPS_POINT);
                if (returnCode != zReturnCode.FE_OK)
                {
                    Logger.Log("FemapEntityWriter Draw feGFXLoad return code: " + returnCode);
                }
                returnCode = _femap.feGFXSelect(id, true, true);
                if (returnCode != zReturnCode.FE_OK)
                {
                    Logger.Log("FemapEntityWriter Draw feGFXSelect return code: " + returnCode);
                }
                return returnCode == zReturnCode.FE_OK;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
        }

        /// <summary>
        /// Any ArrowColor other than red, blue or green maps to 0.
        /// </summary>
        private static int ConvertColor(ArrowColor color)
        {
            switch (color)
            {
                case ArrowColor.Red:
                    return 4;
                case ArrowColor.Blue:
                    return 72;
                case ArrowColor.Green:
                    return 112;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Resets the temporary graphics and deletes graphics ID 1, the ID used by Draw.
        /// </summary>
        public bool DeleteGraphicObjects()
        {
            try
            {
                _femap.feGFXReset();
                return _femap.feGFXDelete(true, 1) == zReturnCode.FE_OK;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
        }

        /// <summary>
        /// Sets the mesh size on the surfaces first. If sizing fails, false is returned before any
        /// meshing is attempted.
        /// </summary>
        internal bool MeshSurfacesByAttributes(int[] surfacesIds, double meshSize)
        {
            try
            {
                var femSet = _femap.feSet;
                femSet.AddArray(surfacesIds.Length, surfacesIds);

                var meshSizeResult = _femap.feMeshSizeSurface(femSet.ID, true, meshSize, 0, 0.0, 0, 0.0, 0.0, false, 0.0, 0.0, false);
                if (meshSizeResult != zReturnCode.FE_OK) return false;

                var result = _femap.feMeshSurfaceByAttributes(femSet.ID);

                return result == zReturnCode.FE_OK;

            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
        }

        /// <summary>
        /// The ID is read from Femap's next-ID information before Put. Returns -1 on exception.
        /// </summary>
        public int PutPoint(double x, double y, double z)
        {
            try
            {
                var point = _femap.fePoint;
                var pointId = _femap.get_Info_NextID(zDataType.FT_POINT);
                point.x = x;
                point.y = y;
                point.z = z;
                point.Put(pointId);

                return pointId;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return -1;
            }
        }

        /// <summary>
        /// Reads the next free curve ID and then creates a line between two existing points, which
        /// is expected to take that ID. That curve is then read back, given the property and
        /// orientation vector, stored, and sized with the curve ID negated to address it alone.
        /// Returns the ID, or -1 on exception.
        /// </summary>
        public int PutCurve(int point1Id, int point2Id, int propertyId, double meshSize, double[] orientation)
        {
            try
            {
                var curveId = _femap.get_Info_NextID(zDataType.FT_CURVE);
                var femCurve = _femap.feCurve;
                _femap.feLinePointIDs(point1Id, point2Id, false);
                femCurve.Get(curveId);
                femCurve.attrPID = propertyId;
                femCurve.set_attrOrient(0, orientation[0]);
                femCurve.set_attrOrient(1, orientation[1]);
                femCurve.set_attrOrient(2, orientation[2]);
                femCurve.Put(curveId);

                _femap.feMeshSizeCurve(-curveId, 0, meshSize, 0, 0, 0, 0, 0, 0.0, 0, false);
                return curveId;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return -1;
            }
        }



        /// <summary>
        /// Creates a multiple surfaces based on either triangle or rectangle shape by its corners. It requires all surfaces to be the same shape (all rectangles or all triangle), 
        /// it will create the surfaces then return a set containing all the ids starting from the first and ending in the last created
        /// </summary>
        public IEnumerable<int> CreateMultipleSurfaces(IEnumerable<IDrawSurface> surfaces)
        {
            try
            {
                var surf = surfaces.ToArray();
                if (surf.Length == 0) return (-1).GetArray<int>();

                var present = _femap.feSet;
                present.AddAll(zDataType.FT_SOLID);

                var typeOfSurface = new List<bool>();
                var p1 = new List<double>();
                var p2 = new List<double>();
                var p3 = new List<double>();
                var p4 = new List<double>();
                foreach (var s in surf)
                {
                    if (s.Corners.Count < 3) continue;
                    var isRectangle = s.SurfaceType == DrawSurfaceType.Corner4;
                    typeOfSurface.Add(isRectangle);
                    p1.AddRange(s.Corners[0].Xyz);
                    p2.AddRange(s.Corners[1].Xyz);
                    p3.AddRange(s.Corners[2].Xyz);
                    // Triangles repeat their first corner as the fourth, so all four corner lists
                    // stay the same length.
                    if (!isRectangle)
                    {
                        p4.AddRange(s.Corners[0].Xyz);
                    }
                    else
                    {
                        p4.AddRange(s.Corners[3].Xyz);
                    }
                }

                if (typeOfSurface.Count == 0) return new[] { -1 };

                var returnCode = _femap.feSurfaceCornersMultiple(typeOfSurface.Count, typeOfSurface.ToArray(),
                    p1.ToArray(), p2.ToArray(), p3.ToArray(), p4.ToArray());

                if (returnCode != zReturnCode.FE_OK) return new[] { -1 };

                var setSurface = _femap.feSet;
                setSurface.AddAll(zDataType.FT_SOLID);
                setSurface.RemoveSet(present.ID);
                setSurface.GetArray(out var ct, out object ids);

                return ids != null ? (int[])ids : new[] { -1 };
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return new[] { -1 };
            }

        }

        /// <summary>
        /// Create the femap material and apply the shape against it, put and update the property for it
        /// </summary>
        /// <returns>-1 if some part of it fails, returns the property id otherwise</returns>
        public int CreateShapeProperty(string title, IShape shape, IMaterial material)
        {
            try
            {
                int id = -1;
                if (shape.DaltedorSectionType == DaltedorShapeType.Pyramid) return id;

                var result = CreateProperty(ref id, material.Id, title, (int)zElementType.FET_L_BEAM);

                if (result)
                {
                    var parameters = new FemBeamBaseParameters
                    {
                        ShapeA = shape,
                        SetOrientationFromModelForNastranShapes = shape.SetOrientationFromModelForNastranShapes
                    };

                    var femProp = new FemBeam(id, title, parameters, "")
                    {
                        Material = material
                    };

                    var result2 = UpdateProp(femProp);

                    if (result2 == true)
                    {
                        return id;
                    }
                }

                return -1;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return -1;
            }
        }

        /// <summary>
        /// type is cast to zLoadType, and entitiesIds, dof, values and functions are passed
        /// straight to AddArray for load set loadSetId.
        /// </summary>
        public bool PutLoadMesh(int loadSetId, int[] entitiesIds, int type, int[] dof, double[] values, int[] functions)
        {
            try
            {
                var loadMesh = _femap.feLoadMesh;
                loadMesh.setID = loadSetId;
                loadMesh.type = (zLoadType)type;
                loadMesh.AddArray(entitiesIds.Length, true, true, false, entitiesIds, dof, values, functions);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Assign the material to every given property
        /// </summary>
        public bool SetPropertiesMaterial(IEnumerable<int> propertiesIds, int materialId)
        {
            try
            {
                var prop = _femap.feProp;
                foreach (var propertyId in propertiesIds)
                {
                    prop.Get(propertyId);
                    prop.matlID = materialId;
                    prop.Put(propertyId);
                }

                return true;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
        }

        /// <summary>
        /// Compute the shape of the property and copy warping and offsets into it
        /// </summary>
        public bool EvaluateProperty(int propertyId, bool evaluateOnlyWarping, ref double warping, ref double yOffset, ref double zOffset)
        {
            try
            {
                var prop = _femap.feProp;
                prop.Get(propertyId);

                var evaluatedProp = _femap.feProp;
                evaluatedProp.Get(propertyId);

                if (evaluatedProp.ComputeShape(true, true, true) != zReturnCode.FE_OK)
                {
                    return false;
                }

                warping = evaluatedProp.get_pval(18);
                yOffset = evaluatedProp.get_pval(16);
                zOffset = evaluatedProp.get_pval(17);

                prop.set_pval(18, evaluatedProp.get_pval(18));

                if (!evaluateOnlyWarping)
                {
                    if (prop.get_pval(16).IsZero()) prop.set_pval(16, evaluatedProp.get_pval(16));
                    if (prop.get_pval(17).IsZero()) prop.set_pval(17, evaluatedProp.get_pval(17));
                    if (prop.get_pval(36).IsZero()) prop.set_pval(36, evaluatedProp.get_pval(36));
                    if (prop.get_pval(37).IsZero()) prop.set_pval(37, evaluatedProp.get_pval(37));
                }

                prop.Put(propertyId);
                return true;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
        }

        /// <summary>
        /// A non-OK code from Femap only opens a message box. The method still returns true unless
        /// an exception is thrown.
        /// </summary>
        public bool UpdateElementDirection(int[] elementIDs, double[] direction)
        {
            try
            {
                var set = _femap.feSet;
                set.AddArray(elementIDs.Length, elementIDs);

                var returnCode = _femap.feModifyElemReverse(set.ID, 3, direction);
                if (returnCode != zReturnCode.FE_OK)
                {
                    MessageBox.Show("");
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds a group with coordinate clipping between minVal and maxVal along coordClipDir, in
        /// coordinate system 0. A groupId of 0 or below takes the next free ID, returned through
        /// the ref.
        /// </summary>
        public bool PutClippingGroup(string title, double minVal, double maxVal, int coordClipDir, ref int groupId)
        {
            try
            {
                var femapGroup = _femap.feGroup;
                femapGroup.title = title;
                femapGroup.CoordClipCSys = 0;
                femapGroup.CoordClipOn = 1;
                femapGroup.CoordClipMode = 3;
                femapGroup.CoordClipMin = minVal;
                femapGroup.CoordClipMax = maxVal;
                femapGroup.CoordClipDir = coordClipDir;

                if (groupId <= 0)
                {
                    groupId = femapGroup.NextEmptyID();
                }

                femapGroup.Put(groupId);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds a rigid element with masterNodeId as the independent node. All six release flags
        /// of the master come from masterDof, or are true when it is null. Each node in nodes gets
        /// weight 1. Returns the element ID through the ref.
        /// </summary>
        public bool PutRigidElement(int masterNodeId, int[] nodes, ref int elemId, bool[] masterDof = null, bool[] slaveDof = null)
        {
            try
            {
                var elem = _femap.feElem;
                elem.type = zElementType.FET_L_RIGID;
                elem.topology = zTopologyType.FTO_RIGIDLIST;
                elem[0] = masterNodeId;

                for (int i = 0; i <= 5; i++)
                {
                    elem.set_release(0, i, masterDof != null ? masterDof[i] : true);
                }

                elem.RigidInterpolate = true;

                var faces = new int[nodes.Length];
                var weights = new double[nodes.Length];
                var dofs = new int[nodes.Length * 6];

                // Without slaveDof every node gets all six DOF flags set to 1. With it, each
                // node's single boolean is repeated across its six flags. Example: slaveDof [true,
                // false] gives 1,1,1,1,1,1,0,0,0,0,0,0.
                if (slaveDof == null)
                {
                    for (int i = 0; i < nodes.Length; i++)
                    {
                        weights[i] = 1.0;
                        for (int j = 0; j <= 5; j++)
                        {
                            dofs[i * 6 + j] = 1;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < nodes.Length; i++)
                    {
                        weights[i] = 1.0;
                        for (int j = 0; j <= 5; j++)
                        {
                            dofs[i * 6 + j] = Convert.ToInt32(slaveDof[i]);
                        }
                    }
                }

                elem.PutNodeList(0, nodes.Length, nodes, faces, weights, dofs);

                if (elemId <= 0)
                {
                    elemId = elem.NextEmptyID();
                }

                elem.Put(elemId);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds a point mass element on nodeId with property propId. An elementId of 0 or below
        /// takes the next free ID, returned through the ref.
        /// </summary>
        public bool PutMassElement(int propId, int nodeId, ref int elementId)
        {
            try
            {
                var elem = _femap.feElem;
                elem.Get(6);

                if (elementId <= 0)
                {
                    elementId = elem.NextEmptyID();
                }

                elem.topology = zTopologyType.FTO_POINT1;
                elem[0] = nodeId;
                elem.type = zElementType.FET_L_MASS;
                elem.propID = propId;
                elem.Put(elementId);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// The three mass components go into value slots 7, 11 and 12, the same leading slots as
        /// the mass entries in MassValuesIndexes. A massPropId of 0 or below takes the next free
        /// ID.
        /// </summary>
        public bool PutMassProp(string title, double massX, double massY, double massZ, ref int massPropId)
        {
            try
            {
                var prop = _femap.feProp;

                if (massPropId <= 0)
                {
                    massPropId = prop.NextEmptyID();
                }

                prop.type = zElementType.FET_L_MASS;
                prop.title = title;
                prop.set_pval(7, massX);
                prop.set_pval(11, massY);
                prop.set_pval(12, massZ);
                prop.Put(massPropId);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// xyz is assigned as the node position. A nodeId of 0 or below takes the next free ID,
        /// returned through the ref.
        /// </summary>
        public bool PutNode(double[] xyz, ref int nodeId)
        {
            try
            {
                var node = _femap.feNode;

                if (nodeId <= 0)
                {
                    nodeId = node.NextEmptyID();
                }

                node.xyz = xyz;
                node.Put(nodeId);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Create a plate property with the given thickness, returns 0 if it fails
        /// </summary>
        public int CreatePlateProperty(string title, int materialId, double thickness)
        {
            try
            {
                var prop = _femap.feProp;
                prop.Last();
                var propId = prop.ID + 1;

                prop.matlID = materialId;
                prop.title = title;

                var values = new double[78];
                values[0] = thickness;
                prop.vpval = values;
                prop.type = zElementType.FET_L_PLATE;

                return prop.Put(propId) != zReturnCode.FE_OK ? 0 : propId;
            }
            catch (Exception ex)
            {
                OnErrorMessage(SharedResources.Properties.Resources.PropertyCreateFail);
                Logger.Log(ex);
                return 0;
            }
        }

        /// <summary>
        /// Any view already at id is deleted first, so the view is always stored from an
        /// initialized state with the given title and background colours.
        /// </summary>
        public bool CreateFemapView(int id, string title, FemapViewManager vieManager)
        {
            try
            {
                var view = _femap.feView;
                if (view.Exist(id) == zReturnCode.FE_OK) _femap.feDelete(zDataType.FT_VIEW, -id);

                view.Initialize();
                view.title = title;
                view.WindowBackColor = zColor.FCL_WHITE;
                view.WindowBackColor2 = zColor.FCL_COBALT;
                view.Put(id);
                return true;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
        }

        /// <summary>
        /// Combine the given load sets into one load set, including the body accelerations
        /// </summary>
        public bool PutLoadSetCombination(string loadSetTitle, int[] itemIDs, double[] factors, ref int loadSetId, FemapViewManager viewManager)
        {
            try
            {
                var loadSet = _femap.feLoadSet;
                if (loadSetId == 0) loadSetId = loadSet.NextEmptyID();

                loadSet.title = loadSetTitle;
                loadSet.Put(loadSetId);

                var bodyLoadCSys = -1;
                var bodyAccel = new double[6];
                var bodyOrigin = new double[3];

                for (int i = 0; i < itemIDs.Length; i++)
                {
                    // The same load set object is reused to read each source, so the target must
                    // be read again after the loop before its final Put.
                    loadSet.Get(itemIDs[i]);
                    dynamic accel = loadSet.vBodyAccel;

                    if (loadSet.BodyAccelOn)
                    {
                        for (int j = 0; j <= 5; j++)
                        {
                            bodyAccel[j] += accel[j] * factors[i];
                        }
                    }

                    // IsZeroArray returns true when the components do not sum to zero. The
                    // coordinate system and origin are therefore taken from the last source whose
                    // acceleration components do not sum to zero.
                    if (IsZeroArray(accel))
                    {
                        bodyLoadCSys = loadSet.BodyLoadCSys;
                        bodyOrigin = (double[])loadSet.vBodyOrigin;
                    }

                    _femap.feLoadCombine(itemIDs[i], loadSetId, factors[i]);
                }

                loadSet.Get(loadSetId);
                loadSet.title = loadSetTitle;

                if (bodyLoadCSys > -1)
                {
                    loadSet.BodyLoadCSys = bodyLoadCSys;
                    loadSet.vBodyOrigin = bodyOrigin;
                }

                // The summed acceleration is stored only when its components do not add up to
                // zero. A vector such as (1, -1, 0, 0, 0, 0) is therefore not applied.
                if (bodyAccel.Sum().IsNotZero())
                {
                    loadSet.vBodyAccel = bodyAccel;
                    loadSet.BodyAccelOn = true;
                }

                loadSet.Put(loadSetId);
                viewManager.Refresh();
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Create a load set that references the given load sets as a combination
        /// </summary>
        public bool PutLoadSetReferenceCombination(string loadSetTitle, int[] itemIDs, double[] factors, ref int loadSetId, FemapViewManager viewManager)
        {
            try
            {
                var loadSet = _femap.feLoadSet;
                if (loadSetId == 0) loadSetId = loadSet.NextEmptyID();

                loadSet.title = loadSetTitle;
                loadSet.IsCombination = true;

                var loadSetIds = new List<int>();
                var loadFactors = new List<double>();

                for (int i = 0; i < factors.Length; i++)
                {
                    if (factors[i].IsZero()) continue;

                    loadSetIds.Add(itemIDs[i]);
                    loadFactors.Add(factors[i]);
                }

                if (loadSetIds.Count > 0)
                {
                    loadSet.PutCombination(1.0, loadSetIds.Count, loadFactors.ToArray(), loadSetIds.ToArray());
                    loadSet.Put(loadSetId);
                }
                else
                {
                    Msg.Errors("Nastran combination was skipped", false);
                    return false;
                }

                viewManager.Refresh();
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Put a beam property with a standard shape
        /// </summary>
        internal void PutProp(int id, string title, int materialId, ModelInterface.Shape.ShapeType shape, double[] dimensions, int color)
        {
            var prop = _femap.feProp;
            prop.title = title;
            prop.matlID = materialId;
            prop.color = (zColor)color;
            prop.type = zElementType.FET_L_BEAM;
            prop.ComputeStdShape((int)shape, dimensions, zShapeOrient.FSOR_RIGHT, zShapeEvaluator.FSEV_PBEAML, true, true, true);
            prop.Put(id);
        }


        #endregion Public

        #region Private methods

        /// <summary>
        /// Returns true when the elements' sum is not zero.
        /// </summary>
        private static bool IsZeroArray(double[] array)
        {
            return array.Sum().IsNotZero();
        }

        /// <summary>
        /// Stores an untitled load definition of the given load and data type in load set
        /// loadSetId. An id of 0 or below takes the next free definition ID, which is returned
        /// through the ref so the load mesh can point at it.
        /// </summary>
        private bool PutLoadDefinition(int loadSetId, zLoadType loadtype, zDataType datatype, ref int id)
        {
            try
            {
                var loadDefinition = _femap.feLoadDefinition;
                loadDefinition.setID = loadSetId;
                loadDefinition.loadType = loadtype;
                loadDefinition.dataType = datatype;

                // create load definition
                if (id <= 0)
                {
                    id = loadDefinition.NextEmptyID();
                }

                loadDefinition.Put(id);

            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same as the untitled overload, but an empty title leaves the definition's title unset.
        /// </summary>
        private bool PutLoadDefinition(string title, int loadSetId, zLoadType loadtype, zDataType datatype, ref int id)
        {
            try
            {
                var loadDefinition = _femap.feLoadDefinition;
                loadDefinition.setID = loadSetId;
                if (title.Length > 0)
                {
                    loadDefinition.title = title;
                }
                loadDefinition.loadType = loadtype;
                loadDefinition.dataType = datatype;

                // create load definition
                if (id <= 0)
                {
                    id = loadDefinition.NextEmptyID();
                }

                loadDefinition.Put(id);

            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads load set id, turns on body acceleration, and sets its first three components to
        /// ax, ay and az through the load set indexer before storing it. id 0 takes the next free
        /// load set ID.
        /// </summary>
        public bool PutBodyLoad(double ax, double ay, double az, ref int id)
        {
            try
            {
                var loadSet = _femap.feLoadSet;

                if (id == 0)
                {
                    id = loadSet.NextEmptyID();
                }

                loadSet.Get(id);
                loadSet.BodyAccelOn = true;
                loadSet[0] = ax;
                loadSet[1] = ay;
                loadSet[2] = az;

                loadSet.Put(id);

            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes the same vector for every node. Each node gets three active DOF flags and five
        /// load values, of which only the first three carry forces[0..2] and the last two stay
        /// zero. Example: two nodes and [1,2,3] give 1,2,3,0,0,1,2,3,0,0.
        /// </summary>
        private bool PutNodalForceMesh(int loadSetId, int loadDefinitionId, int[] nodeIDs, double[] forces,
            zLoadType forceType = zLoadType.FLT_NFORCE, int cSys = 0)

        {
            try
            {
                var loadMesh = _femap.feLoadMesh;
                loadMesh.setID = loadSetId;
                loadMesh.LoadDefinitionID = loadDefinitionId;
                loadMesh.phase = 0;
                loadMesh.type = forceType;
                loadMesh.color = zColor.FCL_GOLD;
                loadMesh.subtype = 0;
                loadMesh.CSys = cSys;
                loadMesh.layer = 1;
                loadMesh.XOn = true;
                loadMesh.YOn = true;
                loadMesh.ZOn = true;

                var activeDof = new int[nodeIDs.Length * 3];
                var loadsPut = new double[nodeIDs.Length * 5];

                for (int i = 0; i < nodeIDs.Length; i++)
                {
                    activeDof[i * 3] = 1; // X
                    activeDof[i * 3 + 1] = 1; // Y
                    activeDof[i * 3 + 2] = 1; // Z

                    loadsPut[i * 5]= forces[0];
                    loadsPut[i * 5 + 1] = forces[1];
                    loadsPut[i * 5 + 2] = forces[2];
                }

                var dof = activeDof;

                loadMesh.AddArray(nodeIDs.Length, true, true, false, nodeIDs, dof, loadsPut, null);

            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds one load entry per element and direction where either end is non-zero. End A is
        /// taken from forces[6*i + j] and end B from forces[6*i + j + 3]. Example: [0,1,0, 0,3,0]
        /// gives one entry with direction 2, values 1 and 3.
        /// </summary>
        private bool PutDistributeMeshNodal(int loadSetId, int loadDefinitionId, int[] elementIDs, double[] forces)
        {
            try
            {
                // Load Example
                // define XYZ trilinear distributed forces (continuous option)
                // 1   0,0    0      0                  0     0    0
                // 1   10  0       0                 0     0    0
                // 1   20  0.134072-0.0503761  0      0     0
                // 1   30  0.253683-0.127286   0      0     0
                // 1   40  0.373293-0.226181   0      0     0
                // 1   50  0.492903-0.347175   0      0     0
                // 1   60  0.612513-0.488737   0      0     0
                // 1   70  0.728186-0.621507   0      0     0
                // 1   80  0.843492-0.793698   0      0     0
                // 1   90  0.958432-0.963586   0      0     0
                // 1   100 1.073008-1.183642   0      0     0

                var elements = new List<int>();
                var vload = new List<double>();
                var vdof = new List<int>();

                var count = 0;

                // xIndex is the offset from an end-A component to the matching end-B component
                // within an element's six values.
                var xIndex = 3;
                // Transform the array into itens to be associated with load

                for (int i = 0; i < elementIDs.Length; i++)
                {
                    for (int j = 0; j <= 2; j++)
                    {
                        if (forces[i * 6 + j].IsNotZero() || forces[i * 6 + j + xIndex].IsNotZero())
                        {
                            elements.Add(elementIDs[i]);

                            FillLoadSettingNodal(vload, forces[i * 6 + j], forces[i * 6 + j + xIndex], vdof, j + 1, ref count);
                        }

                    }
                }

                // Create Load that represnets the problem
                var loadMesh = _femap.feLoadMesh;
                loadMesh.setID = loadSetId;
                loadMesh.LoadDefinitionID = loadDefinitionId;
                loadMesh.phase = 0;
                loadMesh.subtype = 0;
                loadMesh.color = zColor.FCL_GOLD;
                loadMesh.CSys = 0;
                loadMesh.layer = 1;
                loadMesh[1] = true;
                loadMesh.type = zLoadType.FLT_ELINELOAD;
                // count equals the number of entries added, so elements, vdof and vload stay
                // aligned: 1, 3 and 5 values per entry.
                loadMesh.AddArray(count, true, true, false, elements.ToArray(), vdof.ToArray(), vload.ToArray(), null);

            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds one load entry per element and direction whose value is non-zero, taking three
        /// values per element from forces. Example: element 7 with [0, -2.5, 0] gives one entry
        /// with direction 2 and values -2.5, -2.5, 0, 0, 0. Zero components produce no entry.
        /// </summary>
        private bool PutDistributeMesh(int loadSetId, int loadDefinitionId, int[] elementIDs, double[] forces)
        {

            try
            {
                // Load Example
                // define XYZ trilinear distributed forces (continuous option)
                // 1   0,0    0      0                  0     0    0
                // 1   10  0       0                 0     0    0
                // 1   20  0.134072-0.0503761  0      0     0
                // 1   30  0.253683-0.127286   0      0     0
                // 1   40  0.373293-0.226181   0      0     0
                // 1   50  0.492903-0.347175   0      0     0
                // 1   60  0.612513-0.488737   0      0     0
                // 1   70  0.728186-0.621507   0      0     0
                // 1   80  0.843492-0.793698   0      0     0
                // 1   90  0.958432-0.963586   0      0     0
                // 1   100 1.073008-1.183642   0      0     0

                var elements = new List<int>();
                var vload = new List<double>();
                var vdof = new List<int>();

                var count = 0;

                // Transform the array into itens to be associated with load
                for (int i = 0; i < elementIDs.Length; i++)
                {

                    for (int j = 0; j <= 2; j++)
                    {
                        // If I keep this condition, I have to update the file, otherwise the data doesn't get updated after a while. Do a prefilter and return the empty forces
                        if (forces[i * 3 + j].IsNotZero())
                        {
                            elements.Add(elementIDs[i]);

                            FillLoadSetting(vload, forces[i * 3 + j], vdof, j + 1, ref count);
                        }

                    }
                }

                // Create Load that represnets the problem
                var loadMesh = _femap.feLoadMesh;
                loadMesh.setID = loadSetId;
                loadMesh.LoadDefinitionID = loadDefinitionId;
                loadMesh.phase = 0;
                loadMesh.subtype = 0;
                loadMesh.color = zColor.FCL_GOLD;
                loadMesh.CSys = 0;
                loadMesh.layer = 1;
                loadMesh[1] = true;
                loadMesh.type = zLoadType.FLT_ELINELOAD;
                loadMesh.AddArray(count, true, true, false, elements.ToArray(), vdof.ToArray(), vload.ToArray(), null);

            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes one pressure entry per element, with the face number placed in the DOF slot. When
        /// direction is null, the indexer flag set to true above is turned back to false. Otherwise
        /// the flux direction array gets the given vector.
        /// </summary>
        private bool PutPressureMesh(int loadSetId, int loadDefinitionId, int[] elementIDs, double[] pressures, int[] faces, double[] direction)
        {

            try
            {
                var loadMesh = _femap.feLoadMesh;
                loadMesh.setID = loadSetId;
                loadMesh.LoadDefinitionID = loadDefinitionId;
                loadMesh.phase = 0;
                loadMesh.subtype = 0;

                loadMesh.color = zColor.FCL_GOLD;
                loadMesh.CSys = 0;
                loadMesh.layer = 1;
                loadMesh[1] = true;
                loadMesh.type = zLoadType.FLT_EPRESSURE;
                double[] fluxdir = (double[])loadMesh.vfluxdir;
                if (direction != null)
                {
                    fluxdir[0] = direction[0];
                    fluxdir[1] = direction[1];
                    fluxdir[2] = direction[2];
                }
                else
                {
                    loadMesh[1] = false;
                }

                loadMesh.vfluxdir = fluxdir;

                // Transform the array into itens to be associated with load
                var count = 0;
                var vload = new List<double>();
                var vdof = new List<int>();
                for (int i = 0; i < elementIDs.Length; i++)
                {
                    FillLoadSetting(vload, pressures[i], vdof, faces[i], ref count);
                }

                // elementIDs.Length matches count, because FillLoadSetting ran exactly once per
                // element.
                loadMesh.AddArray(elementIDs.Length, true, true, false, elementIDs, vdof.ToArray(), vload.ToArray(), null);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Appends one entry: the value twice (both ends equal), three zeros, and a DOF triple of
        /// dofvalue, 0, 0. The shared counter rises by one, which keeps the three lists aligned for
        /// AddArray.
        /// </summary>
        private void FillLoadSetting(List<double> vload, double loadvalue, List<int> vdof, int dofvalue, ref int count)
        {
            vload.Add(loadvalue);
            vload.Add(loadvalue);
            vload.Add(0);
            vload.Add(0);
            vload.Add(0);

            vdof.Add(dofvalue);
            vdof.Add(0);
            vdof.Add(0);
            count++;
        }

        /// <summary>
        /// Like FillLoadSetting, but the two ends may differ, which gives a linearly varying load
        /// along the element.
        /// </summary>
        private void FillLoadSettingNodal(List<double> vload, double loadvalueEndA, double loadvalueEndB, List<int> vdof, int dofvalue, ref int count)
        {
            vload.Add(loadvalueEndA);
            vload.Add(loadvalueEndB);
            vload.Add(0);
            vload.Add(0);
            vload.Add(0);

            vdof.Add(dofvalue);
            vdof.Add(0);
            vdof.Add(0);
            count++;
        }

        /// <summary>
        /// Update elements 
        /// </summary>
        public bool UpdateElementProp(int[] elementIDs, int propId)
        {
            try
            {
                if(elementIDs.Length == 0) return true;
            

                var elem = _femap.feElem;
                var set = _femap.feSet;
                set.clear();
                set.AddArray(elementIDs.Length, elementIDs); //Add elements to set

                elem.GetAllArray(set.ID, out var propCount, out var ids, out var props, out var topologies, out var matlOverrides, out var endRlsIDs, out var titles, out var types, out var orientNodes, out var orients, out var archDisables, out var pTaperStarts, out var nDepends, out var xOffs, out var yOffs, out var zOffs);


                // Iterate over the entities by ID
                var propsArray = (int[])props;
                var topologiesArray = (int[])topologies;
                var matlOverridesArray = (int[])matlOverrides;
                var endRlsIDsArray = (int[])endRlsIDs;
                var titlesArray = (int[])titles;
                var typesArray = (int[])types;
                var orientNodesArray = (double[])orientNodes;
                var orientsArray = (double[])orients;
                var archDisablesArray = (int[])archDisables;
                var archElemsArray = (int[])pTaperStarts;
                var ndependArray = (int[])nDepends;
                var xOffsArray = (int[])xOffs;
                var yOffsArray = (int[])yOffs;
                var zOffsArray = (int[])zOffs;


                var ids2 = (int[])ids;
                if (ids2.Length == 0) return false;
                // Despite its name, colors maps each element ID to its position in the returned
                // arrays, with -1 for IDs not present. Example: ids [12, 5] give a 13-slot array
                // where slot 12 holds 0 and slot 5 holds 1.
                var colors = new int[Enumerable.Max(ids2) + 1].Select(i => -1).ToArray();
                zReturnCode returnCode;

                for (int i = 0; i < ids2.Length; i++)
                    colors[ids2[i]] = i;

                // Activate the colors on the items that you want
                foreach (var item in ids2)
                {
                    // Here the index from the color array is the ID
                    var colorIndex = colors[item];
                    if (colorIndex >= 0 && colorIndex < propsArray.Length)
                        propsArray[colorIndex] = propId;

                }

                // All other arrays are written back unchanged, so only the property column differs
                // from what was read.
                returnCode = elem.PutAllArray(ids2.Length, ids2, propsArray, topologiesArray, matlOverridesArray, endRlsIDsArray, titlesArray, typesArray, orientNodesArray, orientsArray, archDisablesArray, archElemsArray, ndependArray, xOffsArray, yOffsArray, zOffsArray);


                _femap.feViewRegenerate(0);
                return returnCode == zReturnCode.FE_OK;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                OnErrorMessage(SharedResources.Properties.Resources.PropertyNotUpdated);
                return false;
            }
        }

        #endregion

        #region Private fields

        /// <summary>
        /// Femap model handle taken from the manager in the constructor. Every Femap call in this
        /// class goes through it.
        /// </summary>
        private readonly femap.model _femap;
        private IFemapResultProcessor _resultProcessor;
        private readonly FemapManager _femapManager;
        /// <summary>
        /// Text IDs created through the text methods, kept so that DeleteText and
        /// PutMultipleScreenTexts can find them again. It is never null, because it is initialised
        /// here and readonly.
        /// </summary>
        private readonly List<int> _textIDs = new List<int>();

        /// <summary>
        /// Each table lists, in the order of a property's Fields array, the Femap value slot each
        /// field is written to. Example: the first rod field goes to slot 0 and the third to slot
        /// 19.
        /// </summary>
        private static readonly int[] TubeValuesIndexes = new[] { 1, 0, 7, 8 };
        private static readonly int[] BarValuesIndexes = new[] { 0, 1, 2, 3, 4, 5, 6, 7, 19 };
        private static readonly int[] BeamValuesIndexes = new[] { 0, 1, 2, 3, 4, 5, 6, 7, 19, 18, 16, 17, 20, 21, 22, 23, 24, 25, 26, 27, 39, 38, 36, 37 };
        private static readonly int[] BendingValuesIndexes = new[] { 0, 7, 8, 9, 10 };
        private static readonly int[] LaminateValuesIndexes = new[] { 0, 1, 2, 3, 4 };
        private static readonly int[] MassValuesIndexes = new[] { 7, 11, 12, 1, 2, 3, 5, 6, 4, 8, 9, 10, 19 };
        private static readonly int[] MembraneValuesIndexes = new[] { 0, 7 };
        private static readonly int[] PlaneStrainValuesIndexes = new[] { 0, 7, 8, 9 };
        private static readonly int[] PlateValuesIndexes = new[] { 0, 1, 2, 3, 7, 8, 9, 10, 11 };
        private static readonly int[] RodValuesIndexes = new[] { 0, 4, 19, 5, 7, 8, 9, 10, 1 };
        private static readonly int[] ShearValuesIndexes = new[] { 0, 7, 8, 9, 10, 11 };

        #endregion
    }
}
