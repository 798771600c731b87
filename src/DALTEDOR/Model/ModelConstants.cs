/*
 * Holds the static lookup tables that describe result categories. For each CategoryResultType,
 * parallel arrays give direction labels, unit types and result groups by index, and a separate
 * table lists the result groups offered per category. The public getters choose between the
 * general tables and a smaller Femap-titled set by reading ApplicationSession's UseFemapTitles
 * flag on every call, and they answer ReactionforceHeatFlow before any table lookup. Other members
 * turn result groups and point indices into localized labels and report how many points a category
 * has; PointNameByCategory and PointsCountByCategory split categories the same way. All tables are
 * built once, at type initialization, in textual order.
 */
using SharedResources;
using System.Collections.Generic;
using System.Linq;
using Common;
using ModelInterface;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.FEM;

namespace DALTEDOR.Model
{
    /// <summary>
    /// Every field here is static and set by an initializer, so they all run once, in declaration
    /// order, when the class is first touched; an exception from any initializer, including the
    /// ModelMethods calls inside the tables, makes the whole class unusable for the rest of the
    /// process.
    /// </summary>
    public static class ModelConstants
    {
        /// <summary>
        /// A one-element array holding ModelMethods.PropertyNone, for callers that need a "no
        /// grouping" choice in the same array shape as GroupShortParametersNames.
        /// </summary>
        public static readonly string[] GroupNoneParameters = { ModelMethods.PropertyNone };

        /// <summary>
        /// Localized grouping labels in a fixed order that callers can index by position. The fifth
        /// entry is not a separate resource: it joins the material and thickness group labels with
        /// "/" to form a combined choice.
        /// </summary>
        public static readonly string[] GroupShortParametersNames = {
            SharedResources.Properties.Resources.Property_MaterialGroup,
            SharedResources.Properties.Resources.Property_ThicknessGroup,
            SharedResources.Properties.Resources.Property_SectionGroup,
            SharedResources.Properties.Resources.Load_CombinationGroup,
            SharedResources.Properties.Resources.Property_MaterialGroup +"/"+ SharedResources.Properties.Resources.Property_ThicknessGroup,
            SharedResources.Properties.Resources.Property_Collector
        };

        /// <summary>
        /// Captures CultureInfo.CurrentCulture once, on whichever thread first initializes the
        /// class. Later changes to the thread's CurrentCulture are not seen through this field.
        /// </summary>
        public static readonly System.Globalization.CultureInfo SystemCulture = System.Globalization.CultureInfo.CurrentCulture;

        /// <summary>
        /// Index 0 is the maximum label and index 1 the minimum, the same order used by
        /// ExtremeLoadGroupNames.
        /// </summary>
        public static readonly string[] ExtremeNames = { SharedResources.Properties.Resources.Plot_Max, SharedResources.Properties.Resources.Plot_Min };
        /// <summary>
        /// Ordered max first, then min, so an index chosen for ExtremeNames selects the matching
        /// load-group label here.
        /// </summary>
        public static readonly string[] ExtremeLoadGroupNames = { SharedResources.Properties.Resources.MaxLoad, SharedResources.Properties.Resources.MinLoad };

