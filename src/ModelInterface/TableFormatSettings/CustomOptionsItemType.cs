using System.ComponentModel;

namespace ModelInterface.TableFormatSettings
{
    /// <summary>
    /// Defines options for holder.
    /// </summary>
    public enum CustomOptionsItemType
    {
        /// <summary>
        /// Empty.
        /// </summary>
        [Description("Empty")]
        Empty,

        /// <summary>
        /// Contains Company name (prepared by).
        /// </summary>
        [Description("Company Name")]
        PreparedByCompany,

        /// <summary>
        /// Contains Company logo (prepared by).
        /// </summary>
        [Description("Company Logo")]
        PreparedByCompanyLogo,

        /// <summary>
        /// Contains Company name (prepared for).
        /// </summary>
        [Description("Company Name")]
        PreparedForCompany,

        /// <summary>
        /// Contains Company logo (prepared for).
        /// </summary>
        [Description("Company Logo")]
        PreparedForCompanyLogo,

        /// <summary>
        /// Contains text.
        /// </summary>
        [Description("Text")]
        CustomText,

        /// <summary>
        /// Contains image.
        /// </summary>
        [Description("Image")]
        CustomImage,

        /// <summary>
        /// Contains engineer info.
        /// </summary>
        [Description("Engineer")]
        Engineer,

        /// <summary>
        /// Contains email (prepared by)
        /// </summary>
        [Description("Email")]
        PreparedByEmail,

        /// <summary>
        /// Contains phone (prepared by).
        /// </summary>
        [Description("Phone")]
        PreparedByPhone,

        /// <summary>
        /// Contains website (prepared by).
        /// </summary>
        [Description("Website")]
        PreparedByWebsite,

        /// <summary>
        /// Contains address (prepared by).
        /// </summary>
        [Description("Address")]
        PreparedByAddress,

        /// <summary>
        /// Contains customer name.
        /// </summary>
        [Description("Name")]
        CustomerName,

        /// <summary>
        /// Contains email (prepared for)
        /// </summary>
        [Description("Email")]
        PreparedForEmail,

        /// <summary>
        /// Contains phone (prepared for).
        /// </summary>
        [Description("Phone")]
        PreparedForPhone,

        /// <summary>
        /// Contains website (prepared for).
        /// </summary>
        [Description("Website")]
        PreparedForWebsite,

        /// <summary>
        /// Contains address (prepared for).
        /// </summary>
        [Description("Address")]
        PreparedForAddress,

        /// <summary>
        /// Contains copy of the project number.
        /// </summary>
        [Description("Project Number")]
        ProjectNumber,

        /// <summary>
        /// Contains version.
        /// </summary>
        [Description("Version")]
        Version,

        /// <summary>
        /// Contains the current data.
        /// </summary>
        [Description("Date")]
        Date,

        /// <summary>
        /// Contains number of the current page.
        /// </summary>
        [Description("Page Number")]
        PageNumber,

        /// <summary>
        /// Contains copy of the project name.
        /// </summary>
        [Description("Project Name")]
        ProjectName,

        /// <summary>
        /// Contains title.
        /// </summary>
        [Description("Title")]
        Title,

        /// <summary>
        /// Contains Prepared By.
        /// </summary>
        [Description("Prepared By")]
        PreparedBy,

        /// <summary>
        /// Contains Customer.
        /// </summary>
        [Description("Customer")]
        PreparedFor,

        /// <summary>
        /// Contains custom field.
        /// </summary>
        [Description("Custom Field")]
        CustomField,

        /// <summary>
        /// Contains image from the first page of the document.
        /// </summary>
        [Description("First Page Image")]
        FirstPageImage,

        /// <summary>
        /// Table data.
        /// </summary>
        [Description("Table")]
        Table,
        /// <summary>
        /// Description texts are reused, so several members share the same text: the pairs Company
        /// Name, Company Logo, Email, Phone, Website and Address each appear for both prepared by
        /// and prepared for. The Description alone therefore cannot pick out a member, and any
        /// lookup must use the member itself. Values come from member order, so add new members
        /// only at the end.
        /// </summary>
        [Description("DALTEDOR Verifier Link")]
        DaltedorLink
    }
}
