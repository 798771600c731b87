using System;
using System.Collections.Generic;
using System.Linq;
using femap;
using Jobs.Enums;
using Microsoft.VisualBasic;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.FEMInterface;
using DALTEDOR.FEMInterface.Enums;
using ModelInterface;
using Common;

namespace FemapAPI2020
{
    public partial class FemapResultProcessorV20 : ResultProcessorBase, IFemapResultProcessor
    {
        private readonly model _femap;

        /// <summary>
        /// The first four ids are EndA points 1 to 4 and the last four are EndB points 1 to 4.
        /// </summary>
        static readonly Dictionary<CategoryResultType, int[]> BeamVectorsIds = new Dictionary<CategoryResultType, int[]>
        {
            { CategoryResultType.Stress,new []{3139,3140,3141,3142,3151,3152,3153,3154}},
            { CategoryResultType.Strain,new []{3438,3439,3440,3441,3442,3443,3444,3445}},
        };

        /// <summary>
        /// Row 0 is the top fibre and row 1 the bottom fibre; the columns are X normal, Y normal
        /// and XY shear.
        /// </summary>
        static readonly Dictionary<CategoryResultType, int[,]> PlateCentriodVectorsIds = new Dictionary<CategoryResultType, int[,]>
        {
            { CategoryResultType.Stress,new [,]{
                { 7020,7021,7023},
                { 9020,9021,9023}
            } },
            { CategoryResultType.Strain,new [,]{
                { 7065,7066,7068},
                { 9065,9066,9068}
            } }
        };

        static readonly Dictionary<CategoryResultType, int[,]> PlateCentriodNonlinearVectorsIds = new Dictionary<CategoryResultType, int[,]>
        {
            { CategoryResultType.Stress,new [,]{
                { 7142, 7143, 7145 },
                { 9142, 9143, 9145 }
            } },
            { CategoryResultType.Strain,new [,]{
                { 7130, 7131, 7133 },
                { 9130, 9131, 9133 }
            } }
        };

        /// <summary>
        /// Eight rows, one per corner. The first four rows are top fibre, the last four bottom
        /// fibre.
        /// </summary>
        static readonly Dictionary<CategoryResultType, int[,]> PlateCornerVectorsIds = new Dictionary<CategoryResultType, int[,]>
        {
            { CategoryResultType.Stress,new [,]{
                { 11020,11021,11023},
                { 15020,15021,15023},
                { 19020,19021,19023},
                { 23020,23021,23023},
                { 13020,13021,13023},
                { 17020,17021,17023},
                { 21020,21021,21023},
                { 25020,25021,25023},
            } },
            { CategoryResultType.Strain,new [,]{
                { 11065,11066,11068},
                { 15065,15066,15068},
                { 19065,19066,19068},
                { 23065,23066,23068},
                { 13065,13066,13068},
                { 17065,17066,17068},
                { 21065,21066,21068},
                { 25065,25066,25068}
            } }
        };

        static readonly Dictionary<CategoryResultType, int[,]> PlateCornerNonlinearVectorsIds = new Dictionary<CategoryResultType, int[,]>
        {
            { CategoryResultType.Stress,new [,]{
                { 11142, 11143, 11145 },
                { 15142, 15143, 15145 },
                { 19142, 19143, 19145 },
                { 23142, 23143, 23145 },
                { 13142, 13143, 13145 },
                { 17142, 17143, 17145 },
                { 21142, 21143, 21145 },
                { 25142, 25143, 25145 }
            } },
            { CategoryResultType.Strain,new [,]{
                { 11130, 11131, 11133 },
                { 15130, 15131, 15133 },
                { 19130, 19131, 19133 },
                { 23130, 23131, 23133 },
                { 13130, 13131, 13133 },
                { 17130, 17131, 17133 },
                { 21130, 21131, 21133 },
                { 25130, 25131, 25133 }
            } }
        };

        /// <summary>
        /// One row with the six components: X, Y, Z normal, then XY, YZ, ZX shear.
        /// </summary>
        static readonly Dictionary<CategoryResultType, int[,]> SolidCentriodVectorIds = new Dictionary<CategoryResultType, int[,]>
        {
            { CategoryResultType.Stress, new [,]{
                { 60010, 60011, 60012, 60013, 60014, 60015 }
            } },
            { CategoryResultType.Strain, new [,]{
                { 60050, 60051, 60052, 60053, 60054, 60055 }
            } }
        };

        static readonly Dictionary<CategoryResultType, int[,]> SolidCentriodNonlinearVectorIds = new Dictionary<CategoryResultType, int[,]>
        {
            { CategoryResultType.Stress, new [,]{
                { 60160, 60161, 60162, 60163, 60164, 60165 }
            } },
            { CategoryResultType.Strain, new [,]{
                { 60172, 60173, 60174, 60175, 60176, 60177 }
            } }
        };

        static readonly Dictionary<CategoryResultType, int[]> BarVectorsIds = new Dictionary<CategoryResultType, int[]>
        {
            { CategoryResultType.Stress, new []{
                3075,3076,3077,3078,3083,3084,3085,3086,3107
            } },
            { CategoryResultType.Strain, new []{
                3452,3453,3454,3455,3456,3457,3458,3459,3460
            } }
        };

        static readonly Dictionary<CategoryResultType, int[]> RodTubeVectorsIds = new Dictionary<CategoryResultType, int[]>
        {
            { CategoryResultType.Stress,new []{ 3183, 3186 } },
            { CategoryResultType.Strain,new []{ 3184, 3436} }
        };

        /// <summary>
        /// Row 0 holds the EndA ids and row 1 the EndB ids, with the columns in the same order in
        /// both rows.
        /// </summary>
        static readonly int[,] BeamElementForceNastranVectorsIds =
        {
            { 3014, 3015, 3018, 3019, 3022, 3024, 3026 },
            { 3016, 3017, 3020, 3021, 3023, 3025, 3027 }
        };     
        /// <summary>
        /// Same layout as the Nastran table with the first two columns swapped on each row, since
        /// the two solvers number plane 1 and plane 2 moments the other way round.
        /// </summary>
        static readonly int[,] BeamElementForceAnsysVectorsIds =
        {
            { 3015, 3014, 3018, 3019, 3022, 3024, 3026 },
            { 3017, 3016, 3020, 3021, 3023, 3025, 3027 }
        };
        static readonly int[] Plane3ElementForces = new int[] { 8006, 8007, 8008, 8011, 8012, 8013, 8014, 8015 };

        static readonly int[,] Plane4ElementForces =
        {
            { 12006, 12007, 12008, 12011, 12012, 12013, 12014, 12015 },
            { 16006, 16007, 16008, 16011, 16012, 16013, 16014, 16015 },
            { 20006, 20007, 20008, 20011, 20012, 20013, 20014, 20015 },
            { 24006, 24007, 24008, 24011, 24012, 24013, 24014, 24015 }
        };

        /// <summary>
        /// One row per solid corner, eight in all, each with the six components in the same order
        /// as the centroid table.
        /// </summary>
        static readonly Dictionary<CategoryResultType, int[,]> SolidCornerVectorsIds = new Dictionary<CategoryResultType, int[,]>
        {
            { CategoryResultType.Stress,new [,]{
                { 70010,70011,70012,70013,70014,70015},
                { 70510,70511,70512,70513,70514,70515},
                { 71010,71011,71012,71013,71014,71015},
                { 71510,71511,71512,71513,71514,71515},
                { 72010,72011,72012,72013,72014,72015},
                { 72510,72511,72512,72513,72514,72515},
                { 73010,73011,73012,73013,73014,73015},
                { 73510,73511,73512,73513,73514,73515},
            } },
            { CategoryResultType.Strain,new [,]{
                { 70050,70051,70052,70053,70054,70055},
                { 70550,70551,70552,70553,70554,70555},
                { 71050,71051,71052,71053,71054,71055},
                { 71550,71551,71552,71553,71554,71555},
                { 72050,72051,72052,72053,72054,72055},
                { 72550,72551,72552,72553,72554,72555},
                { 73050,73051,73052,73053,73054,73055},
                { 73550,73551,73552,73553,73554,73555},
            } }
        };

        static readonly Dictionary<CategoryResultType, int[,]> SolidCornerNonlinearVectorsIds = new Dictionary<CategoryResultType, int[,]>
        {
            { CategoryResultType.Stress,new [,]{
                { 70160,70161,70162,70163,70164,70165},
                { 70660,70661,70662,70663,70664,70665},
                { 71160,71161,71162,71163,71164,71165},
                { 71660,71661,71662,71663,71664,71665},
                { 72160,72161,72162,72163,72164,72165},
                { 72660,72661,72662,72663,72664,72665},
                { 73160,73161,73162,73163,73164,73165},
                { 73660,73661,73662,73663,73664,73665},
            } },
            { CategoryResultType.Strain,new [,]{
                { 70172,70173,70174,70175,70176,70177},
                { 70672,70673,70674,70675,70676,70677},
                { 71172,71173,71174,71175,71176,71177},
                { 71672,71673,71674,71675,71676,71677},
                { 72172,72173,72174,72175,72176,72177},
                { 72672,72673,72674,72675,72676,72677},
                { 73172,73173,73174,73175,73176,73177},
                { 73672,73673,73674,73675,73676,73677},
            } }
        };

