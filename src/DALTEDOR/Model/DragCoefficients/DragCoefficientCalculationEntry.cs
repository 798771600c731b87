/*
 * Pairs one sub-member with its slenderness, length and ratio, and reads everything else from an
 * optionally attached element coefficient. Title, value, type, element ids and property ids are
 * computed from Coefficient on every read, so assigning it later changes all of them. Drag type
 * and length type are plain settable values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ModelInterface;
using ModelInterface.Beam_Member_Finders;
using ModelInterface.Coefficient;

namespace DALTEDOR.Model.DragCoefficients
{
    public class DragCoefficientCalculationEntry
    {

        public DragCoefficientCalculationEntry(double slenderness, double length, ISubMember member, double ratio, BeamMemberLengthType lengthType)
        {
            // Only the constructor rounds, to two decimals with Math.Round's default
            // round-half-to-even, so 2.125 becomes 2.12; values set through the properties
            // afterwards are kept as given.
            Slenderness = Math.Round(slenderness, 2);
            Length = Math.Round(length, 2);
            Ratio = Math.Round(ratio, 2);
            Member = member;
            LengthType = lengthType;
        }

        public FemDragTableType DragType { get; set; }
        public BeamMemberLengthType LengthType { get; set; }
        public ElementCoefficient Coefficient { get; set; }
        public ISubMember Member { get; set; }

        public string Title => Coefficient?.Title;
        /// <summary>
        /// With no coefficient assigned, this reads as value 0 and type CwYWind, and the title,
        /// elements and properties read as null.
        /// </summary>
        public double Value => Coefficient?.Value ?? 0;
        public ElementCoefficientType ElementCoefficientType => Coefficient?.Type ?? ElementCoefficientType.CwYWind;

        public double Slenderness { get; set; }
        public double Length { get; set; }
        public List<int> Elements => Coefficient?.Selection.GetEntitiesIDs(MeshType.Element).ToList();

        public List<int> Properties =>
            Coefficient?.Selection.Model.GetPropertiesByElements(Coefficient?.Selection.GetEntitiesIDs(MeshType.Element))
                .Select(prop => prop.Id).ToList();

        public double Ratio { get; set; }
    }
}
