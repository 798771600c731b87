/*
 * Picks the label text: the Id, the Title, or both together.
 */
using System.ComponentModel;

namespace DALTEDOR.Model.Enums
{
    public enum ShowOnLabel
    {
        [Description("Id")]
        Id,

        [Description("Title")]
        Title,

        [Description("Id and Title")]
        IdAndTitle
    }
}