        /// <summary>
        /// Row index is the grid point force group and column index the component;
        /// GetGridPointForces relies on six columns per row.
        /// </summary>
        static readonly int[,] GridPointForcesVectorIds =
        {
            { 85000, 85001, 85002, 85003,85004, 85005 },
            { 85010, 85011, 85012, 85013,85014, 85015 },
            { 85020, 85021, 85022, 85023,85024, 85025 },
            { 85030, 85031, 85032, 85033,85034, 85035 },
            { 85040, 85041, 85042, 85043,85044, 85045 },
            { 85050, 85051, 85052, 85053,85054, 85055 },
            { 85060, 85061, 85062, 85063,85064, 85065 },
            { 85070, 85071, 85072, 85073,85074, 85075 },
        };

public int[] RodElementForceVectorsIds => new[] { 3036, 3038 };

/// <summary>
/// Entries are matched to categories by position, so their order must not change.
/// </summary>
public int[] StartVectorIdsByCategory => new[]
{
    40,
    50,
    0,
    300001,
    150,
    170,
    180,
    160,
    301001,
    85000,
    80000,
    3022,
    8006
};

/// <summary>
/// Order matches StrainVectorIdsByElementType entry by entry.
/// </summary>
public int[] StressVectorIdsByElementType => new[] {
    3075,
    3139,
    3183,
    7020,
    60010,
    7142,
    60160
};

public int[] StrainVectorIdsByElementType =>  new[] {
    3482,
    3438,
    3435,
    7065,
    60050,
    7130,
    60172
};

public int[,] BeamElementForceVectorsIds => BeamElementForceNastranVectorsIds;

public int[,] BarElementForceVectorsIds => new[,]
{
    { 3000, 3001, 3004, 3005, 3008, 3010 },
    { 3002, 3003, 3004, 3005, 3008, 3010 }
};

public int[] BeamStressVectorsIds => BeamVectorsIds[CategoryResultType.Stress];

public int[] RodTubeStressVectorsIds => RodTubeVectorsIds[CategoryResultType.Stress];

public int[] BarStressVectorsIds => BarVectorsIds[CategoryResultType.Stress];

public int[,] PlateCentroidStressVectorsIds => PlateCentriodVectorsIds[CategoryResultType.Stress];

public int[,] PlateCornerStressVectorsIds => PlateCornerVectorsIds[CategoryResultType.Stress];

public int[,] PlateCornerNonlinearStressVectorsIds => PlateCornerNonlinearVectorsIds[CategoryResultType.Stress];

public int[,] PlateCentroidNonlinearStressVectorsIds => PlateCentriodNonlinearVectorsIds[CategoryResultType.Stress];

public int[,] SolidCornerStressVectorsIds => SolidCornerVectorsIds[CategoryResultType.Stress];

public int[,] SolidCornerNonlinearStressVectorsIds => SolidCornerNonlinearVectorsIds[CategoryResultType.Stress];

public int[] BeamStrainVectorsIds => BeamVectorsIds[CategoryResultType.Strain];

public int[] RodTubeStrainVectorsIds => RodTubeVectorsIds[CategoryResultType.Strain];

public int[] BarStrainVectorsIds => BarVectorsIds[CategoryResultType.Strain];

public int[,] PlateCornerStrainVectorsIds => PlateCornerVectorsIds[CategoryResultType.Strain];

public int[,] PlateCentroidStrainVectorsIds => PlateCentriodVectorsIds[CategoryResultType.Strain];

public int[,] PlateCornerNonlinearStrainVectorsIds => PlateCornerNonlinearVectorsIds[CategoryResultType.Strain];

public int[,] PlateCentroidNonlinearStrainVectorsIds => PlateCentriodNonlinearVectorsIds[CategoryResultType.Strain];

public int[,] SolidCornerStrainVectorsIds => SolidCornerVectorsIds[CategoryResultType.Strain];

public int[,] SolidCornerNonlinearStrainVectorsIds => SolidCornerNonlinearVectorsIds[CategoryResultType.Strain];

/// <summary>
/// Keys must equal the id given to each OutputVector; GetOutputVectorName looks titles up here
/// before asking Femap.
/// </summary>
public override Dictionary<int, OutputVector> AllOutputVectors { get; } = new Dictionary<int, OutputVector>()
{
    { 1, new OutputVector(1, "Total Translation", CategoryResultType.Displacement, OutputVectorGroup.Displacement)},
    { 2, new OutputVector(2, "T1 Translation", CategoryResultType.Displacement, OutputVectorGroup.Displacement)},
    { 3, new OutputVector(3, "T2 Translation", CategoryResultType.Displacement, OutputVectorGroup.Displacement)},
    { 4, new OutputVector(4, "T3 Translation", CategoryResultType.Displacement, OutputVectorGroup.Displacement)},
    { 5, new OutputVector(5, "Total Rotation", CategoryResultType.Displacement, OutputVectorGroup.Displacement)},
    { 6, new OutputVector(6, "R1 Rotation", CategoryResultType.Displacement, OutputVectorGroup.Displacement)},
    { 7, new OutputVector(7, "R2 Rotation", CategoryResultType.Displacement, OutputVectorGroup.Displacement)},
    { 8, new OutputVector(8, "R3 Rotation", CategoryResultType.Displacement, OutputVectorGroup.Displacement)},

    { 41, new OutputVector(41, "Total Applied Force", CategoryResultType.Applied, OutputVectorGroup.AppliedLoad)},
    { 42, new OutputVector(42, "T1 Applied Force", CategoryResultType.Applied, OutputVectorGroup.AppliedLoad)},
    { 43, new OutputVector(43, "T2 Applied Force", CategoryResultType.Applied, OutputVectorGroup.AppliedLoad)},
    { 44, new OutputVector(44, "T3 Applied Force", CategoryResultType.Applied, OutputVectorGroup.AppliedLoad)},
    { 45, new OutputVector(45, "Total Applied Moment", CategoryResultType.Applied, OutputVectorGroup.AppliedLoad)},
    { 46, new OutputVector(46, "R1 Applied Moment", CategoryResultType.Applied, OutputVectorGroup.AppliedLoad)},
    { 47, new OutputVector(47, "R2 Applied Moment", CategoryResultType.Applied, OutputVectorGroup.AppliedLoad)},
    { 48, new OutputVector(48, "R3 Applied Moment", CategoryResultType.Applied, OutputVectorGroup.AppliedLoad)},

    { 51, new OutputVector(51, "Total Constraint Force", CategoryResultType.Reactions, OutputVectorGroup.ReactionForce)},
    { 52, new OutputVector(52, "T1 Constraint Force", CategoryResultType.Reactions, OutputVectorGroup.ReactionForce)},
    { 53, new OutputVector(53, "T2 Constraint Force", CategoryResultType.Reactions, OutputVectorGroup.ReactionForce)},
    { 54, new OutputVector(54, "T3 Constraint Force", CategoryResultType.Reactions, OutputVectorGroup.ReactionForce)},
    { 55, new OutputVector(55, "Total Constraint Moment", CategoryResultType.Reactions, OutputVectorGroup.ReactionForce)},
    { 56, new OutputVector(56, "R1 Constraint Moment", CategoryResultType.Reactions, OutputVectorGroup.ReactionForce)},
    { 57, new OutputVector(57, "R2 Constraint Moment", CategoryResultType.Reactions, OutputVectorGroup.ReactionForce)},
    { 58, new OutputVector(58, "R3 Constraint Moment", CategoryResultType.Reactions, OutputVectorGroup.ReactionForce)},

    { 151, new OutputVector(151, "Total MultiPoint Force", CategoryResultType.MultiPointForce, OutputVectorGroup.ConstraintEquationForces)},
    { 152, new OutputVector(152, "T1 MultiPoint Force", CategoryResultType.MultiPointForce, OutputVectorGroup.ConstraintEquationForces)},
    { 153, new OutputVector(153, "T2 MultiPoint Force", CategoryResultType.MultiPointForce, OutputVectorGroup.ConstraintEquationForces)},
    { 154, new OutputVector(154, "T3 MultiPoint Force", CategoryResultType.MultiPointForce, OutputVectorGroup.ConstraintEquationForces)},
    { 155, new OutputVector(155, "Total MultiPoint Moment", CategoryResultType.MultiPointForce, OutputVectorGroup.ConstraintEquationForces)},
    { 156, new OutputVector(156, "R1 MultiPoint Moment", CategoryResultType.MultiPointForce, OutputVectorGroup.ConstraintEquationForces)},
    { 157, new OutputVector(157, "R2 MultiPoint Moment", CategoryResultType.MultiPointForce, OutputVectorGroup.ConstraintEquationForces)},
    { 158, new OutputVector(158, "R3 MultiPoint Moment", CategoryResultType.MultiPointForce, OutputVectorGroup.ConstraintEquationForces)},

    { 161, new OutputVector(161, "Total Summed GPForce", CategoryResultType.SummedGPForce, OutputVectorGroup.NodalForceBalance)},
    { 162, new OutputVector(162, "T1 Summed GPForce", CategoryResultType.SummedGPForce, OutputVectorGroup.NodalForceBalance)},
    { 163, new OutputVector(163, "T2 Summed GPForce", CategoryResultType.SummedGPForce, OutputVectorGroup.NodalForceBalance)},
    { 164, new OutputVector(164, "T3 Summed GPForce", CategoryResultType.SummedGPForce, OutputVectorGroup.NodalForceBalance)},
    { 165, new OutputVector(165, "Total Summed GPMoment", CategoryResultType.SummedGPForce, OutputVectorGroup.NodalForceBalance)},
    { 166, new OutputVector(166, "R1 Summed GPMoment", CategoryResultType.SummedGPForce, OutputVectorGroup.NodalForceBalance)},
    { 167, new OutputVector(167, "R2 Summed GPMoment", CategoryResultType.SummedGPForce, OutputVectorGroup.NodalForceBalance)},
    { 168, new OutputVector(168, "R3 Summed GPMoment", CategoryResultType.SummedGPForce, OutputVectorGroup.NodalForceBalance)},

    { 171, new OutputVector(171, "Total Applied GPForce", CategoryResultType.AppliedGPForce, OutputVectorGroup.NodalForceBalance)},
    { 172, new OutputVector(172, "T1 Applied GPForce", CategoryResultType.AppliedGPForce, OutputVectorGroup.NodalForceBalance)},
    { 173, new OutputVector(173, "T2 Applied GPForce", CategoryResultType.AppliedGPForce, OutputVectorGroup.NodalForceBalance)},
    { 174, new OutputVector(174, "T3 Applied GPForce", CategoryResultType.AppliedGPForce, OutputVectorGroup.NodalForceBalance)},
    { 175, new OutputVector(175, "Total Applied GPMoment", CategoryResultType.AppliedGPForce, OutputVectorGroup.NodalForceBalance)},
    { 176, new OutputVector(176, "R1 Applied GPMoment", CategoryResultType.AppliedGPForce, OutputVectorGroup.NodalForceBalance)},
    { 177, new OutputVector(177, "R2 Applied GPMoment", CategoryResultType.AppliedGPForce, OutputVectorGroup.NodalForceBalance)},
    { 178, new OutputVector(178, "R3 Applied GPMoment", CategoryResultType.AppliedGPForce, OutputVectorGroup.NodalForceBalance)},

    { 181, new OutputVector(181, "Total Constraint GPForce", CategoryResultType.ReactionGPForce, OutputVectorGroup.NodalForceBalance)},
    { 182, new OutputVector(182, "T1 Constraint GPForce", CategoryResultType.ReactionGPForce, OutputVectorGroup.NodalForceBalance)},
    { 183, new OutputVector(183, "T2 Constraint GPForce", CategoryResultType.ReactionGPForce, OutputVectorGroup.NodalForceBalance)},
    { 184, new OutputVector(184, "T3 Constraint GPForce", CategoryResultType.ReactionGPForce, OutputVectorGroup.NodalForceBalance)},
    { 185, new OutputVector(185, "Total Constraint GPMoment", CategoryResultType.ReactionGPForce, OutputVectorGroup.NodalForceBalance)},
    { 186, new OutputVector(186, "R1 Constraint GPMoment", CategoryResultType.ReactionGPForce, OutputVectorGroup.NodalForceBalance)},
    { 187, new OutputVector(187, "R2 Constraint GPMoment", CategoryResultType.ReactionGPForce, OutputVectorGroup.NodalForceBalance)},
    { 188, new OutputVector(188, "R3 Constraint GPMoment", CategoryResultType.ReactionGPForce, OutputVectorGroup.NodalForceBalance)},

    { 3014, new OutputVector(3014, "Beam EndA Plane1 Moment", CategoryResultType.LineElementForce, OutputVectorGroup.ElementForce)},
    { 3015, new OutputVector(3015, "Beam EndA Plane2 Moment", CategoryResultType.LineElementForce, OutputVectorGroup.ElementForce)},
    { 3016, new OutputVector(3016, "Beam EndB Plane1 Moment", CategoryResultType.LineElementForce, OutputVectorGroup.ElementForce)},
    { 3017, new OutputVector(3017, "Beam EndB Plane2 Moment", CategoryResultType.LineElementForce, OutputVectorGroup.ElementForce)},
    { 3018, new OutputVector(3018, "Beam EndA Pl1 Shear Force", CategoryResultType.LineElementForce, OutputVectorGroup.ElementForce)},
    { 3019, new OutputVector(3019, "Beam EndA Pl2 Shear Force", CategoryResultType.LineElementForce, OutputVectorGroup.ElementForce)},
    { 3020, new OutputVector(3020, "Beam EndB Pl1 Shear Force", CategoryResultType.LineElementForce, OutputVectorGroup.ElementForce)},
    { 3021, new OutputVector(3021, "Beam EndB Pl2 Shear Force", CategoryResultType.LineElementForce, OutputVectorGroup.ElementForce)},
    { 3022, new OutputVector(3022, "Beam EndA Axial Force", CategoryResultType.LineElementForce, OutputVectorGroup.ElementForce)},
    { 3023, new OutputVector(3023, "Beam EndB Axial Force", CategoryResultType.LineElementForce, OutputVectorGroup.ElementForce)},
    { 3024, new OutputVector(3024, "Beam EndA Torque", CategoryResultType.LineElementForce, OutputVectorGroup.ElementForce)},
    { 3025, new OutputVector(3025, "Beam EndB Torque", CategoryResultType.LineElementForce, OutputVectorGroup.ElementForce)},
    { 3026, new OutputVector(3026, "Beam EndA Warping Torque", CategoryResultType.LineElementForce, OutputVectorGroup.ElementForce)},
    { 3027, new OutputVector(3027, "Beam EndB Warping Torque", CategoryResultType.LineElementForce, OutputVectorGroup.ElementForce)},
    { 3036, new OutputVector(3036, "Rod Axial Force", CategoryResultType.LineElementForce, OutputVectorGroup.ElementForce)},
    { 3038, new OutputVector(3038, "Rod Torque Force", CategoryResultType.LineElementForce, OutputVectorGroup.ElementForce)},

    { 3139, new OutputVector(3139, "Beam EndA Pt1 Comb Stress", CategoryResultType.Stress, OutputVectorGroup.ElementStress)},
    { 3140, new OutputVector(3140, "Beam EndA Pt2 Comb Stress", CategoryResultType.Stress, OutputVectorGroup.ElementStress)},
    { 3141, new OutputVector(3141, "Beam EndA Pt3 Comb Stress", CategoryResultType.Stress, OutputVectorGroup.ElementStress)},
    { 3142, new OutputVector(3142, "Beam EndA Pt4 Comb Stress", CategoryResultType.Stress, OutputVectorGroup.ElementStress)},
    { 3151, new OutputVector(3151, "Beam EndB Pt1 Comb Stress", CategoryResultType.Stress, OutputVectorGroup.ElementStress)},
    { 3152, new OutputVector(3152, "Beam EndB Pt2 Comb Stress", CategoryResultType.Stress, OutputVectorGroup.ElementStress)},
    { 3153, new OutputVector(3153, "Beam EndB Pt3 Comb Stress", CategoryResultType.Stress, OutputVectorGroup.ElementStress)},
    { 3154, new OutputVector(3154, "Beam EndB Pt4 Comb Stress", CategoryResultType.Stress, OutputVectorGroup.ElementStress)},
    { 3164, new OutputVector(3164, "Beam EndA Max Comb Stress", CategoryResultType.Stress, OutputVectorGroup.ElementStress)},
    { 3165, new OutputVector(3165, "Beam EndA Min Comb Stress", CategoryResultType.Stress, OutputVectorGroup.ElementStress)},
    { 3166, new OutputVector(3166, "Beam EndB Max Comb Stress", CategoryResultType.Stress, OutputVectorGroup.ElementStress)},
    { 3167, new OutputVector(3167, "Beam EndB Min Comb Stress", CategoryResultType.Stress, OutputVectorGroup.ElementStress)},
    { 3168, new OutputVector(3168, "Beam Tension M.S.", CategoryResultType.Stress, OutputVectorGroup.ElementStress)},
    { 3169, new OutputVector(3169, "Beam Compression M.S.", CategoryResultType.Stress, OutputVectorGroup.ElementStress)},

    { 3183, new OutputVector(3183, "Rod Axial Stress", CategoryResultType.Stress, OutputVectorGroup.ElementStress)},
    { 3184, new OutputVector(3184, "Rod Axial Strain", CategoryResultType.Strain, OutputVectorGroup.ElementStrain)},
    { 3185, new OutputVector(3185, "Rod Axial Stress M.S.", CategoryResultType.Stress, OutputVectorGroup.ElementStress)},
    { 3186, new OutputVector(3186, "Rod Torsional Stress", CategoryResultType.Stress, OutputVectorGroup.ElementStress)},
    { 3187, new OutputVector(3187, "Rod Torsional Stress M.S.", CategoryResultType.Stress, OutputVectorGroup.ElementStress)},

    { 3435, new OutputVector(3435, "Rod Axial Strain M.S.", CategoryResultType.Strain, OutputVectorGroup.ElementStrain)},
    { 3436, new OutputVector(3436, "Rod Torsional Strain", CategoryResultType.Strain, OutputVectorGroup.ElementStrain)},
    { 3437, new OutputVector(3437, "Rod Torsional Strain M.S.", CategoryResultType.Strain, OutputVectorGroup.ElementStrain)},

    { 3438, new OutputVector(3438, "Beam EndA Pt1 Comb Strain", CategoryResultType.Strain, OutputVectorGroup.ElementStrain)},
    { 3439, new OutputVector(3439, "Beam EndA Pt2 Comb Strain", CategoryResultType.Strain, OutputVectorGroup.ElementStrain)},
    { 3440, new OutputVector(3440, "Beam EndA Pt3 Comb Strain", CategoryResultType.Strain, OutputVectorGroup.ElementStrain)},
    { 3441, new OutputVector(3441, "Beam EndA Pt4 Comb Strain", CategoryResultType.Strain, OutputVectorGroup.ElementStrain)},
    { 3442, new OutputVector(3442, "Beam EndB Pt1 Comb Strain", CategoryResultType.Strain, OutputVectorGroup.ElementStrain)},
    { 3443, new OutputVector(3443, "Beam EndB Pt2 Comb Strain", CategoryResultType.Strain, OutputVectorGroup.ElementStrain)},
    { 3444, new OutputVector(3444, "Beam EndB Pt3 Comb Strain", CategoryResultType.Strain, OutputVectorGroup.ElementStrain)},
    { 3445, new OutputVector(3445, "Beam EndB Pt4 Comb Strain", CategoryResultType.Strain, OutputVectorGroup.ElementStrain)},
    { 3446, new OutputVector(3446, "Beam EndA Max Comb Strain", CategoryResultType.Strain, OutputVectorGroup.ElementStrain)},
    { 3447, new OutputVector(3447, "Beam EndA Min Comb Strain", CategoryResultType.Strain, OutputVectorGroup.ElementStrain)},
    { 3448, new OutputVector(3448, "Beam EndB Max Comb Strain", CategoryResultType.Strain, OutputVectorGroup.ElementStrain)},
    { 3449, new OutputVector(3449, "Beam EndB Min Comb Strain", CategoryResultType.Strain, OutputVectorGroup.ElementStrain)},
    { 3450, new OutputVector(3450, "Beam Strain Tension M.S.", CategoryResultType.Strain, OutputVectorGroup.ElementStrain)},
    { 3451, new OutputVector(3451, "Beam Strain Compress M.S.", CategoryResultType.Strain, OutputVectorGroup.ElementStrain)},

    { 6043, new OutputVector(6043, "Plate Top Fiber", CategoryResultType.None, OutputVectorGroup.None)},
    { 6044, new OutputVector(6044, "Plate Bottom Fiber", CategoryResultType.None, OutputVectorGroup.None)},

    { 7020, new OutputVector(7020, "Plate Top X Normal Stress", CategoryResultType.Stress, OutputVectorGroup.ElementStress)},
    { 7021, new OutputVector(7021, "Plate Top Y Normal Stress", CategoryResultType.Stress, OutputVectorGroup.ElementStress)},
    { 7023, new OutputVector(7023, "Plate Top XY Shear Stress", CategoryResultType.Stress, OutputVectorGroup.ElementStress)},
    { 7026, new OutputVector(7026, "Plate Top MajorPrn Stress", CategoryResultType.Stress, OutputVectorGroup.ElementStress)},
    { 7027, new OutputVector(7027, "Plate Top MinorPrn Stress", CategoryResultType.Stress, OutputVectorGroup.ElementStress)},
    { 7029, new OutputVector(7029, "Plate Top PrnStress Angle", CategoryResultType.Stress, OutputVectorGroup.ElementStress)},
    { 7030, new OutputVector(7030, "Plate Top Mean Stress", CategoryResultType.Stress, OutputVectorGroup.ElementStress)},
    { 7031, new OutputVector(7031, "Plate Top MaxShear Stress", CategoryResultType.Stress, OutputVectorGroup.ElementStress)},
    { 7033, new OutputVector(7033, "Plate Top VonMises Stress", CategoryResultType.Stress, OutputVectorGroup.ElementStress)},

    { 7065, new OutputVector(7065, "Plate Top X Normal Strain", CategoryResultType.Strain, OutputVectorGroup.ElementStrain)},
    { 7066, new OutputVector(7066, "Plate Top Y Normal Strain", CategoryResultType.Strain, OutputVectorGroup.ElementStrain)},
    { 7068, new OutputVector(7068, "Plate Top XY Shear Strain", CategoryResultType.Strain, OutputVectorGroup.ElementStrain)},
    { 7071, new OutputVector(7071, "Plate Top MajorPrn Strain", CategoryResultType.Strain, OutputVectorGroup.ElementStrain)},
    { 7072, new OutputVector(7072, "Plate Top MinorPrn Strain", CategoryResultType.Strain, OutputVectorGroup.ElementStrain)},
    { 7074, new OutputVector(7074, "Plate Top PrnStrain Angle", CategoryResultType.Strain, OutputVectorGroup.ElementStrain)},
    { 7075, new OutputVector(7075, "Plate Top Mean Strain", CategoryResultType.Strain, OutputVectorGroup.ElementStrain)},
    { 7076, new OutputVector(7076, "Plate Top MaxShear Strain", CategoryResultType.Strain, OutputVectorGroup.ElementStrain)},
    { 7077, new OutputVector(7077, "Plate Top VonMises Strain", CategoryResultType.Strain, OutputVectorGroup.ElementStrain)},
    { 7088, new OutputVector(7088, "Plate Bot Plastic Strain", CategoryResultType.Strain, OutputVectorGroup.ElementStrain)},
    { 7089, new OutputVector(7089, "Plate Bot Creep Strain", CategoryResultType.Strain, OutputVectorGroup.ElementStrain)},

    { 7130, new OutputVector(7130, "Nonlinear Plate Top X Normal Strain", CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain)},
    { 7131, new OutputVector(7131, "Nonlinear Plate Top Y Normal Strain", CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain)},
    { 7133, new OutputVector(7133, "Nonlinear Plate Top XY Shear Strain", CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain)},
    { 7136, new OutputVector(7136, "Nonlinear Plate Top Major Strain", CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain)},
    { 7137, new OutputVector(7137, "Nonlinear Plate Top Minor Strain", CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain)},
    { 7139, new OutputVector(7139, "Nonlinear Plate Top MaxShear Strain", CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain)},
    { 7140, new OutputVector(7140, "Nonlinear Plate Top Mean Strain", CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain)},
    { 7141, new OutputVector(7141, "Nonlinear Plate Top VonMises Strain", CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain)},

    { 7142, new OutputVector(7142, "Nonlinear Plate Top X Normal Stress", CategoryResultType.Stress, OutputVectorGroup.NonlinearStress)},
    { 7143, new OutputVector(7143, "Nonlinear Plate Top Y Normal Stress", CategoryResultType.Stress, OutputVectorGroup.NonlinearStress)},
    { 7145, new OutputVector(7145, "Nonlinear Plate Top XY Shear Stress", CategoryResultType.Stress, OutputVectorGroup.NonlinearStress)},
    { 7148, new OutputVector(7148, "Nonlinear Plate Top Major Stress", CategoryResultType.Stress, OutputVectorGroup.NonlinearStress)},
    { 7149, new OutputVector(7149, "Nonlinear Plate Top Minor Stress", CategoryResultType.Stress, OutputVectorGroup.NonlinearStress)},
    { 7151, new OutputVector(7151, "Nonlinear Plate Top MaxShear Stress", CategoryResultType.Stress, OutputVectorGroup.NonlinearStress)},
    { 7152, new OutputVector(7152, "Nonlinear Plate Top Mean Stress", CategoryResultType.Stress, OutputVectorGroup.NonlinearStress)},
    { 7153, new OutputVector(7153, "Nonlinear Plate Top VonMises Stress", CategoryResultType.Stress, OutputVectorGroup.NonlinearStress)},

    { 7155, new OutputVector(7155, "Nonlinear Plate Top Plastic Strain", CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain)},
    { 7156, new OutputVector(7156, "Nonlinear Plate Top Creep Strain", CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain)},

    { 8006, new OutputVector(8006, "Plate X Membrane Force", CategoryResultType.PlaneElementForces, OutputVectorGroup.ElementForce)},
    { 8007, new OutputVector(8007, "Plate Y Membrane Force", CategoryResultType.PlaneElementForces, OutputVectorGroup.ElementForce)},
    { 8008, new OutputVector(8008, "Plate XY Membrane Force", CategoryResultType.PlaneElementForces, OutputVectorGroup.ElementForce)},
    { 8011, new OutputVector(8011, "Plate X Bending Moment", CategoryResultType.PlaneElementForces, OutputVectorGroup.ElementForce)},
    { 8012, new OutputVector(8012, "Plate Y Bending Moment", CategoryResultType.PlaneElementForces, OutputVectorGroup.ElementForce)},
    { 8013, new OutputVector(8013, "Plate XY Bending Moment", CategoryResultType.PlaneElementForces, OutputVectorGroup.ElementForce)},
    { 8014, new OutputVector(8014, "Plate X TransShear Force", CategoryResultType.PlaneElementForces, OutputVectorGroup.ElementForce)},
    { 8015, new OutputVector(8015, "Plate Y TransShear Force", CategoryResultType.PlaneElementForces, OutputVectorGroup.ElementForce)},

    { 9020, new OutputVector(9020, "Plate Bot X Normal Stress", CategoryResultType.Stress, OutputVectorGroup.ElementStress)},
    { 9021, new OutputVector(9021, "Plate Bot Y Normal Stress", CategoryResultType.Stress, OutputVectorGroup.ElementStress)},
    { 9023, new OutputVector(9023, "Plate Bot XY Shear Stress", CategoryResultType.Stress, OutputVectorGroup.ElementStress)},
    { 9026, new OutputVector(9026, "Plate Bot MajorPrn Stress", CategoryResultType.Stress, OutputVectorGroup.ElementStress)},
    { 9027, new OutputVector(9027, "Plate Bot MinorPrn Stress", CategoryResultType.Stress, OutputVectorGroup.ElementStress)},
    { 9029, new OutputVector(9029, "Plate Bot PrnStress Angle", CategoryResultType.Stress, OutputVectorGroup.ElementStress)},
    { 9030, new OutputVector(9030, "Plate Bot Mean Stress", CategoryResultType.Stress, OutputVectorGroup.ElementStress)},
    { 9031, new OutputVector(9031, "Plate Bot MaxShear Stress", CategoryResultType.Stress, OutputVectorGroup.ElementStress)},
    { 9033, new OutputVector(9033, "Plate Bot VonMises Stress", CategoryResultType.Stress, OutputVectorGroup.ElementStress)},

    { 9065, new OutputVector(9065, "Plate Bot X Normal Strain", CategoryResultType.Strain, OutputVectorGroup.ElementStrain)},
    { 9066, new OutputVector(9066, "Plate Bot Y Normal Strain", CategoryResultType.Strain, OutputVectorGroup.ElementStrain)},
    { 9068, new OutputVector(9068, "Plate Bot XY Shear Strain", CategoryResultType.Strain, OutputVectorGroup.ElementStrain)},
    { 9071, new OutputVector(9071, "Plate Bot MajorPrn Strain", CategoryResultType.Strain, OutputVectorGroup.ElementStrain)},
    { 9072, new OutputVector(9072, "Plate Bot MinorPrn Strain", CategoryResultType.Strain, OutputVectorGroup.ElementStrain)},
    { 9074, new OutputVector(9074, "Plate Bot PrnStrain Angle", CategoryResultType.Strain, OutputVectorGroup.ElementStrain)},
    { 9075, new OutputVector(9075, "Plate Bot Mean Strain", CategoryResultType.Strain, OutputVectorGroup.ElementStrain)},
    { 9076, new OutputVector(9076, "Plate Bot MaxShear Strain", CategoryResultType.Strain, OutputVectorGroup.ElementStrain)},
    { 9077, new OutputVector(9077, "Plate Bot VonMises Strain", CategoryResultType.Strain, OutputVectorGroup.ElementStrain)},
    { 9088, new OutputVector(9088, "Plate Bot Plastic Strain", CategoryResultType.Strain, OutputVectorGroup.ElementStrain)},
    { 9089, new OutputVector(9089, "Plate Bot Creep Strain", CategoryResultType.Strain, OutputVectorGroup.ElementStrain)},

    { 9130, new OutputVector(9130, "Nonlinear Plate Bot X Normal Strain", CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain)},
    { 9131, new OutputVector(9131, "Nonlinear Plate Bot Y Normal Strain", CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain)},
    { 9133, new OutputVector(9133, "Nonlinear Plate Bot XY Shear Strain", CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain)},
    { 9136, new OutputVector(9136, "Nonlinear Plate Bot Major Strain", CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain)},
    { 9137, new OutputVector(9137, "Nonlinear Plate Bot Minor Strain", CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain)},
    { 9139, new OutputVector(9139, "Nonlinear Plate Bot MaxShear Strain", CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain)},
    { 9140, new OutputVector(9140, "Nonlinear Plate Bot Mean Strain", CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain)},
    { 9141, new OutputVector(9141, "Nonlinear Plate Bot VonMises Strain", CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain)},

    { 9142, new OutputVector(9142, "Nonlinear Plate Bot X Normal Stress", CategoryResultType.Stress, OutputVectorGroup.NonlinearStress)},
    { 9143, new OutputVector(9143, "Nonlinear Plate Bot Y Normal Stress", CategoryResultType.Stress, OutputVectorGroup.NonlinearStress)},
    { 9145, new OutputVector(9145, "Nonlinear Plate Bot XY Shear Stress", CategoryResultType.Stress, OutputVectorGroup.NonlinearStress)},
    { 9148, new OutputVector(9148, "Nonlinear Plate Bot Major Stress", CategoryResultType.Stress, OutputVectorGroup.NonlinearStress)},
    { 9149, new OutputVector(9149, "Nonlinear Plate Bot Minor Stress", CategoryResultType.Stress, OutputVectorGroup.NonlinearStress)},
    { 9151, new OutputVector(9151, "Nonlinear Plate Bot MaxShear Stress", CategoryResultType.Stress, OutputVectorGroup.NonlinearStress)},
    { 9152, new OutputVector(9152, "Nonlinear Plate Bot Mean Stress", CategoryResultType.Stress, OutputVectorGroup.NonlinearStress)},
    { 9153, new OutputVector(9153, "Nonlinear Plate Bot VonMises Stress", CategoryResultType.Stress, OutputVectorGroup.NonlinearStress)},

    { 9155, new OutputVector(9155, "Nonlinear Plate Bot Plastic Strain", CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain)},
    { 9156, new OutputVector(9156, "Nonlinear Plate Bot Creep Strain", CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain)},

    { 60010, new OutputVector(60010, "Solid X Normal Stress", CategoryResultType.Stress, OutputVectorGroup.ElementStress)},
    { 60011, new OutputVector(60011, "Solid Y Normal Stress", CategoryResultType.Stress, OutputVectorGroup.ElementStress)},
    { 60012, new OutputVector(60012, "Solid Z Normal Stress", CategoryResultType.Stress, OutputVectorGroup.ElementStress)},
    { 60013, new OutputVector(60013, "Solid XY Shear Stress", CategoryResultType.Stress, OutputVectorGroup.ElementStress)},
    { 60014, new OutputVector(60014, "Solid YZ Shear Stress", CategoryResultType.Stress, OutputVectorGroup.ElementStress)},
    { 60015, new OutputVector(60015, "Solid ZX Shear Stress", CategoryResultType.Stress, OutputVectorGroup.ElementStress)},
    { 60016, new OutputVector(60016, "Solid Max Prin Stress", CategoryResultType.Stress, OutputVectorGroup.ElementStress)},
    { 60017, new OutputVector(60017, "Solid Min Prin Stress", CategoryResultType.Stress, OutputVectorGroup.ElementStress)},
    { 60018, new OutputVector(60018, "Solid Int Prin Stress", CategoryResultType.Stress, OutputVectorGroup.ElementStress)},
    { 60028, new OutputVector(60028, "Solid Max Shear Stress", CategoryResultType.Stress, OutputVectorGroup.ElementStress)},
    { 60029, new OutputVector(60029, "Solid Mean Stress", CategoryResultType.Stress, OutputVectorGroup.ElementStress)},
    { 60031, new OutputVector(60031, "Solid Von Mises Stress", CategoryResultType.Stress, OutputVectorGroup.ElementStress)},

    { 60050, new OutputVector(60050, "Solid X Normal Strain", CategoryResultType.Strain, OutputVectorGroup.ElementStrain)},
    { 60051, new OutputVector(60051, "Solid Y Normal Strain", CategoryResultType.Strain, OutputVectorGroup.ElementStrain)},
    { 60052, new OutputVector(60052, "Solid Z Normal Strain", CategoryResultType.Strain, OutputVectorGroup.ElementStrain)},
    { 60053, new OutputVector(60053, "Solid XY Shear Strain", CategoryResultType.Strain, OutputVectorGroup.ElementStrain)},
    { 60054, new OutputVector(60054, "Solid YZ Shear Strain", CategoryResultType.Strain, OutputVectorGroup.ElementStrain)},
    { 60055, new OutputVector(60055, "Solid ZX Shear Strain", CategoryResultType.Strain, OutputVectorGroup.ElementStrain)},
    { 60056, new OutputVector(60056, "Solid Max Prin Strain", CategoryResultType.Strain, OutputVectorGroup.ElementStrain)},
    { 60057, new OutputVector(60057, "Solid Min Prin Strain", CategoryResultType.Strain, OutputVectorGroup.ElementStrain)},
    { 60058, new OutputVector(60058, "Solid Int Prin Strain", CategoryResultType.Strain, OutputVectorGroup.ElementStrain)},
    { 60059, new OutputVector(60059, "Solid Max Shear Strain", CategoryResultType.Strain, OutputVectorGroup.ElementStrain)},
    { 60060, new OutputVector(60060, "Solid Mean Strain", CategoryResultType.Strain, OutputVectorGroup.ElementStrain)},
    { 60061, new OutputVector(60061, "Solid Von Mises Strain", CategoryResultType.Strain, OutputVectorGroup.ElementStrain)},

    { 60160, new OutputVector(60160, "Nonlinear Solid X Normal Stress", CategoryResultType.Stress, OutputVectorGroup.NonlinearStress)},
    { 60161, new OutputVector(60161, "Nonlinear Solid Y Normal Stress", CategoryResultType.Stress, OutputVectorGroup.NonlinearStress)},
    { 60162, new OutputVector(60162, "Nonlinear Solid Z Normal Stress", CategoryResultType.Stress, OutputVectorGroup.NonlinearStress)},
    { 60163, new OutputVector(60163, "Nonlinear Solid XY Shear Stress", CategoryResultType.Stress, OutputVectorGroup.NonlinearStress)},
    { 60164, new OutputVector(60164, "Nonlinear Solid YZ Shear Stress", CategoryResultType.Stress, OutputVectorGroup.NonlinearStress)},
    { 60165, new OutputVector(60165, "Nonlinear Solid ZX Shear Stress", CategoryResultType.Stress, OutputVectorGroup.NonlinearStress)},
    { 60166, new OutputVector(60166, "Nonlinear Solid Max Prin Stress", CategoryResultType.Stress, OutputVectorGroup.NonlinearStress)},
    { 60167, new OutputVector(60167, "Nonlinear Solid Min Prin Stress", CategoryResultType.Stress, OutputVectorGroup.NonlinearStress)},
    { 60168, new OutputVector(60168, "Nonlinear Solid Int Prin Stress", CategoryResultType.Stress, OutputVectorGroup.NonlinearStress)},
    { 60169, new OutputVector(60169, "Nonlinear Solid Max Shear Stress", CategoryResultType.Stress, OutputVectorGroup.NonlinearStress)},
    { 60170, new OutputVector(60170, "Nonlinear Solid Mean Stress", CategoryResultType.Stress, OutputVectorGroup.NonlinearStress)},
    { 60171, new OutputVector(60171, "Nonlinear Solid Von Mises Stress", CategoryResultType.Stress, OutputVectorGroup.NonlinearStress)},

    { 60172, new OutputVector(60172, "Nonlinear Solid X Normal Strain", CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain)},
    { 60173, new OutputVector(60173, "Nonlinear Solid Y Normal Strain", CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain)},
    { 60174, new OutputVector(60174, "Nonlinear Solid Z Normal Strain", CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain)},
    { 60175, new OutputVector(60175, "Nonlinear Solid XY Shear Strain", CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain)},
    { 60176, new OutputVector(60176, "Nonlinear Solid YZ Shear Strain", CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain)},
    { 60177, new OutputVector(60177, "Nonlinear Solid ZX Shear Strain", CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain)},
    { 60178, new OutputVector(60178, "Nonlinear Solid Max Prin Strain", CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain)},
    { 60179, new OutputVector(60179, "Nonlinear Solid Min Prin Strain", CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain)},
    { 60180, new OutputVector(60180, "Nonlinear Solid Int Prin Strain", CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain)},
    { 60181, new OutputVector(60181, "Nonlinear Solid Max Shear Strain", CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain)},
    { 60182, new OutputVector(60182, "Nonlinear Solid Mean Strain", CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain)},
    { 60183, new OutputVector(60183, "Nonlinear Solid Von Mises Strain", CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain)},
    { 60184, new OutputVector(60184, "Nonlinear Solid Plastic Strain", CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain)},
    { 60185, new OutputVector(60185, "Nonlinear Solid Creep Strain", CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain)},

    { 80000, new OutputVector(80000, "Strain Energy", CategoryResultType.StrainEnergy, OutputVectorGroup.ElementStrainEnergy)},
    { 80001, new OutputVector(80001, "Strain Energy Percent", CategoryResultType.StrainEnergy, OutputVectorGroup.ElementStrainEnergy)},
    { 80002, new OutputVector(80002, "Strain Energy Density", CategoryResultType.StrainEnergy, OutputVectorGroup.ElementStrainEnergy)}
};

public FemapResultProcessorV20()
{
    // Attaches to the Femap instance registered under "femap.model".
    _femap = (model)DALTEDOR.FemapAPI.FemapManager.GetFemapModel();
}

public bool IsVectorExist(int outputSetId, int outputVectorId)
{
    femap.Results results = _femap.feResults;
    return results.VectorExistsV2(outputSetId, outputVectorId) == femap.zReturnCode.FE_OK;
}

public bool IsLineElementForceVector(int outputVectorId)
{
    if (IsArrayContains(BeamElementForceNastranVectorsIds, outputVectorId))
        return true;

    if (IsArrayContains(BarElementForceVectorsIds, outputVectorId))
        return true;

    // Checks only the Nastran beam table; the Ansys ids are the same set in another order.
    return Array.IndexOf(RodElementForceVectorsIds, outputVectorId) != -1;
}

private static bool IsArrayContains(int[,] array, int outputVectorId)
{
    for (int i = 0; i < array.GetLength(0); i++)
    {
        for (int j = 0; j < array.GetLength(1); j++)
        {
            if (array[i, j] == outputVectorId)
                return true;
        }
    }

    return false;
}

public void CreateBeamVector(int outputSetId, int beamEndA, int beamEndB, string outputVectorTitle, int[] ids, double[][] values)
{
    // The old vectors are deleted first so the add below does not clash with existing ids.
    femap.Results results = _femap.feResults;
    //delete output vectors before insert
    femap.Set vectorsToDelete = _femap.feSet;
    vectorsToDelete.Add(beamEndA);
    vectorsToDelete.Add(beamEndB);
    _femap.feDeleteOutputV2(outputSetId, vectorsToDelete.ID);

    // beamColumns receives the column handles that the next call fills; values[0] and values[1]
    // are the two end values, in the same order as ids.
    results.AddScalarAtBeamColumnsV2(outputSetId, beamEndA, beamEndB, outputVectorTitle, 2, femap.zOutputType.FOT_STRESS, false, true, out object beamColumns);
    results.SetScalarAtBeamColumnsV2(beamColumns, ids.Length, ids, values[0], values[1]);
    results.Save();
}

public void CreatePlateVectors(int outputSetId, ContourPlotData contourData, string outputVectorTitle, int[] planeIDs, double[][] planeValues, int[][] planePointIDs, double[][] planePointValues)
{
    femap.Results results = _femap.feResults;
    //delete output vectors before insert
    femap.Set vectorsToDelete = _femap.feSet;
    vectorsToDelete.Add(contourData.PlateTopId);
    vectorsToDelete.Add(contourData.PlateBottomId);
    _femap.feDeleteOutputV2(outputSetId, vectorsToDelete.ID);

    // PointCount is taken to be at least 8; the top plane uses points 0 to 3 and the bottom plane
    // points 4 to 7.
    int[] pointIds = new int[contourData.PointCount];
    for (int i = 0; i < contourData.PointCount; i++)
    {
        pointIds[i] = contourData.GetPlatePointIDs(i);
    }

    //top plane
    results.AddElemWithCornerColumnsV2(outputSetId, contourData.PlateTopId, pointIds[0], pointIds[1], pointIds[2], pointIds[3], 0, 0, 0, 0, "Top " + outputVectorTitle, femap.zOutputType.FOT_STRESS, true, out object topColumns);
    int[] columns = (int[])topColumns;
    results.SetScalarAtElemColumnV2(columns[0], planeIDs.Length, planeIDs, planeValues[0]);
    // Each plane fills column 0 with centroid values and the next columns with corner values, from
    // the first half of planePointIDs.
    for (int i = 0; i < contourData.PointCount / 2; i++)
    {
        results.SetScalarAtElemColumnV2(columns[i + 1], planePointIDs[i].Length, planePointIDs[i], planePointValues[i]);
    }
    results.Save();

    //bottom plane
    results = _femap.feResults;
    results.AddElemWithCornerColumnsV2(outputSetId, contourData.PlateBottomId, pointIds[4], pointIds[5], pointIds[6], pointIds[7], 0, 0, 0, 0, "Bottom " + outputVectorTitle, femap.zOutputType.FOT_STRESS, true, out object bottomColumns);
    columns = (int[])bottomColumns;
    results.SetScalarAtElemColumnV2(columns[0], planeIDs.Length, planeIDs, planeValues[1]);
    // The bottom corners use the second half of planePointIDs, e.g. with 8 entries indexes 4 to 7.
    int half = planePointIDs.Length / 2;
    for (int i = 0; i < half; i++)
    {
        int pointIndex = i + half;
        results.SetScalarAtElemColumnV2(columns[i + 1], planePointIDs[pointIndex].Length, planePointIDs[pointIndex], planePointValues[pointIndex]);
    }
    results.Save();
}

public void CreateSolidVectors(int outputSetId, ContourPlotData contourData, string outputVectorTitle, int[] solidIDs, double[] solidValues, int[][] solidPointIDs, double[][] solidPointValues)
{
    femap.Results results = _femap.feResults;
    //delete output vector before insert
    femap.Set vectorsToDelete = _femap.feSet;
    vectorsToDelete.Add(contourData.SolidId);
    _femap.feDeleteOutputV2(outputSetId, vectorsToDelete.ID);

    int[] pointIds = new int[contourData.PointCount];
    for (int i = 0; i < contourData.PointCount; i++)
    {
        pointIds[i] = contourData.GetSolidPointIDs(i);
    }

    results.AddElemWithCornerColumnsV2(outputSetId, contourData.SolidId, pointIds[0], pointIds[1], pointIds[2], pointIds[3], pointIds[4], pointIds[5], pointIds[6], pointIds[7], outputVectorTitle, femap.zOutputType.FOT_STRESS, true, out object solidColumns);
    int[] columns = (int[])solidColumns;
    results.SetScalarAtElemColumnV2(columns[0], solidIDs.Length, solidIDs, solidValues);
    for (int i = 0; i < contourData.PointCount; i++)
    {
        // Corner columns follow the centroid column, so corner i goes to column i + 1.
        results.SetScalarAtElemColumnV2(columns[i + 1], solidPointValues[i].Length, solidPointIDs[i], solidPointValues[i]);
    }
    results.Save();
}

public string GetOutputVectorName(int outputVectorId)
{
    try
    {
        // Only ids in the built-in table are named here; other ids give an empty string.
        return AllOutputVectors.ContainsKey(outputVectorId) ? AllOutputVectors[outputVectorId].Title : string.Empty;
    }
    catch (Exception)
    {
        return string.Empty;
    }
}

public string GetOutputVectorName(int outputSetId, int outputVectorId)
{
    try
    {
        // The built-in title wins over the one stored in Femap.
        if (AllOutputVectors.ContainsKey(outputVectorId))
            return AllOutputVectors[outputVectorId].Title;

        femap.Results results = _femap.feResults;
        results.VectorTitleV2(outputSetId, outputVectorId, out string title);
        return title;
    }
    catch (Exception)
    {
        return string.Empty;
    }
}

private bool IsAnsysSolverUsed(int outputSetId)
{
    try
    {
        femap.Results results = _femap.feResults;
        results.VectorTitleV2(outputSetId, 3014, out string title);
        // The solver is inferred from the title of vector 3014; only this exact title counts, and
        // any error is logged and taken as not Ansys.
        return title == "Beam EndA Y Bend Moment";
    }
    catch (Exception ex)
    {
        Logger.Log(ex);
        return false;
    }
}

private bool GetResultsFromOutput(int outputSet, int outputId, out double[] values, out int[] ids, MeshType meshType)
{
    try
    {
        femap.Results results = _femap.feResults;

        // Adds the vector as column 0 of this fresh Results object; the later reads use index 0
        // because it is the only column.
        femap.zReturnCode result = results.AddColumnV2(outputSet, outputId, false, out _, out object _);
        if (result == femap.zReturnCode.FE_FAIL)
        {
            ids = Array.Empty<int>();
            values = Array.Empty<double>();
            return false;
        }
        // Populate loads the column data; the Get calls below read nothing without it.
        results.Populate();

        if (meshType == MeshType.Node)
        {
            result = results.GetScalarAtNodeColumnV2(0, out _, out object nodeIdsObj, out object valuesObj);
            ids = (int[])nodeIdsObj;
            values = (double[])valuesObj;
        }
        else
        {
            result = results.GetScalarAtElemColumnV2(0, out _, out object elemIdsObj, out object valuesObj);
            ids = (int[])elemIdsObj;
            values = (double[])valuesObj;
        }

        // A failed read after a successful add counts as success with empty arrays, unlike a
        // failed add, which returns false.
        if (result == femap.zReturnCode.FE_FAIL || ids == null)
        {
            ids = Array.Empty<int>();
            values = Array.Empty<double>();
            return true;
        }
        // Values are clamped to the float range so that callers storing them as float never meet
        // infinity; e.g. 1e40 becomes about 3.4e38.
        for(int i = 0; i < values.Length; i++)
        {
            if (values[i] > float.MaxValue)
                values[i] = float.MaxValue;

            if (values[i] < float.MinValue)
                values[i] = float.MinValue;
        }
    }        
    catch (Exception ex)
    {
        Logger.Log(ex);
        ids = Array.Empty<int>();
        values = Array.Empty<double>();
        return false;
    }

    return true;
}

private bool GetResultsFromOutput(int outputSet, int outputId, int[] ids, out double[] values, MeshType meshType)
{
    try
    {
        femap.Results results = _femap.feResults;
        femap.zReturnCode returnCode = results.AddColumnV2(outputSet, outputId, false, out _, out object _);
        if (returnCode == femap.zReturnCode.FE_FAIL)
        {
            values = Array.Empty<double>();
            return false;
        }
        results.Populate();

        femap.Set set = _femap.feSet;
        // Only the given ids are read; values come back in the order the Femap set returns them.
        set.AddArray(ids.Length, ids);

        // The output is cast before the return code is checked, so a failing call must still hand
        // back a double array or null.
        returnCode = meshType == MeshType.Node ? results.GetScalarAtNodeSetV2(0, set.ID, out object valuesObj) : results.GetScalarAtElemSetV2(0, set.ID, out valuesObj);
        values = (double[])valuesObj;
        if (returnCode == femap.zReturnCode.FE_FAIL)
        {
            values = Array.Empty<double>();
            return false;
        }

        for(int i = 0; i < values.Length; i++)
        {
            if (values[i] > float.MaxValue)
                values[i] = float.MaxValue;

            if (values[i] < float.MinValue)
                values[i] = float.MinValue;
        }
    }
    catch (Exception ex)
    {
        Logger.Log(ex);
        values = Array.Empty<double>();
        return false;
    }

    return true;
}

public bool GetNodalResults(int outputSetId, CategoryResultType category, int direction, out double[] values, out int[] ids)
{
    return GetResultsFromOutput(outputSetId, NodalVectorsIds[category][direction], out values, out ids, MeshType.Node);
}

public bool GetBeamElementalResults(int outputSetId, CategoryResultType category, ref int[] ids, ref double[][] values)
{
    if (category != CategoryResultType.Stress && category != CategoryResultType.Strain)
        return false;

    return GetElementalResults(outputSetId, BeamVectorsIds[category], ref ids, ref values);
}

public bool GetBarElementalResults(int outputSetId, CategoryResultType category, ref int[] ids, ref double[][] values)
{
    if (category != CategoryResultType.Stress && category != CategoryResultType.Strain)
        return false;

    return GetElementalResults(outputSetId, BarVectorsIds[category], ref ids, ref values);
}

public bool GetRodTubeElementalResults(int outputSetId, CategoryResultType category, ref int[] ids, ref double[][] values)
{
    if (category != CategoryResultType.Stress && category != CategoryResultType.Strain)
        return false;

    return GetElementalResults(outputSetId, RodTubeVectorsIds[category], ref ids, ref values);
}

private bool GetElementalResults(int outputSetId, int[] outputVectorIds, ref int[] ids, ref double[][] values)
{
    // One slot per vector id, in the same order as outputVectorIds; a slot stays empty when that
    // vector cannot be read.
    values = new double[outputVectorIds.Length][];

    bool cont = false;
    for (int i = 0; i < outputVectorIds.Length; i++)
    {
        // ids is overwritten on every pass, so callers get the element ids of the last vector
        // only; every vector is taken to cover the same elements in the same order.
        ids = default;
        // The result is true if any single vector was read, not all of them.
        cont |= GetResultsFromOutput(outputSetId, outputVectorIds[i], out values[i], out ids, MeshType.Element);
    }

    return cont;
}

public bool GetRodElemForces(int outputSetId, ref int[] ids, ref double[][] values)
{
    // GetLength(0) on this one-dimensional array is its length, which is 2 here.
    double[][] allValues = new double[(RodElementForceVectorsIds.GetLength(0))][];
    // Returns false with values untouched when either vector cannot be read.
    if (!GetResultsFromOutput(outputSetId, RodElementForceVectorsIds[0], out allValues[0], out ids, MeshType.Element))
        return false;

    if (!GetResultsFromOutput(outputSetId, RodElementForceVectorsIds[1], out allValues[1], out ids, MeshType.Element))
        return false;

    values = allValues;
    return true;
}

public bool GetStrainEnergy(int outputSetId, ref int[] ids, out double[][] values)
{
    values = new double[3][];
    // All three energy vectors must be read, and only the element ids of the last one are handed
    // back; they are taken to match the other two.
    if (!GetResultsFromOutput(outputSetId, StrainEnergyVectorsIds[0], out values[0], out int[] elementIds, MeshType.Element))
        return false;
    if (!GetResultsFromOutput(outputSetId, StrainEnergyVectorsIds[1], out values[1], out elementIds, MeshType.Element))
        return false;
    if (!GetResultsFromOutput(outputSetId, StrainEnergyVectorsIds[2], out values[2], out elementIds, MeshType.Element))
        return false;

    ids = elementIds;
    return true;
}

public bool GetOutputVector(int outputSetId, int outputVectorId, ref int[] ids, ref double[] values, ref string title)
{
    try
    {
        title = GetOutputVectorName(outputSetId, outputVectorId);

        MeshType outputMeshType = GetOutputVectorMeshType(outputSetId, outputVectorId);
        if(!GetResultsFromOutput(outputSetId, outputVectorId, out values, out ids, outputMeshType))
        {
            return false;
        }
    }
    catch (Exception)
    {
        return false;
    }

    return true;
}

private MeshType GetOutputVectorMeshType(int outputSetId,int outputVectorId)
{
    femap.Results results = _femap.feResults;
    // Anything that is not element data is treated as nodal.
    results.VectorInfoV2(outputSetId, outputVectorId, out var dtype, out _, out _, out _, out _);
    return dtype == femap.zDataType.FT_ELEM ? MeshType.Element : MeshType.Node;
}

public bool GetPlateStress(int outputSetId, CategoryResultType category, ref int[] ids, ref double[,][] values, int[] topologies, StressReadingMethod plateStressMethod)
{
    if (category != CategoryResultType.Stress && category != CategoryResultType.Strain)
        return false;

    // Any method other than Centroid reads corner results.
    return plateStressMethod == StressReadingMethod.CentoidResults ? 
        ReadCentroidPlateResults(category, outputSetId, out ids, out values) : 
        ReadCornerPlateResults(category, outputSetId, out ids, out values,topologies);
}

private bool ReadCentroidPlateResults(CategoryResultType category, int outputSet, out int[] ids, out double[,][] values)
{
    ids = default;
    values = default;

    int[,] vectorIds = PlateCentriodVectorsIds[category];
    if(!IsVectorExist(outputSet,vectorIds[0,0]))
    {
        // If the linear centroid vector is missing, the nonlinear ids are used instead; the choice
        // rests on the first id only.
        vectorIds = PlateCentriodNonlinearVectorsIds[category];
    }

    double[,][] allValues = new double[2, 3][];
    // Row 0 of the table holds top ids and row 1 bottom ids, with three components each.
    for (int i = 0; i < 2; i++)
    {
        for (int j = 0; j < 3; j++)
        {
            GetResultsFromOutput(outputSet, vectorIds[i, j], out double[] onePlaneValues, out int[] onePlaneIds, MeshType.Element);
            // A vector that cannot be read leaves its slot null, and the method still returns
            // true.
            if (onePlaneIds == null || onePlaneIds.Length == 0)
            {
                continue;
            }
            // ids is replaced on every successful read, so the ids of the last vector read are
            // returned for all slots.
            ids = new int[onePlaneIds.Length];
            allValues[i, j] = new double[onePlaneValues.Length];
            Array.Copy(onePlaneIds, ids, onePlaneIds.Length);
            Array.Copy(onePlaneValues, allValues[i, j], onePlaneValues.Length);
        }
    }
    values = allValues;
    return true;
}

public bool GetSolidStress(int outputSetId, CategoryResultType category, ref List<int[]> ids, ref double[,][] values, StressReadingMethod solidStressMethod)
{
    if (category != CategoryResultType.Stress && category != CategoryResultType.Strain)
        return false;

    return solidStressMethod == StressReadingMethod.CornerResults
        ? ReadSolidStressCorner(category, outputSetId, ids, ref values)
        : ReadSolidStressCentroid(category, outputSetId, ids, ref values);
}

public bool GetGridPointForces(int outputSetId, ref int[] ids, ref double[][,] values)
{
    int[] allIds = default;
    double[] allValues = default;

    if (!GetResultsFromOutput(outputSetId, GridPointForcesVectorIds[0, 0], out allValues, out allIds, MeshType.Element) || allIds.Length == 0)
        return false;

    ids = allIds;
    // allIds is assumed non-empty; Max throws on an empty array. The lookup table is sized by the
    // largest id, so memory grows with id values, not with the id count.
    int max = allIds.Max();
    int[] arrayValues = new int[max + 1];

    for (int index = 0; index < allIds.Length; index++)
    {
        // Maps an element id to its position in the first vector, e.g. ids {7, 3} give
        // arrayValues[7] = 0 and arrayValues[3] = 1.
        arrayValues[allIds[index]] = index;
    }

    values = new double[allIds.Length][,];

    // Rows are read from last to first so each entry's array is created at the size of the highest
    // row that holds it: an element first seen in row i gets i + 1 rows by 6 columns, and lower
    // rows then fit inside it.
    for (int i = (GridPointForcesVectorIds.GetLength(0) - 1); i >= 0; i--)
    {
        if (!GetResultsFromOutput(outputSetId, GridPointForcesVectorIds[i, 0], out allValues, out allIds, MeshType.Element))
            continue;

        for (int j = 0; j < allIds.Length; j++)
        {
            // An id above the largest id of the first vector falls outside arrayValues and throws;
            // ids absent from the first vector map to position 0.
            int index = arrayValues[allIds[j]];
            if (values[index] == null)
            {
                values[index] = new double[i + 1, 6];
            }
        }

        FillGpForceVector(i, 0, allValues, arrayValues, allIds, values);

        // Column 0 has just been read for the allocation; columns 1 to 5 are read here, and a
        // missing one is skipped and left at zero.
        for (int j = 1; j < 6; j++)
        {
            if (!GetResultsFromOutput(outputSetId, GridPointForcesVectorIds[i, j], out allValues, out allIds, MeshType.Element))
                continue;

            FillGpForceVector(i, j, allValues, arrayValues, allIds, values);
        }
    }

    return true;
}

public bool IsEmptyPlot(int outputSetId, int vectorId, int[] ids, PlotLimit limitType, double minimum, double maximum,bool absolute)
{
    // With no limit nothing is hidden, so the plot is never empty.
    if (limitType == PlotLimit.None)
        return false;

    MeshType meshType = GetOutputVectorMeshType(outputSetId, vectorId);

    // If the values cannot be read, the plot is reported empty.
    if (!GetResultsFromOutput(outputSetId, vectorId, ids, out var values, meshType))
        return true;

    // The plot is empty only when no value passes the chosen limit; an unlisted limit type also
    // gives empty.
    switch (limitType)
    {
        case PlotLimit.BelowMin:
            if(absolute)
            {
                // With absolute set, the limits are compared against magnitudes, e.g. -5 passes a
                // minimum of 6.
                if (values.Any(value => Math.Abs(value) <= minimum))
                    return false;
            }
            else
            {
                if (values.Any(t => t <= minimum))
                    return false;
            }
            break;
        case PlotLimit.AboveMax:
            if (absolute)
            {
                if (values.Any(t => Math.Abs(t) >= maximum))
                    return false;
            }
            else
            {
                if (values.Any(t => t >= maximum))
                    return false;
            }
            break;
        case PlotLimit.Between:
            if (absolute)
            {
                if (values.Any(t => Math.Abs(t) >= minimum && Math.Abs(t) <= maximum))
                    return false;
            }
            else
            {
                if (values.Any(t => t >= minimum && t <= maximum))
                    return false;
            }
            break;
        case PlotLimit.Outside:
            if (absolute)
            {
                if (values.Any(t => Math.Abs(t) <= minimum || Math.Abs(t) >= maximum))
                    return false;
            }
            else
            {
                if (values.Any(t => t <= minimum || t >= maximum))
                    return false;
            }
            break;
    }

    return true;
}

public bool CreateElementalVector(int outputsetId, int outputVectorId, string vectorTitle, int[] ids, double[] values)
{
    try
    {
        femap.Results results = _femap.feResults;

        //Delete output vector before create it
        femap.Set resultsToBeDeleted = _femap.feSet;
        // The vector is deleted first so the new column can reuse the same id.
        resultsToBeDeleted.Add(outputVectorId);
        _femap.feDeleteOutputV2(outputsetId, resultsToBeDeleted.ID);

        results.AddScalarAtElemColumnV2(outputsetId, outputVectorId, vectorTitle, femap.zOutputType.FOT_STRESS, true, out int columnId);
        results.SetScalarAtElemColumnV2(columnId, ids.Length, ids, values);

        // Success depends only on the save; the earlier add and set results are not checked.
        return results.Save() == femap.zReturnCode.FE_OK;
    }
    catch (Exception ex)
    {
        Logger.Log(ex);
        return false;
    }
}

protected override int[] GetOutputSetVectors(int outputSetId)
{
    try
    {
        femap.OutputSet outputset = _femap.feOutputSet;
        outputset.Get(outputSetId);
        femap.Set set = _femap.feSet;
        outputset.OutputVectorsV2(set.ID);
        // An empty set returns an empty array rather than a null cast.
        set.GetArray(out var count, out var ids);
        if (count == 0)
            return Array.Empty<int>();

        return (int[])ids;
    }
    catch (Exception)
    {
        return Array.Empty<int>();
    }
}

public bool CreateNodalVector(int outputSetId, int vectorId, string vectorName, int[] nodeIds, double[] values, ForceDirection forceDirection, double[] valueX, double[] valueY, double[] valueZ)
{
    var femapResults = _femap.feResults;
    //delete output vector before insert
    var lsetdel = _femap.feSet;
    lsetdel.Add(vectorId);
    _femap.feDeleteOutputV2(outputSetId, lsetdel.ID);
    //create new vector
    if (femapResults.AddScalarAtNodeColumnV2(outputSetId, vectorId, vectorName, femap.zOutputType.FOT_ANY, false, out int columnId) != femap.zReturnCode.FE_OK)
    {
        return false;
    }

    // For these directions the vector columns use vectorId and the next three ids, so those ids
    // must be free for this output set.
    if (forceDirection == ForceDirection.Force || forceDirection == ForceDirection.Moment)
    {
        // With vectorId 500 the component ids are 501, 502 and 503.
        int vector2 = vectorId + 1;
        int vector3 = vectorId + 2;
        int vector4 = vectorId + 3;

        femapResults.AddVectorAtNodeColumnsV2(outputSetId, vectorId, vector2, vector3, vector4, vectorName, femap.zOutputType.FOT_ANY, false, out object vectorColumns);
        femapResults.SetVectorAtNodeColumnsV2(vectorColumns, nodeIds.Length, nodeIds, valueX, valueY, valueZ);
    }

    if (femapResults.SetScalarAtNodeColumnV2(columnId, nodeIds.Length, nodeIds, values) != femap.zReturnCode.FE_OK)
    {
        return false;
    }

    bool result = femapResults.Save() == femap.zReturnCode.FE_OK;
    return result;
}

public bool CreateNodalVector(int outputSetId, int vectorId, string vectorName, int[] nodeIds, double[] values)
{
    var femapResults = _femap.feResults;
    //delete output vector before insert
    var lsetdel = _femap.feSet;
    lsetdel.Add(vectorId);
    _femap.feDeleteOutputV2(outputSetId, lsetdel.ID);
    //create new vector
    if (femapResults.AddScalarAtNodeColumnV2(outputSetId, vectorId, vectorName, femap.zOutputType.FOT_ANY, false, out int columnId) != femap.zReturnCode.FE_OK)
    {
        return false;
    }

    if (femapResults.SetScalarAtNodeColumnV2(columnId, nodeIds.Length, nodeIds, values) != femap.zReturnCode.FE_OK)
    {
        return false;
    }
    return femapResults.Save() == femap.zReturnCode.FE_OK;
}

public void SetViewVectorIds(int viewId, int deformData, int contourData, int contourVecAdditional, int contourVector3)
{
    femap.View view = _femap.feView;
    view.Get(viewId);
    // deformData is applied only when zero or above, while the contour values are skipped only for
    // exactly -1.
    if (deformData > -1)
        view.DeformDataV2 = deformData;
    if (contourData != -1)
        view.ContourDataV2 = contourData;
    if (contourVecAdditional != -1)
        view.ContourVecAddlV2 = contourVecAdditional;
    if (contourVector3 != -1)
        view.ContourVector3V2 = contourVector3;
    // Changes are held locally until Put writes them back to the view.
    view.Put(viewId);
}
}
}
