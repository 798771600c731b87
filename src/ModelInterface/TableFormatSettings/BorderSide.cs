using System;

namespace ModelInterface.TableFormatSettings
{
    /// <summary>
    /// Defines where the table border to be drawn.
    /// </summary>
    [Flags]
    public enum BorderSide
    {
        /// <summary>
        /// No drawing.
        /// </summary>
        None = 0,

        /// <summary>
        /// Draw top border.
        /// </summary>
        Top = 0b0001,

        /// <summary>
        /// Draw right border
        /// </summary>
        Right = 0b0010,

        /// <summary>
        /// Draw bottom border.
        /// </summary>
        Bottom = 0b0100,

        /// <summary>
        /// Draw left border.
        /// </summary>
        Left = 0b1000,

        /// <summary>
        /// Full border
        /// </summary>
        Full = 0b1111
    }
}
