// Stand-in for the Femap host: what every stored entity object (Node, Elem, Prop, Matl, Group, ...)
// does on the active model of the shared session. Put stores a copy under an id, Get loads one back.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace femap
{
    public abstract class FemapEntity : Dispatchable
    {
        internal abstract zDataType Kind { get; }
        public int ID { get; set; }
        internal SortedDictionary<int, FemapEntity> Table => FemapSession.Model.Table(Kind);
        internal virtual string Title => GetType().GetProperty("title")?.GetValue(this) as string ?? "";

        internal FemapEntity Copy()
        {
            var c = (FemapEntity)MemberwiseClone();
            Unshare(c);
            return c;
        }

        internal void Load(FemapEntity from)
        {
            foreach (var f in Fields(GetType()))
                if (!f.Name.StartsWith("cursor")) f.SetValue(this, f.GetValue(from));
            Unshare(this);
        }

        // Arrays and id lists are copied, so an object and the store never share them.
        internal static void Unshare(object o)
        {
            foreach (var f in Fields(o.GetType()))
            {
                var v = f.GetValue(o);
                if (v is Array a) f.SetValue(o, a.Clone());
                else if (v is IdLists l) f.SetValue(o, l.Copy());
                else if (v is SortedDictionary<int, double> d) f.SetValue(o, new SortedDictionary<int, double>(d));
            }
        }

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (; t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        public zReturnCode Get(int id)
        {
            if (!Table.TryGetValue(id, out var e)) return zReturnCode.FE_FAIL;
            Load(e);
            ID = id;
            return zReturnCode.FE_OK;
        }

        public zReturnCode Put(int id)
        {
            if (id <= 0) return zReturnCode.FE_BAD_DATA;
            ID = id;
            Table[id] = Copy();
            return zReturnCode.FE_OK;
        }

        /// <summary>An entity can be deleted when no element uses it (node, property) and no property uses it (material).</summary>
        public zReturnCode Deletable(int id)
        {
            var m = FemapSession.Model;
            var used = Kind == zDataType.FT_NODE ? m.All<Elem>(zDataType.FT_ELEM).Any(e => e.Nodes.Contains(id))
                : Kind == zDataType.FT_PROP ? m.All<Elem>(zDataType.FT_ELEM).Any(e => e.propID == id)
                : Kind == zDataType.FT_MATL && m.All<Prop>(zDataType.FT_PROP).Any(p => p.matlID == id);
            return Table.ContainsKey(id) && !used ? zReturnCode.FE_OK : zReturnCode.FE_FAIL;
        }

        public zReturnCode Exist(int id) => Table.ContainsKey(id) ? zReturnCode.FE_OK : zReturnCode.FE_FAIL;
        public zReturnCode Delete(int id) => Table.Remove(id) ? zReturnCode.FE_OK : zReturnCode.FE_FAIL;
        public zReturnCode Reset() { ID = 0; return zReturnCode.FE_OK; }
        public zReturnCode First() { ID = 0; return Next(); }
        public zReturnCode Last() => Table.Count == 0 ? zReturnCode.FE_FAIL : Get(Table.Keys.Last());
        public int NextEmptyID() => Table.Count == 0 ? 1 : Table.Keys.Last() + 1;

        public zReturnCode Next()
        {
            foreach (var k in Table.Keys)
                if (k > ID) return Get(k);
            return zReturnCode.FE_FAIL;
        }

        public zReturnCode GetTitleList(int minID, int maxID, out int Count, out object listID, out object listTITLE)
        {
            var list = Table.Values.Where(e => (minID <= 0 || e.ID >= minID) && (maxID <= 0 || e.ID <= maxID)).ToList();
            Count = list.Count;
            listID = list.Select(e => e.ID).ToArray();
            listTITLE = list.Select(e => e.Title).ToArray();
            return zReturnCode.FE_OK;
        }

        public zReturnCode GetTitleIDList(bool useSet, int setID, int minID, out int count, out object ids, out object titles)
        {
            var inSet = new HashSet<int>(FemapSession.Ids(setID));
            // Entities kept by set (load and constraint definitions) list only those of the object's setID.
            var own = GetType().GetProperty("setID");
            var list = Table.Values.Where(e => (!useSet || inSet.Contains(e.ID)) && e.ID >= minID && Equals(own?.GetValue(e), own?.GetValue(this))).ToList();
            count = list.Count;
            ids = list.Select(e => e.ID).ToArray();
            titles = list.Select(e => e.Title).ToArray();
            return zReturnCode.FE_OK;
        }

        internal static T[] ArrAll<T>(object values) => Arr<T>(values, values is Array a ? a.Length : 0);

        internal static T[] Arr<T>(object values, int length)
        {
            var r = new T[length];
            var a = values is System.Collections.IEnumerable e && !(values is string) ? e.Cast<object>().ToArray() : new object[0];
            for (var i = 0; i < Math.Min(a.Length, length); i++) r[i] = (T)Convert.ChangeType(a[i], typeof(T));
            return r;
        }
    }

    /// <summary>The ids a group holds, by data type.</summary>
    internal class IdLists : Dictionary<int, SortedSet<int>>
    {
        internal SortedSet<int> Of(int type)
        {
            if (!TryGetValue(type, out var s)) this[type] = s = new SortedSet<int>();
            return s;
        }

        internal IdLists Copy()
        {
            var c = new IdLists();
            foreach (var kv in this) c[kv.Key] = new SortedSet<int>(kv.Value);
            return c;
        }
    }

    /// <summary>A load of a load set (mesh, geometry or temperature load).</summary>
    public abstract class FemapLoad : Dispatchable
    {
        public int setID { get; set; }
        public int LoadDefinitionID { get; set; }
        internal abstract zDataType DataType { get; }
        internal abstract zLoadType LoadType { get; }
        internal abstract int Target { get; }
        internal abstract void Scale(double f);
        internal static T[] Arr<T>(object values, int length) => FemapEntity.Arr<T>(values, length);
        internal static T[] ArrAll<T>(object values) => FemapEntity.ArrAll<T>(values);
        internal FemapLoad Copy() { var c = MemberwiseClone(); FemapEntity.Unshare(c); return (FemapLoad)c; }
    }

    /// <summary>A constraint of a constraint set (on a node or on geometry).</summary>
    public abstract class FemapBC : Dispatchable
    {
        public int setID { get; set; }
        public int BCDefinitionID { get; set; }
        internal int[] vdof_ = new int[6];
        public dynamic vdof { get => vdof_; set => vdof_ = Arr<int>((object)value, 6); }
        internal abstract zDataType DataType { get; }
        internal static T[] Arr<T>(object values, int length) => FemapEntity.Arr<T>(values, length);
        internal static T[] ArrAll<T>(object values) => FemapEntity.ArrAll<T>(values);
        internal FemapBC Copy() { var c = MemberwiseClone(); FemapEntity.Unshare(c); return (FemapBC)c; }
    }
}
