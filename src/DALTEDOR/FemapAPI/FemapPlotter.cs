/*
 * Draws result and model data in the active Femap view. Each plot first writes its values as
 * output vectors, through the entity writer or the result processor. DisplayOnly then fills the
 * working group with the plotted entities and activates it, and Show points the view at the output
 * set and vectors and sets the contour format and deformation. The load and constraint previews
 * set Femap's active set ids first. ShowWithOriginals writes saved view options back into the view
 * before the preview's own changes. CaptureGraphicWindow briefly whitens the background, saves a
 * picture to a temporary file and restores the view afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using femap;
using Entity.Plots;
using FemapAPI2020;
using ModelInterface;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.FEMInterface;
using DALTEDOR.FEMInterface.Enums;

namespace DALTEDOR.FemapAPI
{
    /// <summary>
    /// Draws results and model data in the active Femap view: writes the plotted values as output
    /// vectors, points the view at them and shows only the plotted entities (through the working
    /// group).
    /// </summary>
    public class FemapPlotter : FemapBase
    {
        /// <summary>
        /// The private helpers always make their group changes and view updates through these
        /// fields. This holds even in public methods that also take a writer or a view manager as
        /// an argument.
        /// </summary>
        private readonly FemapEntityWriter _entityWriter;
        private readonly FemapViewManager _viewManager;
        private readonly FemapManager _femapManager;
        private readonly IFemapResultProcessor _resultProcessor;

        public FemapPlotter(FemapEntityWriter entityWriter, FemapViewManager viewManager, int version, bool embed, FemapManager femapManager, IFemapResultProcessor resultProcessor)
        {
            _entityWriter = entityWriter;
            _viewManager = viewManager;
            _femapManager = femapManager;
            _resultProcessor = resultProcessor;
        }

        /// <summary>
        /// The application object is read from the manager on each use rather than being kept in a
        /// field.
        /// </summary>
        private model Femap => _femapManager.FemapApp;

        /// <summary>
        /// Leaves only the given entities in the working group and shows that group.
        /// </summary>
        private void DisplayOnly(FemEntityType type, ICollection<int> ids)
        {
            // With null or no ids, the working group and the active group stay as they were, so
            // the previous display remains.
            if (ids == null || ids.Count == 0)
                return;
            // The group is filled before it is activated, so the view shows its new contents.
            _entityWriter.AddEntitiesToGroup(type, ids.ToArray(), true);
            _viewManager.ActivateGroup(_femapManager.GetWorkingGroupId());
        }

        /// <summary>
        /// Points the active view at the output set and vectors (-1 keeps a vector as it is) and
        /// draws it in the given format.
        /// </summary>
        private bool Show(int outputSetId, int contourId, int deformId, zContourFormat format, bool bringToFront, int additionalId = -1, int thirdId = -1)
        {
            // The vector ids go to the result processor before the view update, so the redraw
            // already uses them.
            _resultProcessor.SetViewVectorIds(_viewManager.GetActiveViewId(), deformId, contourId, additionalId, thirdId);
            var result = _viewManager.UpdateView(v =>
            {
                v.OutputSet = outputSetId;
                v.Contour = format;
                // Only a positive deformation id turns deformation on. For example, 0 or -1 draws
                // the model undeformed, although -1 still leaves the view's deformation vector
                // unchanged.
                v.Deformed = deformId > 0 ? zDeformedFormat.FDF_DEFORMED : zDeformedFormat.FDF_NONE;
            });
            // Bringing the window to the top does not affect the result, which is that of the view
            // update alone.
            if (bringToFront)
                _viewManager.BringToTop(true);
            return result;
        }

        /// <summary>
        /// Six contour plot types map to a plain contour and the two beam member diagram types map
        /// to a beam diagram. Every other plot type falls to a criteria plot.
        /// </summary>
        private static zContourFormat ContourFormat(PlotType plotType)
        {
            switch (plotType)
            {
                case PlotType.Contour:
                case PlotType.ContourCheck:
                case PlotType.FatigueContour:
                case PlotType.OutputVectorContour:
                case PlotType.WeldContour:
                case PlotType.RainflowSummationContour:
                    return zContourFormat.FCF_CONTOUR;
                case PlotType.BeamMemberDiagram:
                case PlotType.CheckBeamMemberDiagram:
                    return zContourFormat.FCF_BEAM_DIAGRAM;
                default:
                    return zContourFormat.FCF_CRITERIA;
            }
        }

        /// <summary>
        /// The plot type arrives as an int and is cast to PlotType. The additional vector is used
        /// only for double-sided plots; otherwise 0 is passed.
        /// </summary>
        public void DisplayPlot(int plotType, int outputSetId, int outputVectorId, int deformVectorId, int[] nodeIDs, int[] elementIDs, FemapEntityWriter entityWriter, bool doubleSided, int additionalVectorId, int beamVectorId, bool bringToFront)
        {
            // Elements take precedence over nodes. For example, elements {5, 6} with nodes {1}
            // shows only elements 5 and 6. No elements shows the nodes, and neither leaves the
            // display unchanged.
            if (elementIDs != null && elementIDs.Length > 0)
                DisplayOnly(FemEntityType.Element, elementIDs);
            else
                DisplayOnly(FemEntityType.Node, nodeIDs);
            Show(outputSetId, outputVectorId, deformVectorId, ContourFormat((PlotType)plotType), bringToFront,
                doubleSided ? additionalVectorId : 0, beamVectorId);
        }

        public bool PlotNodalResult(string title, string outputSetTitle, ref int outputSetId, int outputVectorId, int deformVectorId, ForceDirection forceDirection,
            int[] nodeIDs, int[] elemIDs, double[] values, double[] valueX, double[] valueY, double[] valueZ, PlotType plotType,
            FemapViewManager viewManager, FemapEntityWriter entityWriter, bool bringToFront)
        {
            try
            {
                // The output set id is passed by reference, so an id the writer assigns comes back
                // to the caller. If the writer fails, the method returns false before the display
                // is touched.
                if (!entityWriter.SetNodalOutputVector(ref outputSetId, outputSetTitle, outputVectorId, title, nodeIDs, values, forceDirection, valueX, valueY, valueZ))
                    return false;
                // The display is restricted to the given elements, not to the nodes that carry the
                // values.
                DisplayOnly(FemEntityType.Element, elemIDs);
                return Show(outputSetId, outputVectorId, deformVectorId, ContourFormat(plotType), bringToFront);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
        }

        public bool PlotElementalCriteria(string outputSetTitle, ref int outputSetId, int outputVectorId, int deformationId, string vectorTitle,
            int[] ids, double[] values, int[] displayElemIDs, bool bringToFront, bool isBeamDiagramType)
        {
            try
            {
                // When writing the vector fails, the method returns false and nothing in the view
                // changes.
                if (!_entityWriter.SetOutputVector(ref outputSetId, outputSetTitle, outputVectorId, vectorTitle, ids, values, true))
                    return false;
                DisplayOnly(FemEntityType.Element, displayElemIDs);
                return Show(outputSetId, outputVectorId, deformationId, isBeamDiagramType ? zContourFormat.FCF_BEAM_DIAGRAM : zContourFormat.FCF_CRITERIA, bringToFront);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
        }

        /// <summary>
        /// Plots the data as vector 1 of the working output set, titled by the data.
        /// </summary>
        public bool PlotElementalCriteria(IPlotCriteriaData data, bool bringToFront)
        {
            // The working output set id is copied into a local only because the call needs a ref
            // argument. Any id the writer hands back is not passed on to the caller.
            var outputSetId = _femapManager.GetWorkingOutputSetId();
            // The data is written as vector 1 with deformation 0, so it is drawn undeformed in
            // criteria format.
            return PlotElementalCriteria(data.Title, ref outputSetId, 1, 0, data.SubTitle, data.Ids, data.Values, data.DisplayIds, bringToFront, false);
        }

        /// <summary>
        /// Each value is the group index of its element, drawn as a criteria plot of those elements.
        /// </summary>
        public bool PlotElementGroups(string outputSetTitle, ref int outputSetId, int outputVectorId, string vectorTitle, int[] ids, double[] values, bool bringToFront)
        {
            // The same ids serve both as the value ids and as the elements to display, and
            // deformation 0 leaves the plot undeformed.
            return PlotElementalCriteria(outputSetTitle, ref outputSetId, outputVectorId, 0, vectorTitle, ids, values, ids, bringToFront, false);
        }

        /// <summary>
        /// Uses the view manager passed in, not the field. Labels are switched with 1 or 0.
        /// </summary>
        public void PlotBeamBarRelease(FemapViewManager viewManager, bool showLabels, bool show)
        {
            viewManager.UpdateView(v =>
            {
                v.set_Draw(zViewOptions.FVI_ELEMENT_RELEASES, show);
                v.set_Label(zViewOptions.FVI_ELEMENT_RELEASES, showLabels ? 1 : 0);
            });
        }

        /// <summary>
        /// Writes the beam, plate and solid contour vectors named by the contour data into the
        /// output set (a new one when the id is below 1) and contours the first kind present.
        /// </summary>
        public bool PlotElementalContour(ref int outputSetId, ContourPlotData contourData, string outputVectorTitle, int[] beamIds, double[][] beamValues,
            int[] planeIDs, double[][] planeValues, int[][] planePointIDs, double[][] planePointValues,
            int[] solidIDs, double[] solidValues, int[][] solidPointIDs, double[][] solidPointValues, FemapEntityWriter entityWriter)
        {
            try
            {
                // A new output set is created only when the id is below 1, so 0 or -1 gets a fresh
                // set id through the ref argument. A failed creation returns false.
                if (outputSetId < 1 && !entityWriter.PutOutputSet(outputVectorTitle, ref outputSetId))
                    return false;

                var hasBeams = beamIds != null && beamIds.Length > 0;
                var hasPlanes = planeIDs != null && planeIDs.Length > 0;
                var hasSolids = solidIDs != null && solidIDs.Length > 0;
                // Each kind present is written independently, so a mix of beams, plates and solids
                // produces vectors for all of them.
                if (hasBeams)
                    _resultProcessor.CreateBeamVector(outputSetId, contourData.BeamEndA, contourData.BeamEndB, outputVectorTitle, beamIds, beamValues);
                if (hasPlanes)
                    _resultProcessor.CreatePlateVectors(outputSetId, contourData, outputVectorTitle, planeIDs, planeValues, planePointIDs, planePointValues);
                if (hasSolids)
                    _resultProcessor.CreateSolidVectors(outputSetId, contourData, outputVectorTitle, solidIDs, solidValues, solidPointIDs, solidPointValues);

                // Null arrays count as empty. When no element of any kind is given, nothing is
                // displayed and false is returned.
                var elements = (beamIds ?? new int[0]).Concat(planeIDs ?? new int[0]).Concat(solidIDs ?? new int[0]).ToArray();
                if (elements.Length == 0)
                    return false;
                DisplayOnly(FemEntityType.Element, elements);

                // Plates win the contour slot, then solids, then beam end A. With beams and
                // plates, the contour is the plate top, the additional vector the plate bottom and
                // the third vector beam end A. With beams only, the contour is end A and both
                // other slots are -1. The window is never brought to the front here.
                var contourId = hasPlanes ? contourData.PlateTopId : hasSolids ? contourData.SolidId : contourData.BeamEndA;
                return Show(outputSetId, contourId, contourData.DeformationVectorId, zContourFormat.FCF_CONTOUR, false,
                    hasPlanes ? contourData.PlateBottomId : -1, hasBeams && contourId != contourData.BeamEndA ? contourData.BeamEndA : -1);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
        }

        public bool PlotElementalContour(ref int outputSetId, ContourPlotData contourData, string outputVectorTitle, int[] beamIds, double[][] beamValues, FemapEntityWriter entityWriter)
        {
            // Passing null for the plate and solid data leaves only beams, so the contour is beam
            // end A and the other two vectors stay -1.
            return PlotElementalContour(ref outputSetId, contourData, outputVectorTitle, beamIds, beamValues, null, null, null, null, null, null, null, null, entityWriter);
        }

        /// <summary>
        /// Writes the original option arrays (entries of -1 left out) and the given changes into the
        /// active view.
        /// </summary>
        private bool ShowWithOriginals(int[] originalColorMode, int[] originalColor, int[] originalLabel, int[] originalDraw, Action<femap.View> change)
        {
            return _viewManager.UpdateView(v =>
            {
                // Every option index up to FemapView.OptionsCount is visited. Null arrays, entries
                // past an array's end and entries of -1 leave that setting alone, and any nonzero
                // draw entry means draw.
                for (var i = 0; i < FemapView.OptionsCount; i++)
                {
                    var option = (zViewOptions)i;
                    if (originalColorMode != null && i < originalColorMode.Length && originalColorMode[i] != -1) v.set_ColorMode(option, originalColorMode[i]);
                    if (originalColor != null && i < originalColor.Length && originalColor[i] != -1) v.set_color(option, (zColor)originalColor[i]);
                    if (originalLabel != null && i < originalLabel.Length && originalLabel[i] != -1) v.set_Label(option, originalLabel[i]);
                    if (originalDraw != null && i < originalDraw.Length && originalDraw[i] != -1) v.set_Draw(option, originalDraw[i] != 0);
                }
                // The change runs after the originals are written, so it wins for the options it
                // touches. For example, a saved draw flag of 0 for loads still ends up true in
                // PlotILoad.
                change(v);
            });
        }

        /// <summary>
        /// Shows the load set and the constraint set on the elements.
        /// </summary>
        public bool PlotILoad(int femLoadId, int constraintId, int[] elementIds, int[] originalColorMode, int[] originalColor, int[] originalLabel, int[] originalDraw)
        {
            try
            {
                // The active load and constraint set ids are set before the view update, so the
                // redraw shows these sets.
                Femap.set_Info_ActiveID(zDataType.FT_LOAD_DIR, femLoadId);
                Femap.set_Info_ActiveID(zDataType.FT_BC_DIR, constraintId);
                DisplayOnly(FemEntityType.Element, elementIds);
                return ShowWithOriginals(originalColorMode, originalColor, originalLabel, originalDraw, v =>
                {
                    // Turning contouring off keeps a result contour from covering the load and
                    // constraint symbols.
                    v.Contour = zContourFormat.FCF_NONE;
                    v.set_Draw(zViewOptions.FVI_LOAD, true);
                    v.set_Draw(zViewOptions.FVI_CONSTRAINT, true);
                });
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
        }

        public bool PreviewFemapLoad(int femLoadId, int[] elementIds, int[] originalColorMode, int[] originalColor, bool showLoadValues)
        {
            try
            {
                Femap.set_Info_ActiveID(zDataType.FT_LOAD_DIR, femLoadId);
                DisplayOnly(FemEntityType.Element, elementIds);
                // Only the color modes and colors are written back. The label and draw settings of
                // other options keep their current state.
                return ShowWithOriginals(originalColorMode, originalColor, null, null, v =>
                {
                    v.Contour = zContourFormat.FCF_NONE;
                    v.set_Draw(zViewOptions.FVI_LOAD, true);
                    v.set_Label(zViewOptions.FVI_LOAD, showLoadValues ? 1 : 0);
                });
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
        }

        /// <summary>
        /// Shows the constraint set on the given entities (nodes, or elements when the flag is set),
        /// labelled by the constrained degrees of freedom when asked.
        /// </summary>
        public bool PreviewConstraint(int constraintId, int[] ids, bool idsAreElements, int[] originalColorMode, int[] originalColor, bool showDof)
        {
            try
            {
                Femap.set_Info_ActiveID(zDataType.FT_BC_DIR, constraintId);
                // The flag decides whether the ids are treated as elements or as nodes, both for
                // the group and for what is drawn.
                DisplayOnly(idsAreElements ? FemEntityType.Element : FemEntityType.Node, ids);
                return ShowWithOriginals(originalColorMode, originalColor, null, null, v =>
                {
                    v.Contour = zContourFormat.FCF_NONE;
                    v.set_Draw(zViewOptions.FVI_CONSTRAINT, true);
                    v.set_Label(zViewOptions.FVI_CONSTRAINT, showDof ? 1 : 0);
                });
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
        }

        /// <summary>
        /// Highlight marks the entities in the model as drawn (only the display ids, when given);
        /// any other method draws only the entities, with their related entities when asked.
        /// </summary>
        public bool PreviewEntities(MeshType meshType, ICollection<int> ids, DisplayMethod displayMethod, bool showEntityId, ICollection<int> displayIds, bool addRelatedEntities, bool popupFemApp)
        {
            try
            {
                // Any mesh type other than Node is handled as elements.
                var type = meshType == MeshType.Node ? FemEntityType.Node : FemEntityType.Element;
                var option = meshType == MeshType.Node ? zViewOptions.FVI_NODE : zViewOptions.FVI_ELEMENT;
                if (displayMethod == DisplayMethod.Highlight)
                {
                    DisplayOnly(type, displayIds);
                    var set = Femap.feSet;
                    // A null ids collection throws here, and the catch makes the method return
                    // false.
                    set.AddArray(ids.Count, ids.ToArray());
                    // The entity type is cast straight to Femap's data type, so the numbers of the
                    // two enums must agree for the right entities to be marked.
                    Femap.feViewShow((zDataType)type, set.ID);
                }
                else
                {
                    DisplayOnly(type, ids);
                    // Related entities are added to the working group only for elements, after the
                    // group has been filled with the ids.
                    if (addRelatedEntities && type == FemEntityType.Element)
                        _entityWriter.GroupAddRelatedEntities(_femapManager.GetWorkingGroupId(), ids.ToArray());
                }

                var result = _viewManager.UpdateView(v =>
                {
                    v.Contour = zContourFormat.FCF_NONE;
                    v.set_Draw(option, true);
                    v.set_Label(option, showEntityId ? 1 : 0);
                });
                if (popupFemApp)
                    _viewManager.BringToTop(true);
                return result;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
        }

        /// <summary>
        /// Sets the contour legend to the given levels: indexLevel holds the level numbers and
        /// values the value of each, in the contour level mode given.
        /// </summary>
        public void SetLegendLimits(int mode, int[] indexLevel, double[] values, int numberOfLevels, int precision, bool showRed, FemapViewManager viewManager)
        {
            // Uses the view manager passed in. The level numbers and their values are written
            // unchanged into the view's user contour levels.
            viewManager.UpdateView(v =>
            {
                v.ContourLevelMode = mode;
                v.ContourLevels = numberOfLevels;
                v.ContourLegendDigits = precision;
                v.vUserContourLevel = indexLevel;
                v.vUserContourValue = values;
                v.ContourMaxRed = showRed;
            });
        }

        /// <summary>
        /// A picture of the graphics window, on a white background when asked.
        /// </summary>
        public Bitmap CaptureGraphicWindow(bool whiteBackground)
        {
            // A new GUID name keeps captures from overwriting each other's files. The file is
            // removed in the finally block.
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".bmp");
            var viewId = 0;
            var view = _viewManager.GetView(ref viewId);
            // The current background is saved before any change so that the finally block can
            // restore it.
            var background = view.WindowBackColor;
            try
            {
                if (whiteBackground)
                    _viewManager.UpdateView(v => v.WindowBackColor = zColor.FCL_WHITE);
                // When Femap cannot save the picture, null is returned, and the finally block
                // still restores the background and deletes any file.
                if (Femap.feFilePictureSave(false, 0, path) != zReturnCode.FE_OK)
                    return null;
                // Copying into a second Bitmap lets the first one, which keeps the file open, be
                // disposed. Without the copy, the File.Delete below could not remove the file.
                using (var file = new Bitmap(path))
                    return new Bitmap(file);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return null;
            }
            finally
            {
                // This restores the original background whether the capture succeeded, failed or
                // threw.
                if (whiteBackground)
                    _viewManager.UpdateView(v => v.WindowBackColor = background);
                if (File.Exists(path))
                    File.Delete(path);
            }
        }
    }
}
