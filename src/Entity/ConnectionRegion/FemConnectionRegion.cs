/*
 * Models a finite-element connection region whose meaningful settings depend on RegionType:
 * nonstructural mass, bolt, rotor, contact, fluid, or other kinds. FieldsNames and GetFields build
 * parallel label and value lists for display. Both switch on Type and test the same flags, so each
 * label lines up with its value at the same index. MeshType derives from Type and OutputType
 * whether the region is element-based or node-based. NonStructuralMass stores total mass and area
 * and derives mass per area from them.
 */
using System;
using ModelInterface.Model;
using ModelInterface.Unit_System;
using System.Collections.Generic;
using ModelInterface;

namespace Entity.ConnectionRegion
{
    public class FemConnectionRegion : DALTEDOR.Collections.Collections.Entity.EntityIdTitle, IFemConnectionRegion
    {
        public FemConnectionRegion(int id, string title) : base(id, title)
        {
            // Created here so GetFields can read Nsm.Type and Nsm.Mass without a null check,
            // unless a caller later assigns null.
            Nsm = new NonStructuralMass();
        }
        public RegionType Type { get; set; }
        public double Offset { get; set; }
        public int ReferenceNodeId { get; set; }
        public int CoordinateSystem { get; set; }
        public double[] BoundsBox { get; set; }

        /// <summary>
        /// Rotor and Bolt regions are element-based, and so are Contact regions whose OutputType is
        /// Node or Element. Every other combination, including Contact with any other output type,
        /// is node-based.
        /// </summary>
        public MeshType MeshType => Type == RegionType.Rotor || Type == RegionType.Bolt ||
               (Type == RegionType.Contact && (OutputType == ConnectionOutputType.Node ||
               OutputType == ConnectionOutputType.Element)) ? MeshType.Element: MeshType.Node;

        public bool Rigid { get; set; }

        public NonStructuralMass Nsm { get; set; }

        /// <summary>
        /// Labels are rebuilt on every read. Their order and optional entries must match GetFields
        /// for the same state. For example, a Contact with Rigid false gives Type, Output Type,
        /// Rigid, Offset Distance, and Rigid true inserts Reference Node Id before the offset.
        /// </summary>
        public IList<string> FieldsNames
        {
            get
            {
                switch (Type)
                {
                    case RegionType.NonstructuralMass:
                        return new List<string> { "Region Type", "Type", "Nonstructural Mass"};
                    case RegionType.Bolt:
                        var l1 = new List<string> { "Type", "Bolt Type" };
                        if (BoltType == BoltType.Solid)
                            l1.Add("Bolt Direction");
                        return l1;
                    case RegionType.Rotor:
                        // Returned as a fixed-size array, so unlike the List branches, calling Add
                        // on the result throws.
                        return new[]
                        {
                            "Type",
                            "Frequency for Overall Damping (W3)",
                            "Frequency for Material Damping (W4)",
                            "ID of Load Set containing Rotational body loads to be applied"
                        };
                    case RegionType.Contact:
                        var l = new List<string> { "Type", "Output Type", "Rigid" };
                        if (Rigid)
                            l.Add("Reference Node Id");
                        l.Add("Offset Distance");
                        return l;
                    case RegionType.Fluid:
                        var l2 = new List<string> { "Type", "Density" };
                        if (FluidZFreeOn)
                            l2.Add("Fluid Free Z");
                        l2.Add("Characteristic Length");
                        l2.Add("Exact Integration Factor");
                        l2.Add("XZ Plane");
                        l2.Add("YZ Plane");
                        return l2;
                    default:
                        return new[] { "Type", "Rigid", "Ref Node Id", "Coordinate System", "Offset", "Nonstructural Mass Type", "Nonstructural Mass" };
                }  
            }
        }

