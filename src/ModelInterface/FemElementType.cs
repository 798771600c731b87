namespace ModelInterface
{
    /// <summary>
    /// None is -1 and First is 0; Beam shares 0 with First and Other shares 17 with Last.
    /// </summary>
    public enum FemElementType
    {
        None = -1,
        First = 0,
        /// <summary>
        /// Plate/shell element type (formulation based on displasement field)
        /// </summary>
        Plate = 1,
        /// <summary>
        /// Solid element type (formulation based on displasement field)
        /// </summary>
        Solid = 2,
        /// <summary>
        /// Bar element type (formulation based on displasement field)
        /// </summary>
        Bar = 3,
        /// <summary>
        /// Rod element type (formulation based on displasement field)
        /// </summary>
        Rod = 4,
        /// <summary>
        /// Tube element type (formulation based on displasement field)
        /// </summary>
        Tube = 5,
        /// <summary>
        /// Spring dampener element type (formulation based on displasement field)
        /// </summary>
        SpringDumper = 6,
        /// <summary>
        /// Mass element type (formulation based on displasement field)
        /// </summary>
        Mass = 7,
        /// <summary>
        /// Membrane element type (formulation based on displasement field)
        /// </summary>
        Membrane = 8,
        /// <summary>
        /// PlaneStrain element type (formulation based on displasement field)
        /// </summary>
        PlaneStrain = 9,
        /// <summary>
        /// Bending element type (formulation based on displasement field)
        /// </summary>
        Bending = 11,
        /// <summary>
        /// Gap element type (formulation based on displasement field)
        /// </summary>
        Gap = 10,
        /// <summary>
        /// Rigid element type (formulation based on displasement field)
        /// </summary>
        Rigid = 12,
        /// <summary>
        /// CurvedTube element type
        /// </summary>
        CurvedTube = 13,
        /// <summary>
        /// CurvedBeam element type
        /// </summary>
        CurvedBeam = 14,
        /// <summary>
        /// Laminate element type
        /// </summary>
        Laminate = 15,
        /// <summary>
        /// Plot only element type
        /// </summary>
        Plot = 16,

        Beam = 0,
        Other = 17,
        Last = 17
    }
}
