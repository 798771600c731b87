/*
 * Describes an I-section brace by height, flange width, flange and web thickness, and a root
 * radius angle, directly on the brace base without hollow-section data. The constructor reads
 * sizes from the element's flanged shape. Clone rebuilds the brace through that constructor and
 * then restores the stored sizes. Save and LoadData append five doubles after the BaseBrace layout
 * with no version check.
 */
using System;
using System.IO;
using DALTEDOR.Collections.Collections.Entity;
using ModelInterface;
using ModelInterface.ConnectionFinders.Braces;
using ModelInterface.ConnectionFinders.Connections;
using ModelInterface.Elements;
using ModelInterface.Property;
using Entity.Shapes;

namespace DALTEDOR.Model.ConnectionFinders.Brace
{
    /// <summary>
    /// IBeam section class
    /// </summary>
    /// <seealso cref="ISize" />
    public class BraceIBeam : BaseBrace, IBraceIBeam, ISize
    {
        #region Properties

        public double Height { get; set; }

        public double Width { get; set; }

        public double FlangeThickness { get; set; }

        public double WebThickness { get; set; }

        /// <summary>
        /// Converts the stored degrees to radians, e.g. 90 gives π/2.
        /// </summary>
        public double RootRadiusInRadians { get { return RootRadiusInDegrees * Math.PI / 180.0d; } }

        /// <summary>
        /// Not set by the constructor, so it is 0 unless assigned, cloned or loaded.
        /// </summary>
        public double RootRadiusInDegrees;

        #endregion

        #region CTOR

        /// <summary>
        /// Initializes a new instance of the <see cref="BraceIBeam" /> class.
        /// </summary>
        public BraceIBeam()
        {
            BraceTypesPercentage = new double[3];
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BraceIBeam" /> class.
        /// </summary>
        /// <param name="element">The brace element .</param>
        /// <param name="ownerConnection"> The brace connection.</param>
        public BraceIBeam(IShapeElement element, double braceAngle, IBaseConnection ownerConnection)
            : base(element, braceAngle, ownerConnection)
        {
            var property = element?.Property;
            // A missing element or a shape without flanges leaves all sizes at 0.
            if (!(property?.ShapeA is IShapeFlange shape)) return;

            Height = property.Height;
            // The smaller flange governs, e.g. top 200 and bottom 180 give a width of 180; the
            // same rule picks the thinner flange thickness.
            Width = Math.Min(shape.TopFlangeWidth, shape.BottomFlangeWidth);
            FlangeThickness = Math.Min(shape.TopFlangeThickness, shape.BottomFlangeThickness);
            WebThickness = shape.WebThickness;
        }

        #endregion

        #region IBrace Implementation

        public override double GetHeight()
        {
            return Height;
        }

        public override double GetWidth()
        {
            return Width;
        }

        public override BraceElementType Type => BraceElementType.IBeam;

        public override object Clone()
        {
            // The initializer runs after the constructor, so the copied sizes replace whatever the
            // constructor read from the shape.
            var clone = new BraceIBeam(Element, BraceAngle, OwnerConnection) { Height = Height, Width = Width, WebThickness = WebThickness, FlangeThickness = FlangeThickness, RootRadiusInDegrees = RootRadiusInDegrees, BraceAngleOriginal = BraceAngleOriginal, TransformedForceToCheck = TransformedForceToCheck, EndNodeId = EndNodeId };
            for (var i = 0; i <= BraceTypesPercentage.Length - 1; i++)
            {
                clone.BraceTypesPercentage[i] = BraceTypesPercentage[i];
            }

            if (EndNodeOffset == null) return clone;
            {
                clone.EndNodeOffset = new double[EndNodeOffset.Length];
                for (var i = 0; i <= EndNodeOffset.Length - 1; i++)
                    clone.EndNodeOffset[i] = EndNodeOffset[i];
                return clone;
            }
        }

        public override string GetDescription()
        {
           return string.Format("H = {0}, W = {1}, Tw = {2}, Tf = {3}",Height,Width,WebThickness,FlangeThickness);
        }

        /// <summary>
        /// The order is height, width, flange thickness, web thickness, root radius, matching
        /// LoadData.
        /// </summary>
        public override bool Save(BinaryWriter binaryWriter)
        {
            base.Save(binaryWriter);
            binaryWriter.Write(Height);
            binaryWriter.Write(Width);
            binaryWriter.Write(FlangeThickness);
            binaryWriter.Write(WebThickness);
            binaryWriter.Write(RootRadiusInDegrees);
           
            return true;
        }

        public override bool LoadData(BinaryReader bReader, IModel model)
        {
            base.LoadData(bReader, model);
            Height = bReader.ReadDouble();
            Width = bReader.ReadDouble();
            FlangeThickness = bReader.ReadDouble();
            WebThickness = bReader.ReadDouble();
            RootRadiusInDegrees = bReader.ReadDouble();
            return true;
        }

        #endregion
    }
}
