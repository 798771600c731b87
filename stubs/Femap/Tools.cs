// Stand-in for the Femap host: sets, picks, trackers, graphics, the analysis manager, and the plain
// geometry (lengths, areas, volumes, masses, element checks) that Femap computes for the code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace femap
{
    public class Set
    {
        internal readonly SortedSet<int> Items = new SortedSet<int>();
        int cursor;
        public int ID { get; set; }

        internal static Set New()
        {
            var s = new Set { ID = ++FemapSession.LastSetID };
            if (s.ID % 1000 == 0)
                foreach (var dead in FemapSession.Sets.Where(kv => !kv.Value.TryGetTarget(out _)).Select(kv => kv.Key).ToList()) FemapSession.Sets.Remove(dead);
            FemapSession.Sets[s.ID] = new WeakReference<Set>(s);
            return s;
        }

        zReturnCode With(IEnumerable<int> ids) { Items.UnionWith(ids); return zReturnCode.FE_OK; }
        public zReturnCode Add(int id) => With(new[] { id });
        public zReturnCode AddAll(zDataType entityType) => With(Rules.AllIds(entityType));
        public zReturnCode AddAllExcept(zDataType entityType, int setID) => With(Rules.AllIds(entityType).Except(FemapSession.Ids(setID)));
        public zReturnCode AddArray(int count, object ids) => With(FemapEntity.Arr<int>(ids, count));
        public zReturnCode AddRange(int start, int stop, int inc) { for (var i = start; i <= stop; i += Math.Max(inc, 1)) Items.Add(i); return zReturnCode.FE_OK; }
        public zReturnCode AddRule(int id, zGroupDefinitionType rule) => With(Rules.ByRule(id, rule));
        public zReturnCode AddSet(int setID) => With(FemapSession.Ids(setID));
        public zReturnCode AddSetRule(int setID, zGroupDefinitionType rule) => With(FemapSession.Ids(setID).SelectMany(id => Rules.ByRule(id, rule)).ToList());
        // Every entity of the model shows in every view.
        public zReturnCode AddVisible(int viewID, zDataType entityType, bool visible) => visible ? AddAll(entityType) : zReturnCode.FE_OK;
        public zReturnCode clear() { Items.Clear(); cursor = 0; return zReturnCode.FE_OK; }
        public int First() { cursor = 0; return Next(); }
        public int Next() { cursor = Items.FirstOrDefault(i => i > cursor); return cursor; }
        public int Count() => Items.Count;
        public zReturnCode GetArray(out int count, out object ids) { count = Items.Count; ids = Items.ToArray(); return count > 0 ? zReturnCode.FE_OK : zReturnCode.FE_FAIL; }
        public zReturnCode RemoveArray(int count, object ids) { Items.ExceptWith(FemapEntity.Arr<int>(ids, count)); return zReturnCode.FE_OK; }
        public zReturnCode RemoveNotCommon(int setID) { Items.IntersectWith(FemapSession.Ids(setID)); return zReturnCode.FE_OK; }
        public zReturnCode RemoveSet(int setID) { Items.ExceptWith(FemapSession.Ids(setID)); return zReturnCode.FE_OK; }

        /// <summary>An interactive pick: the ids handed in beforehand (FemapSession.PickIds), else cancelled.</summary>
        public zReturnCode Select(zDataType entityType, bool clear, string title)
        {
            var ids = FemapSession.TakePick();
            if (ids == null) return zReturnCode.FE_CANCEL;
            if (clear) Items.Clear();
            return With(ids);
        }

        /// <summary>
        /// Femap asks the user to pick one entity in a dialog. This stub takes the first id of
        /// FemapSession.PickIds and ignores entityType and title. It answers FE_CANCEL when no ids
        /// were handed in, when the array is empty, or when the first id is 0.
        /// </summary>
        public zReturnCode SelectID(zDataType entityType, string title, out int id)
        {
            var ids = FemapSession.TakePick();
            id = ids != null && ids.Length > 0 ? ids[0] : 0;
            return id != 0 ? zReturnCode.FE_OK : zReturnCode.FE_CANCEL;
        }
    }

    /// <summary>An ordered list of ids.</summary>
    public class SortSet
    {
        List<int> items = new List<int>();
        public zReturnCode Add(int id) { items.Add(id); return zReturnCode.FE_OK; }
        public zReturnCode GetArray(out int count, out object ids) { count = items.Count; ids = items.ToArray(); return zReturnCode.FE_OK; }

        /// <summary>
        /// Femap asks the user to pick entities in a dialog. This stub replaces the list with
        /// FemapSession.PickIds and ignores entityType, count and title. With no ids handed in, it
        /// answers FE_CANCEL and keeps the list as it was.
        /// </summary>
        public zReturnCode SelectMultiID(zDataType entityType, int count, string title)
        {
            var ids = FemapSession.TakePick();
            if (ids == null) return zReturnCode.FE_CANCEL;
            items = ids.ToList();
            return zReturnCode.FE_OK;
        }
    }

    /// <summary>Tracks the entities of one type created between Start and Created.</summary>
    public class TrackData
    {
        HashSet<int> before = new HashSet<int>();

        public zReturnCode Start(zDataType dataType) { before = new HashSet<int>(Rules.AllIds(dataType)); return zReturnCode.FE_OK; }

        public zReturnCode Created(zDataType dataType, int setID, bool clear)
        {
            if (!FemapSession.Sets.TryGetValue(setID, out var r) || !r.TryGetTarget(out var set)) return zReturnCode.FE_FAIL;
            if (clear) set.Items.Clear();
            set.Items.UnionWith(Rules.AllIds(dataType).Where(id => !before.Contains(id)));
            return zReturnCode.FE_OK;
        }
    }

    /// <summary>Beam stress recovery needs Femap's section solver, which the stand-in lacks.</summary>
    public class BeamCalculator
    {
        public int Element { get; set; }
        public int MeshFactor { get; set; }
        public double Position { get; set; }

        public zReturnCode CalculateStress(int outputSetID, zBeamCalculatorStressComponent component, out int count, out object s1, out object s2, out object s3, out object s4, out object s5, out object s6)
        {
            count = 0;
            s1 = s2 = s3 = s4 = s5 = s6 = new double[0];
            return zReturnCode.FE_NOT_AVAILABLE;
        }
    }

    // Graphics objects only change what Femap draws.
    public class GFXArrow
    {
        public int setID { get; set; } = 1;
        public zReturnCode DeleteAll(bool redraw, int view) => zReturnCode.FE_OK;
        /// <summary>
        /// This stub ignores every argument, stores nothing and draws nothing, yet returns FE_OK.
        /// Femap displays the arrows in the view.
        /// </summary>
        public zReturnCode PutAllArray(int count, object ids, object xyz, object dxyz, object lengths, object csys, object nodes, object colors, object types) => zReturnCode.FE_OK;
    }

    public class GFXQuad4
    {
        public int setID { get; set; } = 1;
        public zReturnCode DeleteAll(bool redraw, int view) => zReturnCode.FE_OK;
        /// <summary>
        /// This stub ignores every argument, stores nothing and draws nothing, yet returns FE_OK.
        /// Femap displays the quads in the view.
        /// </summary>
        public zReturnCode PutAllArray(int count, object ids, object xyz, object types, object translucency, object useAttitudes, object meshTypes, object colorBacks, object colors) => zReturnCode.FE_OK;
    }

    public class AnalysisCase
    {
        public string title { get; set; }
        public int LoadSet { get; set; }
        public int BCSet { get; set; }
    }

    /// <summary>Analysis sets are stored; running one needs a solver, which the stand-in lacks.</summary>
    public class AnalysisMgr : FemapEntity
    {
        internal override zDataType Kind => zDataType.FT_AMGR_ANALYSIS;
        public string title { get; set; } = "";
        public zAnalysisMgrProgram Solver { get; set; }
        public zAnalysisType AnalysisType { get; set; }
        public bool NasBulkInertiaRelief { get; set; }
        public int NasRestartAnalysis { get; set; }
        public int Group { get; set; }
        public AnalysisCase[] cases = new AnalysisCase[0];
        public zReturnCode AddCase(AnalysisCase analysisCase) { cases = cases.Concat(new[] { analysisCase }).ToArray(); return zReturnCode.FE_OK; }
        public zReturnCode Analyze(int id) => zReturnCode.FE_NOT_AVAILABLE;
    }

    public class AnalysisStudy : FemapEntity
    {
        internal override zDataType Kind => (zDataType)61; // analysis studies
        public string title { get; set; } = "";

        public zReturnCode OutputSets(int setID)
        {
            if (!FemapSession.Sets.TryGetValue(setID, out var r) || !r.TryGetTarget(out var set)) return zReturnCode.FE_FAIL;
            set.Items.UnionWith(FemapSession.Model.All<OutputSet>(zDataType.FT_OUT_CASE).Where(o => o.study == ID).Select(o => o.ID));
            return zReturnCode.FE_OK;
        }
    }

    /// <summary>What the group and set rules select from the stored model.</summary>
    internal static class Rules
    {
        internal static IEnumerable<int> AllIds(zDataType type)
        {
            var m = FemapSession.Model;
            switch (type)
            {
                case zDataType.FT_BCO: return m.BCs.OfType<BCNode>().Select(b => b.ID).Distinct().ToList();
                case zDataType.FT_BCO_GEOM: return m.BCs.OfType<BCGeom>().Select(b => b.geomID).Distinct().ToList();
                case zDataType.FT_SURF_LOAD:
                case zDataType.FT_GEOM_LOAD:
                case zDataType.FT_NTHERM_LOAD:
                case zDataType.FT_ETHERM_LOAD: return m.Loads.Where(l => l.DataType == type).Select(l => l.Target).Distinct().ToList();
                default: return m.Table(type).Keys.ToList();
            }
        }

        /// <summary>The type of the ids a rule takes.</summary>
        static zDataType Key(zGroupDefinitionType rule)
        {
            var name = rule.ToString();
            if (name.EndsWith("BYPROP")) return zDataType.FT_PROP;
            if (name.EndsWith("BYMATL")) return zDataType.FT_MATL;
            if (name.EndsWith("CURVE")) return zDataType.FT_CURVE;
            if (name.EndsWith("SURFACE")) return zDataType.FT_SURFACE;
            if (name.EndsWith("POINT")) return zDataType.FT_POINT;
            if (name.EndsWith("ELEM")) return zDataType.FT_ELEM;
            if (name.EndsWith("NODE")) return zDataType.FT_NODE;
            if (name.EndsWith("CONNECTION") || rule == zGroupDefinitionType.FGD_CONNECTION_ID) return zDataType.FT_CONNECTION;
            if (rule == zGroupDefinitionType.FGD_CONNECTIONPROP_ID) return zDataType.FT_CONNECTION_PROP;
            if (rule == zGroupDefinitionType.FGD_CSYS_ID) return zDataType.FT_CSYS;
            if (name.EndsWith("BYLAYER")) return zDataType.FT_LAYER;
            return zDataType.FT_LOAD_DIR;
        }

        internal static IEnumerable<int> Keys(zGroupDefinitionType rule) => AllIds(Key(rule));

        /// <summary>The type of the ids a rule gives.</summary>
        internal static zDataType Result(zGroupDefinitionType rule)
        {
            var name = rule.ToString();
            if (name.StartsWith("FGD_ELEM")) return zDataType.FT_ELEM;
            if (name.StartsWith("FGD_NODE")) return zDataType.FT_NODE;
            if (name.StartsWith("FGD_CONTACT")) return zDataType.FT_CONTACT;
            if (name.StartsWith("FGD_LOAD")) return zDataType.FT_SURF_LOAD;
            if (name.StartsWith("FGD_BCO")) return zDataType.FT_BCO;
            return Key(rule);
        }

        /// <summary>Rules on geometry find nothing: the stand-in's meshes carry no geometry association.</summary>
        internal static IEnumerable<int> ByRule(int id, zGroupDefinitionType rule)
        {
            var m = FemapSession.Model;
            var elems = m.All<Elem>(zDataType.FT_ELEM);
            var regions = m.All<ConnectionRegion>(zDataType.FT_CONTACT);
            switch (rule)
            {
                case zGroupDefinitionType.FGD_ELEM_BYPROP: return elems.Where(e => e.propID == id).Select(e => e.ID).ToList();
                case zGroupDefinitionType.FGD_ELEM_BYTYPE: return elems.Where(e => (int)e.type == id).Select(e => e.ID).ToList();
                case zGroupDefinitionType.FGD_ELEM_BYSHAPE: return elems.Where(e => (int)e.topology == id).Select(e => e.ID).ToList();
                case zGroupDefinitionType.FGD_ELEM_BYMATL: return elems.Where(e => m.Find<Prop>(zDataType.FT_PROP, e.propID)?.matlID == id).Select(e => e.ID).ToList();
                case zGroupDefinitionType.FGD_NODE_ONELEM: return m.Find<Elem>(zDataType.FT_ELEM, id)?.Nodes ?? new int[0];
                case zGroupDefinitionType.FGD_CONTACT_BYELEM: return regions.Where(r => r.Has(8, id)).Select(r => r.ID).ToList();
                case zGroupDefinitionType.FGD_CONTACT_BYNODE: return regions.Where(r => r.Has(7, id)).Select(r => r.ID).ToList();
                case zGroupDefinitionType.FGD_CONTACT_BYPROP: return regions.Where(r => ByRule(id, zGroupDefinitionType.FGD_ELEM_BYPROP).Any(e => r.Has(8, e))).Select(r => r.ID).ToList();
                case zGroupDefinitionType.FGD_CONTACT_ONCONNECTION:
                    var c = m.Find<Connection>(zDataType.FT_CONNECTION, id);
                    return c == null ? new int[0] : c.region_.Where(r => r > 0).ToArray();
                case zGroupDefinitionType.FGD_CSYS_ID:
                case zGroupDefinitionType.FGD_CONNECTION_ID:
                case zGroupDefinitionType.FGD_CONNECTIONPROP_ID: return m.Table(Key(rule)).ContainsKey(id) ? new[] { id } : new int[0];
                default: return new int[0];
            }
        }
    }

    /// <summary>Plain geometry of the stored mesh.</summary>
    internal static class Geometry
    {
        internal static bool IsPlate(zTopologyType t) => t == zTopologyType.FTO_TRIA3 || t == zTopologyType.FTO_TRIA6 || t == zTopologyType.FTO_QUAD4 || t == zTopologyType.FTO_QUAD8;
        internal static bool IsLine(zTopologyType t) => t == zTopologyType.FTO_LINE2 || t == zTopologyType.FTO_LINE3;
        internal static double[] Sub(double[] a, double[] b) => new[] { a[0] - b[0], a[1] - b[1], a[2] - b[2] };
        internal static double[] Cross(double[] a, double[] b) => new[] { a[1] * b[2] - a[2] * b[1], a[2] * b[0] - a[0] * b[2], a[0] * b[1] - a[1] * b[0] };
        internal static double Dot(double[] a, double[] b) => a[0] * b[0] + a[1] * b[1] + a[2] * b[2];
        internal static double Norm(double[] a) => Math.Sqrt(Dot(a, a));

        /// <summary>The corner node coordinates (the mid-side nodes of higher order elements left out).</summary>
        internal static double[][] Corners(Elem e)
        {
            int n;
            switch (e.topology)
            {
                case zTopologyType.FTO_LINE2: case zTopologyType.FTO_LINE3: n = 2; break;
                case zTopologyType.FTO_TRIA3: case zTopologyType.FTO_TRIA6: n = 3; break;
                case zTopologyType.FTO_QUAD4: case zTopologyType.FTO_QUAD8: case zTopologyType.FTO_TETRA4: case zTopologyType.FTO_TETRA10: n = 4; break;
                case zTopologyType.FTO_PYRAMID5: case zTopologyType.FTO_PYRAMID13: n = 5; break;
                case zTopologyType.FTO_WEDGE6: case zTopologyType.FTO_WEDGE15: n = 6; break;
                case zTopologyType.FTO_BRICK8: case zTopologyType.FTO_BRICK20: n = 8; break;
                default: n = 1; break;
            }
            var nodes = e.vnode_;
            return Enumerable.Range(0, n).Select(i => FemapSession.Model.Xyz(nodes[i])).ToArray();
        }

        internal static double[] Centroid(double[][] c) => Enumerable.Range(0, 3).Select(k => c.Average(p => p[k])).ToArray();
        internal static double Length(double[][] c) => c.Length == 2 ? Norm(Sub(c[1], c[0])) : 0;

        internal static double Area(double[][] c)
        {
            if (c.Length == 3) return Norm(Cross(Sub(c[1], c[0]), Sub(c[2], c[0]))) / 2;
            if (c.Length == 4) return Norm(Cross(Sub(c[2], c[0]), Sub(c[3], c[1]))) / 2;
            return 0;
        }

        static readonly int[][][] tets =
        {
            new[] { new[] { 0, 1, 2, 3 } },
            new[] { new[] { 0, 1, 2, 4 }, new[] { 0, 2, 3, 4 } },
            new[] { new[] { 0, 1, 2, 3 }, new[] { 1, 2, 3, 4 }, new[] { 2, 3, 4, 5 } },
            new[] { new[] { 0, 1, 2, 5 }, new[] { 0, 2, 3, 7 }, new[] { 0, 5, 7, 4 }, new[] { 2, 5, 6, 7 }, new[] { 0, 2, 5, 7 } },
        };

        internal static double Volume(Elem e, double[][] c)
        {
            if (IsPlate(e.topology) || c.Length < 4) return 0;
            var split = tets[c.Length == 4 ? 0 : c.Length == 5 ? 1 : c.Length == 6 ? 2 : 3];
            return split.Sum(t => Math.Abs(Dot(Sub(c[t[1]], c[t[0]]), Cross(Sub(c[t[2]], c[t[0]]), Sub(c[t[3]], c[t[0]])))) / 6);
        }

        /// <summary>Structural mass (density from the material's value 49 times the element's volume:
        /// plate area times thickness pval 0, line length times area pval 0, solid volume) and the
        /// nonstructural mass of mass elements (pval 0).</summary>
        internal static void Mass(Elem e, out double length, out double area, out double volume, out double structMass, out double massElem, out double[] centroid)
        {
            var m = FemapSession.Model;
            var c = Corners(e);
            var prop = m.Find<Prop>(zDataType.FT_PROP, e.propID);
            var matl = prop == null ? null : m.Find<Matl>(zDataType.FT_MATL, prop.matlID);
            var rho = matl == null ? 0 : matl[49];
            var p0 = prop == null ? 0 : prop.get_pval(0);
            centroid = Centroid(c);
            length = IsLine(e.topology) ? Length(c) : 0;
            area = IsPlate(e.topology) ? Area(c) : 0;
            volume = IsPlate(e.topology) ? area * p0 : IsLine(e.topology) ? length * p0 : Volume(e, c);
            structMass = volume * rho;
            massElem = e.type == zElementType.FET_L_MASS ? p0 : 0;
        }

        /// <summary>The checks of feCheckElemDistortion on one plate: aspect, taper, largest angle,
        /// skew, warping (degrees between the two halves' normals) and jacobian (1 - smallest/largest
        /// corner area ratio).</summary>
        internal static double[] Distortion(Elem e)
        {
            var c = Corners(e);
            var n = c.Length;
            var edges = Enumerable.Range(0, n).Select(i => Norm(Sub(c[(i + 1) % n], c[i]))).ToArray();
            var corner = Enumerable.Range(0, n).Select(i => Cross(Sub(c[(i + 1) % n], c[i]), Sub(c[(i + n - 1) % n], c[i]))).ToArray();
            var angles = Enumerable.Range(0, n).Select(i => Angle(Sub(c[(i + 1) % n], c[i]), Sub(c[(i + n - 1) % n], c[i]))).ToArray();
            var cornerAreas = corner.Select(Norm).ToArray();
            var taper = n == 4 ? cornerAreas.Max(a => Math.Abs(a - cornerAreas.Average())) / cornerAreas.Average() : 0;
            var skew = n == 4 ? 90 - Angle(Sub(Mid(c[2], c[3]), Mid(c[0], c[1])), Sub(Mid(c[1], c[2]), Mid(c[3], c[0]))) : 0;
            var warp = n == 4 ? Angle(Cross(Sub(c[1], c[0]), Sub(c[2], c[0])), Cross(Sub(c[2], c[0]), Sub(c[3], c[0]))) : 0;
            var jacobian = 1 - cornerAreas.Min() / cornerAreas.Max();
            return new[] { edges.Max() / edges.Min(), taper, angles.Max(), Math.Abs(skew), warp, jacobian };
        }

        static double[] Mid(double[] a, double[] b) => new[] { (a[0] + b[0]) / 2, (a[1] + b[1]) / 2, (a[2] + b[2]) / 2 };
        static double Angle(double[] a, double[] b) => Math.Acos(Math.Max(-1, Math.Min(1, Dot(a, b) / (Norm(a) * Norm(b))))) * 180 / Math.PI;

        internal static IEnumerable<int> RegionNodes(int regionID)
        {
            var r = FemapSession.Model.Find<ConnectionRegion>(zDataType.FT_CONTACT, regionID);
            if (r == null) return new int[0];
            return r.entities.Select((id, i) => r.kinds[i] == 8 ? FemapSession.Model.Find<Elem>(zDataType.FT_ELEM, id)?.Nodes ?? new int[0] : new[] { id }).SelectMany(x => x).ToList();
        }

        internal static zReturnCode Box(IEnumerable<int> nodes, out object box)
        {
            var p = nodes.Select(FemapSession.Model.Xyz).ToList();
            box = p.Count == 0 ? new double[6] : Enumerable.Range(0, 3).Select(k => p.Min(x => x[k])).Concat(Enumerable.Range(0, 3).Select(k => p.Max(x => x[k]))).ToArray();
            return p.Count == 0 ? zReturnCode.FE_FAIL : zReturnCode.FE_OK;
        }
    }
}
