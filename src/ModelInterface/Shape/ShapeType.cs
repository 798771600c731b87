using System.ComponentModel;

namespace ModelInterface.Shape
{
    /// <summary>
    /// Item containing different cross section profiles.
    /// </summary>
    public enum ShapeType
    {
        /// <summary>
        /// None.
        /// </summary>
        [Description("None")]
        None = 0,
        /// <summary>
        /// Rectangular Bar Section.
        /// </summary>
        [Description("Rectangular Bar Section")]
        RectangularBarSection = 1,
        /// <summary>
        /// Rectangular Tube Section.
        /// </summary>
        [Description("Rectangular Tube Section")]
        RectangularTubeSection = 2,
        /// <summary>
        /// Trapezoidal Bar Section.
        /// </summary>
        [Description("Trapezoidal Bar Section")]
        TrapezoidalBarSection = 3,
        /// <summary>
        /// Trapezoidal Tube Section.
        /// </summary>
        [Description("Trapezoidal Tube Section")]
        TrapezoidalTubeSection = 4,
        /// <summary>
        /// Circular Bar Section.
        /// </summary>
        [Description("Circular Bar Section")]
        CircularBarSection = 5,
        /// <summary>
        /// Circular Tube Section.
        /// </summary>
        [Description("Circular Tube Section")]
        CircularTubeSection = 6,
        /// <summary>
        /// HexBar Section.
        /// </summary>
        [Description("HexBar Section")]
        HexBarSection = 7,
        /// <summary>
        /// Hex Tube Section.
        /// </summary>
        [Description("Hex Tube Section")]
        HexTubeSection = 8,

        /// <summary>
        /// Section profile containing flanges and web with rotational symmetry at 180 degrees around Y axis.
        /// </summary>
        [Description("I-Shape")]
        Ishape = 9,
        /// <summary>
        /// Section profile containing flanges and web with rotational symmetry at 360 degrees.
        /// </summary>
        [Description("Channel Section")]
        ChannelSection = 10,
        /// <summary>
        /// Section profile containing perpendicular flanges.
        /// </summary>
        [Description("Angle Section")]
        AngleSection = 11,
        /// <summary>
        /// Section profile containing one flanges and one web and with partial rotational symmetry at 180 degrees.
        /// </summary>
        [Description("T-Shape")]
        Tshape = 12,
        /// <summary>
        /// Z Section.
        /// </summary>
        [Description("Z-Section")]
        ZSection = 13,
        /// <summary>
        /// Hat Section.
        /// </summary>
        [Description("Hat Section")]
        HatSection = 14,


        /// <summary>
        /// Unknown section.
        /// </summary>
        [Description("Section Unknown")]
        SectionUnknown = 15,

        /// <summary>
        /// Nastran Rod Section
        /// </summary>
        [Description("Nastran Rod Section")]
        NastranRodSection = 16,

        /// <summary>
        /// Nastran Tube Section
        /// </summary>
        [Description("Nastran Tube Section")]
        NastranTubeSection = 17,

        /// <summary>
        /// Nastran L-Section
        /// </summary>
        [Description("Nastran L-Section")]
        NastranLSection = 18,

        /// <summary>
        /// Nastran I-Section
        /// </summary>
        [Description("Nastran I-Section")]
        NastranISection = 19,

        /// <summary>
        /// Nastran Chan Section
        /// </summary>
        [Description("Nastran Chan Section")]
        NastranChanSection = 20,

        /// <summary>
        /// Nastran T-Section
        /// </summary>
        [Description("Nastran T-Section")]
        NastranTSection = 21,

        /// <summary>
        /// Nastran Box Section.
        /// </summary>
        [Description("Nastran Box Section")]
        NastranBoxSection = 22,

        /// <summary>
        /// Nastran Bar Section.
        /// </summary>
        [Description("Nastran Bar Section")]
        NastranBarSection = 23,

        /// <summary>
        /// Nastran Cross Section.
        /// </summary>
        [Description("Nastran Cross Section")]
        NastranCrossSection = 24,

        /// <summary>
        /// Nastran H-Section.
        /// </summary>
        [Description("Nastran H-Section")]
        NastranHSection = 25,

        /// <summary>
        /// Nastran T1 Section.
        /// </summary>
        [Description("Nastran T1 Section")]
        NastranT1Section = 26,

        /// <summary>
        /// Nastran I1 Section.
        /// </summary>
        [Description("Nastran I1 Section")]
        NastranI1Section = 27,

        /// <summary>
        /// Nastran Chan1 Section.
        /// </summary>
        [Description("Nastran Chan1 Section")]
        NastranChan1Section = 28,

        /// <summary>
        /// Nastran Z-Section.
        /// </summary>
        [Description("Nastran Z-Section")]
        NastranZSection = 29,

        /// <summary>
        /// Nastran Chan2 Section.
        /// </summary>
        [Description("Nastran Chan2 Section")]
        NastranChan2Section = 30,

        /// <summary>
        /// Nastran T2 Section.
        /// </summary>
        [Description("Nastran T2 Section")]
        NastranT2Section = 31,

        /// <summary>
        /// Nastran Box1 Section
        /// </summary>
        [Description("Nastran Box1 Section")]
        NastranBox1Section = 32,

        /// <summary>
        /// Nastran Hexa Section
        /// </summary>
        [Description("Nastran Hexa Section")]
        NastranHexaSection = 33,

        /// <summary>
        /// Nastran Hat Section.
        /// </summary>
        [Description("Nastran Hat Section")]
        NastranHatSection = 34,

        /// <summary>
        /// Nastran Hat1 Section.
        /// </summary>
        [Description("Nastran Hat1 Section")]
        NastranHat1Section = 35,

        #region DALTEDOR Stiffened Section
        /// <summary>
        /// Values 36 to 39 are left unused, and the stiffened sections start at 40.
        /// </summary>
        [Description("DALTEDOR Box With Hook Stiffeners")]
        DaltedorBoxWithHookStiffeners= 40,

        [Description("DALTEDOR Box With 2 Rails")]
        DaltedorBoxWith2Rails = 41,

        [Description("DALTEDOR Box With Stiffeners")]
        DaltedorBoxWithStiffeners = 42,

        [Description("DALTEDOR Box Angle Stiffeners")]
        DaltedorBoxAngleStiffeners = 43,

        [Description("DALTEDOR Box Part Angle Stiffeners")]
        DaltedorBoxPartAngleStiffeners = 44,
        #endregion

        /// <summary>
        /// Ansys Hat Section.
        /// </summary>
        [Description("Ansys Hat Section")]
        AnsysHatSection = 45,

        /// <summary>
        /// Comes after the Ansys value 45, so it is placed outside the region.
        /// </summary>
        [Description("DALTEDOR Box With Stiffeners With Towers")]
        DaltedorBoxWithStiffenersWithTowers = 46,

        /// <summary>
        /// The last two box values continue the numbering at 47 and 48.
        /// </summary>
        [Description("Box Rail 4 Bottom Stiffener")]
        BoxRail4BottomStiffener = 47,

        [Description("Box Rail 9 Bottom Stiffener")]
        BoxRail9BottomStiffener = 48
    }
}
