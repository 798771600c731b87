/*
 * Describes a membrane property with a single uniform thickness and a non-structural mass per
 * area, held in the base Fields array. Name, result-group and unit tables follow the same slot
 * order. T2 to T4 return the one stored thickness, and each fiber distance is half of it.
 */
using System;
using System.ComponentModel;
using CommonInterfaces;
using Entity.Settings;
using ModelInterface;
using ModelInterface.Property;
using DALTEDOR.Collections.Enums;
using SharedResources.Properties;
using DALTEDOR.Collections.Collections.Entity;

namespace Entity.Props
{
    public class FemMembrane : FemPlateBase, IPlateProperty, IThickness, INonStructuralMass
    {
        private static readonly ResultGroup[] MembraneFieldsResultGroups =
        {
            ResultGroup.Length, ResultGroup.Mass
        };

        private static readonly string[] MembraneValuesNames =
        {
            Thicknesses,
            NonstructuralMassArea
        };


        private static readonly UnitsType[] MembraneFieldsUnits = { UnitsType.Length, UnitsType.NonstructuralMassArea };


        public override string GetFieldName(int index)
        {
            return index < MembraneValuesNames.Length ? MembraneValuesNames[index] : "";
        }

        public override EntityType EntityType => EntityType.Membrane;

        public override FemPropertyType Type => FemPropertyType.Membrane;

        public override string EntityTypeDescription => Resources.Prop_Membrane;


        public double T1
        {
            get => Fields[0];
            protected set => Fields[0] = value;
        }

        public double T2 => T1;

        public double T3 => T1;

        public double T4 => T1;

        /// <summary>
        /// Each fiber distance is half the thickness, so T1 = 0.2 gives 0.1 for both top and
        /// bottom.
        /// </summary>
        public double TopFiber => T1 / 2;

        public double BottomFiber => T1 / 2;

        public double NonStructuralMass
        {
            get => Fields[1];
            protected set => Fields[1] = value;
        }

        protected override ResultGroup[] FieldsResultGroups => MembraneFieldsResultGroups;

        protected override UnitsType[] FieldsUnitsType => MembraneFieldsUnits;

        public FemMembrane(int id, string title, FemMembraneParameters parameters, string description = "") : base(id,
            title, description)
        {
            // Allocated before the setters write into it. Count is the constant 2.
            Fields = new double[parameters.Count];
            NonStructuralMass = parameters.NonstructuralMassArea;
            // Slot 0 is the thickness and slot 1 the mass, matching the name order even though the
            // setters run in the other order.
            T1 = parameters.Thicknesses;
        }


        public override IEntityId Clone()
        {
            // A zeroed struct still yields two slots, then Edit is called with this membrane as
            // the source.
            var newFMembrane = new FemMembrane(Id, Title, default(FemMembraneParameters), Description);
            newFMembrane.Edit(this);
            return newFMembrane;
        }
    }

    public struct FemMembraneParameters
    {
        public double Thicknesses { get; set; }
        public double NonstructuralMassArea { get; set; }

        /// <summary>
        /// Returns the count of the number of fields in this class
        /// </summary>
        public int Count => 2;
    }
}
