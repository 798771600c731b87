namespace ModelInterface
{
    /// <summary>
    /// Values are explicit and have gaps, with no 1 or 18, so they cannot be used as sequential
    /// indexes.
    /// </summary>
    public enum ElementTopology:byte
    {
        /// <summary>
        /// Beam topology (two points define the centers of a 1D curve with
        /// a cross-sectional area). 
        /// Beam elements do not support section cuts or other advanced 
        /// capabilities.
        /// </summary>
        Beam = 0,

        /// <summary>
        /// Triangular flat plate topology in which the corners of the plate are
        /// the element nodes.
        /// </summary>
        TriPlate = 2,

        /// <summary>
        /// Triangular flat plate elements with 3 midpoints (6 total nodes).
        /// </summary>
        TriPlate6 = 3,

        /// <summary>
        /// Quadrilateral flat plate topology in which the corners of the plate 
        /// are the element nodes.
        /// </summary>
        QuadPlate = 4,

        /// <summary>
        /// Quadrilateral flat plate elements with 4 midpoints (8 total nodes). 
        /// </summary>
        QuadPlate8 = 5,

        /// <summary>
        /// Tetrahedral solid topology in which the corners of the solid are the 
        /// element nodes.
        /// </summary>
        Tetra4 = 6,

        /// <summary>
        /// Weld with 2 nodes and orientation vectors at ends (beam-like
        /// cross section). 
        /// </summary>
        Weld = 7,

        /// <summary>
        /// Hexahedral solid topology in which the corners of the solid are the 
        /// element nodes.
        /// </summary>
        Brick = 8,

        /// <summary>
        /// Point elements are only associated with a single node to represent
        /// its response as a mass, grounded spring / damper element, etc. The
        /// element’s response is applied to the degrees of freedom at its
        /// associated node.
        /// </summary>
        Point = 9,

        /// <summary>
        /// Tetrahedral elements with 10 nodes and mid-side nodes.
        /// </summary>
        Tetra10 = 10,

        /// <summary>
        /// Weld with 3 nodes and orientation vectors at ends of line 1-3 (beam -
        /// like cross section) 
        /// </summary>
        Weld15 = 11,

        /// <summary>
        /// Hexahedral elements with 20 nodes and mid-side nodes.
        /// </summary>
        Brick20 = 12,

        /// <summary>
        /// Defines a multiple-node kinematic rigid constraint.
        /// </summary>
        Rigid = 13,

        /// <summary>
        /// Piramid with 5 nodes.
        /// </summary>
        Piramid5 = 14,

        /// <summary>
        /// MultiList.
        /// </summary>
        MultiList = 15,

        /// <summary>
        /// Contact.
        /// </summary>
        Contact = 16,

        /// <summary>
        /// Weld new.
        /// </summary>
        WeldNew = 17,

        /// <summary>
        /// Piramid with 13 nodes.
        /// </summary>
        Piramid13 = 19,

        /// <summary>
        /// Spider.
        /// </summary>
        Spider = 20,

        /// <summary>
        /// Convection heat transfer (reported by other hosts).
        /// </summary>
        ConvectionHeatTransfer = 21
    }
}
