using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Entity.Shapes
{
    /// <summary>
    /// Centroid coordinates in the section plane.
    /// </summary>
    public interface ICentroid
    {
        double CalculateCentroidY();
        double CalculateCentroidZ();
    }

    /// <summary>
    /// Elastic (S) and plastic (Z) section moduli about both axes.
    /// </summary>
    public interface ISectionModulus : ICentroid
    {
        double CalculateSx();
        double CalculateSy();
        double CalculateZx();
        double CalculateZy();
    }

    /// <summary>
    /// Needed only for plot. Not possible to calculate this accurately with surface representation and parent stiffener implementation
    /// </summary>
    public interface ISectionMidplaneCircle
    {
        double MiddleRadius();
        double ShapeThickness();
    }

    /// <summary>
    /// Interface for getting a cut when creating the .bdf for advMode mesh
    /// Cut is a number of pointPairs, which represent line going from one edge of a shape to another
    /// </summary>
    public interface ISectionCut
    {
        /// <summary>
        /// Each pair is a line from one shape edge to another; GetThicknessesForEachPart gives one
        /// thickness per part.
        /// </summary>
        List<PointPair> GetPointPairs();
        List<double> GetThicknessesForEachPart();
    }

    public interface IWeldedShapeThickness
    {
        double GetThickness();
    }

    /// <summary>
    /// General interface for every shape containing additional stiffeners.
    /// </summary>
    public interface IShapeWithStiffener
    {
        /// <summary>
        /// Either stiffener may be set separately.
        /// </summary>
        IStiffener VerticalStiffener { get; set; }
        IStiffener HorizontalStiffener { get; set; }
    }

    /// <summary>
    /// Interface for plotting box with stiffeners
    /// </summary>
    public interface IShapeBoxWithStiffeners
    {
        /// <summary>
        /// Wall thicknesses per side for plotting.
        /// </summary>
        double Ttop { get; set; }
        double Tbottom { get; set; }
        double Tleft { get; set; }
        double Tright { get; set; }
    }

    /// <summary>
    /// Interface for plotting angle with stiffeners
    /// </summary>
    public interface IShapeAngleStiffeners : IShapeWithStiffener
    {
        /// <summary>
        /// Rail is used only when UseRail is true.
        /// </summary>
        bool UseRail { get; set; }
        DimensionsAbstract Rail { get; set; }
    }

    public interface IGetSymmetric
    {
        bool IsSymmetric();
        /// <summary>
        /// Returns the symmetric counterpart shape; IsSymmetric tells whether the shape already is.
        /// </summary>
        ModelInterface.Shape.IShape GetSymmetric();
    }

    /// <summary>
    /// Interface for shapes - L, I, T and Flats. Used for plotting these shapes
    /// </summary>
    public interface IShapeFlange
    {
        double TopFlangeWidth { get; }
        double BottomFlangeWidth { get; }
        double TopFlangeThickness { get; }
        double BottomFlangeThickness { get; }
        /// <summary>
        /// WebHeight includes the flanges; WebHeightNoFlanges excludes them.
        /// </summary>
        double WebHeight { get; }
        
        double WebThickness { get; }
        double WebArea { get; }
        double WebHeightNoFlanges { get; }
        double AreaSymmetric { get; }
        double IyySymmetric();
        double IzzSymmetric();

        double YcMaxSymmetric();
        double ZcMaxSymmetric();
        /// <summary>
        /// Tells which local axis the web runs along, which decides how flange and web values map
        /// to Iyy and Izz.
        /// </summary>
        bool IsZAxisAlongWeb();
        bool IsSymmetric();
    }

    public interface IShapeAreaCalculated
    {
        double GetArea();
    }

    public interface IShapeCircularBar
    {
        double Radius { get; }
        double Diameter { get; }
    }

    public interface IShapeRadius
    {
        double Radius { get; }
    }

    public interface IShapeThickness
    {
        double Thickness { get; }
    }

    /// <summary>
    /// Interface for shapes - Tube and Round Bar. Used for plotting these shapes
    /// </summary>
    public interface IShapeCircularTube : IShapeRadius, IShapeThickness
    {
        double Diameter { get; }
    }

    public interface IShapeRectangularBar
    {
        /// <summary>
        /// Bar vertical dimension
        /// </summary>
        double H { get; }
        /// <summary>
        /// Bar horizontal dimension
        /// </summary>
        double B { get; }
    }

    public interface IStiffener
    {
        /// <summary>
        /// Values and their labels are paired by index.
        /// </summary>
        double[] GetProperties { get; set; }
        string[] GetNames { get; set; }

        StiffenersType Type { get; }

        Bitmap GetPicture { get; }

        /// <summary>
        /// Draws at x, y with an optional offset; the second overload also rotates by angle.
        /// </summary>
        void DrawStiffener(double x, double y, ModelInterface.Shape.OrientDirection direction, double offsetX = 0, double offsetY = 0);
        void DrawStiffener(double x, double y, double angle, ModelInterface.Shape.OrientDirection direction, double offsetX = 0, double offsetY = 0);
        /// <summary>
        /// Returns a separate stiffener so edits do not reach the source shape.
        /// </summary>
        IStiffener Clone();

        /// <summary>
        /// A drawer must be set before DrawStiffener is called.
        /// </summary>
        void SetDrawer(IShapeDrawer drawer);
    }

    public enum StiffenersType
    {
        [System.ComponentModel.Description("L-shape")]
        ShapedLStiffener,
        [System.ComponentModel.Description("I-shape")]
        ShapedIStiffener,
        [System.ComponentModel.Description("T-shape")]
        ShapedTStiffener
    }

    public interface IStiffenersData
    {
        IStiffener[] Stiffeners { get; }
        Bitmap StiffenersDescriptionPicture { get; }
    }

    /// <summary>
    /// Numeric values are storage indices, not display order: ZshearArea is 4 and YshearArea is 5.
    /// </summary>
    public enum SectionFields
    {
        Izz = 0,
        Iyy = 1,
        Izy = 2,
        AreaA=3,
        YshearArea = 5,
        ZshearArea = 4,
        TorsionalConstJ = 6,
        NonstructMassLength = 7,
        WarpingConstant = 8,
        Perimeter = 9,
        NeutralAxisOffsetY = 10,
        NeutralAxisOffsetZ = 11,

        /// <summary>
        /// Highest index, so a table sized Last + 1 holds 12 entries.
        /// </summary>
        Last = NeutralAxisOffsetZ
    }

}
