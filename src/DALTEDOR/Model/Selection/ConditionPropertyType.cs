/*
 * Selects elements, or their nodes, whose property type belongs to a stored set of type indices.
 * Each index is a zero-based position in one of three title tables, and Context.Get().AppType
 * picks the table as Femap, Nx or Ansys. The same index therefore means something different in
 * each application, so the stored set is only meaningful under the application that created it. A
 * constructor can fill the set from a PropertyFamilyType through per-application family tables.
 * Entities turns the indices into FemPropertyType values with GetFemPropertyTypes and filters
 * Model.Elements. GetItemsTitles, GetCheckedItems and GetItemsIds expose the table and the current
 * selection as parallel lists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ModelInterface;
using ModelInterface.Property;
using ModelInterface.Selection;
using DALTEDOR.FEM;
using SharedResources.Properties;

namespace DALTEDOR.Model.Selection
{
    public class ConditionPropertyType : ConditionBase
    {
        /// <summary>
        /// Zero-based indices into the current application's title table. Every member that reads
        /// it assumes it is not null.
        /// </summary>
        private int[] Types { get; set; }

        /// <summary>
        /// Thirty Femap titles. Each text starts with a number one above its array index, so index
        /// 2 shows as "3..Solid".
        /// </summary>
        private static readonly string[] FemapPropertyTypeTitles =
        {
            "1..Beam", "2..Plate", "3..Solid", "4..Bar", "5..Rod",
	        "6..Tube", "7..Laminate", "8..Mass", "9..Membrane", "10..Plane Strain",
	        "11..Shear", "12..Bending", "13..Rigid", "14..Curved Tube", "15..Curved Beam", "16..Spring_Damper",
	        "17..DOF Spring", "18..GAP", "19..Line Plot Only", "20..Axisymmetric", "21..Axisymmetric Shell", "22..Mass Matrix",
	        "23..Plane Plot Only", "24..Slide Line", "25..Weld Fastener", "26..Stiffeness Matrix", "27..Link",
	        "28..Solid Laminate", "29..Spring_Damper to Ground", "30..DOF Spring to Ground"
        };

        /// <summary>
        /// Twenty-four Nx titles. Their order must match the NxPropertyType values that
        /// GetFemPropertyTypes casts these indices to.
        /// </summary>
        private static readonly string[] NxPropertyTypeTitles =
        {
            "1..Psolid","2..Plsolid","3..Pshell","4..Pshear","5..Laminate",
            "6..SolidLaminate","7..PComp","8..Plplane","9..Pplane","10..Pelas",
            "11..Prod","12..Pbar","13..Pbarl","14..Pbeaml","15..Pbush",
            "16..Pbush1D","17..Pmass","18..Pdamp","19..Ptube","20..Pgap",
            "21..Pvisc","22..Pweld","23..PFast","24..PBeam"
        };

        /// <summary>
        /// Four Ansys titles, used with indices 0 to 3, which are cast to AnsysBodyType.
        /// </summary>
        private static readonly string[] AnsysPropertyTypeTitles = new[]
        {
            "1..Unknown", "2..Beam", "3..Shell/Plate", "4..Solid"
        };


        public override ConditionType Type { get=>ConditionType.PropertyType; }

        public override string GetItemDescription(bool skipFirstSign, IRecognitionTools recognitionTools)
        {
           return GetDescription(skipFirstSign, recognitionTools);
        }

        public ConditionPropertyType(IModel model) : base(model) { }

        public ConditionPropertyType(IModel model, ConditionOperation operation, int[] types) : base(model)
        {
            Operation = operation;
            Types = types;
        }

        /// <summary>
        /// Builds Types from a family for whichever application is running. Any other application
        /// throws ArgumentOutOfRangeException before Types is set.
        /// </summary>
        public ConditionPropertyType(IModel model, ConditionOperation operation, PropertyFamilyType type) : base(model)
        {
            Operation = operation;
            switch (Context.Get().AppType)
            {
                case AppName.Femap:
                {
                    Types = GetFemapTypesByFamilyType(type);
                    break;
                }
                case AppName.Nx:
                {
                    Types = GetNxTypesByFamilyType(type);
                    break;
                }
                case AppName.Ansys:
                {
                    Types = GetAnsysTypesByFamilyType(type);
                    break;
                }
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Nx family table. Each list holds indices into NxPropertyTypeTitles, so Family3D {0,1,5}
        /// means "1..Psolid", "2..Plsolid" and "6..SolidLaminate". A family value that matches no
        /// branch gives an empty array.
        /// </summary>
        private int[] GetNxTypesByFamilyType(PropertyFamilyType type)
        {
            List<int> list = new List<int>();

            if (type == PropertyFamilyType.Family0D)
            {
                list.AddRange(new[] { 9, 22, 21 });
            }
            if (type == PropertyFamilyType.Family1D)
            {
                list.AddRange(new[] { 11, 12, 23, 13, 10, 18, 14, 15, 16, 17, 19, 20 });
            }
            if (type == PropertyFamilyType.Family2D)
            {
                list.AddRange(new[] { 2, 7, 6, 4, 3 });
            }
            if (type == PropertyFamilyType.Family3D)
            {
                list.AddRange(new[] { 0, 1, 5 });
            }

            if (type == PropertyFamilyType.BarBeam)
            {
                list.AddRange(new[] { 11, 12, 23, 13 });
            }

            // All merges every family. BarBeam indices reappear in Family1D, and Distinct drops
            // those repeats.
            if (type == PropertyFamilyType.All)
            {
                list.AddRange(GetNxTypesByFamilyType(PropertyFamilyType.BarBeam));
                list.AddRange(GetNxTypesByFamilyType(PropertyFamilyType.Family0D));
                list.AddRange(GetNxTypesByFamilyType(PropertyFamilyType.Family1D));
                list.AddRange(GetNxTypesByFamilyType(PropertyFamilyType.Family2D));
                list.AddRange(GetNxTypesByFamilyType(PropertyFamilyType.Family3D));
            }

            return list.Distinct().ToArray();
        }

        /// <summary>
        /// Femap family table over FemapPropertyTypeTitles. BarBeam {3,0,14} is a subset of
        /// Family1D, so All relies on the final Distinct.
        /// </summary>
        private int[] GetFemapTypesByFamilyType(PropertyFamilyType type)
        {
            List<int> list = new List<int>();

            if (type == PropertyFamilyType.Family0D)
            {
                list.AddRange(new[] { 7, 21, 25, 12, 24, 23, 28, 29 });
            }

            if (type == PropertyFamilyType.Family1D)
            {
                list.AddRange(new[] { 4, 5, 13, 3, 0, 26, 14, 15, 16, 17 });
            }

            if (type == PropertyFamilyType.Family2D)
            {
                list.AddRange(new[] { 1, 8, 10, 11, 6, 9, 20 });
            }

            if (type == PropertyFamilyType.Family3D)
            {
                list.AddRange(new[] { 2, 19, 27 });
            }

            if (type == PropertyFamilyType.BarBeam)
            {
                list.AddRange(new[] { 3, 0, 14 });
            }

            if (type == PropertyFamilyType.All)
            {
                list.AddRange(GetFemapTypesByFamilyType(PropertyFamilyType.BarBeam));
                list.AddRange(GetFemapTypesByFamilyType(PropertyFamilyType.Family0D));
                list.AddRange(GetFemapTypesByFamilyType(PropertyFamilyType.Family1D));
                list.AddRange(GetFemapTypesByFamilyType(PropertyFamilyType.Family2D));
                list.AddRange(GetFemapTypesByFamilyType(PropertyFamilyType.Family3D));
            }

            return list.Distinct().ToArray();
        }

        private int[] GetAnsysTypesByFamilyType(PropertyFamilyType type)
        {
            List<int> list = new List<int>();

            if (type == PropertyFamilyType.Family0D)
            {
                list.AddRange(new[] { 0 });
            }

            // In Ansys, BarBeam and Family1D share one index.
            if (type == PropertyFamilyType.Family1D||type==PropertyFamilyType.BarBeam)
            {
                list.AddRange(new[] { 1 });
            }

            if (type == PropertyFamilyType.Family2D)
            {
                list.AddRange(new[] { 2 });
            }

            if (type == PropertyFamilyType.Family3D)
            {
                list.AddRange(new[] { 3 });
            }

            // For Ansys, All collects 1,0,1,2,3 and Distinct reduces it to the four indices 0 to
            // 3.
            if (type == PropertyFamilyType.All)
            {
                list.AddRange(GetAnsysTypesByFamilyType(PropertyFamilyType.BarBeam));
                list.AddRange(GetAnsysTypesByFamilyType(PropertyFamilyType.Family0D));
                list.AddRange(GetAnsysTypesByFamilyType(PropertyFamilyType.Family1D));
                list.AddRange(GetAnsysTypesByFamilyType(PropertyFamilyType.Family2D));
                list.AddRange(GetAnsysTypesByFamilyType(PropertyFamilyType.Family3D));
            }

            return list.Distinct().ToArray();
        }

        public override string GetDescription(bool skipFirstSign, IRecognitionTools recognitionTools)
        {
            // One type is shown by name and several by count. For example, Femap Types {2} gives
            // Report_Type followed by '3..Solid', while Types {0,3} gives "2 types". An empty
            // array falls into the count branch.
            if (Types.Length == 1)
            {
                // skipFirstSign leaves out the OperationToString prefix.
                if (skipFirstSign)
                {
                    return GetSingleItemDescription(Types[0]);
                }

                return OperationToString + GetSingleItemDescription(Types[0]);
            }
            else
            {
                string str = "types";
                if (skipFirstSign)
                {
                    return Types.Length + " " + str;
                }

                return OperationToString + Types.Length + " " + str;
            }
        }

        /// <summary>
        /// Looks up the title for the current application. The index must be inside that table's
        /// range, or the array access throws.
        /// </summary>
        private static string GetSingleItemDescription(int type)
        {
            string str1 = Resources.Report_Type;
            string str2 = string.Empty;
            switch (Context.Get().AppType)
            {
                case AppName.Femap:
                    str2 = FemapPropertyTypeTitles[type];
                    break;
                case AppName.Nx:
                    str2 = NxPropertyTypeTitles[type];
                    break;
                case AppName.Ansys:
                    str2 = AnsysPropertyTypeTitles[type];
                    break;
            }

            return str1 + " '" + str2 + "'";
        }

        public override int[] Entities(MeshType meshType, EntityIndexSelector entitySelector, IRecognitionTools recognitionTools)
        {
            var propertyTypes = GetFemPropertyTypes();
            // The indices are converted once into a set, so each element needs only one hash
            // lookup.
            var elements = Model.Elements.Where(element => propertyTypes.Contains(element.Property.Type)).Select(element=>element.Id).ToArray();

            if(meshType==MeshType.Element)
                return elements;

            // Node mode returns the nodes of exactly the elements matched above.
            return Model.GetNodesByElements(elements);
        }

        /// <summary>
        /// Maps stored indices to FemPropertyType for the running application. Femap casts each
        /// index directly, while Nx and Ansys go through their own enums and a conversion switch.
        /// The result is a set, so Nx types that convert to the same value, such as PBar and PBarL
        /// to Bar, collapse into one entry.
        /// </summary>
        public HashSet<FemPropertyType> GetFemPropertyTypes()
        {
            var propertyTypes=new HashSet<FemPropertyType>();
            switch (Context.Get().AppType)
            {
                case AppName.Femap:
                {
                    foreach (var type in Types)
                    {
                        // A direct cast, so this branch depends on the enum's numeric values
                        // matching the Femap title order.
                        propertyTypes.Add((FemPropertyType) (type));
                    }

                    break;
                }
                case AppName.Nx:
                {
                    foreach (var type in Types)
                    {
                        // Casts the index to NxPropertyType before converting; an index that names
                        // no listed case throws inside the conversion.
                        propertyTypes.Add(ConvertNxTypeToFemapType((NxAPI.Enums.NxPropertyType) (type)));
                    }

                    break;
                }
                case AppName.Ansys:
                {
                    foreach (var type in Types)
                    {
                        // Casts the index to AnsysBodyType before converting; the conversion
                        // throws for an unlisted value.
                        propertyTypes.Add(ConvertAnsysTypeToFemapType((AnsysBase.AnsysBodyType) (type)));
                    }

                    break;
                }
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return propertyTypes;
        }

        /// <summary>
        /// Several body types map one to one, and anything outside the four listed cases throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private FemPropertyType ConvertAnsysTypeToFemapType(AnsysBase.AnsysBodyType type)
        {
            switch (type)
            {
                case AnsysBase.AnsysBodyType.Unknown:
                    return FemPropertyType.Mass;
                case AnsysBase.AnsysBodyType.Beam:
                    return FemPropertyType.Beam;
                case AnsysBase.AnsysBodyType.Plane:
                    return FemPropertyType.Plate;
                case AnsysBase.AnsysBodyType.Solid:
                    return FemPropertyType.Solid;
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }

        /// <summary>
        /// Several Nx types have no counterpart and become FemPropertyType.None. Elements whose
        /// property type is None would then match the selection.
        /// </summary>
        private FemPropertyType ConvertNxTypeToFemapType(NxAPI.Enums.NxPropertyType type)
        {
            switch (type)
            {
                case NxAPI.Enums.NxPropertyType.PSolid:
                case NxAPI.Enums.NxPropertyType.PlSolid:
                    return FemPropertyType.Solid;
                case NxAPI.Enums.NxPropertyType.PShell:
                    return FemPropertyType.Plate;
                case NxAPI.Enums.NxPropertyType.PShear:
                    return FemPropertyType.ShearPanel;
                case NxAPI.Enums.NxPropertyType.Laminate:
                    return FemPropertyType.Laminate;
                case NxAPI.Enums.NxPropertyType.SolidLaminate:
                    return FemPropertyType.Link;
                case NxAPI.Enums.NxPropertyType.PCompp:
                    return FemPropertyType.None;
                case NxAPI.Enums.NxPropertyType.PlPlane:
                    return FemPropertyType.None;
                case NxAPI.Enums.NxPropertyType.PPlane:
                    return FemPropertyType.PlaneStrain;
                case NxAPI.Enums.NxPropertyType.PElas:
                    return FemPropertyType.None;
                case NxAPI.Enums.NxPropertyType.PRod:
                    return FemPropertyType.Rod;
                case NxAPI.Enums.NxPropertyType.PBar:
                case NxAPI.Enums.NxPropertyType.PBarL:
                    return FemPropertyType.Bar;
                case NxAPI.Enums.NxPropertyType.PBeamL:
                    return FemPropertyType.Beam;
                case NxAPI.Enums.NxPropertyType.PBush:
                case NxAPI.Enums.NxPropertyType.PBush1D:
                    return FemPropertyType.SpringDamper;
                case NxAPI.Enums.NxPropertyType.PMass:
                    return FemPropertyType.Mass;
                case NxAPI.Enums.NxPropertyType.PDamp:
                    return FemPropertyType.SpringDamper;
                case NxAPI.Enums.NxPropertyType.PTube:
                    return FemPropertyType.Tube;
                case NxAPI.Enums.NxPropertyType.PGap:
                    return FemPropertyType.Gap;
                case NxAPI.Enums.NxPropertyType.PVisc:
                    return FemPropertyType.SpringDamper;
                case NxAPI.Enums.NxPropertyType.PWeld:
                    return FemPropertyType.WeldFastener;
                case NxAPI.Enums.NxPropertyType.PFast:
                    return FemPropertyType.None;
                case NxAPI.Enums.NxPropertyType.PBeam:
                    return FemPropertyType.None;
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }

        public override object Clone()
        {
            var cond = new ConditionPropertyType(Model);
            // Types is copied, so later changes to the clone's array do not reach this object.
            cond.Types = (int[])Types.Clone();
            cond.Operation = Operation;
            return cond;
        }

        public override void Edit(ICondition condition)
        {
            // A direct cast, so passing any other condition type throws InvalidCastException.
            // Types is taken by reference, not copied.
            ConditionPropertyType cond = (ConditionPropertyType)condition;
            Operation = cond.Operation;
            Types = cond.Types;
        }

        /// <summary>
        /// Reads what Save writes, in the same order: base data, count, then one int per index.
        /// </summary>
        public override bool LoadData(BinaryReader binaryReader)
        {
            base.LoadData(binaryReader);

            var length=binaryReader.ReadInt32();
            Types = new int[length];
            for (int i = 0; i < length; i++)
            {
                Types[i] = binaryReader.ReadInt32();        
            }

            return true;
        }

        public override bool Save(BinaryWriter binaryWriter)
        {
            base.Save(binaryWriter);
            // Types must not be null here; the count comes first so that LoadData can size its
            // array.
            binaryWriter.Write(Types.Length);
            foreach (var type in Types)
            {
                binaryWriter.Write(type);
            }
            return true;
        }
        
        /// <summary>
        /// Returns one flag per title of the current application, set where an index appears in
        /// Types. For example, Nx Types {0,1,5} gives 24 flags with positions 0, 1 and 5 true. An
        /// index at or past the title count throws.
        /// </summary>
        public bool[] GetCheckedItems()
        {
            var items = GetItemsTitles();

            bool[] checkedItems = new bool[items.Length];

            foreach (var type in Types)
            {
                checkedItems[type] = true;
            }

            return checkedItems;
        }

        /// <summary>
        /// Returns the shared static array itself, so callers that change it also change every
        /// later description.
        /// </summary>
        public static string[] GetItemsTitles()
        {
            switch (Context.Get().AppType)
            {
                case AppName.Femap:
                    return FemapPropertyTypeTitles;
                case AppName.Nx:
                    return NxPropertyTypeTitles;
                case AppName.Ansys:
                    return AnsysPropertyTypeTitles;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Returns 1 to N for the current table, for example {1,2,3,4} under Ansys.
        /// </summary>
        public static int[] GetItemsIds()
        {
            switch (Context.Get().AppType)
            {
                case AppName.Femap:
                    return Enumerable.Range(1, FemapPropertyTypeTitles.Length).ToArray();
                case AppName.Nx:
                    return Enumerable.Range(1, NxPropertyTypeTitles.Length).ToArray();      
                case AppName.Ansys:
                    return Enumerable.Range(1, AnsysPropertyTypeTitles.Length).ToArray();
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
