// Stand-in for the Femap host: what model does, on the shared session. Calls that only change what
// Femap shows answer success; geometry modelling and meshing, which need Femap's geometry kernel and
// mesher, answer FE_NOT_AVAILABLE.
using System;
using System.Collections.Generic;
using System.Linq;

namespace femap
{
    public partial class modelClass
    {
        const int Version = 2021;
        static readonly zReturnCode OK = zReturnCode.FE_OK, NotAvailable = zReturnCode.FE_NOT_AVAILABLE;
        static FemapStore M => FemapSession.Model;
        static T[] Arr<T>(object values, int length) => FemapEntity.Arr<T>(values, length);

        public modelClass() => FemapSession.Start();

        public double Info_GeometryScale => 1.0;
        public bool Info_ModelNeedBox => false;
        public int Info_Version => Version;
        public bool Pref_AnalysisMonAutoLoad { get; set; }
        public int Pref_FastOutputDelete { get; set; }

        public AnalysisMgr feAnalysisMgr => new AnalysisMgr();
        public AnalysisMgr feAnalysisSet => new AnalysisMgr();
        public AnalysisStudy feAnalysisStudy => new AnalysisStudy();
        public AnalysisCase feAnalysisCase => new AnalysisCase();
        public BCDefinition feBCDefinition => new BCDefinition();
        public object feBCEqn => new BCEqn();
        public BCGeom feBCGeom => new BCGeom();
        public BCNode feBCNode => new BCNode();
        public BCSet feBCSet => new BCSet();
        public BeamCalculator feBeamCalculator => new BeamCalculator();
        public CSys feCSys => new CSys();
        public Connection feConnection => new Connection();
        public ConnectionProp feConnectionProp => new ConnectionProp();
        public ConnectionRegion feConnectionRegion => new ConnectionRegion();
        public ConnectionRegion feContact => new ConnectionRegion();
        public Curve feCurve => new Curve();
        public object feDataSurf => new DataSurf();
        public Elem feElem => new Elem();
        public GFXArrow feGFXArrow => new GFXArrow();
        public GFXQuad4 feGFXQuad4 => new GFXQuad4();
        public globalply feGlobalPly => new globalply();
        public Group feGroup => new Group();
        public layer feLayer => new layer();
        public Layup feLayup => new Layup();
        public LoadDefinition feLoadDefinition => new LoadDefinition();
        public LoadMesh feLoadMesh => new LoadMesh();
        public LoadSet feLoadSet => new LoadSet();
        public Matl feMatl => new Matl();
        public Node feNode => new Node();
        public Output feOutput => new Output();
        public OutputSet feOutputSet => new OutputSet();
        public Point fePoint => new Point();
        public Prop feProp => new Prop();
        public Results feResults => new Results();
        public Set feSet => Set.New();
        public SortSet feSort => new SortSet();
        public Solid feSolid => new Solid();
        public Surface feSurface => new Surface();
        public Text feText => new Text();
        public TrackData feTrackData => new TrackData();
        public object feVar => new Var();
        public View feView => new View();

        public zReturnCode feAppCountModels(out int numModels) { numModels = FemapSession.Models.Count; return OK; }
        public zReturnCode feAppGetModel(out long modelID) { modelID = FemapSession.Models.Count > 0 ? M.ID : 0; return modelID != 0 ? OK : zReturnCode.FE_FAIL; }
        public zReturnCode feAppSetModel(long modelID) => FemapSession.Activate(modelID) ? OK : zReturnCode.FE_FAIL;

        public zReturnCode feAppGetModelName(long modelID, out string name)
        {
            name = FemapSession.Models.FirstOrDefault(m => m.ID == modelID)?.FileName ?? "";
            return OK;
        }

        public zReturnCode feAppGetActiveView(out int viewID)
        {
            viewID = M.ActiveIDs.TryGetValue(zDataType.FT_VIEW, out var id) ? id : 0;
            return viewID > 0 ? OK : zReturnCode.FE_FAIL;
        }

