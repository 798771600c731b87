/*
 * Holds shared count and index constants and the localized display names of element properties,
 * read from the SharedResources resource strings. The counts are compile-time constants, while the
 * names are static fields filled once when the class is first used.
 */
using SharedResources.Properties;

namespace DALTEDOR.Entities.Props
{
    public static class PropertyConstant
    {
        /// <summary>
        /// Eight is the maximum number of points; MaxPoint below has the same value.
        /// </summary>
        public const int MaxPointCount = 8;

        public const int TotalPointCount = 3;

        /// <summary>
        /// EndA, EndB and Total take the consecutive values 8, 9 and 10, starting where
        /// MaxPointCount ends, and TotalPointCount matches their count of three.
        /// </summary>
        public const int EndA = 8;

        public const int EndB = 9;

        public const int Total = 10;

        /// <summary>
        /// Stress component counts per element kind: two for beams and bars, three for rods, four
        /// for plates and seven for solids.
        /// </summary>
        public const int BeamStressCount = 2;

        public const int BarStressCount = 2;

        public const int RodStressCount = 3;

        public const int PlateStressCount = 4;

        public const int SolidStressCount = 7;

        /// <summary>
        /// Six components for plates in global form, two more than PlateStressCount.
        /// </summary>
        public const int GlobalPlateStressCount = 6;

        public const int MaxPoint = 8;

        /// <summary>
        /// Principal stress and principal strain directions each use five entries.
        /// </summary>
        public const int PrincipalStressDirectionCount = 5;

        public const int PrincipalStrainDirectionCount = 5;

        /// <summary>
        /// These are static fields, not const, because resource lookups run at run time; each value
        /// is read once during type initialization in the culture in effect then, so later culture
        /// changes do not update them.
        /// </summary>
        public static string Area = Resources.Prop_Area;

        public static string AreaMomentOfInertia = Resources.Prop_AreaMomentofInertia;

        public static string BendStiffness = Resources.Prop_BendStiffness;

        public static string CoefficientForTorsionStress = Resources.Prop_CoefficientforTorsionStress;

        public static string Damping = Resources.Prop_Damping;

        public static string EffectiveDiameter = Resources.Prop_EffectiveDiameter;

        public static string EffectivenessFactor1 = Resources.Prop_EffectivenessFactor1;

        public static string EffectivenessFactor2 = Resources.Prop_EffectivenessFactor2;

        public static string EffectivenessFactor3 = Resources.Prop_EffectivenessFactor3;

        public static string EffectivenessFactor4 = Resources.Prop_EffectivenessFactor4;

        public static string InnerDiameter = Resources.Prop_InnerDiameter;

        public static string InitialTension = Resources.Prop_InitialTension;

        public static string NonstructuralMass = Resources.Prop_NonstructuralMass;

        public static string NonstructuralMassArea = Resources.Prop_NonstructuralMassArea;

        public static string NonstructuralMassLength = Resources.Prop_NonstructuralMassLength;

        public static string OffsetFromNodeX = Resources.Prop_OffsetfromNodeX;

        public static string OffsetFromNodeY = Resources.Prop_OffsetfromNodeY;

        public static string OffsetFromNodeZ = Resources.Prop_OffsetfromNodeZ;

        public static string OuterDiameter = Resources.Prop_OuterDiameter;

        public static string Perimeter = Resources.Prop_Perimeter;

        public static string PipePressure = Resources.Prop_PipePressure;

        public static string PointOfInterest1 = Resources.Prop_PointofInterest1;

        public static string PointOfInterest2 = Resources.Prop_PointofInterest2;

        public static string PointOfInterest3 = Resources.Prop_PointofInterest3;

        public static string PointOfInterest4 = Resources.Prop_PointofInterest4;

        public static string RefTemp = Resources.Prop_RefTemp;

        /// <summary>
        /// Thicknesses has a general entry and four numbered ones, in the same pattern as the four
        /// effectiveness factors and points of interest.
        /// </summary>
        public static string Thicknesses = Resources.Prop_Thicknesses;

        public static string Thicknesses1 = Resources.Prop_Thicknesses1;

        public static string Thicknesses2 = Resources.Prop_Thicknesses2;

        public static string Thicknesses3 = Resources.Prop_Thicknesses3;

        public static string Thicknesses4 = Resources.Prop_Thicknesses4;

        /// <summary>
        /// Field names and resource keys differ here and in the neutral-axis offsets below, where
        /// the Y or Z letter moves from the front of the key to the end of the field name.
        /// </summary>
        public static string ShearMemThickness = Resources.Prop_TShearMemThickness;

        public static string NeutralAxisOffsetY = Resources.Prop_YNeutralAxisOffset;

        public static string YShearArea = Resources.Prop_YShearArea;

        public static string NeutralAxisOffsetZ = Resources.Prop_ZNeutralAxisOffset;

        public static string ZShearArea = Resources.Prop_ZShearArea;
    }
}
