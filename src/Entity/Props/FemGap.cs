/*
 * Describes a gap property whose values live in a separate FemGapParameters object instead of the
 * base Fields array, and shows them as an indexed list of names and display strings. The number of
 * visible fields depends on two flags. Eleven base values are always shown, IsAdaptive adds three
 * and HasCsys adds one coordinate-system value. GetFieldName and GetFieldValue both pass the
 * caller's index through MapIndex, so names and values stay aligned when the adaptive values are
 * absent. Clone and Edit give each instance its own copy of the parameters.
 */
using System;
using Entity.Settings;
using CommonInterfaces;
using ModelInterface;
using ModelInterface.Property;
using DALTEDOR.Collections.Enums;
using SharedResources.Properties;
using DALTEDOR.Collections.Collections.Entity;

namespace Entity.Props
{
    public class FemGap : FemProperty, IEditable, ICloneable
    {
        /// <summary>
        /// This object supplies every value the property reports. The constructor replaces this
        /// initial instance with the caller's object, and Edit swaps in a copy of another gap's
        /// parameters.
        /// </summary>
        private FemGapParameters _parameters = new FemGapParameters();

        /// <summary>
        /// Keeps the caller's parameters object itself rather than a copy, so later changes to that
        /// object show up in this property's values.
        /// </summary>
        public FemGap(int id, string title, FemGapParameters parameters, string description = "") : base(id, title,
            description)
        {
            _parameters = parameters;
        }

        public override FemPropertyType Type => FemPropertyType.Gap;
        public override EntityType EntityType => EntityType.Gap;
        public override string EntityTypeDescription => Resources.Prop_Gap;

        /// <summary>
        /// Names are in full-layout order. Slots 0 to 10 are always present, 11 to 13 only for
        /// adaptive gaps, and 14 is the coordinate system. Indexes reach this array only after
        /// MapIndex.
        /// </summary>
        private static readonly string[] ValueNames =
        {
            "Inital Gap", "Compression Stiffness", "Tension Stiffness", "Transverse Stiffness", "Y Friction Coefficient",
            "Z Friction Coefficient", "Preload Force", "Normal X", "Normal Y", "Normal Z", "Width Or Area",
            "Max Penetration", "Max Abjustment Ratio", "Min Penetration Ratio", "Orientation Csys"
        };

        public override PropertyDimension Dimension => PropertyDimension.OneD;

        public override string GetFieldName(int index)
        {
            index = MapIndex(index);
            return index < ValueNames.Length ? ValueNames[index] : "";
        }

        /// <summary>
        /// Read from the parameters on every access, so toggling IsAdaptive or HasCsys changes the
        /// count without rebuilding this object.
        /// </summary>
        public override int FieldCount => _parameters.Count;

        /// <summary>
        /// Turns a visible index into a slot of the full layout. A non-adaptive gap with a
        /// coordinate system has a count of 12, so its last visible index, 11, maps to slot 14. In
        /// every other case, including null parameters, the index passes through unchanged.
        /// </summary>
        private int MapIndex(int i)
        {
            // Without the adaptive fields, the csys field follows directly after index 10.
            return _parameters != null && !_parameters.IsAdaptive && _parameters.HasCsys && i == 11 ? 14 : i;
        }

