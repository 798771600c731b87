namespace DALTEDOR.Model.FemLoads
{
    /// <summary>
    /// Border widths of a custom data cell for the load tables: 4 is a cell's plain default, 8 the
    /// emphasised line under a table's block (as the other load tables set it).
    /// </summary>
    public static class CustomDataCellBorderType
    {
        public const int Bold = 8;
    }

    /// <summary>
    /// The line style the snow table sets under its block: the emphasised width 8.
    /// </summary>
    public static class BorderLineStyle
    {
        public const int Custom = 8;
    }
}