        //nodal directions constants
        public const int StressDirectionCount = 7;
        public const int NodalResultsDirectionsCount = 8;
        /// <summary>
        /// Direction labels per category. Index i in each array lines up with index i in
        /// ResultDirectionUnitTypes and ResultDirectionResultGroupTypes. Example: Displacement
        /// index 1 is "Uy", with Length units and the Displacements group, while index 6 "UxUyUz"
        /// is Dimensionless and in the Scientific group. Some single-entry arrays are computed once
        /// at initialization through ModelMethods.FemapEquivalentResultTypeToString. RoforcesPlane,
        /// Traceforceplane and Traceforcemultiple all take the Forceelement label, while
        /// Stresslinenodal takes its own label.
        /// </summary>
        private static readonly Dictionary<CategoryResultType, string[]> ResultDirectionNames = new Dictionary<CategoryResultType, string[]> 
        {
            [CategoryResultType.Reactions] = new[]
            {
                "Rx", "Ry", "Rz", "Mx", "My", "Mz", "UxUyUz", "RxRyRz", "UxUyUzRxRyRz"
            },
            [CategoryResultType.Displacement] = new[]
            {
                "Ux", "Uy", "Uz", "Rx", "Ry", "Rz", "UxUyUz", "RxRyRz", "UxUyUzRxRyRz"
            },
            [CategoryResultType.Stressnodal] = new[]
            {
                "Sxx", "Syy", "Szz", "Sxy", "Syz", "Szx", "Smises"
            },
            [CategoryResultType.Stresselement] = new[]
            {
                "Sxx", "Syy", "Szz", "Sxy", "Syz", "Szx", "Smises"
            },
            [CategoryResultType.Forcenodal] = new[]
            {
                "Rx", "Ry", "Rz", "Mx", "My", "Mz"
            },
            [CategoryResultType.Forceelement] = new[]
            {
                "Nx", "Ny", "Nxy", "Mx", "My", "Mxy", "Qxz", "Qyz"
            },
            [CategoryResultType.Stressplanelayered] = new[]
            {
                "Sxx", "Syy", "Sxy", "Sax", "S1", "S2", "S12"
            },
            [CategoryResultType.Strainelement] = new[]
            {
                "Exx", "Eyy", "Ezz", "Gxy", "Gyx", "Gyz", "Gzy", "Gzx", "Gxz",
                "E1", "E2", "E3"
            },
            [CategoryResultType.StressPlaneElementalNodal] = new[]
            {
                "Sxx", "Syy", "Sxy", "S1", "S2", "Smax", "Smin", "Smid"
            },
            [CategoryResultType.Tracestress] = new[]
            {
                "Sxx", "Syy", "Szz", "Sxy", "Syz", "Szx"
            },
            [CategoryResultType.Rois2dmapstress] = new[]
            {
                "Sxx", "Syy", "Sxy", "S1", "S2"
            },
            [CategoryResultType.Tracestressplane] = new[]
            {
                "Sxx", "Syy", "S12"
            },
            [CategoryResultType.RoforcesPlane] = new[]
            {
                ModelMethods.FemapEquivalentResultTypeToString(CategoryResultType.Forceelement)
            },
            [CategoryResultType.Stresslinenodal] = new[]
            {
                ModelMethods.FemapEquivalentResultTypeToString(CategoryResultType.Stresslinenodal)
            },
            [CategoryResultType.Traceforceplane] = new[]
            {
                ModelMethods.FemapEquivalentResultTypeToString(CategoryResultType.Forceelement)
            },
            [CategoryResultType.Traceforcemultiple] = new[]
            {
                ModelMethods.FemapEquivalentResultTypeToString(CategoryResultType.Forceelement)
            },
            [CategoryResultType.RepresentationalLine] = new[]
            {
                SharedResources.Properties.Resources.Femap_RepresentationalLine
            },
            [CategoryResultType.Coordinates] = new []
            {
                ModelResources.Axis_X, ModelResources.Axis_Y, ModelResources.Axis_Z
            },
            [CategoryResultType.Mass] = new[]
            {
                SharedResources.Properties.Resources.PropertiesGeometricMass
            }
        };
        /// <summary>
        /// Units per direction, positionally matched to ResultDirectionNames. Length differs from
        /// the name array for RoforcesPlane (8 vs 1), Stresslinenodal (7 vs 1), Traceforceplane (8
        /// vs 1) and Traceforcemultiple (8 vs 1).
        /// </summary>
        private static readonly Dictionary<CategoryResultType, UnitsType[]> ResultDirectionUnitTypes = new Dictionary<CategoryResultType, UnitsType[]>
        {
            [CategoryResultType.Reactions] = new[]
            {
                UnitsType.Force,UnitsType.Force,UnitsType.Force,UnitsType.Moment,UnitsType.Moment,UnitsType.Moment,
                UnitsType.Dimensionless,UnitsType.Dimensionless,UnitsType.Dimensionless,
            },
            [CategoryResultType.Displacement] = new[]
            {
                UnitsType.Length,UnitsType.Length,UnitsType.Length,UnitsType.Dimensionless,UnitsType.Dimensionless,UnitsType.Dimensionless,
                UnitsType.Dimensionless,UnitsType.Dimensionless,UnitsType.Dimensionless
            },
            [CategoryResultType.Stressplanelayered] = new[]
            {
                UnitsType.Stress,UnitsType.Stress,UnitsType.Stress,UnitsType.Stress,UnitsType.Stress,UnitsType.Stress,UnitsType.Stress
            },
            [CategoryResultType.Stressnodal] = new[]
            {
                UnitsType.Stress,UnitsType.Stress,UnitsType.Stress,UnitsType.Stress,UnitsType.Stress,UnitsType.Stress,UnitsType.Stress
            },
            [CategoryResultType.Stresselement] = new[]
            {
                UnitsType.Stress,UnitsType.Stress,UnitsType.Stress,UnitsType.Stress,UnitsType.Stress,UnitsType.Stress,UnitsType.Stress
            },
            [CategoryResultType.Forcenodal] = new[]
            {
                UnitsType.Force,UnitsType.Force,UnitsType.Force,UnitsType.Moment,UnitsType.Moment,UnitsType.Moment
            },
            [CategoryResultType.Forceelement] = new[]
            {
                UnitsType.Force,UnitsType.Force,UnitsType.Force,UnitsType.Moment,UnitsType.Moment,UnitsType.Moment,UnitsType.Force,UnitsType.Force
            },
            [CategoryResultType.Strainelement] = new[]
            {
                UnitsType.Dimensionless,UnitsType.Dimensionless,UnitsType.Dimensionless,UnitsType.Dimensionless,UnitsType.Dimensionless,
                UnitsType.Dimensionless,UnitsType.Dimensionless,UnitsType.Dimensionless,UnitsType.Dimensionless,UnitsType.Dimensionless,UnitsType.Dimensionless,UnitsType.Dimensionless
            },
            [CategoryResultType.StressPlaneElementalNodal] = new[]
            {
                UnitsType.Stress,UnitsType.Stress,UnitsType.Stress,UnitsType.Stress,
                UnitsType.Stress,UnitsType.Stress,UnitsType.Stress,UnitsType.Stress,
            },
            [CategoryResultType.Tracestress] = new[]
            {
                UnitsType.Stress,UnitsType.Stress,UnitsType.Stress,UnitsType.Stress,UnitsType.Stress,UnitsType.Stress
            },
            [CategoryResultType.Rois2dmapstress] = new[]
            {
                UnitsType.Stress,UnitsType.Stress,UnitsType.Stress,UnitsType.Stress,UnitsType.Stress
            },
            [CategoryResultType.Tracestressplane] = new[]
            {
                UnitsType.Stress,UnitsType.Stress,UnitsType.Stress
            },
            [CategoryResultType.RoforcesPlane] = new[]
            {
                UnitsType.Force,UnitsType.Force,UnitsType.Force,UnitsType.Moment,UnitsType.Moment,UnitsType.Moment,UnitsType.Force,UnitsType.Force
            },
            [CategoryResultType.Stresslinenodal] = new[]
            {
                UnitsType.Stress,UnitsType.Stress,UnitsType.Stress,UnitsType.Stress,UnitsType.Stress,UnitsType.Stress,UnitsType.Stress
            },
            [CategoryResultType.Traceforceplane] = new[]
            {
                UnitsType.Force,UnitsType.Force,UnitsType.Force,UnitsType.Moment,UnitsType.Moment,UnitsType.Moment,UnitsType.Force,UnitsType.Force,
            },
            [CategoryResultType.Traceforcemultiple] = new[]
            {
                UnitsType.Force,UnitsType.Force,UnitsType.Force,UnitsType.Moment,UnitsType.Moment,UnitsType.Moment,UnitsType.Force,UnitsType.Force
            },
            [CategoryResultType.RepresentationalLine] = new[] { UnitsType.Dimensionless },
            [CategoryResultType.Coordinates] = new[]
            {
                UnitsType.Dimensionless,UnitsType.Dimensionless,UnitsType.Dimensionless,
            },
            [CategoryResultType.Mass] = new[]
            {
                UnitsType.Dimensionless
            }
        };
        /// <summary>
        /// Result group per direction, positionally matched to ResultDirectionNames.
        /// </summary>
        private static readonly Dictionary<CategoryResultType, ResultGroup[]> ResultDirectionResultGroupTypes = new Dictionary<CategoryResultType, ResultGroup[]>
        {
            [CategoryResultType.Reactions] = new[]
            {
                ResultGroup.Forces,ResultGroup.Forces,ResultGroup.Forces,
                ResultGroup.Forces,ResultGroup.Forces,ResultGroup.Forces,
                ResultGroup.Scientific, ResultGroup.Scientific, ResultGroup.Scientific
            },
            [CategoryResultType.Displacement] = new[]
            {
                ResultGroup.Displacements,ResultGroup.Displacements,ResultGroup.Displacements,
                ResultGroup.Displacements,ResultGroup.Displacements,ResultGroup.Displacements,
                ResultGroup.Scientific, ResultGroup.Scientific, ResultGroup.Scientific
            },
            [CategoryResultType.Stressnodal] = new[]
            {
                ResultGroup.Stress, ResultGroup.Stress, ResultGroup.Stress, ResultGroup.Stress, ResultGroup.Stress, ResultGroup.Stress, ResultGroup.Stress
            },
            [CategoryResultType.Stresselement] = new[]
            {
                ResultGroup.Stress, ResultGroup.Stress, ResultGroup.Stress, ResultGroup.Stress, ResultGroup.Stress, ResultGroup.Stress, ResultGroup.Stress
            },
            [CategoryResultType.Forcenodal] = new[]
            {
                ResultGroup.Forces,ResultGroup.Forces,ResultGroup.Forces,
                ResultGroup.Forces,ResultGroup.Forces,ResultGroup.Forces,
            },
            [CategoryResultType.Forceelement] = new[]
            {
                ResultGroup.Forces,ResultGroup.Forces, ResultGroup.Forces,ResultGroup.Forces,ResultGroup.Forces,ResultGroup.Forces,
                ResultGroup.Forces, ResultGroup.Forces
            },
            [CategoryResultType.Stressplanelayered] = new[]
            {
                ResultGroup.Stress, ResultGroup.Stress, ResultGroup.Stress, ResultGroup.Stress, ResultGroup.Stress, ResultGroup.Stress, ResultGroup.Stress
            },
            [CategoryResultType.Strainelement] = new[]
            {
                ResultGroup.Strain,ResultGroup.Strain, ResultGroup.Strain, ResultGroup.Strain, ResultGroup.Strain, ResultGroup.Strain,
                ResultGroup.Strain, ResultGroup.Strain,ResultGroup.Strain, ResultGroup.Strain, ResultGroup.Strain, ResultGroup.Strain
            },
            [CategoryResultType.StressPlaneElementalNodal] = new[]
            {
                ResultGroup.Stress, ResultGroup.Stress, ResultGroup.Stress, ResultGroup.Stress,
                ResultGroup.Stress, ResultGroup.Stress, ResultGroup.Stress, ResultGroup.Stress
            },
            [CategoryResultType.Tracestress] = new[]
            {
                ResultGroup.Stress,ResultGroup.Stress, ResultGroup.Stress, ResultGroup.Stress, ResultGroup.Stress, ResultGroup.Stress
            },
            [CategoryResultType.Rois2dmapstress] = new[]
            {
                ResultGroup.Stress,ResultGroup.Stress,ResultGroup.Stress,ResultGroup.Stress,ResultGroup.Stress
            },
            [CategoryResultType.Tracestressplane] = new[]
            {
                ResultGroup.Stress,ResultGroup.Stress,ResultGroup.Stress
            },
            [CategoryResultType.RoforcesPlane] = new[]
            {
                ResultGroup.Forces,ResultGroup.Forces,ResultGroup.Forces,ResultGroup.Forces,ResultGroup.Forces,ResultGroup.Forces,ResultGroup.Forces,
                ResultGroup.Forces
            },
            [CategoryResultType.Stresslinenodal] = new[]
            {
                ResultGroup.Stress,ResultGroup.Stress,ResultGroup.Stress,ResultGroup.Stress,ResultGroup.Stress,ResultGroup.Stress,ResultGroup.Stress
            },
            [CategoryResultType.Traceforceplane] = new[]
            {
                ResultGroup.Forces,ResultGroup.Forces,ResultGroup.Forces,ResultGroup.Forces,ResultGroup.Forces, ResultGroup.Forces,ResultGroup.Forces,ResultGroup.Forces
            },
            [CategoryResultType.Traceforcemultiple] = new[]
            {
                ResultGroup.Forces,ResultGroup.Forces,ResultGroup.Forces,ResultGroup.Forces,ResultGroup.Forces,
                ResultGroup.Forces, ResultGroup.Forces,ResultGroup.Forces
            },
            [CategoryResultType.RepresentationalLine] = new[]
            {
                ResultGroup.Scientific 
            },
            [CategoryResultType.Coordinates] = new[]
            {
                ResultGroup.Coordinate,ResultGroup.Coordinate,ResultGroup.Coordinate
            },
            [CategoryResultType.Mass] = new[]
            {
                ResultGroup.Mass
            }
        };
        //FEMAP Titles
        

