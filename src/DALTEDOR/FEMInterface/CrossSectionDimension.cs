namespace DALTEDOR.FEMInterface
{
    /// <summary>
    /// Maps between label as it appears in the RCDB versus the label used in SkyCiv element dimension dictionary
    /// </summary>
    public class CrossSectionDimension
    {
        public string InternalLabel { get; set; }
        public string LibraryLabel { get; set; }
        public double Value { get; set; }
        /// <summary>
        /// Pairs one dimension value with its label under both naming schemes so lookups can go
        /// from either side; no validation is applied, and null labels are stored as given.
        /// </summary>
        public CrossSectionDimension(string internalLabel, string libraryLabel, double value)
        {
            InternalLabel = internalLabel;
            LibraryLabel = libraryLabel;
            Value = value;
        }
    }
}
