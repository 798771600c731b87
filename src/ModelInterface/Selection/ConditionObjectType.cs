using System.ComponentModel;

namespace ModelInterface.Selection
{
    /// <summary>
    /// Defines model objects for conditions.
    /// </summary>
    public enum ConditionObjectType
    {
        /// <summary>
        /// Elements.
        /// </summary>
        [Description("Elements")]
        Elements,
        /// <summary>
        /// Materials.
        /// </summary>
        [Description("Materials")]
        Material,
        /// <summary>
        /// Properties.
        /// </summary>
        [Description("Properties")]
        Prop,
        /// <summary>
        /// Components.
        /// </summary>
        [Description("Components")]
        Component,
        /// <summary>
        /// Groups.
        /// </summary>
        Group,
        /// <summary>
        /// Element type.
        /// </summary>
        ElementType,
        /// <summary>
        /// Element topology.
        /// </summary>
        ElementTopology,
        /// <summary>
        /// Nodes.
        /// </summary>
        [Description("Nodes")]
        Nodes,
        /// <summary>
        /// Constraint.
        /// </summary>
        [Description("Constraint")]
        Constraint,
        /// <summary>
        /// FEM load.
        /// </summary>
        [Description("FEM Loads")]
        FemLoad,
        /// <summary>
        /// Property shape.
        /// </summary>
        PropertyShape,
        /// <summary>
        /// Sections X obsolete. In use
        /// </summary>
        SectionXObsolete,
        /// <summary>
        /// Sections Y obsolete. In use.
        /// </summary>
        SectionYObsolete,
        /// <summary>
        /// Sections Z obsolete. In use.
        /// </summary>
        SectionZObsolete,
        /// <summary>
        /// Sections custom obsolete. In use.
        /// </summary>
        SectionCustomObsolete,
        /// <summary>
        /// All welds.
        /// </summary>
        AllWelds,
        /// <summary>
        /// All welds intersection.
        /// </summary>
        AllWeldsintersection,
        /// <summary>
        /// All welds without intersection.
        /// </summary>
        AllWeldsWithoutIntersection,
        /// <summary>
        /// All weld tips.
        /// </summary>
        AllWeldsTips,
        /// <summary>
        /// All welds exceptions and free edges.
        /// </summary>
        AllWeldsExceptionsAndFreeEdges,
        /// <summary>
        /// All welds exceptions.
        /// </summary>
        AllWeldsExceptions,
        /// <summary>
        /// All welds free edges.
        /// </summary>
        AllWeldsFreeEdges,
        /// <summary>
        /// Beam Members
        /// </summary>
        [Description("Beam Members")]
        BeamMembers,
        /// <summary>
        /// Welds On Selection
        /// </summary>
        [Description("Welds")]
        SelectedWelds,
        /// <summary>
        /// Joints On Selection
        /// </summary>
        [Description("Joints")]
        Joints,
        /// <summary>
        /// Sections On Selection
        /// </summary>
        [Description("Sections")]
        Sections,
        /// <summary>
        /// Beam sections on selection
        /// </summary>
        [Description("Beam Sections")]
        BeamSections,
        /// <summary>
        /// Connections on selection.
        /// </summary>
        [Description("Connections")]
        SelectedConnections
    }
}
