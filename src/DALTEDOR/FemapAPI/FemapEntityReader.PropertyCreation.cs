/*
 * Builds typed property objects from the raw number arrays of a property record. Create switches
 * on the element type and either builds an object directly or hands off to a per-kind factory.
 * Each factory copies fixed indexes of props and flags into a parameters object, then wraps it in
 * the matching property class. Beam, bar and curved-beam cross sections are built by
 * FemShape.Create from the title, props, flags and outline. GetGroup resolves a group's title,
 * first from the group cache and otherwise from the live femap group object.
 */
namespace DALTEDOR.FemapAPI;

using femap;
using ModelInterface.Material;
using ModelInterface.Property;
using DALTEDOR.Collections.Collections.Entity;
using System;

using Node = ThicknessPlot.FemNode;
using Material = ThicknessPlot.FemMaterial;
using Property = Entity.Props.FemProperty;
using ModelInterface;
using DALTEDOR.FEMInterface;
using System.Text.RegularExpressions;
using Entity;

public partial class FemapEntityReader : FemapBase
{
    /// <summary>
    /// Both element-type variants of the same kind share one branch. No array lengths are checked:
    /// each branch assumes props and flags reach its highest index, for example props[43] for links
    /// and props[47] for springs, and a shorter array throws IndexOutOfRangeException. layupId is
    /// read only by the laminate branch, and cs only by the gap, mass matrix, spring and stiffness
    /// matrix branches.
    /// </summary>
    private static IProperty Create(
        int id,
        ElementType type,
        string title,
        double[] props,
        int[] flags,
        double[] outline,
        int layupId,
        int cs,
        string description = ""
    )
    {
        switch (type)
        {
            case ElementType.LBeam:
            case ElementType.PBeam:
                return CreateBeamProperty(id, title, props, flags, outline, description);
            case ElementType.LBar:
                return CreateBarProperty(id, title, props, flags, outline, description);
            case ElementType.LRod:
                return CreateRodProperty(id, title, props, flags, description);
            case ElementType.LPlate:
            case ElementType.PPlate:
                return CreatePlateProperty(id, title, props, flags);
            case ElementType.LSolid:
            case ElementType.PSolid:
                return new Entity.Props.FemSolid(id, title, description);
            case ElementType.LBending:
            case ElementType.PBending:
                return CreateBendingProperty(id, title, props, description);
            case ElementType.LMembrane:
            case ElementType.PMembrane:
                return CreateMembraneProperty(id, title, props, description);
            case ElementType.LShear:
            case ElementType.PShear:
                return CreateShearProperty(id, title, props, description);
            case ElementType.LPlaneStrain:
            case ElementType.PPlaneStrain:
                return CreatePlaneStraintPropeerty(id, title, props, description);
            case ElementType.LLaminate:
            case ElementType.PLaminate:
                return CreateLaminateProperty(id, title, props, layupId, description);
            case ElementType.LTube:
                return CreateTubeProperty(id, title, props, flags, description);
            case ElementType.LMass:
                return CreateMassProperty(id, title, props, description);
            case ElementType.LRigid:
                return new Entity.Props.FemRigid(id, title, description);
            case ElementType.LAxisymmetric:
            case ElementType.PAxisymmetric:
                return new Entity.Props.FemAxisymmetric(id, title, description);
            case ElementType.LAxisymmetricShell:
            case ElementType.PAxisymmetricShell:
                // Only the first props value is read here, and it goes straight into the
                // constructor.
                return new Entity.Props.FemAxisymmetricShell(id, title, props[0], description);
            case ElementType.LCurvedBeam:
                // A curved beam gets a single shape, built with the same last argument (true) as
                // ShapeA in the bar and beam factories. Its bend radius comes from props[17], the
                // same index the curved tube uses.
                var curvedBeam = new Entity.Props.FemCurvedBeamParameters()
                {
                    ShapeA = Entity.Shapes.FemShape.Create(title, props, flags, outline, true),
                    BendRadius = props[17]
                };
                return new Entity.Props.FemCurvedBeam(id, title, curvedBeam, description);
            case ElementType.LCurvedTube:
                return CreateCurvedTubeProperty(id, title, props, description);
            case ElementType.LDofSpring:
                // The end connections are plain casts of flags[2] and flags[3], so an integer with
                // no named DofEndConnect member still casts without error. The four dependence
                // values are stored as doubles in props[20..23]. Convert.ToInt32 rounds them to
                // the nearest integer, with ties going to the even one, and throws
                // OverflowException outside the int range.
                var dofSpringDropertyProps = new Entity.Props.FemDofSpringParameters()
                {
                    EndA = (Entity.Props.DofEndConnect)flags[2],
                    EndB = (Entity.Props.DofEndConnect)flags[3],
                    Stiffness = props[0],
                    StiffnessCoefficient = props[2],
                    Damping = props[1],
                    DampingForceVsFrequency = Convert.ToInt32(props[23]),
                    StiffnessDampingVsFrequency = Convert.ToInt32(props[21]),
                    StiffnessForceVsDisplacement = Convert.ToInt32(props[22]),
                    StiffnessForceVsFrequency = Convert.ToInt32(props[20])
                };
                return new Entity.Props.FemDofSpring(id, title, dofSpringDropertyProps, description);
            case ElementType.LGap:
                // IsAdaptive and MaxPenetration both come from props[11]. A value of 0.05 gives
                // IsAdaptive true and MaxPenetration 0.05, while zero or a negative value gives
                // false. HasCsys is true for any nonzero flags[0].
                var gapProps = new Entity.Props.FemGapParameters()
                {
                    InitalGap = props[0],
                    CompressionStiffness = props[1],
                    TensionStiffness = props[2],
                    TransverseStiffness = props[3],
                    YFrictionCoefficient = props[4],
                    ZFrictionCoefficient = props[5],
                    PreloadForce = props[6],
                    NormalX = props[7],
                    NormalY = props[8],
                    NormalZ = props[9],
                    WidthOrArea = props[10],
                    IsAdaptive = props[11] > 0.0,
                    MaxPenetration = props[11],
                    MaxAbjustmentRatio = props[12],
                    MinPenetrationRatio = props[13],
                    HasCsys = Convert.ToBoolean(flags[0]),
                    Csys = cs
                };
                return new Entity.Props.FemGap(id, title, gapProps, description);
            case ElementType.PlotOnly:
                return new Entity.Props.FemLinePlotOnly(id, title, description);
            case ElementType.LPlotOnlyPlate:
                return new Entity.Props.FemPlanePlotOnly(id, title, description);
            case ElementType.LLink:
                // The link type is decoded from props[15]. The structural values for end A come
                // from props[0..5] and for end B from props[6..11]. The thermal groups start at
                // props[20], [30], [35] and [40]. ConductionIsBulk is true when props[20] is below
                // 0.5, so 0 gives true and 1 gives false.
                var constraintLinkProps = new Entity.Props.FemLinkParameters()
                {
                    Type = Entity.Props.FemLinkParameters.GetLinkTypeFromFemap(props[15]),
                    StructuralAx = props[0],
                    StructuralAy = props[1],
                    StructuralAz = props[2],
                    StructuralArx = props[3],
                    StructuralAry = props[4],
                    StructuralArz = props[5],
                    StructuralBx = props[6],
                    StructuralBy = props[7],
                    StructuralBz = props[8],
                    StructuralBrx = props[9],
                    StructuralBry = props[10],
                    StructuralBrz = props[11],
                    ConductionIsBulk = props[20] < 0.5,
                    ConductionBulk = props[21],
                    ConductionArea = props[22],
                    ConductionLength = props[23],
                    ConductionCondactivity = props[24],
                    ConductionDirection = props[25],
                    ConvectionArea = props[30],
                    ConvectionCoef = props[31],
                    AdvectionMassFlowRate = props[35],
                    AdvectionSpecificHeat = props[36],
                    AdvectionDirection = props[37],
                    RadiationViewFactor = props[40],
                    RadiationVfFunction = props[41],
                    RadiationArea = props[42],
                    RadiationEmissivity = props[43]
                };
                return new Entity.Props.FemLink(id, title, constraintLinkProps, description);
            case ElementType.LMassMatrix:
                // Each row starts at props[7r] for zero-based row r, which is the diagonal slot of
                // a 6-by-6 row-major layout (6r + r). Each row then takes the entries from there
                // to the row's end, so Row1 gets 6 values and Row6 gets 1. For example, Row3
                // starts at props[14], which is row 2, column 2. Entries below the diagonal are
                // never read. The matrix type is fixed to Mass here.
                var massPropertyProp = new Entity.Props.FemMatrixParameters()
                {
                    MatrixType = Entity.Props.FemMatrixType.Mass,
                    Csys = cs
                };
                massPropertyProp.Row1[0] = props[0];
                massPropertyProp.Row1[1] = props[1];
                massPropertyProp.Row1[2] = props[2];
                massPropertyProp.Row1[3] = props[3];
                massPropertyProp.Row1[4] = props[4];
                massPropertyProp.Row1[5] = props[5];

                massPropertyProp.Row2[0] = props[7];
                massPropertyProp.Row2[1] = props[8];
                massPropertyProp.Row2[2] = props[9];
                massPropertyProp.Row2[3] = props[10];
                massPropertyProp.Row2[4] = props[11];

                massPropertyProp.Row3[0] = props[14];
                massPropertyProp.Row3[1] = props[15];
                massPropertyProp.Row3[2] = props[16];
                massPropertyProp.Row3[3] = props[17];

                massPropertyProp.Row4[0] = props[21];
                massPropertyProp.Row4[1] = props[22];
                massPropertyProp.Row4[2] = props[23];

                massPropertyProp.Row5[0] = props[28];
                massPropertyProp.Row5[1] = props[29];

                massPropertyProp.Row6[0] = props[35];

                return new Entity.Props.FemMassMatrix(id, title, massPropertyProp, description);
            case ElementType.LSlideLine:
                return new Entity.Props.FemSlideLine(id, title, description);
            case ElementType.LSpring:
                // The single test flags[3] == 1 sets both fields: a value of 1 gives Cbush with
                // Axial, and any other value gives Other with Torsional.
                var springDamperProps = new Entity.Props.SpringDataParameters
                {
                    Stiffness = props[0],
                    Damping = props[1],
                    Type = flags[3] == 1 ? Entity.Props.SpringDamperType.Cbush : Entity.Props.SpringDamperType.Other,
                    Direction = flags[3] == 1 ? Entity.Props.SpringDamperDirection.Axial : Entity.Props.SpringDamperDirection.Torsional,
                    CBushSpringDampLoc = props[3],
                    CBushOrientactionCsys = cs
                };

                // The 2-by-2 recovery table is filled row by row from props[4..7].
                springDamperProps.CBashStressStrainRecovery[0, 0] = props[4];
                springDamperProps.CBashStressStrainRecovery[0, 1] = props[5];
                springDamperProps.CBashStressStrainRecovery[1, 0] = props[6];
                springDamperProps.CBashStressStrainRecovery[1, 1] = props[7];

                // Row i of the 6-by-3 DOF table (i from 0 to 5) takes props[36+i], props[42+i] and
                // props[10+i]. For example, row 2 reads props[38], props[44] and props[12].
                springDamperProps.CBashDofs[0, 0] = props[36];
                springDamperProps.CBashDofs[0, 1] = props[42];
                springDamperProps.CBashDofs[0, 2] = props[10];

                springDamperProps.CBashDofs[1, 0] = props[37];
                springDamperProps.CBashDofs[1, 1] = props[43];
                springDamperProps.CBashDofs[1, 2] = props[11];

                springDamperProps.CBashDofs[2, 0] = props[38];
                springDamperProps.CBashDofs[2, 1] = props[44];
                springDamperProps.CBashDofs[2, 2] = props[12];

                springDamperProps.CBashDofs[3, 0] = props[39];
                springDamperProps.CBashDofs[3, 1] = props[45];
                springDamperProps.CBashDofs[3, 2] = props[13];

                springDamperProps.CBashDofs[4, 0] = props[40];
                springDamperProps.CBashDofs[4, 1] = props[46];
                springDamperProps.CBashDofs[4, 2] = props[14];

                springDamperProps.CBashDofs[5, 0] = props[41];
                springDamperProps.CBashDofs[5, 1] = props[47];
                springDamperProps.CBashDofs[5, 2] = props[15];

                return new Entity.Props.FemSpringDamper(id, title, springDamperProps, description);
            case ElementType.LStiffnessMatrix:
                // Uses the same row layout as the mass-matrix branch, but the matrix type is
                // decoded from flags[0] rather than fixed.
                var stiff = new Entity.Props.FemMatrixParameters()
                {
                    MatrixType = Entity.Props.FemMatrixParameters.GetMatrixTypeFromFemap(flags[0]),
                    Csys = cs
                };

                stiff.Row1[0] = props[0];
                stiff.Row1[1] = props[1];
                stiff.Row1[2] = props[2];
                stiff.Row1[3] = props[3];
                stiff.Row1[4] = props[4];
                stiff.Row1[5] = props[5];

                stiff.Row2[0] = props[7];
                stiff.Row2[1] = props[8];
                stiff.Row2[2] = props[9];
                stiff.Row2[3] = props[10];
                stiff.Row2[4] = props[11];

                stiff.Row3[0] = props[14];
                stiff.Row3[1] = props[15];
                stiff.Row3[2] = props[16];
                stiff.Row3[3] = props[17];

                stiff.Row4[0] = props[21];
                stiff.Row4[1] = props[22];
                stiff.Row4[2] = props[23];

                stiff.Row5[0] = props[28];
                stiff.Row5[1] = props[29];

                stiff.Row6[0] = props[35];
                return new Entity.Props.FemStiffnessMatrix(id, title, stiff, description);
            case ElementType.WeldFastener:
                return new Entity.Props.FemWeldFastener(id, title, description);
            // Any element type without its own branch keeps its id, title and description, but
            // none of its props or flags are read.
            default:
                return new Entity.Props.FemProperty(id, title, description);
        }
    }

