/*
 * Reads load and constraint data from the femap model held in _femap and turns it into lists of
 * node or element IDs, or into ConstraintDefinition and DegreeOfFreedom objects. The load readers
 * walk a load set's definitions and each definition's loads. They take mesh IDs directly and
 * expand geometry IDs to mesh entities through GetNodesByRule, using a rule chosen from the load
 * type. The constraint readers first walk the BC definitions listed by
 * GetConstraintDefinitionsIds, then the set's loose node BCs and its geometry BCs, again expanding
 * geometry through GetNodesByRule. Every public method catches all exceptions: the two load
 * readers log and keep what they gathered, while the constraint readers return an empty result
 * without logging.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ModelInterface;
using ModelInterface.Constraint;
using DALTEDOR.ApplicationLevel;
using femap;

namespace DALTEDOR.FemapAPI
{
    public partial class FemapEntityReader
    {
        /// <summary>
        /// Get all FEM Load Entities
        /// </summary>
        public void GetFemLoadEntities(int femLoadSetId, ref List<int> nodes, ref List<int> elements)
        {
            // Results are appended to the caller's lists, which are neither cleared nor
            // deduplicated. An exception is logged and leaves whatever was added before it in both
            // lists.
            try
            {
                // Loads the requested load set so that NextLoadDef can step through its load
                // definitions one at a time.
                LoadSet loadSet = _femap.feLoadSet;
                loadSet.Get(femLoadSetId);
                bool flag;
                do
                {
                    object obj;
                    // flag is NextLoadDef's return code converted to bool. A continue inside a
                    // do-while jumps to the while test, so when flag is false the continue on the
                    // next line ends the loop. The later continue, reached with flag still true,
                    // moves on to the next definition.
                    flag = Convert.ToBoolean(loadSet.NextLoadDef(out obj));
                    if (!flag) continue;
                    LoadDefinition loadDefinition = (LoadDefinition)obj;

                    // Geometry IDs of this definition are pooled here and expanded only after all
                    // its loads are read, so GetNodesByRule runs at most once per definition.
                    List<int> list = new List<int>();
                    // The entity kind decides whether mesh-based load IDs go to nodes or to
                    // elements. When the kind is neither Node nor Element, mesh loads of this
                    // definition add nothing.
                    FemLoadEntityType loadEntityType =
                        GetLoadEntityType(loadDefinition.dataType, loadDefinition.loadType);
                    object obj2;
                    // The first load is read before any type test, and its runtime type picks
                    // which of the branches below collects this definition. That branch then reads
                    // the remaining loads with its own NextLoad loop, which stops at the first
                    // return code other than FE_OK.
                    loadDefinition.NextLoad(out obj2);
                    LoadMesh loadMesh = obj2 as LoadMesh;
                    if (loadMesh != null)
                    {
                        if (loadEntityType == FemLoadEntityType.Node) nodes.Add(loadMesh.meshID);
                        if (loadEntityType == FemLoadEntityType.Element) elements.Add(loadMesh.meshID);
                        // Later loads that are not LoadMesh are skipped and do not end the loop.
                        while (loadDefinition.NextLoad(out obj2) == zReturnCode.FE_OK)
                        {
                            loadMesh = obj2 as LoadMesh;

                            if (loadMesh == null) continue;
                            if (loadEntityType == FemLoadEntityType.Node) nodes.Add(loadMesh.meshID);
                            if (loadEntityType == FemLoadEntityType.Element) elements.Add(loadMesh.meshID);
                        }
                    }

                    // Geometry-based loads hold geometry IDs, not mesh IDs, so they are collected
                    // first and converted by rule afterwards.
                    LoadGeom loadGeom = obj2 as LoadGeom;
                    if (loadGeom != null)
                    {
                        list.Add(loadGeom.geomID);
                        while (loadDefinition.NextLoad(out obj2) == zReturnCode.FE_OK)
                        {
                            loadGeom = obj2 as LoadGeom;
                            if (loadGeom != null) list.Add(loadGeom.geomID);
                        }

                        // Each group of load types is matched to the group rule that turns its
                        // geometry into mesh IDs. A load type outside these groups matches no
                        // case, so its collected geometry IDs are dropped and nothing is added.
                        switch (loadDefinition.loadType)
                        {
                            case zLoadType.FLT_PNFORCE:
                            case zLoadType.FLT_PNMOMENT:
                            case zLoadType.FLT_PNDISPLACEMENT:
                            case zLoadType.FLT_PNROTDISPLACEMENT:
                            case zLoadType.FLT_PNVELOCITY:
                            case zLoadType.FLT_PNROTVELOCITY:
                            case zLoadType.FLT_PNACCELERATION:
                            case zLoadType.FLT_PNROTACCELERATION:
                            case zLoadType.FLT_PNTEMPERATURE:
                                nodes.AddRange(GetNodesByRule(list.ToArray(),
                                    zGroupDefinitionType.FGD_NODE_ATPOINT));
                                break;

                            case zLoadType.FLT_CNFORCE:
                            case zLoadType.FLT_CNFORCEPERLEN:
                            case zLoadType.FLT_CNFORCEATNODE:
                            case zLoadType.FLT_CNMOMENT:
                            case zLoadType.FLT_CNMOMENTPERLEN:
                            case zLoadType.FLT_CNMOMENTATNODE:
                            case zLoadType.FLT_CNDISPLACEMENT:
                            case zLoadType.FLT_CNROTDISPLACEMENT:
                            case zLoadType.FLT_CNVELOCITY:
                            case zLoadType.FLT_CNROTVELOCITY:
                            case zLoadType.FLT_CNACCELERATION:
                            case zLoadType.FLT_CNROTACCELERATION:
                            case zLoadType.FLT_CNTEMPERATURE:
                            case zLoadType.FLT_CNPRESSURE:
                                nodes.AddRange(GetNodesByRule(list.ToArray(),
                                    zGroupDefinitionType.FGD_NODE_ATCURVE));
                                break;

                            case zLoadType.FLT_CEPRESSURE:
                            case zLoadType.FLT_CETEMPERATURE:
                                // GetNodesByRule returns whatever IDs its rule selects. With an
                                // element rule these are element IDs, which is why this result
                                // goes to elements.
                                elements.AddRange(GetNodesByRule(list.ToArray(),
                                    zGroupDefinitionType.FGD_ELEM_ATCURVE));
                                break;
                            case zLoadType.FLT_SNFORCE:
                            case zLoadType.FLT_SNFORCEPERAREA:
                            case zLoadType.FLT_SNFORCEATNODE:
                            case zLoadType.FLT_SNMOMENT:
                            case zLoadType.FLT_SNMOMENTPERAREA:
                            case zLoadType.FLT_SNMOMENTATNODE:
                            case zLoadType.FLT_SNDISPLACEMENT:
                            case zLoadType.FLT_SNROTDISPLACEMENT:
                            case zLoadType.FLT_SNVELOCITY:
                            case zLoadType.FLT_SNROTVELOCITY:
                            case zLoadType.FLT_SNACCELERATION:
                            case zLoadType.FLT_SNROTACCELERATION:
                            case zLoadType.FLT_SNTEMPERATURE:
                            case zLoadType.FLT_SNPRESSURE:
                            case zLoadType.FLT_SNTORQUE:
                            case zLoadType.FLT_SNBEARING:
                                nodes.AddRange(GetNodesByRule(list.ToArray(),
                                    zGroupDefinitionType.FGD_NODE_ATSURFACE));
                                break;

                            case zLoadType.FLT_SETEMPERATURE:
                                elements.AddRange(GetNodesByRule(list.ToArray(),
                                    zGroupDefinitionType.FGD_ELEM_ATSURFACE));
                                break;
                        }
                    }

                    // Element temperature loads carry the element ID directly in ID, so no rule
                    // expansion is needed.
                    LoadETemp loadETemp = obj2 as LoadETemp;
                    if (loadETemp != null)
                    {
                        elements.Add(loadETemp.ID);
                        while (loadDefinition.NextLoad(out obj2) == zReturnCode.FE_OK)
                        {
                            loadETemp = obj2 as LoadETemp;
                            if (loadETemp != null) elements.Add(loadETemp.ID);
                        }
                    }

                    LoadNTemp loadNTemp = obj2 as LoadNTemp;
                    // A definition whose first load matched none of the four load types reaches
                    // this continue with nothing added.
                    if (loadNTemp == null) continue;
                    nodes.Add(loadNTemp.ID);
                    while (loadDefinition.NextLoad(out obj2) == zReturnCode.FE_OK)
                    {
                        loadNTemp = obj2 as LoadNTemp;
                        if (loadNTemp != null) nodes.Add(loadNTemp.ID);
                    }
                } while (flag);
            }
            catch (Exception ex)
            {
                // Logged only; the ref lists keep the IDs appended before the failure.
                Logger.Log(ex);
            }
        }

        /// <summary>
        /// Gets the list of entities which are on the load definitions. Each entity is mentioned once.
        /// </summary>
        /// <param name="definitions">The filtering load definitions </param>
        public List<int> GetFemLoadDefinitionEntities(MeshType meshType, int femLoadId, IEnumerable<int> definitions)
        {
            // Created outside the try so the method still returns the IDs gathered so far when
            // reading fails part way.
            var entities = new List<int>();
            try
            {
                LoadSet loadSet = _femap.feLoadSet;
                loadSet.Get(femLoadId);
                // The HashSet gives a constant-time membership test per definition, and repeated
                // IDs in definitions collapse to one.
                var definitionsSet = new HashSet<int>(definitions);
                // Unlike GetFemLoadEntities, this loop stops on any return code other than FE_OK.
                while (loadSet.NextLoadDef(out object obj) == zReturnCode.FE_OK)
                {
                    LoadDefinition loadDefinition = (LoadDefinition)obj;
                    // Definitions outside the filter are skipped before any of their loads are
                    // read.
                    if (!definitionsSet.Contains(loadDefinition.ID))
                        continue;
                    List<int> list = new List<int>();
                    FemLoadEntityType loadEntityType =
                        GetLoadEntityType(loadDefinition.dataType, loadDefinition.loadType);
                    loadDefinition.NextLoad(out object obj2);
                    LoadMesh loadMesh = obj2 as LoadMesh;
                    if (loadMesh != null)
                    {
                        // Both the load's entity kind and the requested meshType must agree. For
                        // example, a node load read with MeshType.Element adds nothing.
                        if (loadEntityType == FemLoadEntityType.Node && meshType == MeshType.Node)
                            entities.Add(loadMesh.meshID);
                        if (loadEntityType == FemLoadEntityType.Element && meshType == MeshType.Element)
                            entities.Add(loadMesh.meshID);
                        while (loadDefinition.NextLoad(out obj2) == zReturnCode.FE_OK)
                        {
                            loadMesh = obj2 as LoadMesh;

                            if (loadMesh == null) continue;
                            if (loadEntityType == FemLoadEntityType.Node && meshType == MeshType.Node)
                                entities.Add(loadMesh.meshID);
                            if (loadEntityType == FemLoadEntityType.Element && meshType == MeshType.Element)
                                entities.Add(loadMesh.meshID);
                        }
                    }

                    LoadGeom loadGeom = obj2 as LoadGeom;
                    if (loadGeom != null)
                    {
                        list.Add(loadGeom.geomID);
                        while (loadDefinition.NextLoad(out obj2) == zReturnCode.FE_OK)
                        {
                            loadGeom = obj2 as LoadGeom;
                            if (loadGeom != null) list.Add(loadGeom.geomID);
                        }

                        // Uses the same load-type groups as GetFemLoadEntities, but a group
                        // contributes only when meshType matches the kind of ID its rule yields.
                        // Node rules apply for MeshType.Node and element rules for
                        // MeshType.Element; otherwise the geometry IDs are dropped.
                        switch (loadDefinition.loadType)
                        {
                            case zLoadType.FLT_PNFORCE:
                            case zLoadType.FLT_PNMOMENT:
                            case zLoadType.FLT_PNDISPLACEMENT:
                            case zLoadType.FLT_PNROTDISPLACEMENT:
                            case zLoadType.FLT_PNVELOCITY:
                            case zLoadType.FLT_PNROTVELOCITY:
                            case zLoadType.FLT_PNACCELERATION:
                            case zLoadType.FLT_PNROTACCELERATION:
                            case zLoadType.FLT_PNTEMPERATURE:
                                if (meshType == MeshType.Node)
                                    entities.AddRange(GetNodesByRule(list.ToArray(), zGroupDefinitionType.FGD_NODE_ATPOINT));
                                break;

                            case zLoadType.FLT_CNFORCE:
                            case zLoadType.FLT_CNFORCEPERLEN:
                            case zLoadType.FLT_CNFORCEATNODE:
                            case zLoadType.FLT_CNMOMENT:
                            case zLoadType.FLT_CNMOMENTPERLEN:
                            case zLoadType.FLT_CNMOMENTATNODE:
                            case zLoadType.FLT_CNDISPLACEMENT:
                            case zLoadType.FLT_CNROTDISPLACEMENT:
                            case zLoadType.FLT_CNVELOCITY:
                            case zLoadType.FLT_CNROTVELOCITY:
                            case zLoadType.FLT_CNACCELERATION:
                            case zLoadType.FLT_CNROTACCELERATION:
                            case zLoadType.FLT_CNTEMPERATURE:
                            case zLoadType.FLT_CNPRESSURE:
                                if (meshType == MeshType.Node)
                                    entities.AddRange(GetNodesByRule(list.ToArray(), zGroupDefinitionType.FGD_NODE_ATCURVE));
                                break;

                            case zLoadType.FLT_CEPRESSURE:
                            case zLoadType.FLT_CETEMPERATURE:
                                if (meshType == MeshType.Element)
                                    entities.AddRange(GetNodesByRule(list.ToArray(), zGroupDefinitionType.FGD_ELEM_ATCURVE));
                                break;
                            case zLoadType.FLT_SNFORCE:
                            case zLoadType.FLT_SNFORCEPERAREA:
                            case zLoadType.FLT_SNFORCEATNODE:
                            case zLoadType.FLT_SNMOMENT:
                            case zLoadType.FLT_SNMOMENTPERAREA:
                            case zLoadType.FLT_SNMOMENTATNODE:
                            case zLoadType.FLT_SNDISPLACEMENT:
                            case zLoadType.FLT_SNROTDISPLACEMENT:
                            case zLoadType.FLT_SNVELOCITY:
                            case zLoadType.FLT_SNROTVELOCITY:
                            case zLoadType.FLT_SNACCELERATION:
                            case zLoadType.FLT_SNROTACCELERATION:
                            case zLoadType.FLT_SNTEMPERATURE:
                            case zLoadType.FLT_SNPRESSURE:
                            case zLoadType.FLT_SNTORQUE:
                            case zLoadType.FLT_SNBEARING:
                                if (meshType == MeshType.Node)
                                    entities.AddRange(GetNodesByRule(list.ToArray(), zGroupDefinitionType.FGD_NODE_ATSURFACE));
                                break;

                            case zLoadType.FLT_SETEMPERATURE:
                                if (meshType == MeshType.Element)
                                    entities.AddRange(GetNodesByRule(list.ToArray(), zGroupDefinitionType.FGD_ELEM_ATSURFACE));
                                break;
                        }
                    }

                    LoadETemp loadETemp = obj2 as LoadETemp;
                    // Element temperatures count only for MeshType.Element. Otherwise this branch
                    // is skipped and control falls through to the node temperature check.
                    if (loadETemp != null && meshType == MeshType.Element)
                    {
                        entities.Add(loadETemp.ID);
                        while (loadDefinition.NextLoad(out obj2) == zReturnCode.FE_OK)
                        {
                            loadETemp = obj2 as LoadETemp;
                            if (loadETemp != null) entities.Add(loadETemp.ID);
                        }
                    }

                    LoadNTemp loadNTemp = obj2 as LoadNTemp;
                    // Node temperatures count only for MeshType.Node. In every other case the
                    // definition ends here.
                    if (loadNTemp == null || meshType != MeshType.Node) continue;
                    entities.Add(loadNTemp.ID);
                    while (loadDefinition.NextLoad(out obj2) == zReturnCode.FE_OK)
                    {
                        loadNTemp = obj2 as LoadNTemp;
                        if (loadNTemp != null) entities.Add(loadNTemp.ID);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }

            return entities;
        }

        /// <summary>
        /// Collects the nodes constrained by the set. Node BCs give IDs directly, and point, curve
        /// and surface BCs are expanded to their nodes. The same node can appear more than once,
        /// and any exception yields an empty list.
        /// </summary>
        public List<int> GetConstraintNodes(int constraintSetId)
        {
            List<int> nodes = new List<int>();
            try
            {
                // Geometry IDs from both the definitions and the loose geometry BCs are pooled
                // here. They are expanded with one GetNodesByRule call per geometry kind at the
                // end.
                List<int> points = new List<int>();
                List<int> curves = new List<int>();
                List<int> surfaces = new List<int>();
                var listDefinitionIds = GetConstraintDefinitionsIds(constraintSetId);
                foreach (var constraintDefinitionId in listDefinitionIds)
                {
                    // setID is set before Get so that the definition ID is looked up within this
                    // constraint set.
                    BCDefinition definition = _femap.feBCDefinition;
                    definition.setID = constraintSetId;
                    definition.Get(constraintDefinitionId);
                    while (definition.NextBC(out var obj) == zReturnCode.FE_OK)
                    {
                        // A BC read here may be a node BC or a geometry BC. Geometry types other
                        // than point, curve or surface match no case and are ignored.
                        if (obj is BCNode constraintNode)
                        {
                            nodes.Add(constraintNode.ID);
                        }

                        if (obj is BCGeom constraintGeom)
                        {
                            switch (constraintGeom.geomTYPE)
                            {
                                case zDataType.FT_POINT:
                                    points.Add(constraintGeom.geomID);
                                    break;
                                case zDataType.FT_CURVE:
                                    curves.Add(constraintGeom.geomID);
                                    break;
                                case zDataType.FT_SURFACE:
                                    surfaces.Add(constraintGeom.geomID);
                                    break;
                            }
                        }
                    }
                }

                // Second pass: ResetNextBC restarts NextBC over the set's FT_BCO entries, the node
                // BCs.
                BCSet set = _femap.feBCSet;
                set.Get(constraintSetId);
                set.ResetNextBC(zDataType.FT_BCO, true, true);
                while (set.NextBC(out var obj) == zReturnCode.FE_OK)
                {
                    if (!(obj is BCNode constraintNode)) continue;
                    // A positive BCDefinitionID marks a BC owned by a definition that was already
                    // read in the first pass, so only loose node BCs are added here.
                    if (constraintNode.BCDefinitionID > 0)
                        continue;
                    nodes.Add(constraintNode.ID);
                }

                // Third pass: the set's geometry BCs, collected into the same pooled lists.
                set.ResetNextBC(zDataType.FT_BCO_GEOM, true, true);
                while (set.NextBC(out var obj) == zReturnCode.FE_OK)
                {
                    if (!(obj is BCGeom constraintGeom)) continue;
                    switch (constraintGeom.geomTYPE)
                    {
                        case zDataType.FT_POINT:
                            points.Add(constraintGeom.geomID);
                            break;
                        case zDataType.FT_CURVE:
                            curves.Add(constraintGeom.geomID);
                            break;
                        case zDataType.FT_SURFACE:
                            surfaces.Add(constraintGeom.geomID);
                            break;
                    }
                }

                // Expansion runs once per geometry kind over all IDs pooled from the earlier
                // passes.
                nodes.AddRange(GetNodesByRule(points.ToArray(), zGroupDefinitionType.FGD_NODE_ATPOINT));
                nodes.AddRange(GetNodesByRule(curves.ToArray(), zGroupDefinitionType.FGD_NODE_ATCURVE));
                nodes.AddRange(GetNodesByRule(surfaces.ToArray(), zGroupDefinitionType.FGD_NODE_ATSURFACE));
            }
            catch (Exception)
            {
                // Partial results are discarded and the error is not logged, so a failure looks
                // the same to callers as a set with no constrained nodes.
                return new List<int>();
            }

            return nodes;
        }

        /// <summary>
        /// Maps each constrained node to its DegreeOfFreedom. Entries are written with the indexer,
        /// so a node met more than once keeps the last value written. The order is: node BCs in
        /// definitions, then loose node BCs, then nodes expanded from geometry BCs.
        /// </summary>
        public Dictionary<int, DegreeOfFreedom> GetConstraintNodesAndDofs(int constraintSetId)
        {
            Dictionary<int, DegreeOfFreedom> entitiesAndDofs = new Dictionary<int, DegreeOfFreedom>();
            try
            {
                List<int> points = new List<int>();
                List<int> curves = new List<int>();
                List<int> surfaces = new List<int>();
                var listDefinitionIds = GetConstraintDefinitionsIds(constraintSetId);
                foreach (var constraintDefinitionId in listDefinitionIds)
                {
                    BCDefinition definition = _femap.feBCDefinition;
                    definition.setID = constraintSetId;
                    definition.Get(constraintDefinitionId);
                    while (definition.NextBC(out var obj) == zReturnCode.FE_OK)
                    {
                        if (obj is BCNode constraintNode)
                        {
                            // vdof is cast to int[]. A value of another type throws
                            // InvalidCastException, which the catch turns into an empty
                            // dictionary.
                            entitiesAndDofs[constraintNode.ID] = new DegreeOfFreedom((int[])constraintNode.vdof);
                        }

                        if (obj is BCGeom constraintGeom)
                        {
                            switch (constraintGeom.geomTYPE)
                            {
                                case zDataType.FT_POINT:
                                    points.Add(constraintGeom.geomID);
                                    break;
                                case zDataType.FT_CURVE:
                                    curves.Add(constraintGeom.geomID);
                                    break;
                                case zDataType.FT_SURFACE:
                                    surfaces.Add(constraintGeom.geomID);
                                    break;
                            }
                        }
                    }
                }

                BCSet set = _femap.feBCSet;
                set.Get(constraintSetId);
                set.ResetNextBC(zDataType.FT_BCO, true, true);
                while (set.NextBC(out var obj) == zReturnCode.FE_OK)
                {
                    if (!(obj is BCNode constraintNode)) continue;
                    if (constraintNode.BCDefinitionID > 0)
                        continue;
                    // Overwrites any DOF that the same node received from a definition in the
                    // first pass.
                    entitiesAndDofs[constraintNode.ID] = new DegreeOfFreedom((int[])constraintNode.vdof);
                }

                set.ResetNextBC(zDataType.FT_BCO_GEOM, true, true);
                // Each geometry BC is expanded on its own, unlike GetConstraintNodes, so every
                // resulting node can be given that BC's own vdof. Example: if node 12 lies on a
                // constrained curve and also on a constrained surface read later, node 12 ends
                // with the surface's DOF.
                while (set.NextBC(out var obj) == zReturnCode.FE_OK)
                {
                    if (!(obj is BCGeom constraintGeom)) continue;
                    // Stays empty for geometry types other than point, curve or surface, so such
                    // BCs add no entries.
                    var ids = new int[0];
                    switch (constraintGeom.geomTYPE)
                    {
                        case zDataType.FT_POINT:
                            ids = GetNodesByRule(new[] { constraintGeom.geomID },
                                zGroupDefinitionType.FGD_NODE_ATPOINT);
                            break;
                        case zDataType.FT_CURVE:
                            ids = GetNodesByRule(new[] { constraintGeom.geomID },
                                zGroupDefinitionType.FGD_NODE_ATCURVE);
                            break;
                        case zDataType.FT_SURFACE:
                            ids = GetNodesByRule(new[] { constraintGeom.geomID },
                                zGroupDefinitionType.FGD_NODE_ATSURFACE);
                            break;
                    }

                    foreach (var id in ids)
                    {
                        entitiesAndDofs[id] = new DegreeOfFreedom((int[])constraintGeom.vdof);
                    }
                }
            }
            catch (Exception)
            {
                // Any failure discards everything gathered so far, without logging.
                return new Dictionary<int, DegreeOfFreedom>();
            }

            return entitiesAndDofs;
        }

        /// <summary>
        /// Builds one ConstraintDefinition per definition in the set. Loose node BCs each get an
        /// entry with id 0 titled "On Mesh". Loose geometry BCs each get an entry with id 0 titled
        /// "On Geomerty".
        /// </summary>
        public List<ConstraintDefinition> GetConstraintDefinitions(int constraintSetId)
        {
            // Holds one entry per definition that has a node, point, curve or surface BC, then one
            // entry per loose node BC and per loose geometry BC.
            List<ConstraintDefinition> constraintDefinitions = new List<ConstraintDefinition>();
            try
            {
                var listDefinitionIds = GetConstraintDefinitionsIds(constraintSetId);
                foreach (var constraintDefinitionId in listDefinitionIds)
                {
                    BCDefinition definition = _femap.feBCDefinition;
                    definition.setID = constraintSetId;
                    definition.Get(constraintDefinitionId);
                    string title = definition.title;
                    int id = definition.ID;
                    // dof and entityType are overwritten by each BC read, so the entry reports the
                    // kind and DOF of the last node, point, curve or surface BC. Example: a
                    // definition holding node 5 and then curve 3 yields type Curve, ids {5, 3} and
                    // the curve's DOF.
                    object dof = null;
                    var ids = new List<int>();
                    var entityType = ConstrainedEntityType.Node;
                    while (definition.NextBC(out var obj) == zReturnCode.FE_OK)
                    {
                        if (obj is BCNode constraintNode)
                        {
                            ids.Add(constraintNode.ID);
                            entityType = ConstrainedEntityType.Node;
                            dof = constraintNode.vdof;
                        }

                        if (obj is BCGeom constraintGeom)
                        {
                            switch (constraintGeom.geomTYPE)
                            {
                                case zDataType.FT_POINT:
                                    ids.Add(constraintGeom.geomID);
                                    entityType = ConstrainedEntityType.Point;
                                    dof = constraintGeom.vdof;
                                    break;
                                case zDataType.FT_CURVE:
                                    ids.Add(constraintGeom.geomID);
                                    entityType = ConstrainedEntityType.Curve;
                                    dof = constraintGeom.vdof;
                                    break;
                                case zDataType.FT_SURFACE:
                                    ids.Add(constraintGeom.geomID);
                                    entityType = ConstrainedEntityType.Surface;
                                    dof = constraintGeom.vdof;
                                    break;
                            }
                        }
                    }

                    // A definition with no node, point, curve or surface BC leaves dof null and is
                    // left out of the result.
                    if (dof != null)
                        constraintDefinitions.Add(new ConstraintDefinition(id, title, entityType, ids,
                            new DegreeOfFreedom((int[])dof)));
                }

                BCSet set = _femap.feBCSet;
                set.Get(constraintSetId);
                set.ResetNextBC(zDataType.FT_BCO, true, true);
                while (set.NextBC(out var obj) == zReturnCode.FE_OK)
                {
                    if (!(obj is BCNode constraintNode)) continue;
                    // Loose node BCs each become a separate entry with ID 0, so three loose nodes
                    // give three entries, not one grouped entry.
                    if (constraintNode.BCDefinitionID > 0)
                        continue;
                    object dof = constraintNode.vdof;
                    if (dof != null)
                        constraintDefinitions.Add(new ConstraintDefinition(0, "On Mesh", ConstrainedEntityType.Node,
                            new[] { constraintNode.ID }, new DegreeOfFreedom((int[])dof)));
                }

                set.ResetNextBC(zDataType.FT_BCO_GEOM, true, true);

                // Declared outside the loop, these keep their last values between iterations of
                // the geometry pass.
                int meshEntityId = 0;
                object meshEntityDof = null;
                ConstrainedEntityType constrainedEntityType = ConstrainedEntityType.Point;

                while (set.NextBC(out var obj) == zReturnCode.FE_OK)
                {
                    // A geometry BC with a positive BCDefinitionID was already reported under its
                    // definition above.
                    if (obj is BCGeom definedGeom && definedGeom.BCDefinitionID > 0)
                        continue;
                    // Only point, curve and surface BCs set the ID and entity type. vdof is taken
                    // from any geometry BC.
                    if (obj is BCGeom constraintGeom)
                    {
                        switch (constraintGeom.geomTYPE)
                        {
                            case zDataType.FT_POINT:
                                meshEntityId = constraintGeom.geomID;
                                constrainedEntityType = ConstrainedEntityType.Point;
                                break;
                            case zDataType.FT_CURVE:
                                meshEntityId = constraintGeom.geomID;
                                constrainedEntityType = ConstrainedEntityType.Curve;
                                break;
                            case zDataType.FT_SURFACE:
                                meshEntityId = constraintGeom.geomID;
                                constrainedEntityType = ConstrainedEntityType.Surface;
                                break;
                        }

                        meshEntityDof = constraintGeom.vdof;
                    }

                    // Once a DOF has been seen, each later object read adds an entry with ID 0
                    // that holds a single geometry ID.
                    if (meshEntityDof != null)
                        constraintDefinitions.Add(new ConstraintDefinition(0, "On Geomerty", constrainedEntityType,
                            new[] { meshEntityId }, new DegreeOfFreedom((int[])meshEntityDof)));
                }
            }
            catch (Exception)
            {
                // Any failure returns an empty list and drops the entries built so far.
                return new List<ConstraintDefinition>();
            }

            return constraintDefinitions;
        }

        /// <summary>
        /// Returns the nodes of only the requested definitions within the set. Node BCs give IDs
        /// directly and geometry BCs are expanded to nodes; any exception yields an empty list.
        /// </summary>
        public List<int> GetConstraintDefinitionsNodes(int constraintId, IEnumerable<int> definitionIds)
        {
            List<int> nodes = new List<int>();
            try
            {
                List<int> points = new List<int>();
                List<int> curves = new List<int>();
                List<int> surfaces = new List<int>();
                var listDefinitionIds = GetConstraintDefinitionsIds(constraintId);
                // Intersect keeps the requested IDs that exist in the set, in the order of
                // definitionIds and without repeats. It is lazy and is evaluated by the foreach
                // below.
                listDefinitionIds = definitionIds.Intersect(listDefinitionIds);
                foreach (var constraintDefinitionId in listDefinitionIds)
                {
                    BCDefinition definition = _femap.feBCDefinition;
                    definition.setID = constraintId;
                    definition.Get(constraintDefinitionId);
                    // dof only records whether a node BC was seen in this definition; its value is
                    // not otherwise used.
                    object dof = null;
                    var ids = new List<int>();
                    while (definition.NextBC(out var obj) == zReturnCode.FE_OK)
                    {
                        if (obj is BCNode constraintNode)
                        {
                            ids.Add(constraintNode.ID);
                            dof = constraintNode.vdof;
                        }

                        if (obj is BCGeom constraintGeom)
                        {
                            switch (constraintGeom.geomTYPE)
                            {
                                case zDataType.FT_POINT:
                                    points.Add(constraintGeom.geomID);
                                    break;
                                case zDataType.FT_CURVE:
                                    curves.Add(constraintGeom.geomID);
                                    break;
                                case zDataType.FT_SURFACE:
                                    surfaces.Add(constraintGeom.geomID);
                                    break;
                            }
                        }
                    }

                    // Node IDs are added only when at least one node BC was found in this
                    // definition.
                    if (dof != null)
                        nodes.AddRange(ids);

                    // The geometry lists are declared before the loop, so they hold the geometry
                    // gathered from every definition processed so far.
                    nodes.AddRange(GetNodesByRule(points.ToArray(), zGroupDefinitionType.FGD_NODE_ATPOINT));
                    nodes.AddRange(GetNodesByRule(curves.ToArray(), zGroupDefinitionType.FGD_NODE_ATCURVE));
                    nodes.AddRange(GetNodesByRule(surfaces.ToArray(), zGroupDefinitionType.FGD_NODE_ATSURFACE));
                }
            }
            catch (Exception)
            {
                // Partial results are discarded on failure, without logging.
                return new List<int>();
            }

            return nodes;
        }

        /// <summary>
        /// Lists the IDs of the BC definitions in a constraint set; the titles are fetched but
        /// ignored. There is no try block here, so failures reach the callers' catch blocks.
        /// </summary>
        private IEnumerable<int> GetConstraintDefinitionsIds(int constraintSetId)
        {
            BCDefinition definition = _femap.feBCDefinition;
            definition.setID = constraintSetId;
            definition.GetTitleIDList(false, 0, 0, out int count, out object ids, out object titles);
            // With no definitions a new empty array is returned instead of casting ids, so callers
            // get an empty sequence to iterate.
            if (count == 0) return new int[0];
            return (int[])ids;
        }

        /// <summary>
        /// Gets the referenced nodes by the definited geometry. Unsorted with duplicates.
        /// </summary>
        private int[] GetNodesByRule(int[] entityIDs, zGroupDefinitionType rule)
        {
            // The result is whatever the rule selects: node rules return node IDs and element
            // rules return element IDs.
            try
            {
                // The input IDs are loaded into one set. The rule is applied to that set, referred
                // to by its ID, to fill a second set, and the second set's contents are returned.
                Set inSet = _femap.feSet;
                inSet.AddArray(entityIDs.Length, entityIDs);
                Set outSet = _femap.feSet;
                outSet.AddSetRule(inSet.ID, rule);
                outSet.GetArray(out int arrayCount, out object arrayIDs);

                // An empty output returns a new empty array rather than casting arrayIDs.
                if (arrayCount == 0) return new int[0];
                int[] ids = (int[])arrayIDs;
                return ids;
            }
            catch (Exception ex)
            {
                // Errors are logged and give an empty array, so a caller's AddRange adds nothing
                // for that rule.
                Logger.Log(ex);
                return new int[0];
            }
        }

        /// <summary>
        /// For each surface ID, gathers either its nodes when meshType is Node or the IDs from
        /// ElementsWithFaces for any other meshType. Results are concatenated in input order
        /// without removing repeats.
        /// </summary>
        private int[] GetEntitiesSurfaceByRule(int[] entityIDs, MeshType meshType, bool includeInteriorNodes)
        {
            try
            {
                // One surface object is reused, and Get loads each ID into it in turn.
                Surface surface = _femap.feSurface;
                List<int> nodes = new List<int>();
                foreach (var entityId in entityIDs)
                {
                    surface.Get(entityId);
                    if (meshType == MeshType.Node)
                    {
                        // includeInteriorNodes is passed straight through. The count check skips
                        // the cast when nothing was returned.
                        surface.Nodes(true, includeInteriorNodes, out int count, out object ids);
                        if (count > 0)
                            nodes.AddRange((int[])ids);
                    }
                    else
                    {
                        // In this branch the list named nodes holds element IDs.
                        surface.ElementsWithFaces(out int count, out object ids);
                        if (count > 0)
                            nodes.AddRange((int[])ids);
                    }
                }

                return nodes.ToArray();
            }
            catch (Exception ex)
            {
                // Logs and returns an empty array, dropping anything gathered for earlier IDs.
                Logger.Log(ex);
                return new int[0];
            }
        }

        /// <summary>
        /// Curve counterpart of GetEntitiesSurfaceByRule. It has no interior-node option and passes
        /// true for both flags of Nodes.
        /// </summary>
        private int[] GetEntitiesCurveByRule(int[] entityIDs, MeshType meshType)
        {
            try
            {
                // One curve object is reused, and Get loads each ID into it in turn.
                Curve curve = _femap.feCurve;
                var nodes = new List<int>();
                foreach (var entityId in entityIDs)
                {
                    curve.Get(entityId);
                    if (meshType == MeshType.Node)
                    {
                        curve.Nodes(true, true, out int count, out object ids);
                        if (count > 0)
                            nodes.AddRange((int[])ids);
                    }
                    else
                    {
                        curve.ElementsWithFaces(out int count, out object ids);
                        if (count > 0)
                            nodes.AddRange((int[])ids);
                    }
                }

                return nodes.ToArray();
            }
            catch (Exception ex)
            {
                // Logs and returns an empty array, dropping anything gathered for earlier curves.
                Logger.Log(ex);
                return new int[0];
            }
        }
    }
}
