/*
 * Describes a concentrated mass property with thirteen values in the base Fields array: three mass
 * components, six inertia terms, three node offsets and an effective diameter. Named accessors map
 * to fixed slots. Three static tables give the name, result group and unit type of each slot in
 * the same order. The property has no material, no stress results and no points of interest on any
 * topology.
 */
using System;
using DALTEDOR.Collections.Collections.Entity;
using ModelInterface;
using ModelInterface.Property;
using DALTEDOR.Collections.Enums;
using SharedResources.Properties;

namespace Entity.Props
{
    public class FemMass : FemProperty
    {
        /// <summary>
        /// Slots 0 to 2 are mass, 3 to 8 moment of inertia and 9 to 12 length. This table must stay
        /// index-aligned with the units and names tables.
        /// </summary>
        private static readonly ResultGroup[] MassFieldsResultGroups =
        {
            ResultGroup.Mass, ResultGroup.Mass, ResultGroup.Mass, ResultGroup.MomentOfInertia, ResultGroup.MomentOfInertia,
            ResultGroup.MomentOfInertia, ResultGroup.MomentOfInertia, ResultGroup.MomentOfInertia,
            ResultGroup.MomentOfInertia, ResultGroup.Length, ResultGroup.Length, ResultGroup.Length, ResultGroup.Length
        };

        private static readonly UnitsType[] MassFieldsUnits =
        {
            UnitsType.Mass,
            UnitsType.Mass,
            UnitsType.Mass,
            UnitsType.MomentOfInertiaMass,
            UnitsType.MomentOfInertiaMass,
            UnitsType.MomentOfInertiaMass,
            UnitsType.MomentOfInertiaMass,
            UnitsType.MomentOfInertiaMass,
            UnitsType.MomentOfInertiaMass,
            UnitsType.Length,
            UnitsType.Length,
            UnitsType.Length,
            UnitsType.Length
        };

        /// <summary>
        /// The inertia terms run Ixx, Ixy, Iyy, Iyz, Izz, Izx rather than diagonal terms first. The
        /// accessors and both other tables follow the same order.
        /// </summary>
        private static readonly string[] MassValuesNames =
        {
            "Mx", "My", "Mz", "Ixx", "Ixy", "Iyy", "Iyz", "Izz", "Izx",
            OffsetFromNodeX, OffsetFromNodeY, OffsetFromNodeZ, EffectiveDiameter
        };


        /// <summary>
        /// Each accessor below reads or writes one fixed slot of Fields, so Fields needs at least
        /// thirteen entries.
        /// </summary>
        public double Mx
        {
            get => Fields[0];
            protected set => Fields[0] = value;
        }

        public double My
        {
            get => Fields[1];
            protected set => Fields[1] = value;
        }

        public double Mz
        {
            get => Fields[2];
            protected set => Fields[2] = value;
        }

        public double Ixx
        {
            get => Fields[3];
            protected set => Fields[3] = value;
        }

        public double Ixy
        {
            get => Fields[4];
            protected set => Fields[4] = value;
        }

        public double Iyy
        {
            get => Fields[5];
            protected set => Fields[5] = value;
        }

        public double Iyz
        {
            get => Fields[6];
            protected set => Fields[6] = value;
        }

        public double Izz
        {
            get => Fields[7];
            protected set => Fields[7] = value;
        }

        public double Izx
        {
            get => Fields[8];
            protected set => Fields[8] = value;
        }

        public double NodeOffsetX
        {
            get => Fields[9];
            protected set => Fields[9] = value;
        }

        public double NodeOffsetY
        {
            get => Fields[10];
            protected set => Fields[10] = value;
        }

        public double NodeOffsetZ
        {
            get => Fields[11];
            protected set => Fields[11] = value;
        }

        public double DiameterEffective
        {
            get => Fields[12];
            protected set => Fields[12] = value;
        }

        protected override ResultGroup[] FieldsResultGroups => MassFieldsResultGroups;

        protected override UnitsType[] FieldsUnitsType => MassFieldsUnits;

        public override bool HasMaterial => false;

        public override string EntityTypeDescription => Resources.Report_Mass;

        public override string GetFieldName(int index)
        {
            return index < MassValuesNames.Length ? MassValuesNames[index] : "";
        }

        /// <summary>
        /// Zero for every topology, in line with IsPointOfInterestExist below returning false.
        /// </summary>
        public override int PointOfInterestCount(ElementTopology topology)
        {
            return 0;
        }

        public override int StressResultCount => 0;
        public override FemPropertyType Type => FemPropertyType.Mass;
        public override EntityType EntityType => EntityType.MassProp;

        /// <summary>
        /// This constructor does not allocate Fields. The named accessors can be used only once a
        /// Fields array of at least thirteen slots exists.
        /// </summary>
        public FemMass(int id, string title, string description = "") : base(id, title, description)
        {
        }

        public FemMass(int id, string title, FemMassParameters parameters, string description = "") : base(id,
            title, description)
        {
            // Allocated first because every setter below writes into it. Count is the constant 13,
            // even for a default struct.
            Fields = new double[parameters.Count];
            Mx = parameters.Mx;
            My = parameters.My;
            Mz = parameters.Mz;
            Ixx = parameters.Ixx;
            Ixy = parameters.Ixy;
            Iyy = parameters.Iyy;
            Iyz = parameters.Iyz;
            Izz = parameters.Izz;
            Izx = parameters.Izx;
            NodeOffsetX = parameters.NodeOffsetX;
            NodeOffsetY = parameters.NodeOffsetY;
            NodeOffsetZ = parameters.NodeOffsetZ;
            DiameterEffective = parameters.DiameterEffective;
        }

        /// <summary>
        /// Return if point of interest exist for specific element topology
        /// </summary>
        /// <param name="topology">the element topology</param>
        /// <param name="point">the point</param>
        /// <returns>True if POI exist at the selected point</returns>
        public override bool IsPointOfInterestExist(ElementTopology topology, int point)
        {
            return false;
        }

        public override IEntityId Clone()
        {
            // Uses the parameter constructor with a zeroed struct so Fields has thirteen slots
            // before Edit is called with this mass as the source.
            var newFMass = new FemMass(Id, Title, default(FemMassParameters), Description);
            newFMass.Edit(this);
            return newFMass;
        }
    }

    /// <summary>
    /// Carries the thirteen values by name; only the constructor above decides which slot each one
    /// lands in.
    /// </summary>
    public struct FemMassParameters
    {
        public double Mx { get; set; }
        public double My { get; set; }
        public double Mz { get; set; }
        public double Ixx { get; set; }
        public double Ixy { get; set; }
        public double Iyy { get; set; }
        public double Iyz { get; set; }
        public double Izz { get; set; }
        public double Izx { get; set; }
        public double NodeOffsetX { get; set; }
        public double NodeOffsetY { get; set; }
        public double NodeOffsetZ { get; set; }
        public double DiameterEffective { get; set; }

        /// <summary>
        /// Returns the count of the number of fields in this class
        /// </summary>
        public int Count => 13;
    }
}