    /// <summary>
    /// End A's shape is always built with true as the last argument. End B gets true only when
    /// flags[3] is 0, so both ends are built with the same arguments only in that case. The beam
    /// factory makes the same choice from flags[0].
    /// </summary>
    private static IProperty CreateBarProperty(
        int id,
        string title,
        double[] props,
        int[] flags,
        double[] outline,
        string description
    )
    {
        var barProps = new Entity.Props.FemBeamBaseParameters()
        {
            ShapeA = Entity.Shapes.FemShape.Create(title, props, flags, outline, true),
            ShapeB = Entity.Shapes.FemShape.Create(title, props, flags, outline, flags[3] == 0)
        };
        return new Entity.Props.FemBar(id, title, barProps, description);
    }

    /// <summary>
    /// Matches the bar factory, except that end B's last argument is flags[0] == 0 rather than
    /// flags[3] == 0.
    /// </summary>
    private static IProperty CreateBeamProperty(
        int id,
        string title,
        double[] props,
        int[] flags,
        double[] outline,
        string description
    )
    {
        var beamProps = new Entity.Props.FemBeamBaseParameters()
        {
            ShapeA = Entity.Shapes.FemShape.Create(title, props, flags, outline, true),
            ShapeB = Entity.Shapes.FemShape.Create(title, props, flags, outline, flags[0] == 0)
        };

        return new Entity.Props.FemBeam(id, title, beamProps, description);
    }

