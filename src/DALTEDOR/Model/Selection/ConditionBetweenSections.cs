/*
 * Selects elements whose centres lie between two sections from the stiffened panel finder, with
 * each end bound inclusive or exclusive on its own flag. The sections are stored only as ids and
 * are looked up again through IRecognitionTools on every call, so a missing section yields an
 * empty selection and a NotFound title. GetElementIDs picks the axis from section A's type, orders
 * the two coordinates and tests each element centre with NodeSatisfyCondition. Entities then
 * returns those elements or their nodes. The operation always reads as Add, and the ids and flags
 * persist through Save and LoadData.
 */
using System;
using ModelInterface;
using DALTEDOR.Collections.Collections.Entity;
using System.IO;
using ModelInterface.Selection;
using DALTEDOR.ApplicationLevel;
using System.Collections.Generic;
using SharedResources.Properties;
using System.Linq;

namespace DALTEDOR.Model.Selection
{
    public class ConditionBetweenSections : ConditionBase
    {
        /// <summary>
        /// Slack applied at every bound comparison: it widens inclusive bounds and narrows
        /// exclusive ones by 0.000001.
        /// </summary>
        private const double Tolerance = 0.000001;

        public override ModelInterface.Selection.ConditionType Type => ModelInterface.Selection.ConditionType.BetweenSections;
        /// <summary>
        /// Always reports Add. The setter discards assignments, including the one Clone makes.
        /// </summary>
        public override ConditionOperation Operation { get => ConditionOperation.Add; set { } }
        public IPanelFinderSection EndASection(IRecognitionTools recognitionTools) 
        {
            // Looked up by id on each call, so the result follows the finder's current sections
            // and can be null when the id is not found.
            return recognitionTools.StiffenedPanelFinder.Sections.GetById(EndASectionId);
        }

        public IPanelFinderSection EndBSection(IRecognitionTools recognitionTools) 
        { 
            return recognitionTools.StiffenedPanelFinder.Sections.GetById(EndBSectionId);
        }

        public int EndASectionId { get; set; }
        public int EndBSectionId { get; set; }
        public bool IncludeEndBSectionElements { get; set; }
        /// <summary>
        /// Defaults differ: section A's elements are included and B's are excluded unless set
        /// otherwise. These values are kept when LoadData reads a file older than update 115.
        /// </summary>
        public bool IncludeEndASectionElements { get; set; } = true;
        public ConditionBetweenSections(IModel model):base(model)
        {
            
        }

        public override string GetDescription(bool skipFirstSign, IRecognitionTools recognitionTools)
        {
            // A section that can't be found shows as the NotFound text in the title.
            return string.Format(Resources.BetweenTwoSectionsTitleFormat, EndASection(recognitionTools)?.Title ?? Resources.NotFound, EndBSection(recognitionTools)?.Title ?? Resources.NotFound);
        }

        public ConditionBetweenSections(IModel model, IPanelFinderSection endASection, IPanelFinderSection endBSection): this(model)
        {
            EndASectionId = endASection.Id;
            EndBSectionId = endBSection.Id;
        }

        private int[] GetElementIDs(IRecognitionTools recognitionTools)
        {
            var endASection = EndASection(recognitionTools);
            var endBSection = EndBSection(recognitionTools);
            if (endASection == null || endBSection == null)
                return new int[0];
            // Only section A's type picks the axis, and B is assumed to be parallel. Whichever of A
            // and B has the lower coordinate is the lower bound; each keeps its own inclusion flag.
            var axis = GetAxis(endASection.Type);
            var (lower, includeLower, upper, includeUpper) = endASection.Coordinate <= endBSection.Coordinate
                ? (endASection, IncludeEndASectionElements, endBSection, IncludeEndBSectionElements)
                : (endBSection, IncludeEndBSectionElements, endASection, IncludeEndASectionElements);
            // Inclusive bounds widen the range by Tolerance and exclusive bounds narrow it. With the
            // lower section at 10 and inclusion on, a centre at 9.9999995 still passes.
            var firstComparison = includeLower ? ComparisonOperation.MoreEqual : ComparisonOperation.More;
            var secondComparison = includeUpper ? ComparisonOperation.LessEqual : ComparisonOperation.Less;
            return Model.Elements.Where(x => NodeSatisfyCondition(x.GetCenterArray, axis, firstComparison, lower.Coordinate) && NodeSatisfyCondition(x.GetCenterArray, axis, secondComparison, upper.Coordinate)).Select(x => x.Id).ToArray();
        }

