/*
 * Joint types with explicit values 0 to 12, each carrying display text in a Description attribute.
 * The text can differ from the member name: for example, BeamPlate reads "Beam-Plate" and
 * UserDefined reads "User".
 */
using System.ComponentModel;

namespace ModelInterface
{
    public enum ElementJointType
    {

        [Description("None")]
        None = 0,

        [Description("1D")]
        Joint1D = 1,

        [Description("2Dy")]
        Joint2Dy = 2,

        [Description("2Dz")]
        Joint2Dz = 3,

        [Description("2Du")]
        Joint2Du = 4,

        [Description("3D")]
        Joint3D = 5,


        [Description("Free")]
        Free = 6,

        [Description("Beam-Plate")]
        BeamPlate = 7,

        [Description("User")]
        UserDefined = 8,

        [Description("Plate 2Dy")]
        Plate2Dy = 9,

        [Description("Plate 2Dz")]
        Plate2Dz = 10,

        [Description("Plate 2Du")]
        Plate2Du = 11,

        [Description("Plate 3D")]
        Plate3D = 12,
    }
}
