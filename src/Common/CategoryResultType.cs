/*
 * Result categories, each with display text in a Description attribute. Values are explicit and
 * fall into groups: None as -1, a run from 0 to 25, OutputVector alone at 100, and a second run
 * from 201 to 233.
 */
using System.ComponentModel;

namespace Common
{
    /// <summary>
    /// Every member sets its value explicitly, so moving lines changes no value. A new member
    /// written without a value takes the one before it plus one; after StressPeak, for example, it
    /// would get 234.
    /// </summary>
    public enum CategoryResultType
    {
        /// <summary>
        /// This is the only member without a Description and the only negative one. It is not the
        /// value a default-initialised field gets: that default is 0, which is Applied.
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
        /// <summary>
        /// Member names and their Description text differ in places, such as plural
        /// PlaneElementForces against singular text. A lookup by member name and a lookup by
        /// display text are therefore not interchangeable.
        /// </summary>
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
        [Description("Temperature")]
        Temperature = 22,
        [Description("Von Mises Stress")]
        VonNStresses = 23,
        [Description("Composite")]
        Composite = 24,
        [Description("MidPlane Vectors")]
        MidPlaneVectors = 25,
        /// <summary>
        /// This value lies outside both numeric runs, so a range test such as value &lt;= 25 or
        /// value &gt;= 201 leaves it out.
        /// </summary>
        [Description("Any Result Category")]
        OutputVector = 100,
        /// <summary>
        /// Categories of the other hosts' results (from 201 on).
        /// </summary>
        [Description("Nodal Stress")]
        Stressnodal = 201,
        [Description("Element Stress")]
        Stresselement = 202,
        [Description("Nodal Force")]
        Forcenodal = 203,
        [Description("Element Force")]
        Forceelement = 204,
        [Description("Layered Plane Stress")]
        Stressplanelayered = 205,
        [Description("Element Strain")]
        Strainelement = 206,
        [Description("Plane Element Nodal Stress")]
        StressPlaneElementalNodal = 207,
        [Description("Trace Stress")]
        Tracestress = 208,
        [Description("2D Map Stress")]
        Rois2dmapstress = 209,
        [Description("Plane Trace Stress")]
        Tracestressplane = 210,
        [Description("Plane Forces")]
        RoforcesPlane = 211,
        [Description("Line Nodal Stress")]
        Stresslinenodal = 212,
        [Description("Plane Trace Force")]
        Traceforceplane = 213,
        [Description("Multiple Trace Force")]
        Traceforcemultiple = 214,
        [Description("Representational Line")]
        RepresentationalLine = 215,
        [Description("Coordinates")]
        Coordinates = 216,
        [Description("Mass")]
        Mass = 217,
        [Description("Reaction Heat Flow")]
        ReactionforceHeatFlow = 218,
        [Description("Basic")]
        Basic = 219,
        [Description("Basic Result")]
        BasicResult = 220,
        [Description("Linearized Stress")]
        LinearizedStress = 221,
        [Description("Maximum Shear Stress")]
        MaximumShearStress = 222,
        [Description("Tresca Stress")]
        TrescaStress = 223,
        [Description("Criteria")]
        Criteria = 224,
        [Description("Sigma All")]
        SigmaAll = 225,
        [Description("Predefined Failure")]
        PredefinedFailure = 226,
        [Description("Classified Stress")]
        StressClassified = 227,
        [Description("Linearized Membrane Stress")]
        LinStressMembrane = 228,
        [Description("Linearized Bending Stress")]
        LinStressBending = 229,
        [Description("Linearized Membrane and Bending Stress")]
        LinStressMembraneBending = 230,
        [Description("Membrane Stress")]
        StressMembrane = 231,
        [Description("Bending Stress")]
        StressBending = 232,
        /// <summary>
        /// This is the last and highest member, so the second run spans 201 to 233 inclusive.
        /// </summary>
        [Description("Peak Stress")]
        StressPeak = 233,
    }
}