        private static readonly Dictionary<CategoryResultType, string[]> ResultDirectionNamesFemap = new Dictionary<CategoryResultType, string[]>
        {
            [CategoryResultType.Reactions] = new[]
            {
                "UX", "UY", "UZ", "RX", "RY", "RZ","UxUyUz", "RxRyRz", "UxUyUzRxRyRz"
            },
            [CategoryResultType.Displacement] = new[]
            {
                "UX", "UY", "UZ", "RX", "RY", "RZ", "UxUyUz", "RxRyRz", "UxUyUzRxRyRz"
            }
        };
        /// <summary>
        /// Units used when Femap titles are on. Only Reactions and Displacement have entries, and
        /// their unit arrays equal the general ones for those two categories, so switching the flag
        /// changes only the labels.
        /// </summary>
        private static readonly Dictionary<CategoryResultType, UnitsType[]> ResultDirectionUnitTypesFemap = new Dictionary<CategoryResultType, UnitsType[]>
        {
            [CategoryResultType.Reactions] = new[]
            {
                UnitsType.Force,UnitsType.Force,UnitsType.Force,UnitsType.Moment,UnitsType.Moment,UnitsType.Moment,
                UnitsType.Dimensionless,UnitsType.Dimensionless,UnitsType.Dimensionless,

            },
            [CategoryResultType.Displacement] = new[]
            {
                UnitsType.Length,UnitsType.Length,UnitsType.Length,UnitsType.Dimensionless,UnitsType.Dimensionless,UnitsType.Dimensionless,
                UnitsType.Dimensionless,UnitsType.Dimensionless,UnitsType.Dimensionless,
            }
        };
        /// <summary>
        /// Per-direction groups used when Femap titles are on. These cover only Reactions and
        /// Displacement, and their values match the general per-direction groups for those
        /// categories.
        /// </summary>
        private static readonly Dictionary<CategoryResultType, ModelInterface.ResultGroup[]> ResultDirectionResultGroupTypesFemap = new Dictionary<CategoryResultType, ModelInterface.ResultGroup[]>
        {
            [CategoryResultType.Reactions] = new[]
            {
                ModelInterface.ResultGroup.Forces,ModelInterface.ResultGroup.Forces,ModelInterface.ResultGroup.Forces,
                ModelInterface.ResultGroup.Forces,ModelInterface.ResultGroup.Forces,ModelInterface.ResultGroup.Forces,
                ModelInterface.ResultGroup.Scientific, ModelInterface.ResultGroup.Scientific, ModelInterface.ResultGroup.Scientific
            },
            [CategoryResultType.Displacement] = new[]
            {
                ModelInterface.ResultGroup.Displacements,ModelInterface.ResultGroup.Displacements,ModelInterface.ResultGroup.Displacements,
                ModelInterface.ResultGroup.Displacements,ModelInterface.ResultGroup.Displacements,ModelInterface.ResultGroup.Displacements,
                ModelInterface.ResultGroup.Scientific, ModelInterface.ResultGroup.Scientific, ModelInterface.ResultGroup.Scientific
            }
        };
        /// <summary>
        /// Lists the groups a category offers as a whole, not one per direction, so a group can
        /// appear here without any direction mapping to it. For example, every stress category
        /// except Tracestress and Tracestressplane adds UtilizationFactor, and Mass lists eight
        /// groups while its only direction maps to ResultGroup.Mass. This table is read by
        /// GetResultGroupByCategory regardless of the Femap flag.
        /// </summary>
        private static readonly Dictionary<CategoryResultType, ResultGroup[]> ResultGroupsByCategory = new Dictionary<CategoryResultType, ResultGroup[]>
        {
            [CategoryResultType.Reactions] = new[]
            {
                ResultGroup.Forces,
                ResultGroup.Scientific 
            },
            [CategoryResultType.Displacement] = new[]
            {
                ResultGroup.Displacements,
                ResultGroup.Scientific 
            },
            [CategoryResultType.Stressnodal] = new[]
            {
                ResultGroup.Stress, 
                ResultGroup.UtilizationFactor,
                ResultGroup.Scientific 
            },
            [CategoryResultType.Stresselement] = new[]
            {
                ResultGroup.Stress, 
                ResultGroup.UtilizationFactor,
                ResultGroup.Scientific
            },
            [CategoryResultType.Forcenodal] = new[]
            {
                ResultGroup.Forces,
                ResultGroup.Scientific 
            },
            [CategoryResultType.Forceelement] = new[]
            {
                ResultGroup.Forces,
                ResultGroup.Scientific 
            },
            [CategoryResultType.Stressplanelayered] = new[]
            {
                ResultGroup.Stress, 
                ResultGroup.UtilizationFactor,
                ResultGroup.Scientific
            },
            [CategoryResultType.Strainelement] = new[]
            {
                ResultGroup.Scientific,
                ResultGroup.Strain
            },
            [CategoryResultType.StressPlaneElementalNodal] = new[]
            {
                ResultGroup.Stress, 
                ResultGroup.UtilizationFactor,
                ResultGroup.Scientific
            },
            [CategoryResultType.Tracestress] = new[]
            {
                ResultGroup.Stress,
                ResultGroup.Scientific
            },
            [CategoryResultType.Rois2dmapstress] = new[]
            {
                ResultGroup.Stress,
                ResultGroup.UtilizationFactor,
                ResultGroup.Scientific
            },
            [CategoryResultType.Tracestressplane] = new[]
            {
                ResultGroup.Stress,
                ResultGroup.Scientific
            },
            [CategoryResultType.RoforcesPlane] = new[]
            {
                ResultGroup.Forces,
                ResultGroup.Scientific 
            },
            [CategoryResultType.Stresslinenodal] = new[]
            {
                ResultGroup.Stress, 
                ResultGroup.UtilizationFactor,
               ResultGroup.Scientific 
            },
            [CategoryResultType.Traceforceplane] = new[]
            {
                ResultGroup.Forces,
               ResultGroup.Scientific 
            },
            [CategoryResultType.Traceforcemultiple] = new[]
            {
                ResultGroup.Forces,
                ResultGroup.Scientific 
            },
            [CategoryResultType.RepresentationalLine] = new[]
            {
                ResultGroup.Scientific
            },
            [CategoryResultType.Coordinates] = new[]
            {
                ResultGroup.Position
            },
            [CategoryResultType.Mass] = new[]
            {
                ResultGroup.None,
                ResultGroup.Dimensions3,
                ResultGroup.Dimensions6,
                ResultGroup.BarTorsionThickness,
                ResultGroup.PlaneMembranBending,
                ResultGroup.PlaneMembranCoupling,
                ResultGroup.PlaneShear,
                ResultGroup.PlaneMass
            }
        };