        public int feAppVersion() => Version;
        public int feAppLock() => -1;
        public int feAppUnlock() => -1;
        public zReturnCode feAppLockDraw() => OK;
        public zReturnCode feAppUnlockDraw() => OK;
        public zReturnCode feAppManageGraphicsTabs(bool show) => OK;
        public zReturnCode feAppManagePanes(string paneTitle, int action) => OK;
        public zReturnCode feAppManageStatusBar(bool show) => OK;
        public zReturnCode feAppManageToolbars(string toolbarTitle, bool show) => OK;
        public zReturnCode feAppMessage(zMessageColor color, string message) => OK;
        public zReturnCode feAppMessage(zMessageType color, string message) => OK;
        public zReturnCode feAppRegisterAddInPane(bool register, int hWnd, int hWndMessage, bool canClose, bool startHidden, int location, int neighbour) => OK;
        public zReturnCode feAppRegisterMessageHandler(bool register, int hWnd, int messageID) => OK;
        public zReturnCode feAppStatusRedraw() => OK;
        public zReturnCode feAppVisible(bool visible) => OK;
        public zReturnCode feAppToolbarCreate(string toolbarName, bool replace) => OK;
        public zReturnCode feAppToolbarDelete(string toolbarName) => OK;
        public zReturnCode feAppToolbarAddCommand(string toolbarName, string commandName, string description, string programFile, string argument, string bitmapFile) => OK;
        public zReturnCode feWindowMaximize(int windowID) => OK;
        public zReturnCode feWindowSize(int windowID, int width, int height) => OK;
        public zReturnCode feViewRegenerate(int viewID) => OK;
        public zReturnCode feViewAutoscaleSet(int viewID, zDataType entityType, int setID) => OK;
        public zReturnCode feViewShow(zDataType entityType, int entitySet) => OK;
        public zReturnCode feEntityVisibility(zVisibilityType visType, int entitySet, bool visible, bool setOthers) => OK;
        public zReturnCode feGFXDelete(bool all, int id) => OK;
        public zReturnCode feGFXLoad(int id, int numNodes, object coords, int numEntities, object indexes, zColor color1, zColor color2, zGFXPointSymbol symbol) => OK;
        public zReturnCode feGFXReset() => OK;
        public zReturnCode feGFXSelect(int id, bool select, bool redraw) => OK;
        public zReturnCode feFilePictureCopy() => OK;

        /// <summary>The stand-in draws nothing: the picture saved is a blank one.</summary>
        public zReturnCode feFilePictureSave(bool showDialog, int mode, string fileName)
        {
            using (var bitmap = new System.Drawing.Bitmap(320, 240)) bitmap.Save(fileName);
            return OK;
        }

        // Interactive choices: a colour pick is cancelled; coordinate and vector picks answer with
        // the coordinates handed in beforehand (FemapSession.PickXyz).
        public zReturnCode feAppColorPalette(int initialColor, out int color) { color = initialColor; return zReturnCode.FE_CANCEL; }

        public zReturnCode feCoordPick(string title, out object xyz)
        {
            xyz = FemapSession.TakePickXyz();
            return xyz != null ? OK : zReturnCode.FE_CANCEL;
        }

        public zReturnCode feVectorPick(string title, bool allowLength, out double length, out object basePoint, out object direction)
        {
            var p = FemapSession.TakePickXyz();
            var d = p == null ? null : p.Length >= 6 ? p.Skip(3).Take(3).ToArray() : p.Take(3).ToArray();
            basePoint = p == null ? null : p.Length >= 6 ? p.Take(3).ToArray() : new double[3];
            direction = d;
            length = d == null ? 0 : Geometry.Norm(d);
            return d != null ? OK : zReturnCode.FE_CANCEL;
        }

        public zReturnCode feFileNew() { FemapSession.New(); return OK; }

        public zReturnCode feFileOpen(bool showDialog, string fileName)
        {
            // The stub ignores showDialog: with no file name it answers FE_CANCEL, where Femap
            // with showDialog true would first ask the user for a file.
            if (string.IsNullOrEmpty(fileName)) return zReturnCode.FE_CANCEL;
            try { FemapSession.Open(fileName); return OK; }
            catch (Exception) { return zReturnCode.FE_FAIL; }
        }

        public zReturnCode feFileSave(bool showDialog) => M.FileName == null ? zReturnCode.FE_NO_FILENAME : feFileSaveAs(false, M.FileName);

        public zReturnCode feFileSaveAs(bool showDialog, string fileName)
        {
            try { ModelFile.Write(M, fileName); }
            catch (Exception) { return zReturnCode.FE_FAIL; }
            M.FileName = fileName;
            return OK;
        }

        public zReturnCode feFileClose(bool showDialog) { FemapSession.Close(); return OK; }