        private Axis GetAxis(SectionType sectionType)
        {
            // Frame maps to X, Longitudinal to Y and Deck to Z. Any other section type falls back
            // to X.
            var result = Axis.X;
            switch (sectionType)
            {
                case SectionType.Frame:
                    result = Axis.X; ;
                    break;
                case SectionType.Longitudinal:
                    result = Axis.Y;
                    break;
                case SectionType.Deck:
                    result = Axis.Z;
                    break;
            }
            return result;
        }

        public override int[] Entities(MeshType meshType, EntityIndexSelector entitySelector, IRecognitionTools recognitionTools)
        {
            var elementIDs = GetElementIDs(recognitionTools);
            // For the Node mesh type, the selected elements are converted to their nodes through
            // the model.
            if (meshType == MeshType.Node)
            {
                return Model.GetNodesByElements(elementIDs);
            }

            return elementIDs;
        }

        private bool NodeSatisfyCondition(double[] center, Axis axis, ComparisonOperation compareOperation, double coordinate)
        {
            switch (compareOperation)
            {
                case ComparisonOperation.Less:
                    // The axis value cast to int indexes the centre array. Strict comparisons
                    // shrink the range: with coordinate 10, Less needs a value below 9.999999.
                    return center[(int)axis] < coordinate - Tolerance;
                case ComparisonOperation.More:
                    return center[(int)axis] > coordinate + Tolerance;
                case ComparisonOperation.LessEqual:
                    return center[(int)axis] <= coordinate + Tolerance;
                case ComparisonOperation.MoreEqual:
                    return center[(int)axis] >= coordinate - Tolerance;
                case ComparisonOperation.NotEqual:
                    // NotEqual is the negation of Equal, so it is true outside the open band of
                    // coordinate ± Tolerance.
                    return !(coordinate - Tolerance < center[(int)axis]) || !(center[(int)axis] < coordinate + Tolerance);
                case ComparisonOperation.Equal:
                    return coordinate - Tolerance < center[(int)axis] && center[(int)axis] < coordinate + Tolerance;
                default:
                    return false;
            }
        }

        public override void Edit(ICondition condition)
        {
            // The cast below throws InvalidCastException if condition is not a
            // ConditionBetweenSections.
            base.Edit(condition);
            var betweenSectionsCondition = (ConditionBetweenSections)condition;
            EndASectionId = betweenSectionsCondition.EndASectionId;
            EndBSectionId = betweenSectionsCondition.EndBSectionId;
            IncludeEndASectionElements = betweenSectionsCondition.IncludeEndASectionElements;
            IncludeEndBSectionElements = betweenSectionsCondition.IncludeEndBSectionElements;
        }

        public override bool LoadData(BinaryReader binaryReader)
        {
            base.LoadData(binaryReader);
            // Files below update 115 store none of these fields, so the ids and flags keep their
            // current values. When present, they are read in the same order Save writes them.
            if (ApplicationSession.GetInstance().UpdateNumberInFile >= 115)
            {
                IncludeEndASectionElements = binaryReader.ReadBoolean();
                IncludeEndBSectionElements = binaryReader.ReadBoolean();
                EndASectionId = binaryReader.ReadInt32();
                EndBSectionId = binaryReader.ReadInt32();
            }
            return true;
        }

        public override bool Save(BinaryWriter binaryWriter)
        {
            base.Save(binaryWriter);
            // Always written, regardless of the file version that LoadData checks.
            binaryWriter.Write(IncludeEndASectionElements);
            binaryWriter.Write(IncludeEndBSectionElements);
            binaryWriter.Write(EndASectionId);
            binaryWriter.Write(EndBSectionId);
            return true;
        }

        public override object Clone()
        {
            var condition = new ConditionBetweenSections(Model)
            {
                EndASectionId = EndASectionId,
                EndBSectionId = EndBSectionId,
                IncludeEndASectionElements = IncludeEndASectionElements,
                IncludeEndBSectionElements = IncludeEndBSectionElements,
                Operation = Operation
            };
            return condition;
        }

        public IEnumerable<IPanelFinderSection> GetAllSections(IRecognitionTools recognitionTools)
        {
            // Section A's type is used when A exists, otherwise B's. With neither found the result
            // is empty. The result is a deferred LINQ query over the finder's sections.
            var section = EndASection(recognitionTools) ?? EndBSection(recognitionTools);
            if (section == null)
                return new List<IPanelFinderSection>();

            return recognitionTools.StiffenedPanelFinder.GetAllSections().Where(x => x.Type == section.Type);
        }
    }
}