        /// <summary>
        /// Returns the direction labels for a category from the table selected by UseFemapTitles.
        /// The category must be a key of that table, or the Dictionary indexer throws
        /// KeyNotFoundException; with Femap titles on, only Reactions and Displacement are keys.
        /// </summary>
        public static string[] GetDirectionsNamesByCategory(CategoryResultType category)
        {
            // ReactionforceHeatFlow is not a key in any table, so it is answered first with an
            // empty array. Removing this line would make a heat-flow lookup throw.
            if (category == CategoryResultType.ReactionforceHeatFlow) return new string[0];
            // The stored array itself is returned, not a copy, so a caller that writes into it
            // changes the labels for every later caller. The session flag is read on each call, so
            // toggling it takes effect on the next call.
            return ApplicationSession.GetInstance().UseFemapTitles ? ResultDirectionNamesFemap[category] : ResultDirectionNames[category];
        }
        /// <summary>
        /// Returns per-direction unit types, chosen by the same flag and with the same key rules as
        /// GetDirectionsNamesByCategory, so index i here pairs with label i there.
        /// </summary>
        public static UnitsType[] GetDirectionsUnitsByCategory(CategoryResultType category)
        {
            // Heat flow again gets an empty array, which keeps its unit count equal to its name
            // count of zero.
            if (category == CategoryResultType.ReactionforceHeatFlow) return new UnitsType[0];
            // The stored array is returned directly, so caller writes change it for everyone. A
            // category missing from the selected table throws KeyNotFoundException.
            return ApplicationSession.GetInstance().UseFemapTitles ? ResultDirectionUnitTypesFemap[category] : ResultDirectionUnitTypes[category];
        }

