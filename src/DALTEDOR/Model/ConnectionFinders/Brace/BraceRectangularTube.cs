/*
 * Models a brace made of a rectangular hollow section, taking its height, width and wall thickness
 * from the section assigned to the element. Save and LoadData first handle the base HollowBrace
 * fields, then height, width and thickness in that order. Clone builds a new brace from the same
 * element, then copies over the current values, so edited values win over ones computed from the
 * section.
 */
using System;
using System.IO;
using DALTEDOR.Model.ConnectionFinder.Connection;
using ModelInterface.ConnectionFinders.Braces;
using Entity.Shapes;
using ModelInterface.ConnectionFinders.Connections;
using ModelInterface.Elements;
using ModelInterface.Shape;

namespace DALTEDOR.Model.ConnectionFinders.Brace
{
    public class BraceRectangularTube : HollowBrace, IShapeThickness, IBraceRectangularTube
    {

        public double Height { get; set; }
        public double Width { get; set; }
        public double Thickness { get; set; }

        public override BraceElementType Type => BraceElementType.RHS;

        public BraceRectangularTube()
        {
            BraceTypesPercentage = new double[3];
        }
        public BraceRectangularTube(IShapeElement element, double braceAngle, IBaseConnection ownerConnection)
            :base(element, braceAngle, ownerConnection)
        {
            // Height and Width fall back to 0 when the element or its property is null.
            var shap = element?.Property;
            Height = shap?.Height ?? 0;
            Width = shap?.Width ?? 0;
            // The thinner wall is used, e.g. walls of 8 and 6 give a thickness of 6. Thickness
            // stays 0 unless the first shape is a rectangular tube.
            if (shap?.ShapeA?.DaltedorSectionType == DaltedorShapeType.RectangularTube)
            {
                var tube = (FemShapeRectangularTubeBase)shap.ShapeA;
                Thickness = Math.Min(tube.VerticalThickness, tube.HorizotalThickness);
            }
        }

        public override double GetHeight()
        {
            return Height;
        }

        public override double GetWidth()
        {
            return Width;
        }

        /// <summary>
        /// Building through the element constructor recomputes the dimensions, so the copies below
        /// overwrite them with this brace's current values.
        /// </summary>
        public override object Clone()
        {
            var clone = new BraceRectangularTube(Element, BraceAngle, OwnerConnection);
            for (int b = 0; b < BraceTypesPercentage.Length; b++)
            {
                clone.BraceTypesPercentage[b] = BraceTypesPercentage[b];
            }

            clone.Height = Height;
            clone.Width = Width;
            clone.Thickness = Thickness;
            clone.Q = Q;
            clone.Ov = Ov;
            clone.EffectiveLength = EffectiveLength;
            clone.BraceAngleOriginal = BraceAngleOriginal;
            clone.IsOverlapping = IsOverlapping;
            clone.TransformedForceToCheck = TransformedForceToCheck;
            clone.EndNodeId = EndNodeId;
            for (int i = 0; i < Gaps.Count; i++)
            {
                // Each gap becomes a new Gap object, so the clone's gaps are independent of this
                // brace's gaps.
                clone.Gaps.Add(new Gap(Gaps[i].GapValue, Gaps[i].GapPercentage));
            }

            // When there is no end node offset, the clone keeps whatever the constructor set;
            // otherwise the clone gets a new array with the values copied one by one.
            if (EndNodeOffset == null)
                return clone;

            clone.EndNodeOffset = new double[EndNodeOffset.Length];
            for (int c = 0; c <= EndNodeOffset.Length - 1; c++)
            {
                clone.EndNodeOffset[c] = EndNodeOffset[c];
            }


            return clone;
        }

        public override string GetDescription()
        {
            // A brace with height 200, width 100 and thickness 6 gives "H = 200, W = 100, Min T =
            // 6".
            return string.Format("H = {0}, W = {1}, Min T = {2}", Height, Width, Thickness);
        }

        public override bool Save(System.IO.BinaryWriter binaryWriter)
        {
            base.Save(binaryWriter);
            binaryWriter.Write(Height);
            binaryWriter.Write(Width);
            binaryWriter.Write(Thickness);
            return true;
        }

        public override bool LoadData(System.IO.BinaryReader bReader, ModelInterface.IModel model)
        {
            // The base fields must be read first, in the same order Save wrote them.
            base.LoadData(bReader, model);
            Height = bReader.ReadDouble();
            Width = bReader.ReadDouble();
            Thickness = bReader.ReadDouble();
            return true;
        }
    }
}