        public zReturnCode feDelete(zDataType entityType, int entitySet)
        {
            var deleted = 0;
            foreach (var id in FemapSession.Ids(entitySet).ToList())
            {
                if (entityType == zDataType.FT_OUT_CASE) M.Vectors.Remove(id);
                if (entityType == zDataType.FT_LOAD_DIR) M.Loads.RemoveAll(l => l.setID == id);
                if (entityType == zDataType.FT_BC_DIR) M.BCs.RemoveAll(b => b.setID == id);
                if (M.Table(entityType).Remove(id)) deleted++;
            }
            return deleted > 0 ? OK : zReturnCode.FE_FAIL;
        }

        public zReturnCode feDeleteOutputV2(int setID, int vectorSet)
        {
            var vectors = M.VectorsOf(setID);
            foreach (var id in FemapSession.Ids(vectorSet)) vectors.Remove(id);
            return OK;
        }

        /// <summary>Copies the loads of one set, scaled, into another (each definition copied too).</summary>
        public zReturnCode feLoadCombine(int fromSetID, int toSetID, double scale)
        {
            foreach (var def in M.All<LoadDefinition>(zDataType.FT_LOAD_DEFINITION).Where(d => d.setID == fromSetID).ToList())
            {
                var target = LoadDefinition.For(toSetID, def.dataType, def.loadType, def.title);
                foreach (var load in M.Loads.Where(l => l.setID == fromSetID && l.LoadDefinitionID == def.ID).ToList())
                {
                    var c = load.Copy();
                    c.setID = toSetID;
                    c.LoadDefinitionID = target;
                    c.Scale(scale);
                    M.Loads.Add(c);
                }
            }
            return OK;
        }

        IEnumerable<Elem> Elems(int setID) => Node.Selected<Elem>(setID, zDataType.FT_ELEM);

        public zReturnCode feModifyElemPropID(int elemSet, int propID)
        {
            foreach (var e in Elems(elemSet)) e.propID = propID;
            return OK;
        }

        public zReturnCode feModifyOrient(int elemSet, int mode, object vector)
        {
            foreach (var e in Elems(elemSet)) { e.vorient = Arr<double>(vector, 3); e.orientID = 0; }
            return OK;
        }

        /// <summary>Reverses plate normals (corner order after the first node); mode 3 only those
        /// whose normal points against the given direction.</summary>
        public zReturnCode feModifyElemReverse(int elemSet, int mode, object direction)
        {
            var dir = Arr<double>(direction, 3);
            foreach (var e in Elems(elemSet).Where(e => Geometry.IsPlate(e.topology)))
            {
                var c = Geometry.Corners(e);
                if (mode == 3 && Geometry.Dot(Geometry.Cross(Geometry.Sub(c[1], c[0]), Geometry.Sub(c[2], c[0])), dir) >= 0) continue;
                var n = e.vnode_;
                var k = c.Length;
                var mid = n.Skip(k).Take(k).ToArray();
                var r = new int[20];
                for (var i = 0; i < k; i++) r[i] = n[(k - i) % k];
                for (var i = 0; i < k && mid.Any(x => x > 0); i++) r[k + i] = mid[(2 * k - 1 - i) % k];
                e.vnode = r;
            }
            return OK;
        }

        public zReturnCode feCheckElemDistortion(int elemSet, bool aspectOn, double aspect, bool taperOn, double taper, bool altTaperOn, double altTaper, bool angleOn, double angle, bool skewOn, double skew, bool warpOn, double warp, bool nastranWarpOn, double nastranWarp, bool jacobianOn, double jacobian, int failedSet)
        {
            if (!FemapSession.Sets.TryGetValue(failedSet, out var r) || !r.TryGetTarget(out var failed)) return zReturnCode.FE_FAIL;
            foreach (var e in Elems(elemSet).Where(e => Geometry.IsPlate(e.topology)))
            {
                var d = Geometry.Distortion(e);
                // Here altTaper is tested against the same measure as taper, and nastranWarp
                // against the same measure as warp, while Femap computes the alternate taper and
                // the Nastran warp as checks of their own.
                if (aspectOn && d[0] > aspect || taperOn && d[1] > taper || altTaperOn && d[1] > altTaper || angleOn && d[2] > angle
                    || skewOn && d[3] > skew || warpOn && d[4] > warp || nastranWarpOn && d[4] > nastranWarp || jacobianOn && d[5] > jacobian)
                    failed.Add(e.ID);
            }
            return OK;
        }