        /// <summary>
        /// Returns the per-direction result groups, chosen by the Femap flag the same way as names
        /// and units, so the three getters stay positionally aligned for Reactions and Displacement
        /// under either setting.
        /// </summary>
        public static ResultGroup[] GetDirectionsResultGroupByCategory(CategoryResultType category)
        {
            // Heat flow yields an empty array here, consistent with its zero directions.
            if (category == CategoryResultType.ReactionforceHeatFlow) return new ResultGroup[0];
            // As with the other getters, the selected table must contain the category, and the
            // returned array is the stored instance.
            return ApplicationSession.GetInstance().UseFemapTitles ? ResultDirectionResultGroupTypesFemap[category] : ResultDirectionResultGroupTypes[category];
        }
        /// <summary>
        /// Gives the groups offered for a whole category. Unlike the direction getters, it ignores
        /// UseFemapTitles and always reads ResultGroupsByCategory.
        /// </summary>
        public static ResultGroup[] GetResultGroupByCategory(CategoryResultType category)
        {
            // Heat flow has no entry in ResultGroupsByCategory, so it is given the General group
            // here instead of an empty array; it is therefore still offered one group even though
            // it has no directions.
            if (category == CategoryResultType.ReactionforceHeatFlow) return Extention.GetArray(ModelInterface.ResultGroup.General);
            // Throws KeyNotFoundException for any category not listed in ResultGroupsByCategory.
            return ResultGroupsByCategory[category];
        }

