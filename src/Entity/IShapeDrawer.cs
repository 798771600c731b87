using System.Collections.Generic;
using ModelInterface.Shape;
namespace Entity
{
    /// <summary>
    /// Drawing and property access used to build section shapes from 2D surfaces.
    /// </summary>
    public interface IShapeDrawer
    {
        #region General methods

        /// <summary>
        /// Draw a surface
        /// </summary>
        /// <param name="points"> List of 2D coordinates </param>
        /// <returns> ID for the New surface </returns>
        int DrawSurface(List<double[]> points);

        /// <summary>
        /// Get the ids of every surfaces in the model
        /// </summary>
        /// <returns> List of all ids </returns>
        List<int> GetAllSurfaceIds();

        /// <summary>
        /// Change the view to XY
        /// Used before calling GetPropertiesMatrix
        /// </summary>
        void SetWorkPlaneXy();

        /// <summary>
        /// Fill the property with title and shape information
        /// </summary>
        /// <param name="propertyId"> Property to fill </param>
        /// <param name="surfaceIds"> Surface list ids </param>
        /// <param name="description"> Title </param>
        /// <param name="positiveOrientation"> Create a positive shape </param>
        void CreateNewShapeForProperty(int propertyId, List<int> surfaceIds, string description, bool positiveOrientation = true);

        /// <summary>
        /// Get a property 
        /// </summary>
        /// <param name="propertyId"> Id of the property </param>
        /// <param name="title"> Title of the property </param>
        /// <param name="pval"> The parameters of the property (tickness, width, etc, material angle,etc,) </param>
        /// <param name="flags"> Shear ?, other ? (not use) </param>
        /// <param name="materialId"> Material id </param>
        /// <param name="propType"> type of property 1=standard, 99=blank (can create a shape) Look at the documentation </param>
        /// <param name="outline"> Outline coordinates list x1, y1, x2, y2, etc. (not relevant if type 99=blank) </param>
        /// <param name="propColor"> Color </param>
        /// <param name="values"> Yi Izz Izy Zi Tors J A </param>
        void GetProperty(int propertyId, ref string title, out double[] pval, out int[] flags, out int materialId, out int propType, out double[] outline, out int propColor, out double[] values);

        /// <summary>
        /// Get the minimal coordinate from all the surface in the model
        /// </summary>
        /// <returns> A array containing the minimal x, y coordinates </returns>
        double[] GetModelMinCoordinate();

        /// <summary>
        /// Get the maximal coordinate from all the surface in the model
        /// </summary>
        /// <returns> A array containing the maximum x, y coordinates </returns>
        double[] GetModelMaxCoordinate();

        /// <summary>
        /// Draw a text in the 2d model on the graph
        /// </summary>
        /// <param name="offsetX">Coordinate x</param>
        /// <param name="offsetY">Coordinate y</param>
        /// <param name="description">Text to show</param>
        void PutText(double offsetX, double offsetY, string description);
        #endregion
    }
}
