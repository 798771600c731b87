/*
 * Defines a flat data class for Newtonsoft.Json to fill from one cross-section object, with each
 * property bound by a JsonProperty attribute to its exact JSON key. The class has no logic, so
 * values pass unchanged from the deserializer to whatever reads the properties. Keys come in two
 * parallel sets: the plain names, and the same names with an _m suffix. Several keys contain a
 * slash, spaces, parentheses or a Greek letter, none of which a C# identifier can hold, so the
 * attribute carries the real key. A key missing from the JSON leaves its property at its default,
 * which is null for the strings and 0 for the doubles, so a 0 here cannot tell an absent value
 * from a real zero.
 */
using System;
using System.Linq;
using Newtonsoft.Json;


namespace DALTEDOR.FEMInterface
{
    /// <summary>
    /// This class is intended to capture cross section properties as downloaded from
    /// SkyCiv.com website. The json is given as:
    /// {"WIDE FLANGE": {"W16X26": {
    ///     "EDI_Std_Nomenclature":"W16X26","AISC_Manual_Label":"W16X26","T_F":"F","W":"26.0","A":"7.69","d":"15.7","ddet":null,"Ht":"16.38","h":null,"OD":null,"bf":"5.50","bfdet":null,"B":null,"b":null,"ID":null,"tw":"0.250","twdet":null,"twdet/2":null,"tf":"0.345","tfdet":null,"t":null,"tnom":null,"tdes":null,"kdes":null,"kdet":null,"k1":"0.313","x":null,"y":null,"eo":null,"xp":null,"yp":null,"bf/2tf":"7.96","b/t":null,"b/tdes":null,"h/tw":"54.4","h/tdes":null,"D/t":null,"Ix":"301","Zx":"38.4","Sx":"33.2","rx":"6.25","Iy":"9.59","Zy":"3.95","Sy":"2.88","ry":"1.12","Iz":null,"rz":null,"Sz":null,"J":"0.218","Cw":"3.57","C":"17.0","Wno":null,"Sw1":"19.1","Sw2":"6.73","Sw3":"13.1","Qf":"26.2","Qw":"31.2","ro":"6.64","H":"0.890","tan(α)":null,"Qs":null,"Iw":null,"zA":null,"zB":null,"zC":null,"wA":null,"wB":null,"wC":null,"SwA":null,"SwB":null,"SwC":null,"SzA":null,"SzB":null,"SzC":null,"rts":null,"ho":null,"PA":"0.0100","PB":"0.0206","Ix / 106":"301.0","Zx / 103":"38.4","Sx / 103":"33.2","Iy / 106":"9.59","Zy / 103":"3.95","Sy / 103":"2.88","Iz / 106":null,"Sz / 103":null,"J / 103":"0.218","Cw / 109":"3.57","C / 103":"17""Sw1 / 106":"19.1","Sw2 / 106":"6.73","Sw3 / 106":"13.1","Qf / 103":"26.2","Qw / 103":"31.2","Iw / 106":null,"SwA / 103":null,"SwB / 103":null,"SwC / 103":null,"SzA / 103":null,"SzB / 103":null,"SzC / 103":null,"EDI_Std_Nomenclature_m":"W410x38.8","AISC_Manual_Label_m":"W410X38.8","W_m":38.8,"A_m":49200,"d_m":399,"ddet_m":399,"Ht_m":416,"h_m":null,"OD_m":null,"bf_m":140,"bfdet_m":140,"B_m":null,"b_m":null,"ID_m":null,"tw_m":8,"twdet_m":7.92,"twdet/2_m":3.92,"tf_m":8.6,"tfdet_m":8.61,"t_m":6.5,"tnom_m":152,"tdes_m":101,"kdes_m":25.4,"kdet_m":25.2,"k1_m":8,"x_m":152,"y_m":101,"eo_m":25.4,"xp_m":25.2,"yp_m":8,"bf/2tf_m":9.77,"b/t_m":23.4,"b/tdes_m":16.3,"h/tw_m":49.4,"h/tdes_m":57.3,"D/t_m":21.1,"Ix / 106_m":160,"Zx / 103_m":933,"Sx / 103_m":801,"rx_m":174,"Iy / 106_m":9.66,"Zy / 103_m":137,"Sy / 103_m":139,"ry_m":31,"Iz / 106_m":21.2,"rz_m":36.5,"Sz / 103_m":323,"J / 103_m":2100,"Cw / 109_m":373,"C / 103_m":6520,"Wno_m":null,"Sw1 / 106_m":1340,"Sw2 / 106_m":605,"Sw3 / 106_m":514,"Qf / 103_m":26.2,"Qw / 103_m":37.5,"ro_m":189,"H_m":22.6,"tan(α)_m":null,"Qs_m":null,"Iw / 106_m":null,"zA_m":null,"zB_m":null,"zC_m":null,"wA_m":null,"wB_m":null,"wC_m":null,"SwA / 103_m":null,"SwB / 103_m":null,"SwC / 103_m":null,"SzA / 103_m":null,"SzB / 103_m":null,"SzC / 103_m":null,"rts_m":35.6,"ho_m":410,"PA_m":0.006,"PB_m":0.02}}}
    /// }
    /// </summary>
    public class Section
    {
        /// <summary>
        /// The sample nests each section under a group key such as "WIDE FLANGE" and then a label
        /// key, so "Type" is not among the inner fields shown. It stays null unless the JSON holds
        /// that key or other code sets it after deserialization.
        /// </summary>
        [JsonProperty("Type")]
        public string Type { get; set; }

