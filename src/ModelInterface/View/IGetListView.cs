/*
 * Lets an implementer expose a settable list of IView objects.
 */
using DALTEDOR.Collections.Collections;
using System.Collections.Generic;

namespace ModelInterface.View
{
    public interface IGetListView
    {
        List<IView> Views { get; set; }
    }
}
