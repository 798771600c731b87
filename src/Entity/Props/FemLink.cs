/*
 * Describes a link property whose set and order of values depend on its LinkType.
 * FemLinkParameters holds the values for all five link kinds, and the constructor takes only the
 * subset for the chosen kind. That subset goes into the base Fields array, and the matching names
 * go into this class's name table. One result group per field is built, all of them None, so the
 * three arrays always have the same length. Edit carries the name and result-group arrays across
 * from another link.
 */
using System;
using System.Linq;
using System.Reflection;
using Entity.Settings;
using CommonInterfaces;
using ModelInterface;
using ModelInterface.Property;
using DALTEDOR.Collections.Enums;
using SharedResources.Properties;
using DALTEDOR.Collections.Collections.Entity;

namespace Entity.Props
{
    public class FemLink : FemProperty, IEditable, ICloneable
    {
        public FemLink(int id, string title, FemLinkParameters parameters, string description = "") : base(id, title,
            description)
        {
            // GetFields and GetFieldsNames switch on the same Type, so Fields[i] and
            // _fieldsNames[i] describe the same value. A Type outside the five kinds throws here.
            Fields = parameters.GetFields();
            _fieldsNames = parameters.GetFieldsNames();
            _fieldsResultGroups = Fields.Select(f => ResultGroup.None).ToArray();
        }

        public override PropertyDimension Dimension => PropertyDimension.OneD;
        public override FemPropertyType Type => FemPropertyType.Link;
        public override EntityType EntityType => EntityType.Link;
        public override string EntityTypeDescription => Resources.Prop_Link;

        /// <summary>
        /// Starts empty and is replaced in the constructor; entry i names Fields[i].
        /// </summary>
        private string[] _fieldsNames = new string[0];

        public override string GetFieldName(int index)
        {
            return index < _fieldsNames.Length ? _fieldsNames[index] : "";
        }

        private ResultGroup[] _fieldsResultGroups = new ResultGroup[0];

        protected override ResultGroup[] FieldsResultGroups => _fieldsResultGroups;

        public override IEntityId Clone()
        {
            // Builds the copy from default parameters, then Edit takes the names and result groups
            // from this link.
            var newFLink = new FemLink(Id, Title, default(FemLinkParameters), Description);
            newFLink.Edit(this);
            return newFLink;
        }


        void IEditable.Edit(IEditable source)
        {
            // A source of another type casts to null, and Edit ignores null.
            Edit(source as FemLink);
        }

        public void Edit(FemLink source)
        {
            if (source == null) return;
            base.Edit(source);

            // The arrays are assigned, not copied, so afterwards the source and this link share
            // the same name and result-group arrays.
            this._fieldsNames = source._fieldsNames;
            this._fieldsResultGroups = source._fieldsResultGroups;
        }
    }

    public struct FemLinkParameters
    {
        /// <summary>
        /// Chooses which group of the fields below GetFields and GetFieldsNames return.
        /// </summary>
        public LinkType Type { get; set; }

        #region Structural Fields

        public double StructuralAx { get; set; }
        public double StructuralAy { get; set; }
        public double StructuralAz { get; set; }
        public double StructuralArx { get; set; }
        public double StructuralAry { get; set; }
        public double StructuralArz { get; set; }
        public double StructuralBx { get; set; }
        public double StructuralBy { get; set; }
        public double StructuralBz { get; set; }
        public double StructuralBrx { get; set; }
        public double StructuralBry { get; set; }
        public double StructuralBrz { get; set; }

        #endregion

        #region Conduction Fields

        /// <summary>
        /// Not part of any field array. GetFields returns ConductionBulk whatever value this flag
        /// holds.
        /// </summary>
        public bool ConductionIsBulk { get; set; }
        public double ConductionBulk { get; set; }
        public double ConductionArea { get; set; }
        public double ConductionLength { get; set; }
        public double ConductionCondactivity { get; set; }
        public double ConductionDirection { get; set; }

        #endregion

        #region Convection Fields

        public double ConvectionArea { get; set; }
        public double ConvectionCoef { get; set; }

        #endregion

        #region Advection Fields

        public double AdvectionMassFlowRate { get; set; }
        public double AdvectionSpecificHeat { get; set; }
        public double AdvectionDirection { get; set; }

        #endregion

        #region Radiation Fields

        public double RadiationViewFactor { get; set; }
        public double RadiationVfFunction { get; set; }
        public double RadiationArea { get; set; }
        public double RadiationEmissivity { get; set; }

        #endregion

        /// <summary>
        /// Returns the count of the number of fields in this class
        /// </summary>
        public int Count => GetFields().Length;

        /// <summary>
        /// Returns a new array on each call, in a fixed order for each kind. Structural gives
        /// twelve values, conduction five, convection two, advection three and radiation four.
        /// </summary>
        public double[] GetFields()
        {
            switch (Type)
            {
                case LinkType.Structural:
                    return new []
                    {
                        StructuralAx, StructuralAy, StructuralAz,
                        StructuralArx, StructuralAry, StructuralArz,
                        StructuralBx, StructuralBy, StructuralBz,
                        StructuralBrx, StructuralBry, StructuralBrz
                    };
                case LinkType.Conduction:
                    return new [] { ConductionBulk, ConductionArea, ConductionLength, ConductionCondactivity, ConductionDirection };
                case LinkType.Convection:
                    return new []{ ConvectionArea, ConvectionCoef };
                case LinkType.Advection:
                    return new [] { AdvectionMassFlowRate, AdvectionSpecificHeat, AdvectionDirection };
                case LinkType.Radiation:
                    return new [] { RadiationViewFactor, RadiationVfFunction, RadiationArea, RadiationEmissivity };
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Names follow the same order and count as GetFields for each kind, so a change to one
        /// switch needs the same change in the other.
        /// </summary>
        public string[] GetFieldsNames()
        {
            switch (Type)
            {
                case LinkType.Structural:
                    return new []
                    {
                        "Ax", "Ay", "Az", 
                        "Arx", "Ary", "Arz",
                        "Bx", "By", "Bz", 
                        "Brx", "Bry", "Brz"
                    };
                case LinkType.Conduction:
                    return new []{ "Bulk Conductence", "Area", "Length", "Condactivity", "Direction" };
                case LinkType.Convection:
                    return new []{  "Area", "Coefficient" };
                case LinkType.Advection:
                    return new []{ "Mass Flow Rate", "Specific Heat", "Direction" };
                case LinkType.Radiation:
                    return new []{ "ViewFactor", "VF Function", "Area", "Emissivity" };
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }


        /// <summary>
        /// Maps a numeric code to a kind by half-open bands around whole numbers. Values in (0.5,
        /// 1.5] give Structural, (1.5, 2.5] Conduction, (2.5, 3.5] Convection and (3.5, 4.5]
        /// Advection. Anything else, such as 0, a negative value, 5.0 or NaN, falls through to
        /// Radiation. For example, 2.0 gives Conduction.
        /// </summary>
        public static LinkType GetLinkTypeFromFemap(double value)
        {
            if (value > 0.5 && value <= 1.5) return LinkType.Structural;
            else if (value > 1.5 && value <= 2.5) return LinkType.Conduction;
            else if (value > 2.5 && value <= 3.5) return LinkType.Convection;
            else if (value > 3.5 && value <= 4.5) return LinkType.Advection;
            else return LinkType.Radiation;
        }
    }
}
