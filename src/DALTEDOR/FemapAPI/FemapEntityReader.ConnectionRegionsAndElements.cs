/*
 * Reads model data out of a running FEMAP session through the `_femap` application object and
 * turns it into the program's own types and plain arrays. Connection regions are read first by ID
 * and then expanded into element, border-node and all-node ID lists plus a bounding box. Element
 * reads build a FEMAP `Set` from type or shape rules, then fetch element data in batches sized to
 * the set. Other methods sum loads into force and moment totals, rebuild rigid elements with their
 * per-node DOF flags, and collect shell thicknesses. Most failures are caught and turned into
 * `false`, `null`, an empty list or zero values, and some are logged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Entity.ConnectionRegion;
using Entity.Elements;
using femap;
using DALTEDOR.FEMInterface.Enums;
using ModelInterface;
using ModelInterface.Common_enums;
using ModelInterface.Model;
using ModelInterface.Node;
using ModelInterface.Property;
using SharedResources.Message;
using SharedResources.Properties;

namespace DALTEDOR.FemapAPI
{
    public partial class FemapEntityReader : FemapBase
    {
        #region Connection Regions

        /// <summary>
        /// Builds a readable summary from the decimal digits of `v`, read with `ValueAtPosition`:
        /// digit 0 is solid contact, digit 1 is the contact-shell mode, digit 3 is beam edges and
        /// digit 4 is shell edges. Example: v = 10012 gives digits 2, 1, 0 and 1, so the result is
        /// "Solid Contact - On; Contact Shell - On; Include Thickness - On; Faces - Top and Bottom;
        /// Contact Edges - On; Edges - Shell Edges;".
        /// </summary>
        private string ValueString(int v, string valueString)
        {
            int solidContact = ValueAtPosition(v, 0);

            if (solidContact > 0) //solid Contact - on
            {
                // Plain assignment, not append, so whatever text came in through `valueString` is
                // replaced here and every result starts with the solid-contact part.
                valueString = "Solid Contact - On;";
            }
            else //solid Contact - off
            {
                valueString = "Solid Contact - Off;";
            }

            int contactShell = ValueAtPosition(v, 1);

            if (contactShell > 0) //contact shell - on
            {
                valueString += " Contact Shell - On;";

                // Digit values 1 to 6 each add thickness and face details. Any digit above 6 gives
                // only " Contact Shell - On;" with no details.
                switch (contactShell)
                {
                    case 1:
                        valueString += " Include Thickness - On; Faces - Top and Bottom;";
                        break;
                    case 2:
                        valueString += " Include Thickness - On; Faces - Bottom;";
                        break;
                    case 3:
                        valueString += " Include Thickness - Off; Faces - Bottom;";
                        break;
                    case 4:
                        valueString += " Include Thickness - On; Faces - Top;";
                        break;
                    case 5:
                        valueString += " Include Thickness - Off; Faces - Top;";
                        break;
                    case 6:
                        valueString += " Include Thickness - Off; Faces - Top and Bottom;";
                        break;
                }
            }
            else
            {
                valueString += " Contact Shell - Off;";
            }

            int contactEdgesBeam = ValueAtPosition(v, 3);
            int contactEdgesShell = ValueAtPosition(v, 4);

            // Edges count as on when either digit is non-zero. The nested checks then pick the
            // label: shell digit with beam digit, shell digit alone, or beam digit alone.
            if (contactEdgesBeam + contactEdgesShell > 0)
            {
                valueString += " Contact Edges - On;";

                if (contactEdgesShell > 0)
                {
                    if (contactEdgesBeam > 0)
                    {
                        valueString += " Edges - Beam and Shell Edges;";
                    }
                    else
                    {
                        valueString += " Edges - Shell Edges;";
                    }
                }
                else
                {
                    valueString += " Edges - Beam Edges;";
                }
            }
            else
            {
                valueString += " Contact Edges - Off;";
            }
            return valueString;
        }

        /// <summary>
        /// Returns the decimal digit at `position` by integer-dividing by 10^position and taking
        /// the remainder by 10. Example: value 4321 at position 2 gives 4321 / 100 = 43, and 43 %
        /// 10 = 3. A negative value gives a negative digit, because C# `%` keeps the sign, so -25
        /// at position 0 gives -5.
        /// </summary>
        public int ValueAtPosition(int value, int position)
        {
            int res = value / (int)Math.Pow(10, position);

            res = res % 10;

            return res;
        }

        private static int GetIntFromDouble(double value)
        {
            // Values above int.MaxValue return 0 straight away, before any conversion is tried.
            if (value > int.MaxValue) return 0;

            try
            {
                // `Math.Round` uses round-half-to-even by default, so 2.5 becomes 2 and 3.5
                // becomes 4. Values below int.MinValue, or NaN, make `Convert.ToInt32` throw an
                // overflow, which the catch logs and turns into 0.
                return Convert.ToInt32(Math.Round(value));
            }
            catch (Exception ex)
            {
                ApplicationLevel.Logger.Log(ex);
                return 0;
            }
        }

        /// <summary>
        /// Lists every connection region ID in the model and loads each one fully through
        /// `GetConnectionRegion`. Any exception is logged and an empty list comes back, even if
        /// some regions had already loaded.
        /// </summary>
        public List<IFemConnectionRegion> GetConnectionRegions(FemapTools tools)
        {
            try
            {
                IContact conn = _femap.feConnectionRegion;

                // With `false, 0, 0`, the call returns the IDs and titles of the regions in the
                // model. Only `count` and `ids` are used here.
                conn.GetTitleIDList(false, 0, 0, out int count, out object ids, out object titles);
                List<IFemConnectionRegion> regions = new List<IFemConnectionRegion>();
                if (count > 0)
                {
                    var array = (int[])ids;

                    // Each ID costs a full region load plus a data expansion, so the cost grows
                    // with the number of regions.
                    regions.AddRange(array.Select(id => GetConnectionRegion(id, tools)));
                }

                return regions;
            }
            catch (Exception ex)
            {
                ApplicationLevel.Logger.Log(ex);
                return new List<IFemConnectionRegion>();
            }
        }

        /// <summary>
        /// Loads region `id` into the FEMAP connection-region object and copies only the fields
        /// that matter for its `RegionType`. It then calls `GetConnectionRegionData` to fill in the
        /// element, node and bounding-box data.
        /// </summary>
        public FemConnectionRegion GetConnectionRegion(int id, FemapTools tools)
        {
            var region = (ConnectionRegion)_femap.feConnectionRegion;

            // `Get` must run before any property is read, because the region fields below come
            // from whichever region was last loaded.
            region.Get(id);

            var conn = new FemConnectionRegion(id, region.title)
            {
                Type = (RegionType)region.type
            };

            // The type checks are separate `if`s, but a region has only one type, so at most one
            // block runs. Both Contact and Rotor set `CoordinateSystem` from `refCSys`.
            if (conn.Type == RegionType.Contact)
            {
                conn.ReferenceNodeId = region.refNode;
                conn.CoordinateSystem = region.refCSys;
                conn.Rigid = region.rigid;
                conn.Offset = region.offset;
                conn.OutputType = (ConnectionOutputType)region.Output;
            }

            if (conn.Type == RegionType.NonstructuralMass)
            {
                conn.Nsm.Type = (NonStructuralMassType)region.MassType;
            }

            if (conn.Type == RegionType.Fluid)
            {
                conn.FluidZFreeOn = region.FluidZFreeOn;
                conn.FluidZFree = region.FluidZFree;
                conn.FluidExactIntegFact = region.FluidExactIntegFact;
                conn.FluidDensity = region.FluidDensity;
                conn.FluidCharLength = region.FluidCharLength;
                conn.FluidXzSymmetry = (FluidSymmetryType)region.FluidXZSymmetry;
                conn.FluidYzSymmetry = (FluidSymmetryType)region.FluidYZSymmetry;
            }

            if (conn.Type == RegionType.Bolt)
            {
                conn.BoltType = (BoltType)region.BoltType;
                conn.BoltDirection = (BoltDirection)region.BoltDir;
            }

            if (conn.Type == RegionType.Rotor)
            {
                conn.CoordinateSystem = region.refCSys;
                conn.RotorSpeed = region.RotorSpeed;
                conn.RotorOverallDamp = region.RotorOverallDamp;
                conn.RotorMatlDamp = region.RotorMatlDamp;
                conn.RotorFemLoadId = region.RotorLoadSet;
            }

            // `GetConnectionRegionData` loads the region again by `Id`, so it does not depend on
            // the state left by the `Get` above.
            GetConnectionRegionData(conn, tools);
            return conn;
        }

        /// <summary>
        /// Fills `BorderNodeIds`, `ElementIds`, `AllNodeIds` and `BoundsBox` on a region. It sorts
        /// the region's contact entries by kind code and expands each group into mesh IDs through
        /// the rule helpers. It returns without changing anything when `region` is not a
        /// `FemConnectionRegion`.
        /// </summary>
        public void GetConnectionRegionData(IFemConnectionRegion region, FemapTools tools)
        {
            IContact conn = _femap.feConnectionRegion;

            FemConnectionRegion connectionRegion = region as FemConnectionRegion;

            if (connectionRegion == null)
                return;

            conn.Get(region.Id);

            // The outputs of this title list are not read later in the method.
            conn.GetTitleIDList(false, 0, 0, out int count, out object ids, out object titles);

            //get contact data
            conn.GetContactList(out var nContacts,
                                out var arrKind,
                                out var arrTargetEID,
                                out var arrParam,
                                out var arrTeid);

            // The target-ID and kind arrays are read as parallel arrays. The loop below walks
            // `tEids` and indexes `kinds` at the same position.
            int[] tEids = (int[])arrTargetEID;
            int[] kinds = (int[])arrKind;

            // A region with no contact entries can return null arrays. Replacing them with empty
            // arrays lets the loop and the rule calls run and produce empty results.
            if (tEids == null)
                tEids = new int[0];

            if (kinds == null)
                kinds = new int[0];

            var eIds = new List<int>();

            var surfIds = new List<int>();

            var curveIds = new List<int>();

            var nodeIds = new List<int>();

            var propIds = new List<int>();

            for (int j = 0; j < tEids.Length; j++)
            {

                // Kind codes other than the five listed fall through the `switch` and are ignored.
                switch (kinds[j])
                {
                    //beam
                    case 4:
                        curveIds.Add(tEids[j]);
                        break;
                    //shell
                    case 5:
                        propIds.Add(tEids[j]);
                        break;
                    //point
                    case 8:
                        nodeIds.Add(tEids[j]);
                        break;
                    //solid face
                    case 7:
                        surfIds.Add(tEids[j]);
                        break;
                    //group
                    case 11:
                        eIds.Add(tEids[j]);
                        break;
                }
            }

            // The same property IDs are expanded twice, once into element IDs and once into node
            // IDs. The `false` flag here is paired with `true` further down, where the extra nodes
            // go only into the all-nodes list.
            List<int> elementIds = GetEntitiesSurfaceByRule(propIds.ToArray(), MeshType.Element, false).ToList();
            List<int> startEndNodeIds = GetEntitiesSurfaceByRule(propIds.ToArray(), MeshType.Node, false).ToList();

            elementIds.AddRange(GetEntitiesCurveByRule(curveIds.ToArray(), MeshType.Element).ToList());
            startEndNodeIds.AddRange(GetEntitiesCurveByRule(curveIds.ToArray(), MeshType.Node).ToList());

            elementIds.AddRange(nodeIds.ToArray());
            startEndNodeIds.AddRange(surfIds.ToArray());

            // Kind-11 IDs go through two rule steps: first to elements by property, then to the
            // nodes on those elements. The first result is added to the element list and the
            // second to the border nodes.
            int[] elementTopIds = GetNodesByRule(eIds.ToArray(), zGroupDefinitionType.FGD_ELEM_BYPROP);
            int[] elementBottomIds = GetNodesByRule(elementTopIds.ToArray(), zGroupDefinitionType.FGD_NODE_ONELEM);

            elementIds.AddRange(elementTopIds);
            startEndNodeIds.AddRange(elementBottomIds);

            // The arrays are taken before the `true`-flag nodes are added, so `BorderNodeIds`
            // leaves those nodes out and only `AllNodeIds` has them. `ElementIds` and
            // `BorderNodeIds` are not deduplicated.
            region.BorderNodeIds = startEndNodeIds.ToArray();
            region.ElementIds = elementIds.ToArray();

            startEndNodeIds.AddRange(GetEntitiesSurfaceByRule(propIds.ToArray(), MeshType.Node, true));

            // `Distinct` removes nodes reached through more than one route, for example a node
            // found both as a border node and through the `true` expansion.
            region.AllNodeIds = startEndNodeIds.Distinct().ToArray();

            conn.BoundingBox(out object boundsBox);
            // A null box becomes six zeros, so callers always get a six-value array.
            if (boundsBox == null)
                boundsBox = new double[6];

            region.BoundsBox = (double[])boundsBox;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Picks out values from the raw property array `pval` using the index table for the
        /// element type. Plate types use `_plateValuesIndexes` and beam types use
        /// `_beamValuesIndexes`. Every other listed type keeps the one-entry default `{0}`, so it
        /// gets back a single value, `pval[0]`. A type not listed throws
        /// `ArgumentOutOfRangeException`.
        /// </summary>
        private double[] ParsePropertyFields(ElementType type, double[] pval)
        {
            int[] fieldIndexes = new int[1];

            switch (type)
            {
                case ElementType.LPlate:
                case ElementType.PPlate:
                    fieldIndexes = _plateValuesIndexes;
                    break;
                case ElementType.LBeam:
                case ElementType.PBeam:
                    fieldIndexes = _beamValuesIndexes;
                    break;
                case ElementType.LMembrane:
                case ElementType.PMembrane:
                    break;
                case ElementType.LLaminate:
                    break;
                case ElementType.LMass:
                    break;
                case ElementType.LSpring:
                    break;
                case ElementType.LLink:
                case ElementType.LRod:
                case ElementType.LGap:
                case ElementType.LDofSpring:
                    break;
                case ElementType.LStiffnessMatrix:
                    break;
                case ElementType.LSolid:
                    break;
                case ElementType.PSolid:
                case ElementType.LAxisymmetricShell:
                case ElementType.LMassMatrix:
                case ElementType.PAxisymmetricShell:
                    break;
                case ElementType.LBar:
                    break;
                case ElementType.LTube:
                    break;
                case ElementType.LRigid:
                    break;
                case ElementType.LContact:
                    break;
                case ElementType.LCurvedBeam:
                    break;
                case ElementType.LPlaneStrain:
                case ElementType.LAxisymmetric:
                case ElementType.PPlaneStrain:
                case ElementType.PAxisymmetric:
                case ElementType.LCurvedTube:
                case ElementType.LSlideLine:
                    break;
                case ElementType.PlotOnly:
                    break;
                case ElementType.LShear:
                case ElementType.PShear:
                case ElementType.LBending:
                case ElementType.PBending:
                case ElementType.PLaminate:
                case ElementType.LPlotOnlyPlate:
                case ElementType.WeldFastener:
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }

            double[] fieldValues = new double[fieldIndexes.Length];

            for (int i = 0; i < fieldIndexes.Length; i++)
            {
                // Every index in the chosen table must be less than `pval.Length`, or an
                // `IndexOutOfRangeException` leaves this method.
                fieldValues[i] = pval[fieldIndexes[i]];
            }

            return fieldValues;
        }

        #endregion

        #region Forces, Moments

        /// <summary>
        /// Sums the loads of one load set over the whole model and returns the X, Y and Z force
        /// totals, rounded to two decimals. It returns false on any exception. Because the outputs
        /// are `ref`, a failure before they are assigned leaves the caller's values unchanged.
        /// </summary>
        public bool GetSumOfForces(int loadSetId, ref double forceX, ref double forceY, ref double forceZ)
        {
            try
            {
                LoadSet loadSet1 = _femap.feLoadSet;
                // The load set is made active in two ways, through `LoadSet.Active` and through
                // `set_Info_ActiveID` for load data, before the sum is requested.
                loadSet1.Active = loadSetId;
                double[] vec = new double[3];

                _femap.set_Info_ActiveID(zDataType.FT_LOAD_DIR, loadSetId);
                // The two `false` flags and the `1, 1` arguments ask for the sum over the whole
                // model. `vec` is an all-zero summation point.
                _femap.feCheckSumForces(false, false, false, 1, 1, vec, 0, out object vecOut);

                double[] loadValues = (double[])vecOut;

                // Two-decimal rounding uses round-half-to-even, so 1.006 becomes 1.01 and 0.125
                // becomes 0.12.
                forceX = Math.Round(loadValues[9], 2);//sub = 10
                forceY = Math.Round(loadValues[10], 2);//sub = 11
                forceZ = Math.Round(loadValues[11], 2);//sub = 12
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sums loads over the given elements only, about the point `centerForce`, and returns the
        /// whole result vector from FEMAP unchanged. `summedFoces` stays an empty array when the
        /// method returns false.
        /// </summary>
        public bool GetAllSummedForces(int[] elementsIds, double[] centerForce, out double[] summedFoces)
        {
            summedFoces = new double[0];

            try
            {
                Set set1 = _femap.feSet;
                // A null `elementsIds` throws here, and the catch turns that into `false`.
                set1.AddArray(elementsIds.Length, elementsIds.ToArray());
                _femap.feCheckSumForces(true, false, false, 0, set1.ID, centerForce, 0, out var vecOut);

                summedFoces = (double[])vecOut;
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sums forces and moments for a load set, about the origin of coordinate system
        /// `coordSysId`, and reports them in that system. Result slots 9 to 11 are forces and 12 to
        /// 14 are moments. On any exception it logs the error and returns all zeros with an origin
        /// of (0, 0, 0).
        /// </summary>
        public ForceMomentInfo GetSumOfForcesAndMoments(int loadSetId, int coordSysId, int[] elementIds, int[] nodeids)
        {
            try
            {
                LoadSet LoadSet1 = _femap.feLoadSet;
                LoadSet1.Active = loadSetId;

                _femap.set_Info_ActiveID(zDataType.FT_LOAD_DIR, loadSetId);

                CSys csys = _femap.feCSys;
                // The origin of the loaded coordinate system is used as the summation point, and
                // it is also stored in the returned `ForceMomentInfo`.
                csys.Get(coordSysId);

                var origin = (double[])csys.origin;

                object vecOut;

                // Element lists with at least one entry are summed over the element and node sets.
                // An empty list or null falls back to the sum over the whole model (the set flag is
                // off).
                if (elementIds != null && elementIds.Length > 0)
                {
                    Set set = _femap.feSet;
                    set.AddArray(elementIds.Length, elementIds);

                    Set set2 = _femap.feSet;
                    // When element IDs are given, `nodeids` must not be null. A null value throws
                    // here and the catch returns the all-zero result.
                    set2.AddArray(nodeids.Length, nodeids);

                    // The set IDs are passed as node set first (`set2.ID`), then element set
                    // (`set.ID`), with the third flag on so that the sum is limited to these sets.
                    _femap.feCheckSumForces(true, false, true, set2.ID, set.ID, origin, coordSysId, out vecOut);
                }
                else
                {
                    _femap.feCheckSumForces(true, false, false, 1, 1, origin, coordSysId, out vecOut);
                }

                var loadValues = (double[])vecOut;

                var finfo = new ForceMomentInfo(loadValues[9], loadValues[10], loadValues[11],
                                                loadValues[12], loadValues[13], loadValues[14], origin);

                return finfo;
            }
            catch (Exception ex)
            {
                ApplicationLevel.Logger.Log(ex);
                return new ForceMomentInfo(0, 0, 0, 0, 0, 0, new double[3]);
            }
        }

        #endregion

        #region Elements By Types

        /// <summary>
        /// Collects the IDs of every element whose type matches any of `types`, by adding one
        /// by-type rule for each. Types that appear twice add the same elements twice to one set,
        /// which does not change the result. An empty set or any exception returns an empty array.
        /// </summary>
        public int[] GetElementsByTypes(IEnumerable<NastranElementType> types)
        {
            try
            {
                Set set = _femap.feSet;

                foreach (var type in types)
                {
                    set.AddRule((int)type, zGroupDefinitionType.FGD_ELEM_BYTYPE);
                }

                set.GetArray(out int count, out object arrOut);

                // When nothing matched, `arrOut` is not cast, so callers get an empty array
                // instead of a possible null.
                if (count == 0) return new int[0];

                return (int[])arrOut;
            }
            catch (Exception)
            {
                return new int[0];
            }
        }

        /// <summary>
        /// Builds a FEMAP `Set` holding the elements of one category. Most categories use by-type
        /// rules, but `Solid` uses by-shape rules. `Other` is every element minus the union of all
        /// the other categories' rules. A category not in the `switch` returns an empty set. On
        /// failure it reports an error message and returns null, which callers must check.
        /// </summary>
        private Set SelectElementsOfSupportedType(FemElementType type)
        {
            try
            {
                Set set = _femap.feSet;

                switch (type)
                {
                    case FemElementType.Beam:

                        set.AddRule(5, zGroupDefinitionType.FGD_ELEM_BYTYPE);
                        set.AddRule(37, zGroupDefinitionType.FGD_ELEM_BYTYPE);
                        set.AddRule(8, zGroupDefinitionType.FGD_ELEM_BYTYPE);
                        set.AddRule(31, zGroupDefinitionType.FGD_ELEM_BYTYPE);

                        break;
                    case FemElementType.Plate:

                        set.AddRule(17, zGroupDefinitionType.FGD_ELEM_BYTYPE);
                        set.AddRule(18, zGroupDefinitionType.FGD_ELEM_BYTYPE);
                        set.AddRule(11, zGroupDefinitionType.FGD_ELEM_BYTYPE);
                        set.AddRule(12, zGroupDefinitionType.FGD_ELEM_BYTYPE);
                        set.AddRule(13, zGroupDefinitionType.FGD_ELEM_BYTYPE);
                        set.AddRule(14, zGroupDefinitionType.FGD_ELEM_BYTYPE);
                        set.AddRule(15, zGroupDefinitionType.FGD_ELEM_BYTYPE);
                        set.AddRule(16, zGroupDefinitionType.FGD_ELEM_BYTYPE);
                        set.AddRule(19, zGroupDefinitionType.FGD_ELEM_BYTYPE);
                        set.AddRule(20, zGroupDefinitionType.FGD_ELEM_BYTYPE);

                        break;
                    case FemElementType.Solid:

                        // These are shape codes, not type codes. The same numbers mean different
                        // things under `FGD_ELEM_BYSHAPE` than under `FGD_ELEM_BYTYPE`.
                        set.AddRule(7, zGroupDefinitionType.FGD_ELEM_BYSHAPE);
                        set.AddRule(8, zGroupDefinitionType.FGD_ELEM_BYSHAPE);
                        set.AddRule(11, zGroupDefinitionType.FGD_ELEM_BYSHAPE);
                        set.AddRule(12, zGroupDefinitionType.FGD_ELEM_BYSHAPE);
                        set.AddRule(6, zGroupDefinitionType.FGD_ELEM_BYSHAPE);
                        set.AddRule(10, zGroupDefinitionType.FGD_ELEM_BYSHAPE);

                        break;
                    case FemElementType.Bar:

                        set.AddRule(2, zGroupDefinitionType.FGD_ELEM_BYTYPE);

                        break;
                    case FemElementType.Rod:

                        set.AddRule(1, zGroupDefinitionType.FGD_ELEM_BYTYPE);
                        set.AddRule(3, zGroupDefinitionType.FGD_ELEM_BYTYPE);

                        break;
                    case FemElementType.Mass:

                        set.AddRule(27, zGroupDefinitionType.FGD_ELEM_BYTYPE);

                        break;
                    case FemElementType.Rigid:

                        set.AddRule(29, zGroupDefinitionType.FGD_ELEM_BYTYPE);

                        break;
                    case FemElementType.SpringDumper:

                        set.AddRule(6, zGroupDefinitionType.FGD_ELEM_BYTYPE);

                        break;
                    case FemElementType.Gap:

                        set.AddRule(9, zGroupDefinitionType.FGD_ELEM_BYTYPE);

                        break;
                    case FemElementType.Laminate:

                        set.AddRule(21, zGroupDefinitionType.FGD_ELEM_BYTYPE);
                        set.AddRule(22, zGroupDefinitionType.FGD_ELEM_BYTYPE);

                        break;
                    case FemElementType.Plot:

                        set.AddRule(10, zGroupDefinitionType.FGD_ELEM_BYTYPE);
                        set.AddRule(32, zGroupDefinitionType.FGD_ELEM_BYTYPE);

                        break;
                    case FemElementType.Other:
                        // Starts from all elements and removes `set2`, which repeats every rule
                        // from the cases above. If a rule is added to or changed in one category,
                        // it must be changed here as well, or `Other` will overlap that category.
                        set.AddAll(zDataType.FT_ELEM);
                        Set set2 = _femap.feSet;
                        set2.AddRule(5, zGroupDefinitionType.FGD_ELEM_BYTYPE);
                        set2.AddRule(37, zGroupDefinitionType.FGD_ELEM_BYTYPE);
                        set2.AddRule(8, zGroupDefinitionType.FGD_ELEM_BYTYPE);
                        set2.AddRule(31, zGroupDefinitionType.FGD_ELEM_BYTYPE);
                        set2.AddRule(17, zGroupDefinitionType.FGD_ELEM_BYTYPE);
                        set2.AddRule(18, zGroupDefinitionType.FGD_ELEM_BYTYPE);
                        set2.AddRule(11, zGroupDefinitionType.FGD_ELEM_BYTYPE);
                        set2.AddRule(12, zGroupDefinitionType.FGD_ELEM_BYTYPE);
                        set2.AddRule(13, zGroupDefinitionType.FGD_ELEM_BYTYPE);
                        set2.AddRule(14, zGroupDefinitionType.FGD_ELEM_BYTYPE);
                        set2.AddRule(15, zGroupDefinitionType.FGD_ELEM_BYTYPE);
                        set2.AddRule(16, zGroupDefinitionType.FGD_ELEM_BYTYPE);
                        set2.AddRule(19, zGroupDefinitionType.FGD_ELEM_BYTYPE);
                        set2.AddRule(20, zGroupDefinitionType.FGD_ELEM_BYTYPE);
                        set2.AddRule(7, zGroupDefinitionType.FGD_ELEM_BYSHAPE);
                        set2.AddRule(8, zGroupDefinitionType.FGD_ELEM_BYSHAPE);
                        set2.AddRule(11, zGroupDefinitionType.FGD_ELEM_BYSHAPE);
                        set2.AddRule(12, zGroupDefinitionType.FGD_ELEM_BYSHAPE);
                        set2.AddRule(6, zGroupDefinitionType.FGD_ELEM_BYSHAPE);
                        set2.AddRule(10, zGroupDefinitionType.FGD_ELEM_BYSHAPE);
                        set2.AddRule(2, zGroupDefinitionType.FGD_ELEM_BYTYPE);
                        set2.AddRule(1, zGroupDefinitionType.FGD_ELEM_BYTYPE);
                        set2.AddRule(3, zGroupDefinitionType.FGD_ELEM_BYTYPE);
                        set2.AddRule(6, zGroupDefinitionType.FGD_ELEM_BYTYPE);
                        set2.AddRule(27, zGroupDefinitionType.FGD_ELEM_BYTYPE);
                        set2.AddRule(29, zGroupDefinitionType.FGD_ELEM_BYTYPE);
                        set2.AddRule(9, zGroupDefinitionType.FGD_ELEM_BYTYPE);
                        set2.AddRule(21, zGroupDefinitionType.FGD_ELEM_BYTYPE);
                        set2.AddRule(22, zGroupDefinitionType.FGD_ELEM_BYTYPE);
                        set2.AddRule(10, zGroupDefinitionType.FGD_ELEM_BYTYPE);
                        set2.AddRule(32, zGroupDefinitionType.FGD_ELEM_BYTYPE);
                        set.RemoveSet(set2.ID);
                        break;
                }

                return set;
            }
            catch (Exception)
            {
                OnErrorMessage(Resources.SelectElementsFailed);
                return null;
            }
        }

        /// <summary>
        /// Fills the caller's arrays with element data for one category, reading the elements in
        /// batches of up to 100000 IDs. Per-element arrays are flat: `orient` has 3 values per
        /// element, `nodes` 20, `releases` 12 and `offsets` 6. Returns false if selection fails or
        /// any exception occurs.
        /// </summary>
        public bool GetElementList( FemElementType type, ref int count, 
                                    ref int[] ids, 
                                    ref int[] propertyIDs, ref FemElementType[] elemType, ref int[] topology, 
                                    ref double[] orient, ref int[] orientId, ref int[] nodes, ref int[] releases, ref double[] offsets, 
                                    ref int[] layers, ref int[] materialOrientType, ref int[] materialCSys)
        {
            try
            {
                Set set = SelectElementsOfSupportedType(type);
                
                if (set == null)
                {
                    // When selection fails, only some arrays are reset to empty. `count`,
                    // `orientId`, `releases`, `offsets`, `layers` and the material arrays keep
                    // whatever the caller passed in.
                    ids = new int[0];
                    propertyIDs = new int[0];
                    elemType = new FemElementType[0];
                    topology = new int[0];
                    orient = new double[0];
                    nodes = new int[0];

                    return false;
                }

                ids = null;

                set.GetArray(out count, out var vecOut);
                
                // An empty selection returns true with `ids` set to null and the other arrays left
                // as passed in.
                if (count == 0)
                {
                    return true;
                }
                
                ids = (int[])vecOut;

                int numberToGet = 0;

                int numberOftoGet = 100000;

                // All output arrays are allocated once at the full element count, and each batch
                // copies into its own slice.
                AllocateMemory(out propertyIDs, out elemType,
                               out topology, out orient, out orientId, out nodes, out releases,
                               out offsets, out layers, out materialOrientType, out materialCSys, ids.Length);

                while (numberToGet < ids.Length)
                {
                    int[] elementIds = GetElementIDsSelection(ids, numberToGet, numberOftoGet);

                    int[] propertyIDsTemp, typeRaw, topologyTemp, orientIdsTemp, nodesTemp, releasesTemp, layersTemp;
                    double[] orientTemp, offsetsTemp;
                    int[] materialOrientTemp = null;
                    int[] materialCSysTemp = null;

                    // FEMAP application versions from 1130 use the longer `GetElementData`
                    // overload, which also returns material orientation type and material
                    // coordinate system. On older versions those two stay null and are not copied.
                    if (_femap.feAppVersion() >= 1130)
                    {
                        GetElementData(elementIds, out propertyIDsTemp, out typeRaw,
                                       out topologyTemp, out orientTemp, out orientIdsTemp, out nodesTemp, out releasesTemp,
                                       out offsetsTemp, out layersTemp, out _, out materialOrientTemp, out materialCSysTemp, out _, out _);
                    }
                    else
                    {
                        GetElementData(elementIds, out propertyIDsTemp, out typeRaw,
                                       out topologyTemp, out orientTemp, out orientIdsTemp, out nodesTemp, out releasesTemp,
                                       out offsetsTemp, out layersTemp);
                    }
                    
                    // Shrinks the last batch to the IDs that are left. Example: 250000 IDs give
                    // batches starting at 0, 100000 and 200000, and the third is cut to 250000 -
                    // 200000 = 50000.
                    if (numberToGet + numberOftoGet >= ids.Length)
                    {
                        numberOftoGet = ids.Length - numberToGet;
                    }

                    Array.Copy(propertyIDsTemp, 0, propertyIDs, numberToGet, numberOftoGet);

                    for (int i = 0; i < numberOftoGet; i++)
                    {
                        elemType[numberToGet + i] = (FemElementType)typeRaw[i];
                    }

                    Array.Copy(topologyTemp, 0, topology, numberToGet, numberOftoGet);
                    Array.Copy(orientTemp, 0, orient, numberToGet * 3, numberOftoGet * 3);
                    Array.Copy(orientIdsTemp, 0, orientId, numberToGet, numberOftoGet);
                    // The offsets multiply by each array's stride. Example: for a second batch
                    // starting at element 100000, the node data goes in at index 2000000.
                    Array.Copy(nodesTemp, 0, nodes, numberToGet * 20, numberOftoGet * 20);
                    Array.Copy(releasesTemp, 0, releases, numberToGet * 12, numberOftoGet * 12);
                    Array.Copy(offsetsTemp, 0, offsets, numberToGet * 6, numberOftoGet * 6);
                    Array.Copy(layersTemp, 0, layers, numberToGet, numberOftoGet);
                    
                    if (materialOrientTemp != null)
                        Array.Copy(materialOrientTemp, 0, materialOrientType, numberToGet, numberOftoGet);
                    
                    if (materialCSysTemp != null)
                        Array.Copy(materialCSysTemp, 0, materialCSys, numberToGet, numberOftoGet);

                    numberToGet += numberOftoGet;
                }
            }
            catch (Exception ex)
            {
                ApplicationLevel.Logger.Log(ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rebuilds a rigid element from FEMAP. Nodes from the element's node list come first, with
        /// weights and constrained DOFs. They are followed by the positive nodes from its element
        /// data, marked with the opposite `Dependent` flag. `RigidInterpolate` chooses RBE3 over
        /// RBE2. Returns null if the node list call fails or any exception occurs, and exceptions
        /// are also logged and shown through `Msg.Errors`.
        /// </summary>
        public FemRigidElement GetRigid(int elementId)
        {
            try
            {
                Elem elem = _femap.feElem;
                elem.Get(elementId);
                int nodeCount = 0;

                // DOF values are in the order `Enum.GetValues` returns them. Index 0 is used as
                // the empty starting value, and indexes 1 and up are matched to the six per-node
                // constraint flags.
                var dofEnums = Enum.GetValues(typeof(DOF)).Cast<DOF>().ToList();

                if (elem.GetNodeList(nodeCount, out int numberGet, out object nodIDsOut, out object facesOut,
                                         out object GfactorsOut, out object ConstraintsOut) == zReturnCode.FE_OK)
                {
                    var nodes = new List<IFemRigidElementNode>();

                    var nIDs = (int[])nodIDsOut;
                    var gFactors = (double[])GfactorsOut;
                    var constraints = (int[])ConstraintsOut;

                    var interp = elem.RigidInterpolate;

                    for (int i = 0; i < numberGet; i++)
                    {
                        DOF currentDof = (DOF)0;

                        for (int l = 1; l < dofEnums.Count; l++)
                        {
                            // Constraints are six flags per node, one after another. Example: node
                            // i = 2 with l = 3 reads `constraints[14]`. A flag of 1 toggles that
                            // DOF into `currentDof`.
                            if (constraints[i*6 + l - 1] == 1)
                                currentDof ^= dofEnums[l];
                        }

                        nodes.Add(new FemRigidElementNode
                                  {
                                      NodeId = nIDs[i],
                                      Weight = gFactors[i],
                                      Dof = currentDof,
                                      Dependent = !interp,
                                  });
                    }

                    // Element data for this single element: `correspNodeIds` holds its node slots,
                    // with 0 for unused ones, and `rels` holds its release flags.
                    GetElementData(new []{elementId}, out var pids, out var etypes, out var topo, out var orient, out var orids, 
                        out var correspNodeIds, out var rels, out var offs, out var layers);
                    
                    foreach (var i in correspNodeIds.Where(x => x > 0))
                    {
                        DOF currentDof = (DOF) 0;

                        // The same first six release flags are used for every node added in this
                        // loop, so all of these nodes get the same DOF value.
                        for (int l = 0; l < 6; l++)
                        {
                            if (rels[l] == 1)
                                currentDof ^= dofEnums[l+1];
                        }

                        nodes.Add(new FemRigidElementNode
                                  {
                                      NodeId = i,
                                      Dependent = interp,
                                      Dof = currentDof
                                  });

                    }

                    return new FemRigidElement(elementId, nodes)
                           {
                               Rbe = interp ? RBEType.RBE3 : RBEType.RBE2
                           };
                }
            }
            catch (Exception ex)
            {
                ApplicationLevel.Logger.Log(ex);

                Msg.Errors(ex.Message, true);
            }

            return null;
        }

        /// <summary>
        /// Returns one thickness per element, rounded to six decimals. A value is filled in only
        /// for 3- and 6-node triangles and 4- and 8-node quads whose element average matches the
        /// grid values (min and average for triangles, plus max for quads). Any other element stays
        /// 0. An exception returns an all-zero array of the input length.
        /// </summary>
        public double[] GetElementThicknesses(int[] elementIDs)
        {
            try
            {
                if (elementIDs.Length == 0) return new double[0];

                var thickness = new double[elementIDs.Length];
                Elem elem = _femap.feElem;
                for (int i = 0; i < elementIDs.Length; i++)
                {
                    // The same `Elem` object is reloaded for each ID, so `thickness` and
                    // `topology` below always refer to the element loaded in this pass.
                    elem.Get(elementIDs[i]);

                    var retCode = elem.thickness(out var tminElement, out var tavlElement,
                                                 out var tminGrid, out var tavgGrid, out var tmaxGrid);

                    if (retCode == zReturnCode.FE_OK)
                    {
                        if (elem.topology == zTopologyType.FTO_TRIA3 ||
                            elem.topology == zTopologyType.FTO_TRIA6)
                        {
                            if (tavlElement.IsEqual(tminGrid) && tavlElement.IsEqual(tavgGrid))
                            {
                                thickness[i] = Math.Round(tavlElement, 6);
                            }
                        }

                        if (elem.topology == zTopologyType.FTO_QUAD4 ||
                            elem.topology == zTopologyType.FTO_QUAD8)
                        {
                            if (tavlElement.IsEqual(tavgGrid) && tavlElement.IsEqual(tmaxGrid) && tavlElement.IsEqual(tminGrid))
                            {
                                thickness[i] = Math.Round(tavlElement, 6);
                            }
                        }
                    }
                }
                return thickness;
            }
            catch (Exception)
            {
                return new double[elementIDs.Length];
            }
        }

        /// <summary>
        /// Lists every ID of one entity kind by casting `FemEntityType` straight to `zDataType`, so
        /// the two enums' values must line up. Any failure, including a null array from an empty
        /// set, is swallowed and leaves the list empty.
        /// </summary>
        public List<int> GetAllIdsByType(FemEntityType femEntityType)
        {
            var ids = new List<int>();

            try
            {
                Set set = _femap.feSet;

                set.AddAll((zDataType)femEntityType);

                set.GetArray(out int count, out object nIds);

                ids.AddRange((int[])nIds);
            }
            catch (Exception)
            {
                // ignored
            }

            return ids;
        }

        #endregion
    }
}
