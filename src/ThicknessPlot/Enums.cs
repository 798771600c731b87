/*
 * Declares the enumerations for FEM and CAD entity kinds, chart axes and picture planes, plus the
 * plot label type, which sits in a separate Entities namespace. Only EntityType gives its members
 * explicit numbers; the others count up from zero in declaration order.
 */
namespace ThicknessPlot
{
    /// <summary>
    /// Represents FEM entity type.
    /// </summary>
    public enum EntityTypeNe
    {
        /// <summary>
        /// Node.
        /// </summary>
        Node,

        /// <summary>
        /// Element.
        /// </summary>
        Element
    }

    /// <summary>
    /// Represents CAD internal geometry entity type.
    /// </summary>
    public enum EntityType
    {
        /// <summary>
        /// Values are explicit and leave gaps (23, 25 and 26 are among the unused ones), so casting
        /// an arbitrary integer can yield a value with no name. New members should not reuse or
        /// renumber existing values.
        /// </summary>
        Point = 3,
        Curve = 4,
        Surface = 5,
        Solid = 6,
        Node = 7,
        Element = 8,
        CoordinateSystem = 9,
        Material = 10,
        Prop = 11,
        LoadSet = 12,
        SurfaceLoad = 13,
        GeometryLoad = 14,
        NodeTemperatureLoad = 15,
        ElementTemperaturelLoad = 16,
        ConstraintSet = 17,
        NodalContraint = 18,
        ConstraintGeometry = 19,
        ConstraintEquation = 20,
        Text = 21,
        View = 22,
        Group = 24,
        Variable = 27,
        OutputSet = 28,
        OutputDir = 29,
        OutputVector = 30,
        ListOutput = 31,
        BoundarySurface = 32,
        Layer = 33,
        Color = 40,
        OutputCoordinateSystem = 41,
        DesignOptimisation = 45,
        LoadDefinition = 46,
        ModelNotes = 54,
        Contact = 58,
        Analysis = 60,
        Reference = 68,
        DataSurface = 69,
        Connection = 71,
        ConnectionProperty = 72,
        ConstraintDefinition = 80,
        Layup = 81,
        LayupPly = 82,
        LayupGlobalPly = 83,
        BoltPreload = 84,
        TmgBco = 112,
        TmgControl = 113,
        TmgInterger = 114,
        TmgReal = 115,
        TmgOption = 116
    }

    /// <summary>
    /// Represents cartesian chart axes types.
    /// </summary>
    public enum Axis
    {
        /// <summary>
        /// X, Y and Z take the implicit values 0, 1 and 2, the same indices that Vector's indexer
        /// accepts.
        /// </summary>
        X,
        Y,
        Z
    }

    /// <summary>
    /// Represents picture coordinate plane
    /// </summary>
    public enum CoordinatePlane
    {
        /// <summary>
        /// Each name pairs the two axes that span the plane; the implicit values are 0, 1 and 2.
        /// </summary>
        Xy,
        Yz,
        Xz
    }
}

namespace Entities
{
    /// <summary>
    /// Represents Core plot type.
    /// </summary>
    public enum ThicknessPlotType
    {
        /// <summary>
        /// This enum lives in the Entities namespace, not ThicknessPlot, so code in ThicknessPlot
        /// must add a using directive or a qualified name to reach it.
        /// </summary>
        Thickness,
        Id,
        IdTitle,
        IdTitleThickness
    }
}
