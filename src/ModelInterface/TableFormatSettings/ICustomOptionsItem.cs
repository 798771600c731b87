using System;
using System.Xml.Linq;

namespace ModelInterface.TableFormatSettings
{
    /// <summary>
    /// Contains data for custom text displays.
    /// </summary>
    public interface ICustomOptionsItem : ICloneable
    {
        /// <summary>
        /// Defines the style of the output text.
        /// </summary>
        FormatTextStyle TextStyle { get; set; }

        /// <summary>
        /// Gets or sets value indicating whether the text have a default justification.
        /// </summary>
        bool IsJustificationDefault { get; set; }

        /// <summary>
        /// Defines the justification of the output text. Can overload default style.
        /// </summary>
        TextJustification Justification { get; set; }

        /// <summary>
        /// Gets or sets a value, determines the weight of the cell.
        /// </summary>
        int ItemWidth { get; set; }

        /// <summary>
        /// Gets or sets value indicating whether drawing borders is enabled.
        /// </summary>
        bool IsBordersEnabled { get; set; }

        /// <summary>
        /// Gets or sets options for custom holder.
        /// </summary>
        CustomOptionsItemType ItemHolderType { get; set; }

        /// <summary>
        /// Gets or sets sides to draw border.
        /// </summary>
        BorderSide Border { get; set; }

        /// <summary>
        /// Gets holder data in xml element.
        /// </summary>
        /// <param name="name">Name of the holder element.</param>
        /// <returns>Xml holder data.</returns>
        XElement GetXmlElement(string name);
    }
}
