/*
 * Lists load and constraint kinds in one enum, grouped by regions. Each member carries its display
 * text through DescriptionAttribute. Numbering runs on across both groups, starting from None at
 * 0.
 */
using System.ComponentModel;

namespace ModelInterface.Constraint
{
    public enum FemLoadType
    {
        #region Load

        /// <summary>
        /// None is 0, the enum's default, and it is the only explicit value; every later member
        /// counts up by one.
        /// </summary>
        [Description("None")]
        None = 0,

        [Description("Acceleration")]
        Acceleration,
        [Description("Rotation Acceleration")]
        RotationAcceleration,
        [Description("Displacement")]
        Displacement,
        [Description("Force")]
        Force,
        [Description("Moment")]
        Moment,
        [Description("Rotation Velocity")]
        RotationVelocity,
        [Description("Velocity")]
        Velocity,
        [Description("Rotation Displacement")]
        RotationDisplacement,
        [Description("Elemental Pressure")]
        ElementalPressure,
        [Description("Elemental Line Load")]
        ElementalLineLoad,
        [Description("Force per Area")]
        ForcePerArea,
        [Description("Force at Node")]
        ForceAtNode,
        [Description("Moment per Area")]
        MomentPerArea,
        [Description("Moment at Node")]
        MomentAtNode,
        [Description("Body Rotation Velocity")]
        BodyRotationVelocity,
        [Description("Body Temperature")]
        BodyTemperature,
        [Description("Body Rotation Acceleration")]
        BodyRotatioAcceleration,
        [Description("Body Acceleration")]
        BodyAcceleration,
        [Description("Force Per Length")]
        ForcePerLength,
        [Description("Moment Per Length")]
        MomentPerLength,
        [Description("Temperature")]
        Temperature,
        /// <summary>
        /// NodalPressure is 22, the last load member.
        /// </summary>
        [Description("Nodal Pressure")]
        NodalPressure,

        #endregion

        #region Constraint

        /// <summary>
        /// Regions only group code in the editor, so Bearing takes 23 right after NodalPressure and
        /// the numbering does not restart.
        /// </summary>
        [Description("Bearing")]
        Bearing,
        [Description("Heat Flux")]
        HeatFlux, 
        [Description("Steam Quality")]
        SteamQuality,
        [Description("Heat Generation")]
        HeatGeneration,
        /// <summary>
        /// The identifier is Scalar while its display text is General Scalar, so code matching on
        /// names and UI matching on descriptions see different words.
        /// </summary>
        [Description("General Scalar")]
        Scalar,
        [Description("Radiation")]
        Radiation,
        [Description("Fan Curve")]
        FanCurve,
        [Description("Humidity")]
        Humidity,
        [Description("Convection")]
        Convection,
        /// <summary>
        /// Likewise, Periodic displays as Periodic Condition.
        /// </summary>
        [Description("Periodic Condition")]
        Periodic,
        [Description("Fluid Height")]
        FluidHeight,
        [Description("Unknown Condition")]
        UnknownCondition,
        [Description("Slip Condition")]
        SlipCondition,
        [Description("Geometry Temperature")]
        GeometryTemperature,
        /// <summary>
        /// BoltPreload is the last member at 37. Appending new members after it keeps existing
        /// numbers unchanged, while inserting one earlier shifts every later value.
        /// </summary>
        [Description("Bolt Preload")]
        BoltPreload,

        #endregion
    }
}
