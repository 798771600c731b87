/*
 * Holds the names and section properties of one beam cross-section and turns them into an IShape.
 * CreateShapeFromCrossSectionItem builds the geometry from a CrossSectionItem's shape type and
 * dimensions, then overwrites the shape's section values with the ones stored here.
 */
using ModelInterface.Shape;
using Entity.Shapes;

namespace DALTEDOR.FEMInterface
{
    public class CrossSectionProperty
    {
        /// <summary>
        /// Beam as overridden
        /// </summary>
        public string? BeamName { get; set; }
        /// <summary>
        /// Example:"HP10JR1 x 57.5"
        /// </summary>
        public string? CrossSectionNameFull { get; set; }
        /// <summary>
        /// Example:"HP10JR1"
        /// </summary>
        public string? CrossSectionName { get; set; }
        public string? StandardName { get; set; }

        public double CrossSectionArea { get; set; }

        public double CrossSectionCentroidX { get; set; }

        public double CrossSectionCentroidY { get; set; }

        public double CrossSectionIxx { get; set; }

        public double CrossSectionIxy { get; set; }

        public double CrossSectionIyy { get; set; }

        public double CrossSectionShearCenterX { get; set; }

        public double CrossSectionShearCenterY { get; set; }

        public double CrossSectionTorsionalConstant { get; set; }

        public double CrossSectionWarpigConstant { get; set; }

        public IShape? CreateShapeFromCrossSectionItem(CrossSectionItem crossSectionItem)
        {
            if (crossSectionItem == null)
                return null;
            double[] dimensions = crossSectionItem.GetDimensions();
            IShape t = Entity.Shapes.FemShape.CreateWithoutProperties(crossSectionItem.ShapeType,dimensions, true);
            // A null result from CreateWithoutProperties skips the copying and is returned as
            // null.
            if (t != null)
            {
                t.Area = CrossSectionArea;
                // The X and Y values here become the shape's Y and Z values: Ixx goes to Iyy, Ixy
                // to Izy and Iyy to Izz.
                t.Iyy = CrossSectionIxx;
                t.Izy = CrossSectionIxy;
                t.Izz = CrossSectionIyy;
                t.WarpingConstant = CrossSectionWarpigConstant;
                t.TorsionalConstantJ = CrossSectionTorsionalConstant;
                // Both shear areas are set to zero, and the centroid and shear centre values are
                // not copied to the shape.
                t.ShearAreaY = 0;
                t.ShearAreaZ = 0;
                // The shape takes the short CrossSectionName, not CrossSectionNameFull; BeamName
                // and StandardName are not used here.
                t.Name = this.CrossSectionName;
            };
            return t;
        }
    }
}
