using System.ComponentModel;

namespace ModelInterface.TableFormatSettings
{
    /// <summary>
    /// Defines format items for footer and header.
    /// </summary>
    public enum FormatTextStyle
    {
        /// <summary>
        /// First format.
        /// </summary>
        [Description("Normal")]
        First = Normal,

        /// <summary>
        /// Normal format.
        /// </summary>
        [Description("Normal")]
        Normal = 0,

        /// <summary>
        /// Normal bold format.
        /// </summary>
        [Description("Normal Bold")]
        NormalBold = 1,

        /// <summary>
        /// Title format.
        /// </summary>
        [Description("Title")]
        Title = 2,

        /// <summary>
        /// Table cell with text editor.
        /// </summary>
        [Description("Table Header")]
        TableHeader = 3,

        /// <summary>
        /// First column of the table.
        /// </summary>
        [Description("Table First Column")]
        TableAlignLeft = 4,

        /// <summary>
        /// Table cell in grid.
        /// </summary>
        [Description("Table Cell Text")]
        TableText = 5,

        /// <summary>
        /// Table cells with numbers.
        /// </summary>
        [Description("Table Cell Number")]
        TableNumber = 6,

        /// <summary>
        /// Table cells with titles.
        /// </summary>
        [Description("Table Content Title")]
        TableTitle = 7,

        /// <summary>
        /// The table description.
        /// </summary>
        [Description("Description")]
        Description = 8,

        /// <summary>
        /// Error text.
        /// </summary>
        [Description("Error Text")]
        ErrorText = 9,

        /// <summary>
        /// Formats the text style.
        /// </summary>
        [Description("Heading 1")]
        Heading1 = 10,

        /// <summary>
        /// Format the text style.
        /// </summary>
        [Description("Heading 2")]
        Heading2 = 11,

        /// <summary>
        /// Format the text style.
        /// </summary>
        [Description("Heading 3")]
        Heading3 = 12,

        /// <summary>
        /// Format the text style.
        /// </summary>
        [Description("Heading 4")]
        Heading4 = 13,

        /// <summary>
        /// Format the text style.
        /// </summary>
        [Description("Heading 5")]
        Heading5 = 14,

        /// <summary>
        /// Formats the text style.
        /// </summary>
        [Description("Heading 6")]
        Heading6 = 15,

        /// <summary>
        /// Last non custom style.
        /// </summary>
        [Description("Heading 6")]
        LastNonCustom = 15,

        /// <summary>
        /// Custom 1.
        /// </summary>
        [Description("Custom 1")]
        Custom1 = 16,

        /// <summary>
        /// Custom 2.
        /// </summary>
        [Description("Custom 2")]
        Custom2 = 17,

        /// <summary>
        /// Custom 3.
        /// </summary>
        [Description("Custom 3")]
        Custom3 = 18,

        /// <summary>
        /// Custom 4.
        /// </summary>
        [Description("Custom 4")]
        Custom4 = 19,

        /// <summary>
        /// Custom 5.
        /// </summary>
        [Description("Custom 5")]
        Custom5 = 20,

        /// <summary>
        /// Custom 6.
        /// </summary>
        [Description("Custom 6")]
        Custom6 = 21,

        /// <summary>
        /// Custom 7.
        /// </summary>
        [Description("Custom 7")]
        Custom7 = 22,

        /// <summary>
        /// Custom 8.
        /// </summary>
        [Description("Custom 8")]
        Custom8 = 23,

        /// <summary>
        /// Custom 9.
        /// </summary>
        [Description("Custom 9")]
        Custom9 = 24,

        /// <summary>
        /// Custom 10.
        /// </summary>
        [Description("Custom 10")]
        Custom10 = 25,

        /// <summary>
        /// Custom 11.
        /// </summary>
        [Description("Custom 11")]
        Custom11 = 26,

        /// <summary>
        /// Custom 12.
        /// </summary>
        [Description("Custom 12")]
        Custom12 = 27,

        /// <summary>
        /// Custom 13.
        /// </summary>
        [Description("Custom 13")]
        Custom13 = 28,

        /// <summary>
        /// Custom 14.
        /// </summary>
        [Description("Custom 14")]
        Custom14 = 29,

        /// <summary>
        /// Custom 15.
        /// </summary>
        [Description("Custom 15")]
        Custom15 = 30,

        /// <summary>
        /// Custom 16.
        /// </summary>
        [Description("Custom 16")]
        Custom16 = 31,

        /// <summary>
        /// Last format.
        /// </summary>
        [Description("Custom 16")]
        Last = Custom16,

        /// <summary>
        /// Table cells with text editor.
        /// </summary>
        TableTextBold = 32,

        /// <summary>
        /// Table cells with numbers.
        /// </summary>
        TableNumberBold = 33,
    }
}