        /// <summary>
        /// Counts directions by taking the length of the names array, so the result follows the
        /// Femap flag and the same key rules as GetDirectionsNamesByCategory. Examples:
        /// Strainelement gives 12, Displacement 9, RoforcesPlane 1 and ReactionforceHeatFlow 0.
        /// </summary>
        public static int GetDirectionsCountCategory(CategoryResultType category)
        {
            // The count always comes from the names array, never from the unit or group arrays, so
            // where those arrays are longer the names length is what callers get.
            return ModelConstants.GetDirectionsNamesByCategory(category).Length;
        }

        /// <summary>
        /// The category's display name comes from the active FEM application through Context, not
        /// from any table in this class.
        /// </summary>
        public static string ResultCategoryName(CategoryResultType category)
        {
            // Reaches the application through Context.Get() on every call, so the name reflects
            // whichever FEM application is current at call time.
            return Context.Get().FemApplication().GetResultCategoryName(category);
        }

        /// <summary>
        /// Maps a result group to its localized label. Any group without a case, for example
        /// Coordinate or PlaneShear, falls to the default and yields an empty string, so callers
        /// must accept empty labels.
        /// </summary>
        public static string ResultGroupName(ResultGroup resultGroup)
        {
            switch (resultGroup)
            {
                case ResultGroup.BucklingFactor:
                    return SharedResources.Properties.Resources.ResultGroup_BucklingFactor;
                case ResultGroup.Coefficient:
                    return SharedResources.Properties.Resources.ResultGroup_Coefficient;
                case ResultGroup.Dimensions:
                    return SharedResources.Properties.Resources.ResultGroup_Dimensions;
                case ResultGroup.Displacements:
                    return SharedResources.Properties.Resources.ResultGroup_Displacements;
                case ResultGroup.Deflection:
                    return SharedResources.Properties.Resources.ResultGroup_Deflection;
                case ResultGroup.Forces:
                    return SharedResources.Properties.Resources.ResultGroup_Forces;
                case ResultGroup.General:
                    return SharedResources.Properties.Resources.ResultGroup_General;
                case ResultGroup.Scientific:
                    return SharedResources.Properties.Resources.ResultGroup_Scientific;
                case ResultGroup.Strain:
                    return SharedResources.Properties.Resources.ResultGroup_Strain;
                case ResultGroup.Stress:
                    return SharedResources.Properties.Resources.ResultGroup_Stress;
                case ResultGroup.UtilizationFactor:
                    return SharedResources.Properties.Resources.ResultGroup_UtilizationFactor;
                // Position is labelled with the report coordinate text; the separate Coordinate
                // group has no case and gets an empty string.
                case ResultGroup.Position:
                    return SharedResources.Properties.Resources.Report_Coordinate;
                case ResultGroup.Mass:
                    return SharedResources.Properties.Resources.Report_Mass;
                // None maps to the same PF_None resource that PointIndexToString uses for
                // out-of-range indices.
                case ResultGroup.None:
                    return SharedResources.Properties.Resources.PF_None;
                case ResultGroup.Area:
                    return SharedResources.Properties.Resources.Prop_Area;
                case ResultGroup.MomentOfInertia:
                    return SharedResources.Properties.Resources.MomentOfInertia;
                case ResultGroup.Dimensions3:
                    return SharedResources.Properties.Resources.ResultGroup_Dimensions3;
                case ResultGroup.Dimensions6:
                    return SharedResources.Properties.Resources.ResultGroup_Dimensions6;
                // Any group not listed above returns an empty string rather than throwing.
                default:
                    return "";
            }
        }

