/*
 * Turns one numeric connection-property option, read through the Femap API, into a row with a
 * title, display text and target tab. GetTitleValueConnectionProperties receives the option index
 * and its stored double. It builds a default number text and an integer code once, then a single
 * switch picks the title, formats the value and sets the ConnectionPropsTab for that index. Values
 * are shown in one of four ways: as the plain number, as On/Off from a sign test, as "Off" for
 * zero or non-positive input, or as a label decoded from a Femap enumeration code. Indices that
 * are not listed return null, and the method keeps no state between calls.
 */
using FemapAPI2020;
using System;
using System.IO;
using System.Linq;

namespace DALTEDOR.FemapAPI
{
    public partial class FemapEntityReader : FemapBase
    {
        /// <summary>
        /// Maps option index i and its raw double to a new row object. i is compared with integer
        /// casts of FdePropertyOption members and, in the last group, DisCONTACT6Type members, so
        /// both enumerations share one index space in this switch. C# rejects duplicate constant
        /// case labels, so no two of those casts can be equal. Each call builds a fresh object, so
        /// a caller can change a returned row without affecting any other row.
        /// </summary>
        private Entity.ConnectionProperties.TitleValueConnectionProperties GetTitleValueConnectionProperties(int i, double value)
        {
            // strValue starts as the plain number text, so the decoders without a default branch
            // fall back to it when the integer code matches none of their labels. For example, a
            // code that fits no member shows as its digits, such as "42". double.ToString() uses
            // the current culture, so 0.5 can appear as "0,5" on some systems.
            string strValue = value.ToString();
            // iValue is computed once for all branches, even those that only need the double; the
            // decoding switches compare it with integer casts of Femap enumerations.
            // GetIntFromDouble decides how a fractional double becomes an integer. A stored 2.0
            // and a stored 1.9999 therefore reach the same label only if that helper maps them to
            // the same integer.
            int iValue = GetIntFromDouble(value);

            // Each case returns at once, so nothing falls through and the order of the cases does
            // not change the result. The comments above groups of cases name a source tab, but the
            // Tab set on each object decides where the row appears, and some rows inside a group
            // use a different tab from their neighbours.
            switch (i)
            {
                // Tab 4
                case (int)FdePropertyOption.FDEPRO_BEARING_STLIN:
                    // Plain numeric options pass value.ToString() through unchanged, so zero shows
                    // as "0" rather than "Off"; compare the zero-means-Off rows below. Every row
                    // in this first group is placed on ConnectionPropsTab.Abaqus.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Static, T1", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.Abaqus };
                case (int)FdePropertyOption.FDEPRO_BEARING_STLINT2:
                    // The T2 variant uses the same plain number form as T1, so the two rows differ
                    // only in title.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Static, T2", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.Abaqus };
                case (int)FdePropertyOption.FDEPRO_BEARING_DYNLIN:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Dynamic", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.Abaqus };
                case (int)FdePropertyOption.FDEPRO_BEARING_EXP:
                    // The decay exponent is shown as given, so a value such as 0.25 appears as
                    // "0.25" and a negative value keeps its minus sign.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Decay Exp", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.Abaqus };
                case (int)FdePropertyOption.FDEPRO_BEARING_VISCOR:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Viscous", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.Abaqus };
                case (int)FdePropertyOption.FDEPRO_BEARING_DAMPR:
                    // Damping is not range-checked here; whatever double the model holds, zero or
                    // negative included, is printed as it is.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Damping", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.Abaqus };
                case (int)FdePropertyOption.FDEPRO_BEARING_SLSLID:
                    // On/Off flags use a strict greater-than test. A value of 1 gives "On", while
                    // 0 and any negative value, such as -1, give "Off". The number itself is never
                    // shown for these rows.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Small Sliding", Value = value > 0d ? "On" : "Off", Tab = Entity.ConnectionProperties.ConnectionPropsTab.Abaqus };
                case (int)FdePropertyOption.FDEPRO_BEARING_CRP:
                    // Only an exact zero is shown as "Off"; any other number, negatives included,
                    // is printed, so -0.2 appears as "-0.2". Because the double is tested for
                    // exact equality, a tiny nonzero value such as 1E-12 is printed as a number,
                    // not as "Off".
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Critical Penetration", Value = value == 0 ? "Off": value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.Abaqus };
                case (int)FdePropertyOption.FDEPRO_BEARING_EXQZN:
                    // Follows the same zero-means-Off rule: 0 gives "Off" and 0.05 gives "0.05".
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Extension Zone", Value = value == 0 ? "Off" : value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.Abaqus };
                case (int)FdePropertyOption.FDEPRO_BEARING_SMOOTH:
                    // Smoothing also replaces only an exact 0 with "Off"; every other value,
                    // including negative ones, is printed.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Smoothing", Value = value == 0 ? "Off" : value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.Abaqus };
                case (int)FdePropertyOption.FDEPRO_BEARING_TIED:
                    // Tied is a flag like Small Sliding, so 1 and 2 both display as "On" and the
                    // stored magnitude is lost in the display text.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Tied", Value = value > 0d ? "On" : "Off", Tab = Entity.ConnectionProperties.ConnectionPropsTab.Abaqus };
                case (int)FdePropertyOption.FDEPRO_BEARING_WEXPL:
                    // The explicit weight uses the zero-means-Off rule, so "Off" and "0" never
                    // both occur for this row.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Weight (Explicit)", Value = value == 0 ? "Off" : value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.Abaqus };
                case (int)FdePropertyOption.FDEPRO_BEARING_THIKS:
                    // Thickness / Area uses the plain form, so zero appears as "0", unlike the
                    // neighbouring weight and slide-distance rows.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Thickness / Area", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.Abaqus };
                case (int)FdePropertyOption.FDEPRO_BEARING_SLDMAX:
                    // Zero is shown as "Off"; a positive distance such as 0.3 appears as "0.3",
                    // and a negative one is printed with its sign.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Max Slide Distance", Value = value == 0 ? "Off": value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.Abaqus };
                case (int)FdePropertyOption.FDEPRO_BEARING_ICFRIC:
                    // The friction type is decoded from iValue, not value, so a stored 3.0 is
                    // compared as the integer 3 against the FdeBearingCycFriction members. This
                    // switch has no default, so an unmatched code leaves the number text from the
                    // top of the method in strValue.
                    switch(iValue)
                    {
                        case (int)FdeBearingCycFriction.FBEARING_CYCLIC_FRICTION_DEFAULT:
                            strValue = "Default";
                            break;
                        case (int)FdeBearingCycFriction.FBEARING_CYCLIC_FRICTION_ES:
                            strValue = "ELASTIC SLIP";
                            break;
                        case (int)FdeBearingCycFriction.FBEARING_CYCLIC_FRICTION_LAGRANGE:
                            strValue = "LAGRANGE";
                            break;
                        case (int)FdeBearingCycFriction.FBEARING_CYCLIC_FRICITON_ROUGH:
                            strValue = "ROUGH";
                            break;
                        case (int)FdeBearingCycFriction.FBEARING_CYCLIC_FRICITON_SLIP:
                            strValue = "SLIP TOLERANCE";
                            break;
                    }
                    // Returns whatever text the inner switch left in strValue. The title "Friction
                    // Type" is used again by a row on ConnectionPropsTab.Marc further down, so a
                    // consumer that tells rows apart must check Tab as well as Title.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Friction Type", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.Abaqus };
                case (int)FdePropertyOption.FDEPRO_BEARING_SETIC:
                    // The slip value is printed as a number even though the friction-type row
                    // above it is decoded into a label.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Slip Value", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.Abaqus };
                case (int)FdePropertyOption.FDEPRO_BEARING_SS2SS:
                    // The shear stress limit is shown without checks; a zero or negative value is
                    // printed as it is.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Max Shear Stress", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.Abaqus };
                case (int)FdePropertyOption.FDEPRO_BEARING_ADJUST:
                    // Adjust uses the zero-means-Off rule, so 0 gives "Off" and 0.01 gives "0.01".
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Adjust", Value = value == 0 ? "Off" : value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.Abaqus };
                case (int)FdePropertyOption.FDEPRO_BEARING_APPROACH:
                    // Approach is a flag: any positive value gives "On", and zero or a negative
                    // value gives "Off".
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Approach", Value = value > 0 ? "On" : "Off", Tab = Entity.ConnectionProperties.ConnectionPropsTab.Abaqus };
                case (int)FdePropertyOption.FDEPRO_BEARING_SURF_TO_SURF:
                    // The surface-to-surface flag follows the same greater-than-zero test, and
                    // this is the last row placed on ConnectionPropsTab.Abaqus in this group.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Surface to Surface Contact", Value = value > 0 ? "On" : "Off", Tab = Entity.ConnectionProperties.ConnectionPropsTab.Abaqus };

                // Tab 7
                case (int)FdePropertyOption.FDEPRO_BEARING_CONTACT_TYPE:
                    // This decoder compares with bare integers instead of enum members, and its
                    // default sets a label, so it never falls back to number text. A code of 3
                    // gives "Constraint", while 0, 14 or -1 all give "Default / General".
                    switch (iValue)
                    {
                        // Putting default first does not change matching in C#; it is chosen only
                        // when no case label equals iValue, wherever it is written in the switch.
                        default:
                            strValue = "Default / General";
                            break;
                        // The integer labels 1 to 13 are matched exactly, so a stored 1.0 reaches
                        // "Automatic" only if GetIntFromDouble turns it into 1.
                        case 1:
                            strValue = "Automatic";
                            break;
                        case 2:
                            strValue = "Old/Non - Automatic";
                            break;
                        case 3:
                            strValue = "Constraint";
                            break;
                        case 4:
                            strValue = "Eroding";
                            break;
                        case 5:
                            strValue = "Force Transducer";
                            break;
                        case 6:
                            strValue = "Forming";
                            break;
                        case 7:
                            strValue = "Rigid,";
                            break;
                        case 8:
                            strValue = "Single Edge";
                            break;
                        case 9:
                            strValue = "Sliding Only";
                            break;
                        case 10:
                            strValue = "Tiebreak";
                            break;
                        case 11:
                            strValue = "Tied";
                            break;
                        case 12:
                            strValue = "Tied Shell Edge";
                            break;
                        case 13:
                            strValue = "Tied Shell Edge to Surface";
                            break;
                    }
                    // Rows from this case through the Formul. Opt. row are placed on
                    // ConnectionPropsTab.LsDyna, whether they are decoded or printed as numbers.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Type", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };                
                case (int)FdePropertyOption.FDEPRO_BEARING_ONE_WAY_CONTACT:
                    // One-way contact is a flag: values above zero show "On", and everything else
                    // shows "Off".
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "One Way Contact", Value = value > 0 ? "On" : "Off", Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };                
                case (int)FdePropertyOption.FDEPRO_BEARING_OFFSET_CONSTRAINED:
                    // This decoder has a default, so any code other than the two listed
                    // FdeContactOffsetConst members, out-of-range ones included, is shown as both
                    // options off rather than as a number.
                    switch (iValue)
                    {
                        case (int)FdeContactOffsetConst.FDE_CONTACT_OFFSET_ON_CONST_OFF:
                            strValue = "Offset On and Constrained Off";
                            break;
                        case (int)FdeContactOffsetConst.FDE_CONTACT_OFFSET_ON_CONST_ON:
                            strValue = "Both Offset and Constrained On";
                            break;
                        default:
                            strValue = "Both Offset and Constrained Off";
                            break;
                    }
                    // The row always carries one of three fixed texts here, because the default
                    // branch above replaces the number text.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Offset and Constrained", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_PENETRATION:
                    // The penetration decoder has the same shape as the offset one: two named
                    // FdeContactPenAlgo states, and a default that reports both options off for
                    // any other code.
                    switch (iValue)
                    {
                        case (int)FdeContactPenAlgo.FDE_CONTACT_PENETRATION_ON_SHORTDIAG_OFF:
                            strValue = "Pen\u00ADetration On and Shortest Diagonal Off";
                            break;
                        case (int)FdeContactPenAlgo.FDE_CONTACT_PENETRATION_ON_SHORTDIAG_ON:
                            strValue = "Both Pen\u00ADetration and Shortest Diagonal On";
                            break;
                        default:
                            strValue = "Both Pen\u00ADetration and Shortest Diagonal Off";
                            break;
                    }
                    // Like the offset row, this row never shows number text, because every code
                    // ends in one of the three labels.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Penetration", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_BIRTH:
                    // Birth shows the number only when it is positive: 0.0 and -1 both display
                    // "Off", while 0.25 displays "0.25". This differs from the rows on the first
                    // tab, where only an exact zero becomes "Off".
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Birth", Value = value > 0 ? value.ToString() : "Off", Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_DEATH:
                    // Death uses the same positive-only rule as Birth, so a negative death value
                    // is hidden behind "Off".
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Death", Value = value > 0 ? value.ToString() : "Off", Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_SFSP:
                    // The slave penalty scale factor is printed as a plain number, so a factor of
                    // 1 shows as "1".
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Scale Factors Slave Penalty Stiffness", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_SFMP:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Scale Factors Master Penalty Stiffness", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_THKS:
                    // The slave thickness override shows a number only when it is greater than
                    // zero; zero and negative values display "Off".
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Thickness Overrides Slave", Value = value > 0 ? value.ToString() : "Off", Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_THKM:
                    // The master thickness override follows the same positive-only rule as the
                    // slave override above.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Thickness Overrides Master", Value = value > 0 ? value.ToString() : "Off", Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_SFTYPT3SP:
                    // Thickness scale factors use the plain form, so zero is shown as "0" rather
                    // than "Off", unlike the override rows.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Scale Factors Slave Thickness", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_SFTYPT3MP:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Scale Factors Master Thickness", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_SFCF:
                    // Coulomb friction scale factor and the viscous one below are printed
                    // directly, with no range check.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Scale Factors Coulomb Friction", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_SFVF:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Scale Factors Viscous Friction", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_SFPROP3SL:
                    // Slave and master force output are flags; only values greater than zero
                    // display "On".
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Output Slave Forces", Value = value > 0 ? "On" : "Off", Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_SFPROP3MS:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Output Master Forces", Value = value > 0 ? "On" : "Off", Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_SFFPEN:
                    // value is printed as number text although the title refers to an identifier,
                    // so a whole double such as 5.0 prints as "5" and a fractional one keeps its
                    // decimals.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Rigid Function Force vs.Penetration(ID of FEMAP Function)", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_SFFMETH:
                    // The rigid force method is decoded against FdeRigidForceTemp members with no
                    // default, so a code outside the four listed members prints as number text.
                    switch(iValue)
                    {
                        case (int)FdeRigidForceTemp.FRIC_TOTAL_OR_PEN_BY_AREA:
                            strValue = "Total Force / Penetration";
                            break;
                        case (int)FdeRigidForceTemp.FRIC_NODAL:
                            strValue = "Nodal Force / Penetration";
                            break;
                        case (int)FdeRigidForceTemp.FRIC_PRESSURE:
                            strValue = "Pressure / Penetration";
                            break;
                        case (int)FdeRigidForceTemp.FRIC_TOTAL_FORCE:
                            strValue = "Total Force / Penetration";
                            break;                        
                    }
                    // The row title is fixed; only the Value text depends on which member matched.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Rigid Force Method", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_SFURF:
                    // The unloading stiffness is printed as a number without any Off substitution.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Rigid Unloading Stiffness", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_TNF:
                    // The tiebreak failure and exponent rows here and below all use the plain
                    // number form, so a zero failure value shows as "0".
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Tiebreak Normal Failure", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_TSF:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Tiebreak Shear Failure", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_TNE:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Tiebreak Normal Exponent", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_TSE:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Tiebreak Shear Exponent", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_TFSPEN:
                    // As with the rigid function row, the identifier is printed from the double,
                    // so a whole number shows without decimals.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Tiebreak Function - Resisting Stress / Opening(ID of FEMAP Function)", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_ESYS:
                    // The three eroding options are flags decided by value > 0, so they never show
                    // the stored number.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Eroding Symmetry On", Value = value > 0 ? "On" : "Off", Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_EIN:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Eroding Interior Node Erosion", Value = value > 0 ? "On" : "Off", Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_EIS:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Eroding Interior Solid Erosion", Value = value > 0 ? "On" : "Off", Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_CONSTRAINT:
                    // The constraint type is decoded against three FdeRigidContactType members;
                    // with no default, any other code keeps the number text.
                    switch (iValue)
                    {
                        case (int)FdeRigidContactType.FRC_CONST_TYPE_SYMM:
                            strValue = "Symmetric Constraint";
                            break;
                        case (int)FdeRigidContactType.FRC_CONST_TYPE_SLAVE:
                            strValue = "Slave Nodes Constrained";
                            break;
                        case (int)FdeRigidContactType.FRC_CONST_TYPE_MASTER:
                            strValue = "Master Nodes Constrained";
                            break;
                    }
                    // The value is either one of the three constraint labels or the raw number
                    // text.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Constraint", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_FS:
                    // The static, dynamic, decay and viscous friction rows below are all printed
                    // as numbers on ConnectionPropsTab.LsDyna.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Friction Static", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_FD:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Friction Dynamic", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_FE:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Friction Exp.Decay", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_FV:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Friction Viscous", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_FVD:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Friction Viscous Damping", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_FORMUL_OPT:
                    // The formulation option is decoded against five FdeContactPathStatus members,
                    // and an unmatched code keeps the number text.
                    switch (iValue)
                    {
                        case (int)FdeContactPathStatus.FDE_CONTACT_PATH_STATUS_NONE:
                            strValue = "None";
                            break;
                        case (int)FdeContactPathStatus.FDE_CONTACT_PATH_STATUS_SMOOTH:
                            strValue = "Smooth";
                            break;
                        case (int)FdeContactPathStatus.FDE_CONTACT_PATH_STATUS_MORTAR_TIED:
                            strValue = "Mortar + Tied";
                            break;
                        case (int)FdeContactPathStatus.FDE_CONTACT_PATH_STATUS_MORTAR:
                            strValue = "Mortar";
                            break;
                        case (int)FdeContactPathStatus.FDE_CONTACT_PATH_STATUS_TIED:
                            strValue = "Tied";
                            break;
                    }
                    // This is the last row of the first LsDyna block; more LsDyna rows appear
                    // later under the TYPT11 heading.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Formul. Opt.", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };                

                // Tab 9
                case (int)FdePropertyOption.FDEPRO_BEARING_CONTOL:
                    // Rows from here through the Cutoff Strain Rate row are placed on
                    // ConnectionPropsTab.Marc.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Contact Tolerance", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.Marc };
                case (int)FdePropertyOption.FDEPRO_BEARING_FNTOL:
                    // The separation force is printed as given, so a zero separation force appears
                    // as "0".
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Separation Force", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.Marc };
                case (int)FdePropertyOption.FDEPRO_BEARING_CINTERF:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Interference", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.Marc };
                case (int)FdePropertyOption.FDEPRO_BEARING_RELACYN:
                    // The contact displacement mode is decoded against three FdeContactRelDisp
                    // members; an unmatched code keeps the number text.
                    switch (iValue)
                    {
                        case (int)FdeContactRelDisp.FDE_CONTACT_RELATIVE_DISP:
                            strValue = "Relative Contact Disp";
                            break;
                        case (int)FdeContactRelDisp.FDE_CONTACT_NONRELATIVE_DISP:
                            strValue = "Not Relative Contact Disp";
                            break;
                        case (int)FdeContactRelDisp.FDE_RELATIVE_INIT_CONTACT:
                            strValue = "Initially in Contact";
                            break;
                    }
                    // The Contact Disp row holds either one of those three labels or the raw
                    // number.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Contact Disp", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.Marc };
                case (int)FdePropertyOption.FDEPRO_BEARING_FRIC:
                    // The friction type for this tab uses FdeContactTYPT1FRIC, a different
                    // enumeration from the one used for the Abaqus friction row. The same integer
                    // can therefore give different labels on the two tabs.
                    switch(iValue)
                    {
                        case (int)FdeContactTYPT1FRIC.FDE_CONTACT_FRIC_NONE:
                            strValue = "None";
                            break;
                        case (int)FdeContactTYPT1FRIC.FDE_CONTACT_FRIC_SHEAR:
                            strValue = "Shear";
                            break;
                        case (int)FdeContactTYPT1FRIC.FDE_CONTACT_FRIC_COULOMB:
                            strValue = "Coulomb";
                            break;
                        case (int)FdeContactTYPT1FRIC.FDE_CONTACT_FRIC_SHEAR_ROLL:
                            strValue = "Shear with Rolling";
                            break;
                        case (int)FdeContactTYPT1FRIC.FDE_CONTACT_FRIC_COULOMB_ROLL:
                            strValue = "Coulomb with Rolling";
                            break;
                        case (int)FdeContactTYPT1FRIC.FDE_CONTACT_FRIC_COULOMB_STICK_SLIP:
                            strValue = "Stick-Slip Coulomb";
                            break;
                    }
                    // The title matches the Abaqus friction row, and only Tab tells the two apart.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Friction Type", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.Marc };
                case (int)FdePropertyOption.FDEPRO_BEARING_VEL:
                    // The sticking velocity is printed without checks, so a zero velocity shows as
                    // "0".
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Sticking Velocity", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.Marc };
                case (int)FdePropertyOption.FDEPRO_BEARING_FPEN:
                    // Based On Force is a flag: positive values give "On", and zero or negative
                    // values give "Off".
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Based On Force", Value = value > 0 ? "On" : "Off", Tab = Entity.ConnectionProperties.ConnectionPropsTab.Marc };
                case (int)FdePropertyOption.FDEPRO_BEARING_IPCN:
                    // The contact type is matched against four FdeContactTypeBit members by exact
                    // equality, so a code that combines several of them matches none and is shown
                    // as number text.
                    switch (iValue)
                    {
                        case (int)FdeContactTypeBit.FDE_CONTTYPT3B_DEFAULT:
                            strValue = "Default";
                            break;
                        case (int)FdeContactTypeBit.FDE_CONTTYPT3B_INTERF_KINEM:
                            strValue = "Interference Kinematic";
                            break;
                        case (int)FdeContactTypeBit.FDE_CONTTYPT3B_SUPPRESS_BBOX:
                            strValue = "Suppress Bounding Box";
                            break;
                        case (int)FdeContactTypeBit.FDE_CONTTYPT3B_DONT_RESET_NCYCLE:
                            strValue = "Do Not Reset NCYCLE";
                            break;
                    }
                    // The title "Contact Type" is also used on other tabs further down, so Tab is
                    // needed to tell these rows apart.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Contact Type", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.Marc };
                case (int)FdePropertyOption.FDEPRO_BEARING_ISHLP:
                    // Shell contact is decoded against five FdeContactShell members, and any other
                    // code falls back to the number text.
                    switch (iValue)
                    {
                        case (int)FdeContactShell.FDE_CONTACT_SHELL_BOTH_SIDES:
                            strValue = "Two-Sided";
                            break;
                        case (int)FdeContactShell.FDE_CONTACT_SHELL_BOTTOM_SIDE:
                            strValue = "Bottom Layer";
                            break;
                        case (int)FdeContactShell.FDE_CONTACT_NO_THICK_BOTTOM_SIDE:
                            strValue = "No Thick Bottom";
                            break;
                        case (int)FdeContactShell.FDE_CONTACT_SHELL_TOP_SIDE:
                            strValue = "Top Layer";
                            break;
                        case (int)FdeContactShell.FDE_CONTACT_NO_THICK_TOP_SIDE:
                            strValue = "No Thick Top";
                            break;
                    }
                    // Returns the shell side label, or the number if no member matched.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Shell Contact", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.Marc };
                case (int)FdePropertyOption.FDEPRO_BEARING_BIAS:
                    // The tolerance bias is printed as a plain number.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Tolerance Bias", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.Marc };
                case (int)FdePropertyOption.FDEPRO_BEARING_BEAMTOL:
                    // Beam-beam contact is shown as a flag even though its option name refers to a
                    // tolerance; only the sign of the value is used.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Beam-Beam Contact", Value = value > 0 ? "On" : "Off", Tab = Entity.ConnectionProperties.ConnectionPropsTab.Marc };
                case (int)FdePropertyOption.FDEPRO_BEARING_CHATT:
                    // Chattering control is decoded against four FdeChattering members, and an
                    // unmatched code keeps the number text.
                    switch (iValue)
                    {
                        case (int)FdeChattering.FDE_CONTACT_CHATT_ITERATION_WHEN_CHANG:
                            strValue = "Iterate when Separate";
                            break;
                        case (int)FdeChattering.FDE_CONTACT_CHATT_SEPARATED_AT_BEGIN:
                            strValue = "Separate at Beginning";
                            break;
                        case (int)FdeChattering.FDE_CONTACT_CHATT_NO_ITERATION:
                            strValue = "No Chattering";
                            break;
                        case (int)FdeChattering.FDE_CONTACT_CHATT_BOTH:
                            strValue = "Both 1 and 2";
                            break;
                    }
                    // The title contains two spaces between its first two words, so an exact text
                    // match must use it as written.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Separation  Checking Control", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.Marc };
                case (int)FdePropertyOption.FDEPRO_BEARING_even_spaced:
                    // This title ends with a space, which an exact match against the title must
                    // include.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Max Separation ", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.Marc };
                case (int)FdePropertyOption.FDEPRO_BEARING_USE_STRESS:
                    // Stress-based separation checking is a flag decided by value > 0.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Separation Checking Based on Stress", Value = value > 0 ? "On" : "Off", Tab = Entity.ConnectionProperties.ConnectionPropsTab.Marc };
                case (int)FdePropertyOption.FDEPRO_BEARING_COEF:
                    // The coefficient multiplier, force tolerance and strain-rate rows below are
                    // all printed as numbers on ConnectionPropsTab.Marc.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Coefficient Multiplier", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.Marc };
                case (int)FdePropertyOption.FDEPRO_BEARING_FTOL:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Force Tolerance", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.Marc };
                case (int)FdePropertyOption.FDEPRO_BEARING_TRANSREGION:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Transition Region", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.Marc };
                case (int)FdePropertyOption.FDEPRO_BEARING_AVGSTRAINRATE:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Average Strain Rate", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.Marc };
                case (int)FdePropertyOption.FDEPRO_BEARING_CUTOFFSTRAINRATE:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Cutoff Strain Rate", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.Marc };

                // Tab 3
                case (int)FdePropertyOption.FDEPRO_BEARING_IPENALTYSEG:
                    // Rows in this group are placed on ConnectionPropsTab.OptionsTiedNF. The
                    // penalty criteria here and the tangential criteria below are decoded with the
                    // same FdePenaltyStiffCrit members, so one code gives the same label in both
                    // rows.
                    switch (iValue)
                    {
                        case (int)FdePenaltyStiffCrit.FDE_CONTACT_STIFF_CALCULATED:
                            strValue = "Program Calculated";
                            break;
                        case (int)FdePenaltyStiffCrit.FDE_CONTACT_STIFF_USER_SPEC:
                            strValue = "User Defined";
                            break;
                    }
                    // The row shows "Program Calculated", "User Defined" or the raw number text.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Penalty Stiffness Criteria", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.OptionsTiedNF };
                case (int)FdePropertyOption.FDEPRO_BEARING_NKSEG:
                    // The normal stiffness is printed whatever the criteria row says, so a
                    // stiffness value is shown even when the criteria code means program
                    // calculated.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Normal Stiffness", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.OptionsTiedNF };
                case (int)FdePropertyOption.FDEPRO_BEARING_ITANSTIFFCRITSEG:
                    // The same two-member decoder as the penalty criteria, applied to the
                    // tangential option index.
                    switch (iValue)
                    {
                        case (int)FdePenaltyStiffCrit.FDE_CONTACT_STIFF_CALCULATED:
                            strValue = "Program Calculated";
                            break;
                        case (int)FdePenaltyStiffCrit.FDE_CONTACT_STIFF_USER_SPEC:
                            strValue = "User Defined";
                            break;
                    }
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Tangential Stiff Criteria", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.OptionsTiedNF };
                case (int)FdePropertyOption.FDEPRO_BEARING_TSTIFFSEG:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Tangential Stiffness", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.OptionsTiedNF };
                case (int)FdePropertyOption.FDEPRO_BEARING_ITDEFCRITSEG:
                    // The damping coefficient method is decoded against three FdeContactDamp
                    // members, and an unmatched code keeps the number text.
                    switch (iValue)
                    {
                        case (int)FdeContactDamp.FDE_CONTACT_DAMP_NOT_USED:
                            strValue = "Not Used";
                            break;
                        case (int)FdeContactDamp.FDE_CONTACT_DAMP_CRIT_DAMP_COEF:
                            strValue = "As Crit Damping Factor";
                            break;
                        case (int)FdeContactDamp.FDE_CONTACT_DAMP_DIRECT_DEF:
                            strValue = "Directly Defined";
                            break;
                    }
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Damp Coef Method", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.OptionsTiedNF };
                // The damping coefficient is printed as a number whatever the method row above
                // shows.
                case (int)FdePropertyOption.FDEPRO_BEARING_DCSEG:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Damping Coefficient", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.OptionsTiedNF };
                case (int)FdePropertyOption.FDEPRO_BEARING_TYPT2:
                    // The contact type here uses FdeContactTyp, a different enumeration from the
                    // FdeContactType used for the same title on ConnectionPropsTab.NxAdvNonlin.
                    switch(iValue)
                    {
                        case (int)FdeContactTyp.FDE_CONTACT_TYPE2_CONSTRAINT_FUNC:
                            strValue = "Constraint Function";
                            break;
                        case (int)FdeContactTyp.FDE_CONTACT_TYPE2_PENALT_METHOD:
                            strValue = "Penalty Method";
                            break;
                        case (int)FdeContactTyp.FDE_CONTACT_TYPE2_RIGID_TARGET:
                            strValue = "Rigid Target";
                            break;
                    }
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Contact Type", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.OptionsTiedNF };
                case (int)FdePropertyOption.FDEPRO_BEARING_ISIDE:
                    // Double Side is a flag; values above zero give "On".
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Double Side", Value = value > 0 ? "On" : "Off", Tab = Entity.ConnectionProperties.ConnectionPropsTab.OptionsTiedNF };
                case (int)FdePropertyOption.FDEPRO_BEARING_DEPTH:
                    // The penetration depth is printed as a plain number, so zero shows as "0".
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Penetration Depth", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.OptionsTiedNF };
                case (int)FdePropertyOption.FDEPRO_BEARING_ITORT:
                    // The segment normal is decoded against FdeContactNormalOrientationType. The
                    // NxAdvNonlin segment-normal row uses the same members, so one code gives the
                    // same label on both tabs.
                    switch (iValue)
                    {
                        case (int)FdeContactNormalOrientationType.FDE_CONTACT_ORIENTATION_NOT_USED:
                            strValue = "Not Used";
                            break;
                        case (int)FdeContactNormalOrientationType.FDE_CONTACT_ORIENTATION_DEFAULT:
                            strValue = "Default";
                            break;
                        case (int)FdeContactNormalOrientationType.FDE_CONTACT_ORIENTATION_USED:
                            strValue = "Used";
                            break;
                    }
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Segment Normal", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.OptionsTiedNF };
                case (int)FdePropertyOption.FDEPRO_BEARING_IOFFSET:
                    // The offset type uses FdeContactOffsetType, which is shared with the
                    // NxAdvNonlin offset-type row further down.
                    switch (iValue)
                    {
                        case (int)FdeContactOffsetType.FDE_CONTACT_OFFSET_TYPE_SINGLE_SIDE:
                            strValue = "Single Side";
                            break;
                        case (int)FdeContactOffsetType.FDE_CONTACT_OFFSET_TYPE_SINGLE_DOUBLE_SIDE:
                            strValue = "Single/Double Side";
                            break;
                        case (int)FdeContactOffsetType.FDE_CONTACT_OFFSET_TYPE_HALF_SHELL_THICK:
                            strValue = "Half Shell Thick";
                            break;
                    }
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Offset Type", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.OptionsTiedNF };
                case (int)FdePropertyOption.FDEPRO_BEARING_OFFSET:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Offset Distance", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.OptionsTiedNF };
                // Birth and death times here are printed as plain numbers, so zero appears as "0".
                // This differs from the LsDyna Birth and Death rows, which show "Off" for zero or
                // negative values.
                case (int)FdePropertyOption.FDEPRO_BEARING_TICON:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Birth Time", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.OptionsTiedNF };
                // The death time uses the same plain form as the birth time above.
                case (int)FdePropertyOption.FDEPRO_BEARING_TKILCON:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Death Time", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.OptionsTiedNF };
                case (int)FdePropertyOption.FDEPRO_BEARING_GAP_EXBD:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Surface Extension Factor", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.OptionsTiedNF };
                case (int)FdePropertyOption.FDEPRO_BEARING_ISTIFF:
                    // Three FdePenetType members are decoded here. The NxAdvNonlin
                    // initial-penetration row decodes a fourth member as well, so that member's
                    // code shows as number text in this row.
                    switch(iValue)
                    {
                        case (int)FdePenetType.FDE_PENETRATION_ELIMINATE:
                            strValue = "Eliminate";
                            break;
                        case (int)FdePenetType.FDE_PENETRATION_ELIMINATE_PRINT:
                            strValue = "Eliminate/Print";
                            break;
                        case (int)FdePenetType.FDE_PENETRATION_IGNORE:
                            strValue = "Ignore";
                            break;
                    }
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Initial Penetration", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.OptionsTiedNF };
                // The penetration tolerance and the rows below are printed as plain numbers on
                // ConnectionPropsTab.OptionsTiedNF.
                case (int)FdePropertyOption.FDEPRO_BEARING_DEVZ:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Penetration Tolerance", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.OptionsTiedNF };
                case (int)FdePropertyOption.FDEPRO_BEARING_TMOD:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Tangential Modulus", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.OptionsTiedNF };
                case (int)FdePropertyOption.FDEPRO_BEARING_TYPTP2_IPD:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Init Penetration Duration", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.OptionsTiedNF };

                //Tab 5
                case (int)FdePropertyOption.FDEPRO_BEARING_INTERF:
                    // Rows from here through the time increment control row are placed on
                    // ConnectionPropsTab.Ansys.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Initial Closure", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.Ansys };
                case (int)FdePropertyOption.FDEPRO_BEARING_IPENLP:
                    // The minimum and maximum initial penetration rows are printed separately, and
                    // this code does not check whether the minimum is below the maximum.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Min Init Penetration", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.Ansys };
                case (int)FdePropertyOption.FDEPRO_BEARING_IPENHP:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Max Init Penetration", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.Ansys };
                case (int)FdePropertyOption.FDEPRO_BEARING_CLOSPENALT:
                    // The closed and open stiffness factors are printed as numbers, so a zero
                    // factor appears as "0".
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Closed Stiff Factor", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.Ansys };
                case (int)FdePropertyOption.FDEPRO_BEARING_OPENPENALT:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Open Stiff Factor", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.Ansys };
                case (int)FdePropertyOption.FDEPRO_BEARING_GAP_NORM:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Normal Tolerance", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.Ansys };
                case (int)FdePropertyOption.FDEPRO_BEARING_RADIUS:
                    // The pinball region size is printed directly, with no Off substitution for
                    // zero.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Pinball Region", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.Ansys };
                case (int)FdePropertyOption.FDEPRO_BEARING_OFFSET_TYP4:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Surface Offset", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.Ansys };
                case (int)FdePropertyOption.FDEPRO_BEARING_PBAR:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Max Contact Fricion", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.Ansys };
                case (int)FdePropertyOption.FDEPRO_BEARING_ADVANCED_ISTST:
                    // The five advanced Ansys flags that follow all use value > 0, so a code of -1
                    // shows as "Off".
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Penalty Function Only", Value = value > 0 ? "On" : "Off", Tab = Entity.ConnectionProperties.ConnectionPropsTab.Ansys };
                case (int)FdePropertyOption.FDEPRO_BEARING_ADVANCED_ICDCN:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Contact Detection at Node", Value = value > 0 ? "On" : "Off", Tab = Entity.ConnectionProperties.ConnectionPropsTab.Ansys };
                case (int)FdePropertyOption.FDEPRO_BEARING_IBWST:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Unsymmetric Stiffness Matrix", Value = value > 0 ? "On" : "Off", Tab = Entity.ConnectionProperties.ConnectionPropsTab.Ansys };
                case (int)FdePropertyOption.FDEPRO_BEARING_ADVANCED_ISSCN:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Ignore Spurious Contact", Value = value > 0 ? "On" : "Off", Tab = Entity.ConnectionProperties.ConnectionPropsTab.Ansys };
                case (int)FdePropertyOption.FDEPRO_BEARING_ADVANCED_ICTYCN:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Ignore Shell Thickness", Value = value > 0 ? "On" : "Off", Tab = Entity.ConnectionProperties.ConnectionPropsTab.Ansys };
                case (int)FdePropertyOption.FDEPRO_BEARING_INTF:
                    // Surface behaviour is decoded against seven FdeContactInterfaces members, and
                    // any other code keeps the number text.
                    switch(iValue)
                    {
                        case (int)FdeContactInterfaces.FDE_CONTACT_INTERFACE_STANDARD:
                            strValue = "Standard";
                            break;
                        case (int)FdeContactInterfaces.FDE_CONTACT_INTERFACE_ROUGH:
                            strValue = "Rough";
                            break;
                        case (int)FdeContactInterfaces.FDE_CONTACT_INTERFACE_NO_SEPARATION:
                            strValue = "No Separation (Sliding)";
                            break;
                        case (int)FdeContactInterfaces.FDE_CONTACT_INTERFACE_GLUED:
                            strValue = "Bonded";
                            break;
                        case (int)FdeContactInterfaces.FDE_CONTACT_INTERFACE_NO_SEPARATION_ALWAYS:
                            strValue = "No Separation (Always)";
                            break;
                        case (int)FdeContactInterfaces.FDE_CONTACT_INTERFACE_GLUED_ALWAYS:
                            strValue = "Bonded (Always)";
                            break;
                        case (int)FdeContactInterfaces.FDE_CONTACT_INTERFACE_GLUED_INIT_CONTACT:
                            strValue = "Bonded (Initial Contact)";
                            break;
                    }
                    // The row shows one of the seven behaviour labels or the raw number.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Surface Behavior", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.Ansys };
                case (int)FdePropertyOption.FDEPRO_BEARING_ADVANCED_IGINI:
                    // The initial penetration option is decoded against five FdePenetrationOption
                    // members; with no default, an unmatched code prints as a number.
                    switch(iValue)
                    {
                        case (int)FdePenetrationOption.FDE_CONTACT_PENETRATION_INCLUDE_GEO_OFFSET:
                            strValue = "Include Geom+Offset";
                            break;
                        case (int)FdePenetrationOption.FDE_CONTACT_PENETRATION_EXCLUDE_GEO_OFFSET:
                            strValue = "Exclude Geom+Offset";
                            break;
                        case (int)FdePenetrationOption.FDE_CONTACT_PENETRATION_INCLUDE_BOTH_RAMPED:
                            strValue = "Include Both Ramped";
                            break;
                        case (int)FdePenetrationOption.FDE_CONTACT_PENETRATION_INCLUDE_OFFSET_ONLY:
                            strValue = "Include Offset Only";
                            break;
                        case (int)FdePenetrationOption.FDE_CONTACT_PENETRATION_INCLUDE_OFFSET_RAMPED:
                            strValue = "Include Offset Ramped";
                            break;
                    }
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Initial Penetration", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.Ansys };
                case (int)FdePropertyOption.FDEPRO_BEARING_ADVANCED_IATSTEP:
                    // Time increment control is decoded against four FdeAutoStepType members, and
                    // an unmatched code keeps the number text.
                    switch(iValue)
                    {
                        case (int)FdeAutoStepType.FDE_STEP_CTRL_OFF:
                            strValue = "No Control";
                            break;
                        case (int)FdeAutoStepType.FDE_STEP_CTRL_AUTO_BISECT:
                            strValue = "Auto Bisect";
                            break;
                        case (int)FdeAutoStepType.FDE_STEP_CTRL_BISECT_TO_REASON_INC:
                            strValue = "Reasonable Increment";
                            break;
                        case (int)FdeAutoStepType.FDE_STEP_CTRL_BISECT_MIN_INC:
                            strValue = "Minimum Increment";
                            break;
                    }
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Time Increment Control", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.Ansys };

                // Tab 8
                case (int)FdePropertyOption.FDEPRO_BEARING_STIFFOUT:
                    // Rows from here through the automatic activation distance flag are placed on
                    // ConnectionPropsTab.NeiNastran.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Stiffeners Scale Factor", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.NeiNastran };
                case (int)FdePropertyOption.FDEPRO_BEARING_ADVANCED_MINC:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Fricional Stiffeners for Stick", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.NeiNastran };
                case (int)FdePropertyOption.FDEPRO_BEARING_IRELFRC:
                    // The static friction coefficient is printed as a number, so a coefficient of
                    // 0.3 shows as "0.3".
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Static Friction Coefficient", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.NeiNastran };
                case (int)FdePropertyOption.FDEPRO_BEARING_IPROP:
                    // The penetration type is decoded against ten FdeContactPenType members, and
                    // any other code keeps the number text.
                    switch (iValue)
                    {
                        case (int)FdeContactPenType.FDE_CONTACT_UNSYMMETRIC_CONTACT:
                            strValue = "Unsymmetric contact";
                            break;
                        case (int)FdeContactPenType.FDE_CONTACT_SYMMETRIC_CONTACT:
                            strValue = "Symmetric contact";
                            break;
                        case (int)FdeContactPenType.FDE_CONTACT_UNSYMMETRIC_WELD:
                            strValue = "Unsymmetric weld";
                            break;
                        case (int)FdeContactPenType.FDE_CONTACT_SYMMETRIC_WELD:
                            strValue = "Symmetric weld";
                            break;
                        case (int)FdeContactPenType.FDE_CONTACT_UNSYMMETRIC_BI_DIR_SLIDE:
                            strValue = "Unsymmetric bi-directional slide";
                            break;
                        case (int)FdeContactPenType.FDE_CONTACT_SYMMETRIC_BI_DIR_SLIDE:
                            strValue = "Symmetric bi-directional slide";
                            break;
                        case (int)FdeContactPenType.FDE_CONTACT_UNSYMMETRIC_ROUGH_CONTACT:
                            strValue = "Unsymmetric rough contact";
                            break;
                        case (int)FdeContactPenType.FDE_CONTACT_SYMMETRIC_ROUGH_CONTACT:
                            strValue = "Symmetric rough contact";
                            break;
                        case (int)FdeContactPenType.FDE_CONTACT_RBE3:
                            strValue = "RBE3 element";
                            break;
                        case (int)FdeContactPenType.FDE_CONTACT_OFFSET_WELDED_CONTACT:
                            strValue = "Offset welded contact";
                            break;
                    }
                    // The row shows one of the ten penetration-type labels or the raw number.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Penetration Type", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.NeiNastran };
                case (int)FdePropertyOption.FDEPRO_BEARING_PYMAX:
                    // The maximum penetration, adjust ratio and fraction rows are printed as
                    // numbers and are not checked against each other.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Max Penetration", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.NeiNastran };
                case (int)FdePropertyOption.FDEPRO_BEARING_ADVANCED_ADJRATIO:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Max Adjust Ratio", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.NeiNastran };
                case (int)FdePropertyOption.FDEPRO_BEARING_PENFRAC:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Max Penetration Fraction", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.NeiNastran };
                case (int)FdePropertyOption.FDEPRO_BEARING_ADVANCED_SURFOFFSET:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Penetration Surface Offset", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.NeiNastran };
                case (int)FdePropertyOption.FDEPRO_BEARING_ACTIVATION:
                    // The activation distance is printed as a number. The flag on the next row is
                    // a separate option, decided only by its own sign.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Max Activation Distance", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.NeiNastran };
                case (int)FdePropertyOption.FDEPRO_BEARING_ACTPEN:
                    // The automatic activation flag is "On" for any positive value and "Off"
                    // otherwise.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Max Activation Distance(Automatic)", Value = value > 0 ? "On" : "Off", Tab = Entity.ConnectionProperties.ConnectionPropsTab.NeiNastran };

                //Tab 2
                case (int)FdePropertyOption.FDEPRO_BEARING_TYPT3:
                    // Rows in this group are mostly placed on ConnectionPropsTab.NxAdvNonlin, but
                    // some cases further down go to ConnectionPropsTab.NxLinear,
                    // ConnectionPropsTab.NxExplicit, ConnectionPropsTab.Marc or
                    // ConnectionPropsTab.Ansys. This contact type is decoded against three
                    // FdeContactType members.
                    switch (iValue)
                    {
                        case (int)FdeContactType.FDE_CONTACT_CONSTRAINT_FUNC:
                            strValue = "Constraint Function";
                            break;
                        case (int)FdeContactType.FDE_CONTACT_SEGMENT_METHOD:
                            strValue = "Segment Method";
                            break;
                        case (int)FdeContactType.FDE_CONTACT_RIGID_TARGET:
                            strValue = "Rigid Target";
                            break;
                    }
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Contact Type", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxAdvNonlin };
                // Double-Sided is a flag; zero and negative values both show "Off".
                case (int)FdePropertyOption.FDEPRO_BEARING_ISNDEXBD:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Double-Sided", Value = value > 0 ? "On" : "Off", Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxAdvNonlin };
                // Birth and death times for this tab are printed as plain numbers, so zero appears
                // as "0".
                case (int)FdePropertyOption.FDEPRO_BEARING_TIDCON:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Birth Time", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxAdvNonlin };
                case (int)FdePropertyOption.FDEPRO_BEARING_TIKILCON:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Death Time", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxAdvNonlin };
                case (int)FdePropertyOption.FDEPRO_BEARING_ISTIFFB:
                    // This decoder covers four FdePenetType members, one more than the
                    // OptionsTiedNF initial-penetration row, so a code for the gap-distance option
                    // gets a label only on this tab.
                    switch (iValue)
                    {
                        case (int)FdePenetType.FDE_PENETRATION_ELIMINATE:
                            strValue = "Eliminate";
                            break;
                        case (int)FdePenetType.FDE_PENETRATION_ELIMINATE_PRINT:
                            strValue = "Eliminate/Print";
                            break;
                        case (int)FdePenetType.FDE_PENETRATION_IGNORE:
                            strValue = "Ignore";
                            break;
                        case (int)FdePenetType.FDE_PENETRATION_SPEC_WITH_GAP:
                            strValue = "Specify with Gap Distance";
                            break;
                    }
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Initial Penetration", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxAdvNonlin };
                // The penetration depth is printed as a number whatever initial penetration mode
                // the previous row shows.
                case (int)FdePropertyOption.FDEPRO_BEARING_PENDEPTH:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Penetration Depth", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxAdvNonlin };
                case (int)FdePropertyOption.FDEPRO_BEARING_IORIENT:
                    // Uses the same three orientation members as the OptionsTiedNF segment-normal
                    // row, so both tabs show identical labels for a given code.
                    switch (iValue)
                    {
                        case (int)FdeContactNormalOrientationType.FDE_CONTACT_ORIENTATION_NOT_USED:
                            strValue = "Not Used";
                            break;
                        case (int)FdeContactNormalOrientationType.FDE_CONTACT_ORIENTATION_DEFAULT:
                            strValue = "Default";
                            break;
                        case (int)FdeContactNormalOrientationType.FDE_CONTACT_ORIENTATION_USED:
                            strValue = "Used";
                            break;
                    }
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Segment Normal", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxAdvNonlin };
                case (int)FdePropertyOption.FDEPRO_BEARING_IOFFSETB:
                    // The offset type reuses the FdeContactOffsetType members from the
                    // OptionsTiedNF row, and an unmatched code keeps the number text.
                    switch(iValue)
                    {
                        case (int)FdeContactOffsetType.FDE_CONTACT_OFFSET_TYPE_SINGLE_SIDE:
                            strValue = "Single Side";
                            break;
                        case (int)FdeContactOffsetType.FDE_CONTACT_OFFSET_TYPE_SINGLE_DOUBLE_SIDE:
                            strValue = "Single/Double Side";
                            break;
                        case (int)FdeContactOffsetType.FDE_CONTACT_OFFSET_TYPE_HALF_SHELL_THICK:
                            strValue = "Half Shell Thick";
                            break;
                    }
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Offset Type", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxAdvNonlin };
                case (int)FdePropertyOption.FDEPRO_BEARING_OFFSETB:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Offset Distance", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxAdvNonlin };
                // The initial penetration duration is printed as a plain number.
                case (int)FdePropertyOption.FDEPRO_BEARING_TPENDUR:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Initial Penetration Duration", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxAdvNonlin };
                // Consistent stiffness and tied are flags decided by value > 0.
                case (int)FdePropertyOption.FDEPRO_BEARING_ADVANCED_CONSISTENT_STF:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Consistant Stiffness", Value = value > 0 ? "On" : "Off", Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxAdvNonlin };
                // This "Tied" row repeats the title of the Abaqus tied flag; the Tab value keeps
                // them apart.
                case (int)FdePropertyOption.FDEPRO_BEARING_GAPBD_ISTST3:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Tied", Value = value > 0 ? "On" : "Off", Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxAdvNonlin };
                case (int)FdePropertyOption.FDEPRO_BEARING_GAPBD_GAP3:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Tied Tolerance", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxAdvNonlin };
                case (int)FdePropertyOption.FDEPRO_BEARING_GAPBD_EXFACT3:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Surface Extention Factor", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxAdvNonlin };
                case (int)FdePropertyOption.FDEPRO_BEARING_ADVANCED_FMODEL:
                    // The friction model is decoded against eleven FdeContactFriction members. The
                    // numbers in brackets in each label list which of the five friction parameter
                    // rows below that model refers to.
                    switch (iValue)
                    {
                        case (int)FdeContactFriction.FDE_CONTACT_FRICTION_DEFAULT_PARAM1:
                            strValue = "Default (Param 1)";
                            break;
                        case (int)FdeContactFriction.FDE_CONTACT_FRICTION_CONSTANT_PARAM1:
                            strValue = "Constant (Param 1)";
                            break;
                        case (int)FdeContactFriction.FDE_CONTACT_FRICTION_MODEL1:
                            strValue = "Model 1 (1,2)";
                            break;
                        case (int)FdeContactFriction.FDE_CONTACT_FRICTION_MODEL2:
                            strValue = "Model 2 (1,2,3)";
                            break;
                        case (int)FdeContactFriction.FDE_CONTACT_FRICTION_STATIC_DYNAMIC:
                            strValue = "Static/Dynamic (1,2,3)";
                            break;
                        case (int)FdeContactFriction.FDE_CONTACT_FRICTION_VS_SLIDING_VELOCITY:
                            strValue = "vs Sliding Velocity (1,2,3)";
                            break;
                        case (int)FdeContactFriction.FDE_CONTACT_FRICTION_ANISOTROPIC:
                            strValue = "Anisotropic (1-5)";
                            break;
                        case (int)FdeContactFriction.FDE_CONTACT_FRICTION_VS_CONTACT_FORCE:
                            strValue = "vs Contact Force (1,2)";
                            break;
                        case (int)FdeContactFriction.FDE_CONTACT_FRICTION_VS_TIME:
                            strValue = "vs Time (1,2,3)";
                            break;
                        case (int)FdeContactFriction.FDE_CONTACT_FRICTION_MODIFIED_MODEL1:
                            strValue = "Modified 1 (1,2)";
                            break;
                        case (int)FdeContactFriction.FDE_CONTACT_FRICTION_MODIFIED_MODEL2:
                            strValue = "Modified 2 (1,2,3)";
                            break;
                    }
                    // The row shows one of the eleven model labels, or the raw number when no
                    // member matched.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Friction Model", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxAdvNonlin };
                case (int)FdePropertyOption.FDEPRO_BEARING_PFP1:
                    // The five friction parameter rows are printed as numbers whichever model is
                    // chosen, so parameters the chosen model does not list still appear.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Friction Parameter 1", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxAdvNonlin };
                case (int)FdePropertyOption.FDEPRO_BEARING_PFP2:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Friction Parameter 2", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxAdvNonlin };
                case (int)FdePropertyOption.FDEPRO_BEARING_PFP3:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Friction Parameter 3", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxAdvNonlin };
                case (int)FdePropertyOption.FDEPRO_BEARING_PFP4:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Friction Parameter 4", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxAdvNonlin };
                case (int)FdePropertyOption.FDEPRO_BEARING_PFP5:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Friction Parameter 5", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxAdvNonlin };
                // The normal and frictional constraint rows are printed as plain numbers on
                // ConnectionPropsTab.NxAdvNonlin.
                case (int)FdePropertyOption.FDEPRO_BEARING_NORMAL_CONST:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Normal Constraint", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxAdvNonlin };
                case (int)FdePropertyOption.FDEPRO_BEARING_FRIC_CONST:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Frictional Constraint", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxAdvNonlin };
                case (int)FdePropertyOption.FDEPRO_BEARING_COMPIN_FACTOR:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Compliance Factor", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxAdvNonlin };
                // This row's title is "Penetration Tolerance" although its option is an average
                // edge length tolerance; the number is printed directly.
                case (int)FdePropertyOption.FDEPRO_BEARING_AVERAGE_EDGE_LENGTH_TOL:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Penetration Tolerance", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxAdvNonlin };
                case (int)FdePropertyOption.FDEPRO_BEARING_PMOD3:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Normal Modulus", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxAdvNonlin };
                case (int)FdePropertyOption.FDEPRO_BEARING_ADVANCED_TMOD3:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Tangential Modulus", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxAdvNonlin };
                case (int)FdePropertyOption.FDEPRO_BEARING_TFTY1:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Min Tensile Freeing Force", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxAdvNonlin };
                case (int)FdePropertyOption.FDEPRO_BEARING_TFTY2:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Max Total Freeing Force", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxAdvNonlin };
                case (int)FdePropertyOption.FDEPRO_BEARING_DISF:
                    // The displacement formulation is decoded against three FdeContactDispFormType
                    // members, and an unmatched code keeps the number text.
                    switch(iValue)
                    {
                        case (int)FdeContactDispFormType.FDE_CONTACT_DISP_FORM_DEF_NXSTRAT_CTDIS:
                            strValue = "Use NXSTRAT CTDISP";
                            break;
                        case (int)FdeContactDispFormType.FDE_CONTACT_DISP_FORM_SMALL_DISP:
                            strValue = "Small Disp Formulation";
                            break;
                        case (int)FdeContactDispFormType.FDE_CONTACT_DISP_FORM_LARGE_DISP:
                            strValue = "Large Disp Formulation";
                            break;
                    }
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Disp Formulation", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxAdvNonlin };
                // The gap distance is printed as a number; it goes with the gap-distance option of
                // the initial-penetration decoder above.
                case (int)FdePropertyOption.FDEPRO_BEARING_ADVANCED_CF:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Gap Distance", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxAdvNonlin };
                // These rows sit inside the NxAdvNonlin group but are placed on
                // ConnectionPropsTab.NxLinear. Iteration counts are printed from the double, so
                // 25.0 shows as "25".
                case (int)FdePropertyOption.FDEPRO_BEARING_ITE4_IFORCINT:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Max Force Iterations", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxLinear };
                case (int)FdePropertyOption.FDEPRO_BEARING_ITE4_ISTATITER:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Max Status Iterations", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxLinear };
                case (int)FdePropertyOption.FDEPRO_BEARING_ITE4_SCALENORMAL:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Normal Penalty Factor", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxLinear };
                case (int)FdePropertyOption.FDEPRO_BEARING_ITE4_RATIOTAN:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Tangential Penalty Factor", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxLinear };
                case (int)FdePropertyOption.FDEPRO_BEARING_ITE4_RELSEP:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Force Convergence Tolerance", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxLinear };
                // The convergence count is printed as a number; the convergence criteria row
                // further down decides how it is meant to be read.
                case (int)FdePropertyOption.FDEPRO_BEARING_ITE4_NALMOSTEP:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Num Changes For Convergence", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxLinear };
                case (int)FdePropertyOption.FDEPRO_BEARING_ITE4_SHELLOFFSET:
                    // Shell offset is decoded against two FdeShellOffsetType members; any other
                    // code prints as number text.
                    switch (iValue)
                    {
                        case (int)FdeShellOffsetType.FDE_SHELL_OFFSET_TYPE_INCLUDE_THICK:
                            strValue = "Include shell thickness";
                            break;
                        case (int)FdeShellOffsetType.FDE_SHELL_OFFSET_TYPE_NOT_INCLUDE_THICK:
                            strValue = "Do not include thickness";
                            break;
                    }
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Shell Offset", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxLinear };
                case (int)FdePropertyOption.FDEPRO_BEARING_ITE4_ICSI:
                    // Contact status has two FdeContactStatus labels, and an unmatched code keeps
                    // the number text.
                    switch (iValue)
                    {
                        case (int)FdeContactStatus.FDE_CONTACT_STATUS_PREV_SUBCASE:
                            strValue = "Start from Prev Subcase";
                            break;
                        case (int)FdeContactStatus.FDE_CONTACT_STATUS_INIT_STATE:
                            strValue = "Start from Init State";
                            break;
                    }
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Contact Status", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxLinear };
                case (int)FdePropertyOption.FDEPRO_BEARING_ITE4_FRIC:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Friction", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxLinear };
                case (int)FdePropertyOption.FDEPRO_BEARING_ITE4_GLS:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Min Contact Search Dist", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxLinear };
                case (int)FdePropertyOption.FDEPRO_BEARING_ITE4_GUS:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Max Contact Search Dist", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxLinear };
                case (int)FdePropertyOption.FDEPRO_BEARING_ITE4_ICI:
                    // The initial penetration mode here uses FdeInitialPenetration, a third
                    // enumeration behind an "Initial Penetration" title. The same integer can
                    // therefore give different labels on different tabs.
                    switch (iValue)
                    {
                        case (int)FdeInitialPenetration.FDE_INIT_PENETRATION_CALC_FROM_DEF:
                            strValue = "Calculated";
                            break;
                        case (int)FdeInitialPenetration.FDE_INIT_PENETRATION_CALC_ZERO_PENETR:
                            strValue = "Calculated/Zero Penetrations";
                            break;
                        case (int)FdeInitialPenetration.FDE_INIT_PENETRATION_ZERO_GAP_PENETR:
                            strValue = "Zero Gap/Penetration";
                            break;
                    }
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Initial Penetration", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxLinear };
                case (int)FdePropertyOption.FDEPRO_BEARING_ITE4_GLUES:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Gluing Search Distance", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxLinear };
                case (int)FdePropertyOption.FDEPRO_BEARING_ITE4_SCALEGLUE:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Gluing Penalty Factor", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxLinear };
                case (int)FdePropertyOption.FDEPRO_BEARING_ITE4_ISHLO:
                    // The shell Z-offset is decoded against two FdeShellZOffsetType members, with
                    // no default.
                    switch (iValue)
                    {
                        case (int)FdeShellZOffsetType.FDE_SHELL_Z_OFFSET_ON:
                            strValue = "Include Z-Offset";
                            break;
                        case (int)FdeShellZOffsetType.FDE_SHELL_Z_OFFSET_OFF:
                            strValue = "Do not include Z-Offset";
                            break;
                    }
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Shell Z-Offset", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxLinear };
                case (int)FdePropertyOption.FDEPRO_BEARING_FEV:
                    // The evaluation order is decoded against four FdeEvalOrderType members, and
                    // an unmatched code prints as a number.
                    switch (iValue)
                    {
                        case (int)FdeEvalOrderType.FDE_EVAL_ORDER_DEFAULT:
                            strValue = "Default";
                            break;
                        case (int)FdeEvalOrderType.FDE_EVAL_ORDER_LOW:
                            strValue = "Low";
                            break;
                        case (int)FdeEvalOrderType.FDE_EVAL_ORDER_MEDIUM:
                            strValue = "Medium";
                            break;
                        case (int)FdeEvalOrderType.FDE_EVAL_ORDER_HIGH:
                            strValue = "High";
                            break;
                    }
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Eval Order", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxLinear };
                case (int)FdePropertyOption.FDEPRO_BEARING_ADVANCED_REFINE_SF:
                    // Refine source has three FdeRefineSource labels; any other code keeps the
                    // number text.
                    switch (iValue)
                    {
                        case (int)FdeRefineSource.FDE_REFINE_SRC_OFF:
                            strValue = "Do Not Refine";
                            break;
                        case (int)FdeRefineSource.FDE_REFINE_SRC_OLD_NXN_7_0:
                            strValue = "Pre NXN 7.0";
                            break;
                        case (int)FdeRefineSource.FDE_REFINE_SRC_ON:
                            strValue = "Refinement Occurs";
                            break;
                    }
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Refine Source", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxLinear };
                case (int)FdePropertyOption.FDEPRO_BEARING_ICONVCRITSEG:
                    // The convergence criteria are decoded against two FdeConvergenceCriteria
                    // members, and the choice changes how the count row above is read.
                    switch(iValue)
                    {
                        case (int)FdeConvergenceCriteria.FDE_CONVERGE_CRITERIA_CHANGES:
                            strValue = "Number of Changes";
                            break;
                        case (int)FdeConvergenceCriteria.FDE_CONVERGE_CRITERIA_PERCENT_ACTIVE:
                            strValue = "Percentage of Active";
                            break;
                    }
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Convergence Criteria", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxLinear };
                case (int)FdePropertyOption.FDEPRO_BEARING_IPENALTYSEG_UNIT:
                    // The penalty factor unit is decoded against two FdePenaltyFactorUnit members;
                    // an unmatched code keeps the number text.
                    switch (iValue)
                    {
                        case (int)FdePenaltyFactorUnit.FDE_FACTOR_UTOL:
                            strValue = "1/Length (Scale Factor)";
                            break;
                        case (int)FdePenaltyFactorUnit.FDE_FACTOR_FU1:
                            strValue = "Force/(Length x Area) (F/L^2)";
                            break;
                    }
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Penalty Factor Unit", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxLinear };
                case (int)FdePropertyOption.FDEPRO_BEARING_ADVANCED_ISSTE:
                    // The inactive status is decoded against two FdeContactInactiveStatus members,
                    // with no default.
                    switch(iValue)
                    {
                        case (int)FdeContactInactiveStatus.FDE_CONTACT_INACTIVE_CAN:
                            strValue = "Can Be Inactive";
                            break;
                        case (int)FdeContactInactiveStatus.FDE_CONTACT_INACTIVE_RESTRICT:
                            strValue = "Restrict From Inactive";
                            break;
                    }
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Contact Inactive", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxLinear };
                case (int)FdePropertyOption.FDEPRO_BEARING_IGLUE:
                    // Glue type has two FdeGlueType labels; any other code shows as number text.
                    switch(iValue)
                    {
                        case (int)FdeGlueType.FDE_GLUE_TYPE_SPRING:
                            strValue = "Spring";
                            break;
                        case (int)FdeGlueType.FDE_GLUE_TYPE_WELD:
                            strValue = "Weld";
                            break;
                    }
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Glue Type", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxLinear };
                // The glue factor is printed as a plain number.
                case (int)FdePropertyOption.FDEPRO_BEARING_ADVANCED_GLUE_BETA:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Glue Factor", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxLinear };
                case (int)FdePropertyOption.FDEPRO_BEARING_ADVANCED_AUTO_PENALTY:
                    // Auto penalty is decoded from two FdeAutoPenaltyType members rather than the
                    // > 0 test. A code matching neither member therefore shows as number text
                    // instead of "On" or "Off".
                    switch(iValue)
                    {
                        case (int)FdeAutoPenaltyType.FDE_FACTOR_AUTO_FALSE:
                            strValue = "Off";
                            break;
                        case (int)FdeAutoPenaltyType.FDE_FACTOR_AUTO_TRUE:
                            strValue = "On";
                            break;
                    }
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Auto Penalty Factor", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxLinear };
                case (int)FdePropertyOption.FDEPRO_BEARING_ADVANCED_CSFC:
                    // This friction row goes to ConnectionPropsTab.NxExplicit; the title
                    // "Friction" is also used on ConnectionPropsTab.NxLinear.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Friction", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxExplicit };
                case (int)FdePropertyOption.FDEPRO_BEARING_CONTOL_T10:
                    // Titled "Static, T1" like the first Abaqus row but placed on
                    // ConnectionPropsTab.Marc. The next row uses the same title on
                    // ConnectionPropsTab.Ansys, so Title alone is not unique across tabs.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Static, T1", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.Marc };                    
                case (int)FdePropertyOption.FDEPRO_BEARING_SETIC_T10:
                    // The same title and plain number form as the row above, but with
                    // ConnectionPropsTab.Ansys as the tab.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Static, T1", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.Ansys };
                case (int)FdePropertyOption.FDEPRO_BEARING_TYPT2_FS:
                    // The extension factor and the rows after it go back to
                    // ConnectionPropsTab.NxAdvNonlin.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Extension Factor", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxAdvNonlin };
                case (int)FdePropertyOption.FDEPRO_BEARING_ADVANCED_VEL:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Max Sliding Velocity", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxAdvNonlin };
                case (int)FdePropertyOption.FDEPRO_BEARING_VINTER:
                    // The oscillation check is printed as a number, not as a flag, so a zero
                    // appears as "0".
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Oscillation Check", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxAdvNonlin };
                case (int)FdePropertyOption.FDEPRO_BEARING_TYPT3_T10_VINTER:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Contact Gap", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxAdvNonlin };
                case (int)FdePropertyOption.FDEPRO_BEARING_ADVANCED_OFFSET_TYPE2:
                    // The offset option is decoded against three FdeContactOffsetOptionType2
                    // members. The NxExplicit offset-method row reuses the same members, so both
                    // show the same label for a code.
                    switch (iValue)
                    {
                        case (int)FdeContactOffsetOptionType2.FDE_CONTACT_OFFSET_OPTIOR2_TYPE_DEFAULT:
                            strValue = "Default";
                            break;
                        case (int)FdeContactOffsetOptionType2.FDE_CONTACT_OFFSET_OPTIOR2_TYPE_SPHERE:
                            strValue = "Sphere";
                            break;
                        case (int)FdeContactOffsetOptionType2.FDE_CONTACT_OFFSET_OPTIOR2_TYPE_SURFACE:
                            strValue = "Surface";
                            break;
                    }
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Offset", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxAdvNonlin };
                case (int)FdePropertyOption.FDEPRO_BEARING_ADVANCED_IPENET_CHECK:
                    // Penetration cutback is decoded against three FdePenetCheckMode members, and
                    // an unmatched code keeps the number text.
                    switch(iValue)
                    {
                        case (int)FdePenetCheckMode.FDE_CONTACT_PENET_CHECK_MODE_NONE:
                            strValue = "Non Checking";
                            break;
                        case (int)FdePenetCheckMode.FDE_CONTACT_PENET_CHECK_MODE_DEFAULT:
                            strValue = "Max Pen*Model Length";
                            break;
                        case (int)FdePenetCheckMode.FDE_CONTACT_PENET_CHECK_MODE_USER:
                            strValue = "Max Penetration";
                            break;
                    }
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Penetration Cutback", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxAdvNonlin };
                case (int)FdePropertyOption.FDEPRO_BEARING_ADVANCED_IPENET_LIMIT:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Max Penetration", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxAdvNonlin };
                case (int)FdePropertyOption.FDEPRO_BEARING_ADVANCED_SLIDE_OPTION:
                    // Friction delay is a flag; only values above zero display "On".
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Friction Delay", Value = value > 0 ? "On" : "Off", Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxAdvNonlin };
                case (int)FdePropertyOption.FDEPRO_BEARING_ADVANCED_TNF:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Max Tensile Contact Force", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxAdvNonlin };
                case (int)FdePropertyOption.FDEPRO_BEARING_ADVANCED_SLIDEVEL:
                    // This sliding velocity row has the same title as the NxAdvNonlin one above
                    // but is placed on ConnectionPropsTab.NxExplicit.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Max Sliding Velocity", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxExplicit };
                case (int)FdePropertyOption.FDEPRO_BEARING_ADVANCED_OFFSET_TYPE3:
                    // Uses the same three offset members as the NxAdvNonlin offset row, with a
                    // different title and tab.
                    switch (iValue)
                    {
                        case (int)FdeContactOffsetOptionType2.FDE_CONTACT_OFFSET_OPTIOR2_TYPE_DEFAULT:
                            strValue = "Default";
                            break;
                        case (int)FdeContactOffsetOptionType2.FDE_CONTACT_OFFSET_OPTIOR2_TYPE_SPHERE:
                            strValue = "Sphere";
                            break;
                        case (int)FdeContactOffsetOptionType2.FDE_CONTACT_OFFSET_OPTIOR2_TYPE_SURFACE:
                            strValue = "Surface";
                            break;
                    }
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Offset Method", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxExplicit };
                case (int)FdePropertyOption.FDEPRO_BEARING_ADVANCED_INTERF:
                    // The contact gap is printed as a number on ConnectionPropsTab.NxExplicit,
                    // while the row with the same title above goes to
                    // ConnectionPropsTab.NxAdvNonlin.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Contact Gap", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxExplicit };

                // TYPT11
                case (int)FdePropertyOption.FDEPRO_BEARING_CONTACT_TYPT11:
                    // Rows in this group go back to ConnectionPropsTab.LsDyna, except the
                    // activation distance rows near its end. The "Penalty " label ends with a
                    // space, which an exact text match must include.
                    switch (iValue)
                    {
                        case (int)FdeContactTypeT11.FDE_CONTACT_TYPT11_PENALTY:
                            strValue = "Penalty ";
                            break;
                        case (int)FdeContactTypeT11.FDE_CONTACT_TYPT11_SOFT_CONSTRAINT:
                            strValue = "Soft Constraint";
                            break;
                        case (int)FdeContactTypeT11.FDE_CONTACT_TYPT11_SEGMENT:
                            strValue = "Segment-Based";
                            break;
                        case (int)FdeContactTypeT11.FDE_CONTACT_TYPT11_FORMING_CONSTRAINT:
                            strValue = "FORMING Constraint";
                            break;
                    }
                    // The letter prefix in these titles, A to D, groups the rows by their leading
                    // letter; the ABCD level row further down is decoded separately.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "A - Soft Constraint (SOFT)", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_CONTACT_T11SOFSCL:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "A - Soft Constraint Scale Factor (SOFSCL)", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_CONTACT_T11LSIDAB:
                    // The curve identifier is printed from the double, so 12.0 appears as "12".
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "A - Airbag Load Curve ID (LSIDAB)", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_CONTACT_MAXPAR:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "A - Maximum Parametric Segment Search (MAXPAR)", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_CONTACT_T10SBOPT:
                    // Segment-based options are decoded against six FdeContactT10SBOPT members,
                    // and any other code keeps the number text.
                    switch (iValue)
                    {
                        case (int)FdeContactT10SBOPT.FDE_CONTACT_T10SBOPT_DEFAULT:
                            strValue = "Default";
                            break;
                        case (int)FdeContactT10SBOPT.FDE_CONTACT_T10SBOPT_PINBALL_EDGE:
                            strValue = "Pinball Edge-Edge";
                            break;
                        case (int)FdeContactT10SBOPT.FDE_CONTACT_T10SBOPT_WARPED:
                            strValue = "Planar";
                            break;
                        case (int)FdeContactT10SBOPT.FDE_CONTACT_T10SBOPT_SLIDING:
                            strValue = "Warped";
                            break;
                        case (int)FdeContactT10SBOPT.FDE_CONTACT_T10SBOPT_WARPED_SLIDING:
                            strValue = "Sliding";
                            break;
                        case (int)FdeContactT10SBOPT.FDE_CONTACT_T10SBOPT_WARPED_SLIDING2:
                            strValue = "Warped & Sliding";
                            break;
                    }
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "A - Segment Based Contact Options (SBOPT)", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_CONTACT_DEPTH:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "A - Search Depth (DEPTH)", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_CONTACT_BSORP:
                    // This title also contains a soft hyphen, so an exact text match must include
                    // that character.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "A - Number of Cycles Between Sorts(or Fre\u00ADquency Curve IDx(-1)) (BSORP)", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_CONTACT_FRCFRQ:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "A - Cycles Between Contact Force Updates (FRCFRQ)", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                // The B rows start here. The maximum penetration distance is printed as a plain
                // number, so zero appears as "0".
                case (int)FdePropertyOption.FDEPRO_BEARING_CONTACT_PENMAX:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "B - Maximum Penetration Distance (PENMAX)", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_CONTACT_THKOPT:
                    // The thickness option is decoded against three FdeContactThicknessOption
                    // members, with no default.
                    switch(iValue)
                    {
                        case (int)FdeContactThicknessOption.FDE_CONTACT_THICKOPT_DEFAULT:
                            strValue = "Default";
                            break;
                        case (int)FdeContactThicknessOption.FDE_CONTACT_THICKOPT_THICK:
                            strValue = "Thickness Offset";
                            break;
                        case (int)FdeContactThicknessOption.FDE_CONTACT_THICKOPT_NO_THICK:
                            strValue = "No Thickness Offset";
                            break;
                    }
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "B - Thickness Option (THKOPT)", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_CONTACT_SHLTHK:
                    // Shell thickness handling uses FdeContactT10SHLTHKType. The Q2TRI and ABCD
                    // level decoders below use other members of the same enumeration.
                    switch(iValue) 
                    {
                        case (int)FdeContactT10SHLTHKType.FDE_CONTACT_T10SHLTHK_NO_THICK:
                            strValue = "Thickness Not Considered";
                            break;
                        case (int)FdeContactT10SHLTHKType.FDE_CONTACT_T10SHLTHK_THICK_NO_RIGID_BODY:
                            strValue = "Thickness without Rigid Bodies";
                            break;
                        case (int)FdeContactT10SHLTHKType.FDE_CONTACT_TYT10SHLTHK_THICK_WITH_RIGID_BODY:
                            strValue = "Thickness and Rigid Bodies";
                            break;
                    }
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "B - Shell Thickness Considerations (SHLTHK)", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_CONTACT_SNLOG:
                    // Shooting node logic, symmetry plane and segment search options are flags
                    // decided by value > 0.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "B - Shooting Node Logic (SNLOG)", Value = value > 0 ? "On" : "Off", Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_CONTACT_ISYM:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "B - Symmetry Plane (ISYM)", Value = value > 0 ? "On" : "Off", Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_CONTACT_I2D3D:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "B - Primary Segment Searching Option (I2D3D)", Value = value > 0 ? "On" : "Off", Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_CONTACT_SLDTHK:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "B - Solid Element Thickness (SLDTHK)", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_CONTACT_SLDSTF:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "B - Solid Element Stiffness (SLDSTF)", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_CONTACT_IGAP:
                    // The code is printed as a number rather than translated; the title itself
                    // carries the meaning of 1 and 2.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "C - Improve Implicit Convergence(1 = On; 2 = Off) (IGAP)", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_CONTACT_IGNORE:
                    // The ignore option is printed as its number, so each option value shows as an
                    // integer text such as "1".
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "C - Ignore Initial Penetration Options (IGNORE)", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_CONTACT_DPRFAC:
                    // A negative value is printed with its minus sign. The title says a negative
                    // value refers to a curve ID, and this code does not convert it.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "C - Penetration Depth Reduction Factor (or Time Curve ID X(-1)) (DPRFAC)", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_CONTACT_DTSTIF:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "C - Stiffness Time Step(or Time Curve IDx(-1)) (DTSTIF)", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_CONTACT_FLANGL:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "C - Angle Tolerance for Feature Line (radians) (FLANGL)", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_CONTACT_Q2TRI:
                    // Q2TRI is decoded against FdeContactT10SHLTHKType members with the T11Q2TRI
                    // prefix, and an unmatched code keeps the number text.
                    switch(iValue)
                    {
                        case (int)FdeContactT10SHLTHKType.FDE_CONTACT_T11Q2TRI_DEFAULT:
                            strValue = "Default";
                            break;
                        case (int)FdeContactT10SHLTHKType.FDE_CONTACT_T11Q2TRI_SLAVE:
                            strValue = "Slave Shell Segments";
                            break;
                        case (int)FdeContactT10SHLTHKType.FDE_CONTACT_T11Q2TRI_MASTER:
                            strValue = "Master Shell Segments";
                            break;
                        case (int)FdeContactT10SHLTHKType.FDE_CONTACT_T11Q2TRI_ALL:
                            strValue = "All Shell Segments";
                            break;
                        case (int)FdeContactT10SHLTHKType.FDE_CONTACT_T11Q2TRI_MAT34:
                            strValue = "Material Type 34 Shell Segments";
                            break;
                    }
                    // The title contains a soft hyphen as well, which text searches on the title
                    // must take into account.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "D - Split Quadrilateral Contact Segments into 2 tri\u00ADangles (Q2TRI)", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_CONTACT_DTPCHK:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "D - Time Interval between Shell Penetration Reports (DTPCHK)", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_CONTACT_SFNBR:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "D - Scale Factor for Neighbor Segment Contact (SFNBR)", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_CONTACT_TIEDID:
                    // TIEDID is a flag; zero and negative values display "Off".
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "D - Incremental Displacement Update for Tied Contacts (TIEDID)", Value = value > 0 ? "On" : "Off", Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_CONTACT_T11ABCD_LEVEL:
                    // The ABCD level is decoded against five more FdeContactT10SHLTHKType members.
                    // A code matching none of them prints as number text instead of a level
                    // letter.
                    switch (iValue)
                    {
                        case (int)FdeContactT10SHLTHKType.FDE_CONTACT_T11ABCD_OFF:
                            strValue = "Off";
                            break;
                        case (int)FdeContactT10SHLTHKType.FDE_CONTACT_T11ABCD_A:
                            strValue = "A";
                            break;
                        case (int)FdeContactT10SHLTHKType.FDE_CONTACT_T11ABCD_AB:
                            strValue = "AB";
                            break;
                        case (int)FdeContactT10SHLTHKType.FDE_CONTACT_T11ABCD_ABC:
                            strValue = "ABC";
                            break;
                        case (int)FdeContactT10SHLTHKType.FDE_CONTACT_T11ABCD_ABCD:
                            strValue = "ABCD";
                            break;
                    }
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "ABCD Level", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.LsDyna };
                case (int)FdePropertyOption.FDEPRO_BEARING_CONTACT_MAXNAD:
                    // These three rows go to ConnectionPropsTab.NeiNastran although they follow
                    // the LsDyna rows. The extra semicolon after each return is an empty statement
                    // and does nothing.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Maximum Normal Activation Distance (MAXNAD)", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.NeiNastran }; ;
                case (int)FdePropertyOption.FDEPRO_BEARING_CONTACT_MAXRAD:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Maximum Radial Activation Distance (MAXRAD)", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.NeiNastran }; ;
                case (int)FdePropertyOption.FDEPRO_BEARING_CONTACT_MAXSLIP:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Maximum Allowable Slip", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.NeiNastran }; ;
                case (int)FdePropertyOption.FDEPRO_BEARING_CONTACT_MAXAD:
                    // The activation distance mode has two FdeActivationDistance labels, which
                    // refer to the distance rows just above; any other code keeps the number text.
                    switch (iValue)
                    {
                        case (int)FdeActivationDistance.FDE_ACTIVATION_DISTANCE_MAXAD:
                            strValue = "MAXAD";
                            break;
                        case (int)FdeActivationDistance.FDE_ACTIVATION_DISTANCE_MAXNAD_MAXRAD:
                            strValue = "MAXNAD / MAXRAD";
                            break;
                    }
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Activation Distance", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.NeiNastran }; ;
                case (int)FdePropertyOption.FDEPRO_BEARING_INPLANECN:
                    // This flag and the preview flag below are placed on
                    // ConnectionPropsTab.NxLinear and decided by value > 0.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Constraint In-Plane Surface Strain", Value = value > 0 ? "On" : "Off", Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxLinear };
                case (int)FdePropertyOption.FDEPRO_BEARING_PREVIEW:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Generate Contact Preview File", Value = value > 0 ? "On" : "Off", Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxLinear };
                case (int)FdePropertyOption.FDEPRO_BEARING_UPDATE_PENALTY:
                    // This is the only row that returns strValue with no decoding switch, so it
                    // shows the same plain number text as value.ToString().
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Penalty Autoscale", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.NxLinear };

