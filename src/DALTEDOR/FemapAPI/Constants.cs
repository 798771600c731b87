using System.Linq;

namespace DALTEDOR.FemapAPI
{
    /// <summary>
    /// Femap output vector ids read by the result processor, and the index tables of the adapter.
    /// The vector ids are those Femap gives NX Nastran results.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// FemEntityType values are Femap's data type numbers, so each entry maps to itself.
        /// </summary>
        public static readonly int[] Entity2ZDataType = Enumerable.Range(0, 117).ToArray();

        /// <summary>
        /// Slots of the Femap material value array for Young's modulus, shear modulus, Poisson's
        /// ratio, shear and mass density, in MaterialPropertyType order.
        /// </summary>
        public static readonly int[] MaterialPropIndexes = { 0, 3, 6, 56, 49 };

        /// <summary>
        /// Row 0 end A, row 1 end B: plane 1 and plane 2 moment, plane 1 and plane 2 shear, axial
        /// force, torque, warping torque.
        /// </summary>
        public static readonly int[,] BeamLineElementForceVectorIds =
        {
            { 3014, 3015, 3018, 3019, 3022, 3024, 3026 },
            { 3016, 3017, 3020, 3021, 3023, 3025, 3027 }
        };

        /// <summary>
        /// Axial force and torque.
        /// </summary>
        public static readonly int[] RodLineElementForceVectorIds = { 3036, 3038 };

        public static readonly int[,] BarLineElementForceVectorsIds =
        {
            { 3000, 3001, 3004, 3005, 3008, 3010 },
            { 3002, 3003, 3004, 3005, 3008, 3010 }
        };

        /// <summary>
        /// End A points 1 to 4, then end B points 1 to 4.
        /// </summary>
        public static readonly int[] BeamStressVectorsIds = { 3139, 3140, 3141, 3142, 3151, 3152, 3153, 3154 };
        public static readonly int[] BeamStrainVectorsIds = { 3438, 3439, 3440, 3441, 3442, 3443, 3444, 3445 };
        public static readonly int[] RodTubeStressVectorsIds = { 3183, 3186 };
        public static readonly int[] RodTubeStrainVectorsIds = { 3184, 3436 };
        public static readonly int[] BarStressVectorsIds = { 3075, 3076, 3077, 3078, 3083, 3084, 3085, 3086, 3107 };
        public static readonly int[] BarStrainVectorsIds = { 3452, 3453, 3454, 3455, 3456, 3457, 3458, 3459, 3460 };

        /// <summary>
        /// Row 0 top fibre, row 1 bottom fibre; columns X normal, Y normal, XY shear.
        /// </summary>
        public static readonly int[,] PlateCentroidStressVectorsIds = { { 7020, 7021, 7023 }, { 9020, 9021, 9023 } };
        public static readonly int[,] PlateCentroidStrainVectorsIds = { { 7065, 7066, 7068 }, { 9065, 9066, 9068 } };
        public static readonly int[,] PlateCentroidNonlinearStressVetorIds = { { 7142, 7143, 7145 }, { 9142, 9143, 9145 } };
        public static readonly int[,] PlateCentroidNonlinearStrainVectorsIds = { { 7130, 7131, 7133 }, { 9130, 9131, 9133 } };

        /// <summary>
        /// Corners 1 to 4 of the top fibre, then corners 1 to 4 of the bottom fibre.
        /// </summary>
        public static readonly int[,] PlateCornerStressVectorsIds = PlateCorners(20);
        public static readonly int[,] PlateCornerStrainVectorsIds = PlateCorners(65);
        public static readonly int[,] PlateCornerNonlinearStressVectorsIds = PlateCorners(142);
        public static readonly int[,] PlateCornerNonlinearStrainVectorsIds = PlateCorners(130);

        /// <summary>
        /// Corners 1 to 8; columns X, Y, Z normal, then XY, YZ, ZX shear.
        /// </summary>
        public static readonly int[,] SolidCornerStressVectorsIds = SolidCorners(70010);
        public static readonly int[,] SolidCornerStrainVectorsIds = SolidCorners(70050);
        public static readonly int[,] SolidCornerNonlinearStressVectorsIds = SolidCorners(70160);
        public static readonly int[,] SolidCornerNonlinearStrainVectorsIds = SolidCorners(70172);

        /// <summary>
        /// Eight grid point force groups with six components each.
        /// </summary>
        public static readonly int[,] GridPointForcesVectorsIds = Table(8, 6, (i, j) => 85000 + 10 * i + j);

        private static int[,] PlateCorners(int component)
        {
            // Top corners start at 11000, bottom corners at 13000, 4000 apart; the columns are the
            // X normal, Y normal and XY shear components.
            int[] columns = { component, component + 1, component + 3 };
            return Table(8, 3, (i, j) => (i < 4 ? 11000 : 13000) + 4000 * (i % 4) + columns[j]);
        }

        private static int[,] SolidCorners(int first) => Table(8, 6, (i, j) => first + 500 * i + j);

        private static int[,] Table(int rows, int columns, System.Func<int, int, int> id)
        {
            var table = new int[rows, columns];
            for (var i = 0; i < rows; i++)
                for (var j = 0; j < columns; j++)
                    table[i, j] = id(i, j);
            return table;
        }
    }
}
