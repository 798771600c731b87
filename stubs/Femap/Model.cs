// Stand-in for the Femap host: the model interface (femap.model) as the project's code calls it, and
// the class that is created for the ProgId "femap.model". Every instance works on one shared session.
using System;
using System.Runtime.InteropServices;

namespace femap
{
    /// <summary>
    /// Declares the members of femap.model that the project's code calls, together with the
    /// COM-visible modelClass registered under that ProgId. Entity members such as feNode are
    /// read-only properties. The Info_ values that take an entity type, axis or index appear as
    /// get_ and set_ methods, the form COM interop gives properties that take arguments.
    /// </summary>
    public interface model
    {
        double Info_GeometryScale { get; }
        bool Info_ModelNeedBox { get; }
        int Info_Version { get; }
        bool Pref_AnalysisMonAutoLoad { get; set; }
        int Pref_FastOutputDelete { get; set; }

        AnalysisMgr feAnalysisMgr { get; }
        AnalysisMgr feAnalysisSet { get; }
        AnalysisStudy feAnalysisStudy { get; }
        BCDefinition feBCDefinition { get; }
        object feBCEqn { get; }
        BCGeom feBCGeom { get; }
        BCNode feBCNode { get; }
        BCSet feBCSet { get; }
        BeamCalculator feBeamCalculator { get; }
        CSys feCSys { get; }
        Connection feConnection { get; }
        ConnectionProp feConnectionProp { get; }
        ConnectionRegion feConnectionRegion { get; }
        ConnectionRegion feContact { get; }
        Curve feCurve { get; }
        object feDataSurf { get; }
        Elem feElem { get; }
        GFXArrow feGFXArrow { get; }
        GFXQuad4 feGFXQuad4 { get; }
        globalply feGlobalPly { get; }
        Group feGroup { get; }
        layer feLayer { get; }
        Layup feLayup { get; }
        LoadDefinition feLoadDefinition { get; }
        LoadMesh feLoadMesh { get; }
        LoadSet feLoadSet { get; }
        Matl feMatl { get; }
        Node feNode { get; }
        Output feOutput { get; }
        OutputSet feOutputSet { get; }
        Point fePoint { get; }
        Prop feProp { get; }
        Results feResults { get; }
        Set feSet { get; }
        Solid feSolid { get; }
        Surface feSurface { get; }
        Text feText { get; }
        TrackData feTrackData { get; }
        object feVar { get; }
        View feView { get; }

        zReturnCode feAppCountModels(out int numModels);
        zReturnCode feAppGetActiveView(out int viewID);
        zReturnCode feAppGetModel(out long modelID);
        zReturnCode feAppSetModel(long modelID);
        int feAppLock();
        int feAppUnlock();
        zReturnCode feAppLockDraw();
        zReturnCode feAppUnlockDraw();
        zReturnCode feAppManageGraphicsTabs(bool show);
        zReturnCode feAppManagePanes(string paneTitle, int action);
        zReturnCode feAppManageStatusBar(bool show);
        zReturnCode feAppManageToolbars(string toolbarTitle, bool show);
        zReturnCode feAppMessage(zMessageColor color, string message);
        zReturnCode feAppMessage(zMessageType color, string message);
        zReturnCode feAppRegisterAddInPane(bool register, int hWnd, int hWndMessage, bool canClose, bool startHidden, int location, int neighbour);
        zReturnCode feAppStatusRedraw();
        int feAppVersion();
        zReturnCode feAppVisible(bool visible);
        zReturnCode feWindowMaximize(int windowID);

        zReturnCode feFileNew();
        zReturnCode feFileOpen(bool showDialog, string fileName);
        zReturnCode feFileSave(bool showDialog);
        zReturnCode feFileSaveAs(bool showDialog, string fileName);
        zReturnCode feFileClose(bool showDialog);

        zReturnCode feDelete(zDataType entityType, int entitySet);
        zReturnCode feDeleteOutputV2(int setID, int vectorSet);
        zReturnCode feEntityVisibility(zVisibilityType visType, int entitySet, bool visible, bool setOthers);
        zReturnCode feViewRegenerate(int viewID);
        zReturnCode feViewAutoscaleSet(int viewID, zDataType entityType, int setID);
        zReturnCode feWindowSize(int windowID, int width, int height);
        zReturnCode feCheckSumForces(bool useNodes, bool useElems, bool useGroup, int groupNodeSet, int elemSet, object origin, int csys, out object sums);
        zReturnCode feLoadCombine(int fromSetID, int toSetID, double scale);
        zReturnCode feModifyElemPropID(int elemSet, int propID);
        zReturnCode feModifyElemReverse(int elemSet, int mode, object direction);

        zReturnCode feGFXDelete(bool all, int id);
        zReturnCode feGFXLoad(int id, int numNodes, object coords, int numEntities, object indexes, zColor color1, zColor color2, zGFXPointSymbol symbol);
        zReturnCode feGFXReset();
        zReturnCode feGFXSelect(int id, bool select, bool redraw);

