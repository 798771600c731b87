/*
 * Holds an ordered list of mesh entity IDs of one type, node or element, with an index selector
 * for that type and a flag array marking which model indices are selected. The add methods put new
 * IDs ahead of the ones already stored, skip IDs already present, and then refresh the flag array.
 * Setting Type swaps the selector and empties the list when a model is set. CountChanged fires
 * after clearing, type changes, copying and any add that brings in new IDs. GetEntities converts
 * the stored IDs to the other mesh type through the model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ModelInterface;

namespace DALTEDOR.Model.Selection
{
  public class Selection : IDisposable, IEquatable<Selection>, ICloneable
  {
    public delegate void CountChangedEventHandler(object sender, EventArgs e);

    private List<int> _selection = new List<int>();
    private MeshType _meshType;
    /// <summary>
    /// One flag per entity index that the selector knows; it is created or resized to the
    /// selector's Count when it is refreshed.
    /// </summary>
    private bool[] _entitiesIncluded;
    /// <summary>
    /// Stays null when the selection is built without a model.
    /// </summary>
    private EntityIndexSelector _entityIndexSelector;

    public Selection(IModel model, MeshType meshType)
    {
      Model = model;
      _meshType = meshType;
      // With no model only the type is stored, so no index selector exists.
      if (model == null)
      {
        return;
      }

      if (meshType == MeshType.Element)
      {
        _entityIndexSelector = new ElementIndexSelector(model);
      }
      else
      {
        _entityIndexSelector = new NodeIndexSelector(model);
      }
    }

    /// <summary>
    /// Returns the live list, so callers can change the selection without raising CountChanged;
    /// Entities below returns a copy made by ToArray.
    /// </summary>
    public List<int> SelectedIDs => _selection;

    public IModel Model { get; set; }
    public int[] Entities => _selection.ToArray();

    public int Count => _selection.Count;

    public MeshType Type
    {
      get => _meshType;
      set => ChangeType(value);
    }

    private void ChangeType(MeshType newType)
    {
      // Setting the type it already has is a no-op and raises no event.
      if (_meshType == newType)
        return;

      // Without a model the stored IDs are kept and only reinterpreted under the new type.
      if (Model == null)
      {
        _meshType = newType;
        return;
      }

      if (newType == MeshType.Element)
      {
        _entityIndexSelector = new ElementIndexSelector(Model);
      }
      else
      {
        _entityIndexSelector = new NodeIndexSelector(Model);
      }

      // IDs of the old type mean nothing under the new one, so the list is emptied;
      // UpdateIncludedArray then returns at once because the list is empty.
      _selection.Clear();
      _meshType = newType;

      UpdateIncludedArray();
      OnCountChanged(Count);
    }

    /// <summary>
    /// Returns the stored IDs as they are when the requested type matches, and otherwise asks Model
    /// to map elements to their nodes or nodes to their elements.
    /// </summary>
    public int[] GetEntities(MeshType resultType)
    {
      if (Type == MeshType.Element)
      {
        if (resultType == MeshType.Node)
        {
          return Model.GetNodesByElements(Entities);
        }

        else
        {
          return Entities;
        }
      }
      else
      {
        if (resultType == MeshType.Node)
        {
          return Entities;
        }

        else
        {
          return Model.GetElementsByNodes(Entities).ToArray();
        }
      }
    }

    public void Clear()
    {
      // An empty selection raises no event.
      if (!_selection.Any())
        return;

      _selection.Clear();
      UpdateIncludedArray();
      OnCountChanged(0);
    }

    public void Add(int entity)
    {
      // For example, with [5, 7] stored, Add(3) gives [3, 5, 7] and raises CountChanged, while
      // Add(5) finds nothing new and returns without an event.
      var entities = GetEntities(_meshType);
      var selectedEntities = new[] { entity }.Except(entities).ToList();

      if (!selectedEntities.Any())
        return;

      _selection.Clear();
      _selection.AddRange(selectedEntities);
      _selection.AddRange(entities);
      OnCountChanged(selectedEntities.Count());

      UpdateIncludedArray();
    }

    /// <summary>
    /// Except also removes duplicates inside the input: adding [2, 2, 9] to [9] stores [2, 9] and
    /// returns 1. The result is the number of IDs actually added, 0 when all were present.
    /// </summary>
    public int Add(IList<int> entities)
    {
      var selectedEntities = GetEntities(_meshType);
      var newEntities = entities.Except(selectedEntities).ToList();

      if (!newEntities.Any())
        return newEntities.Count();

      _selection.Clear();
      _selection.AddRange(newEntities);
      _selection.AddRange(selectedEntities);
      OnCountChanged(newEntities.Count());

      UpdateIncludedArray();
      return newEntities.Count();
    }

    private void UpdateIncludedArray()
    {
      // With an empty list the existing flag array is left as it is.
      if (_selection.Count == 0)
        return;

      if (_entitiesIncluded == null || !(_entitiesIncluded.Length == _entityIndexSelector.Count))
      {
        _entitiesIncluded = new bool[_entityIndexSelector.Count];
      }

      var entities = Entities;

      for (int i = 0; i <= entities.Length - 1; i++)
      {
        // IDs that the selector cannot map return -1 and get no flag.
        var entityIndex = _entityIndexSelector.GetIndex(entities[i]);
        if (entityIndex == -1)
          continue;


        _entitiesIncluded[entityIndex] = entityIndex != -1;
      }
    }

    public event CountChangedEventHandler CountChanged;

    /// <summary>
    /// The count argument is not passed on; handlers receive empty EventArgs and must read Count
    /// themselves.
    /// </summary>
    protected void OnCountChanged(int count)
    {
      if (CountChanged != null)
        CountChanged(this, new EventArgs());
    }

    #region IDisposable Support

    private bool _disposedValue;

    protected virtual void Dispose(bool disposing)
    {
      if (!_disposedValue)
      {
        if (disposing)
        {
          Model = null;
          _selection.Clear();
          _entitiesIncluded = null;
          _entityIndexSelector = null;
        }
      }

      // Set after the first call, so later calls release nothing more.
      _disposedValue = true;
    }

    public void Dispose()
    {
      Dispose(true);
    }

    #endregion IDisposable Support



    /// <summary>
    /// Copies the IDs of source into this selection, replacing the current ones; the stored type
    /// takes the type of source.
    /// </summary>
    public void Clone(Selection source)
    {
      // Clear raises CountChanged if there was anything to clear, and the line at the end raises
      // it once more.
      Clear();

      // The selector is rebuilt with this selection's own Model, not the model of source.
      if (Type != source.Type)
      {
        if (source.Type == MeshType.Element)
        {
          _entityIndexSelector = new ElementIndexSelector(Model);
        }
        else
        {
          _entityIndexSelector = new NodeIndexSelector(Model);
        }
        _meshType = source.Type;
      }

      // The flag array is not refreshed here.
      _selection.AddRange(source._selection);
      OnCountChanged(0);
    }

    /// <summary>
    /// Order-sensitive: [1, 2] and [2, 1] are not equal. A null other gives false, because the
    /// lifted comparison with a null type counts as different.
    /// </summary>
    public bool Equals(Selection other)
    {
      if (_meshType != other?.Type)
      {
        return false;
      }
      if (_selection.Count != other._selection.Count)
      {
        return false;
      }
      for (int index = 0; index <= _selection.Count - 1; ++index)
      {
        if (_selection[index] != other._selection[index])
        {
          return false;
        }
      }
      return true;
    }

    public object Clone()
    {
      var selection = new Selection(Model, _meshType) { Model = this.Model };
      if (_meshType == MeshType.Element)
      {
        _entityIndexSelector = new ElementIndexSelector(Model);
      }
      else
      {
        _entityIndexSelector = new NodeIndexSelector(Model);
      }
      // The copy gets its own list and its own flag array, so later adds on either side do not
      // show up in the other.
      selection._selection = new List<int>();
      selection._selection.AddRange(_selection);
      if (_entitiesIncluded != null)
      {
        selection._entitiesIncluded = (bool[])_entitiesIncluded.Clone();
      }
      return selection;
    }
  }
}
