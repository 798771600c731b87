// Stand-in for the Femap host: the model file that feFileOpen reads and feFileSave/feFileSaveAs write.
//
// FORMAT. A plain text file, one entity a line. A line starts with a keyword, then fields separated by
// blanks; a title, where a line has one, is everything after " | " at the end of the line. Blank
// lines and lines starting with # are skipped. Numbers use "." for decimals. A list is written
// comma-separated without blanks; in id lists "a-b" stands for all ids from a to b. Optional fields
// are written key=value, in any order after the fixed fields.
//
//   NODE id x y z
//   CSYS id type defCSys x y z rotx roty rotz | title     type 0 rectangular, 1 cylindrical, 2 spherical
//   MATL id [i=value ...] | title                         value i of the material's values (mmat):
//                                                         0 E, 3 G, 6 nu, 49 mass density, 56 yield stress
//   GLOBALPLY id matlID thickness | title
//   LAYUP id matlIDs thicknesses angles [global=ids] | title  one list entry a ply, bottom up; global: the
//                                                         plies' global ply ids (default 0)
//   PROP id elemType matlID [i=value ...] [fi=flag ...] [layup=id] [color=c] | title
//                                                         elemType: zElementType name or code (FET_L_BEAM
//                                                         5, FET_L_BAR 2, FET_L_PLATE 17, FET_L_MASS 27,
//                                                         FET_L_RIGID 29); value i of pval
//                                                         (plate 0 thickness; bar/beam 0 area; mass 0
//                                                         mass); flag i of flagI
//   ELEM id propID elemType topology n1,n2,... [orient=x,y,z] [orientID=node] [offset=a1,a2,a3,b1,b2,b3]
//        [release=12 flags 0/1] [layer=n] [color=c]        topology: zTopologyType name or code
//                                                         (FTO_LINE2 0, FTO_TRIA3 2, FTO_QUAD4 4,
//                                                         FTO_TETRA4 6, FTO_BRICK8 8, FTO_POINT1 9,
//                                                         FTO_RIGIDLIST 13: first node independent, the
//                                                         others dependent in all six dof)
//   GROUP id [node=ids] [elem=ids] [prop=ids] [matl=ids] | title
//   LOADSET id [accel=ax,ay,az,rx,ry,rz] [temp=t] | title  body acceleration, default temperature
//   LOAD setID loadType entityID v1,v2,v3,v4,v5 [csys=n] | definition title
//                                                         loadType: zLoadType name or code (FLT_NFORCE
//                                                         1, FLT_NMOMENT 2, FLT_NTEMPERATURE 9,
//                                                         FLT_EPRESSURE, ...); the values as Femap's
//                                                         vload (force: fx,fy,fz; pressure: p;
//                                                         temperature: t); loads with one set, type and
//                                                         title share one load definition
//   BCSET id | title
//   BC setID nodeID d1,d2,d3,d4,d5,d6 | definition title  dof flags 0/1 (TX TY TZ RX RY RZ)
//   OUTSET id program analysis value | title             program: zAnalysisProgram, analysis:
//                                                         zAnalysisType (name or code); value:
//                                                         time/frequency
//   VECTOR setID vectorID location id=value ... | title   location 7 at nodes, 8 at elements
//   REGION id type [node=ids] [elem=ids] | title          connection region made of the nodes and
//                                                         elements; type 0 contact, 1 fluid, 2 bolt,
//                                                         3 rotor, 4 nonstructural mass
//   CONNECTION id propID masterRegion slaveRegion | title connector between two regions
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace femap
{
    internal static class ModelFile
    {
        static readonly CultureInfo C = CultureInfo.InvariantCulture;
        static double D(string s) => double.Parse(s, C);
        static int I(string s) => int.Parse(s, C);
        static T E<T>(string s) => (T)Enum.Parse(typeof(T), s);
        static double[] Ds(string s) => s.Split(',').Select(D).ToArray();
        static string F(double v) => v.ToString("R", C);
        static string L(IEnumerable<double> v) => string.Join(",", v.Select(F));
        static string L(IEnumerable<int> v) => string.Join(",", v);

        static IEnumerable<int> Ids(string s) => s.Split(',').SelectMany(t =>
        {
            var dash = t.IndexOf('-', 1);
            return dash < 0 ? new[] { I(t) } : Enumerable.Range(I(t.Substring(0, dash)), I(t.Substring(dash + 1)) - I(t.Substring(0, dash)) + 1);
        });

        internal static FemapStore Read(string path)
        {
            var m = new FemapStore { FileName = path };
            var active = FemapSession.Swap(m);
            try
            {
                var n = 0;
                foreach (var raw in File.ReadAllLines(path))
                {
                    n++;
                    if (raw.Trim().Length == 0 || raw.TrimStart().StartsWith("#")) continue;
                    try { Line(m, raw); }
                    catch (Exception e) { throw new InvalidDataException($"{path}({n}): {e.Message}", e); }
                }
            }
            finally { FemapSession.Swap(active); }
            return m;
        }

        static void Line(FemapStore m, string raw)
        {
            var bar = raw.IndexOf(" | ", StringComparison.Ordinal);
            var title = bar < 0 ? "" : raw.Substring(bar + 3).Trim();
            var all = (bar < 0 ? raw : raw.Substring(0, bar)).Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            var f = all.Where(t => !t.Contains("=")).ToArray();
            var opt = all.Where(t => t.Contains("=")).ToDictionary(t => t.Substring(0, t.IndexOf('=')), t => t.Substring(t.IndexOf('=') + 1));
            string O(string key) => opt.TryGetValue(key, out var v) ? v : null;
            var id = I(f[1]);
            switch (f[0])
            {
                case "NODE":
                    new Node { x = D(f[2]), y = D(f[3]), z = D(f[4]) }.Put(id);
                    break;
                case "CSYS":
                    new CSys { title = title, type = I(f[2]), defCSys = I(f[3]), x = D(f[4]), y = D(f[5]), z = D(f[6]), rotx = D(f[7]), roty = D(f[8]), rotz = D(f[9]) }.Put(id);
                    break;
                case "MATL":
                    var matl = new Matl { title = title };
                    foreach (var kv in opt) matl[I(kv.Key)] = D(kv.Value);
                    matl.Put(id);
                    break;
                case "GLOBALPLY":
                    new globalply { title = title, matlID = I(f[2]), thickness = D(f[3]) }.Put(id);
                    break;
                case "LAYUP":
                    var thick = Ds(f[3]);
                    new Layup { title = title, NumberOfPlys = thick.Length, vmatlID = f[2].Split(',').Select(I).ToArray(), vthickness = thick, vangle = Ds(f[4]),
                        vglobalply = FemapEntity.Arr<int>(O("global")?.Split(',').Select(I).ToArray(), thick.Length) }.Put(id);
                    break;
                case "PROP":
                    var prop = new Prop { title = title, type = E<zElementType>(f[2]), matlID = I(f[3]), layupID = I(O("layup") ?? "0"), color = I(O("color") ?? "0") };
                    foreach (var kv in opt.Where(kv => char.IsDigit(kv.Key[0]))) prop.set_pval(I(kv.Key), D(kv.Value));
                    foreach (var kv in opt.Where(kv => kv.Key[0] == 'f')) prop[I(kv.Key.Substring(1))] = I(kv.Value);
                    prop.Put(id);
                    break;
                case "ELEM":
                    var nodes = Ids(f[5]).ToArray();
                    var elem = new Elem
                    {
                        propID = I(f[2]), type = E<zElementType>(f[3]), topology = E<zTopologyType>(f[4]), vnode = FemapEntity.Arr<int>(nodes, 20),
                        vorient = FemapEntity.Arr<double>(O("orient") == null ? null : Ds(O("orient")), 3), orientID = I(O("orientID") ?? "0"),
                        voffset = FemapEntity.Arr<double>(O("offset") == null ? null : Ds(O("offset")), 6),
                        vrelease = FemapEntity.Arr<int>(O("release") == null ? null : Ids(O("release")).ToArray(), 12),
                        layer = I(O("layer") ?? "1"), color = I(O("color") ?? "0"),
                    };
                    if (elem.topology == zTopologyType.FTO_RIGIDLIST)
                        elem.PutNodeList(0, nodes.Length - 1, nodes.Skip(1).ToArray(), null, Enumerable.Repeat(1.0, nodes.Length - 1).ToArray(), Enumerable.Repeat(1, (nodes.Length - 1) * 6).ToArray());
                    elem.Put(id);
                    break;
                case "GROUP":
                    var group = new Group { title = title };
                    foreach (var (key, type) in Lists)
                        if (O(key) != null) group.lists.Of((int)type).UnionWith(Ids(O(key)));
                    group.Put(id);
                    break;
                case "LOADSET":
                    var accel = O("accel");
                    new LoadSet { title = title, BodyAccelOn = accel != null, vBodyAccel = FemapEntity.Arr<double>(accel == null ? null : Ds(accel), 6), BodyDefTempOn = O("temp") != null, BodyDefTemp = D(O("temp") ?? "0") }.Put(id);
                    break;
                case "LOAD":
                    var loadType = E<zLoadType>(f[2]);
                    var target = I(f[3]);
                    var values = Ds(f[4]);
                    FemapLoad load = loadType == zLoadType.FLT_NTEMPERATURE ? new LoadNTemp { ID = target, temp = values[0] }
                        : loadType == zLoadType.FLT_ETEMPERATURE ? new LoadETemp { ID = target, temp = values[0], gradient = values.Length > 1 ? values[1] : 0 }
                        : (FemapLoad)new LoadMesh { meshID = target, type = loadType, CSys = I(O("csys") ?? "0"), vload = FemapEntity.Arr<double>(values, 5), ID = m.Loads.Count + 1 };
                    load.setID = id;
                    load.LoadDefinitionID = LoadDefinition.For(id, load.DataType, loadType, title.Length > 0 ? title : null);
                    m.Loads.Add(load);
                    break;
                case "BCSET":
                    new BCSet { title = title }.Put(id);
                    break;
                case "BC":
                    m.BCs.Add(new BCNode { setID = id, BCDefinitionID = BCDefinition.For(id, title.Length > 0 ? title : null), ID = I(f[2]), vdof = FemapEntity.Arr<int>(Ids(f[3]).ToArray(), 6) });
                    break;
                case "OUTSET":
                    new OutputSet { title = title, program = E<zAnalysisProgram>(f[2]), analysis = E<zAnalysisType>(f[3]), value = D(f[4]) }.Put(id);
                    break;
                case "VECTOR":
                    var vector = new Output { setID = id, ID = I(f[2]), title = title, location = (zDataType)I(f[3]) };
                    foreach (var kv in opt) vector.values[I(kv.Key)] = D(kv.Value);
                    m.VectorsOf(id)[vector.ID] = vector;
                    break;
                case "REGION":
                    var members = Lists.Take(2).SelectMany(l => O(l.Item1) == null ? new (int, int)[0] : Ids(O(l.Item1)).Select(x => ((int)l.Item2, x))).ToArray();
                    new ConnectionRegion { title = title, type = I(f[2]), kinds = members.Select(x => x.Item1).ToArray(), entities = members.Select(x => x.Item2).ToArray() }.Put(id);
                    break;
                case "CONNECTION":
                    new Connection { title = title, propID = I(f[2]), region = new[] { I(f[3]), I(f[4]) } }.Put(id);
                    break;
                default:
                    throw new InvalidDataException("unknown keyword " + f[0]);
            }
        }

        static readonly (string, zDataType)[] Lists = { ("node", zDataType.FT_NODE), ("elem", zDataType.FT_ELEM), ("prop", zDataType.FT_PROP), ("matl", zDataType.FT_MATL) };

        static string Values(double[] v) => string.Join(" ", v.Select((x, i) => (x, i)).Where(p => p.x != 0).Select(p => p.i + "=" + F(p.x)));
        static string T(string title) => string.IsNullOrEmpty(title) ? "" : " | " + title;

        internal static void Write(FemapStore m, string path)
        {
            var w = new List<string> { "# Femap stand-in model (format: see stubs/Femap/ModelFile.cs)" };
            w.AddRange(m.All<CSys>(zDataType.FT_CSYS).Select(c => $"CSYS {c.ID} {c.type} {c.defCSys} {F(c.x)} {F(c.y)} {F(c.z)} {F(c.rotx)} {F(c.roty)} {F(c.rotz)}{T(c.title)}"));
            w.AddRange(m.All<Node>(zDataType.FT_NODE).Select(n => $"NODE {n.ID} {F(n.x)} {F(n.y)} {F(n.z)}"));
            w.AddRange(m.All<Matl>(zDataType.FT_MATL).Select(x => $"MATL {x.ID} {Values(x.mmat_)}".TrimEnd() + T(x.title)));
            w.AddRange(m.All<globalply>(zDataType.FT_GLOBAL_PLY).Select(g => $"GLOBALPLY {g.ID} {g.matlID} {F(g.thickness)}{T(g.title)}"));
            w.AddRange(m.All<Layup>(zDataType.FT_LAYUP).Select(l => $"LAYUP {l.ID} {L(l.vmatlID_)} {L(l.vthickness_)} {L(l.vangle_)}"
                + (l.vglobalply_.Any(x => x != 0) ? $" global={L(l.vglobalply_)}" : "") + T(l.title)));
            w.AddRange(m.All<Prop>(zDataType.FT_PROP).Select(p => ($"PROP {p.ID} {p.type} {p.matlID} {Values(p.vpval_)} "
                + string.Join(" ", p.vflagI_.Select((x, i) => (x, i)).Where(q => q.x != 0).Select(q => $"f{q.i}={q.x}"))
                + (p.layupID != 0 ? $" layup={p.layupID}" : "") + (p.color_ != 0 ? $" color={p.color_}" : "")).TrimEnd() + T(p.title)));
            foreach (var e in m.All<Elem>(zDataType.FT_ELEM))
            {
                var nodes = e.topology == zTopologyType.FTO_RIGIDLIST ? e.Nodes.Take(1).Concat(e.listNodes) : e.Nodes;
                w.Add($"ELEM {e.ID} {e.propID} {e.type} {e.topology} {L(nodes)}" + (e.vorient_.Any(x => x != 0) ? $" orient={L(e.vorient_)}" : "")
                    + (e.orientID != 0 ? $" orientID={e.orientID}" : "") + (e.voffset_.Any(x => x != 0) ? $" offset={L(e.voffset_)}" : "")
                    + (e.vrelease_.Any(x => x != 0) ? $" release={L(e.vrelease_)}" : "") + (e.layer != 1 ? $" layer={e.layer}" : "") + (e.color != 0 ? $" color={e.color}" : ""));
            }
            foreach (var g in m.All<Group>(zDataType.FT_GROUP))
                w.Add($"GROUP {g.ID}" + string.Concat(Lists.Where(l => g.lists.Of((int)l.Item2).Count > 0).Select(l => $" {l.Item1}={L(g.lists.Of((int)l.Item2))}")) + T(g.title));
            foreach (var s in m.All<LoadSet>(zDataType.FT_LOAD_DIR))
            {
                w.Add($"LOADSET {s.ID}" + (s.BodyAccelOn ? $" accel={L(s.vBodyAccel_)}" : "") + (s.BodyDefTempOn ? $" temp={F(s.BodyDefTemp)}" : "") + T(s.title));
                foreach (var l in m.Loads.Where(l => l.setID == s.ID))
                {
                    var values = l is LoadNTemp nt ? new[] { nt.temp } : l is LoadETemp et ? new[] { et.temp, et.gradient } : l is LoadMesh lm ? lm.vload_ : null;
                    if (values != null)
                        w.Add($"LOAD {s.ID} {l.LoadType} {l.Target} {L(values)}" + (l is LoadMesh c && c.CSys != 0 ? $" csys={c.CSys}" : "") + T(m.Find<LoadDefinition>(zDataType.FT_LOAD_DEFINITION, l.LoadDefinitionID)?.title));
                }
            }
            foreach (var s in m.All<BCSet>(zDataType.FT_BC_DIR))
            {
                w.Add($"BCSET {s.ID}{T(s.title)}");
                w.AddRange(m.BCs.OfType<BCNode>().Where(b => b.setID == s.ID).Select(b => $"BC {s.ID} {b.ID} {L(b.vdof_)}" + T(m.Find<BCDefinition>(zDataType.FT_BC_DEFINITION, b.BCDefinitionID)?.title)));
            }
            foreach (var o in m.All<OutputSet>(zDataType.FT_OUT_CASE))
            {
                w.Add($"OUTSET {o.ID} {o.program} {o.analysis} {F(o.value)}{T(o.title)}");
                w.AddRange(m.VectorsOf(o.ID).Values.Select(v => $"VECTOR {o.ID} {v.ID} {(int)v.location} " + string.Join(" ", v.values.Select(kv => kv.Key + "=" + F(kv.Value))) + T(v.title)));
            }
            w.AddRange(m.All<ConnectionRegion>(zDataType.FT_CONTACT).Select(r => $"REGION {r.ID} {r.type}" + string.Concat(Lists.Take(2)
                .Where(l => r.kinds.Contains((int)l.Item2)).Select(l => $" {l.Item1}={L(r.entities.Where((x, i) => r.kinds[i] == (int)l.Item2))}")) + T(r.title)));
            w.AddRange(m.All<Connection>(zDataType.FT_CONNECTION).Select(c => $"CONNECTION {c.ID} {c.propID} {c.region_[0]} {c.region_[1]}{T(c.title)}"));
            File.WriteAllLines(path, w);
        }
    }
}
