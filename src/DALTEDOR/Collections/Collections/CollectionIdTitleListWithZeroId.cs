/*
 * Variant of the list collection that allows an entity with id 0 and refuses duplicate ids. Add,
 * InsertAt and AddRange each check their input first, throwing on an id already present, Add and
 * InsertAt also on null, and then defer to CollectionIdTitleList.
 */
namespace DALTEDOR.Collections.Collections;

using System;
using System.Collections.Generic;
using System.Linq;
using Entity;

[Serializable]
public class CollectionIdTitleListWithZeroId<T> : CollectionIdTitleList<T> where T : IEntityIdTitle
{
    public CollectionIdTitleListWithZeroId():base()
    {
        
    }
    public CollectionIdTitleListWithZeroId(IList<T> entities) : base(entities)
    {
    }
    protected override int NextIdToRenumber() => 0;


    /// <summary>
    /// When empty the threshold is -1, so id 0 is appended; otherwise an id must exceed
    /// EntitiesMaximumId. The base rule alone would evaluate 0 &gt; 0 after a clear and send id 0
    /// down the insert path.
    /// </summary>
    protected override bool ValueToBeAdded(T value) => value.Id > (this.Entities.Count == 0 ? -1 : EntitiesMaximumId);

    private void CheckToInsert(int index, T value)
    {
        if (value == null)
        {
            throw new ArgumentNullException("value", "entity cannot be null");
        }
        if (Entities.FirstOrDefault(e => e.Id == value.Id) != null)
        {
            throw new ArgumentException("entity already exist. Cannot be replaced in current context", "value");
        }
    }

    private void CheckToAddRange(IList<T> value)
    {
        // Fails if any input id is already present or the input repeats an id, e.g. input ids 2,2
        // give one distinct id against a count of 2.
        var enumerable = GetIds(value);
        if (GetIds(Entities).Intersect(enumerable).ToList().Count != 0 ||
            enumerable.Distinct().Count() != value.Count)
        {
            throw new ArgumentException("entity already exist. Cannot be replaced in current context", "value");
        }
    }

    private void CheckToAdd(T value)
    {
        if (value == null)
        {
            throw new ArgumentNullException("value");
        }
        if (this.GetIds(Entities).Any(x => x == value.Id))
        {
            throw new ArgumentException("entity already exist. Cannot be replaced in current context", "value");
        }
    }

    int[] GetIds(IList<T> values) => values.Select(x => x.Id).ToArray();

    public override void InsertAt(int index, T value)
    {
        this.CheckToInsert(index, value);
        base.InsertAt(index, value);
    }

    public override void AddRange(IList<T> entities)
    {
        this.CheckToAddRange(entities);
        base.AddRange(entities);
    }

    public override void Add(T value)
    {
        this.CheckToAdd(value);
        base.Add(value);
    }
}