    /// <summary>
    /// The outer diameter comes from props[0] and the inner diameter from props[1], the same
    /// indexes the straight tube uses. Non-structural mass is at props[7], as in most factories
    /// here.
    /// </summary>
    private static IProperty CreateCurvedTubeProperty(
        int id,
        string title,
        double[] props,
        string description
    )
    {
        var tubeProps = new Entity.Props.CurvedTubeParameters()
        {
            OuterDiametr = props[0],
            InnerDiameter = props[1],
            NonStructuralMass = props[7],
            BendRadius = props[17]
        };

        return new Entity.Props.FemCurvedTube(id, title, tubeProps, description);
    }

    /// <summary>
    /// The indexes are not in field order. The masses are at 7, 11 and 12, the inertias fill 1..6
    /// with Izx at 4 between Iyy and Iyz, and the node offsets are at 8..10. Check each index
    /// individually when editing.
    /// </summary>
    private static IProperty CreateMassProperty(
        int id,
        string title,
        double[] props,
        string description
    )
    {
        var massProps = new Entity.Props.FemMassParameters()
        {
            Mx = props[7],
            My = props[11],
            Mz = props[12],
            Ixx = props[1],
            Ixy = props[2],
            Iyy = props[3],
            Iyz = props[5],
            Izz = props[6],
            Izx = props[4],
            NodeOffsetX = props[8],
            NodeOffsetY = props[9],
            NodeOffsetZ = props[10],
            DiameterEffective = props[19]
        };

        return new Entity.Props.FemMass(id, title, massProps, description);
    }