        zReturnCode feTextMultiPut(bool parallel, bool drawBorder, bool drawPointer, int horzJust, int vertJust, int viewID, int layer, int font, zColor backColor, zColor borderColor, zColor textColor, int numTexts, object position, object pointer, object texts);
        zReturnCode feTextPut(int textID, bool parallel, bool drawBorder, bool drawPointer, int horzJust, int vertJust, int viewID, int layer, int font, zColor backColor, zColor borderColor, zColor textColor, object position, object pointer, string text);

        zReturnCode feBoundaryFromCurves(int curveSet);
        zReturnCode feCircleCenterPoints(object center, object point1, object point2, bool centerOnly);
        zReturnCode feLinePointIDs(int point1, int point2, bool construction);
        zReturnCode feLinePoints(bool construction, object point1, object point2, bool extend);
        zReturnCode feMeshAttrSurface(int surfaceSet, int propID, double angle);
        zReturnCode feMeshSizeCurve(int curveSet, int approach, double size, int minElem, int maxElem, int spacing, int bias, int ratio, double param, int nodes, bool custom);
        zReturnCode feMeshSizeSurface(int surfaceSet, bool replace, double size, int minElem, double angle, int maxElem, double growth, double aspect, bool quick, double tol1, double tol2, bool flag);
        zReturnCode feMeshSurfaceByAttributes(int surfaceSet);
        zReturnCode feSolidPrimitive(int primType, int shape, bool positive, object origin, object values, string title);
        zReturnCode feSolidStitch(int surfaceSet, double tolerance);
        zReturnCode feSurfaceConvert(int boundarySet, bool deleteOriginal);
        zReturnCode feSurfaceCorners(bool planar, object corner1, object corner2, object corner3, object corner4);
        zReturnCode feSurfaceCornersMultiple(int count, object types, object corner1, object corner2, object corner3, object corner4);
        zReturnCode feSurfaceExtrude(int curveSet, double length, object direction);
        zReturnCode feSurfaceNonManifoldAdd3(int surfaceSet, double tolerance, bool check);

        zReturnCode feAppGetModelName(long modelID, out string name);
        zReturnCode feAppRegisterMessageHandler(bool register, int hWnd, int messageID);
        zReturnCode feAppToolbarCreate(string toolbarName, bool replace);
        zReturnCode feAppToolbarDelete(string toolbarName);
        zReturnCode feAppToolbarAddCommand(string toolbarName, string commandName, string description, string programFile, string argument, string bitmapFile);
        zReturnCode feAppColorPalette(int initialColor, out int color);
        zReturnCode feFilePictureCopy();
        zReturnCode feCheckElemDistortion(int elemSet, bool aspectOn, double aspect, bool taperOn, double taper, bool altTaperOn, double altTaper, bool angleOn, double angle, bool skewOn, double skew, bool warpOn, double warp, bool nastranWarpOn, double nastranWarp, bool jacobianOn, double jacobian, int failedSet);
        zReturnCode feMeasureMeshMassProp(int elemSet, int csys, bool sumOnly, bool useBodyCG, out double length, out double area, out double volume, out double structMass, out double nonstructMass, out double totalMass, out object structCG, out object nonstructCG, out object totalCG, out object inertia, out object inertiaCG);
        zReturnCode feCheckCoincidentNode(int nodeSet, double tolerance, bool merge, int coincidentSet);
        zReturnCode feGenerateReflect(zDataType entityType, int entitySet, object origin, object normal, double offset, bool trap);
        zReturnCode feMeshCurve(int curveSet, int propID);
        zReturnCode feModifyOrient(int elemSet, int mode, object vector);
        zReturnCode feViewShow(zDataType entityType, int entitySet);

        AnalysisCase feAnalysisCase { get; }
        SortSet feSort { get; }
        zReturnCode feCoordPick(string title, out object xyz);
        zReturnCode feVectorPick(string title, bool allowLength, out double length, out object basePoint, out object direction);

        zReturnCode feFilePictureSave(bool showDialog, int mode, string fileName);
        int get_Info_ActiveID(zDataType entityType);
        void set_Info_ActiveID(zDataType entityType, int id);
        int get_Info_Count(zDataType entityType);
        int get_Info_MinID(zDataType entityType);
        int get_Info_MaxID(zDataType entityType);
        int get_Info_NextID(zDataType entityType);
        double get_Info_ModelSizeX(int index);
        double get_Info_ModelSizeY(int index);
        double get_Info_ModelSizeZ(int index);
        void set_Info_WorkplaneOrigin(int index, double value);
        void set_Info_WorkplaneX(int index, double value);
        void set_Info_WorkplaneY(int index, double value);
        void set_Info_WorkplaneZ(int index, double value);
    }

    [ComVisible(true), ProgId("femap.model"), Guid("B7C6F1A2-5D3E-4C8B-9A71-0F2E6D4C3B10"), ClassInterface(ClassInterfaceType.None)]
    public partial class modelClass : model
    {
    }
}
