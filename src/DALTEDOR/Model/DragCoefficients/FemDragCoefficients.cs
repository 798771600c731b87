/*
 * Builds wind drag coefficient entries for frame members and exposes the same drag tables for
 * display. ApplyDragOnBeamMembers picks a beam member finder based on the coefficient type. For
 * each member or sub-member, it groups the member's elements by property. For each shaped
 * property, it computes slenderness and a side ratio, looks up a drag value by section shape, and
 * wraps it in an ElementCoefficient whose selection covers that property group. Results only
 * accumulate in Entries, so calling ApplyDragOnBeamMembers again adds a second set rather than
 * replacing the first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DALTEDOR.Model.Selection;
using DALTEDOR.Collections.Collections.Entity;
using ModelInterface;
using ModelInterface.Coefficient;
using ModelInterface.Property;
using ModelInterface.Beam_Member_Finders;
using ModelInterface.Selection;
using ModelInterface.Shape;

namespace DALTEDOR.Model.DragCoefficients
{
     public class FemDragCoefficients
    {
        private readonly IRecognitionTools _recognitionTools;
        private readonly ISettings _projectSettings;
        /// <summary>
        /// _type controls three things: which finder GetBeamMemberFinder returns, which side ratio
        /// GetRatio computes, and the type stamped on every coefficient created.
        /// </summary>
        private readonly ElementCoefficientType _type;
        private readonly IModel _model;

        public List<DragCoefficientCalculationEntry> Entries { get; set; } = new List<DragCoefficientCalculationEntry>();

        public FemDragCoefficients(IRecognitionTools recognitionTools, ElementCoefficientType type, IModel model, ISettings projectSettings)
        {
            _recognitionTools = recognitionTools;
            _type = type;
            _model = model;
            _projectSettings = projectSettings;
        }

        /// <summary>
        /// Each one-dimensional table has seven values, one per slenderness band in
        /// SlendernessTitles, and is indexed by GetSlendernessIndex (0 to 6).
        /// </summary>
        private static readonly double[] DragTableRolledSections = { 1.15, 1.15, 1.30, 1.40, 1.45, 1.50, 1.60 };
        private static readonly double[] DragTableUpToHollowSquare = { 1.40, 1.45, 1.50, 1.55, 1.55, 1.55, 1.60 };
        private static readonly double[] DragTableUpToHollowRectangular = { 1.05, 1.05, 1.20, 1.30, 1.40, 1.50, 1.60 };
        private static readonly double[] DragTableOtherSections = { 1.30, 1.35, 1.60, 1.65, 1.70, 1.80, 1.80 };
        private static readonly double[] DragTableCircularSectionsMax = { 0.60, 0.70, 0.80, 0.85, 0.90, 0.90, 0.90 };

        /// <summary>
        /// Rows are indexed by GetRatioIndex: row 0 is b/d &gt; 1, row 1 is b/d &lt;= 1, row 2 is
        /// &lt;= 0.5 and row 3 is &lt;= 0.25. Columns are the slenderness bands.
        /// </summary>
        private static readonly double[,] DragTableOverRectangular = {
            { 1.55, 1.75, 1.95, 2.10, 2.20, 2.20, 2.20 },
            { 1.40, 1.55, 1.75, 1.85, 1.90, 1.90, 1.90 },
            { 1.00, 1.20, 1.30, 1.35, 1.40, 1.40, 1.40 },
            { 0.80, 0.90, 0.90, 1.00, 1.00, 1.00, 1.00 }
        };

        /// <summary>
        /// Repeats the five one-dimensional tables followed by the four rows of
        /// DragTableOverRectangular, in the order of the row headers in GetCoefficientsTable. A
        /// change to a lookup table must be mirrored here, or the displayed table will differ from
        /// the values applied.
        /// </summary>
        private static readonly double[,] FullTable = {
            { 1.15, 1.15, 1.30, 1.40, 1.45, 1.50, 1.60 },
            { 1.40, 1.45, 1.50, 1.55, 1.55, 1.55, 1.60 },
            { 1.05, 1.05, 1.20, 1.30, 1.40, 1.50, 1.60 },
            { 1.30, 1.35, 1.60, 1.65, 1.70, 1.80, 1.80 },
            { 0.60, 0.70, 0.80, 0.85, 0.90, 0.90, 0.90 },
            { 1.55, 1.75, 1.95, 2.10, 2.20, 2.20, 2.20 },
            { 1.40, 1.55, 1.75, 1.85, 1.90, 1.90, 1.90 },
            { 1.00, 1.20, 1.30, 1.35, 1.40, 1.40, 1.40 },
            { 0.80, 0.90, 0.90, 1.00, 1.00, 1.00, 1.00 }
        };

        /// <summary>
        /// Six inclusive upper bounds create seven bands. Anything above 50 falls into the last
        /// band, titled "&gt; 50".
        /// </summary>
        private static readonly double[] SlendernessIndex = new[] { 5.0, 10, 20, 30, 40, 50 };
        private static readonly string[] SlendernessTitles = new[] { "<= 5", "<= 10", "<= 20", "<= 30", "<= 40", "<= 50", "> 50" };

        public static CoefficientsTableModel GetCoefficientsTable()
        {
            var model = new CoefficientsTableModel();

            // Row header order must match the row order of FullTable.
            var rowHeaders = new[] {
                "Rolled sections", "Square <= 356 mm", "Rectangular <= 254x457 mm", "Other sections",
                "Circular (D.Vs < 6m^2/s)", "b/d > 1", "b/d <= 1", "b/d <= 0.5", "b/d <= 0.25",
            };

            model.RowHeaders = rowHeaders.ToList();
            model.ColumnHeaders = SlendernessTitles.ToList();
            model.Table = FullTable;
            return model;
        }

        /// <summary>
        /// Returns without adding entries when _type has no matching finder.
        /// </summary>
        public void ApplyDragOnBeamMembers(double drag = 0)
        {
            var bmf = GetBeamMemberFinder();
            if (bmf == null)
                return;

            var type = bmf.LengthType;
            foreach(var member in bmf.BeamMembers)
            {
                foreach (var submember in member.SubMembers)
                    ApplyDragOnMember(submember, type);

                // A member with sub-members gets entries only through those sub-members. A member
                // with none is processed as a single unit.
                if (member.SubMembers.Count == 0)
                    ApplyDragOnMember(member, type);
            }
        }

        private void ApplyDragOnMember(ISubMember member, BeamMemberLengthType lengthType)
        {
            var length = member.CalculateLength(_model);

            // Produces one entry per distinct property among the member's elements. Elements whose
            // property is not an IShapedProperty are skipped.
            var propertyGroups = _model.Mesh.Elements.GetEntities(member.ElementsIds).GroupBy(x => x.Property);
            foreach(var pg in propertyGroups)
            {
                var property = pg.Key;
                if (!(property is IShapedProperty p))
                    continue;

                // Slenderness is the member length divided by the larger of the property's height
                // and width. Example: length 6 with a 0.3 by 0.2 section gives 20, which falls in
                // band index 2 ("<= 20").
                var drag = new DragCoefficientCalculationEntry(length / Math.Max(p.Height, p.Width), length, member, GetRatio(p.ShapeA), lengthType);
                var rule = new SelectionRule(_model, _recognitionTools, MeshType.Element);
                // The selection contains exactly the element ids in this property group, so each
                // coefficient applies only to elements that share this property.
                var condition = new ConditionObject(_model, ConditionOperation.Add, pg.Select(x => x.Id).ToArray(), ConditionObjectType.Elements);
                rule.Conditions.Add(condition);

                double value = 0;

                FemDragTableType femDragTableType = FemDragTableType.Other;

                switch (p.ShapeA.DaltedorSectionType)
                {
                    case DaltedorShapeType.CircleTube:
                    case DaltedorShapeType.CircleBar:
                        value = DragTableCircularSectionsMax[GetSlendernessIndex(drag.Slenderness)];
                        femDragTableType = FemDragTableType.Circular;
                        break;

                    case DaltedorShapeType.RectangularTube:
                    case DaltedorShapeType.RectangleBar:
                        {
                            // Shape dimensions are converted to millimetres because the size
                            // limits of 356, 457 and 254 below are in millimetres.
                            var convertionCoefficient =
                                _projectSettings.UnitSystem.GetLengthConvertionCoefficient(UnitLengthType.Millimeter); // mm
                            var height = p.ShapeA.Height * convertionCoefficient;
                            var width = p.ShapeA.Width * convertionCoefficient;
                            var ratioIndex = GetRatioIndex(drag.Ratio);
                            var slendernessIndex = GetSlendernessIndex(drag.Slenderness);

                            // Sections whose height and width compare equal are treated as square.
                            // Squares up to 356 mm use the square table; larger squares fall
                            // through to the b/d table row chosen by the ratio.
                            if (height.IsEqual(width))
                            {
                                var il = height <= 356;
                                value = il ? DragTableUpToHollowSquare[slendernessIndex]
                                                    : DragTableOverRectangular[ratioIndex, slendernessIndex];
                                femDragTableType = il ? FemDragTableType.SquareUpTo : GetTypeByRatioIndex(ratioIndex);
                            }
                            else
                            {
                                // The section fits the 254x457 mm limit in either orientation.
                                // Example: 400 by 200 mm qualifies, but 300 by 300 is handled by
                                // the square branch above.
                                var il = (height <= 457 && width <= 254) || (width <= 457 && height <= 254);
                                value = il ? DragTableUpToHollowRectangular[slendernessIndex]
                                                    : DragTableOverRectangular[ratioIndex, slendernessIndex];
                                femDragTableType = il ? FemDragTableType.RectangularUpTo : GetTypeByRatioIndex(ratioIndex);
                            }
                        }
                        break;

                    case DaltedorShapeType.LBeam:
                    case DaltedorShapeType.CBeam:
                    case DaltedorShapeType.Ibeam:
                        value = DragTableRolledSections[GetSlendernessIndex(drag.Slenderness)];
                        femDragTableType = FemDragTableType.Rolled;
                        break;

                    // Any other shape type uses the other-sections table.
                    default:
                        value = DragTableOtherSections[GetSlendernessIndex(drag.Slenderness)];
                        femDragTableType = FemDragTableType.Other;
                        break;
                }

                // Selection receives a clone of the rule. The title joins the member title and the
                // property title with a space.
                var coefficient = new ElementCoefficient(_type)
                {
                    Selection = (ISelectionRule)rule.Clone(),
                    Title = member.Title + " " + p.Title,
                    Value = value,
                    Type = _type
                };
                drag.Coefficient = coefficient;
                drag.DragType = femDragTableType;
                Entries.Add(drag);
            }
        }

        /// <summary>
        /// Maps a ratio row index to the matching table type. Any index outside 0 to 3 maps to
        /// BdMore1.
        /// </summary>
        private FemDragTableType GetTypeByRatioIndex(int index)
        {
            switch (index)
            {
                case 0:
                    return FemDragTableType.BdMore1;
                case 1:
                    return FemDragTableType.BdlessEqual1;
                case 2:
                    return FemDragTableType.BdlessEqual05;
                case 3:
                    return FemDragTableType.BdlessEqual025;
                default:
                    return FemDragTableType.BdMore1;
            }
        }

        /// <summary>
        /// The ratio depends on wind direction: Y wind uses Zdistance/Ydistance and Z wind uses the
        /// inverse. Every other type returns 0, which GetRatioIndex places in the b/d &lt;= 0.25
        /// row.
        /// </summary>
        private double GetRatio(IShape shape)
        {
            switch (_type)
            {
                case ElementCoefficientType.CwYWind:
                    return shape.Zdistance / shape.Ydistance;
                case ElementCoefficientType.CwZWind:
                    return shape.Ydistance / shape.Zdistance;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Returns the first band whose bound is at least the slenderness. Example: 25 returns 3
        /// ("&lt;= 30"), 50 returns 5, and 60 returns 6 ("&gt; 50"). NaN fails every comparison and
        /// also returns 6.
        /// </summary>
        public static int GetSlendernessIndex(double slenderness)
        {
            for (int i = 0; i < SlendernessIndex.Length; ++i)
                if (slenderness <= SlendernessIndex[i])
                    return i;
            return SlendernessIndex.Length;
        }

        /// <summary>
        /// Bounds are inclusive. Example: 0.5 returns 2, 1.0 returns 1 and 1.2 returns 0.
        /// </summary>
        private int GetRatioIndex(double ratio)
        {
            if (ratio <= 0.25)
                return 3;
            if (ratio <= 0.5)
                return 2;
            if (ratio <= 1)
                return 1;
            return 0;
        }

        /// <summary>
        /// Z-direction types use the LengthY finder and Y-direction types use the LengthZ finder.
        /// Any other type returns null, so no entries are produced.
        /// </summary>
        private IBeamMemberFinderSingle GetBeamMemberFinder()
        {
            switch (_type)
            {
                case ElementCoefficientType.CwZWind:
                case ElementCoefficientType.ZVDsLowerThan6:
                case ElementCoefficientType.ZRatioEqOrLessThan5:
                case ElementCoefficientType.ZRatioBiggerThan5:
                    return _recognitionTools.BeamMemberFinder.LengthY;

                case ElementCoefficientType.CwYWind:
                case ElementCoefficientType.YVDsLowerThan6:
                case ElementCoefficientType.YRatioEqOrLessThan5:
                case ElementCoefficientType.YRatioBiggerThan5:
                    return _recognitionTools.BeamMemberFinder.LengthZ;
            }
            return null;
        }
    }
}