    /// <summary>
    /// Only props[0..4] are read. The layer data is referred to through the separate layupId
    /// argument rather than through props.
    /// </summary>
    private static IProperty CreateLaminateProperty(int id, string title, double[] props, int layupId, string description)
    {
        var laminateProps = new Entity.Props.FemLaminateParameters()
        {
            BottomFiber = props[0],
            NonstructuralMassArea = props[1],
            ShearBond = props[2],
            TempRef = props[3],
            DampingValue = props[4],
            LayupId = layupId
        };

        return new Entity.Props.FemLaminate(id, title, laminateProps, description);
    }

    /// <summary>
    /// Convert.ToBoolean turns any nonzero flag into true, so flags[0] = 2 still marks the tube as
    /// a pipe.
    /// </summary>
    private static IProperty CreateTubeProperty(
        int id, string title, double[] props, int[] flags, string description)
    {
        var tubeProps = new Entity.Props.FemTubeParameters()
        {
            InnerD = props[1],
            OuterD = props[0],
            NonStructuralMass = props[7],
            InternalPressure = props[8],
            Pipe = Convert.ToBoolean(flags[0]),
            ClosedEnds = Convert.ToBoolean(flags[1])
        };

        return new Entity.Props.FemTube(id, title, tubeProps, description);
    }

