/*
 * Kinds of selection list condition. None is -1, so AllMaterials is 0 and ConnectionsOnSelection
 * is 7; the type's default value is AllMaterials.
 */
namespace ModelInterface.SelectionListCondition
{
    /// <summary>
    /// Provides types of <see cref="ISelectionListCondition"/>.
    /// </summary>
    public enum SelectionListConditionType
    {
        None = -1,
        AllMaterials,
        AllProperties,
        Components,
        SelectionRule,
        BeamMembersOnSelection,
        WeldsOnSelection,
        SectionsOnSelection,
        ConnectionsOnSelection
    }
}