        /// <summary>
        /// In the sample this label and AISC_Manual_Label are both "W16X26", the same text as the
        /// key the object sits under.
        /// </summary>
        [JsonProperty("EDI_Std_Nomenclature")]
        public string EDI_Std_Nomenclature { get; set; }

        [JsonProperty("AISC_Manual_Label")]
        public string AISC_Manual_Label { get; set; }

        /// <summary>
        /// This one is kept as a string rather than a number. The sample value is "F".
        /// </summary>
        [JsonProperty("T_F")]
        public string T_F { get; set; }

        /// <summary>
        /// The sample gives these values as quoted strings, such as "26.0". Newtonsoft converts a
        /// numeric string to double, so W becomes 26.0, but a non-numeric string fails conversion
        /// and stops deserialization.
        /// </summary>
        [JsonProperty("W")]
        public double W { get; set; }

        [JsonProperty("A")]
        public double A { get; set; }

        [JsonProperty("d")]
        public double d { get; set; }

        [JsonProperty("ddet")]
        public double ddet { get; set; }

        [JsonProperty("Ht")]
        public double Ht { get; set; }

        [JsonProperty("h")]
        public double h { get; set; }

        [JsonProperty("OD")]
        public double OD { get; set; }

        [JsonProperty("bf")]
        public double bf { get; set; }

        [JsonProperty("bfdet")]
        public double bfdet { get; set; }

        [JsonProperty("B")]
        public double B { get; set; }

        [JsonProperty("b")]
        public double b { get; set; }

        [JsonProperty("ID")]
        public double ID { get; set; }

        [JsonProperty("tw")]
        public double tw { get; set; }

        [JsonProperty("twdet")]
        public double twdet { get; set; }

        /// <summary>
        /// The key is "twdet/2", and the slash becomes a double underscore in the C# name. Binding
        /// uses only the attribute string, so renaming the property is harmless, but editing the
        /// attribute breaks the match with the JSON.
        /// </summary>
        [JsonProperty("twdet/2")]
        public double twdet__2 { get; set; }

        [JsonProperty("tf")]
        public double tf { get; set; }

        [JsonProperty("tfdet")]
        public double tfdet { get; set; }

        [JsonProperty("t")]
        public double t { get; set; }

        [JsonProperty("tnom")]
        public double tnom { get; set; }

        [JsonProperty("tdes")]
        public double tdes { get; set; }

        [JsonProperty("kdes")]
        public double kdes { get; set; }

        [JsonProperty("kdet")]
        public double kdet { get; set; }

        [JsonProperty("k1")]
        public double k1 { get; set; }

        [JsonProperty("x")]
        public double x { get; set; }

        [JsonProperty("y")]
        public double y { get; set; }

        [JsonProperty("eo")]
        public double eo { get; set; }

        [JsonProperty("xp")]
        public double xp { get; set; }

        [JsonProperty("yp")]
        public double yp { get; set; }

        /// <summary>
        /// The value is stored as given, not computed from bf and tf. Changing bf or tf afterwards
        /// leaves this ratio field untouched. The sample value is "7.96".
        /// </summary>
        [JsonProperty("bf/2tf")]
        public double bf__2tf { get; set; }

        [JsonProperty("b/t")]
        public double b__t { get; set; }

        [JsonProperty("b/tdes")]
        public double b__tdes { get; set; }

        [JsonProperty("h/tw")]
        public double h__tw { get; set; }

        [JsonProperty("h/tdes")]
        public double h__tdes { get; set; }

        /// <summary>
        /// This name uses a single underscore, while the other slash keys use two. The property
        /// still binds only through its attribute, so the naming difference has no effect on
        /// deserialization.
        /// </summary>
        [JsonProperty("D/t")]
        public double D_t { get; set; }

