/*
 * A property-shape condition exposes item titles, ids and checked flags as arrays, and takes the
 * chosen item indexes back as a list.
 */
using System;
using System.Collections.Generic;
using ModelInterface.Model;

namespace ModelInterface.Selection
{
    /// <summary>
    /// Interface PropertyShapes.
    /// </summary>
    public interface IConditionPropertyShape : ICondition, ICloneable
    {
        string[] GetItemsTitles();
        int[] GetItemsIds();
        bool[] GetCheckedItems();
        void SetSelectedObject(List<int> selectedIndexes);
    }
}
