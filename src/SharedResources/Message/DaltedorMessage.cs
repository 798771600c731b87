/*
 * Carries a message's text together with a display color and style, which default to black and
 * normal.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SharedResources.Message
{
    public class DaltedorMessage
    {
        

        public string Text { get; set; }

        public MessageColor Color { get; set; } = MessageColor.Black;

        public MessageStyle Style { get; set; } = MessageStyle.Normal;
    }
}
