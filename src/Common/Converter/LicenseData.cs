/*
 * Defines the license record in the two shapes that XML serialization reads and writes. The base
 * class holds the fields both shapes share. Its extra string fields travel as one base64 string
 * built by Crypting's dictionary packing, because the dictionary property is excluded from XML.
 * LicenseData writes its enums through int-valued Serialize properties, while LicenseDataOld
 * writes the enum members directly under the same XML type name. One decrypted document can
 * therefore be tried against either shape and converted with CopyFromOld or CopyFromNew.
 * LicenseModule is a separate data-contract record for one module's expiry and state.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Common.Converter
{
    [Serializable]
    public abstract class LicenseDataBase
    {
        public string Id { get; set; }
        public LicenseType Type { get; set; }
        public string ProductType { get; set; }
        public string ProductVersion { get; set; }
        public string CompanyName { get; set; }
        public List<ContactPerson> Contacts { get; set; }
        public string CreationDate { get; set; }
        public string ExpireDate { get; set; }
        public string Unlimited { get; set; }
        /// <summary>
        /// NonSerialized applies to binary serialization only; XmlIgnore keeps XmlSerializer off
        /// the property, and AditionalFieldsSerialize carries the data instead.
        /// </summary>
        [NonSerialized]
        private Dictionary<string, string> additionalFields;
        [XmlIgnore]
        public Dictionary<string, string> AdditionalFields { get => additionalFields; set => additionalFields = value; }
        /// <summary>
        /// The getter packs the dictionary into base64, and a null dictionary is written as count
        /// 0. The setter unpacks it, and bad input leaves an empty dictionary instead of throwing.
        /// </summary>
        public string AditionalFieldsSerialize { get => Crypting.ConvertToString(AdditionalFields); set => AdditionalFields = Crypting.ConvertFromString(value); }
        /// <summary>
        /// Contacts and AdditionalFields are assigned by reference, so after copying, both objects
        /// share the same list and dictionary.
        /// </summary>
        protected void CopyFrom(LicenseDataBase data)
        {
            this.Id = data.Id;
            this.Type = data.Type;
            this.ProductType = data.ProductType;
            this.ProductVersion = data.ProductVersion;
            this.CompanyName = data.CompanyName;
            this.Contacts = data.Contacts;
            this.CreationDate = data.CreationDate;
            this.ExpireDate = data.ExpireDate;
            this.Unlimited = data.Unlimited;
            this.AdditionalFields = data.AdditionalFields;
        }
    }

    [Serializable]
    public class LicenseData : LicenseDataBase
    {
        [NonSerialized]
        private CaeProgram _caeProgram;
        [NonSerialized]
        private Module _module;
        [XmlIgnore]
        public CaeProgram CaeProgram { get => _caeProgram; set => _caeProgram = value; }
        /// <summary>
        /// Carries the numeric program value in XML. The setter casts without range checks, so
        /// undefined values are kept as they are.
        /// </summary>
        public int CaeProgramSerialize { get => (int)_caeProgram; set => _caeProgram = (CaeProgram)value; }
        [XmlIgnore]
        public Module Module { get => _module; set => _module = value; }
        public int ModuleSerialize { get => (int)_module; set => _module = (Module)value; }
        /// <summary>
        /// Professional and Beams stay in effect when the XML lacks these elements, or when
        /// ParseLicenseString finds no optional pair.
        /// </summary>
        [NonSerialized]
        private LicenseLevel _standaloneLevel = LicenseLevel.Professional;
        [NonSerialized]
        private StandaloneLicenseLevel _standaloneModule = StandaloneLicenseLevel.Beams;
        [XmlIgnore]
        public LicenseLevel StandaloneLevel { get => _standaloneLevel; set => _standaloneLevel = value; }
        public int StandaloneLevelSerialize { get => (int)_standaloneLevel; set => _standaloneLevel = (LicenseLevel)value; }
        [XmlIgnore]
        public StandaloneLicenseLevel StandaloneModule { get => _standaloneModule; set => _standaloneModule = value; }
        public int StandaloneModuleSerialize { get => (int)_standaloneModule; set => _standaloneModule = (StandaloneLicenseLevel)value; }
        public void CopyFromOld(LicenseDataOld data)
        {
            CopyFrom(data);
            this.CaeProgram = data.CaeProgram;
            this.Module = data.Module;
        }
    }

    /// <summary>
    /// Naming the type "LicenseData" gives it the same root element name as LicenseData, so bytes
    /// written in either shape can be deserialized as either type.
    /// </summary>
    [Serializable,XmlType(TypeName = "LicenseData")]
    public class LicenseDataOld : LicenseDataBase
    {
        public CaeProgram CaeProgram { get; set; }
        public Module Module { get; set; }
        public void CopyFromNew(LicenseData data)
        {
            CopyFrom(data);
            this.CaeProgram = data.CaeProgram;
            this.Module = data.Module;
        }
    }

    [DataContract]
    public class LicenseModule
    {
		[DataMember]
		public LicenseModuleType Type { get; set; }
		[DataMember]
		public DateTime ExpireDate { get; set; }
		[DataMember]
		public bool IsEnabled { get; set; } = true;
        [DataMember]
        public LicenseModuleTimePolicy TimePolicy { get; set; } = LicenseModuleTimePolicy.ExpireDate;
    }
}
