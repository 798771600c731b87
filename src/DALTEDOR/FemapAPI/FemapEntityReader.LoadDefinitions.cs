/*
 * Converts one Femap load set into a flat list of load-definition entries. It reads through the
 * live Femap load-set object and walks three groups in fixed order: enabled body loads as
 * full-model entries, then each load definition in the set, then the set's individual loads that
 * no definition owns. `loadSet.Get` must run before any flag or cursor is read. `NextLoadDef` and
 * `NextLoad` advance cursors held inside that object, so the load walk is reset before the last
 * loop.
 */
using System;
using System.Collections.Generic;
using Femap = femap;

namespace DALTEDOR.FemapAPI
{
    public partial class FemapEntityReader : FemapBase
    {
        /// <summary>
        /// Returns one entry per model-wide body load, one per load definition in the set, and one
        /// per load that belongs to no definition; on any exception the error is logged and an
        /// empty list is returned, so callers cannot tell a failure from an empty set.
        /// </summary>
        public List<ModelInterface.Fem_Load.IFemLoadDefinition> GetFemLoadDefinitions(int femLoadSetId, DALTEDOR.Collections.Collections.ICollectionId<ModelInterface.ICoordinateSystem> coordinateSystems = null)
        {
            try
            {
                List<ModelInterface.Fem_Load.IFemLoadDefinition> list = new List<ModelInterface.Fem_Load.IFemLoadDefinition>();
                // Femap fills this object in place: `Get` makes it describe the requested set, and
                // every later property read and iteration call depends on that.
                Femap.LoadSet loadSet = _femap.feLoadSet;
                loadSet.Get(femLoadSetId);

                if (loadSet.BodyAccelOn)
                {
                    // The body-acceleration vector has six components: indices 0 to 2 are
                    // translational and 3 to 5 are rotational, so one Femap vector yields two
                    // entries.
                    dynamic vbody = loadSet.vBodyAccel;
                    double[] vector = new double[] { vbody[0], vbody[1], vbody[2] };
                    list.Add(new ModelInterface.Fem_Load.FemLoadDefinition(0, SharedResources.Properties.Resources.Femap_Acceleration, vector, 0, ModelInterface.Constraint.FemLoadType.Acceleration, ModelInterface.Constraint.FemLoadEntityType.FullModel, new List<int>() { }, null));

                    // Both acceleration entries use id 0, phase 0, no entities and no coordinate
                    // system, so they apply to the whole model.
                    double[] rotvector = new double[] { vbody[3], vbody[4], vbody[5] };
                    list.Add(new ModelInterface.Fem_Load.FemLoadDefinition(0, SharedResources.Properties.Resources.Femap_RotationalAcceleration, rotvector, 0, ModelInterface.Constraint.FemLoadType.RotationAcceleration, ModelInterface.Constraint.FemLoadEntityType.FullModel, new List<int>() { }, null));
                }

                if (loadSet.BodyVelocityOn)
                {
                    // Only the first three components of the body-velocity vector are read, as a
                    // single rotational-velocity entry.
                    dynamic vbody = loadSet.vBodyVelocity;
                    double[] rotvector = new double[] { vbody[0], vbody[1], vbody[2] }; ;
                    list.Add(new ModelInterface.Fem_Load.FemLoadDefinition(0, SharedResources.Properties.Resources.Femap_RotationalVelocity, rotvector, 0, ModelInterface.Constraint.FemLoadType.RotationVelocity, ModelInterface.Constraint.FemLoadEntityType.FullModel, new List<int>() { }, null));
                }

                if (loadSet.BodyDefTempOn)
                {
                    // The default temperature goes in the first slot of a three-element vector,
                    // padded with zeros, e.g. 20.0 becomes {20, 0, 0}.
                    list.Add(new ModelInterface.Fem_Load.FemLoadDefinition(0, SharedResources.Properties.Resources.Femap_Temperature, new double[] { loadSet.BodyDefTemp, 0, 0 }, 0, ModelInterface.Constraint.FemLoadType.Temperature, ModelInterface.Constraint.FemLoadEntityType.FullModel, new List<int>() { }, null));
                }

                object outObj;
                // This loop runs once per load definition in the set and stops at the first call
                // that does not return FE_OK.
                while (loadSet.NextLoadDef(out outObj) == Femap.zReturnCode.FE_OK)
                {
                    Femap.LoadDefinition s = (Femap.LoadDefinition)outObj;
                    string title = s.title;
                    int id = s.ID;
                    // This five-element zero vector is kept if the definition's first load matches
                    // none of the type checks below.
                    double[] value = new double[5];
                    double phase = 0;
                    // Only a mesh load sets this, so every other definition resolves coordinate
                    // system 0, or null when no collection is passed.
                    int csysId = 0;
                    List<int> entityList = new List<int>();
                    // Entity type and load type come from the definition itself, not from its
                    // loads, so all entries of one definition share them.
                    var entityType =  GetLoadEntityType(s.dataType, s.loadType);
                    var loadType = GetType(s.loadType);

                    object outObj2 = null;
                    // The first load's concrete class decides which branch below reads value and
                    // phase, so only that first load's magnitude is kept.
                    s.NextLoad(out outObj2);
                    Femap.LoadBolt outLoadbolt = outObj2 as Femap.LoadBolt;
                    if (outLoadbolt != null)
                    {
                        // A bolt preload becomes a one-element vector and has no loop, so its
                        // entity list stays empty.
                        value = new double[] { outLoadbolt.preload };
                    }

                    Femap.LoadMesh outLoad = outObj2 as Femap.LoadMesh;
                    if (outLoad != null)
                    {
                        // The Femap vector replaces the five-element default, so the array length
                        // is whatever Femap returns.
                        value = (double[])outLoad.vload;
                        phase = outLoad.phase;
                        csysId = outLoad.CSys;
                        entityList.Add(outLoad.meshID);
                        // This drains the rest of the definition's loads; later loads add only
                        // their mesh IDs, and loads of another class are passed over.
                        while (s.NextLoad(out outObj2) == Femap.zReturnCode.FE_OK)
                        {
                            outLoad = outObj2 as Femap.LoadMesh;
                            if (outLoad != null) entityList.Add(outLoad.meshID);
                        }
                    }

                    Femap.LoadGeom outLoadGeom = outObj2 as Femap.LoadGeom;
                    if (outLoadGeom != null)
                    {
                        // Geometry loads carry no coordinate system, so csysId stays 0 for them.
                        value = (double[])outLoadGeom.vload;
                        phase = outLoadGeom.phase;
                        entityList.Add(outLoadGeom.geomID);
                        while (s.NextLoad(out outObj2) == Femap.zReturnCode.FE_OK)
                        {
                            outLoadGeom = outObj2 as Femap.LoadGeom;
                            if (outLoadGeom != null) entityList.Add(outLoadGeom.geomID);
                        }
                    }

                    Femap.LoadETemp outLoadElTemp = outObj2 as Femap.LoadETemp;
                    if (outLoadElTemp != null)
                    {
                        // For element temperatures, slot 0 holds the temperature and slot 1 the
                        // gradient; the other slots stay zero.
                        value = new double[5];
                        value[0] = outLoadElTemp.temp;
                        value[1] = outLoadElTemp.gradient;
                        entityList.Add(outLoadElTemp.ID);
                        while (s.NextLoad(out outObj2) == Femap.zReturnCode.FE_OK)
                        {
                            outLoadElTemp = outObj2 as Femap.LoadETemp;
                            if (outLoadElTemp != null) entityList.Add(outLoadElTemp.ID);
                        }
                    }

                    Femap.LoadNTemp outLoadNTemp = outObj2 as Femap.LoadNTemp;
                    if (outLoadNTemp != null)
                    {
                        // For nodal temperatures only slot 0 is used, because no gradient is read.
                        value = new double[5];
                        value[0] = outLoadNTemp.temp;
                        entityList.Add(outLoadNTemp.ID);
                        while (s.NextLoad(out outObj2) == Femap.zReturnCode.FE_OK)
                        {
                            outLoadNTemp = outObj2 as Femap.LoadNTemp;
                            if (outLoadNTemp != null) entityList.Add(outLoadNTemp.ID);
                        }
                    }

                    // One entry is added per definition, with the definition's own id and title
                    // and the entity IDs gathered above.
                    list.Add(new ModelInterface.Fem_Load.FemLoadDefinition(id, title, value, phase, loadType, entityType, entityList, coordinateSystems?.GetById(csysId)));
                }

                // Restarts iteration over the individual loads in the set, from surface loads
                // through body loads; loads that belong to a definition were listed by the
                // definition loop above and are skipped here.
                loadSet.ResetNextLoad
                    (Femap.zDataType.FT_SURF_LOAD,
                    true,
                    Femap.zLoadType.FLT_NBODY,
                    true,
                    false);
                // Each load that survives the filter becomes its own entry with at most one entity
                // ID, rather than being grouped.
                while (loadSet.NextLoad(out outObj) == Femap.zReturnCode.FE_OK)
                {
                    // The ID is read late-bound so this test works on whichever load class
                    // `NextLoad` returned.
                    if (((dynamic)outObj).LoadDefinitionID > 0) continue;
                    // Fixed titles and id 0 mark these entries as not tied to a named definition.
                    string title = "Other Loads";
                    int id = 0;
                    double[] value = new double[5];
                    double phase = 0;
                    List<int> entityList = new List<int>();
                    // If no branch below matches, the entry keeps the "Other Loads" title, a zero
                    // vector and the enum defaults.
                    ModelInterface.Constraint.FemLoadEntityType entityType = default(ModelInterface.Constraint.FemLoadEntityType);
                    ModelInterface.Constraint.FemLoadType loadType = default(ModelInterface.Constraint.FemLoadType);

                    Femap.LoadBolt outLoadbolt = outObj as Femap.LoadBolt;
                    if (outLoadbolt != null)
                    {
                        title = "Bolt Preload";
                        value = new double[] { outLoadbolt.preload };
                        // Because attached loads were skipped, this ID is never positive here.
                        id = outLoadbolt.LoadDefinitionID;
                        loadType = ModelInterface.Constraint.FemLoadType.BoltPreload;
                        // A bolt entry keeps an empty entity list and the default entity type.
                        entityType = default(ModelInterface.Constraint.FemLoadEntityType);

                    }

                    Femap.LoadMesh outLoad = outObj as Femap.LoadMesh;
                    if (outLoad != null)
                    {
                        title = "On Mesh";
                        value = (double[])outLoad.vload;
                        phase = outLoad.phase;
                        entityList.Add(outLoad.meshID);
                        loadType = GetType(outLoad.type);
                        // Mesh loads always pass the surface-load data type, while geometry loads
                        // below pass their own `geomTYPE`.
                        entityType = GetLoadEntityType(Femap.zDataType.FT_SURF_LOAD, outLoad.type);
                    }

                    Femap.LoadGeom outLoadGeom = outObj as Femap.LoadGeom;
                    if (outLoadGeom != null)
                    {
                        title = "On Geometry";
                        value = (double[])outLoadGeom.vload;
                        phase = outLoadGeom.phase;
                        entityList.Add(outLoadGeom.geomID);
                        loadType = GetType(outLoadGeom.type);
                        entityType = GetLoadEntityType (outLoadGeom.geomTYPE, outLoadGeom.type);
                    }

                    Femap.LoadETemp outLoadElTemp = outObj as Femap.LoadETemp;
                    if (outLoadElTemp != null)
                    {
                        title = "Elemental Temperatures";
                        value = new double[5];
                        value[0] = outLoadElTemp.temp;
                        value[1] = outLoadElTemp.gradient;
                        entityList.Add(outLoadElTemp.ID);
                        // Element and node temperatures get fixed types here instead of going
                        // through the mapping helpers.
                        loadType = ModelInterface.Constraint.FemLoadType.Temperature;
                        entityType = ModelInterface.Constraint.FemLoadEntityType.Element;
                   }

                    Femap.LoadNTemp outLoadNTemp = outObj as Femap.LoadNTemp;
                    if (outLoadNTemp != null)
                    {
                        title = "Nodal Temperatures";
                        value = new double[5];
                        value[0] = outLoadNTemp.temp;
                        entityList.Add(outLoadNTemp.ID);
                        loadType = ModelInterface.Constraint.FemLoadType.Temperature;
                        entityType = ModelInterface.Constraint.FemLoadEntityType.Node;
                    }

                    // These entries never carry a coordinate system, unlike the definition
                    // entries, even when `coordinateSystems` is supplied.
                    list.Add(new ModelInterface.Fem_Load.FemLoadDefinition(id, title, value, phase, loadType, entityType, entityList, null));
                }

                return list;

            }
            catch (Exception ex)
            {
                DALTEDOR.ApplicationLevel.Logger.Log(ex);
                return new List<ModelInterface.Fem_Load.IFemLoadDefinition>();
            }
        }
    }
}