        /// <summary>
        /// The sample has "301" here and "301.0" under "Ix / 106". Each property reads only its own
        /// key, so neither is derived from or checked against the other.
        /// </summary>
        [JsonProperty("Ix")]
        public double Ix { get; set; }

        [JsonProperty("Zx")]
        public double Zx { get; set; }

        [JsonProperty("Sx")]
        public double Sx { get; set; }

        [JsonProperty("rx")]
        public double rx { get; set; }

        [JsonProperty("Iy")]
        public double Iy { get; set; }

        [JsonProperty("Zy")]
        public double Zy { get; set; }

        [JsonProperty("Sy")]
        public double Sy { get; set; }

        [JsonProperty("ry")]
        public double ry { get; set; }

        [JsonProperty("Iz")]
        public double Iz { get; set; }

        [JsonProperty("rz")]
        public double rz { get; set; }

        [JsonProperty("Sz")]
        public double Sz { get; set; }

        /// <summary>
        /// Like every double here, J takes whatever its key holds; no unit conversion or scaling
        /// happens in this class.
        /// </summary>
        [JsonProperty("J")]
        public double J { get; set; }

        [JsonProperty("Cw")]
        public double Cw { get; set; }

        [JsonProperty("C")]
        public double C { get; set; }

        [JsonProperty("Wno")]
        public double Wno { get; set; }

        [JsonProperty("Sw1")]
        public double Sw1 { get; set; }

        [JsonProperty("Sw2")]
        public double Sw2 { get; set; }

        [JsonProperty("Sw3")]
        public double Sw3 { get; set; }

        [JsonProperty("Qf")]
        public double Qf { get; set; }

        [JsonProperty("Qw")]
        public double Qw { get; set; }

        [JsonProperty("ro")]
        public double ro { get; set; }

        [JsonProperty("H")]
        public double H { get; set; }

        /// <summary>
        /// The key holds a Greek letter and parentheses. The attribute string has to match the JSON
        /// key character for character, apart from letter case, which Newtonsoft ignores when no
        /// exact match exists.
        /// </summary>
        [JsonProperty("tan(α)")]
        public double tan_a { get; set; }

        [JsonProperty("Qs")]
        public double Qs { get; set; }

        [JsonProperty("Iw")]
        public double Iw { get; set; }

        [JsonProperty("zA")]
        public double zA { get; set; }

        [JsonProperty("zB")]
        public double zB { get; set; }

        [JsonProperty("zC")]
        public double zC { get; set; }

        [JsonProperty("wA")]
        public double wA { get; set; }

        [JsonProperty("wB")]
        public double wB { get; set; }

        [JsonProperty("wC")]
        public double wC { get; set; }

        [JsonProperty("SwA")]
        public double SwA { get; set; }

        [JsonProperty("SwB")]
        public double SwB { get; set; }

        [JsonProperty("SwC")]
        public double SwC { get; set; }

        [JsonProperty("SzA")]
        public double SzA { get; set; }

        [JsonProperty("SzB")]
        public double SzB { get; set; }

        [JsonProperty("SzC")]
        public double SzC { get; set; }

        [JsonProperty("rts")]
        public double rts { get; set; }

        [JsonProperty("ho")]
        public double ho { get; set; }

        [JsonProperty("PA")]
        public double PA { get; set; }

        [JsonProperty("PB")]
        public double PB { get; set; }

        /// <summary>
        /// This is the first of the keys that contain " / " followed by a number. The spaces belong
        /// to the key itself, so "Ix/106" without spaces would not bind here.
        /// </summary>
        [JsonProperty("Ix / 106")]
        public double Ix__106 { get; set; }

        [JsonProperty("Zx / 103")]
        public double Zx__103 { get; set; }

        [JsonProperty("Sx / 103")]
        public double Sx__103 { get; set; }

        [JsonProperty("Iy / 106")]
        public double Iy__106 { get; set; }

        [JsonProperty("Zy / 103")]
        public double Zy__103 { get; set; }

        [JsonProperty("Sy / 103")]
        public double Sy__103 { get; set; }

        [JsonProperty("Iz / 106")]
        public double Iz__106 { get; set; }

        [JsonProperty("Sz / 103")]
        public double Sz__103 { get; set; }

        [JsonProperty("J / 103")]
        public double J__103 { get; set; }

        /// <summary>
        /// The key follows the same spaced-slash pattern. The property name swaps " / " for a
        /// double underscore.
        /// </summary>
        [JsonProperty("Cw / 109")]
        public double Cw__109 { get; set; }

        [JsonProperty("C / 103")]
        public double C__103 { get; set; }

