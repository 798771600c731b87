/*
 * Reads and changes Femap views through the model object. Most setters go through UpdateView,
 * which loads a view (the active one by default), runs a change on it, applies the legend shrink
 * setting, writes the view back and regenerates the display. Apply turns a stored FemapView into
 * view settings. ImportView and ImportViewLocation build a FemapView from the active view.
 * BringToTop moves the Femap main window through the Win32 SetWindowPos call unless Femap is
 * embedded.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using femap;
using FemapAPI2020;
using ModelInterface;
using ModelInterface.View;
using DALTEDOR.ApplicationLevel;
using FemColor = DALTEDOR.FEMInterface.Enums.FemColor;

namespace DALTEDOR.FemapAPI
{
    /// <summary>
    /// Works on Femap's views: the active view's options, camera, group and legend, and the saving
    /// and applying of FemapView objects.
    /// </summary>
    public class FemapViewManager : FemapBase
    {
        private readonly model _femap;
        private readonly FemapManager _femapManager;
        /// <summary>
        /// When true, BringToTop does nothing and returns false.
        /// </summary>
        private readonly bool _embed;

        public FemapViewManager(model femap, FemapManager femapManager, IFemapResultProcessor resultProcessor, bool embed, int version)
        {
            _femap = femap;
            _femapManager = femapManager;
            _embed = embed;
        }

        /// <summary>
        /// When set, every view written by this manager draws its contour legend at 90 percent.
        /// </summary>
        public bool ShrinkLegendTo90Percent { get; set; }

        public int GetActiveViewId()
        {
            _femap.feAppGetActiveView(out int viewId);
            return viewId;
        }

        /// <summary>
        /// Loads a view; an id of 0 or less means the active view.
        /// </summary>
        internal femap.View GetView(ref int viewId)
        {
            // viewId is passed by ref so callers learn which view was loaded when they asked for
            // the active one; UpdateView relies on this to Put the view back under its real id.
            if (viewId <= 0)
                viewId = GetActiveViewId();
            var view = _femap.feView;
            view.Get(viewId);
            return view;
        }

        /// <summary>
        /// Changes the active view through the action, stores it and redraws.
        /// </summary>
        internal bool UpdateView(Action<femap.View> change, int viewId = 0)
        {
            try
            {
                var view = GetView(ref viewId);
                // The change runs first, so the legend shrink below always overrides anything the
                // action set.
                change(view);
                // Every write resets the shrink, so switching the flag off returns the legend to
                // 100 percent on the next update.
                view.ContourLegendShrinkPct = ShrinkLegendTo90Percent ? 90 : 100;
                var result = view.Put(viewId) == zReturnCode.FE_OK;
                // The display is regenerated even when Put fails; the return value reports only
                // the Put result.
                Refresh();
                return result;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
        }

        public void Refresh()
        {
            try
            {
                _femap.feViewRegenerate(0);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }
        }

        public bool ActivateGroup(int groupId) => UpdateView(v => v.Group = groupId);

        public void AutoScaleGroup(int[] elementIds)
        {
            try
            {
                var set = _femap.feSet;
                set.AddArray(elementIds.Length, elementIds);
                // This goes straight to Femap rather than through UpdateView, so the legend shrink
                // is not reapplied here.
                _femap.feViewAutoscaleSet(GetActiveViewId(), zDataType.FT_ELEM, set.ID);
                Refresh();
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }
        }

        public void SetNoContour(int elementColor)
        {
            UpdateView(v =>
            {
                // Contours and the deformed display are both switched off, and the element color
                // mode is taken from the caller's value.
                v.Contour = zContourFormat.FCF_NONE;
                v.Deformed = zDeformedFormat.FDF_NONE;
                v.set_ColorMode(zViewOptions.FVI_ELEMENT, elementColor);
            });
        }

        /// <summary>
        /// Turns the active view to look down the Z axis onto the XY plane.
        /// </summary>
        public void SetWorkPlaneXy()
        {
            UpdateView(v =>
            {
                // The indexer holds the view's three rotation angles, the same values GetLocation
                // reads; setting all three to zero gives the XY view.
                for (var i = 0; i < 3; i++)
                    v[i] = 0;
            });
        }

        public void SetPlotLimits(byte limitType, double minimum, double maximum, bool absolute)
        {
            UpdateView(v =>
            {
                v.CriteriaLimits = limitType;
                v.CriteriaMin = minimum;
                v.CriteriaMax = maximum;
                v.CriteriaAbsolute = absolute;
            });
        }

        public void SetDataConversion(bool noAveraging, byte conversion, bool useElementCorner)
        {
            UpdateView(v =>
            {
                v.ContourElemUnaveraged = noAveraging;
                v.ContourDataConv = conversion;
                v.ContourUseCorner = useElementCorner;
            });
        }

        public bool DisplayLegend(bool show) => UpdateView(v => v.set_Draw(zViewOptions.FVI_CONTOUR_LEGEND, show));

        public void DisplayPostTitle(bool show) => UpdateView(v => v.set_Draw(zViewOptions.FVI_POST_TITLES, show));

        public void DisplayShading(bool show) => UpdateView(v => v.set_Draw(zViewOptions.FVI_SHADING, show));

        public void ShowFilledEdges(bool show) => UpdateView(v => v.set_Draw(zViewOptions.FVI_FILLED_EDGES, show));

        public void ShowThickness(bool show) => UpdateView(v => v.set_Draw(zViewOptions.FVI_THICKNESS, show));

        public void ShowNodes(bool show) => UpdateView(v => v.set_Draw(zViewOptions.FVI_NODE, show));

        public bool ShowWireFrameElements() => UpdateView(v => v.set_Draw(zViewOptions.FVI_FILL, false));

        public bool SetElementColorProperty() => UpdateView(v => v.set_ColorMode(zViewOptions.FVI_ELEMENT, (int)ElementColorMode.Properties));

        public bool ShowElementsWithNoResult(bool show, int viewId)
        {
            var mode = show ? ElementsWithNoResultsMode.Show : ElementsWithNoResultsMode.Hide;
            return UpdateView(v => v.ElementNoResultMode = (int)mode, viewId);
        }

        public void SetLegendColor(FemColor[] colors)
        {
            UpdateView(v =>
            {
                // The palette takes the numeric values of the FemColor entries, and its size is
                // set to the number of colors given.
                v.vUserContourPalette = colors.Select(c => (int)c).ToArray();
                v.MaxUserContourPalette = colors.Length;
            });
        }

        public bool GetShowThickness()
        {
            try
            {
                var viewId = 0;
                // A viewId of 0 reads the active view.
                return GetView(ref viewId).get_Draw(zViewOptions.FVI_THICKNESS);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
        }

        public void GetLocation(out double[] center, out double[] rotation, out double magnification, int viewId)
        {
            // viewId is passed by value, so the caller does not see which view was chosen for 0.
            var view = GetView(ref viewId);
            center = new double[3];
            rotation = new double[3];
            for (var i = 0; i < 3; i++)
            {
                center[i] = view.get_center(i);
                rotation[i] = view[i];
            }
            magnification = view.Magnification;
        }

        public void SetLocation(double[] center, double[] rotation, double magnification)
        {
            UpdateView(v => SetLocation(v, center, rotation, magnification));
        }

        private static void SetLocation(femap.View view, double[] center, double[] rotation, double magnification)
        {
            for (var i = 0; i < 3; i++)
            {
                // A null center or rotation leaves that part of the camera unchanged, and a
                // magnification of 0 or less keeps the current zoom.
                if (center != null)
                    view.set_center(i, center[i]);
                if (rotation != null)
                    view[i] = rotation[i];
            }
            if (magnification > 0)
                view.Magnification = magnification;
        }

        /// <summary>
        /// Writes the view's options (entries of -1 are left as they are), its camera and contour
        /// settings into the active view; autoscales to the elements when the view asks for it.
        /// </summary>
        public void Apply(IFemapView femapView, ResultGroup resultGroup, int[] elementIds)
        {
            // Both reads happen before UpdateView, and the lambda uses these values. The color,
            // colorMode and label arrays must each be at least as long as draw.
            femapView.ReadOptions(resultGroup, out var draw, out var color, out var colorMode, out var label, out var contourColor);
            var options = femapView.GetAdditionalOptions(resultGroup);
            UpdateView(v =>
            {
                for (var i = 0; i < draw.Length; i++)
                {
                    // Each index is cast straight to the Femap option it stands for. A -1 in any
                    // array skips that setting, and a nonzero draw entry means on.
                    var option = (zViewOptions)i;
                    if (draw[i] != -1) v.set_Draw(option, draw[i] != 0);
                    if (color[i] != -1) v.set_color(option, (zColor)color[i]);
                    if (colorMode[i] != -1) v.set_ColorMode(option, colorMode[i]);
                    if (label[i] != -1) v.set_Label(option, label[i]);
                }

                // A null contour color list, a level count of 0 or less, or null limits each leave
                // Femap's own values in place.
                if (contourColor != null)
                    v.vContourColor = contourColor;
                if (options.NumberOfLevels > 0)
                    v.ContourLevels = options.NumberOfLevels;
                if (options.MinMaxLevelValues != null)
                {
                    v.ContourMin = options.MinMaxLevelValues[0];
                    v.ContourMax = options.MinMaxLevelValues[1];
                }

                // For a FemapView these fields are written after the option arrays, so they
                // override the array entries for filled edges, thickness and element color mode.
                // Deformation is only ever switched off here, never on.
                if (femapView is FemapView view)
                {
                    v.set_Draw(zViewOptions.FVI_FILLED_EDGES, view.FilledEdges);
                    v.set_Draw(zViewOptions.FVI_THICKNESS, view.ShowThickness);
                    v.set_ColorMode(zViewOptions.FVI_ELEMENT, (int)view.ElementColor);
                    if (!view.ShowDeformation)
                        v.Deformed = zDeformedFormat.FDF_NONE;
                }

                // The camera is set last.
                SetLocation(v, femapView.Center, femapView.Rotation, femapView.Magnification);
            });

            // Autoscaling runs after the view is stored, and only when the view asks for it and at
            // least one element id is given.
            if ((femapView.AutoScaleToSelection || femapView.FitToSelection) && elementIds != null && elementIds.Length > 0)
                AutoScaleGroup(elementIds);
        }

        /// <summary>
        /// The active view with its options and camera.
        /// </summary>
        public ModelInterface.View.IView ImportView()
        {
            var view = new FemapView(GetActiveViewId());
            // Settings come from the active view and the camera from view.Id, which holds the
            // active view id read just before.
            ImportViewSettings(view);
            ReadLocation(view);
            return view;
        }

        /// <summary>
        /// The active view's camera only; its options stay unset.
        /// </summary>
        public ModelInterface.View.IView ImportViewLocation()
        {
            var view = new FemapView(GetActiveViewId());
            ReadLocation(view);
            return view;
        }

        public void ImportViewSettings(FemapView view)
        {
            var viewId = 0;
            var femapView = GetView(ref viewId);
            view.Title = femapView.title;
            view.Draw = ToInts(femapView.vDraw);
            view.Colors = ToInts(femapView.vColor);
            view.ColorModes = ToInts(femapView.vColorMode);
            view.Labels = ToInts(femapView.vLabel);
            view.ContourColors = ToInts(femapView.vContourColor);
            view.FilledEdges = femapView.get_Draw(zViewOptions.FVI_FILLED_EDGES);
            view.ShowThickness = femapView.get_Draw(zViewOptions.FVI_THICKNESS);
            view.ElementColor = (ElementColorMode)femapView.get_ColorMode(zViewOptions.FVI_ELEMENT);
            view.ShowDeformation = femapView.Deformed != zDeformedFormat.FDF_NONE;
        }

        private void ReadLocation(FemapView view)
        {
            GetLocation(out var center, out var rotation, out var magnification, view.Id);
            view.Center = center;
            view.Rotation = rotation;
            view.Magnification = magnification;
        }

        private static int[] ToInts(object values)
        {
            // Each element of an array is converted with Convert.ToInt32. A non-array value gives
            // null, so a missing contour palette stays null and Apply then keeps Femap's palette.
            return values is Array array ? array.Cast<object>().Select(Convert.ToInt32).ToArray() : null;
        }

        public void SetWindowSize(int width, int height)
        {
            _femap.feWindowSize(0, width, height);
        }

        public void MaximizeFemapWindow()
        {
            _femap.feWindowMaximize(0);
        }

        /// <summary>
        /// Puts the Femap main window above (or back below) the other windows; an embedded Femap
        /// is left alone.
        /// </summary>
        public bool BringToTop(bool toTop)
        {
            if (_embed)
                return false;
            try
            {
                // -1 and -2 are the Win32 HWND_TOPMOST and HWND_NOTOPMOST handles. The flags
                // 0x0003 combine SWP_NOSIZE and SWP_NOMOVE, so only the z-order changes and the
                // zero position and size are ignored.
                var insertAfter = new IntPtr(toTop ? -1 : -2);
                return SetWindowPos(_femapManager.FemapMainWindowHandler, insertAfter, 0, 0, 0, 0, 0x0003);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }
        }

        [DllImport("user32.dll")]
        private static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, uint flags);
    }
}
