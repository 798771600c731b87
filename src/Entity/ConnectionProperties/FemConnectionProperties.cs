/*
 * Holds one connection property set as a single flat list of title/value fields, each tagged with
 * the solver tab it belongs to. Each per-solver property filters that list by tab every time it is
 * read, so it reflects later changes to Fields. TitleValueConnectionProperties is the field record
 * and ConnectionPropsTab names the tabs.
 */
using ModelInterface.Model;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Entity.ConnectionProperties
{
    public class FemConnectionProperties : DALTEDOR.Collections.Collections.Entity.EntityIdTitle, IFemConnectionProperties
    {
        /// <summary>
        /// Initialised here so the filtering properties have a list to scan unless a caller assigns
        /// null.
        /// </summary>
        public List<TitleValueConnectionProperties> Fields { get; set; }= new List<TitleValueConnectionProperties>();

        public FemConnectionProperties(int id, string title, string description = "") : base(id, title, description)
        {

        }

        public ContactType Type { get; set; }

        /// <summary>
        /// Deferred LINQ filter: each enumeration rescans Fields from the start. A field whose Tab
        /// matches none of these properties, such as OptionsTiedNF or an unset 0, appears only in
        /// All.
        /// </summary>
        public IEnumerable<ITitleValue> FieldsNxLinear => Fields.Where(f => f.Tab == ConnectionPropsTab.NxLinear);

        public IEnumerable<ITitleValue> FieldsAnsys => Fields.Where(f => f.Tab == ConnectionPropsTab.Ansys);

        public IEnumerable<ITitleValue> FieldsNxNonlinear => Fields.Where(f => f.Tab == ConnectionPropsTab.NxAdvNonlin);
        public IEnumerable<ITitleValue> FieldsNxExplicit => Fields.Where(f => f.Tab == ConnectionPropsTab.NxExplicit);
        public IEnumerable<ITitleValue> FieldsAbaqus => Fields.Where(f => f.Tab == ConnectionPropsTab.Abaqus);
        public IEnumerable<ITitleValue> FieldsMscNastran => Fields.Where(f => f.Tab == ConnectionPropsTab.MscNastran);

        public IEnumerable<ITitleValue> FieldsLsDyna => Fields.Where(f => f.Tab == ConnectionPropsTab.LsDyna);

        public IEnumerable<ITitleValue> FieldsNeiNastran => Fields.Where(f => f.Tab == ConnectionPropsTab.NeiNastran);

        public IEnumerable<ITitleValue> FieldsMarc => Fields.Where(f => f.Tab == ConnectionPropsTab.Marc);

        /// <summary>
        /// Exposes the list itself, unfiltered, in insertion order.
        /// </summary>
        public IEnumerable<ITitleValue> All => this.Fields;
    }

    public class TitleValueConnectionProperties : ITitleValue
    {
        public string Title { get; set; }
        public string Value { get; set; }
        /// <summary>
        /// Numeric counterpart of Value. This class sets neither from the other, so keeping them
        /// consistent is up to the caller.
        /// </summary>
        public double ValueDouble { get; set; }

        public ConnectionPropsTab Tab { get; set; }

    }

    public enum ConnectionPropsTab
    {
        /// <summary>
        /// Numbering starts at 1, so a default Tab of 0 matches no member and no filter.
        /// </summary>
        [Description("Nx Linear")]
        NxLinear = 1,
        [Description("Nx Adv Nonlin")]
        NxAdvNonlin = 2,
        [Description("Nx Explicit")]
        NxExplicit = 3,
        [Description("ABAQUS")]
        Abaqus = 4,
        [Description("ANSYS")]
        Ansys = 5,
        [Description("MSC Nastran")]
        MscNastran = 6,
        [Description("LS-DYNA")]
        LsDyna = 7,
        [Description("NEi Nastran")]
        NeiNastran = 8,
        [Description("MARC")]
        Marc = 9,
        /// <summary>
        /// Has no Description attribute and no filtering property on FemConnectionProperties.
        /// </summary>
        OptionsTiedNF = 10
    }
}