        /// <summary>Mass, centre of gravity and inertia (point masses at the element centroids, about the
        /// origin and about the centre of gravity: xx, yy, zz, xy, yz, zx) of the set's elements.</summary>
        public zReturnCode feMeasureMeshMassProp(int elemSet, int csys, bool sumOnly, bool useBodyCG, out double length, out double area, out double volume, out double structMass, out double nonstructMass, out double totalMass, out object structCG, out object nonstructCG, out object totalCG, out object inertia, out object inertiaCG)
        {
            // The csys, sumOnly and useBodyCG arguments are ignored: all results are in global
            // coordinates, while Femap reports them in the csys given.
            length = area = volume = structMass = nonstructMass = 0;
            var sCG = new double[3]; var nCG = new double[3];
            var points = new List<(double mass, double[] at)>();
            foreach (var e in Elems(elemSet))
            {
                Geometry.Mass(e, out var l, out var a, out var v, out var s, out var n, out var c);
                length += l; area += a; volume += v; structMass += s; nonstructMass += n;
                for (var k = 0; k < 3; k++) { sCG[k] += s * c[k]; nCG[k] += n * c[k]; }
                points.Add((s + n, c));
            }
            var mt = totalMass = structMass + nonstructMass;
            var tCG = sCG.Select((x, k) => mt > 0 ? (x + nCG[k]) / mt : 0).ToArray();
            var ms = structMass; var mn = nonstructMass;
            structCG = sCG.Select(x => ms > 0 ? x / ms : 0).ToArray();
            nonstructCG = nCG.Select(x => mn > 0 ? x / mn : 0).ToArray();
            totalCG = tCG;
            inertia = Inertia(points, new double[3]);
            inertiaCG = Inertia(points, tCG);
            return points.Count > 0 ? OK : zReturnCode.FE_FAIL;
        }

        static double[] Inertia(List<(double mass, double[] at)> points, double[] about)
        {
            var r = new double[6];
            foreach (var (m, at) in points)
            {
                var d = Geometry.Sub(at, about);
                r[0] += m * (d[1] * d[1] + d[2] * d[2]); r[1] += m * (d[0] * d[0] + d[2] * d[2]); r[2] += m * (d[0] * d[0] + d[1] * d[1]);
                r[3] -= m * d[0] * d[1]; r[4] -= m * d[1] * d[2]; r[5] -= m * d[2] * d[0];
            }
            return r;
        }

        /// <summary>Sums the loads of the active load set: all of them, or (first and third flag) only
        /// those on the elemSet's elements, their nodes and the nodes of groupNodeSet. The result:
        /// 0-2 nodal forces, 3-5 element pressure forces, 6-8 nodal moments, 9-11 total force and
        /// 12-14 total moment about the origin.</summary>
        public zReturnCode feCheckSumForces(bool useNodes, bool useElems, bool useGroup, int groupNodeSet, int elemSet, object origin, int csys, out object sums)
        {
            // The csys argument and the useElems flag are ignored here: sums come out in global
            // coordinates, while Femap reports them in the coordinate system passed.
            var o = Arr<double>(origin, 3);
            var r = new double[15];
            var setID = M.ActiveIDs.TryGetValue(zDataType.FT_LOAD_DIR, out var id) ? id : 0;
            var elems = useNodes && useGroup ? new HashSet<int>(FemapSession.Ids(elemSet)) : null;
            var nodes = elems == null ? null : new HashSet<int>(elems.SelectMany(e => M.Find<Elem>(zDataType.FT_ELEM, e)?.Nodes ?? new int[0]).Concat(FemapSession.Ids(groupNodeSet)));
            void Add(double[] f, double[] at, int slot)
            {
                for (var k = 0; k < 3; k++) { r[slot + k] += f[k]; r[9 + k] += f[k]; }
                var m = Geometry.Cross(Geometry.Sub(at, o), f);
                for (var k = 0; k < 3; k++) r[12 + k] += m[k];
            }
            foreach (var l in M.Loads.OfType<LoadMesh>().Where(l => l.setID == setID))
            {
                var v = l.vload_.Take(3).Select((x, k) => l.dof[k] ? x : 0).ToArray();
                if (l.type == zLoadType.FLT_NFORCE && (nodes == null || nodes.Contains(l.meshID))) Add(v, M.Xyz(l.meshID), 0);
                if (l.type == zLoadType.FLT_NMOMENT && (nodes == null || nodes.Contains(l.meshID)))
                    for (var k = 0; k < 3; k++) { r[6 + k] += v[k]; r[12 + k] += v[k]; }
                var e = M.Find<Elem>(zDataType.FT_ELEM, l.meshID);
                if (l.type == zLoadType.FLT_EPRESSURE && e != null && Geometry.IsPlate(e.topology) && (elems == null || elems.Contains(e.ID)))
                {
                    var c = Geometry.Corners(e);
                    var n = c.Length == 3 ? Geometry.Cross(Geometry.Sub(c[1], c[0]), Geometry.Sub(c[2], c[0])) : Geometry.Cross(Geometry.Sub(c[2], c[0]), Geometry.Sub(c[3], c[1]));
                    var scale = l.vload_[0] * Geometry.Area(c) / Geometry.Norm(n);
                    Add(n.Select(x => -x * scale).ToArray(), Geometry.Centroid(c), 3);
                }
            }
            sums = r;
            return OK;
        }

