// Stand-in for the Femap host: the model's entity objects (class-style names, as model hands them
// out). Each stores its data on the active model through FemapEntity's Put/Get.
using System;
using System.Collections.Generic;
using System.Linq;

namespace femap
{
    public class Node : FemapEntity, INode
    {
        internal override zDataType Kind => zDataType.FT_NODE;
        public double x { get; set; }
        public double y { get; set; }
        public double z { get; set; }
        public dynamic xyz { get => new[] { x, y, z }; set { var a = Arr<double>((object)value, 3); x = a[0]; y = a[1]; z = a[2]; } }

        public zReturnCode GetCoordArray(int setID, out int numNode, out object entID, out object xyz)
        {
            var nodes = Selected<Node>(setID, Kind);
            numNode = nodes.Length;
            entID = nodes.Select(n => n.ID).ToArray();
            xyz = nodes.SelectMany(n => new[] { n.x, n.y, n.z }).ToArray();
            return zReturnCode.FE_OK;
        }

        /// <summary>The entities of a set that exist; set 0 stands for all of them.</summary>
        internal static T[] Selected<T>(int setID, zDataType kind) where T : FemapEntity
        {
            var model = FemapSession.Model;
            if (setID == 0) return model.All<T>(kind).ToArray();
            return FemapSession.Ids(setID).Select(id => model.Find<T>(kind, id)).Where(e => e != null).ToArray();
        }
    }

    public class Elem : FemapEntity, IElem
    {
        internal override zDataType Kind => zDataType.FT_ELEM;
        public int propID { get; set; }
        public zElementType type { get; set; }
        public zTopologyType topology { get; set; }
        public bool RigidInterpolate { get; set; }
        public int orientID { get; set; }
        public int layer { get; set; } = 1;
        public int color { get; set; }
        public int formulation { get; set; }
        internal int[] vnode_ = new int[20];
        public dynamic vnode { get => vnode_; set => vnode_ = Arr<int>((object)value, 20); }
        internal double[] vorient_ = new double[3];
        public dynamic vorient { get => vorient_; set => vorient_ = Arr<double>((object)value, 3); }
        internal double[] voffset_ = new double[6];
        public dynamic voffset { get => voffset_; set => voffset_ = Arr<double>((object)value, 6); }
        internal int[] vrelease_ = new int[12];
        public dynamic vrelease { get => vrelease_; set => vrelease_ = Arr<int>((object)value, 12); }
        /// <summary>Rigid element node list: node ids, weights and six dof flags a node.</summary>
        internal int[] listNodes = new int[0], listDof = new int[0];
        internal double[] listWeights = new double[0];

        public int this[int nVectorIndex] { get => vnode_[nVectorIndex]; set => vnode_[nVectorIndex] = value; }
        public bool get_release(int nRowIndex, int nColIndex) => vrelease_[nRowIndex * 6 + nColIndex] != 0;
        public void set_release(int nRowIndex, int nColIndex, bool p2) { var r = vrelease_; r[nRowIndex * 6 + nColIndex] = p2 ? 1 : 0; vrelease = r; }
        internal int[] Nodes => vnode_.Where(n => n > 0).ToArray();

        public zReturnCode GetNodeList(int listINDEX, out int nodecount, out object Node, out object face, out object weight, out object dof)
        {
            nodecount = listNodes.Length;
            Node = listNodes.ToArray();
            // face is not stored here: PutNodeList drops the face array it is given and
            // GetNodeList hands back zeros, whereas Femap keeps the face given for each node of
            // the list.
            face = new int[nodecount];
            weight = listWeights.ToArray();
            dof = listDof.ToArray();
            return nodecount > 0 ? zReturnCode.FE_OK : zReturnCode.FE_FAIL;
        }

        public zReturnCode PutNodeList(int listINDEX, int nodecount, object Node, object face, object weight, object dof)
        {
            listNodes = Arr<int>(Node, nodecount);
            listWeights = Arr<double>(weight, nodecount);
            listDof = Arr<int>(dof, nodecount * 6);
            return zReturnCode.FE_OK;
        }

