/*
 * Reads result vectors from, and writes new result vectors into, a finite-element model reached
 * through the Femap API, as a processor built on ResultProcessorBase. A per-instance table maps
 * vector ids to titles, result categories and groups, while id arrays name the vectors read for
 * each element kind. Reads go through GetResultsFromOutput, which loads one vector of an output
 * set, lists its entity ids and values and clamps the values to single-precision range; the beam,
 * bar, rod, strain-energy, plate and grid-point readers call it once per id. Writers initialise a
 * vector, put its values, set component links and then call Put, in that order.
 */
using Common;
using FemapAPI2020;
using Jobs.Enums;
using ModelInterface;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.FEMInterface;
using DALTEDOR.FEMInterface.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DALTEDOR.FemapAPI
{
    internal partial class FemapResultProcessor : ResultProcessorBase, IFemapResultProcessor
    {
        /// <summary>
        /// Model handle set once in the constructor and never reassigned. Every member reaches the
        /// model's output, output set, set and view objects through it, so it must be non-null
        /// before any other call.
        /// </summary>
        private readonly femap.model _femap;

        #region Public Properties
        /// <summary>
        /// Builds a fresh 13-entry array on every read, so a caller that changes its copy affects
        /// no other caller. Code that indexes it by position depends on the order of these entries.
        /// </summary>
        public int[] StartVectorIdsByCategory
        {
            get
            {
                return new int[] { 40, 50, 0, 300001, 150, 170, 180, 160, 301001, 85000, 80000, 3022, 7206 };
            }
        }

        /// <summary>
        /// Seven ids, built anew on each read, kept in the same positional order as
        /// StrainVectorIdsByElementType, so one index picks the entry at the same position in both
        /// arrays. 3075 has no entry in AllOutputVectors, so the one-argument GetOutputVectorName
        /// returns an empty string for it.
        /// </summary>
        public int[] StressVectorIdsByElementType => new int[] { 3075, 3139, 3183,
        7020, 60010, 7142, 60160};
       
        /// <summary>
        /// Strain counterpart of the array above, also seven entries. 3482 has no entry in
        /// AllOutputVectors, so the one-argument title lookup returns an empty string for it.
        /// </summary>
        public int[] StrainVectorIdsByElementType => new int[] { 3482, 3438, 3435,
            7065, 60050, 7130, 60172};


        /// <summary>
        /// The line-element force tables are two-dimensional for beams and bars and one-dimensional
        /// for rods. That is why IsLineElementForceVector searches the first two with
        /// IsArrayContains and the rod list with Array.IndexOf.
        /// </summary>
        public int[,] BeamElementForceVectorsIds { get { return Constants.BeamLineElementForceVectorIds; } }
        /// <summary>
        /// GetRodElemForces reads positions 0 and 1 of this list, so it needs at least two entries.
        /// </summary>
        public int[] RodElementForceVectorsIds { get { return Constants.RodLineElementForceVectorIds; } }
        public int[,] BarElementForceVectorsIds { get { return Constants.BarLineElementForceVectorsIds; } }

        /// <summary>
        /// The beam, bar and rod-tube readers size their result arrays and loops from these stress
        /// arrays even when reading strain. Each strain array below must therefore be at least as
        /// long as its stress counterpart.
        /// </summary>
        public int[] BeamStressVectorsIds { get { return Constants.BeamStressVectorsIds; } }
        public int[] RodTubeStressVectorsIds { get { return Constants.RodTubeStressVectorsIds; } }
        public int[] BarStressVectorsIds { get { return Constants.BarStressVectorsIds; } }

        /// <summary>
        /// Read by index in the same loops as the stress arrays above, position for position.
        /// </summary>
        public int[] BeamStrainVectorsIds { get { return Constants.BeamStrainVectorsIds; } }
        public int[] RodTubeStrainVectorsIds { get { return Constants.RodTubeStrainVectorsIds; } }
        public int[] BarStrainVectorsIds { get { return Constants.BarStrainVectorsIds; } }

        /// <summary>
        /// Two-dimensional plate and solid tables are indexed [row, column].
        /// ReadCentroidPlateResults reads rows 0 and 1 and columns 0 to 2 of the centroid tables,
        /// so those need at least two rows and three columns.
        /// </summary>
        public int[,] PlateCornerStressVectorsIds { get { return Constants.PlateCornerStressVectorsIds; } }
        public int[,] PlateCentroidStressVectorsIds { get { return Constants.PlateCentroidStressVectorsIds; } }
        public int[,] PlateCornerNonlinearStressVectorsIds { get { return Constants.PlateCornerNonlinearStressVectorsIds; } }
        /// <summary>
        /// Returns Constants.PlateCentroidNonlinearStressVetorIds, the same table
        /// ReadCentroidPlateResults uses directly as its fallback for stress.
        /// </summary>
        public int[,] PlateCentroidNonlinearStressVectorsIds { get { return Constants.PlateCentroidNonlinearStressVetorIds; } }

        /// <summary>
        /// Solid corner tables, linear and nonlinear, exposed for the solid readers that take the
        /// same [row, column] layout.
        /// </summary>
        public int[,] SolidCornerStressVectorsIds { get { return Constants.SolidCornerStressVectorsIds; } }
        public int[,] SolidCornerNonlinearStressVectorsIds { get { return Constants.SolidCornerNonlinearStressVectorsIds; } }

        /// <summary>
        /// For strain, ReadCentroidPlateResults starts from PlateCentroidStrainVectorsIds and moves
        /// to PlateCentroidNonlinearStrainVectorsIds when the first table's [0, 0] vector is
        /// absent.
        /// </summary>
        public int[,] PlateCornerStrainVectorsIds { get { return Constants.PlateCornerStrainVectorsIds; } }
        public int[,] PlateCentroidStrainVectorsIds { get { return Constants.PlateCentroidStrainVectorsIds; } }
        public int[,] SolidCornerStrainVectorsIds { get { return Constants.SolidCornerStrainVectorsIds; } }
        public int[,] PlateCornerNonlinearStrainVectorsIds { get { return Constants.PlateCornerNonlinearStrainVectorsIds; } }
        public int[,] PlateCentroidNonlinearStrainVectorsIds { get { return Constants.PlateCentroidNonlinearStrainVectorsIds; } }
        public int[,] SolidCornerNonlinearStrainVectorsIds { get { return Constants.SolidCornerNonlinearStrainVectorsIds; } }

        /// <summary>
        /// True when the id appears anywhere in the beam or bar force tables, scanned cell by cell,
        /// or in the rod list. For example, an id stored at row 2, column 4 of the bar table
        /// returns true once the beam scan has found nothing. Any other id returns false.
        /// </summary>
        public bool IsLineElementForceVector(int outputVectorId)
        {
            if (IsArrayContains(BeamElementForceVectorsIds, outputVectorId))
                return true;
            if (IsArrayContains(BarElementForceVectorsIds, outputVectorId))
                return true;
            // Array.IndexOf gives -1 when the id is absent, so any other result means the rod list
            // holds it.
            if (Array.IndexOf(RodElementForceVectorsIds, outputVectorId) != -1)
                return true;
            return false;
        }
        /// <summary>
        /// Scans every row and column and returns on the first match. An array with zero rows or
        /// columns returns false without reading any cell, and a null array throws because
        /// GetLength is called on it.
        /// </summary>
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

        /// <summary>
        /// Built once per instance by the property initializer. Index-initializer syntax calls the
        /// dictionary indexer, so a repeated key would quietly replace the earlier entry instead of
        /// throwing. Each key repeats as the OutputVector's first argument. Both
        /// GetOutputVectorName overloads return the Title stored here before consulting anything
        /// else.
        /// </summary>
        public override Dictionary<int, OutputVector> AllOutputVectors { get; } =
        new Dictionary<int, OutputVector>
        {
            [1] = new OutputVector(1, "Total Translation",
                CategoryResultType.Displacement, OutputVectorGroup.Displacement),
            [2] = new OutputVector(2, "T1 Translation",
                CategoryResultType.Displacement, OutputVectorGroup.Displacement),
            [3] = new OutputVector(3, "T2 Translation",
                CategoryResultType.Displacement, OutputVectorGroup.Displacement),
            [4] = new OutputVector(4, "T3 Translation",
                CategoryResultType.Displacement, OutputVectorGroup.Displacement),

            [5] = new OutputVector(5, "Total Rotation",
                CategoryResultType.Displacement, OutputVectorGroup.Displacement),
            [6] = new OutputVector(6, "R1 Rotation",
                CategoryResultType.Displacement, OutputVectorGroup.Displacement),
            [7] = new OutputVector(7, "R2 Rotation",
                CategoryResultType.Displacement, OutputVectorGroup.Displacement),
            [8] = new OutputVector(8, "R3 Rotation",
                CategoryResultType.Displacement, OutputVectorGroup.Displacement),

            [41] = new OutputVector(41, "Total Applied Force",
                CategoryResultType.Applied, OutputVectorGroup.AppliedLoad),
            [42] = new OutputVector(42, "T1 Applied Force",
                CategoryResultType.Applied, OutputVectorGroup.AppliedLoad),
            [43] = new OutputVector(43, "T2 Applied Force",
                CategoryResultType.Applied, OutputVectorGroup.AppliedLoad),
            [44] = new OutputVector(44, "T3 Applied Force",
                CategoryResultType.Applied, OutputVectorGroup.AppliedLoad),

            [45] = new OutputVector(45, "Total Applied Moment",
                CategoryResultType.Applied, OutputVectorGroup.AppliedLoad),
            [46] = new OutputVector(46, "R1 Applied Moment",
                CategoryResultType.Applied, OutputVectorGroup.AppliedLoad),
            [47] = new OutputVector(47, "R2 Applied Moment",
                CategoryResultType.Applied, OutputVectorGroup.AppliedLoad),
            [48] = new OutputVector(48, "R3 Applied Moment",
                CategoryResultType.Applied, OutputVectorGroup.AppliedLoad),

            [51] = new OutputVector(51, "Total Constraint Force",
                CategoryResultType.Reactions, OutputVectorGroup.ReactionForce),
            [52] = new OutputVector(52, "T1 Constraint Force",
                CategoryResultType.Reactions, OutputVectorGroup.ReactionForce),
            [53] = new OutputVector(53, "T2 Constraint Force",
                CategoryResultType.Reactions, OutputVectorGroup.ReactionForce),
            [54] = new OutputVector(54, "T3 Constraint Force",
                CategoryResultType.Reactions, OutputVectorGroup.ReactionForce),

            [55] = new OutputVector(55, "Total Constraint Moment",
                CategoryResultType.Reactions, OutputVectorGroup.ReactionForce),
            [56] = new OutputVector(56, "R1 Constraint Moment",
                CategoryResultType.Reactions, OutputVectorGroup.ReactionForce),
            [57] = new OutputVector(57, "R2 Constraint Moment",
                CategoryResultType.Reactions, OutputVectorGroup.ReactionForce),
            [58] = new OutputVector(58, "R3 Constraint Moment",
                CategoryResultType.Reactions, OutputVectorGroup.ReactionForce),

            [151] = new OutputVector(151, "Total MultiPoint Force",
                CategoryResultType.MultiPointForce, OutputVectorGroup.ConstraintEquationForces),
            [152] = new OutputVector(152, "T1 MultiPoint Force",
                CategoryResultType.MultiPointForce, OutputVectorGroup.ConstraintEquationForces),
            [153] = new OutputVector(153, "T2 MultiPoint Force",
                CategoryResultType.MultiPointForce, OutputVectorGroup.ConstraintEquationForces),
            [154] = new OutputVector(154, "T3 MultiPoint Force",
                CategoryResultType.MultiPointForce, OutputVectorGroup.ConstraintEquationForces),

            [155] = new OutputVector(155, "Total MultiPoint Moment",
                CategoryResultType.MultiPointForce, OutputVectorGroup.ConstraintEquationForces),
            [156] = new OutputVector(156, "R1 MultiPoint Moment",
                CategoryResultType.MultiPointForce, OutputVectorGroup.ConstraintEquationForces),
            [157] = new OutputVector(157, "R2 MultiPoint Moment",
                CategoryResultType.MultiPointForce, OutputVectorGroup.ConstraintEquationForces),
            [158] = new OutputVector(158, "R3 MultiPoint Moment",
                CategoryResultType.MultiPointForce, OutputVectorGroup.ConstraintEquationForces),

            [161] = new OutputVector(161, "Total Summed GPForce",
                CategoryResultType.SummedGPForce, OutputVectorGroup.NodalForceBalance),
            [162] = new OutputVector(162, "T1 Summed GPForce",
                CategoryResultType.SummedGPForce, OutputVectorGroup.NodalForceBalance),
            [163] = new OutputVector(163, "T2 Summed GPForce",
                CategoryResultType.SummedGPForce, OutputVectorGroup.NodalForceBalance),
            [164] = new OutputVector(164, "T3 Summed GPForce",
                CategoryResultType.SummedGPForce, OutputVectorGroup.NodalForceBalance),

            [165] = new OutputVector(165, "Total Summed GPMoment",
                CategoryResultType.SummedGPForce, OutputVectorGroup.NodalForceBalance),
            [166] = new OutputVector(166, "R1 Summed GPMoment",
                CategoryResultType.SummedGPForce, OutputVectorGroup.NodalForceBalance),
            [167] = new OutputVector(167, "R2 Summed GPMoment",
                CategoryResultType.SummedGPForce, OutputVectorGroup.NodalForceBalance),
            [168] = new OutputVector(168, "R3 Summed GPMoment",
                CategoryResultType.SummedGPForce, OutputVectorGroup.NodalForceBalance),

            [171] = new OutputVector(171, "Total Applied GPForce",
                CategoryResultType.Applied, OutputVectorGroup.NodalForceBalance),
            [172] = new OutputVector(172, "T1 Applied GPForce",
                CategoryResultType.Applied, OutputVectorGroup.NodalForceBalance),
            [173] = new OutputVector(173, "T2 Applied GPForce",
                CategoryResultType.Applied, OutputVectorGroup.NodalForceBalance),
            [174] = new OutputVector(174, "T3 Applied GPForce",
                CategoryResultType.Applied, OutputVectorGroup.NodalForceBalance),

            [175] = new OutputVector(175, "Total Applied GPMoment",
                CategoryResultType.Applied, OutputVectorGroup.NodalForceBalance),
            [176] = new OutputVector(176, "R1 Applied GPMoment",
                CategoryResultType.Applied, OutputVectorGroup.NodalForceBalance),
            [177] = new OutputVector(177, "R2 Applied GPMoment",
                CategoryResultType.Applied, OutputVectorGroup.NodalForceBalance),
            [178] = new OutputVector(178, "R3 Applied GPMoment",
                CategoryResultType.Applied, OutputVectorGroup.NodalForceBalance),

            [181] = new OutputVector(181, "Total Constraint GPForce",
                CategoryResultType.ReactionGPForce, OutputVectorGroup.NodalForceBalance),
            [182] = new OutputVector(182, "T1 Constraint GPForce",
                CategoryResultType.ReactionGPForce, OutputVectorGroup.NodalForceBalance),
            [183] = new OutputVector(183, "T2 Constraint GPForce",
                CategoryResultType.ReactionGPForce, OutputVectorGroup.NodalForceBalance),
            [184] = new OutputVector(184, "T3 Constraint GPForce",
                CategoryResultType.ReactionGPForce, OutputVectorGroup.NodalForceBalance),

            [185] = new OutputVector(185, "Total Constraint GPMoment",
                CategoryResultType.ReactionGPForce, OutputVectorGroup.NodalForceBalance),
            [186] = new OutputVector(186, "R1 Constraint GPMoment",
                CategoryResultType.ReactionGPForce, OutputVectorGroup.NodalForceBalance),
            [187] = new OutputVector(187, "R2 Constraint GPMoment",
                CategoryResultType.ReactionGPForce, OutputVectorGroup.NodalForceBalance),
            [188] = new OutputVector(188, "R3 Constraint GPMoment",
                CategoryResultType.ReactionGPForce, OutputVectorGroup.NodalForceBalance),

            [3014] = new OutputVector(3014, "Beam EndA Plane1 Moment",
                CategoryResultType.LineElementForce, OutputVectorGroup.ElementForce),
            [3015] = new OutputVector(3015, "Beam EndA Plane2 Moment",
                CategoryResultType.LineElementForce, OutputVectorGroup.ElementForce),
            [3016] = new OutputVector(3016, "Beam EndB Plane1 Moment",
                CategoryResultType.LineElementForce, OutputVectorGroup.ElementForce),
            [3017] = new OutputVector(3017, "Beam EndB Plane2 Moment",
                CategoryResultType.LineElementForce, OutputVectorGroup.ElementForce),
            [3018] = new OutputVector(3018, "Beam EndA Pl1 Shear Force",
                CategoryResultType.LineElementForce, OutputVectorGroup.ElementForce),
            [3019] = new OutputVector(3019, "Beam EndA Pl2 Shear Force",
                CategoryResultType.LineElementForce, OutputVectorGroup.ElementForce),
            [3020] = new OutputVector(3020, "Beam EndB Pl1 Shear Force",
                CategoryResultType.LineElementForce, OutputVectorGroup.ElementForce),
            [3021] = new OutputVector(3021, "Beam EndB Pl2 Shear Force",
                CategoryResultType.LineElementForce, OutputVectorGroup.ElementForce),
            [3022] = new OutputVector(3022, "Beam EndA Axial Force",
                CategoryResultType.LineElementForce, OutputVectorGroup.ElementForce),
            [3023] = new OutputVector(3023, "Beam EndB Axial Force",
                CategoryResultType.LineElementForce, OutputVectorGroup.ElementForce),
            [3024] = new OutputVector(3024, "Beam EndA Torque",
                CategoryResultType.LineElementForce, OutputVectorGroup.ElementForce),
            [3025] = new OutputVector(3025, "Beam EndB Torque",
                CategoryResultType.LineElementForce, OutputVectorGroup.ElementForce),
            [3026] = new OutputVector(3026, "Beam EndA Warping Torque",
                CategoryResultType.LineElementForce, OutputVectorGroup.ElementForce),
            [3027] = new OutputVector(3027, "Beam EndB Warping Torque",
                CategoryResultType.LineElementForce, OutputVectorGroup.ElementForce),

            [3036] = new OutputVector(3036, "Rod Axial Force", CategoryResultType.LineElementForce,
                OutputVectorGroup.ElementForce),
            [3038] = new OutputVector(3038, "Rod Torque Force",
                CategoryResultType.LineElementForce, OutputVectorGroup.ElementForce),


            [3139] = new OutputVector(3139, "Beam EndA Pt1 Comb Stress",
                CategoryResultType.Stress, OutputVectorGroup.ElementStress),
            [3140] = new OutputVector(3140, "Beam EndA Pt2 Comb Stress",
                CategoryResultType.Stress, OutputVectorGroup.ElementStress),
            [3141] = new OutputVector(3141, "Beam EndA Pt3 Comb Stress",
                CategoryResultType.Stress, OutputVectorGroup.ElementStress),
            [3142] = new OutputVector(3142, "Beam EndA Pt4 Comb Stress",
                CategoryResultType.Stress, OutputVectorGroup.ElementStress),


            [3151] = new OutputVector(3151, "Beam EndB Pt1 Comb Stress",
                CategoryResultType.Stress, OutputVectorGroup.ElementStress),
            [3152] = new OutputVector(3152, "Beam EndB Pt2 Comb Stress",
                CategoryResultType.Stress, OutputVectorGroup.ElementStress),
            [3153] = new OutputVector(3153, "Beam EndB Pt3 Comb Stress",
                CategoryResultType.Stress, OutputVectorGroup.ElementStress),
            [3154] = new OutputVector(3154, "Beam EndB Pt4 Comb Stress",
                CategoryResultType.Stress, OutputVectorGroup.ElementStress),


            [3164] = new OutputVector(3164, "Beam EndA Max Comb Stress",
                CategoryResultType.Stress, OutputVectorGroup.ElementStress),
            [3165] = new OutputVector(3165, "Beam EndA Min Comb Stress",
                CategoryResultType.Stress, OutputVectorGroup.ElementStress),

            [3166] = new OutputVector(3166, "Beam EndB Max Comb Stress",
                CategoryResultType.Stress, OutputVectorGroup.ElementStress),
            [3167] = new OutputVector(3167, "Beam EndB Min Comb Stress",
                CategoryResultType.Stress, OutputVectorGroup.ElementStress),

            [3168] = new OutputVector(3168, "Beam Tension M.S.",
                CategoryResultType.Stress, OutputVectorGroup.ElementStress),
            [3169] = new OutputVector(3169, "Beam Compression M.S.",
                CategoryResultType.Stress, OutputVectorGroup.ElementStress),

            [3183] = new OutputVector(3183, "Rod Axial Stress", CategoryResultType.Stress,
                OutputVectorGroup.ElementStress),
            [3184] = new OutputVector(3184, "Rod Axial Strain", CategoryResultType.Strain,
                OutputVectorGroup.ElementStrain),
            [3185] = new OutputVector(3185, "Rod Axial Stress M.S.", CategoryResultType.Stress,
                OutputVectorGroup.ElementStress),
            [3186] = new OutputVector(3186, "Rod Torsional Stress", CategoryResultType.Stress,
                OutputVectorGroup.ElementStress),
            [3187] = new OutputVector(3187, "Rod Torsional Stress M.S.",
                CategoryResultType.Stress, OutputVectorGroup.ElementStress),

            [3435] = new OutputVector(3435, "Rod Axial Strain M.S.",
                CategoryResultType.Strain, OutputVectorGroup.ElementStrain),
            [3436] = new OutputVector(3436, "Rod Torsional Strain",
                CategoryResultType.Strain, OutputVectorGroup.ElementStrain),
            [3437] = new OutputVector(3437, "Rod Torsional Strain M.S.",
                CategoryResultType.Strain, OutputVectorGroup.ElementStrain),


            [3438] = new OutputVector(3438, "Beam EndA Pt1 Comb Strain",
                CategoryResultType.Strain, OutputVectorGroup.ElementStrain),
            [3439] = new OutputVector(3439, "Beam EndA Pt2 Comb Strain",
                CategoryResultType.Strain, OutputVectorGroup.ElementStrain),
            [3440] = new OutputVector(3440, "Beam EndA Pt3 Comb Strain",
                CategoryResultType.Strain, OutputVectorGroup.ElementStrain),
            [3441] = new OutputVector(3441, "Beam EndA Pt4 Comb Strain",
                CategoryResultType.Strain, OutputVectorGroup.ElementStrain),

            [3442] = new OutputVector(3442, "Beam EndB Pt1 Comb Strain",
                CategoryResultType.Strain, OutputVectorGroup.ElementStrain),
            [3443] = new OutputVector(3443, "Beam EndB Pt2 Comb Strain",
                CategoryResultType.Strain, OutputVectorGroup.ElementStrain),
            [3444] = new OutputVector(3444, "Beam EndB Pt3 Comb Strain",
                CategoryResultType.Strain, OutputVectorGroup.ElementStrain),
            [3445] = new OutputVector(3445, "Beam EndB Pt4 Comb Strain",
                CategoryResultType.Strain, OutputVectorGroup.ElementStrain),

            [3446] = new OutputVector(3446, "Beam EndA Max Comb Strain",
                CategoryResultType.Strain, OutputVectorGroup.ElementStrain),
            [3447] = new OutputVector(3447, "Beam EndA Min Comb Strain",
                CategoryResultType.Strain, OutputVectorGroup.ElementStrain),

            [3448] = new OutputVector(3448, "Beam EndB Max Comb Strain",
                CategoryResultType.Strain, OutputVectorGroup.ElementStrain),
            [3449] = new OutputVector(3449, "Beam EndB Min Comb Strain",
                CategoryResultType.Strain, OutputVectorGroup.ElementStrain),

            [3450] = new OutputVector(3450, "Beam Strain Tension M.S.",
                CategoryResultType.Strain, OutputVectorGroup.ElementStrain),
            [3451] = new OutputVector(3451, "Beam Strain Compress M.S.",
                CategoryResultType.Strain, OutputVectorGroup.ElementStrain),

           
            [6043] = new OutputVector(6043, "Plate Top Fiber", CategoryResultType.None, OutputVectorGroup.None),
            [6044] = new OutputVector(6044, "Plate Bottom Fiber", CategoryResultType.None, OutputVectorGroup.None),

            [7020] = new OutputVector(7020, "Plate Top X Normal Stress",
                CategoryResultType.Stress, OutputVectorGroup.ElementStress),
            [7021] = new OutputVector(7021, "Plate Top Y Normal Stress",
                CategoryResultType.Stress, OutputVectorGroup.ElementStress),
            [7023] = new OutputVector(7023, "Plate Top XY Shear Stress",
                CategoryResultType.Stress, OutputVectorGroup.ElementStress),
            [7026] = new OutputVector(7026, "Plate Top MajorPrn Stress",
                CategoryResultType.Stress, OutputVectorGroup.ElementStress),
            [7027] = new OutputVector(7027, "Plate Top MinorPrn Stress",
                CategoryResultType.Stress, OutputVectorGroup.ElementStress),
            [7029] = new OutputVector(7029, "Plate Top PrnStress Angle",
                CategoryResultType.Stress, OutputVectorGroup.ElementStress),
            [7030] = new OutputVector(7030, "Plate Top Mean Stress",
                CategoryResultType.Stress, OutputVectorGroup.ElementStress),
            [7031] = new OutputVector(7031, "Plate Top MaxShear Stress",
                CategoryResultType.Stress, OutputVectorGroup.ElementStress),
            [7033] = new OutputVector(7033, "Plate Top VonMises Stress",
                CategoryResultType.Stress, OutputVectorGroup.ElementStress),

            [7065] = new OutputVector(7065, "Plate Top X Normal Strain",
                CategoryResultType.Strain, OutputVectorGroup.ElementStrain),
            [7066] = new OutputVector(7066, "Plate Top Y Normal Strain",
                CategoryResultType.Strain, OutputVectorGroup.ElementStrain),
            [7068] = new OutputVector(7068, "Plate Top XY Shear Strain",
                CategoryResultType.Strain, OutputVectorGroup.ElementStrain),
            [7071] = new OutputVector(7071, "Plate Top MajorPrn Strain",
                CategoryResultType.Strain, OutputVectorGroup.ElementStrain),
            [7072] = new OutputVector(7072, "Plate Top MinorPrn Strain",
                CategoryResultType.Strain, OutputVectorGroup.ElementStrain),
            [7074] = new OutputVector(7074, "Plate Top PrnStrain Angle",
                CategoryResultType.Strain, OutputVectorGroup.ElementStrain),
            [7075] = new OutputVector(7075, "Plate Top Mean Strain",
                CategoryResultType.Strain, OutputVectorGroup.ElementStrain),
            [7076] = new OutputVector(7076, "Plate Top MaxShear Strain",
                CategoryResultType.Strain, OutputVectorGroup.ElementStrain),
            [7077] = new OutputVector(7077, "Plate Top VonMises Strain",
                CategoryResultType.Strain, OutputVectorGroup.ElementStrain),
            [7088] = new OutputVector(7088, "Plate Bot Plastic Strain",
                CategoryResultType.Strain, OutputVectorGroup.ElementStrain),
            [7089] = new OutputVector(7089, "Plate Bot Creep Strain",
                CategoryResultType.Strain, OutputVectorGroup.ElementStrain),

            [7130] = new OutputVector(7130, "Nonlinear Plate Top X Normal Strain",
                CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain),
            [7131] = new OutputVector(7131, "Nonlinear Plate Top Y Normal Strain",
                CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain),
            [7133] = new OutputVector(7133, "Nonlinear Plate Top XY Shear Strain",
                CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain),
            [7136] = new OutputVector(7136, "Nonlinear Plate Top Major Strain",
                CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain),
            [7137] = new OutputVector(7137, "Nonlinear Plate Top Minor Strain",
                CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain),
            [7139] = new OutputVector(7139, "Nonlinear Plate Top MaxShear Strain",
                CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain),
            [7140] = new OutputVector(7140, "Nonlinear Plate Top Mean Strain",
                CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain),
            [7141] = new OutputVector(7141, "Nonlinear Plate Top VonMises Strain",
                CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain),

            [7142] = new OutputVector(7142, "Nonlinear Plate Top X Normal Stress",
                CategoryResultType.Stress, OutputVectorGroup.NonlinearStress),
            [7143] = new OutputVector(7143, "Nonlinear Plate Top Y Normal Stress",
                CategoryResultType.Stress, OutputVectorGroup.NonlinearStress),
            [7145] = new OutputVector(7145, "Nonlinear Plate Top XY Shear Stress",
                CategoryResultType.Stress, OutputVectorGroup.NonlinearStress),
            [7148] = new OutputVector(7148, "Nonlinear Plate Top Major Stress",
                CategoryResultType.Stress, OutputVectorGroup.NonlinearStress),
            [7149] = new OutputVector(7149, "Nonlinear Plate Top Minor Stress",
                CategoryResultType.Stress, OutputVectorGroup.NonlinearStress),
            [7151] = new OutputVector(7151, "Nonlinear Plate Top MaxShear Stress",
                CategoryResultType.Stress, OutputVectorGroup.NonlinearStress),
            [7152] = new OutputVector(7152, "Nonlinear Plate Top Mean Stress",
                CategoryResultType.Stress, OutputVectorGroup.NonlinearStress),
            [7153] = new OutputVector(7153, "Nonlinear Plate Top VonMises Stress",
                CategoryResultType.Stress, OutputVectorGroup.NonlinearStress),
            [7155] = new OutputVector(7155, "Nonlinear Plate Top Plastic Strain",
                CategoryResultType.Stress, OutputVectorGroup.NonlinearStress),
            [7156] = new OutputVector(7156, "Nonlinear Plate Top Creep Strain",
                CategoryResultType.Stress, OutputVectorGroup.NonlinearStress),

            [7206] = new OutputVector(7206, "Plate X Membrane Force",
                CategoryResultType.PlaneElementForces, OutputVectorGroup.ElementForce),
            [7207] = new OutputVector(7207, "Plate Y Membrane Force",
                CategoryResultType.PlaneElementForces, OutputVectorGroup.ElementForce),
            [7208] = new OutputVector(7208, "Plate XY Membrane Force",
                CategoryResultType.PlaneElementForces, OutputVectorGroup.ElementForce),
            [7211] = new OutputVector(7211, "Plate X Bending Moment",
                CategoryResultType.PlaneElementForces, OutputVectorGroup.ElementForce),
            [7212] = new OutputVector(7212, "Plate Y Bending Moment",
                CategoryResultType.PlaneElementForces, OutputVectorGroup.ElementForce),
            [7213] = new OutputVector(7213, "Plate XY Bending Moment",
                CategoryResultType.PlaneElementForces, OutputVectorGroup.ElementForce),
            [7214] = new OutputVector(7214, "Plate X TransShear Force",
                CategoryResultType.PlaneElementForces, OutputVectorGroup.ElementForce),
            [7215] = new OutputVector(7215, "Plate Y TransShear Force",
                CategoryResultType.PlaneElementForces, OutputVectorGroup.ElementForce),

            [7420] = new OutputVector(7420, "Plate Bot X Normal Stress",
                CategoryResultType.Stress, OutputVectorGroup.ElementStress),
            [7421] = new OutputVector(7421, "Plate Bot Y Normal Stress",
                CategoryResultType.Stress, OutputVectorGroup.ElementStress),
            [7423] = new OutputVector(7423, "Plate Bot XY Shear Stress",
                CategoryResultType.Stress, OutputVectorGroup.ElementStress),
            [7426] = new OutputVector(7426, "Plate Bot MajorPrn Stress",
                CategoryResultType.Stress, OutputVectorGroup.ElementStress),
            [7427] = new OutputVector(7427, "Plate Bot MinorPrn Stress",
                CategoryResultType.Stress, OutputVectorGroup.ElementStress),
            [7429] = new OutputVector(7429, "Plate Bot PrnStress Angle",
                CategoryResultType.Stress, OutputVectorGroup.ElementStress),
            [7430] = new OutputVector(7430, "Plate Bot Mean Stress",
                CategoryResultType.Stress, OutputVectorGroup.ElementStress),
            [7431] = new OutputVector(7431, "Plate Bot MaxShear Stress",
                CategoryResultType.Stress, OutputVectorGroup.ElementStress),
            [7433] = new OutputVector(7433, "Plate Bot VonMises Stress",
                CategoryResultType.Stress, OutputVectorGroup.ElementStress),

            [7465] = new OutputVector(7465, "Plate Bot X Normal Strain",
                CategoryResultType.Strain, OutputVectorGroup.ElementStrain),
            [7466] = new OutputVector(7466, "Plate Bot Y Normal Strain",
                CategoryResultType.Strain, OutputVectorGroup.ElementStrain),
            [7468] = new OutputVector(7468, "Plate Bot XY Shear Strain",
                CategoryResultType.Strain, OutputVectorGroup.ElementStrain),
            [7471] = new OutputVector(7471, "Plate Bot MajorPrn Strain",
                CategoryResultType.Strain, OutputVectorGroup.ElementStrain),
            [7472] = new OutputVector(7472, "Plate Bot MinorPrn Strain",
                CategoryResultType.Strain, OutputVectorGroup.ElementStrain),
            [7474] = new OutputVector(7474, "Plate Bot PrnStrain Angle",
                CategoryResultType.Strain, OutputVectorGroup.ElementStrain),
            [7475] = new OutputVector(7475, "Plate Bot Mean Strain",
                CategoryResultType.Strain, OutputVectorGroup.ElementStrain),
            [7476] = new OutputVector(7476, "Plate Bot MaxShear Strain",
                CategoryResultType.Strain, OutputVectorGroup.ElementStrain),
            [7477] = new OutputVector(7477, "Plate Bot VonMises Strain",
                CategoryResultType.Strain, OutputVectorGroup.ElementStrain),
            [7488] = new OutputVector(7488, "Plate Bot Plastic Strain",
                CategoryResultType.Strain, OutputVectorGroup.ElementStrain),
            [7489] = new OutputVector(7489, "Plate Bot Creep Strain",
                CategoryResultType.Strain, OutputVectorGroup.ElementStrain),

            [7530] = new OutputVector(7530, "Nonlinear Plate Bot X Normal Strain",
                CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain),
            [7531] = new OutputVector(7531, "Nonlinear Plate Bot Y Normal Strain",
                CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain),
            [7533] = new OutputVector(7533, "Nonlinear Plate Bot XY Shear Strain",
                CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain),
            [7536] = new OutputVector(7536, "Nonlinear Plate Bot Major Strain",
                CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain),
            [7537] = new OutputVector(7537, "Nonlinear Plate Bot Minor Strain",
                CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain),
            [7539] = new OutputVector(7539, "Nonlinear Plate Bot MaxShear Strain",
                CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain),
            [7540] = new OutputVector(7540, "Nonlinear Plate Bot Mean Strain",
                CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain),
            [7541] = new OutputVector(7541, "Nonlinear Plate Bot VonMises Strain",
                CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain),

            [7542] = new OutputVector(7542, "Nonlinear Plate Bot X Normal Stress",
                CategoryResultType.Stress, OutputVectorGroup.NonlinearStress),
            [7543] = new OutputVector(7543, "Nonlinear Plate Bot Y Normal Stress",
                CategoryResultType.Stress, OutputVectorGroup.NonlinearStress),
            [7545] = new OutputVector(7545, "Nonlinear Plate Bot XY Shear Stress",
                CategoryResultType.Stress, OutputVectorGroup.NonlinearStress),
            [7548] = new OutputVector(7548, "Nonlinear Plate Bot Major Stress",
                CategoryResultType.Stress, OutputVectorGroup.NonlinearStress),
            [7549] = new OutputVector(7549, "Nonlinear Plate Bot Minor Stress",
                CategoryResultType.Stress, OutputVectorGroup.NonlinearStress),
            [7551] = new OutputVector(7551, "Nonlinear Plate Bot MaxShear Stress",
                CategoryResultType.Stress, OutputVectorGroup.NonlinearStress),
            [7552] = new OutputVector(7552, "Nonlinear Plate Bot Mean Stress",
                CategoryResultType.Stress, OutputVectorGroup.NonlinearStress),
            [7553] = new OutputVector(7553, "Nonlinear Plate Bot VonMises Stress",
                CategoryResultType.Stress, OutputVectorGroup.NonlinearStress),
            [7555] = new OutputVector(7555, "Nonlinear Plate Bot Plastic Strain",
                CategoryResultType.Stress, OutputVectorGroup.NonlinearStress),
            [7556] = new OutputVector(7556, "Nonlinear Plate Bot Creep Strain",
                CategoryResultType.Stress, OutputVectorGroup.NonlinearStress),

            [60010] = new OutputVector(60010, "Solid X Normal Stress",
                CategoryResultType.Stress, OutputVectorGroup.ElementStress),
            [60011] = new OutputVector(60011, "Solid Y Normal Stress",
                CategoryResultType.Stress, OutputVectorGroup.ElementStress),
            [60012] = new OutputVector(60012, "Solid Z Normal Stress",
                CategoryResultType.Stress, OutputVectorGroup.ElementStress),
            [60013] = new OutputVector(60013, "Solid XY Shear Stress",
                CategoryResultType.Stress, OutputVectorGroup.ElementStress),
            [60014] = new OutputVector(60014, "Solid YZ Shear Stress",
                CategoryResultType.Stress, OutputVectorGroup.ElementStress),
            [60015] = new OutputVector(60015, "Solid ZX Shear Stress",
                CategoryResultType.Stress, OutputVectorGroup.ElementStress),
            [60016] = new OutputVector(60016, "Solid Max Prin Stress",
                CategoryResultType.Stress, OutputVectorGroup.ElementStress),
            [60017] = new OutputVector(60017, "Solid Min Prin Stress",
                CategoryResultType.Stress, OutputVectorGroup.ElementStress),
            [60018] = new OutputVector(60018, "Solid Int Prin Stress",
                CategoryResultType.Stress, OutputVectorGroup.ElementStress),
            [60028] = new OutputVector(60028, "Solid Max Shear Stress",
                CategoryResultType.Stress, OutputVectorGroup.ElementStress),
            [60029] = new OutputVector(60029, "Solid Mean Stress",
                CategoryResultType.Stress, OutputVectorGroup.ElementStress),
            [60031] = new OutputVector(60031, "Solid Von Mises Stress",
                CategoryResultType.Stress, OutputVectorGroup.ElementStress),

            [60050] = new OutputVector(60050, "Solid X Normal Strain",
                CategoryResultType.Strain, OutputVectorGroup.ElementStrain),
            [60051] = new OutputVector(60051, "Solid Y Normal Strain",
                CategoryResultType.Strain, OutputVectorGroup.ElementStrain),
            [60052] = new OutputVector(60052, "Solid Z Normal Strain",
                CategoryResultType.Strain, OutputVectorGroup.ElementStrain),
            [60053] = new OutputVector(60053, "Solid XY Shear Strain",
                CategoryResultType.Strain, OutputVectorGroup.ElementStrain),
            [60054] = new OutputVector(60054, "Solid YZ Shear Strain",
                CategoryResultType.Strain, OutputVectorGroup.ElementStrain),
            [60055] = new OutputVector(60055, "Solid ZX Shear Strain",
                CategoryResultType.Strain, OutputVectorGroup.ElementStrain),
            [60056] = new OutputVector(60056, "Solid Max Prin Strain",
                CategoryResultType.Strain, OutputVectorGroup.ElementStrain),
            [60057] = new OutputVector(60057, "Solid Min Prin Strain",
                CategoryResultType.Strain, OutputVectorGroup.ElementStrain),
            [60058] = new OutputVector(60058, "Solid Int Prin Strain",
                CategoryResultType.Strain, OutputVectorGroup.ElementStrain),
            [60059] = new OutputVector(60059, "Solid Max Shear Strain",
                CategoryResultType.Strain, OutputVectorGroup.ElementStrain),
            [60060] = new OutputVector(60060, "Solid Mean Strain",
                CategoryResultType.Strain, OutputVectorGroup.ElementStrain),
            [60061] = new OutputVector(60061, "Solid Von Mises Strain",
                CategoryResultType.Strain, OutputVectorGroup.ElementStrain),

            [60160] = new OutputVector(60160, "Nonlinear Solid X Normal Stress",
                CategoryResultType.Stress, OutputVectorGroup.NonlinearStress),
            [60161] = new OutputVector(60161, "Nonlinear Solid Y Normal Stress",
                CategoryResultType.Stress, OutputVectorGroup.NonlinearStress),
            [60162] = new OutputVector(60162, "Nonlinear Solid Z Normal Stress",
                CategoryResultType.Stress, OutputVectorGroup.NonlinearStress),
            [60163] = new OutputVector(60163, "Nonlinear Solid XY Shear Stress",
                CategoryResultType.Stress, OutputVectorGroup.NonlinearStress),
            [60164] = new OutputVector(60164, "Nonlinear Solid YZ Shear Stress",
                CategoryResultType.Stress, OutputVectorGroup.NonlinearStress),
            [60165] = new OutputVector(60165, "Nonlinear Solid ZX Shear Stress",
                CategoryResultType.Stress, OutputVectorGroup.NonlinearStress),
            [60166] = new OutputVector(60166, "Nonlinear Solid Max Prin Stress",
                CategoryResultType.Stress, OutputVectorGroup.NonlinearStress),
            [60167] = new OutputVector(60167, "Nonlinear Solid Min Prin Stress",
                CategoryResultType.Stress, OutputVectorGroup.NonlinearStress),
            [60168] = new OutputVector(60168, "Nonlinear Solid Int Prin Stress",
                CategoryResultType.Stress, OutputVectorGroup.NonlinearStress),
            [60169] = new OutputVector(60169, "Nonlinear Solid Max Shear Stress",
                CategoryResultType.Stress, OutputVectorGroup.NonlinearStress),
            [60170] = new OutputVector(60170, "Nonlinear Solid Mean Stress",
                CategoryResultType.Stress, OutputVectorGroup.NonlinearStress),
            [60171] = new OutputVector(60171, "Nonlinear Solid Von Mises Stress",
                CategoryResultType.Stress, OutputVectorGroup.NonlinearStress),

            [60172] = new OutputVector(60172, "Nonlinear Solid X Normal Strain",
                CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain),
            [60173] = new OutputVector(60173, "Nonlinear Solid Y Normal Strain",
                CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain),
            [60174] = new OutputVector(60174, "Nonlinear Solid Z Normal Strain",
                CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain),
            [60175] = new OutputVector(60175, "Nonlinear Solid XY Shear Strain",
                CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain),
            [60176] = new OutputVector(60176, "Nonlinear Solid YZ Shear Strain",
                CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain),
            [60177] = new OutputVector(60177, "Nonlinear Solid ZX Shear Strain",
                CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain),
            [60178] = new OutputVector(60178, "Nonlinear Solid Max Prin Strain",
                CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain),
            [60179] = new OutputVector(60179, "Nonlinear Solid Min Prin Strain",
                CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain),
            [60180] = new OutputVector(60180, "Nonlinear Solid Int Prin Strain",
                CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain),
            [60181] = new OutputVector(60181, "Nonlinear Solid Max Shear Strain",
                CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain),
            [60182] = new OutputVector(60182, "Nonlinear Solid Mean Strain",
                CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain),
            [60183] = new OutputVector(60183, "Nonlinear Solid Von Mises Strain",
                CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain),
            [60184] = new OutputVector(60184, "Nonlinear Solid Plastic Strain",
                CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain),
            [60185] = new OutputVector(60185, "Nonlinear Solid Creep Strain",
                CategoryResultType.Strain, OutputVectorGroup.NonlinearStrain),

            [80000] = new OutputVector(80000, "Strain Energy", CategoryResultType.StrainEnergy,
                OutputVectorGroup.ElementStrainEnergy),
            [80001] = new OutputVector(80001, "Strain Energy Percent",
                CategoryResultType.StrainEnergy, OutputVectorGroup.ElementStrainEnergy),
            [80002] = new OutputVector(80002, "Strain Energy Density",
                CategoryResultType.StrainEnergy, OutputVectorGroup.ElementStrainEnergy)
        };
        #endregion
        #region Constructor

        /// <summary>
        /// Attaches to the Femap instance registered under "femap.model" (see
        /// FemapManager.GetFemapModel).
        /// </summary>
        public FemapResultProcessor()
        {
            // The direct cast throws if the returned object is not a femap.model, so construction
            // fails instead of leaving _femap unset.
            _femap = (femap.model)FemapManager.GetFemapModel();
        }

        #endregion
        #region IFemapResultProcessor Members
        /// <summary>
        /// Loads vector outputVectorId of set outputSetId into the model's output object and
        /// reports whether it is present. Only a return code of -1 yields true; failure and every
        /// other code report false. ReadCentroidPlateResults uses this to choose between linear and
        /// nonlinear vector tables.
        /// </summary>
        public bool IsVectorExist(int outputSetId, int outputVectorId)
        {
            femap.Output oOutput = _femap.feOutput;
            int iRetCode = (int)oOutput.GetFromSet(outputSetId, outputVectorId);

            if (iRetCode == -1)
                return true;

            return false;
        }

        /// <summary>
        /// Writes two elemental vectors whose vector ids are beamEndA and beamEndB, titled "Beam
        /// AbsMax End A " or "Beam AbsMax End B " followed by outputVectorTitle. values[0] goes to
        /// end A and values[1] to end B, both over the same ids, so values needs at least two
        /// arrays, each as long as ids.
        /// </summary>
        public void CreateBeamVector(int outputSetId,int beamEndA,int beamEndB,string outputVectorTitle,int[] ids,double[][] values)
        {
            femap.Output oOutput = _femap.feOutput;

            // For each end the order is InitScalarAtElem, PutScalarAtElem, then the attributes,
            // then Put. The attribute assignments sit between filling the values and the Put call
            // that stores the vector.
            oOutput.InitScalarAtElem(outputSetId, beamEndA, "Beam AbsMax End A " + outputVectorTitle, femap.zOutputType.FOT_STRESS, false);
            oOutput.PutScalarAtElem(ids.Length, ids, values[0]);

            // A new 21-slot component array replaces whatever was left on the object. Indexer
            // slots 0 and 1 then receive both end ids, so each end vector refers to the pair.
            oOutput.vcomponent = new int[21];
            oOutput[0] = beamEndA;
            oOutput[1] = beamEndB;
            oOutput.centroidtotal = true;
            oOutput.hascomponent = 4;

            oOutput.location = femap.zDataType.FT_ELEM;
            // Put takes the same id used in InitScalarAtElem, so the stored vector is end A's.
            oOutput.Put(beamEndA);

            oOutput.InitScalarAtElem(outputSetId, beamEndB, "Beam AbsMax End B " + outputVectorTitle, femap.zOutputType.FOT_STRESS, false);
            oOutput.PutScalarAtElem(ids.Length, ids, values[1]);

            // The component settings are rebuilt for end B rather than assumed to survive the
            // second InitScalarAtElem call. Slots 0 and 1 again hold A then B.
            oOutput.vcomponent = new int[21];
            oOutput[0] = beamEndA;
            oOutput[1] = beamEndB;
            oOutput.centroidtotal = true;
            oOutput.hascomponent = 4;
            oOutput.location = femap.zDataType.FT_ELEM;

            oOutput.Put(beamEndB);
        }

        /// <summary>
        /// Writes corner vectors and a centroid vector for the top surface, then the same for the
        /// bottom. The first half of the corner arrays serves the top and the second half the
        /// bottom, so planePointIDs and planePointValues must list all top corners before all
        /// bottom corners. planeValues[0] and planeValues[1] hold the top and bottom centroid
        /// values over planeIDs.
        /// </summary>
        public void CreatePlateVectors(int outputSetId, ContourPlotData contourData, string outputVectorTitle, int[] planeIDs, double[][] planeValues, int[][] planePointIDs, double[][] planePointValues)
        {
            femap.Output oOutput = _femap.feOutput;

            // Corner vectors are written with centroidtotal off and an empty component array. Each
            // centroid vector then turns centroidtotal on and links its corners before Put.
            oOutput.centroidtotal = false;
            oOutput.vcomponent = new int[21];

            // The bound is PointCount / 2 - 1, truncated. With 8 points, j runs 0 to 3 and writes
            // PltC1 Top to PltC4 Top. With 7 points, 7 / 2.0 - 1 = 2.5 truncates to 2, so three
            // top corners are written.
            for (int j = 0; j <= (int)(contourData.PointCount / 2.0 - 1); j++)
            {
                // The corner vector id comes from GetPlatePointIDs(j) and is used for both Init
                // and Put, so the vector stored is the one initialised.
                oOutput.InitScalarAtElem(outputSetId, contourData.GetPlatePointIDs(j), "PltC" + Convert.ToString(j + 1) + " Top " + outputVectorTitle, femap.zOutputType.FOT_STRESS,true);
                oOutput.PutScalarAtElem(planePointIDs[j].Length, planePointIDs[j], planePointValues[j]);
                oOutput.Put(contourData.GetPlatePointIDs(j));
            }

            // Top centroid vector with id PlateTopId, filled from planeValues[0] over planeIDs.
            oOutput.InitScalarAtElem(outputSetId, contourData.PlateTopId, "Plate Top " + outputVectorTitle, femap.zOutputType.FOT_STRESS,true);
            oOutput.PutScalarAtElem(planeIDs.Length, planeIDs, planeValues[0]);
            oOutput.location = femap.zDataType.FT_ELEM;
            oOutput.hascomponent = 0;
            oOutput.centroidtotal = true;

            // Indexer slots 0 to PointCount / 2 - 1 receive the top corner vector ids written
            // above. This links the centroid vector to its corners before it is stored.
            for (int j = 0; j <= (int)(contourData.PointCount / 2.0 - 1); j++)
            {
                oOutput[j] = contourData.GetPlatePointIDs(j);
            }
            oOutput.Put(contourData.PlateTopId);

            // Resets centroidtotal and the component array so the bottom corner vectors carry no
            // links from the top centroid vector.
            oOutput.centroidtotal = false;
            oOutput.vcomponent = new int[21];

            // tempIndex shifts into the second half of the corner arrays. With 8 arrays, j = 0
            // gives 4 and j = 3 gives 7, so PltC1 Bot to PltC4 Bot read arrays 4 to 7 and take
            // vector ids from GetPlatePointIDs(4) to GetPlatePointIDs(7). This loop is bounded by
            // planePointIDs.Length, not PointCount.
            for (int j = 0; j <= (int)(planePointIDs.Length / 2.0 - 1); j++)
            {
                int tempIndex = (int)(j + planePointIDs.Length / 2.0);
                oOutput.InitScalarAtElem(outputSetId, contourData.GetPlatePointIDs(tempIndex), "PltC" + Convert.ToString(j + 1) + " Bot " + outputVectorTitle, femap.zOutputType.FOT_STRESS,true);
                oOutput.PutScalarAtElem(planePointIDs[tempIndex].Length, planePointIDs[tempIndex], planePointValues[tempIndex]);
                oOutput.Put(contourData.GetPlatePointIDs(tempIndex));
            }

            // Bottom centroid vector with id PlateBottomId, filled from planeValues[1] over the
            // same planeIDs as the top.
            oOutput.InitScalarAtElem(outputSetId, contourData.PlateBottomId, "Plate Bot " + outputVectorTitle, femap.zOutputType.FOT_STRESS,true);
            oOutput.PutScalarAtElem(planeIDs.Length, planeIDs, planeValues[1]);
            oOutput.location = femap.zDataType.FT_ELEM;
            oOutput.hascomponent = 0;
            oOutput.centroidtotal = true;

            // Slots count from 0 while the corner ids are offset by PointCount / 2. For example,
            // with PointCount 8, slot 0 gets GetPlatePointIDs(4) and slot 3 gets
            // GetPlatePointIDs(7).
            for (int j = 0; j <= (int)(planePointIDs.Length / 2.0 - 1); j++)
            {

                oOutput[j] = contourData.GetPlatePointIDs((int)(j + contourData.PointCount / 2.0));
            }
            oOutput.Put(contourData.PlateBottomId);
        }

        /// <summary>
        /// Writes PointCount corner vectors titled SolidC1, SolidC2 and so on, then one solid
        /// centroid vector with id SolidId over solidIDs and solidValues. The centroid vector's
        /// component slots list the corner ids. solidPointIDs and solidPointValues are indexed by
        /// corner, so both need at least PointCount entries.
        /// </summary>
        public void CreateSolidVectors(int outputSetId, ContourPlotData contourData, string outputVectorTitle, int[] solidIDs, double[] solidValues, int[][] solidPointIDs, double[][] solidPointValues)
        {
            femap.Output oOutput = _femap.feOutput;

            oOutput.centroidtotal = false;
            oOutput.vcomponent = new int[21];

            oOutput.centroidtotal = false;
            oOutput.vcomponent = new int[21];

            for (int j = 0; j < contourData.PointCount; j++)
            {
                // Corner j takes its vector id from GetSolidPointIDs(j), and its title number is j
                // + 1, so corner 0 is titled SolidC1.
                oOutput.InitScalarAtElem(outputSetId, contourData.GetSolidPointIDs(j), "SolidC" + (j + 1) + " " + outputVectorTitle, femap.zOutputType.FOT_STRESS,true);
                oOutput.PutScalarAtElem(solidPointIDs[j].Length, solidPointIDs[j], solidPointValues[j]);
                oOutput.Put(0);
            }

            // Unlike the plate case, the solid centroid takes a single value array, since there is
            // no top and bottom.
            oOutput.InitScalarAtElem(outputSetId, contourData.SolidId, "Solid " + outputVectorTitle, femap.zOutputType.FOT_STRESS,true);
            oOutput.PutScalarAtElem(solidIDs.Length, solidIDs, solidValues);
            oOutput.location = femap.zDataType.FT_ELEM;
            oOutput.hascomponent = 0;
            oOutput.centroidtotal = true;

            // Slot j receives corner j's id. For example, PointCount 8 fills slots 0 to 7 before
            // the centroid vector is stored under SolidId.
            for (int j = 0; j < contourData.PointCount; j++)
            {

                oOutput[j] = contourData.GetSolidPointIDs(j);
            }
            oOutput.Put(contourData.SolidId);
        }
        /// <summary>
        /// Looks only in AllOutputVectors: an id without an entry gives an empty string, never a
        /// model lookup. The two-argument overload adds the model fallback.
        /// </summary>
        public string GetOutputVectorName(int outputVectorId)
        {
            try
            {
                return AllOutputVectors.ContainsKey(outputVectorId) ? AllOutputVectors[outputVectorId].Title : string.Empty;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Retrieves value of output vector title from model
        /// </summary>
        public string GetOutputVectorName(int outputSetId, int outputVectorId)
        {
            try
            {
                if (AllOutputVectors.ContainsKey(outputVectorId))
                    return AllOutputVectors[outputVectorId].Title;
                
                // For ids without a table entry, the title comes from the model. setID selects the
                // output set, then Get loads the vector whose title is returned. Any exception
                // from the model yields an empty string.
                femap.Output Output = _femap.feOutput;
                Output.setID = outputSetId;
                Output.Get(outputVectorId);
                return Output.title;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Shared read used by the nodal and elemental getters. It returns false with empty arrays
        /// when the vector cannot be loaded or an exception is caught and logged. It returns true
        /// with empty arrays when the vector loads but the list is empty. Otherwise ids and values
        /// are the model's parallel lists.
        /// </summary>
        private bool GetResultsFromOutput(int outputSet, int outputId, out double[] values, out int[] ids)
        {
            try
            {
                femap.Output Output = _femap.feOutput;

                // Only FE_FAIL counts as a load failure here; any other status goes on to listing.
                var status = Output.GetFromSet(outputSet, outputId);
                if (status == femap.zReturnCode.FE_FAIL)
                {
                    ids = new int[0];
                    values = new double[0];
                    return false;
                }

                int anz;
                object tempids, tempvalues;
                // GetOutputList hands back the id and value lists as objects, which are cast just
                // below.
                status = Output.GetOutputList(out anz, out tempids, out tempvalues);

                // The casts run before the emptiness check, so a returned object of an unexpected
                // type throws and ends in the catch, returning false.
                ids = (int[])tempids;
                values = (double[])tempvalues;

                // A zero status or a null id list counts as an existing but empty vector: success
                // with empty arrays. Callers can tell this from a load failure only by the return
                // value.
                if (status == 0 || ids == null)
                {
                    ids = new int[0];
                    values = new double[0];
                    return true;
                }

                // Clamps every value into float range. For example, 1e40 becomes float.MaxValue
                // (about 3.4e38) and -1e40 becomes float.MinValue, while values already inside are
                // untouched. NaN fails both comparisons and passes through unchanged.
                for (int i = 0; i < values.Length; i++)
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
                ids = new int[0];
                values = new double[0];
                return false;
            }

            return true;
        }
        /// <summary>
        /// Picks the vector id from NodalVectorsIds by category, then by direction, and reads it
        /// through GetResultsFromOutput. The return value and empty-array rules are therefore the
        /// same as there.
        /// </summary>
        public bool GetNodalResults(int outputSetId,CategoryResultType category, int direction, out double[] values,out int[] ids)
        {
            return GetResultsFromOutput(outputSetId, NodalVectorsIds[category][direction], out values, out ids);
        }

        /// <summary>
        /// Accepts only Stress and Strain; any other category returns false and leaves ids and
        /// values as passed in. Each beam vector is read into values[i]. The result is true if any
        /// read succeeded. ids holds the list of the last vector that returned a non-empty one, or
        /// an empty array when none did.
        /// </summary>
        public bool GetBeamElementalResults(int outputSetId, CategoryResultType category, ref int[] ids, ref double[][] values)
        {
            if (category != CategoryResultType.Stress && category != CategoryResultType.Strain)
            {
                return false;
            }

            int[] vectorIds = BeamStressVectorsIds;
            if (category == CategoryResultType.Strain)
            {
                vectorIds = BeamStrainVectorsIds;
            }

            // Sized from the stress id array even for strain, so BeamStrainVectorsIds must have at
            // least that many entries.
            values = new double[BeamStressVectorsIds.Length][];
            bool isSuccess = false;
            ids = new int[0];

            for (int i = 0; i < BeamStressVectorsIds.Length; i++)
            {
                int[] tempIds = null;
                // The |= keeps the result true once a single read succeeds. A failed read still
                // leaves an empty array at values[i], never null.
                isSuccess |= GetResultsFromOutput(outputSetId, vectorIds[i], out values[i], out tempIds);
                if (tempIds != null && tempIds.Length != 0)
                {
                    ids = tempIds;
                }
            }
            return isSuccess;
        }

        /// <summary>
        /// Same category rule and success rule as the beam reader. Here ids is overwritten by every
        /// read, so it ends as the last bar vector's list, which is empty if that read failed even
        /// when earlier vectors had data.
        /// </summary>
        public bool GetBarElementalResults(int outputSetId, CategoryResultType category, ref int[] ids, ref double[][] values)
        {
            if (category != CategoryResultType.Stress && category != CategoryResultType.Strain)
            {
                return false;
            }

            int[] vectorIds = BarStressVectorsIds;
            if (category == CategoryResultType.Strain)
            {
                vectorIds = BarStrainVectorsIds;
            }


            // Sized from BarStressVectorsIds for both categories, so the strain array is indexed
            // only up to the stress array's length.
            values = new double[BarStressVectorsIds.Length][];
            bool isSuccess = false;

            for (int i = 0; i < BarStressVectorsIds.Length; i++)
            {
                ids = null;
                isSuccess |= GetResultsFromOutput(outputSetId, vectorIds[i], out values[i], out ids);
            }
            return isSuccess;
        }

        /// <summary>
        /// Loads vector 3014 of the given set and compares its model title with the exact string
        /// "Beam EndA Y Bend Moment". The AllOutputVectors entry for 3014 has a different title, so
        /// the answer rests on the title stored in the model. Any exception is logged and reported
        /// as false.
        /// </summary>
        private bool IsAnsysSolverUsed(int outputSetId)
        {
            try
            {
                femap.Output oOutput = _femap.feOutput;
                oOutput.setID = outputSetId;
                oOutput.Get(3014);
                return oOutput.title == "Beam EndA Y Bend Moment";
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
        }
        /// <summary>
        /// Same pattern as the bar reader: Stress or Strain only, true if any vector read succeeds,
        /// and ids replaced by each read so it ends as the last vector's list.
        /// </summary>
        public bool GetRodTubeElementalResults(int outputSetId, CategoryResultType category, ref int[] ids, ref double[][] values)
        {
            if (category != CategoryResultType.Stress && category != CategoryResultType.Strain)
            {
                return false;
            }
            int[] vectorIds = RodTubeStressVectorsIds;

            if (category == CategoryResultType.Strain)
            {
                vectorIds = RodTubeStrainVectorsIds;
            }

            values = new double[RodTubeStressVectorsIds.Length][];
            bool isSuccess = false;

            for (int i = 0; i < RodTubeStressVectorsIds.Length; i++)
            {
                ids = null;
                isSuccess |= GetResultsFromOutput(outputSetId, vectorIds[i], out values[i], out ids);
            }
            return isSuccess;
        }

        /// <summary>
        /// Reads the first two rod force vectors into a local array and assigns values only when
        /// both reads succeed. On failure the caller's values stay as they were, while ids has
        /// already been replaced by the failed read's empty array. On success, ids is the second
        /// vector's list.
        /// </summary>
        public bool GetRodElemForces(int outputSetId, ref int[] ids, ref double[][] values)
        {
            // GetLength(0) of a one-dimensional array equals its Length, so tempValues has one
            // slot per rod force id, while only slots 0 and 1 are filled.
            var tempValues = new double[Constants.RodLineElementForceVectorIds.GetLength(0)][];
            if (!GetResultsFromOutput(outputSetId, Constants.RodLineElementForceVectorIds[0], out tempValues[0], out ids))
                return false;
            if (!GetResultsFromOutput(outputSetId, Constants.RodLineElementForceVectorIds[1], out tempValues[1], out ids))
                return false;
            values = tempValues;
            return true;
        }

        /// <summary>
        /// Reads the three strain energy vectors in order and stops at the first failure with
        /// false. values is a new three-slot array in every case. ids changes only when all three
        /// succeed and then takes the third vector's list.
        /// </summary>
        public bool GetStrainEnergy(int outputSetId, ref int[] ids, out double[][] values)
        {
            values = new double[3][];

            int[] tempIds;
            if (!GetResultsFromOutput(outputSetId, StrainEnergyVectorsIds[0], out values[0], out tempIds))
                return false;
            if (!GetResultsFromOutput(outputSetId, StrainEnergyVectorsIds[1], out values[1], out tempIds))
                return false;
            if (!GetResultsFromOutput(outputSetId, StrainEnergyVectorsIds[2], out values[2], out tempIds))
                return false;
            ids = tempIds;
            return true;
        }

        /// <summary>
        /// Unlike GetResultsFromOutput, this needs FE_OK from the load, does not clamp values and
        /// does not log exceptions. entities and values are cleared before listing, so an exception
        /// after that point returns false with both null. title is set only when listing finishes.
        /// </summary>
        public bool GetOutputVector(int outputSetId, int outputVectorId, ref int[] entities, ref double[] values, ref string title)
        {
            try
            {
                femap.Output Output = _femap.feOutput;

                // Any code other than FE_OK returns false before the ref arguments are touched, so
                // they keep the caller's values.
                if (Output.GetFromSet(outputSetId, outputVectorId) != femap.zReturnCode.FE_OK)
                    return false;

                entities = null;
                values = null;

                int cnt;
                object ids, _values;

                // FE_NOT_EXIST from GetOutputList gives empty arrays; any other code casts the
                // returned objects directly, which may yield null.
                if (Output.GetOutputList(out cnt, out ids, out _values) == femap.zReturnCode.FE_NOT_EXIST)
                {
                    entities = new int[0];
                    values = new double[0];
                }
                else
                {
                    entities = (int[])ids;
                    values = (double[])_values;
                }

                title = Output.title;
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Rejects categories other than Stress and Strain. It then reads centroid results when
        /// plateStressMethod is CentoidResults, and corner results for any other method. topologies
        /// is passed only to the corner reader, and both readers replace ids and values through out
        /// parameters.
        /// </summary>
        public bool GetPlateStress(int outputSetId, CategoryResultType category, ref int[] ids, ref double[,][] values, int[] topologies, StressReadingMethod plateStressMethod)
        {

            if (category != CategoryResultType.Stress && category != CategoryResultType.Strain)
                return false;

            return plateStressMethod == StressReadingMethod.CentoidResults ? ReadCentroidPlateResults(category, outputSetId, out ids, out values) :
                ReadCornerPlateResults(category, outputSetId, out ids, out values, topologies);
        }

        /// <summary>
        /// Fills a 2 by 3 grid of value arrays from a 2 by 3 block of vector ids. It picks the
        /// linear table for the category and falls back to the nonlinear one when that table's [0,
        /// 0] vector is absent from the set. Slots whose vector yields no ids stay null. ids is
        /// copied from the last vector that had data, or stays null. Any Stress or Strain call
        /// returns true, even with every slot empty.
        /// </summary>
        private bool ReadCentroidPlateResults(CategoryResultType category, int outputSet, out int[] ids, out double[,][] values)
        {
            ids = null;
            values = null;

            int[,] vectorIds = PlateCentroidStressVectorsIds;
            switch (category)
            {
                case CategoryResultType.Stress:
                    // Only the [0, 0] vector decides the table; the other five vectors of the
                    // chosen table are not checked before reading.
                    if (!IsVectorExist(outputSet, vectorIds[0, 0]))
                    {
                        vectorIds = Constants.PlateCentroidNonlinearStressVetorIds;
                    }
                    break;
                case CategoryResultType.Strain:
                    vectorIds = PlateCentroidStrainVectorsIds;
                    if (!IsVectorExist(outputSet, vectorIds[0, 0]))
                    {
                        vectorIds = PlateCentroidNonlinearStrainVectorsIds;
                    }
                    break;
                default:
                    // Unreachable from GetPlateStress, which filters the category first, but it
                    // keeps ids and values null with a false result for direct callers.
                    return false;
            }

            var tempValues = new double[2, 3][];

            for (var i = 0; i < 2; i++)
                for (var j = 0; j < 3; j++)
                {
                    double[] direction;
                    int[] tempids;

                    // The read's return value is not used; a failed or empty read is caught by the
                    // id check that follows.
                    GetResultsFromOutput(outputSet, vectorIds[i, j], out direction, out tempids);

                    if (tempids == null || tempids.Length == 0)
                        continue;

                    // The returned arrays are copied, not kept. Because each non-empty vector
                    // replaces ids, ids and the value at [i, j] line up only when every vector of
                    // the table lists the same elements.
                    ids = new int[tempids.Length];
                    tempValues[i, j] = new double[direction.Length];

                    Array.Copy(tempids, ids, tempids.Length);
                    Array.Copy(direction, tempValues[i, j], direction.Length);
                }

            values = tempValues;
            return true;
        }

        /// <summary>
        /// Same category filter as the plate reader, then corner or centroid reading by method. ids
        /// is passed on without ref, so the callee works on the list the caller supplied, and
        /// reassigning the parameter there would not reach the caller.
        /// </summary>
        public bool GetSolidStress(int outputSetId, CategoryResultType category, ref List<int[]> ids, ref double[,][] values, StressReadingMethod solidStressMethod)
        {
            if (category != CategoryResultType.Stress && category != CategoryResultType.Strain)
                return false;

            return solidStressMethod == StressReadingMethod.CornerResults ? ReadSolidStressCorner(category, outputSetId, ids, ref values)
                : ReadSolidStressCentroid(category, outputSetId, ids, ref values);

        }

        /// <summary>
        /// Required for Elements
        /// </summary>
        public bool GetGridPointForces(int outputSetId, ref int[] ids, ref double[][,] values)
        {
            // The first vector decides whether data exists: a failed read or an empty id list
            // returns false and leaves ids and values unchanged.
            int[] tempIds = null;
            double[] tempValues = null;

            //if first vector doesn't contain data, return false - data doesn't exist
            if (!GetResultsFromOutput(outputSetId, Constants.GridPointForcesVectorsIds[0, 0], out tempValues, out tempIds) || tempIds.Length == 0)
                return false;

            // ids takes the first vector's list, and that list defines the rows of values:
            // values[k] belongs to ids[k].
            ids = tempIds;
            var maxId = Enumerable.Max(tempIds);

            //temp array to save time in searching IDs
            var tempids = new int[maxId + 1];
            // Lookup table from entity id to position in ids. For ids {5, 2, 9}, tempids has 10
            // slots with tempids[5] = 0, tempids[2] = 1 and tempids[9] = 2; the other slots keep
            // 0.
            for (var i = 0; i < tempIds.Length; i++)
            {
                tempids[tempIds[i]] = i;
            }

            // Each entry starts null and is created in the loop below the first time its id
            // appears in a column-0 vector.
            values = new double[tempIds.Length][,];



            // Rows are visited from 7 down to 0, which lets the first allocation for an entity be
            // large enough for every row read after it.
            for (var i = 7; i >= 0; i--)
            {
                // A column-0 vector that cannot be read skips the whole row i, including its
                // columns 1 to 5.
                if (!GetResultsFromOutput(outputSetId, Constants.GridPointForcesVectorsIds[i, 0], out tempValues, out tempIds))
                    continue;

                for (int j = 0; j < tempIds.Length; j++)
                {
                    //temp container for ids, to minimize search over large arrays
                    var tempId = tempids[tempIds[j]];
                    if (values[tempId] == null)
                    {
                        // The size is fixed at first sight. An entity first seen at row 5 gets a 6
                        // by 6 array that also holds rows 0 to 4 filled later, while one first
                        // seen at row 0 gets a 1 by 6 array.
                        values[tempId] = new double[i + 1, 6];
                    }
                }

                // FillGpForceVector receives row i, column 0, the values and the lookup table to
                // place them. Columns 1 to 5 follow, each skipped when its vector cannot be read.
                FillGpForceVector(i, 0, tempValues,
                    tempids, tempIds, values);

                for (int j_forces = 1; j_forces <= 5; j_forces++)
                {
                    if (!GetResultsFromOutput(outputSetId, Constants.GridPointForcesVectorsIds[i, j_forces], out tempValues, out tempIds))
                        continue;
                    FillGpForceVector(i, j_forces, tempValues,
                        tempids, tempIds, values);
                }

            }
            // True once the first vector had data, even if later rows or columns were skipped.
            return true;
        }
        /// <summary>
        /// Returns false when at least one value lies inside the requested limits, meaning
        /// something will be drawn, and true when nothing qualifies. A missing vector counts as
        /// empty, and None never counts as empty.
        /// </summary>
        public bool IsEmptyPlot(int outputSetId, int vectorId, int[] entities, PlotLimit limitType, double minimum, double maximum, bool absolute)
        {
            if (limitType == PlotLimit.None)
            {
                return false;
            }

            // searchedData, pre-filled with double.MaxValue, is the buffer handed to
            // GetOutputListAtID together with the requested entity ids. entities must not be null,
            // since its Length sizes the buffer.
            var searchedData = new double[entities.Length];
            for (int i = 0; i < searchedData.Length; i++)
            {
                searchedData[i] = double.MaxValue;
            }

            femap.Output Output = _femap.feOutput;

            femap.zReturnCode status = Output.GetFromSet(outputSetId, vectorId);
            // Only FE_FAIL counts as a missing vector; any other status continues to the read.
            if (status == femap.zReturnCode.FE_FAIL)
            {
                searchedData = new double[0];
                return true;
            }

            object tempvalues;

            // The values tested below are those returned through tempvalues, not the searchedData
            // buffer.
            Output.GetOutputListAtID(entities, searchedData, out tempvalues);

            var values = (double[])tempvalues;
            // All comparisons include the limit itself. A PlotLimit value with no case here leaves
            // the switch and returns true.
            switch (limitType)
            {
                case PlotLimit.BelowMin:
                    if (absolute)
                    {
                        // BelowMin keeps values at or below the minimum. The absolute flag
                        // compares magnitudes, so with minimum 5, a value of -3 qualifies.
                        if (values.Any(value => Math.Abs(value) <= minimum))
                            return false;
                    }
                    else
                    {
                        // Without absolute, signs count: with minimum 5, both 3 and -20 qualify,
                        // but 6 does not.
                        if (values.Any(t => t <= minimum))
                            return false;
                    }
                    break;

                case PlotLimit.AboveMax:
                    // With absolute set and maximum 10, both 12 and -12 qualify; without it, only
                    // 12 does.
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
                // Between includes both limits: minimum 5 and maximum 10 accept 5, 7 and 10, and
                // with absolute set also -7.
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
                        // A value qualifies at or below the minimum or at or above the maximum:
                        // for example, minimum 5 and maximum 10 accept 3 and 12 but not 7.
                        if (values.Any(t => Math.Abs(t) <= minimum || Math.Abs(t) >= maximum))
                            return false;
                    }
                    else
                    {
                        // Signed form of Outside: minimum 5 and maximum 10 accept -20, 3 and 12,
                        // but reject 7.
                        if (values.Any(t => t <= minimum || t >= maximum)) return false;
                    }
                    break;
            }
            return true;
        }

        /// <summary>
        /// Replaces vector outputVectorId in set outputsetId with an elemental scalar vector titled
        /// vectorTitle over ids and values. It returns true only when the final Put returns FE_OK;
        /// exceptions are logged and return false.
        /// </summary>
        public bool CreateElementalVector(int outputsetId, int outputVectorId, string vectorTitle, int[] ids, double[] values)
        {
            try
            {
                femap.Output Output = _femap.feOutput;
                femap.OutputSet oOutputSet = _femap.feOutputSet;

                // The output set is loaded before the version test because the older path takes
                // its output object from this set.
                oOutputSet.Get(outputsetId);
                // Model versions below 1120 use the vector object returned by the output set.
                // Later ones reuse the model's output object with setID and ID assigned directly.
                if (_femap.Info_Version < 1120)
                {
                    Output = oOutputSet.Vector(outputVectorId);
                }
                else
                {
                    Output.setID = outputsetId;
                    Output.ID = outputVectorId;
                }

                // Deleting first removes any earlier vector with this id before Init and Put write
                // it. The Delete return code is not checked.
                Output.Delete(outputVectorId);
                Output.InitScalarAtElem(outputsetId, outputVectorId, vectorTitle, femap.zOutputType.FOT_STRESS, false);
                // The title is assigned again after Init, so the object carries vectorTitle when
                // Put stores it.
                Output.title = vectorTitle;
                Output.PutScalarAtElem(ids.Length, ids, values);
                return Output.Put(outputVectorId) == femap.zReturnCode.FE_OK;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
        }

        /// <summary>
        /// Writes a scalar nodal vector. For Force or Moment it also sets up a vector output over
        /// the three ids after vectorId; with vectorId 9000 they are 9001, 9002 and 9003. valueX,
        /// valueY and valueZ are read only in that case. False is returned when Init or the scalar
        /// put fails; otherwise the Put result decides.
        /// </summary>
        public bool CreateNodalVector(int outputSetId, int vectorId, string vectorName, int[] nodeIds, double[] values, ForceDirection forceDirection, double[] valueX, double[] valueY, double[] valueZ)
        {
            femap.Output Output = _femap.feOutput;
            // Removes any existing vector with this id before initialising it; the return code is
            // not checked.
            Output.Delete(vectorId);

            if (Output.InitScalarAtNode(outputSetId, vectorId, vectorName, femap.zOutputType.FOT_ANY, false) != femap.zReturnCode.FE_OK)
            {
                return false;
            }

            if (forceDirection == ForceDirection.Force || forceDirection == ForceDirection.Moment)
            {

                var vectorIdX = vectorId + 1;
                var vectorIdY = vectorId + 2;
                var vectorIdZ = vectorId + 3;

                // InitVectorAtNode and PutVectorAtNode results are not checked, so a failure there
                // does not change the return value.
                Output.InitVectorAtNode(outputSetId, vectorId, vectorIdX, vectorIdY, vectorIdZ, vectorName, femap.zOutputType.FOT_ANY, false);
                Output.PutVectorAtNode(nodeIds.Length, nodeIds, valueX, valueY, valueZ);

            }


            // The scalar values are put after any vector components, so the same nodeIds order
            // must match values, valueX, valueY and valueZ.
            if (Output.PutScalarAtNode(nodeIds.Length, nodeIds, values) != femap.zReturnCode.FE_OK)
            {
                return false;
            }

            return Output.Put(vectorId) == femap.zReturnCode.FE_OK;
        }

        /// <summary>
        /// Scalar-only form: delete, initialise, put values, store. The first failing step returns
        /// false and the steps after it do not run.
        /// </summary>
        public bool CreateNodalVector(int outputSetId, int vectorId, string vectorName, int[] nodeIds, double[] values)
        {
            femap.Output Output = _femap.feOutput;

            Output.Delete(vectorId);

            if (Output.InitScalarAtNode(outputSetId, vectorId, vectorName, femap.zOutputType.FOT_ANY, false) != femap.zReturnCode.FE_OK)
            {
                return false;
            }

            if (Output.PutScalarAtNode(nodeIds.Length, nodeIds, values) != femap.zReturnCode.FE_OK)
            {
                return false;
            }

            return Output.Put(vectorId) == femap.zReturnCode.FE_OK;
        }

        #endregion
        #region ResultProcessorBase Override
        /// <summary>
        /// Lists the vector ids of an output set by having the output set write them into a model
        /// set, then reading that set back as an array. An empty set or any exception gives an
        /// empty array.
        /// </summary>
        protected override int[] GetOutputSetVectors(int outputSetId)
        {
            try
            {
                femap.OutputSet oOutputSet = _femap.feOutputSet;
                oOutputSet.ID = outputSetId;

                femap.Set oSet = _femap.feSet;
                // The new, empty helper set serves as the target of OutputVectors below.
                oOutputSet.OutputVectors(oSet.ID);

                // anz is the count read from the set; zero returns a new empty array instead of
                // casting ids.
                int anz;
                object ids;
                oSet.GetArray(out anz, out ids);

                if (anz == 0)
                    return new int[0];
                return (int[])ids;
            }
            catch (Exception)
            {
                return new int[0];
            }
        }
        #endregion

        /// <summary>
        /// Loads a view, changes only the settings whose argument is not a skip value, and writes
        /// the view back under the same id. deformData is skipped for any negative number, while
        /// the three contour arguments are skipped only for exactly -1, so -2 would be written to
        /// the view.
        /// </summary>
        public void SetViewVectorIds(int viewId, int deformData, int contourData, int contourVecAdditional, int contourVector3)
        {
            femap.View oView = _femap.feView;
            oView.Get(viewId);

            if (deformData > -1)
                oView.DeformData = deformData;
            if (contourData != -1)
                oView.ContourData = contourData;
            if (contourVecAdditional != -1)
                oView.ContourVecAddl = contourVecAdditional;
            if (contourVector3 != -1)
                oView.ContourVector3 = contourVector3;
            

            // Put stores the view under viewId, the same id it was loaded from, so the unchanged
            // settings are written back as they were read.
            oView.Put(viewId);
        }

    }
}
