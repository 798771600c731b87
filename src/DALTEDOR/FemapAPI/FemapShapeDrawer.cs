/*
 * Adapts FemapApplication to IShapeDrawer. Each method forwards to one or two calls on the shared
 * application object, so the drawer keeps no state beyond that reference.
 */
using System.Collections.Generic;
using Entity;
using DALTEDOR.FEMInterface;
using DALTEDOR.FEMInterface.Enums;

namespace DALTEDOR.FemapAPI
{
    /// <summary>
    /// Draws section outlines as surfaces in Femap and reads back the section property Femap
    /// computes from them, all through the application's own operations.
    /// </summary>
    public class FemapShapeDrawer : IShapeDrawer
    {
        private readonly FemapApplication _application;

        public FemapShapeDrawer(FemapApplication application)
        {
            _application = application;
        }

        public int DrawSurface(List<double[]> points) => _application.CreateSurface(points);

        public List<int> GetAllSurfaceIds() => _application.GetAllIdsByType(FemEntityType.Surface);

        public void SetWorkPlaneXy() => _application.SetWorkPlaneXy();

        public void CreateNewShapeForProperty(int propertyId, List<int> surfaceIds, string description, bool positiveOrientation = true)
        {
            _application.CreateNewShapeForProperty(propertyId, surfaceIds, description, positiveOrientation);
        }

        public void GetProperty(int propertyId, ref string title, out double[] pval, out int[] flags, out int materialId, out int propType, out double[] outline, out int propColor, out double[] values)
        {
            // The caller's title is overwritten with the property's title. All other outputs come
            // from one GetPropertyFields call.
            title = _application.GetEntityTitle(TitledEntityType.Prop, propertyId);
            _application.GetPropertyFields(propertyId, out pval, out flags, out materialId, out propType, out outline, out propColor, out values);
        }

        public double[] GetModelMinCoordinate()
        {
            // The min and max getters each query Femap for the whole box and keep one half, so
            // reading both costs two calls.
            GetModelBox(out var min, out _);
            return min;
        }

        public double[] GetModelMaxCoordinate()
        {
            GetModelBox(out _, out var max);
            return max;
        }

        private void GetModelBox(out double[] min, out double[] max)
        {
            // Three-element arrays are allocated before the call because they are passed by ref
            // for Femap to fill with X, Y and Z.
            min = new double[3];
            max = new double[3];
            _application.GetModelMinMaxCoordinates(ref min, ref max);
        }

        public void PutText(double offsetX, double offsetY, string description)
        {
            // A single line of text is placed at the given X and Y offsets, with Z fixed at 0.
            _application.PutMultipleText(new[] { description }, new[] { offsetX, offsetY, 0 }, false);
        }
    }
}