        [JsonProperty("Sw1 / 106")]
        public double Sw1__106 { get; set; }

        [JsonProperty("Sw2 / 106")]
        public double Sw2__106 { get; set; }

        [JsonProperty("Sw3 / 106")]
        public double Sw3__106 { get; set; }

        [JsonProperty("Qf / 103")]
        public double Qf__103 { get; set; }

        [JsonProperty("Qw / 103")]
        public double Qw__103 { get; set; }

        /// <summary>
        /// The sample gives null for this key and for most of the keys that follow. Only keys that
        /// appear in the JSON with a value set their properties.
        /// </summary>
        [JsonProperty("Iw / 106")]
        public double Iw__106 { get; set; }

        [JsonProperty("SwA / 103")]
        public double SwA__103 { get; set; }

        [JsonProperty("SwB / 103")]
        public double SwB__103 { get; set; }

        [JsonProperty("SwC / 103")]
        public double SwC__103 { get; set; }

        [JsonProperty("SzA / 103")]
        public double SzA__103 { get; set; }

        [JsonProperty("SzB / 103")]
        public double SzB__103 { get; set; }

        [JsonProperty("SzC / 103")]
        public double SzC__103 { get; set; }

        /// <summary>
        /// This starts the _m set, which pairs with the plain set only by name. In the sample this
        /// label is "W410x38.8" while the plain label is "W16X26", so the two labels can differ
        /// within one object.
        /// </summary>
        [JsonProperty("EDI_Std_Nomenclature_m")]
        public string EDI_Std_Nomenclature_m { get; set; }

        [JsonProperty("AISC_Manual_Label_m")]
        public string AISC_Manual_Label_m { get; set; }

        /// <summary>
        /// In the sample the _m values are bare JSON numbers, such as 38.8 here and 49200 for A_m.
        /// They bind to double with no string conversion.
        /// </summary>
        [JsonProperty("W_m")]
        public double W_m { get; set; }

        [JsonProperty("A_m")]
        public double A_m { get; set; }

        [JsonProperty("d_m")]
        public double d_m { get; set; }

        [JsonProperty("ddet_m")]
        public double ddet_m { get; set; }

        [JsonProperty("Ht_m")]
        public double Ht_m { get; set; }

        [JsonProperty("h_m")]
        public double h_m { get; set; }

        [JsonProperty("OD_m")]
        public double OD_m { get; set; }

        [JsonProperty("bf_m")]
        public double bf_m { get; set; }

        [JsonProperty("bfdet_m")]
        public double bfdet_m { get; set; }

        [JsonProperty("B_m")]
        public double B_m { get; set; }

        [JsonProperty("b_m")]
        public double b_m { get; set; }

        [JsonProperty("ID_m")]
        public double ID_m { get; set; }

        [JsonProperty("tw_m")]
        public double tw_m { get; set; }

        [JsonProperty("twdet_m")]
        public double twdet_m { get; set; }

        /// <summary>
        /// This mirrors twdet__2 with the _m suffix added after the rewritten slash. The sample
        /// value is 3.92.
        /// </summary>
        [JsonProperty("twdet/2_m")]
        public double twdet__2_m { get; set; }

        [JsonProperty("tf_m")]
        public double tf_m { get; set; }

        [JsonProperty("tfdet_m")]
        public double tfdet_m { get; set; }

        [JsonProperty("t_m")]
        public double t_m { get; set; }

        [JsonProperty("tnom_m")]
        public double tnom_m { get; set; }

        [JsonProperty("tdes_m")]
        public double tdes_m { get; set; }

        [JsonProperty("kdes_m")]
        public double kdes_m { get; set; }

        [JsonProperty("kdet_m")]
        public double kdet_m { get; set; }

        [JsonProperty("k1_m")]
        public double k1_m { get; set; }

        [JsonProperty("x_m")]
        public double x_m { get; set; }

        [JsonProperty("y_m")]
        public double y_m { get; set; }

        [JsonProperty("eo_m")]
        public double eo_m { get; set; }

        [JsonProperty("xp_m")]
        public double xp_m { get; set; }

        [JsonProperty("yp_m")]
        public double yp_m { get; set; }

        [JsonProperty("bf/2tf_m")]
        public double bf__2tf_m { get; set; }

        [JsonProperty("b/t_m")]
        public double b__t_m { get; set; }

        [JsonProperty("b/tdes_m")]
        public double b__tdes_m { get; set; }

        [JsonProperty("h/tw_m")]
        public double h__tw_m { get; set; }

        [JsonProperty("h/tdes_m")]
        public double h__tdes_m { get; set; }