        public zReturnCode GetAllArray(int setID, out int NumElem, out object entID, out object propID, out object elemTYPE, out object topology, out object layer, out object color, out object formulation, out object orient, out object offset, out object release, out object orientSET, out object orientID, out object Nodes, out object connectTYPE, out object connectSEG)
        {
            var e = Node.Selected<Elem>(setID, Kind);
            NumElem = e.Length;
            entID = e.Select(x => x.ID).ToArray();
            propID = e.Select(x => x.propID).ToArray();
            elemTYPE = e.Select(x => (int)x.type).ToArray();
            topology = e.Select(x => (int)x.topology).ToArray();
            layer = e.Select(x => x.layer).ToArray();
            color = e.Select(x => x.color).ToArray();
            formulation = e.Select(x => x.formulation).ToArray();
            orient = e.SelectMany(x => x.vorient_).ToArray();
            offset = e.SelectMany(x => x.voffset_).ToArray();
            release = e.SelectMany(x => x.vrelease_).ToArray();
            // orientSET, connectTYPE and connectSEG always come back as zeros here, and
            // PutAllArray drops the values passed for them, whereas Femap returns what each
            // element holds.
            orientSET = new int[NumElem];
            orientID = e.Select(x => x.orientID).ToArray();
            Nodes = e.SelectMany(x => x.vnode_).ToArray();
            connectTYPE = new int[NumElem];
            connectSEG = new int[NumElem * 20];
            return zReturnCode.FE_OK;
        }

        public zReturnCode GetAllArray3(int setID, out int NumElem, out object entID, out object Exist, out object propID, out object elemTYPE, out object topology, out object layer, out object color, out object formulation, out object orient, out object offset, out object release, out object orientSET, out object orientID, out object Nodes, out object connectTYPE, out object connectSEG, out object MaterialOrientType, out object MaterialCSys, out object warpingID, out object SpringLocation)
        {
            var r = GetAllArray(setID, out NumElem, out entID, out propID, out elemTYPE, out topology, out layer, out color, out formulation, out orient, out offset, out release, out orientSET, out orientID, out Nodes, out connectTYPE, out connectSEG);
            Exist = Enumerable.Repeat(true, NumElem).ToArray();
            MaterialOrientType = new int[NumElem];
            MaterialCSys = new int[NumElem];
            warpingID = new int[NumElem];
            SpringLocation = new double[NumElem];
            return r;
        }

        public zReturnCode PutAllArray(int NumElem, object entID, object propID, object elemTYPE, object topology, object layer, object color, object formulation, object orient, object offset, object release, object orientSET, object orientID, object Nodes, object connectTYPE, object connectSEG)
        {
            var ids = Arr<int>(entID, NumElem);
            for (var i = 0; i < NumElem; i++)
            {
                var e = new Elem
                {
                    propID = Arr<int>(propID, NumElem)[i], type = (zElementType)Arr<int>(elemTYPE, NumElem)[i],
                    topology = (zTopologyType)Arr<int>(topology, NumElem)[i], layer = Arr<int>(layer, NumElem)[i],
                    color = Arr<int>(color, NumElem)[i], formulation = Arr<int>(formulation, NumElem)[i],
                    orientID = Arr<int>(orientID, NumElem)[i],
                    vorient = Arr<double>(orient, NumElem * 3).Skip(i * 3).Take(3).ToArray(),
                    voffset = Arr<double>(offset, NumElem * 6).Skip(i * 6).Take(6).ToArray(),
                    vrelease = Arr<int>(release, NumElem * 12).Skip(i * 12).Take(12).ToArray(),
                    vnode = Arr<int>(Nodes, NumElem * 20).Skip(i * 20).Take(20).ToArray(),
                };
                var old = FemapSession.Model.Find<Elem>(Kind, ids[i]);
                if (old != null) { e.listNodes = old.listNodes; e.listWeights = old.listWeights; e.listDof = old.listDof; }
                e.Put(ids[i]);
            }
            return zReturnCode.FE_OK;
        }

        /// <summary>Plate thickness from the property: the average and the four corners.</summary>
        public zReturnCode thickness(out double dAvg, out double dAtC1, out double dAtC2, out double dAtC3, out double dAtC4)
        {
            var prop = FemapSession.Model.Find<Prop>(zDataType.FT_PROP, propID);
            var t = prop != null && Geometry.IsPlate(topology) ? prop.get_pval(0) : 0;
            dAvg = dAtC1 = dAtC2 = dAtC3 = dAtC4 = t;
            return prop != null && Geometry.IsPlate(topology) ? zReturnCode.FE_OK : zReturnCode.FE_FAIL;
        }
    }

