using System;
using CommonInterfaces;
using Common.Tranformation;
using System.Drawing;

namespace ModelInterface.Shape
{
    /// <summary>
    /// Member section types provides methods to interact with standard shape items.
    /// </summary>
    public interface IShape : ISave, IEditable, ICloneable
    {
        /// <summary>
        /// Gets clone of the object.
        /// </summary>
        /// <returns>The clone of the object.</returns>
        IShape Clone();

        /// <summary>
        /// Gets member section data.
        /// </summary>
        /// <returns>member section data.</returns>
        double[] GetAllProperties();
        /// <summary>
        /// Dimensions array; SetAllProperties and GetAllProperties work with the complete property
        /// data.
        /// </summary>
        double[] DimensionsArray { get; set; }
        void SetAllProperties(double[] data);

        /// <summary>
        /// Type of the section profile; DaltedorShapeType.None is -1.
        /// </summary>
        DaltedorShapeType DaltedorSectionType { get; }

        SectionStiffenedType StiffenedType { get; }

        /// <summary>
        /// Points of interest on the section.
        /// </summary>
        IFemPoint[] PointOfInterest { get; }

        /// <summary>
        /// The points of the section outline; ContourPointCount is expected to equal the length of
        /// this array.
        /// </summary>
        IShapePoint[] ContourPoints { get; }

        int ContourPointCount { get; }

        /// <summary>
        /// Gets principal moments of inertia.
        /// </summary>
        /// <returns>principal moments of inertia</returns>
        PrincipalMoments GetPrincipalMomentsOfInertia();

        /// <summary>
        /// Gets drawing section bitmap.
        /// </summary>
        /// <param name="width">Width of the image in pixels.</param>
        /// <param name="height">Height of the image in pixels.</param>
        /// <param name="showAxis">Show axis y and z of the section.</param>
        /// <param name="showPoints">Show contour points of the section.</param>
        /// <param name="showPointNumbers">Show point indexes.</param>
        /// <param name="font">Font to use for text.</param>
        /// <returns>Drawing section bitmap.</returns>
        Bitmap GetDescriptionPicture(int width, int height, bool showAxis, bool showPoints, bool showPointNumbers,
            Font font);

        /// <summary>
        /// True for sections whose shape type is one of the Nastran types.
        /// </summary>
        bool IsNastranSection { get; }

        /// <summary>
        /// Gets or sets a number that identifies a member section.
        /// </summary>
        int Id { get; set; }

        /// <summary>
        /// Gets or sets the name that exists within a member section.
        /// </summary>
        string Name { get; set; }
        /// <summary>
        /// Gets or sets a value defining area of cross-section.
        /// </summary>
        double Area { get; set; }
        /// <summary>
        /// Gets or sets a value defining area Moment of Inertia about Local Y-Axis.
        /// </summary>
        double Iyy { get; set; }
        /// <summary>
        /// Gets or sets a value defining area Product of Inertia about Local Y- and Z-Axes.
        /// </summary>
        double Izy { get; set; }

        /// <summary>
        /// Area moment of inertia about the local Z axis.
        /// </summary>
        double Izz { get; set; }

        double TorsionalConstantJ { get; set; }

        double ShearAreaY { get; set; }
        double ShearAreaZ { get; set; }
        double NonstructMassLength { get; set; }
        double Perimeter { get; set; }
        double WarpingConstant { get; set; }

        /// <summary>
        /// Height, Width, Ydistance and Zdistance are read-only values; CalculateGlobalDimensions
        /// sets them.
        /// </summary>
        double Height { get; }
        double Width { get; }
        double Ydistance { get; }
        double Zdistance { get; }

        /// <summary>
        /// Offsets of the neutral axis in Y and Z.
        /// </summary>
        double NeutralAxisOffsetY { get; set; }
        double NeutralAxisOffsetZ { get; set; }

        double DragCoefficientY { get; set; }
        double DragCoefficientZ { get; set; }

        /// <summary>
        /// Direction of the section's Y axis.
        /// </summary>
        OrientDirection Orientation { get; set; }

        ShapeType Type { get; }

        /// <summary>
        /// Gets or sets a value indicating whether Nastran shape orientation should be set to saved orientation of shape from model.
        /// </summary>
        bool SetOrientationFromModelForNastranShapes { get; set; }

        /// <summary>
        /// Copies the data of the given shape into this shape.
        /// </summary>
        void CopyData(IShape shape);

        /// <summary>
        /// Centroid coordinates of the section.
        /// </summary>
        double CalculateCentroidY();

        double CalculateCentroidZ();

        /// <summary>
        /// Gets Y coordinate of centroid of section with Beta = 0 and distance from neutral axis to fibre equal to C.
        /// </summary>
        /// <returns></returns>
        double CalculateCentroidYTop();

        /// <summary>
        /// Gets minimum distance from fibre to centroid in section with Beta = 0 in Y direction.
        /// </summary>
        /// <returns>minimum distance from fibre to centroid.</returns>
        double GetMinDistanceToFibreY();

        /// <summary>
        /// Gets maximum distance from fibre to centroid in section with Beta = 0 in Y direction.
        /// </summary>
        /// <returns>maximum distance from fibre to centroid.</returns>
        double GetMaxDistanceToFibreY();

        /// <summary>
        /// Gets Z coordinate of centroid of section with Beta = 90 and distance from neutral axis to fibre equal to C.
        /// </summary>
        /// <returns></returns>
        double CalculateCentroidZTop();

        /// <summary>
        /// Gets minimum distance from fibre to centroid in section with Beta = 0 in Z direction.
        /// </summary>
        /// <returns>minimum distance from fibre to centroid.</returns>
        double GetMinDistanceToFibreZ();

        /// <summary>
        /// Gets maximum distance from fibre to centroid in section with Beta = 0 in Z direction.
        /// </summary>
        /// <returns>maximum distance form fiber to centroid.</returns>
        double GetMaxDistanceToFibreZ();

        /// <summary>
        /// The four centroid distances take the direction of the Y axis as input.
        /// </summary>
        double CentroidMajorBottom(OrientDirection yAxisOrientaion);

        double CentroidMinorTop(OrientDirection yAxisOrientaion);

        double CentroidMajorTop(OrientDirection yAxisOrientaion);

        double CentroidMinorBottom(OrientDirection yAxisOrientaion);

        void CalculateGlobalDimensions();

        /// <summary>
        /// Angle of the principal axes of the section.
        /// </summary>
        double GetPrincipalAngle();

        /// <summary>
        /// Gets whether the orientation of a shape is horizontal.
        /// (dimensions parallel to Y-axis are bigger than dimensions parallel to Z axis).
        /// </summary>
        /// <returns>whether the orientation of a shape is horizontal.</returns>
        bool IsOrientationHorizontal();

        /// <summary>
        /// Whether the section is symmetric about one axis or about both axes.
        /// </summary>
        bool IsSingleSymmetric();
        bool IsDoubleSymmetric();

        /// <summary>
        /// Gets or sets value indicating whether jshape is defined by user (user created it, not entered by him).
        /// </summary>
        bool IsUserCreated { get; set; }

        /// <summary>
        /// Gets or sets value indicating source file info of where this shape was found from.
        /// </summary>
        string Source { get; set; }

        /// <summary>
        /// Family name of the shape, stored as free text.
        /// </summary>
        string Family { get; set; }

        ManufactureType ManufactureType { get; set; }
    }
}
