/*
 * Describes a circular hollow brace by diameter, thickness and three formula lengths on top of the
 * hollow brace data. The constructor reads the dimensions from the element's circular tube shape.
 * Clone rebuilds the brace through that constructor and copies the rest. Save and LoadData append
 * this class's fields after the HollowBrace layout in the same order.
 */
using System;
using System.IO;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.Model.ConnectionFinder.Connection;
using DALTEDOR.Model.ConnectionFinders.Chord;
using ModelInterface;
using ModelInterface.ConnectionFinders.Braces;
using ModelInterface.ConnectionFinders.Connections;
using ModelInterface.Elements;
using ModelInterface.Property;
using Entity.Settings;
using Entity.Shapes;

namespace DALTEDOR.Model.ConnectionFinders.Brace
{
    public class BraceCircularTube : HollowBrace, IShapeThickness, IDiameter, IOverlappingJointParameters
    {
        #region Properties

        public double Diameter { get; set; }
        public double Radius => Diameter / 2;

        public double Thickness { get; set; }

        #endregion

        #region CTOR

        public BraceCircularTube()
        {
            BraceTypesPercentage = new double[3];
        }
        public BraceCircularTube(IShapeElement element, double braceAngle, IBaseConnection ownerConnection) : base(element, braceAngle, ownerConnection)
        {
            // Without a circular tube shape the dimensions stay 0; otherwise thickness is rounded
            // to six decimals and diameter is twice the radius.
            if (element?.Property?.ShapeA is FemShapeCircularTubeBase shape)
            {
                Thickness = Math.Round(shape.Thickness, 6);
                Diameter = shape.Radius * 2;
            }
        }

        #endregion

        #region HollowBrace Implementation

        public override BraceElementType Type => BraceElementType.CHS;

        public double LFormula { get; set; }

        public double L1Formula { get; set; }

        public double L2Formula { get; set; }

        public override double GetHeight()
        {
            return Diameter;
        }

        public override double GetWidth()
        {
            return Diameter;
        }

        public override object Clone()
        {
            // The constructor sets the base data from the element; Diameter and Thickness are then
            // overwritten with this brace's values, so dimensions set on the brace carry over to
            // the clone.
            var clone = new BraceCircularTube(Element, BraceAngle, OwnerConnection);
            for (var i = 0; i <= BraceTypesPercentage.Length - 1; i++)
            {
                clone.BraceTypesPercentage[i] = BraceTypesPercentage[i];
            }

            clone.Diameter = Diameter;
            clone.Thickness = Thickness;
            clone.LFormula = LFormula;
            clone.L1Formula = L1Formula;
            clone.L2Formula = L2Formula;

            clone.Q = Q;
            clone.Ov = Ov;
            clone.EffectiveLength = EffectiveLength;
            clone.BraceAngleOriginal = BraceAngleOriginal;
            clone.IsOverlapping = IsOverlapping;
            clone.TransformedForceToCheck = TransformedForceToCheck;
            clone.EndNodeId = EndNodeId;
            for (int i = 0; i < Gaps.Count; i++)
            {
                clone.Gaps.Add(new Gap(Gaps[i].GapValue, Gaps[i].GapPercentage));
            }
            if (EndNodeOffset == null) return clone;
            {
                clone.EndNodeOffset = new double[EndNodeOffset.Length];
                for (var i = 0; i <= EndNodeOffset.Length - 1; i++)
                    clone.EndNodeOffset[i] = EndNodeOffset[i];
                return clone;
            }
        }

        private bool IsBraceThicknessSmallerThanChord()
        {
            // Returns true when the owner's chord is not a ChordCircularTube, otherwise whether
            // the chord wall is strictly thicker; OwnerConnection must be set.
            var chord = OwnerConnection.GetChord() as ChordCircularTube;
            return chord == null ? true : chord.Thickness > Thickness;
        }

        #endregion

        public override string GetDescription()
        {
            return string.Format("D = {0}, t = {1}", Diameter, Thickness);
        }

        /// <summary>
        /// Writes, after the HollowBrace fields, the diameter, the thickness and then the three
        /// formula lengths.
        /// </summary>
        public override bool Save(BinaryWriter binaryWriter)
        {
            base.Save(binaryWriter);
            binaryWriter.Write(Diameter);
            binaryWriter.Write(Thickness);
            binaryWriter.Write(LFormula);
            binaryWriter.Write(L1Formula);
            binaryWriter.Write(L2Formula);
            return true;
        }

        public override bool LoadData(BinaryReader bReader, IModel model)
        {
            base.LoadData(bReader, model);
          

            Diameter = bReader.ReadDouble();
            Thickness = bReader.ReadDouble();
            // Formula lengths are read only from update 133 on, the same gate HollowBrace uses for
            // EffectiveLength; older files leave them at 0.
            if (ApplicationSession.GetInstance().UpdateNumberInFile >= 133)
            {

                LFormula = bReader.ReadDouble();
                L1Formula = bReader.ReadDouble();
                L2Formula = bReader.ReadDouble();

            }
            return true;
        }
    }
}