        public override string GetFieldValue(int i)
        {
            // Slots 0 to 13 are doubles formatted with no result group. Slot 14 is the integer
            // coordinate-system id as plain text, and any other slot gives an empty string.
            switch (MapIndex(i))
            {
                case 0:
                    return CategorySettings.ConvertAndFixIfZero(_parameters.InitalGap, ResultGroup.None, false);
                case 1:
                    return CategorySettings.ConvertAndFixIfZero(_parameters.CompressionStiffness, ResultGroup.None,
                        false);
                case 2:
                    return CategorySettings.ConvertAndFixIfZero(_parameters.TensionStiffness, ResultGroup.None, false);
                case 3:
                    return CategorySettings.ConvertAndFixIfZero(_parameters.TransverseStiffness, ResultGroup.None,
                        false);
                case 4:
                    return CategorySettings.ConvertAndFixIfZero(_parameters.YFrictionCoefficient, ResultGroup.None,
                        false);
                case 5:
                    return CategorySettings.ConvertAndFixIfZero(_parameters.ZFrictionCoefficient, ResultGroup.None,
                        false);
                case 6:
                    return CategorySettings.ConvertAndFixIfZero(_parameters.PreloadForce, ResultGroup.None, false);
                case 7:
                    return CategorySettings.ConvertAndFixIfZero(_parameters.NormalX, ResultGroup.None, false);
                case 8:
                    return CategorySettings.ConvertAndFixIfZero(_parameters.NormalY, ResultGroup.None, false);
                case 9:
                    return CategorySettings.ConvertAndFixIfZero(_parameters.NormalZ, ResultGroup.None, false);
                case 10:
                    return CategorySettings.ConvertAndFixIfZero(_parameters.WidthOrArea, ResultGroup.None, false);
                case 11:
                    return CategorySettings.ConvertAndFixIfZero(_parameters.MaxPenetration, ResultGroup.None, false);
                case 12:
                    return CategorySettings.ConvertAndFixIfZero(_parameters.MaxAbjustmentRatio, ResultGroup.None,
                        false);
                case 13:
                    return CategorySettings.ConvertAndFixIfZero(_parameters.MinPenetrationRatio, ResultGroup.None,
                        false);
                case 14:
                    return _parameters.Csys.ToString();

                default:
                    return "";
            }
        }

        /// <summary>
        /// Blank parameters only give the constructor something to hold; Edit then replaces them
        /// with a copy of this instance's parameters.
        /// </summary>
        public override IEntityId Clone()
        {
            var newFGap = new FemGap(Id, Title, new FemGapParameters(), Description);
            newFGap.Edit(this);
            return newFGap;
        }

        void IEditable.Edit(IEditable source)
        {
            // The cast yields null for any source that is not a FemGap, and Edit returns at once
            // on null, so such calls change nothing.
            Edit(source as FemGap);
        }

        public void Edit(FemGap source)
        {
            if (source == null) return;
            // Shared property state goes through the base Edit; only the gap parameters are
            // handled here.
            base.Edit(source);

            // Takes a copy rather than the reference, so later edits to either gap leave the other
            // untouched. A null parameter object on the source is carried over as null.
            this._parameters = source._parameters?.Clone();
        }
    }

    public class FemGapParameters
    {
        public double InitalGap { get; set; }
        public double CompressionStiffness { get; set; }
        public double TensionStiffness { get; set; }
        public double TransverseStiffness { get; set; }
        public double YFrictionCoefficient { get; set; }
        public double ZFrictionCoefficient { get; set; }
        public double PreloadForce { get; set; }
        public double NormalX { get; set; }
        public double NormalY { get; set; }
        public double NormalZ { get; set; }
        public double WidthOrArea { get; set; }
        public double MaxPenetration { get; set; }
        public double MaxAbjustmentRatio { get; set; }
        public double MinPenetrationRatio { get; set; }
        public bool IsAdaptive { get; set; }
        public bool HasCsys { get; set; }
        public int Csys { get; set; }

        public int Count => GetCount();

        /// <summary>
        /// Counts eleven values by default, plus three when adaptive and one more for the
        /// coordinate system. Adaptive with a coordinate system gives 15; neither flag gives 11.
        /// </summary>
        private int GetCount()
        {
            var n = IsAdaptive ? 14 : 11;
            if (HasCsys) n++;
            return n;
        }

        /// <summary>
        /// Copies all seventeen properties. Each one is a value type, so the result shares nothing
        /// with this instance.
        /// </summary>
        public FemGapParameters Clone()
        {
            var newGap = new FemGapParameters
            {
                InitalGap = InitalGap,
                CompressionStiffness = CompressionStiffness,
                TensionStiffness = TensionStiffness,
                TransverseStiffness = TransverseStiffness,
                YFrictionCoefficient = YFrictionCoefficient,
                ZFrictionCoefficient = ZFrictionCoefficient,
                PreloadForce = PreloadForce,
                NormalX = NormalX,
                NormalY = NormalY,
                NormalZ = NormalZ,
                WidthOrArea = WidthOrArea,
                MaxPenetration = MaxPenetration,
                MaxAbjustmentRatio = MaxAbjustmentRatio,
                MinPenetrationRatio = MinPenetrationRatio,
                IsAdaptive = IsAdaptive,
                HasCsys = HasCsys,
                Csys = Csys
            };
            return newGap;
        }
    }
}
