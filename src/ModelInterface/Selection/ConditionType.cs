using System;
using ModelInterface.Selection.Enums;

namespace ModelInterface.Selection
{
    /// <summary>
    /// Item containing condition types.
    /// </summary>
    public enum ConditionType
    {
        /// <summary>
        /// No selection condition.
        /// </summary>
        None = -1,
        /// <summary>
        /// All selection condition.
        /// </summary>
        All,
        /// <summary>
        /// Inverts selection.
        /// </summary>
        Invert,
        /// <summary>
        /// Selection by materials.
        /// </summary>
        Materials,
        /// <summary>
        /// Selection by properties.
        /// </summary>
        Props,
        /// <summary>
        /// Selection by components.
        /// </summary>
        Components,
        /// <summary>
        /// Selection by groups.
        /// </summary>
        Groups,
        /// <summary>
        /// Selection by element types.
        /// </summary>
        ElementTypes,
        /// <summary>
        /// Selection by element shapes.
        /// </summary>
        ElementShapes,
        /// <summary>
        /// Selection by coordinates.
        /// </summary>
        Coordinates,
        /// <summary>
        /// Selection by elements.
        /// </summary>
        Elements,
        /// <summary>
        /// Selection by nodes.
        /// </summary>
        Nodes,
        /// <summary>
        /// Selection by attached entities.
        /// </summary>
        AddAttached,
        /// <summary>
        /// Selection by constraint. 
        /// </summary>
        Constraint,
        /// <summary>
        /// Selection by FEM loads. 
        /// </summary>
        FemLoad,
        /// <summary>
        /// Selection by properties shape.
        /// </summary>
        PropertyShapes,
        /// <summary>
        /// Selection by sections X. Obsolete.
        /// </summary>
        SectionsXObsolete,
        /// <summary>
        /// Selection by sections Y. Obsolete.
        /// </summary>
        SectionsYObsolete,
        /// <summary>
        /// Selection by sections Z. Obsolete.
        /// </summary>
        SectionsZObsolete,
        /// <summary>
        /// Selection by planes.
        /// </summary>
        Planes,
        /// <summary>
        /// Selection by sections custom. Obsolete.
        /// </summary>
        SectionsCustomObsolete,
        /// <summary>
        /// All welds condition type.
        /// </summary>
        AllWelds,
        /// <summary>
        /// All welds intersection condition type.
        /// </summary>
        AllWeldsIntersection,
        /// <summary>
        /// All welds without intersection condition type.
        /// </summary>
        AllWeldsWithoutIntersection,
        /// <summary>
        /// Selection of elements which have face nodes on edges of Thin Shells.
        /// </summary>
        OnTheEdge,
        /// <summary>
        /// All weld tips.
        /// </summary>
        AllWeldsTips,
        /// <summary>
        /// All welds exceptions and free edges condition type.
        /// </summary>
        AllWeldsExceptionsAndFreeEdges,
        /// <summary>
        /// All welds exceptions condition type.
        /// </summary>
        AllWeldsExceptions,
        /// <summary>
        /// All welds free edges condition type.
        /// </summary>
        AllWeldsFreeEdges,
        /// <summary>
        /// Selection by property type.
        /// </summary>
        PropertyType,
        /// <summary>
        /// Selection by groups.
        /// </summary>
        GroupsNew,
        /// <summary>
        /// Selection by condition of stiffeners.
        /// </summary>
        ConditionStiffeners,
        /// <summary>
        /// Selection by connected properties.
        /// </summary>
        ConnectedProperties,
        /// <summary>
        /// Selects all FEM loads for selected load group definitions.
        /// </summary>
        FemLoadDefinition,
        /// <summary>
        /// Selects all constraint for selected constraint group definitions.
        /// </summary>
        ConstraintDefinition,
        /// <summary>
        /// The four SubMemberLength members sit between ConstraintDefinition and BeamMembers. Each
        /// member takes its value from its position, because only None is given an explicit value
        /// (-1) and All starts at 0. Inserting or reordering any member shifts the values of all
        /// later members, which breaks any stored condition saved as an integer.
        /// </summary>
        SubMemberLengthY,
        SubMemberLengthZ,
        SubMemberLengthTorsional,
        SubMemberLengthCustom,
        /// <summary>
        /// Selects all beam members.
        /// </summary>
        BeamMembers,
        /// <summary>
        /// Marked obsolete but left in place, so that SelectedWelds and the members after it keep
        /// their values.
        /// </summary>
        WeldRuleObsolete,
        /// <summary>
        /// Welds on selection
        /// </summary>
        SelectedWelds,
        /// <summary>
        /// Joints on selection.
        /// </summary>
        Joints,
        /// <summary>
        /// Sections on selection.
        /// </summary>
        Sections,
        /// <summary>
        /// Add attached by all nodes for beams
        /// </summary>
        AddAttachedByAllNodes,
        /// <summary>
        /// Beam Sections on Selection
        /// </summary>
        BeamSections,
        /// <summary>
        /// Beam Sections between Selection
        /// </summary>
        BetweenSections,
        /// <summary>
        /// Select planes of Selection
        /// </summary>
        PlanesOfElements,
        /// <summary>
        /// Select welds by rule
        /// </summary>
        WeldsByRule,
        /// <summary>
        /// Select welds by type
        /// </summary>
        WeldsByType,
        /// <summary>
        /// Connections on selection.
        /// </summary>
        SelectedConnections,
        /// <summary>
        /// Selection by Text
        /// </summary>
        ConditionByText
    }
}
