/*
 * Adds to an id-and-title entity a get-only Bitmap screenshot and a ShowDeformation flag.
 */
using DALTEDOR.Collections.Collections.Entity;
using System.Drawing;

namespace ModelInterface.View
{
    public interface IView : IEntityIdTitle
    {
        Bitmap Screenshot { get; }
        bool ShowDeformation { get; }
    }
}
