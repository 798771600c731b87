using System.Drawing;
using System.IO;

namespace ModelInterface
{
    /// <summary>
    /// Customer details printed on reports, saved and loaded through binary streams.
    /// </summary>
    public interface ICustomerInfo
    {
        /// <summary>
        /// Gets or sets the company.
        /// </summary>
        /// <value>
        /// The company.
        /// </value>
        string Company { get; set; }

        /// <summary>
        /// Gets or sets the engineer.
        /// </summary>
        /// <value>
        /// The engineer.
        /// </value>
        string Engineer { get; set; }

        /// <summary>
        /// Gets or sets the address.
        /// </summary>
        /// <value>
        /// The address.
        /// </value>
        string Address { get; set; }

        /// <summary>
        /// Gets or sets the email.
        /// </summary>
        /// <value>
        /// The email.
        /// </value>
        string Email { get; set; }

        /// <summary>
        /// Gets or sets the phone.
        /// </summary>
        /// <value>
        /// The phone.
        /// </value>
        string Phone { get; set; }

        /// <summary>
        /// Gets or sets the web site.
        /// </summary>
        /// <value>
        /// The web site.
        /// </value>
        string WebSite { get; set; }

        /// <summary>
        /// Gets or sets the logo.
        /// </summary>
        /// <value>
        /// The logo.
        /// </value>
        Bitmap Logo { get; set; }

        /// <summary>
        /// Create copy of this instance.
        /// </summary>
        /// <returns>Copy of this instance.</returns>
        object Clone();

        /// <summary>
        /// Edit this instance with specified customer info.
        /// </summary>
        /// <param name="customerInfo">The customer info.</param>
        void Edit(ICustomerInfo customerInfo);

        /// <summary>
        /// Returns all customer information.
        /// </summary>
        /// <returns>All customer information.</returns>
        string GetString();

        /// <summary>
        /// Intializes from binary reader.
        /// </summary>
        /// <param name="binaryReader">The binary reader.</param>
        /// <returns>True if successful otherwise false.</returns>
        bool LoadData(BinaryReader binaryReader);

        /// <summary>
        /// Writes to binary writer.
        /// </summary>
        /// <param name="binaryWriter">The binary writer.</param>
        /// <returns>True is srcessful other wise false.</returns>
        bool Save(BinaryWriter binaryWriter);

        /// <summary>
        /// Clears the logo.
        /// </summary>
        void ClearLogo();

        /// <summary>
        /// When true, the logo is also drawn on report plots.
        /// </summary>
        bool PutLogoOnReportPlots { get; set; }
    }
}
