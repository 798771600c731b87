/*
 * Reads which nodes or elements are visible in the active Femap view, and translates Femap load
 * type codes into the program's own load categories. The visible-entity lookup branches on a
 * version number: below 1130 it decodes the view's group setting and gathers entities itself, and
 * from 1130 up it has a Femap set collect the visible entities for the view directly. Any
 * exception in that lookup yields an empty array. The two load helpers are pure mappings: one
 * derives the entity kind a load sits on from its data type and a character of the load type's
 * enum name, the other maps each load type to a category.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ModelInterface.Constraint;
using DALTEDOR.FEMInterface.Enums;
using Femap = femap;

namespace DALTEDOR.FemapAPI
{
    /// <summary>A class to read entities such as elements and nodes from a Femap Model.</summary>
    public partial class FemapEntityReader: FemapBase
    {
        /// <summary>
        /// Femap model object through which every view, set and active-ID query in this class is
        /// made.
        /// </summary>
        private readonly femap.model _femap;

        /// <summary>
        /// Asks the view manager for the active view ID and delegates. The version argument is
        /// passed through unchanged and picks the lookup strategy.
        /// </summary>
        public int[] GetAllVisibleNodes(int version, FemapViewManager viewManager) => GetAllVisibleEntities(version, viewManager.GetActiveViewId(), FemEntityType.Node);

        public int[] GetAllVisibleElements(int version, FemapViewManager viewManager) => GetAllVisibleEntities(version, viewManager.GetActiveViewId(), FemEntityType.Element);


        #region Private Methods

        /// <summary>
        /// Returns IDs of visible entities of the requested kind in the given view, or an empty
        /// array when there are none, the group setting is not recognised, or any call throws. Any
        /// kind other than Element is treated as nodes.
        /// </summary>
        private int[] GetAllVisibleEntities(int version, int activeViewId, FemEntityType type)
        {
            try
            {
                // Versions below 1130 reproduce visibility by hand from the view's group setting.
                // Versions 1130 and above go to the AddVisible path at the end of the method.
                if (version < 1130)
                {
                    var view = _femap.feView;
                    // Loads the active view's data into the view object, so that Group, read on
                    // the next line, describes that view rather than whatever the object last
                    // held.
                    view.Get(activeViewId);
                    // Group is matched against three values: -1 takes the model's active group, -2
                    // a list of groups, and 0 all entities. Any other value, including a positive
                    // number, reaches the final empty-array return.
                    var group = view.Group;

                    // check if group is a single group
                    if (group == -1)
                    {
                        // Uses the model-wide active group ID, not a group stored on the view.
                        var id = _femap.get_Info_ActiveID(femap.zDataType.FT_GROUP);
                        var groups = GetEntitiesFromGroup(id, type);
                        return groups;
                    }
                    // check if a group list is set
                    if (group == -2)
                    {
                        // Returns a count plus a COM variant holding signed group IDs, where the
                        // sign says whether the group adds or removes entities.
                        view.GetMultiGroupList(out int groupsCount, out object groupList);
                        var includeEntities = new List<int>();
                        var excludeEntities = new List<int>();
                        var groupIDs = (int[])groupList;
                        // Reads only groupsCount entries of the cast array.
                        for (int i = 0; i < groupsCount; i++)
                        {
                            // Math.Abs gives the real group ID and the sign routes its entities.
                            // Example: list {3, -5} where group 3 holds {1, 2, 4} and group 5
                            // holds {2} gives include {1, 2, 4}, exclude {2}, result {1, 4}.
                            var g = GetEntitiesFromGroup(Math.Abs(groupIDs[i]), type);
                            if (groupIDs[i] > 0) includeEntities.AddRange(g);
                            else excludeEntities.AddRange(g);
                        }
                        includeEntities = includeEntities.Distinct().ToList();
                        excludeEntities = excludeEntities.Distinct().ToList();

                        // Exclusion wins: an entity in both an included and an excluded group is
                        // dropped. Except also returns each ID only once.
                        return includeEntities.Except(excludeEntities).ToArray();
                    }
                    // if group is all
                    var set = _femap.feSet;
                    if (group == 0)
                    {
                        // Maps the requested kind to the Femap data type: Element gives FT_ELEM
                        // and anything else FT_NODE.
                        var dataType = (femap.zDataType)(type == FemEntityType.Element ? femap.zDataType.FT_ELEM : femap.zDataType.FT_NODE);
                        // With group setting 0 the view shows everything, so every entity of the
                        // type is added to the set.
                        set.AddAll(dataType); // all entities of the type
                        set.GetArray(out int numEntities, out object entities);
                        // A zero count returns a fresh empty array before the variant is cast.
                        if (numEntities == 0) return new int[0];
                        var es = (int[])entities;
                        return es;
                    }

                    // if group is none
                    return new int[0];
                }

                // new version
                var set2 = _femap.feSet;
                // Same kind-to-data-type mapping as the older branch.
                var dataType2 = (femap.zDataType)(type == FemEntityType.Element ? femap.zDataType.FT_ELEM : femap.zDataType.FT_NODE);
                // Femap resolves the view's visibility itself from the active view ID, so no group
                // decoding is needed here.
                set2.AddVisible(activeViewId, dataType2, true);
                set2.GetArray(out int num, out object ents);
                // Returns an empty array before casting when the set holds nothing.
                if (num == 0) return new int[0];
                var ents2 = (int[])ents;
                return ents2;
            }
            catch (Exception)
            {
                // ignored
                return new int[0];
            }
        }


        /// <summary>
        /// Derives the entity kind from the data type and the character at index 4 of the load
        /// type's enum name, the first character after the four-character prefix. For example,
        /// "FLT_NFORCE"[4] is 'N', and "FLT_CNFORCE"[4] is 'C'.
        /// </summary>
        private FemLoadEntityType GetLoadEntityType(femap.zDataType dataType,femap.zLoadType loadType)
        {

            // Checked before the switch, so super node bearing always gives Surface whatever the
            // data type.
            if (loadType == femap.zLoadType.FLT_SNBEARING) return FemLoadEntityType.Surface; // required for super node bearing

            // An enum value with no defined name prints as its number, for example "7". That
            // string is shorter than four characters and gives None.
            if (loadType.ToString().Length < 4) return FemLoadEntityType.None;

            switch (dataType)
            {
                case femap.zDataType.FT_SURF_LOAD:
                    // For surface loads, 'N' (as in FLT_NPRESSURE) gives Node, and every other
                    // character (as in FLT_EPRESSURE, 'E') gives Element.
                    return loadType.ToString()[4] == 'N'
                        ? FemLoadEntityType.Node
                        : FemLoadEntityType.Element;
                case femap.zDataType.FT_GEOM_LOAD:
                    // For geometry loads the same character names the geometry: FLT_PNFORCE gives
                    // Point, FLT_CNFORCE gives Curve, FLT_SNFORCE gives Surface.
                    switch (loadType.ToString()[4])
                    {
                        case 'P':
                            return FemLoadEntityType.Point;
                        case 'C':
                            return FemLoadEntityType.Curve;
                        case 'S':
                            return FemLoadEntityType.Surface;
                        default:
                            // String does not contain one of the required characters
                            break;
                    }
                    // A geometry load whose character is not P, C or S falls out of the inner
                    // switch and gives None.
                    return FemLoadEntityType.None;
                // Thermal loads are classified by data type alone; the load type's name is not
                // consulted.
                case femap.zDataType.FT_ETHERM_LOAD:
                    return FemLoadEntityType.Element;
                case femap.zDataType.FT_NTHERM_LOAD:
                    return FemLoadEntityType.Node;
                default:
                    return FemLoadEntityType.None;
            }
        }

        /// <summary>
        /// Maps a Femap load type to the program's load category. Most categories gather the node
        /// (N), point (PN), curve (CN) and surface (SN) variants of one physical quantity, so the
        /// result does not show which geometry the load was applied to.
        /// </summary>
        private FemLoadType GetType(femap.zLoadType loadType)
        {
            switch (loadType)
            {
                case femap.zLoadType.FLT_NACCELERATION:
                case femap.zLoadType.FLT_PNACCELERATION:
                case femap.zLoadType.FLT_CNACCELERATION:
                case femap.zLoadType.FLT_SNACCELERATION:
                    return FemLoadType.Acceleration;

                case femap.zLoadType.FLT_NROTACCELERATION:
                case femap.zLoadType.FLT_PNROTACCELERATION:
                case femap.zLoadType.FLT_CNROTACCELERATION:
                case femap.zLoadType.FLT_SNROTACCELERATION:
                    return FemLoadType.RotationAcceleration;

                case femap.zLoadType.FLT_NDISPLACEMENT:
                case femap.zLoadType.FLT_PNDISPLACEMENT:
                case femap.zLoadType.FLT_CNDISPLACEMENT:
                case femap.zLoadType.FLT_SNDISPLACEMENT:
                    return FemLoadType.Displacement;

                // "Force"
                case femap.zLoadType.FLT_NFORCE:
                case femap.zLoadType.FLT_PNFORCE:
                case femap.zLoadType.FLT_CNFORCE:
                case femap.zLoadType.FLT_SNFORCE:
                    return FemLoadType.Force;

                case femap.zLoadType.FLT_NMOMENT:
                case femap.zLoadType.FLT_PNMOMENT:
                case femap.zLoadType.FLT_CNMOMENT:
                case femap.zLoadType.FLT_SNMOMENT:
                    return FemLoadType.Moment;

                case femap.zLoadType.FLT_NROTVELOCITY:
                case femap.zLoadType.FLT_PNROTVELOCITY:
                case femap.zLoadType.FLT_CNROTVELOCITY:
                case femap.zLoadType.FLT_SNROTVELOCITY:
                    return FemLoadType.RotationVelocity;

                case femap.zLoadType.FLT_NVELOCITY:
                case femap.zLoadType.FLT_PNVELOCITY:
                case femap.zLoadType.FLT_CNVELOCITY:
                case femap.zLoadType.FLT_SNVELOCITY:
                    return FemLoadType.Velocity;

                case femap.zLoadType.FLT_NROTDISPLACEMENT:
                case femap.zLoadType.FLT_PNROTDISPLACEMENT:
                case femap.zLoadType.FLT_CNROTDISPLACEMENT:
                case femap.zLoadType.FLT_SNROTDISPLACEMENT:
                    return FemLoadType.RotationDisplacement;

                // "Linear Force"                    
                case femap.zLoadType.FLT_CNFORCEPERLEN:
                    return FemLoadType.ForcePerLength;

                // "Linear Moment"                    
                case femap.zLoadType.FLT_CNMOMENTPERLEN:
                    return FemLoadType.MomentPerLength;

                // Areal Force
                case femap.zLoadType.FLT_SNFORCEPERAREA:
                    return FemLoadType.ForcePerArea;
                // Curve and surface forces applied at nodes get their own category, distinct from
                // ForcePerLength and ForcePerArea.
                case femap.zLoadType.FLT_CNFORCEATNODE:
                case femap.zLoadType.FLT_SNFORCEATNODE:
                    return FemLoadType.ForceAtNode;

                // "Areal Bending Moment"                     
                case femap.zLoadType.FLT_SNMOMENTPERAREA:
                    return FemLoadType.MomentPerArea;
                case femap.zLoadType.FLT_CNMOMENTATNODE:
                case femap.zLoadType.FLT_SNMOMENTATNODE:
                    return FemLoadType.MomentAtNode;

                // Nodal pressure variants share NodalPressure with the total pressure variants
                // further down, so callers cannot tell those two apart from the result.
                case femap.zLoadType.FLT_NPRESSURE:
                case femap.zLoadType.FLT_PNPRESSURE:
                case femap.zLoadType.FLT_CNPRESSURE:
                case femap.zLoadType.FLT_SNPRESSURE:
                    return FemLoadType.NodalPressure;

                // Element, curve-element and surface-element pressures all map to
                // ElementalPressure.
                case femap.zLoadType.FLT_EPRESSURE:
                case femap.zLoadType.FLT_CEPRESSURE:
                case femap.zLoadType.FLT_SEPRESSURE:
                    return FemLoadType.ElementalPressure;

                case femap.zLoadType.FLT_ELINELOAD:
                    return FemLoadType.ElementalLineLoad;

                // Only the plain node and element temperatures give Temperature; the
                // geometry-based variants below give GeometryTemperature.
                case femap.zLoadType.FLT_NTEMPERATURE:
                case femap.zLoadType.FLT_ETEMPERATURE:
                    return FemLoadType.Temperature;

                // "Free Surface Temperature"                        
                case femap.zLoadType.FLT_PNTEMPERATURE:
                case femap.zLoadType.FLT_CNTEMPERATURE:
                case femap.zLoadType.FLT_CETEMPERATURE:
                case femap.zLoadType.FLT_SNTEMPERATURE:
                case femap.zLoadType.FLT_SETEMPERATURE:
                    return FemLoadType.GeometryTemperature;

                // Supernodal bearing
                case femap.zLoadType.FLT_SNBEARING:
                    return FemLoadType.Bearing;

                // "Heat Flux"
                case femap.zLoadType.FLT_NHEATFLUX:
                case femap.zLoadType.FLT_EHEATFLUX:
                case femap.zLoadType.FLT_PNHEATFLUX:
                case femap.zLoadType.FLT_CNHEATFLUX:
                case femap.zLoadType.FLT_CEHEATFLUX:
                case femap.zLoadType.FLT_SNHEATFLUX:
                case femap.zLoadType.FLT_SEHEATFLUX:
                    return FemLoadType.HeatFlux;

                // "Steam Quality"
                case femap.zLoadType.FLT_NSTEAMQUALITY:
                case femap.zLoadType.FLT_PNSTEAMQUALITY:
                case femap.zLoadType.FLT_CNSTEAMQUALITY:
                case femap.zLoadType.FLT_SNSTEAMQUALITY:
                    return FemLoadType.SteamQuality;

                // Hot Source

                case femap.zLoadType.FLT_NHEATGEN:
                // Node, element and geometry heat generation variants all map to one category.
                case femap.zLoadType.FLT_EHEATGEN:
                case femap.zLoadType.FLT_PNHEATGEN:
                case femap.zLoadType.FLT_CNHEATGEN:
                case femap.zLoadType.FLT_CEHEATGEN:
                case femap.zLoadType.FLT_SNHEATGEN:
                case femap.zLoadType.FLT_SEHEATGEN:
                    return FemLoadType.HeatGeneration;

                // "Total Pressure"
                case femap.zLoadType.FLT_NTOTALPRESSURE:
                case femap.zLoadType.FLT_PNTOTALPRESSURE:
                case femap.zLoadType.FLT_CNTOTALPRESSURE:
                case femap.zLoadType.FLT_SNTOTALPRESSURE:
                    return FemLoadType.NodalPressure;

                // "Scalar"
                case femap.zLoadType.FLT_NSCALAR:
                case femap.zLoadType.FLT_PNSCALAR:
                case femap.zLoadType.FLT_CNSCALAR:
                case femap.zLoadType.FLT_SNSCALAR:
                    return FemLoadType.Scalar;

                // "Radiation, like element convection"
                case femap.zLoadType.FLT_ERADIATION:
                case femap.zLoadType.FLT_CERADIATION:
                case femap.zLoadType.FLT_SERADIATION:
                    return FemLoadType.Radiation;

                // "Fan Curve"
                case femap.zLoadType.FLT_NFANCURVE:
                case femap.zLoadType.FLT_PNFANCURVE:
                case femap.zLoadType.FLT_CNFANCURVE:
                case femap.zLoadType.FLT_SNFANCURVE:
                    return FemLoadType.FanCurve;

                // "Humidity"
                case femap.zLoadType.FLT_NHUMIDITY:
                case femap.zLoadType.FLT_PNHUMIDITY:
                case femap.zLoadType.FLT_CNHUMIDITY:
                case femap.zLoadType.FLT_SNHUMIDITY:
                    return FemLoadType.Humidity;

                // "Surface Convection"
                case femap.zLoadType.FLT_ECONVECTION:
                case femap.zLoadType.FLT_CECONVECTION:
                case femap.zLoadType.FLT_SECONVECTION:
                    return FemLoadType.Convection;

                // "Heat Convection Pair"
                case femap.zLoadType.FLT_NPERIODIC:
                case femap.zLoadType.FLT_PNPERIODIC:
                case femap.zLoadType.FLT_CNPERIODIC:
                case femap.zLoadType.FLT_SNPERIODIC:
                    return FemLoadType.Periodic;

                // "Free Surface Height"
                case femap.zLoadType.FLT_NFLUIDHEIGHT:
                case femap.zLoadType.FLT_PNFLUIDHEIGHT:
                case femap.zLoadType.FLT_CNFLUIDHEIGHT:
                case femap.zLoadType.FLT_SNFLUIDHEIGHT:
                    return FemLoadType.FluidHeight;

                // "Unknown Condition"
                case femap.zLoadType.FLT_NUNKNOWNCONDITION:
                case femap.zLoadType.FLT_PNUNKNOWNCONDITION:
                case femap.zLoadType.FLT_CNUNKNOWNCONDITION:
                case femap.zLoadType.FLT_SNUNKNOWNCONDITION:
                    return FemLoadType.UnknownCondition;

                // "Slip Condition"
                case femap.zLoadType.FLT_NSLIPCONDITION:
                case femap.zLoadType.FLT_PNSLIPCONDITION:
                case femap.zLoadType.FLT_CNSLIPCONDITION:
                case femap.zLoadType.FLT_SNSLIPCONDITION:
                    return FemLoadType.SlipCondition;

                // Bolt preload exists only as an element load here.
                case femap.zLoadType.FLT_EBOLTPRELOAD:
                    return FemLoadType.BoltPreload;

                // These explicitly listed types, and any type not named above, give None, so
                // callers need to handle None as "not mapped".
                case femap.zLoadType.FLT_NBODY:
                case femap.zLoadType.FLT_NTRANSIENT:
                case femap.zLoadType.FLT_CNHEATFLUXPERLEN:
                case femap.zLoadType.FLT_CNHEATFLUXATNODE:
                case femap.zLoadType.FLT_SNHEATFLUXPERAREA:
                case femap.zLoadType.FLT_SNHEATFLUXATNODE:
                case femap.zLoadType.FLT_SNTORQUE:
                default:
                    return FemLoadType.None;
            }
        }

        private Dictionary<int, string> GroupsCache;
        #endregion
    }
}
