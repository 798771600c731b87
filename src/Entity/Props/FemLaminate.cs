/*
 * Describes a laminate property that keeps six numbers in the base Fields array and exposes each
 * slot through a named accessor. Three static tables give the name, result group and unit type for
 * each slot, so slot i of Fields matches entry i of every table. The property reports no stress
 * results and no points of interest.
 */
using System;
using DALTEDOR.Collections.Collections.Entity;
using ModelInterface;
using ModelInterface.Property;
using DALTEDOR.Collections.Enums;
using SharedResources.Properties;

namespace Entity.Props
{
    public class FemLaminate : FemProperty
    {
        /// <summary>
        /// Entries must follow the accessor slots below. Slot 1 is the non-structural mass, and
        /// slot 4 uses the scientific group.
        /// </summary>
        private static readonly ResultGroup[] LaminateFieldsResultGroups =
        {
            ResultGroup.None, ResultGroup.Mass, ResultGroup.None,
            ResultGroup.None, ResultGroup.Scientific, ResultGroup.None
        };

        private static readonly UnitsType[] LaminateFieldsUnits =
            {UnitsType.Length, UnitsType.NonstructuralMassArea, UnitsType.Dimensionless, UnitsType.Dimensionless, UnitsType.Dimensionless, UnitsType.Dimensionless};

        private static readonly string[] LaminateValuesNames =
        {
            PropBottomFiber,
            NonstructuralMassArea,
            BondShear,
            RefTemp,
            Damping,
            Resources.Layup_Id
        };

        protected override ResultGroup[] FieldsResultGroups => LaminateFieldsResultGroups;

        protected override UnitsType[] FieldsUnitsType => LaminateFieldsUnits;

        public override PropertyDimension Dimension => PropertyDimension.TwoD;

        /// <summary>
        /// Each accessor reads or writes one fixed slot of Fields, from 0 to 5, in the same order
        /// as the tables above.
        /// </summary>
        public double BottomFiber
        {
            get => Fields[0];
            protected set => Fields[0] = value;
        }

        public double NonStructuralMassArea
        {
            get => Fields[1];
            protected set => Fields[1] = value;
        }

        public double ShearBond
        {
            get => Fields[2];
            protected set => Fields[2] = value;
        }

        public double TempRef
        {
            get => Fields[3];
            protected set => Fields[3] = value;
        }

        public double DampingValue
        {
            get => Fields[4];
            protected set => Fields[4] = value;
        }

        /// <summary>
        /// Stored as a double like every other slot, because Fields holds only doubles.
        /// </summary>
        public double LayupId
        {
            get => Fields[5];
            protected set => Fields[5] = value;
        }

        public override string EntityTypeDescription => Resources.Prop_Laminate;
        public override FemPropertyType Type => FemPropertyType.Laminate;
        public override EntityType EntityType => EntityType.Laminate;

        public override string GetFieldName(int index)
        {
            // Any index past the sixth name gives an empty string.
            return index < LaminateValuesNames.Length ? LaminateValuesNames[index] : "";
        }

        public override int StressResultCount => 0;

        public FemLaminate(int id, string title, FemLaminateParameters parameters, string description = "") : base(
            id, title, description)
        {
            // Fields must be allocated before the setters run, because each setter writes into it.
            // parameters.Count is the constant 6, even for a default struct.
            Fields = new double[parameters.Count];
            BottomFiber = parameters.BottomFiber;
            NonStructuralMassArea = parameters.NonstructuralMassArea;
            ShearBond = parameters.ShearBond;
            TempRef = parameters.TempRef;
            DampingValue = parameters.DampingValue;
            // The struct lists its members in a different order, but each value is assigned by
            // name, so the slot order is set by the accessors alone.
            LayupId = parameters.LayupId;
        }

        /// <summary>
        /// Return if point of interest exist for specific element topology
        /// </summary>
        /// <param name="topology">the element topology</param>
        /// <param name="point">the point</param>
        /// <returns>True if POI exist at the selected point</returns>
        public override bool IsPointOfInterestExist(ElementTopology topology, int point)
        {
            // No point of interest is reported, whatever the topology or point.
            return false;
        }

        public override IEntityId Clone()
        {
            // A default struct still yields six zeroed slots. Edit is then called with this
            // laminate as the source.
            var newFLaminate = new FemLaminate(Id, Title, default(FemLaminateParameters), Description);
            newFLaminate.Edit(this);
            return newFLaminate;
        }
    }

    public struct FemLaminateParameters
    {
        public double NonstructuralMassArea { get; set; }
        public double BottomFiber { get; set; }
        public double ShearBond { get; set; }
        public double TempRef { get; set; }
        public double DampingValue { get; set; }
        public double LayupId { get; set; }

        /// <summary>
        /// Returns the count of the number of fields in this class
        /// </summary>
        public int Count => 6;
    }
}