    public class Prop : FemapEntity, IProp
    {
        internal override zDataType Kind => zDataType.FT_PROP;
        internal int color_;
        public dynamic color { get => color_; set => color_ = Convert.ToInt32((object)value); }
        public int matlID { get; set; }
        public zElementType type { get; set; }
        public int refCS { get; set; }
        public string title { get; set; } = "";
        public int layupID { get; set; }
        internal double[] outline_ = new double[0];
        public dynamic outline { get => outline_; set => outline_ = ArrAll<double>((object)value); }
        internal int[] vflagI_ = new int[20];
        public dynamic vflagI { get => vflagI_; set => vflagI_ = Arr<int>((object)value, 20); }
        internal double[] vpval_ = new double[190];
        public dynamic vpval { get => vpval_; set => vpval_ = Arr<double>((object)value, 190); }

        public int this[int nVectorIndex] { get => vflagI_[nVectorIndex]; set => vflagI_[nVectorIndex] = value; }
        public double get_pval(int nVectorIndex) => vpval_[nVectorIndex];
        public void set_pval(int nVectorIndex, double p1) { var p = vpval_; p[nVectorIndex] = p1; vpval = p; }

        // Section properties of shapes come from a section solver that the stand-in lacks: the
        // property keeps the values it holds and the call reports failure.
        public zReturnCode ComputeShape(bool shear_center_offset, bool Warping, bool stress_recovery) => zReturnCode.FE_FAIL;
        public zReturnCode ComputeStdShape(int shapeID, object dimensions, zShapeOrient sOrient, zShapeEvaluator EvalMethod, bool shear_center_offset, bool Warping, bool stress_recovery) => zReturnCode.FE_FAIL;
        public zReturnCode ComputeGeneralShape(int surfaceID, object vecDIR, zShapeOrient sOrient, zShapeEvaluator EvalMethod, bool shear_center_offset, bool Warping, bool stress_recovery) => zReturnCode.FE_FAIL;
    }

    public class Matl : FemapEntity
    {
        internal override zDataType Kind => zDataType.FT_MATL;
        public string title { get; set; } = "";
        internal double[] mmat_ = new double[200];
        public dynamic mmat { get => mmat_; set => mmat_ = Arr<double>((object)value, 200); }
        public double this[int index] { get => mmat_[index]; set { var m = mmat_; m[index] = value; mmat = m; } }
    }

    public class CSys : FemapEntity
    {
        internal override zDataType Kind => zDataType.FT_CSYS;
        public string title { get; set; } = "";
        public int type { get; set; }
        public int defCSys { get; set; }
        public double x { get; set; }
        public double y { get; set; }
        public double z { get; set; }
        public double rotx { get; set; }
        public double roty { get; set; }
        public double rotz { get; set; }
        public dynamic origin { get => new[] { x, y, z }; set { var a = Arr<double>((object)value, 3); x = a[0]; y = a[1]; z = a[2]; } }
    }

    public class Group : FemapEntity
    {
        internal override zDataType Kind => zDataType.FT_GROUP;
        internal IdLists lists = new IdLists();
        public string title { get; set; } = "";
        public int CoordClipCSys { get; set; }
        public int CoordClipDir { get; set; }
        public double CoordClipMax { get; set; }
        public double CoordClipMin { get; set; }
        public int CoordClipMode { get; set; }
        public int CoordClipOn { get; set; }

        public Set List(zGroupDataType dataType)
        {
            var set = Set.New();
            set.Items.UnionWith(lists.Of((int)dataType));
            return set;
        }

        public zReturnCode SetAdd(zDataType entityType, int setID) { lists.Of((int)entityType).UnionWith(FemapSession.Ids(setID)); return zReturnCode.FE_OK; }
        public zReturnCode SetAddOpt(zDataType entityType, int setID, int option) => SetAdd(entityType, setID);

        public zReturnCode RangeAdd(zGroupDefinitionType rule, int start, int stop, int inc, int mode)
        {
            foreach (var id in Rules.Keys(rule).Where(k => k >= start && k <= stop && (k - start) % Math.Max(inc, 1) == 0))
                lists.Of((int)Rules.Result(rule)).UnionWith(Rules.ByRule(id, rule));
            return zReturnCode.FE_OK;
        }