        /// <summary>Puts the nodes of the set that lie within the tolerance of another node of it into
        /// the coincident set; with merge, elements use the lowest id of each group and the others go.</summary>
        public zReturnCode feCheckCoincidentNode(int nodeSet, double tolerance, bool merge, int coincidentSet)
        {
            if (!FemapSession.Sets.TryGetValue(coincidentSet, out var r) || !r.TryGetTarget(out var result)) return zReturnCode.FE_FAIL;
            var nodes = Node.Selected<Node>(nodeSet, zDataType.FT_NODE);
            var keep = new Dictionary<int, int>();
            for (var i = 0; i < nodes.Length; i++)
                for (var j = i + 1; j < nodes.Length; j++)
                    if (Geometry.Norm(Geometry.Sub(M.Xyz(nodes[i].ID), M.Xyz(nodes[j].ID))) <= tolerance)
                    {
                        result.Add(nodes[i].ID);
                        result.Add(nodes[j].ID);
                        if (!keep.ContainsKey(nodes[j].ID)) keep[nodes[j].ID] = keep.TryGetValue(nodes[i].ID, out var k) ? k : nodes[i].ID;
                    }
            if (!merge) return OK;
            foreach (var e in M.All<Elem>(zDataType.FT_ELEM))
                e.vnode = e.vnode_.Select(n => keep.TryGetValue(n, out var k) ? k : n).ToArray();
            foreach (var n in keep.Keys) M.Table(zDataType.FT_NODE).Remove(n);
            return OK;
        }

        public zReturnCode feTextPut(int textID, bool parallel, bool drawBorder, bool drawPointer, int horzJust, int vertJust, int viewID, int layer, int font, zColor backColor, zColor borderColor, zColor textColor, object position, object pointer, string text)
        {
            var t = new Text { text = text, DrawBorder = drawBorder, DrawPointer = drawPointer, FontNumber = font, BackColor = backColor, BorderColor = borderColor, color = textColor, AllViews = viewID < 0, ModelPosition = true, vTextPosition = Arr<double>(position, 3), vPointerPosition = Arr<double>(pointer, 3) };
            return t.Put(textID > 0 ? textID : t.NextEmptyID());
        }

        public zReturnCode feTextMultiPut(bool parallel, bool drawBorder, bool drawPointer, int horzJust, int vertJust, int viewID, int layer, int font, zColor backColor, zColor borderColor, zColor textColor, int numTexts, object position, object pointer, object texts)
        {
            var p = Arr<double>(position, numTexts * 3);
            var q = Arr<double>(pointer, numTexts * 3);
            var s = Arr<string>(texts, numTexts);
            for (var i = 0; i < numTexts; i++)
                feTextPut(0, parallel, drawBorder, drawPointer, horzJust, vertJust, viewID, layer, font, backColor, borderColor, textColor, p.Skip(i * 3).Take(3).ToArray(), q.Skip(i * 3).Take(3).ToArray(), s[i]);
            return OK;
        }

        public zReturnCode feLinePointIDs(int point1, int point2, bool construction)
        {
            var c = new Curve { Point1 = point1, Point2 = point2 };
            return c.Put(c.NextEmptyID());
        }

