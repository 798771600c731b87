/*
 * Declares a single method returning a list of element ids taken from a model.
 */
using Common;
using System.Collections.Generic;

namespace ModelInterface
{
    public interface IGetElementsFromModel
    {
        List<int> GetElementsIdsFromModel(IModel model);
    }
}
