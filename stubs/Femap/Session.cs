// Stand-in for the Femap host: the one session that every femap.model instance shares (the open
// models, the active one, the sets handed out, and the picks a run or test hands in beforehand).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace femap
{
    public static class FemapSession
    {
        static readonly List<FemapStore> models = new List<FemapStore>();
        static FemapStore active;
        static bool started;
        static long lastModelID;
        internal static readonly Dictionary<int, WeakReference<Set>> Sets = new Dictionary<int, WeakReference<Set>>();
        internal static int LastSetID;

        /// <summary>The ids an interactive entity pick answers with; null answers as cancelled. Used once.</summary>
        public static int[] PickIds { get; set; }

        /// <summary>The coordinates (or vector) a coordinate or vector pick answers with; null answers as cancelled. Used once.</summary>
        public static double[] PickXyz { get; set; }

        /// <summary>On the first binding, opens the file FEMAP_STANDIN_MODEL names when no model is open.</summary>
        internal static void Start()
        {
            if (started) return;
            started = true;
            var file = Environment.GetEnvironmentVariable("FEMAP_STANDIN_MODEL");
            if (active == null && !string.IsNullOrEmpty(file) && File.Exists(file)) Open(file);
        }

        /// <summary>The active model; entity objects used with no model open work on a new, empty one.</summary>
        internal static FemapStore Model => active ?? New();

        internal static IReadOnlyList<FemapStore> Models => models;

        /// <summary>Makes the given model the one entity objects work on; gives back the one before.</summary>
        internal static FemapStore Swap(FemapStore model)
        {
            var before = active;
            active = model;
            return before;
        }

        internal static FemapStore New()
        {
            active = new FemapStore { ID = ++lastModelID };
            models.Add(active);
            return active;
        }

        internal static void Open(string path)
        {
            var store = ModelFile.Read(path);
            store.ID = ++lastModelID;
            models.Add(store);
            active = store;
        }

        internal static bool Activate(long id)
        {
            var m = models.FirstOrDefault(x => x.ID == id);
            if (m != null) active = m;
            return m != null;
        }

        internal static void Close()
        {
            models.Remove(active);
            active = models.LastOrDefault();
        }

        internal static int[] TakePick()
        {
            var ids = PickIds;
            PickIds = null;
            return ids;
        }

        internal static double[] TakePickXyz()
        {
            var xyz = PickXyz;
            PickXyz = null;
            return xyz;
        }

        /// <summary>The ids a set argument stands for: a negative id is that single entity.</summary>
        internal static IEnumerable<int> Ids(int setID)
        {
            if (setID < 0) return new[] { -setID };
            return Sets.TryGetValue(setID, out var r) && r.TryGetTarget(out var set) ? set.Items.ToArray() : new int[0];
        }
    }

    /// <summary>One model: its entities by data type, and its loads, constraints and output vectors.</summary>
    internal class FemapStore
    {
        internal long ID;
        internal string FileName;
        readonly Dictionary<zDataType, SortedDictionary<int, FemapEntity>> tables = new Dictionary<zDataType, SortedDictionary<int, FemapEntity>>();
        /// <summary>Mesh, geometry and temperature loads, each carrying its load set and definition.</summary>
        internal readonly List<FemapLoad> Loads = new List<FemapLoad>();
        /// <summary>Nodal and geometric constraints, each carrying its constraint set and definition.</summary>
        internal readonly List<FemapBC> BCs = new List<FemapBC>();
        /// <summary>Output vectors by output set id and vector id.</summary>
        internal readonly Dictionary<int, SortedDictionary<int, Output>> Vectors = new Dictionary<int, SortedDictionary<int, Output>>();
        internal readonly Dictionary<zDataType, int> ActiveIDs = new Dictionary<zDataType, int>();
        internal readonly double[] Workplane = new double[12];

        /// <summary>A model starts with one view, the active one.</summary>
        internal FemapStore()
        {
            Table(zDataType.FT_VIEW)[1] = new View { ID = 1, title = "Default XY View", Magnification = 1 };
            ActiveIDs[zDataType.FT_VIEW] = 1;
        }

        internal SortedDictionary<int, FemapEntity> Table(zDataType type)
        {
            if (!tables.TryGetValue(type, out var t)) tables[type] = t = new SortedDictionary<int, FemapEntity>();
            return t;
        }

        internal IEnumerable<T> All<T>(zDataType type) where T : FemapEntity => Table(type).Values.Cast<T>();

        internal T Find<T>(zDataType type, int id) where T : FemapEntity => Table(type).TryGetValue(id, out var e) ? (T)e : null;

        internal SortedDictionary<int, Output> VectorsOf(int setID)
        {
            if (!Vectors.TryGetValue(setID, out var v)) Vectors[setID] = v = new SortedDictionary<int, Output>();
            return v;
        }

        internal double[] Xyz(int nodeID)
        {
            var n = Find<Node>(zDataType.FT_NODE, nodeID);
            return n == null ? new double[3] : new[] { n.x, n.y, n.z };
        }
    }
}
