/*
 * Holds two enums: the kinds of free edge, and what a thickness plot displays.
 */
namespace DALTEDOR.Model
{
    public enum FreeEdgeType
    {
        EdgeOfCoincidentNodes,
        EdgeWithHangingNodes,
        CoincidentNodes
    }

    public enum ThicknessPlotType
    {
        Thickness,
        Id,
        IdTitle,
        IdTitleThickness
    }

}
