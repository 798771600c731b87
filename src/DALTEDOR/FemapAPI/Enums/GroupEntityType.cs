namespace DALTEDOR.FemapAPI.Enums
{
    /// <summary>
    /// Entity lists of a Femap group. The numbers are Femap's group list codes, which follow the
    /// entity data type numbers.
    /// </summary>
    public enum GroupEntityType
    {
        Point = 3,
        Curve = 4,
        Surface = 5,
        Solid = 6,
        Node = 7,
        Elem = 8,
        CoordinateSystem = 9,
        Material = 10,
        Prop = 11,
        Text = 21
    }
}
