/*
 * Declares a selection dialog that is filled from title and id lists and can take optional
 * preselected ids. It can be single or multi select, and GetSelectedIds returns the chosen ids.
 */
using System.Collections.Generic;

namespace ModelInterface
{
    public interface ISelectEntitiesForm
    {
        List<int> GetSelectedIds();
        void Init(IList<string> titlesList, IList<int> idList, IList<int> selectedIds = null, bool multiSelect = true, bool hideRowWithId = false);
        ISelectEntitiesForm GetInstance();
        string Title { get; set; }
        bool ShowWindow();
    }
}
