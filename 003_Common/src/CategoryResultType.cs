using System.ComponentModel;

namespace Common
{
    /// <summary>
    /// Result categories. Description texts give the display names, and the numbers are explicit,
    /// so values keep their meaning when members are added.
    /// </summary>
    public enum CategoryResultType
    {
        /// <summary>
        /// No category selected. It has no Description.
        /// </summary>
        None = -1,
        [Description("Applied Force")]
        Applied = 0,
        [Description("Reaction Force")]
        Reactions = 1,
        [Description("Displacement")]
        Displacement = 2,
        [Description("Stress")]
        Stress = 3,
        [Description("Multi Point Force")]
        MultiPointForce = 4,
        [Description("Applied GP Force")]
        AppliedGPForce = 5,
        [Description("Reaction GP Force")]
        ReactionGPForce = 6,
        [Description("Summed GP Force")]
        SummedGPForce = 7,
        [Description("Strain")]
        Strain = 8,
        [Description("GP Force")]
        GPForce = 9,
        [Description("Strain Energy")]
        StrainEnergy = 10,
        [Description("Line Element Force")]
        LineElementForce = 11,
        [Description("Plane Element Force")]
        PlaneElementForces = 12,
        [Description("Weld Stress")]
        WeldStresses = 13,
        [Description("Global Plate Stress")]
        GlobalPlateStresses = 14,
        [Description("MidPlane Stress")]
        MidplaneStresses = 15,
        [Description("Material Direction Stress")]
        MaterialDirectionStresses = 16,
        [Description("Output Extreme")]
        OutputExtreme = 17,
        [Description("Engine Mode")]
        EngineModes = 18,
        [Description("Principal Stress")]
        PrincipalStress = 19,
        [Description("Principal Strain")]
        PrincipalStrain = 20,
        [Description("Hot Spot Stress")]
        HotSpotStresses = 21,
        /// <summary>
        /// Stands apart at 100 and covers any result category.
        /// </summary>
        [Description("Any Result Category")]
        OutputVector = 100,
    }
}