        /// <summary>Adds the nodes and elements of the set's elements.</summary>
        public zReturnCode SelectMesh(int setID)
        {
            foreach (var e in Node.Selected<Elem>(setID, zDataType.FT_ELEM))
            {
                lists.Of((int)zDataType.FT_ELEM).Add(e.ID);
                lists.Of((int)zDataType.FT_NODE).UnionWith(e.Nodes);
            }
            return zReturnCode.FE_OK;
        }
    }

    public class View : FemapEntity, IView
    {
        internal override zDataType Kind => zDataType.FT_VIEW;
        public int ContourLevelMode { get; set; }
        public bool ContourMaxRed { get; set; }
        public zViewMode Mode { get; set; }
        public zDeformedFormat Deformed { get; set; }
        public zContourFormat Contour { get; set; }
        public double Magnification { get; set; }
        public bool WindowEraseBack { get; set; }
        public zColor WindowBackColor { get; set; }
        public int Group { get; set; }
        public int OutputSet { get; set; }
        public int DeformData { get; set; }
        public int ContourData { get; set; }
        public double DeformedRelScale { get; set; }
        public double DeformedAbsScale { get; set; }
        public double CriteriaMax { get; set; }
        public double CriteriaMin { get; set; }
        public double LoadVecLength { get; set; }
        public int ContourLegendDigits { get; set; }
        public double LoadVectorMinScale { get; set; }
        public int ContourVecAddl { get; set; }
        public bool ContourElemUnaveraged { get; set; }
        public string title { get; set; }
        public zColor WindowBackColor2 { get; set; }
        public bool WindowShadeBack { get; set; }
        public dynamic vRotation { get; set; }
        public dynamic vCenter { get; set; }
        public dynamic vUserContourLevel { get; set; }
        public dynamic vUserContourValue { get; set; }
        public dynamic vContourColor { get; set; }
        public dynamic vColorMode { get => Options(0); set => Options(0, (object)value); }
        public dynamic vColor { get => Options(1); set => Options(1, (object)value); }
        public dynamic vDraw { get => Options(2); set => Options(2, (object)value); }
        public dynamic vLabel { get => Options(3); set => Options(3, (object)value); }
        public zColor WindowBackColor3 { get; set; }
        public int WindowShadeBackOpt { get; set; }
        public int WindowShadeHorizon { get; set; }
        public double ContourLegendShrinkPct { get; set; }
        public int TransparencyPercent { get; set; }
        public dynamic vUserContourPalette { get; set; }
        public int MaxUserContourPalette { get; set; }
        public int ContourVector3 { get; set; }
        public int ElementNoResultMode { get; set; }
        public int DeformDataV2 { get; set; }
        public int ContourDataV2 { get; set; }
        public int ContourVecAddlV2 { get; set; }
        public int ContourVector3V2 { get; set; }
        public int ContourDataConv { get; set; }
        public bool ContourUseCorner { get; set; }
        public int ContourLevels { get; set; }
        public double ContourMin { get; set; }
        public double ContourMax { get; set; }
        public int CriteriaLimits { get; set; }
        public bool CriteriaAbsolute { get; set; }
        internal int[] options = new int[4 * 200];
        // The option arrays are the color mode, color, draw and label columns of options, as get_/set_ read and write them.
        int[] Options(int k) => Enumerable.Range(0, options.Length / 4).Select(i => options[i * 4 + k]).ToArray();
        void Options(int k, object values) { var v = ArrAll<int>(values); for (var i = 0; i < v.Length; i++) options[i * 4 + k] = v[i]; }
        public int Active { get => FemapSession.Model.ActiveIDs.TryGetValue(Kind, out var id) ? id : 0; set => FemapSession.Model.ActiveIDs[Kind] = value; }

        public double this[int nVectorIndex] { get => Arr<double>((object)vRotation, 3)[nVectorIndex]; set { var r = Arr<double>((object)vRotation, 3); r[nVectorIndex] = value; vRotation = r; } }
        public double get_center(int nVectorIndex) => Arr<double>((object)vCenter, 3)[nVectorIndex];
        public void set_center(int nVectorIndex, double p1) { var c = Arr<double>((object)vCenter, 3); c[nVectorIndex] = p1; vCenter = c; }
        public int get_ColorMode(zViewOptions nVectorIndex) => options[(int)nVectorIndex * 4];
        public void set_ColorMode(zViewOptions nVectorIndex, int p1) => options[(int)nVectorIndex * 4] = p1;
        public zColor get_color(zViewOptions nVectorIndex) => (zColor)options[(int)nVectorIndex * 4 + 1];
        public void set_color(zViewOptions nVectorIndex, zColor p1) => options[(int)nVectorIndex * 4 + 1] = (int)p1;
        public bool get_Draw(zViewOptions nVectorIndex) => options[(int)nVectorIndex * 4 + 2] != 0;
        public void set_Draw(zViewOptions nVectorIndex, bool p1) => options[(int)nVectorIndex * 4 + 2] = p1 ? 1 : 0;
        public int get_Label(zViewOptions nVectorIndex) => options[(int)nVectorIndex * 4 + 3];
        public void set_Label(zViewOptions nVectorIndex, int p1) => options[(int)nVectorIndex * 4 + 3] = p1;