        /// <summary>
        /// Converts a point index from 0 to 10 into a label. Indices 0 to 3 give "1I" to "4I" with
        /// the Top text, indices 4 to 7 give "1J" to "4J" with the Bottom text, 8 gives EndA/Top, 9
        /// gives EndB/Bottom and 10 gives the Femap total label. Negative indices and indices above
        /// 10 give PF_None, so the method never throws on range.
        /// </summary>
        public static string PointIndexToString(int index)
        {
            if (index < 0)
            {
                return SharedResources.Properties.Resources.PF_None;
            }
            string pointstr;
            // Example: index 2 gives 2 + 1 = 3, and the int is concatenated with the interpolated
            // text, giving "3I/" followed by the Top resource.
            if (index < 4)
            {
                pointstr = ((index + 1) +
                    $"I/{SharedResources.Properties.Resources.Top}");
            }
            else if (index < 8)
            {
                // Subtracting 4 restarts the numbering at 1 for the J points. Index 4 gives (4 +
                // 1) - 4 = 1, so "1J/" followed by Bottom, and index 7 gives "4J".
                pointstr = (((index + 1) - 4) +
                    $"J/{SharedResources.Properties.Resources.Bottom}");
            }
            else if (index == 8)
            {
                pointstr = $"{SharedResources.Properties.Resources.EndA}/{SharedResources.Properties.Resources.Top}";
            }
            else if (index == 9)
            {
                pointstr = $"{SharedResources.Properties.Resources.EndB}/{SharedResources.Properties.Resources.Bottom}";
            }
            else if (index == 10)
            {
                // Index 10 is the last named point. This range of 0 to 10 is the same as the 11
                // points that PointsCountByCategory reports for general categories.
                pointstr = SharedResources.Properties.Resources.Femap_Total;
            }
            else
            {
                pointstr = SharedResources.Properties.Resources.PF_None;
            }
            return pointstr;
        }

        /// <summary>
        /// A one-element array holding only the center description, so for
        /// StressPlaneElementalNodal the only valid point index is 0.
        /// </summary>
        private static readonly string[] GpPoints = {DirectionCalculator.CenterDescription};

        /// <summary>
        /// Names a point for a category. The categories split into the same four sets as in
        /// PointsCountByCategory, so any index below that method's count is valid here. General
        /// categories delegate to ModelMethods.GetPointDescription, while the other three sets
        /// index a stored array directly, and an index outside that array throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static string PointNameByCategory(CategoryResultType category, int pointIndex)
        {
            switch (category)
            {
                case CategoryResultType.Stressplanelayered:
                case CategoryResultType.Stressnodal:
                case CategoryResultType.Stresselement:
                case CategoryResultType.Forceelement:
                case CategoryResultType.Forcenodal:
                case CategoryResultType.Displacement:
                case CategoryResultType.Reactions:
                case CategoryResultType.Strainelement:
                case CategoryResultType.Rois2dmapstress:
                    return ModelMethods.GetPointDescription(pointIndex);
                case CategoryResultType.StressPlaneElementalNodal:
                    // Any pointIndex other than 0 throws here, because GpPoints has one element.
                    return GpPoints[pointIndex];
                case CategoryResultType.Traceforceplane:
                    // Traceforceplane reads from the line-element point list, and the matching
                    // count is LineElementPoints.Length.
                    return LineElementPoints[pointIndex];
                case CategoryResultType.Stresslinenodal:
                    // Stresslinenodal reads from the plane-element point list, and the matching
                    // count is PlaneElementPoints.Length.
                    return PlaneElementPoints[pointIndex];
                default:
                    // Categories outside the four sets get an empty name, which matches the count
                    // of 0 returned for them.
                    return "";
            }
        }

        //Line diagram points
        private static readonly string[] LineElementPoints = ModelMethods.PossibleBarForcesPositions;

