/*
 * Lists drag table categories by section shape and b/d ratio. Each has a Description string for
 * display, and its int value is set explicitly from 0 to 8, so reordering members leaves the
 * stored numbers unchanged.
 */
using System.ComponentModel;

namespace DALTEDOR.Model.DragCoefficients
{
    public enum FemDragTableType : int
    {
        [Description("Rolled sections")]
        Rolled = 0,

        [Description("Square <= 356 mm")]
        SquareUpTo = 1,

        [Description("Rectangular <= 254x457 mm")]
        RectangularUpTo = 2,

        [Description("Other sections")]
        Other = 3,

        [Description("Circular (D.Vs < 6m^2/s)")]
        Circular = 4,

        /// <summary>
        /// The four b/d members cover bands from above 1 down to at most 0.25.
        /// </summary>
        [Description("b/d > 1")]
        BdMore1 = 5,

        [Description("b/d <= 1")]
        BdlessEqual1 = 6,

        [Description("b/d <= 0.5")]
        BdlessEqual05 = 7,

        [Description("b/d <= 0.25")]
        BdlessEqual025 = 8,
    }
}