        // Showing, regenerating and scaling only change what Femap draws.
        public zReturnCode Visible(bool Visible) => zReturnCode.FE_OK;
        public zReturnCode Regenerate() => zReturnCode.FE_OK;
        public zReturnCode AutoscaleVisible(bool redoBox) => zReturnCode.FE_OK;

        public zReturnCode Initialize()
        {
            Load(new View { title = "Untitled", Magnification = 1 });
            return zReturnCode.FE_OK;
        }

        public zReturnCode GetMultiGroupList(out int nGroup, out object nGroupID)
        {
            // The view holds a single Group id, so this reports at most one group, whereas a Femap
            // view can show several groups at once.
            nGroup = Group > 0 ? 1 : 0;
            nGroupID = Group > 0 ? new[] { Group } : new int[0];
            return zReturnCode.FE_OK;
        }
    }

    public class Text : FemapEntity
    {
        internal override zDataType Kind => zDataType.FT_TEXT;
        public string text { get; set; } = "";
        public bool AllViews { get; set; }
        public object BackColor { get; set; }
        public object BorderColor { get; set; }
        public object color { get; set; }
        public bool DrawBorder { get; set; }
        public bool DrawPointer { get; set; }
        public int FontNumber { get; set; }
        public bool ModelPosition { get; set; }
        internal double[] vTextPosition_ = new double[3];
        public dynamic vTextPosition { get => vTextPosition_; set => vTextPosition_ = Arr<double>((object)value, 3); }
        internal double[] vPointerPosition_ = new double[3];
        public dynamic vPointerPosition { get => vPointerPosition_; set => vPointerPosition_ = Arr<double>((object)value, 3); }
        public double this[int index] { get => vPointerPosition_[index]; set { var p = vPointerPosition_; p[index] = value; vPointerPosition = p; } }
        internal override string Title => text;
    }

    public class Layup : FemapEntity, ILayup
    {
        internal override zDataType Kind => zDataType.FT_LAYUP;
        public string title { get; set; } = "";
        public int NumberOfPlys { get; set; }
        internal double[] vthickness_ = new double[0];
        public dynamic vthickness { get => vthickness_; set => vthickness_ = ArrAll<double>((object)value); }
        internal double[] vangle_ = new double[0];
        public dynamic vangle { get => vangle_; set => vangle_ = ArrAll<double>((object)value); }
        internal int[] vmatlID_ = new int[0];
        public dynamic vmatlID { get => vmatlID_; set => vmatlID_ = ArrAll<int>((object)value); }
        internal int[] vglobalply_ = new int[0];
        public dynamic vglobalply { get => vglobalply_; set => vglobalply_ = ArrAll<int>((object)value); }
    }

    public class globalply : FemapEntity, IGlobalPly
    {
        internal override zDataType Kind => zDataType.FT_GLOBAL_PLY;
        public string title { get; set; } = "";
        public double thickness { get; set; }
        public int matlID { get; set; }
    }

    public class layer : FemapEntity
    {
        internal override zDataType Kind => zDataType.FT_LAYER;
        public string title { get; set; } = "";
    }

    public class Point : FemapEntity
    {
        internal override zDataType Kind => zDataType.FT_POINT;
        public double x { get; set; }
        public double y { get; set; }
        public double z { get; set; }
    }

    /// <summary>A curve between two points; the stand-in meshes no geometry, so it holds no nodes.</summary>
    public class Curve : FemapEntity
    {
        internal override zDataType Kind => zDataType.FT_CURVE;
        public int attrPID { get; set; }
        public int Point1 { get; set; }
        public int Point2 { get; set; }
        internal double[] attrOrient_ = new double[3];
        public dynamic attrOrient { get => attrOrient_; set => attrOrient_ = Arr<double>((object)value, 3); }
        public void set_attrOrient(int index, double value) { var o = attrOrient_; o[index] = value; attrOrient = o; }
        public zReturnCode ElementsWithFaces(out int count, out object ids) { count = 0; ids = new int[0]; return zReturnCode.FE_OK; }
        public zReturnCode Nodes(bool onCurve, bool interior, out int count, out object ids) { count = 0; ids = new int[0]; return zReturnCode.FE_OK; }
    }

