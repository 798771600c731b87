namespace ThicknessPlot
{
    /// <summary>
    /// Set of topologies used in FEM database
    /// </summary>
    public enum ElementTopology : byte
    {
        /// <summary>
        /// Value 1 is unassigned, so casting 1 gives no named topology.
        /// </summary>
        Beam = 0,
        TriPlate = 2,
        TriPlate6 = 3,
        QuadPlate = 4,
        QuadPlate8 = 5,
        Tetra4 = 6,
        Weld = 7,
        Brick = 8,
        Point = 9,
        Tetra10 = 10,
        Weld15 = 11,
        Brick20 = 12,
        Rigid = 13,
        Piramid5 = 14,
        MultiList = 15,
        Contact = 16,
        WeldNew = 17
    }

    /// <summary>
    /// Set of types used in FEM database
    /// </summary>
    public enum ElementType
    {
        LRod = 1,
        LBar = 2,
        LTube = 3,
        LLink = 4,
        LBeam = 5,
        LSpring = 6,
        LDofSpring = 7,
        LCurvedBeam = 8,
        LGap = 9,
        PlotOnly = 10,
        LShear = 11,
        PShear = 12,
        LMembrane = 13,
        PMembrane = 14,
        LBending = 15,
        PBending = 16,
        LPlate = 17,
        PPlate = 18,
        LPlaneStrain = 19,
        PPlaneStrain = 20,
        LLaminate = 21,
        PLaminate = 22,
        LAxisymmetric = 23,
        PAxisymmetric = 24,
        LSolid = 25,
        PSolid = 26,
        LMass = 27,
        LMassMatrix = 28,
        LRigid = 29,
        LStiffnessMatrix = 30,
        LCurvedTube = 31,
        LPlotOnlyPlate = 32,
        LSlideLine = 33,
        LContact = 34,
        LAxisymmetricShell = 35,
        PAxisymmetricShell = 36,
        PBeam = 37,
        WeldFastener = 38
    }

    /// <summary>
    /// Represents material properties.
    /// </summary>
    public enum MaterialProp
    {
        /// <summary>
        /// First and Last bound the whole range, so loops from First to Last cover all properties.
        /// </summary>
        First = 0,
        YoungModulus = First,
        ShearModulus = 1,
        PoissonRatio = 2,
        Shear = 3,
        MassDensity = 4,

        /// <summary>
        /// Indices up to FemLast are FEM properties, and the DALTEDOR properties follow after it.
        /// </summary>
        FemLast = MassDensity,

        /// <summary>
        /// Example: DaltedorFirst is 5, so YieldStress is 6 and Last is 6.
        /// </summary>
        DaltedorFirst = MassDensity + 1,
        TensileStrength = DaltedorFirst,
        YieldStress = DaltedorFirst + 1,

        Last = YieldStress
    }

    /// <summary>
    /// Represents type of element topology in DALTEDOR.
    /// </summary>
    public enum DaltedorElementTopology
    {
        /// <summary>
        /// None is -1 so it stays outside the First..Last loop range.
        /// </summary>
        None = -1,
        First = 0,
        Line = First,
        Plane = 1,
        Volume = 2,
        Other = 3,
        Last = Other
    }

    /// <summary>
    /// Represents FEM element type.
    /// </summary>
    public enum FemElementType
    {
        /// <summary>
        /// 1D element type CBEAM.
        /// </summary>
        Beam = First,

        /// <summary>
        /// Abnormal value.
        /// </summary>
        None = -1,

        /// <summary>
        /// Beam shares value 0 with First, so it is the first type of the range.
        /// </summary>
        First = 0,

        Plate = First + 1,
        Solid = First + 2,
        Bar = First + 3,
        Rod = First + 4,
        Tube = First + 5,
        SpringDumper = First + 6,
        Mass = First + 7,
        Membrane = First + 8,
        PlaneStrain = First + 9,
        Gap = First + 10,
        Bending = First + 11,
        Rigid = First + 12,
        CurvedTube = First + 13,
        CurvedBeam = First + 14,
        Laminate = First + 15,
        Other = First + 16,
        /// <summary>
        /// Last equals Other, which is 16.
        /// </summary>
        Last = Other
    }
}
