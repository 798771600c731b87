using System.ComponentModel;

namespace ModelInterface.Shape
{
    /// <summary>
    /// Item containing different cross section profiles.
    /// </summary>
    public enum DaltedorShapeType
    {
        /// <summary>
        /// Section profile containing flanges and web
        /// with rotational symmetry at 180 degrees around Y axis.
        /// </summary>
        [Description("I-Beam")]
        Ibeam = 38,

        /// <summary>
        /// Section profile containing flanges and web
        /// with rotational symmetry at 360 degrees.
        /// </summary>
        [Description("Channel")]
        CBeam = 39,

        /// <summary>
        /// Section profile containing perpendicular flanges.
        /// </summary>
        [Description("Angle section")]
        LBeam = 40,

        /// <summary>
        /// Section profile containing one flanges and one web and with partial
        /// rotational symmetry at 180 degrees.
        /// </summary>
        [Description("T-beam")]
        Tbeam = 41,

        /// <summary>
        /// Rectangular Tube Section.
        /// </summary>
        [Description("Rectangular Tube")]
        RectangularTube = 42,

        /// <summary>
        /// Circle Tube Section.
        /// </summary>
        [Description("Circle Tube")]
        CircleTube = 43,

        /// <summary>
        /// Circle Bar Section.
        /// </summary>
        [Description("Circle Bar")]
        CircleBar = 44,

        /// <summary>
        /// Rectangular Bar Section.
        /// </summary>
        [Description("Rectangular Bar")]
        RectangleBar = 45,

        /// <summary>
        /// Trapezoidal Bar Section.
        /// </summary>
        [Description("Trapezoidal Bar")]
        TrapezoidalBar = 46,

        /// <summary>
        /// Trapezoidal Tube Section.
        /// </summary>
        [Description("Trapezoidal Tube")]
        TrapezoidalTube = 47,

        /// <summary>
        /// Hexagonal Bar Section.
        /// </summary>
        [Description("Hexagonal Bar")]
        HexagonalBar = 48,

        /// <summary>
        /// Hexagonal Tube Section.
        /// </summary>
        [Description("Hexagonal Tube")]
        HexagonalTube = 49,

        /// <summary>
        /// Hat Section.
        /// </summary>
        [Description("Hat")]
        Hat = 50,

        /// <summary>
        /// Generalized Section defined by points.
        /// </summary>
        [Description("General")]
        General = 51,

        /// <summary>
        /// Cross Section.
        /// </summary>
        [Description("Cross")]
        Cross = 52,

        /// <summary>
        /// Z Section.
        /// </summary>
        [Description("Z")]
        Z = 53,

        /// <summary>
        /// H Section.
        /// </summary>
        [Description("H")]
        H = 54,

        /// <summary>
        /// Pyramid Section.
        /// </summary>
        [Description("Pyramid")]
        Pyramid = 55,

        /// <summary>
        /// -1 marks a missing type; the real types run from 38 to 55, and none of them uses 0.
        /// </summary>
        [Description("None")]
        None = -1
    }
}
