using Common;
using CommonInterfaces;
using DALTEDOR.Collections.Collections;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Model;
using System;
using System.Linq;
using System.Collections.ObjectModel;

namespace ModelInterface.Component
{
    /// <summary>
    /// Represents a component.
    /// </summary>
    public interface IComponent : IEntityIdTitle, ISaveModelItem, IGetElementsFromModel
    {
        /// <summary>
        /// Gets rule used for collecting data from model.
        /// </summary>
        ISelectionRule Selection { get; }

        /// <summary>
        /// Gets a type from enum <see cref="MeshType"/>.
        /// </summary>
        MeshType Type { get; }

        /// <summary>
        /// Gets items ordered by <see cref="IComponent.Type"/>.
        /// </summary>
        int[] Items { get; }

        /// <summary>
        /// Text form of Type.
        /// </summary>
        string TypeToString { get; }

        /// <summary>
        /// Returns the item ids of the given mesh type.
        /// </summary>
        int[] GetItemsByType(MeshType type);

        void SetSelection(ISelectionRule ruleSelection);

        /// <summary>
        /// Get custom data for rendering in grid.
        /// </summary>
        /// <returns></returns>
        CustomDataTable GetDescriptionTable(bool insertMinMax, string massUnit = null, string lengthUnit = null);

        /// <summary>
        /// Reads the items again from the selection.
        /// </summary>
        bool Update();

        /// <summary>
        /// Conditions that make up the selection.
        /// </summary>
        ObservableCollection<ICondition> GetConditions();
    }
}