        public zReturnCode feLinePoints(bool construction, object point1, object point2, bool extend)
        {
            int Put(object xyz) { var a = Arr<double>(xyz, 3); var p = new Point { x = a[0], y = a[1], z = a[2] }; p.Put(p.NextEmptyID()); return p.ID; }
            return feLinePointIDs(Put(point1), Put(point2), construction);
        }

        public zReturnCode feBoundaryFromCurves(int curveSet) => NotAvailable;
        public zReturnCode feCircleCenterPoints(object center, object point1, object point2, bool centerOnly) => NotAvailable;
        public zReturnCode feGenerateReflect(zDataType entityType, int entitySet, object origin, object normal, double offset, bool trap) => NotAvailable;
        public zReturnCode feMeshAttrSurface(int surfaceSet, int propID, double angle) => NotAvailable;
        public zReturnCode feMeshCurve(int curveSet, int propID) => NotAvailable;
        public zReturnCode feMeshSizeCurve(int curveSet, int approach, double size, int minElem, int maxElem, int spacing, int bias, int ratio, double param, int nodes, bool custom) => NotAvailable;
        public zReturnCode feMeshSizeSurface(int surfaceSet, bool replace, double size, int minElem, double angle, int maxElem, double growth, double aspect, bool quick, double tol1, double tol2, bool flag) => NotAvailable;
        public zReturnCode feMeshSurfaceByAttributes(int surfaceSet) => NotAvailable;
        public zReturnCode feSolidPrimitive(int primType, int shape, bool positive, object origin, object values, string title) => NotAvailable;
        public zReturnCode feSolidStitch(int surfaceSet, double tolerance) => NotAvailable;
        public zReturnCode feSurfaceConvert(int boundarySet, bool deleteOriginal) => NotAvailable;
        public zReturnCode feSurfaceCorners(bool planar, object corner1, object corner2, object corner3, object corner4) => NotAvailable;
        public zReturnCode feSurfaceCornersMultiple(int count, object types, object corner1, object corner2, object corner3, object corner4) => NotAvailable;
        public zReturnCode feSurfaceExtrude(int curveSet, double length, object direction) => NotAvailable;
        public zReturnCode feSurfaceNonManifoldAdd3(int surfaceSet, double tolerance, bool check) => NotAvailable;

        public int get_Info_ActiveID(zDataType entityType) => M.ActiveIDs.TryGetValue(entityType, out var id) ? id : 0;
        public void set_Info_ActiveID(zDataType entityType, int id) => M.ActiveIDs[entityType] = id;
        public int get_Info_Count(zDataType entityType) => Rules.AllIds(entityType).Count();
        public int get_Info_MinID(zDataType entityType) => Rules.AllIds(entityType).DefaultIfEmpty(0).Min();
        public int get_Info_MaxID(zDataType entityType) => Rules.AllIds(entityType).DefaultIfEmpty(0).Max();
        public int get_Info_NextID(zDataType entityType) => Rules.AllIds(entityType).DefaultIfEmpty(0).Max() + 1;
        public double get_Info_ModelSizeX(int index) => ModelSize(index, 0);
        public double get_Info_ModelSizeY(int index) => ModelSize(index, 1);
        public double get_Info_ModelSizeZ(int index) => ModelSize(index, 2);
        public void set_Info_WorkplaneOrigin(int index, double value) => M.Workplane[index] = value;
        public void set_Info_WorkplaneX(int index, double value) => M.Workplane[3 + index] = value;
        public void set_Info_WorkplaneY(int index, double value) => M.Workplane[6 + index] = value;
        public void set_Info_WorkplaneZ(int index, double value) => M.Workplane[9 + index] = value;

        /// <summary>The nodes' bounding box: index 0 the minimum, 1 the maximum.</summary>
        static double ModelSize(int index, int axis)
        {
            var values = M.All<Node>(zDataType.FT_NODE).Select(n => axis == 0 ? n.x : axis == 1 ? n.y : n.z).DefaultIfEmpty(0);
            return index == 0 ? values.Min() : values.Max();
        }
    }

    public class Var : FemapEntity
    {
        internal override zDataType Kind => zDataType.FT_VAR;
        public string title { get; set; } = "";
    }

    public class DataSurf : FemapEntity
    {
        internal override zDataType Kind => zDataType.FT_DATA_SURF;
        public string title { get; set; } = "";
    }

    public class BCEqn : FemapEntity
    {
        internal override zDataType Kind => zDataType.FT_BEQ;
        public string title { get; set; } = "";
    }
}