    /// <summary>A surface; the stand-in meshes no geometry, so it holds no nodes or elements.</summary>
    public class Surface : FemapEntity
    {
        internal override zDataType Kind => zDataType.FT_SURFACE;
        public zReturnCode ElementsWithFaces(out int count, out object ids) { count = 0; ids = new int[0]; return zReturnCode.FE_OK; }
        public zReturnCode Nodes(bool onSurface, bool interior, out int count, out object ids) { count = 0; ids = new int[0]; return zReturnCode.FE_OK; }
    }

    public class Solid : FemapEntity
    {
        internal override zDataType Kind => zDataType.FT_SOLID;
        public string title { get; set; } = "";
    }

    public class Connection : FemapEntity
    {
        internal override zDataType Kind => zDataType.FT_CONNECTION;
        public string title { get; set; } = "";
        public int propID { get; set; }
        public bool enabled { get; set; } = true;
        /// <summary>The master (0) and slave (1) connection regions.</summary>
        internal int[] region_ = new int[2];
        public dynamic region { get => region_; set => region_ = Arr<int>((object)value, 2); }
        public int this[int index] { get => region_[index]; set => region_[index] = value; }
        public zReturnCode Enable(bool enable) { enabled = enable; return zReturnCode.FE_OK; }
        public zReturnCode BoundingBox(out object box) => Geometry.Box(Geometry.RegionNodes(region_[0]).Concat(Geometry.RegionNodes(region_[1])), out box);
    }

    public class ConnectionProp : FemapEntity
    {
        internal override zDataType Kind => zDataType.FT_CONNECTION_PROP;
        public string title { get; set; } = "";
        public int type { get; set; }
        internal double[] vpval_ = new double[0];
        public dynamic vpval { get => vpval_; set => vpval_ = ArrAll<double>((object)value); }
    }

    public interface IContact
    {
        zReturnCode Get(int id);
        zReturnCode BoundingBox(out object box);
        zReturnCode GetContactList(out int count, out object kind, out object targetEID, out object param, out object teid);
        zReturnCode GetTitleIDList(bool useSet, int setID, int minID, out int count, out object ids, out object titles);
    }

    /// <summary>A connection region: its properties and the elements (or nodes) it is made of.</summary>
    public class ConnectionRegion : FemapEntity, IContact
    {
        internal override zDataType Kind => zDataType.FT_CONTACT;
        public string title { get; set; } = "";
        public dynamic type { get; set; } = 0;
        public int BoltDir { get; set; }
        public int BoltType { get; set; }
        public double FluidCharLength { get; set; }
        public double FluidDensity { get; set; }
        public double FluidExactIntegFact { get; set; }
        public int FluidXZSymmetry { get; set; }
        public int FluidYZSymmetry { get; set; }
        public double FluidZFree { get; set; }
        public bool FluidZFreeOn { get; set; }
        public int MassType { get; set; }
        public double offset { get; set; }
        public dynamic Output { get; set; } = 0;
        public int refCSys { get; set; }
        public int refNode { get; set; }
        public bool rigid { get; set; }
        public int RotorLoadSet { get; set; }
        public double RotorMatlDamp { get; set; }
        public double RotorOverallDamp { get; set; }
        public double RotorSpeed { get; set; }
        /// <summary>Kinds (7 node, 8 element) and entity ids of the region's members.</summary>
        internal int[] kinds = new int[0], entities = new int[0];

        internal bool Has(int kind, int id) => kinds.Where((k, i) => k == kind && entities[i] == id).Any();

        public zReturnCode GetContactList(out int count, out object kind, out object targetEID, out object param, out object teid)
        {
            count = entities.Length;
            kind = kinds.ToArray();
            targetEID = entities.ToArray();
            param = new int[count];
            teid = new int[count];
            return zReturnCode.FE_OK;
        }

        public zReturnCode BoundingBox(out object box) => Geometry.Box(Geometry.RegionNodes(ID), out box);
    }
}