    /// <summary>
    /// The thickness is at props[0] and the four effectiveness factors at props[8..11], with
    /// props[1..6] not read.
    /// </summary>
    private static IProperty CreateShearProperty(
        int id, string title, double[] props, string description)
    {
        var shearProps = new Entity.Props.FemShearParameters()
        {
            Thicknesses = props[0],
            NonstructuralMassArea = props[7],
            EffectivenessFactor1 = props[8],
            EffectivenessFactor2 = props[9],
            EffectivenessFactor3 = props[10],
            EffectivenessFactor4 = props[11]
        };

        return new Entity.Props.FemShear(id, title, shearProps, description);
    }

    /// <summary>
    /// Only the thickness at props[0] and the mass per area at props[7] are taken.
    /// </summary>
    private static IProperty CreateMembraneProperty(
        int id, string title, double[] props, string description)
    {
        var membranProps = new Entity.Props.FemMembraneParameters()
        {
            Thicknesses = props[0],
            NonstructuralMassArea = props[7]
        };

        return new Entity.Props.FemMembrane(id, title, membranProps, description);
    }

    /// <summary>
    /// Uses the same fiber indexes (8 and 9) as the plate and plane-strain factories, plus the
    /// bending value at props[10].
    /// </summary>
    private static IProperty CreateBendingProperty(
        int id, string title, double[] props, string description)
    {
        var bendingProps = new Entity.Props.FemBendingParameters()
        {
            T1 = props[0],
            NonStructuralMassArea = props[7],
            TopFiber = props[8],
            BottomFiber = props[9],
            BendStiffness = props[10]
        };

        return new Entity.Props.FemBending(id, title, bendingProps, description);
    }