        /// <summary>
        /// This name uses a double underscore, while its plain counterpart D_t uses one. The pair
        /// is linked only through their attribute strings, not by a shared naming rule.
        /// </summary>
        [JsonProperty("D/t_m")]
        public double D__t_m { get; set; }

        /// <summary>
        /// The sample value is 160, set only from the "Ix / 106_m" key. It does not change Ix or
        /// Ix__106.
        /// </summary>
        [JsonProperty("Ix / 106_m")]
        public double Ix__106_m { get; set; }

        [JsonProperty("Zx / 103_m")]
        public double Zx__103_m { get; set; }

        [JsonProperty("Sx / 103_m")]
        public double Sx__103_m { get; set; }

        [JsonProperty("rx_m")]
        public double rx_m { get; set; }

        [JsonProperty("Iy / 106_m")]
        public double Iy__106_m { get; set; }

        [JsonProperty("Zy / 103_m")]
        public double Zy__103_m { get; set; }

        [JsonProperty("Sy / 103_m")]
        public double Sy__103_m { get; set; }

        [JsonProperty("ry_m")]
        public double ry_m { get; set; }

        [JsonProperty("Iz / 106_m")]
        public double Iz__106_m { get; set; }

        [JsonProperty("rz_m")]
        public double rz_m { get; set; }

        [JsonProperty("Sz / 103_m")]
        public double Sz__103_m { get; set; }

        [JsonProperty("J / 103_m")]
        public double J__103_m { get; set; }

        /// <summary>
        /// Suffixed keys keep the spaced slash and add _m at the very end, so the attribute must
        /// reproduce both parts.
        /// </summary>
        [JsonProperty("Cw / 109_m")]
        public double Cw__109_m { get; set; }

        [JsonProperty("C / 103_m")]
        public double C__103_m { get; set; }

        [JsonProperty("Wno_m")]
        public double Wno_m { get; set; }

        [JsonProperty("Sw1 / 106_m")]
        public double Sw1__106_m { get; set; }

        [JsonProperty("Sw2 / 106_m")]
        public double Sw2__106_m { get; set; }

        [JsonProperty("Sw3 / 106_m")]
        public double Sw3__106_m { get; set; }

        [JsonProperty("Qf / 103_m")]
        public double Qf__103_m { get; set; }

        [JsonProperty("Qw / 103_m")]
        public double Qw__103_m { get; set; }

        [JsonProperty("ro_m")]
        public double ro_m { get; set; }

        [JsonProperty("H_m")]
        public double H_m { get; set; }

        /// <summary>
        /// This pairs with tan_a, but its name has a double underscore where tan_a has one. Only
        /// the attribute strings decide binding.
        /// </summary>
        [JsonProperty("tan(α)_m")]
        public double tan__a_m { get; set; }

        [JsonProperty("Qs_m")]
        public double Qs_m { get; set; }

        [JsonProperty("Iw / 106_m")]
        public double Iw__106_m { get; set; }

        [JsonProperty("zA_m")]
        public double zA_m { get; set; }

        [JsonProperty("zB_m")]
        public double zB_m { get; set; }

        [JsonProperty("zC_m")]
        public double zC_m { get; set; }

        [JsonProperty("wA_m")]
        public double wA_m { get; set; }

        [JsonProperty("wB_m")]
        public double wB_m { get; set; }

        [JsonProperty("wC_m")]
        public double wC_m { get; set; }

        [JsonProperty("SwA / 103_m")]
        public double SwA__103_m { get; set; }

        [JsonProperty("SwB / 103_m")]
        public double SwB__103_m { get; set; }

        [JsonProperty("SwC / 103_m")]
        public double SwC__103_m { get; set; }

        [JsonProperty("SzA / 103_m")]
        public double SzA__103_m { get; set; }

        [JsonProperty("SzB / 103_m")]
        public double SzB__103_m { get; set; }

        [JsonProperty("SzC / 103_m")]
        public double SzC__103_m { get; set; }

        /// <summary>
        /// The sample value is 35.6, while the plain rts is null there. The two sets are filled
        /// independently and need not both be present.
        /// </summary>
        [JsonProperty("rts_m")]
        public double rts_m { get; set; }

        [JsonProperty("ho_m")]
        public double ho_m { get; set; }

        [JsonProperty("PA_m")]
        public double PA_m { get; set; }

        /// <summary>
        /// This is the last property. The sample value is 0.02. With no constructor logic or
        /// validation, every property stays settable after deserialization, and nothing keeps a
        /// plain value and its _m partner in step.
        /// </summary>
        [JsonProperty("PB_m")]
        public double PB_m { get; set; }

    }
}