                // Tab 6
                case (int) DisCONTACT6Type.FDECONTACT6_TPFDCB_TOUCH_DIST:
                    // From here on the case labels are cast from DisCONTACT6Type instead of
                    // FdePropertyOption, so callers pass those indices through the same i
                    // parameter. Every row in this group is placed on
                    // ConnectionPropsTab.MscNastran.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Touch Dist (ERROR)", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.MscNastran };
                case (int)DisCONTACT6Type.FDECONTACT6_TPFDCB_SEP_FORCE:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Sep Force (FNTOL)", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.MscNastran };
                case (int)DisCONTACT6Type.FDECONTACT6_TPFDCB_FRIC:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Friction (FRIC)", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.MscNastran };
                case (int)DisCONTACT6Type.FDECONTACT6_TPFDCB_INTERFER:
                    // The interference value is printed as a plain number, zero included.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Int Clocure (CINTERF)", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.MscNastran };
                case (int)DisCONTACT6Type.FDECONTACT6_TPFDCB_ISEARCH:
                    // The search order is decoded against three FdeContactISEARCHType members, and
                    // an unmatched code keeps the number text.
                    switch(iValue)
                    {
                        case (int)FdeContactISEARCHType.FDE_CONTACT_ISEARCH_DOUBLE_ORDER:
                            strValue = "Double Order";
                            break;
                        case (int)FdeContactISEARCHType.FDE_CONTACT_SIGNLE_ORDER:
                            strValue = "Single Order";
                            break;
                        case (int)FdeContactISEARCHType.FDE_CONTACT_ISEARCH_AUTO:
                            strValue = "Auto";
                            break;
                    }
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Search (ISEARCH)", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.MscNastran };                
                case (int)DisCONTACT6Type.FDECONTACT6_TPFDCB_ICOORD:
                    // The initial coordinate option has four FdeContactICOORDType labels, with no
                    // default.
                    switch(iValue)
                    {
                        case (int)FdeContactICOORDType.FDE_CONTACT_ICOORD_DEFAULT:
                            strValue = "Default";
                            break;
                        case (int)FdeContactICOORDType.FDE_CONTACT_ICOORD_STRESS_FREE:
                            strValue = "Stress Free";
                            break;
                        case (int)FdeContactICOORDType.FDE_CONTACT_ICOORD_DELAY_SLIDE_TOL:
                            strValue = "Delay Slide with Tolerance";
                            break;
                        case (int)FdeContactICOORDType.FDE_CONTACT_ICOORD_STRESS_FREE_SLIDE_TOL:
                            strValue = "Stress Free and Delay Slide with Tolerance";
                            break;
                    }
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Initial Coord (ICOORD)", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.MscNastran };
                case (int)DisCONTACT6Type.FDECONTACT6_TPFDCB_JGLUE:
                    // The separation mode is decoded against three FdeContactJGLUEType members;
                    // any other code shows as number text.
                    switch(iValue)
                    {
                        case (int)FdeContactJGLUEType.FDE_CONTACT_JGLUE_PERM_STICK:
                            strValue = "Permanent Stick";
                            break;
                        case (int)FdeContactJGLUEType.FDE_CONTACT_JGLUE_SEP_MAX_FORCE:
                            strValue = "Separation by Max Residual Force";
                            break;
                        case (int)FdeContactJGLUEType.FDE_CONTACT_JGLUE_BREAK_GLUE:
                            strValue = "Breaking Glue";
                            break;
                    }
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Separation (JGLUE)", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.MscNastran };
                case (int)DisCONTACT6Type.FDECONTACT6_TPFDCB_BIAS:
                    // Contact tolerance, stick factor, slip distance and the penalty rows after it
                    // are all printed as plain numbers.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Cont Tolerance (BIAS)", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.MscNastran };
                case (int)DisCONTACT6Type.FDECONTACT6_TPFDCB_TEPENALT:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Stick Fact (TEPENALT)", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.MscNastran };
                case (int)DisCONTACT6Type.FDECONTACT6_TPFDCB_STKSLP:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Max Slip Dist (STKSLP)", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.MscNastran };
                case (int)DisCONTACT6Type.FDECONTACT6_TPFDCB_AUGDIST:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Aug Pen Disp (AUGDIST)", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.MscNastran };
                case (int)DisCONTACT6Type.FDECONTACT6_TPFDCB_PENALT:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Lagrange Factor (PENALT)", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.MscNastran };
                case (int)DisCONTACT6Type.FDECONTACT6_TPFDCB_IGLUE:
                    // The glue type is decoded against four FdeContactIGLUEType members, and an
                    // unmatched code keeps the number text.
                    switch(iValue)
                    {
                        case (int)FdeContactIGLUEType.FDE_CONTACT_IGLUE_ALL_DOF_TIED_GAP_REMOVED:
                            strValue = "All DOF Tied, Gap/Overlap Removed";
                            break;
                        case (int)FdeContactIGLUEType.FDE_CONTACT_IGLUE_NO_REL_DISP_NO_GAP_OVERLAP:
                            strValue = "No Relative Displacement, Gap/Overlap Not Removed";
                            break;
                        case (int)FdeContactIGLUEType.FDE_CONTACT_IGLUE_MOMENT_GAP_REMOVED:
                            strValue = "Moment Carrying Glue, Gap/Overlap Removed";
                            break;
                        case (int)FdeContactIGLUEType.FDE_CONTACT_IGLUE_MOMENT_GAP_NOT_REMOVED:
                            strValue = "Moment Carrying Glue, Gap/Overlap Not Removed";
                            break;
                    }
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Type (IGLUE)", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.MscNastran };
                case (int)DisCONTACT6Type.FDECONTACT6_TPFDCB_FRLIM:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Fric Limit Stress (FRLIM)", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.MscNastran };
                case (int)DisCONTACT6Type.FDECONTACT6_TPFDCB_HARDS:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Hard-Soft Ration (HARDS)", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.MscNastran };
                case (int)DisCONTACT6Type.FDECONTACT6_TPFDCB_SLIDE:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Slide Dist (SLIDE)", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.MscNastran };
                case (int)DisCONTACT6Type.FDECONTACT6_TPFDCB_SLAVE:
                    // Slave passes both the integer code and the current number text to
                    // ValueString and shows whatever it returns. strValue still holds
                    // value.ToString() at this point, so that text is its second argument.
                    strValue = ValueString(iValue, strValue);
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Slave", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.MscNastran };
                case (int)DisCONTACT6Type.FDECONTACT6_TPFDCB_MASTER:
                    // Master goes through the same ValueString call as Slave, so both rows format
                    // their codes the same way.
                    strValue = ValueString(iValue, strValue);
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Master", Value = strValue, Tab = Entity.ConnectionProperties.ConnectionPropsTab.MscNastran };
                case (int)DisCONTACT6Type.FDECONTACT6_TPFDCB_BGSN:
                    // The glue stress limits and exponents in the last four rows are printed as
                    // plain numbers.
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Max Norm Stress (BGSN)", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.MscNastran };
                case (int)DisCONTACT6Type.FDECONTACT6_TPFDCB_BGST:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Max Tan Stress (BGST)", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.MscNastran };
                case (int)DisCONTACT6Type.FDECONTACT6_TPFDCB_BGM:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "First Exp (BGM)", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.MscNastran };
                case (int)DisCONTACT6Type.FDECONTACT6_TPFDCB_BGN:
                    return new Entity.ConnectionProperties.TitleValueConnectionProperties() { Title = "Second Exp (BGN)", Value = value.ToString(), Tab = Entity.ConnectionProperties.ConnectionPropsTab.MscNastran };
                // Any index not listed returns null instead of a placeholder row. A caller that
                // builds a list from a range of indices must therefore drop nulls before reading
                // Title, Value or Tab.
                default:
                    return null;
            }
        }
    }
}