        /// <summary>
        /// Returns display values in the same order as FieldsNames for the current state.
        /// unitSystem is read only in the nonstructural mass branch, where it supplies unit
        /// descriptions.
        /// </summary>
        public IList<string> GetFields(IUnitConverterSystem unitSystem)
        {
            switch (Type)
            {
                case RegionType.NonstructuralMass:
                    var l0 = new List<string> { "Nonstructural Mass Region" };
                    switch (Nsm.Type)
                    {
                        case NonStructuralMassType.MassPerLength:
                            l0.Add("Mass Per Length");
                            break;
                        case NonStructuralMassType.MassPerArea:
                            l0.Add("Mass Per Area");
                            break;
                        case NonStructuralMassType.TotalMasOnLength:
                            l0.Add("Total Mas On Length");
                            break;
                        case NonStructuralMassType.TotalMassOnArea:
                            l0.Add("Total Mass On Area");
                            break;
                        default:
                            // An Nsm.Type outside the four listed values throws here. FieldsNames
                            // has no matching check.
                            throw new System.ArgumentOutOfRangeException();
                    }
                    // Values are shown with one decimal. For TotalMass 12 and Area 4, this shows
                    // 12.0 and 4.0 with their units and 3.0 for the derived Mass.
                    l0.Add($"{Nsm.TotalMass:F1} {unitSystem.WeightDescription}, {Nsm.Area:F1} {unitSystem.AreaDescription}, {Nsm.Mass:F1} {unitSystem.AreaDensityDescription}");
                    return l0;
                case RegionType.Bolt:
                    var l1 = new List<string> { "Bolt", $"{BoltType}" };
                    if (BoltType == BoltType.Solid)
                        l1.Add($"{BoltDirection}");
                    return l1;
                case RegionType.Rotor:
                    return new[]
                    {
                        "Rotor",
                        $"{RotorOverallDamp}",
                        $"{RotorMatlDamp}",
                        $"{RotorFemLoadId}"
                    };
                case RegionType.Contact:
                    // Rigid is shown as Rigid or Deformable here, while the default branch shows
                    // it as Yes or No.
                    var l = new List<string> { "Contact", $"{OutputType}", Rigid ? "Rigid" : "Deformable"};
                    if (Rigid)
                        l.Add($"{ReferenceNodeId}");
                    l.Add($"{Offset}");
                    return l;
                case RegionType.Fluid:
                    var l2 = new List<string> { "Fluid", $"{FluidDensity}" };
                    if (FluidZFreeOn)
                        l2.Add($"{FluidZFree}");
                    l2.Add($"{FluidCharLength}");
                    l2.Add($"{FluidExactIntegFact}");
                    l2.Add($"{FluidXzSymmetry}");
                    l2.Add($"{FluidYzSymmetry}");
                    return l2;
                default:
                    // Fallback for other region types: seven values matching the seven default
                    // labels, with the raw enum and numeric values formatted without units.
                    return new[] { $"{Type}", Rigid ? "Yes" : "No", $"{ReferenceNodeId}", $"{CoordinateSystem}", $"{Offset}", $"{Nsm.Type}", $"{Nsm.Mass}" };
            }
        }

        public int[] ElementIds { get; set; }
        public int[] BorderNodeIds { get; set; }
        public int[] AllNodeIds { get; set; }


        #region Fluid
        /// <summary>
        /// When false, FluidZFree is left out of both field lists, and the later fluid entries move
        /// up one index.
        /// </summary>
        public bool FluidZFreeOn { get; set; }
        public double FluidZFree { get; set; }
        public double FluidExactIntegFact { get; set; }
        public double FluidDensity { get; set; }
        public double FluidCharLength { get; set; }

        public FluidSymmetryType FluidXzSymmetry { get; set; }

        public FluidSymmetryType FluidYzSymmetry { get; set; }
        #endregion
        #region contact
        public ConnectionOutputType OutputType { get; set; }
        #endregion
        #region Bolt

        public BoltType BoltType { get; set; }
        public BoltDirection BoltDirection { get; set; }
        #endregion
        #region Rotor

        /// <summary>
        /// Not included in either field list.
        /// </summary>
        public double RotorSpeed { get; set; }
        public double RotorOverallDamp { get; set; }
        public double RotorMatlDamp { get; set; }
        public int RotorFemLoadId { get; set; }

        #endregion

    }

    public class NonStructuralMass
    {
        #region Properties

        public NonStructuralMassType Type { get; set; }
        /// <summary>
        /// Mass per area is TotalMass / Area, for example 12 / 4 = 3. When Area.IsNotZero() is
        /// false, the result is 0 instead of a division.
        /// </summary>
        public double Mass => Area.IsNotZero() ? TotalMass / Area : 0;
        public double TotalMass { get; set; }

        public double Area { get; set; }

        #endregion

        #region Constructor

        public NonStructuralMass()
        {

        }

        #endregion
    }

    /// <summary>
    /// GetFields accepts only these four values for a nonstructural mass region.
    /// </summary>
    public enum NonStructuralMassType
    {
        MassPerLength,
        MassPerArea,
        TotalMasOnLength,
        TotalMassOnArea
    }

    public enum BoltDirection
    {
        X = 0,
        Y = 1,
        Z = 2
    }

    public enum BoltType
    {
        /// <summary>
        /// Starts at 1, so a default BoltType of 0 is not Solid, and the bolt direction is left out
        /// of both field lists.
        /// </summary>
        Beam = 1,
        Solid = 2
    }

    public enum FluidSymmetryType
    {
        None = 0,
        Symmetry = 1,
        AntiSymmetry = 2
    }
}