        //Plane diagram points
        private static readonly string[] PlaneElementPoints = ModelMethods.PlaneElementPoints;

        //Number of points - general, line, plane, diagram...
        public static int PointsCountByCategory(CategoryResultType category)
        {
            // The category sets here must stay in step with PointNameByCategory. A category added
            // to one switch and not the other gives either names with no count or a count whose
            // indices are not handled by the name switch.
            switch (category)
            {
                case CategoryResultType.Stressplanelayered:
                case CategoryResultType.Stressnodal:
                case CategoryResultType.Stresselement:
                case CategoryResultType.Forcenodal:
                case CategoryResultType.Forceelement:
                case CategoryResultType.Displacement:

                case CategoryResultType.Reactions:
                case CategoryResultType.Strainelement:
                case CategoryResultType.Rois2dmapstress:
                    // General categories have 11 points, indices 0 to 10.
                    return 11;
                case CategoryResultType.StressPlaneElementalNodal:
                    // This is 1, since GpPoints holds only the center description.
                    return GpPoints.Length;
                case CategoryResultType.Traceforceplane:
                    return LineElementPoints.Length;
                case CategoryResultType.Stresslinenodal:
                    return PlaneElementPoints.Length;
                default:
                    // Unlisted categories report no points, so loops that use this count skip
                    // them.
                    return 0;
            }
        }

        /// <summary>
        /// Five short principal-stress aliases. This is a literal array and is not tied to any
        /// category table.
        /// </summary>
        public static readonly string[] PrincipalStressDirectionsAliases = { "PS1", "PS2", "MS1", "MS2", "MS12" };
        public static readonly string[] ElementalDirections = { "X", "Y", "XY" };
        /// <summary>
        /// Six line-element force aliases, aligned with the first six entries of
        /// LineElementForceDirections. For example, index 4 "Mu" pairs with the top Mu label.
        /// </summary>
        public static readonly string[] LineElementForceDirectionsAliases = { "N", "V1", "V2", "M", "Mu", "Mv" };
        /// <summary>
        /// Eight plane force aliases, aligned by position with PlaneElementForceDirections. The
        /// aliases write the last two as Qx and Qy where the labels write Qxz and Qyz.
        /// </summary>
        public static readonly string[] PlaneElementForceDirectionsAliases = { "Nx", "Ny", "Nxy", "Mx", "My", "Mxy", "Qx", "Qy" };
        public static readonly string[] NodalDirections = { "XX", "YY", "XY"  };
        /// <summary>
        /// Two directions, X and Y, a subset of ElementalDirections without XY.
        /// </summary>
        public static readonly string[] CheckStresstypeDirections = {"X","Y"};

        public static readonly string[] RainflowParameterDirection = {"Sx", "P\"Sx\"Sy\"Sxy\"S1\"S2\"Smax\"Smin\"Sx"};
        /// <summary>
        /// A literal English label, not taken from the resources, so it is not localized.
        /// </summary>
        public static readonly string[] SingleDirection = { "Min/max direction" };
        /// <summary>
        /// Equals the Stressnodal and Stresselement name arrays in the main table, and its length
        /// of 7 equals StressDirectionCount.
        /// </summary>
        public static readonly string[] StressDirectionNames = new[]
                {
                "Sxx", "Syy", "Szz", "Sxy", "Syz", "Szx", "Smises"
                };
        /// <summary>
        /// Ten line-element force labels. The first six line up with
        /// LineElementForceDirectionsAliases; the last four repeat Mu and Mv for the center and
        /// bottom positions, built from localized resource text at type initialization.
        /// </summary>
        public static readonly string[] LineElementForceDirections = {
            "N",
            $"V1[{SharedResources.Properties.Resources.Top}]",
            $"V2[{SharedResources.Properties.Resources.Top}]",
            "M",
            $"Mu[{SharedResources.Properties.Resources.Top}]",
            $"Mv[{SharedResources.Properties.Resources.Top}]",
            $"Mu[{SharedResources.Properties.Resources.Center}]",
            $"Mv[{SharedResources.Properties.Resources.Center}]",
            $"Mu[{SharedResources.Properties.Resources.Bottom}]",
            $"Mv[{SharedResources.Properties.Resources.Bottom}]"
        };
        /// <summary>
        /// Equal in content to the Forceelement names in ResultDirectionNames, but stored as a
        /// separate array, so changing one does not change the other.
        /// </summary>
        public static readonly string[] PlaneElementForceDirections = {
            "Nx", "Ny", "Nxy", "Mx", "My", "Mxy", "Qxz", "Qyz"
        };
        /// <summary>
        /// Ordered min first, then max, the reverse of ExtremeNames and ExtremeLoadGroupNames, so
        /// the same index does not select the same extreme across these arrays.
        /// </summary>
        public static readonly string[] MinMaxNames = {
            SharedResources.Properties.Resources.ResultGroup_UtilizationFactorMin,
            SharedResources.Properties.Resources.ResultGroup_UtilizationFactorMax
        };
    }
}
