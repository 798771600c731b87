namespace ModelInterface
{
    /// <summary>
    /// Scope of what is copied to identical standards: the whole standard, or all or one item of a
    /// group.
    /// </summary>
    public enum CopyToIdenticalStandardOptions
    {
        /// <summary>
        /// Copy whole standard.
        /// </summary>
        FullStandard,

        /// <summary>
        /// All constants.
        /// </summary>
        FullConstant,

        /// <summary>
        /// A single constant.
        /// </summary>
        SingleConstant,

        /// <summary>
        /// All characteristic values.
        /// </summary>
        FullCharacteristic,

        /// <summary>
        /// A single characteristic value.
        /// </summary>
        SingleCharacteristic,

        /// <summary>
        /// All classification items.
        /// </summary>
        FullClassification,

        /// <summary>
        /// A single classification item.
        /// </summary>
        SingleClassification,

        /// <summary>
        /// Whole standard check table.
        /// </summary>
        FullStandardTable,

        /// <summary>
        /// A single standard check table.
        /// </summary>
        SingleStandardTable
    }
}
