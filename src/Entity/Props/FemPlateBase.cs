/*
 * Supplies shared behaviour for plate-like properties: point-of-interest counts by element
 * topology, and the mapping between stress directions and the four stress result slots. Three
 * static tables are indexed by the integer value of StressDirection and drive availability, slot
 * lookup and the reverse lookup.
 */
namespace Entity.Props;

using ModelInterface;
using ModelInterface.Property;
using DALTEDOR.Collections.Enums;

public abstract class FemPlateBase : FemProperty
{
    private const int PlateStressCount = 4;

    /// <summary>
    /// Entries 0, 1, 3 and 6 are true, matching the non-negative entries of PlateStressIndex.
    /// </summary>
    private static readonly bool[] PlateAvailable = { true, true, false, true, false, false, true };

    private static readonly int[] PlateStressDirection = { 0, 1, 3, 6, 7, 0, 0 };

    /// <summary>
    /// Example: direction 6 maps to slot 3, and PlateStressDirection[3] maps back to 6. Unavailable
    /// directions give -1. Direction values index these tables directly, so they must lie in 0 to
    /// 6.
    /// </summary>
    private static readonly int[] PlateStressIndex = { 0, 1, -1, 2, -1, -1, 3 };

    public override EntityType EntityType => EntityType.Plate;

    public override DaltedorElementTopology DaltedorTopology => DaltedorElementTopology.Plane;

    public override int MaxPointOfInterest => 8;

    public override int PointOfInterestCount(ElementTopology topology)
    {
        switch (topology)
        {
            case ElementTopology.TriPlate:
            case ElementTopology.TriPlate6:
                return 6;
            case ElementTopology.QuadPlate:
            case ElementTopology.QuadPlate8:
                return 8;
            default:
                return 0;
        }
    }

    public override int StressResultCount => PlateStressCount;

    public override int ConvetStressDirectionToIndex(StressDirection direction)
    {
        return PlateStressIndex[(int)direction];
    }

    public override bool IsStressAvaible(StressDirection direction)
    {
        return PlateAvailable[(int)direction];
    }

    public override StressDirection ConvertStressIndexToDirection(int index)
    {
        return (StressDirection)PlateStressDirection[index];
    }

    protected FemPlateBase(int id, string title, string description = "")
        : base(id, title, description)
    {
    }

    public override bool IsPointOfInterestExist(ElementTopology topology, int point)
    {
        // With MaxPointCount at 8, triangles drop points 7 and 3. Otherwise any point below 8 + 3
        // = 11 exists, so a quad's point 10 exists and point 11 does not.
        if ((topology == ElementTopology.TriPlate || topology == ElementTopology.TriPlate6) &&
            (point == MaxPointCount - 1 || point == MaxPointCount / 2 - 1))
        {
            return false;
        }

        return point < MaxPointCount + TotalPointCount;
    }
}