    /// <summary>
    /// The area moment of inertia comes from props[1], the torsional value from props[4] and the
    /// perimeter from props[19], out of field order. Both switches treat any nonzero flag as true.
    /// </summary>
    private static IProperty CreateRodProperty(
        int id, string title, double[] props, int[] flags, string description)
    {
        var rodProps = new Entity.Props.FemRodParameters()
        {
            Area = props[0],
            Tortional = props[4],
            Perimetr = props[19],
            CoeffForTorsionalStress = props[5],
            NonStructuralMass = props[7],
            InitialTension = props[8],
            InitialSlack = props[9],
            AllowableTensileStress = props[10],
            AreaMomentOfInertia = props[1],
            Cable = Convert.ToBoolean(flags[0]),
            CompressOnlyGap = Convert.ToBoolean(flags[1])
        };

        return new Entity.Props.FemRod(id, title, rodProps, description);
    }

    /// <summary>
    /// Reads the same indexes as the plate's T1, mass and fibers (0, 7, 8, 9), with no bending
    /// value.
    /// </summary>
    private static IProperty CreatePlaneStraintPropeerty(
        int id, string title, double[] props, string description)
    {
        var plateStrainProps = new Entity.Props.FemPlateStrainParameters()
        {
            T1 = props[0],
            NonStructuralMass = props[7],
            TopFiber = props[8],
            BottomFiber = props[9]
        };

        return new Entity.Props.FemPlaneStrain(id, title, plateStrainProps, description);
    }

    /// <summary>
    /// There is no description parameter, so FemPlate is built from id, title and parameters only.
    /// The thicknesses come from props[0..3], and the fiber switches from flags[0] and flags[1],
    /// where any nonzero value counts as true.
    /// </summary>
    private static IProperty CreatePlateProperty(int id, string title, double[] props, int[] flags)
    {
        var plateProps = new Entity.Props.FemPlateParameters()
        {
            T1 = props[0],
            T2 = props[1],
            T3 = props[2],
            T4 = props[3],
            NonStructuralMass = props[7],
            TopFiber = props[8],
            BottomFiber = props[9],
            BendStiffness = props[10],
            Tshear = props[11],
            IsTopFiber = Convert.ToBoolean(flags[0]),
            IsBottomFiber = Convert.ToBoolean(flags[1])
        };

        return new Entity.Props.FemPlate(id, title, plateProps);
    }

    /// <summary>
    /// group must be non-null, since its Id is read first. The cache answers only when
    /// IsGroupsCached is set and the id is present, returning a new pair with the cached title.
    /// </summary>
    public IEntityIdTitle GetGroup(IEntityIdTitle group)
    {
        if (this.IsGroupsCached && this.GroupsCache.ContainsKey(group.Id))
        {
            return new EntityIdTitle(group.Id, this.GroupsCache[group.Id]);
        }

        femap.Group rec = this._femap.feGroup;
        // Get must run before title is read, because it loads the record into rec. A missing group
        // makes the method return null rather than throw.
        if (rec.Exist(group.Id) == zReturnCode.FE_OK)
        {
            rec.Get(group.Id);
            var res = new EntityIdTitle(group.Id, rec.title);
            return res;
        }
        return null;
    }
}
