/*
 * Lets an implementer expose one settable IView.
 */
using DALTEDOR.Collections.Collections;

namespace ModelInterface.View
{
    public interface IGetView
    {
        IView View { get; set; }
    }
}
