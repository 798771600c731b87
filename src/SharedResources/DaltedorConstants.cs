/*
 * Holds shared constants: one marker number in double, float and string form, Type objects
 * resolved by name for I/O value kinds, and numbered display titles for element types and element
 * topologies. The Type fields are resolved once, through Type.GetType on core type names, when the
 * class is first used.
 */
using System;

namespace SharedResources
{
    public static class DaltedorConstants
    {
        /// <summary>
        /// All three NotAValue constants hold the same number. It is below 2^24, so the float form
        /// converts exactly to the double form and the two compare equal.
        /// </summary>
        public const double NotAValue = 12345678.0;
        public const float NotAValueFloat = 12345678f;
        public const string NotAValueString = "12345678";
        /// <summary>
        /// Core-library type names resolve through Type.GetType without an assembly qualifier, and
        /// the readonly results stay fixed for the life of the process.
        /// </summary>
        public static readonly Type IoTypeInteger = Type.GetType("System.Int32");
        public static readonly Type IoTypeString = Type.GetType("System.String");
        public static readonly Type IoTypeDouble = Type.GetType("System.Double");
        public static readonly Type IoTypeBoolean = Type.GetType("System.Double");
        public static readonly Type IoTypeBytes = Type.GetType("System.Byte[]");
        public static readonly Type IoTypeInts = Type.GetType("System.Int32[]");

        /// <summary>
        /// Each title starts with its 1-based number, so the title for type number n sits at index
        /// n - 1. For example, "5..Linear Beam" is at index 4. The declared length 38 must match
        /// the entry count or the initializer does not compile.
        /// </summary>
        public static readonly string[] ElemTypesTitles = new string[38]
        {
            "1..Rod",
            "2..Bar",
            "3..Tube",
            "4..Link",
            "5..Linear Beam",
            "6..Spring/Damper",
            "7..DOF Spring",
            "8..Curved Beam",
            "9..Gap",
            "10..Plot Only",
            "11..Linear Shear Panel",
            "12..Parabolic Shear Panel",
            "13..Linear Membrane",
            "14..Parabolic Membrane",
            "15..Linear Bending Only",
            "16..Parabolic Bending Only",
            "17..Linear Plate",
            "18..Parabolic Plate",
            "19..Linear Plane Strain",
            "20..Parabolic Plane Strain",
            "21..Linear Laminate Plate",
            "22..Parabolic Laminate Plate",
            "23..Linear Axisymmetric",
            "24..Parabolic Axisymmetric",
            "25..Linear Solid",
            "26..Parabolic Solid",
            "27..Mass",
            "28..Mass Matrix",
            "29..Rigid",
            "30..Stiffness Matrix",
            "31..Curved Tube",
            "32..Plot Planar",
            "33..Slide Line",
            "34..Contact",
            "35..Linear Axisymmetric Shell",
            "36..Parabolic Axisymmetric Shell",
            "37..Parabolic Beam",
            "38..Weld"
        };

        /// <summary>
        /// This table uses the same numbering rule as the element types, over 13 entries. For
        /// example, "9..Brick, 8-noded" is at index 8.
        /// </summary>
        public static readonly string[] ElemTopologyTitles = new string[13]
        {
            "1..Line, 2-noded",
            "2..Line, 3-noded",
            "3..Tri, 3-noded",
            "4..Tri, 6-noded",
            "5..Quad, 4-noded",
            "6..Quad, 8-noded",
            "7..Tetra, 4-noded",
            "8..Wedge, 6-noded",
            "9..Brick, 8-noded",
            "10..Point, 1-noded",
            "11..Tetra, 10-noded",
            "12..Wedge, 15-noded",
            "13..Brick, 20-noded"
        };
    }
}
