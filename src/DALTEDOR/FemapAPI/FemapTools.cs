/*
 * Runs model-wide Femap commands through the model object: file and model handling, toolbar setup,
 * mass measurement, node and element checks, and edits to elements and geometry. Most operations
 * turn an id list into a Femap set with ToSet and pass the set's ID to a Femap command. Any result
 * set is read back with ToArray. Several mesh and geometry commands regenerate the view
 * afterwards. The names of created toolbars are kept in a static list shared by all instances, so
 * RemovePreviousToolbars can delete them from any instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using femap;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.FEMInterface;
using DALTEDOR.FEMInterface.Enums;
using MeshType = ModelInterface.MeshType;

namespace DALTEDOR.FemapAPI
{
    /// <summary>
    /// Model wide Femap commands: files, toolbars, mass, checks of nodes and elements, and edits
    /// of elements and geometry.
    /// </summary>
    public class FemapTools : FemapBase
    {
        private readonly model _femap;
        /// <summary>
        /// Shared across every FemapTools instance. It holds each toolbar name at most once, in the
        /// order first created.
        /// </summary>
        private static readonly List<string> CreatedToolbars = new List<string>();

        public FemapTools(model femap, int version)
        {
            _femap = femap;
        }

        private Set ToSet(IEnumerable<int> ids)
        {
            // The ids are copied into an array because AddArray takes the count and the array
            // together; ids must not be null.
            var array = ids.ToArray();
            var set = _femap.feSet;
            set.AddArray(array.Length, array);
            return set;
        }

        private static int[] ToArray(Set set)
        {
            set.GetArray(out int count, out object ids);
            // Femap returns the ids as an untyped object. It is cast only when count is above
            // zero, so an empty set yields an empty array.
            return count > 0 ? (int[])ids : new int[0];
        }

        /// <summary>
        /// Adds every node and element of the model to the group.
        /// </summary>
        public bool MoveModelToGroup(int groupId)
        {
            try
            {
                var group = _femap.feGroup;
                // The group is loaded first, so the node and element sets are added to its
                // existing contents before Put writes it back.
                group.Get(groupId);
                foreach (var type in new[] { zDataType.FT_NODE, zDataType.FT_ELEM })
                {
                    var set = _femap.feSet;
                    // A fresh set for each type holds every entity of that type. SetAdd then adds
                    // those ids to the group under the same type.
                    set.AddAll(type);
                    group.SetAdd(type, set.ID);
                }
                // Only the final Put decides the result; the SetAdd calls are not checked.
                return group.Put(groupId) == zReturnCode.FE_OK;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
        }

        public string GetActiveModelPath()
        {
            try
            {
                _femap.feAppGetModel(out long modelId);
                _femap.feAppGetModelName(modelId, out string name);
                // A null name and any exception both come back as an empty string.
                return name ?? "";
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return "";
            }
        }

        public void NewModel() => _femap.feFileNew();

        /// <summary>
        /// Deletes the mesh and the geometry of the model.
        /// </summary>
        public void DeleteAll()
        {
            // The mesh is removed first, elements before the nodes they use, and then geometry
            // from solids down to points. Types with no entities are skipped, and the view is
            // regenerated once at the end.
            foreach (var type in new[] { zDataType.FT_ELEM, zDataType.FT_NODE, zDataType.FT_SOLID, zDataType.FT_SURFACE, zDataType.FT_CURVE, zDataType.FT_POINT })
            {
                var set = _femap.feSet;
                set.AddAll(type);
                if (set.Count() > 0)
                    _femap.feDelete(type, set.ID);
            }
            _femap.feViewRegenerate(0);
        }

        public void CreateCallBackEvent(bool register, int windowId, int messageId)
        {
            _femap.feAppRegisterMessageHandler(register, windowId, messageId);
        }

        public void CreateToolbar(string toolbarName, bool overrideExisting)
        {
            // The name is recorded only when Femap reports FE_OK and the name is not already
            // listed, so a toolbar created twice is deleted once.
            if (_femap.feAppToolbarCreate(toolbarName, overrideExisting) == zReturnCode.FE_OK && !CreatedToolbars.Contains(toolbarName))
                CreatedToolbars.Add(toolbarName);
        }

        /// <summary>
        /// Removes the toolbars created before through CreateToolbar.
        /// </summary>
        public void RemovePreviousToolbars()
        {
            foreach (var name in CreatedToolbars)
                _femap.feAppToolbarDelete(name);
            // Clearing after the loop makes a second call do nothing. Delete results are not
            // checked, so a name is dropped from the list even if Femap did not delete it.
            CreatedToolbars.Clear();
        }

        public void AddCommandToToolbar(string toolbarName, string commandName, string commandDescription, string argument, string bitmapPath)
        {
            // Passes an empty tool file name, while AddCustomCommandToToolbar takes that name from
            // the caller.
            _femap.feAppToolbarAddCommand(toolbarName, commandName, commandDescription, "", argument, bitmapPath);
        }

        public void AddCustomCommandToToolbar(string toolbarName, string commandName, string commandDescription, string toolFileName, string argument, string bitmapPath)
        {
            _femap.feAppToolbarAddCommand(toolbarName, commandName, commandDescription, toolFileName, argument, bitmapPath);
        }

        /// <summary>
        /// Copies a picture of the graphics window to the clipboard.
        /// </summary>
        public void SnapShot() => _femap.feFilePictureCopy();

        /// <summary>
        /// The ids of the given elements that fail any of the switched on distortion checks.
        /// </summary>
        public int[] CheckElementQuality(int[] elementIds, ElementQualityData data)
        {
            try
            {
                // The elements to check and the set of failures are two separately obtained sets.
                // Femap fills the second through its ID, and ToArray reads it back.
                var set = ToSet(elementIds);
                var failed = _femap.feSet;
                _femap.feCheckElemDistortion(set.ID, data.AspectRatioOn, data.AspectRatio, data.TaperOn, data.Taper,
                    data.AlternateTaperOn, data.AlternateTaper, data.InternalAngleOn, data.InternalAngle, data.SkewOn, data.Skew,
                    data.WarpingOn, data.Warping, data.NastranWarpingOn, data.NastranWarping, data.JacobianOn, data.Jacobian, failed.ID);
                return ToArray(failed);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return new int[0];
            }
        }

        private bool MeasureMass(Set elements, out double structMass, out double totalMass, out double area, out double[] cog)
        {
            // Only the area, structural mass, total mass and total centre of gravity outputs are
            // kept; the other outputs are discarded.
            var result = _femap.feMeasureMeshMassProp(elements.ID, 0, true, false, out _, out area, out _, out structMass,
                out _, out totalMass, out _, out _, out object totalCg, out _, out _);
            // If Femap does not hand back a double array, the centre of gravity falls back to the
            // origin rather than null.
            cog = totalCg as double[] ?? new double[3];
            return result == zReturnCode.FE_OK;
        }

        /// <summary>
        /// The structural mass of the elements whose property uses the material.
        /// </summary>
        public double CalculateMass(int materialId)
        {
            try
            {
                var set = _femap.feSet;
                // The rule selects elements by material. An empty selection returns 0 without
                // measuring, and a failed measurement also gives 0.
                set.AddRule(materialId, zGroupDefinitionType.FGD_ELEM_BYMATL);
                return set.Count() > 0 && MeasureMass(set, out var mass, out _, out _, out _) ? mass : 0;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return 0;
            }
        }

        public MassCog CalculateMassAndCog(int[] elementIDs)
        {
            try
            {
                if (!MeasureMass(ToSet(elementIDs), out var structMass, out var totalMass, out var area, out var cog))
                    return new MassCog(0, 0, 0, 0, new double[3]);
                // The third value is total mass minus structural mass; for example, a total of
                // 12.5 and a structural mass of 10 gives 2.5. A failed measurement gives all zeros
                // and an origin centre of gravity.
                return new MassCog(totalMass, structMass, totalMass - structMass, area, cog);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return new MassCog(0, 0, 0, 0, new double[3]);
            }
        }

        public double GetMassOfMassElements()
        {
            try
            {
                var set = _femap.feSet;
                // Selects elements by element type, here the lumped mass type. It returns their
                // total mass, not the structural mass that CalculateMass uses.
                set.AddRule((int)zElementType.FET_L_MASS, zGroupDefinitionType.FGD_ELEM_BYTYPE);
                return set.Count() > 0 && MeasureMass(set, out _, out var mass, out _, out _) ? mass : 0;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return 0;
            }
        }

        /// <summary>
        /// Opens Femap's color palette; the initial color comes back when it is cancelled.
        /// </summary>
        public int GetPalleteColor(int initialColor)
        {
            // Femap's chosen color is used only on FE_OK.
            return _femap.feAppColorPalette(initialColor, out int color) == zReturnCode.FE_OK ? color : initialColor;
        }

        public bool RemoveAllOutputs()
        {
            try
            {
                var set = _femap.feSet;
                set.AddAll(zDataType.FT_OUT_CASE);
                // Returns true at once when there are no output sets, so a model without results
                // counts as success.
                return set.Count() == 0 || _femap.feDelete(zDataType.FT_OUT_CASE, set.ID) == zReturnCode.FE_OK;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
        }

        /// <summary>
        /// The distance in model units within which two nodes count as coincident for
        /// IsCoinsidentNodesExist and MergeNodes.
        /// </summary>
        private const double CoincidenceTolerance = 0.0001;

        /// <summary>
        /// The ids among the given nodes that lie on another node within the tolerance; with merge,
        /// Femap also merges them.
        /// </summary>
        private int[] CheckCoincidentNodes(Set nodes, double tolerance, bool merge)
        {
            var coincident = _femap.feSet;
            // Femap writes the coincident node ids into the second set through its ID. With merge
            // set to true, the same call also merges them.
            _femap.feCheckCoincidentNode(nodes.ID, tolerance, merge, coincident.ID);
            return ToArray(coincident);
        }

        public bool IsCoinsidentNodesExist()
        {
            try
            {
                var set = _femap.feSet;
                set.AddAll(zDataType.FT_NODE);
                // Checks the whole model without merging; a single coincident node makes the
                // result true.
                return CheckCoincidentNodes(set, CoincidenceTolerance, false).Length > 0;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
        }

        public int[] GetCoinsidentNodes(int[] ids, double tolerance)
        {
            try
            {
                // Uses the caller's tolerance rather than CoincidenceTolerance, and never merges.
                return CheckCoincidentNodes(ToSet(ids), tolerance, false);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return new int[0];
            }
        }

        public void MergeNodes(int[] nodesIds)
        {
            // The returned ids are not needed here: the call is made for its merge, and then the
            // view is redrawn.
            CheckCoincidentNodes(ToSet(nodesIds), CoincidenceTolerance, true);
            _femap.feViewRegenerate(0);
        }

        public void MeshCurves(int[] curvesIds)
        {
            _femap.feMeshCurve(ToSet(curvesIds).ID, 0);
            _femap.feViewRegenerate(0);
        }

        public void ReflectCurves(List<int> curvesIds, double[] origin, double[] direction)
        {
            _femap.feGenerateReflect(zDataType.FT_CURVE, ToSet(curvesIds).ID, origin, direction, 0.0, false);
            _femap.feViewRegenerate(0);
        }

        public void EntityShow(List<int> elemIDs, bool autoscale)
        {
            var set = ToSet(elemIDs);
            // Shows the elements. With autoscale set, it also fits the active view to the same
            // set.
            _femap.feViewShow(zDataType.FT_ELEM, set.ID);
            if (autoscale)
            {
                _femap.feAppGetActiveView(out int viewId);
                _femap.feViewAutoscaleSet(viewId, zDataType.FT_ELEM, set.ID);
            }
        }

        /// <summary>
        /// The element's Y axis (its orientation vector made normal to the element axis) and Z
        /// axis (X cross Y), both of unit length.
        /// </summary>
        public bool GetBeamYzVector(int elemId, ref double[] yVector, ref double[] zVector)
        {
            try
            {
                var elem = _femap.feElem;
                if (elem.Get(elemId) != zReturnCode.FE_OK)
                    return false;
                var nodes = (int[])elem.vnode;
                // The beam axis runs from the element's first node to its second.
                var x = Subtract(NodeXyz(nodes[1]), NodeXyz(nodes[0]));
                // When an orientation node is set, the orientation vector runs from the first node
                // to it; otherwise the element's stored orientation vector is used.
                var orient = elem.orientID > 0 ? Subtract(NodeXyz(elem.orientID), NodeXyz(nodes[0])) : (double[])elem.vorient;
                Normalize(x);
                var dot = orient[0] * x[0] + orient[1] * x[1] + orient[2] * x[2];
                // The part of the orientation vector along the axis is subtracted, which leaves Y
                // normal to X. For example, X = (1,0,0) and orientation (1,1,0) give dot 1 and Y =
                // (0,1,0).
                var y = new[] { orient[0] - dot * x[0], orient[1] - dot * x[1], orient[2] - dot * x[2] };
                // Fails when the orientation vector is parallel to the axis, since Y then has zero
                // length.
                if (!Normalize(y))
                    return false;
                yVector = y;
                // Z is X cross Y. With X = (1,0,0) and Y = (0,1,0) this gives (0,0,1), and because
                // both are unit and perpendicular, Z is unit as well.
                zVector = new[] { x[1] * y[2] - x[2] * y[1], x[2] * y[0] - x[0] * y[2], x[0] * y[1] - x[1] * y[0] };
                return true;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
        }

        private double[] NodeXyz(int nodeId)
        {
            var node = _femap.feNode;
            node.Get(nodeId);
            return new[] { node.x, node.y, node.z };
        }

        private static double[] Subtract(double[] a, double[] b) => new[] { a[0] - b[0], a[1] - b[1], a[2] - b[2] };

        /// <summary>
        /// Scales the vector to unit length in place. Below a length of 1e-12 it is left unchanged
        /// and false is returned, so callers can reject a degenerate direction.
        /// </summary>
        private static bool Normalize(double[] v)
        {
            var length = Math.Sqrt(v[0] * v[0] + v[1] * v[1] + v[2] * v[2]);
            if (length < 1e-12)
                return false;
            for (var i = 0; i < 3; i++)
                v[i] /= length;
            return true;
        }

        public bool UpdateElementOrientation(int[] elementIds, double[] yVector)
        {
            try
            {
                // Passes the vector to Femap as the new orientation of every given element; the
                // result is true only on FE_OK.
                return _femap.feModifyOrient(ToSet(elementIds).ID, 0, yVector) == zReturnCode.FE_OK;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
        }

        /// <summary>
        /// Exchanges the end A and end B offsets of the element.
        /// </summary>
        public void SwapOffsets(int id)
        {
            var elem = _femap.feElem;
            if (elem.Get(id) != zReturnCode.FE_OK)
                return;
            var offsets = (double[])elem.voffset;
            // The six offset values are end A (first three) then end B. Moving the last three
            // ahead swaps the ends, so (1,2,3,4,5,6) becomes (4,5,6,1,2,3).
            var swapped = offsets.Skip(3).Take(3).Concat(offsets.Take(3)).ToArray();
            elem.voffset = swapped;
            elem.Put(id);
        }

        /// <summary>
        /// Sets the six end A and six end B degree of freedom releases of the element.
        /// </summary>
        public void ModifyElementRelease(int id, bool[] release1, bool[] release2)
        {
            var elem = _femap.feElem;
            if (elem.Get(id) != zReturnCode.FE_OK)
                return;
            // release1 supplies the end A flags and release2 the end B flags, in that order.
            elem.vrelease = release1.Concat(release2).ToArray();
            elem.Put(id);
        }

        public FemEntityType ConvertEnToEntityEnum(MeshType type)
        {
            // Every mesh type other than Node maps to Element.
            return type == MeshType.Node ? FemEntityType.Node : FemEntityType.Element;
        }
    }
}
