/*
 * Collects mesh entity ids for weld-related categories picked by a rule. A rule type, given to a
 * constructor or to SetRule, turns on a set of include flags and sub-type enums. Entities reads
 * those flags and queries the weld finder and the model for each enabled category. It converts
 * between element ids and node ids to match the requested mesh type, then merges the results
 * without duplicates. The description methods render the rule as text, while Edit, Clone, Save,
 * LoadData and Equals copy, persist and compare the same flag set, so a new flag must be added to
 * each of them.
 */
namespace DALTEDOR.Model.Selection
{
    using Common;
    using ModelInterface;
    using ModelInterface.Selection;
    using ModelInterface.Selection.Enums;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// No ids are stored; every call to Entities recomputes the selection from the weld finder and
    /// the model.
    /// </summary>
    public class ConditionWeldFinderByRule : ConditionBase
    {
        #region Properties

        public override bool IdBased
        {
            get
            {
                return false;
            }
        }

        public override bool Editable
        {
            get
            {
                return true;
            }
        }

        public override ConditionType Type
        {
            get
            {
                return ConditionType.WeldsByRule;
            }
        }

        /// <summary>
        /// Changed only by the constructors, SetRule, Edit and LoadData.
        /// </summary>
        public ConditionWeldFinderRuleType RuleType { get; private set; }

        /// <summary>
        /// Each include flag enables one category in Entities; for a Custom rule SetRule leaves the
        /// flags untouched, so callers set them directly.
        /// </summary>
        public bool IsAllWeldsIncluded { get; set; }

        public bool IsWeldExceptionsIncluded { get; set; }

        public bool IsWeldTipsIncluded { get; set; }

        public bool IsPlateFreeEdgesIncluded { get; set; }

        public bool IsWeldEndsIncluded { get; set; }

        /// <summary>
        /// Read only when IsWeldEndsIncluded is set; FreeEnds drops weld ends that are also weld
        /// intersections.
        /// </summary>
        public WeldEndsType WeldEndsType { get; set; }

        public bool IsWeldPartsIncluded { get; set; }

        /// <summary>
        /// Passed to the weld finder as a bool that is true only for Welded.
        /// </summary>
        public WeldPartWeldedType WeldPartWeldedType { get; set; }

        public bool IsWeldIntersectionsIncluded { get; set; }

        /// <summary>
        /// Read only when IsWeldIntersectionsIncluded is set; it chooses between direct
        /// intersections and every entity connected to them.
        /// </summary>
        public WeldIntersectionType WeldIntersectionType { get; set; }

        #endregion

        #region Methods

        public override string GetDescription(bool skipFirstSign, IRecognitionTools recognitionTools)
        {
            string objectType = "";
            objectType = GetObjectTypeDescription() + " ";
            
            // The returned text always ends with a space after the rule text, and the operation
            // prefix is left out when skipFirstSign is true.
            return (skipFirstSign ? "" : OperationToString) + objectType;
        }

        private string GetObjectTypeDescription()
        {
            // Custom rules get fixed text, and neither their flags nor their sub-types are listed.
            if (RuleType == ConditionWeldFinderRuleType.Custom)
                return "Welds by Custom Rule";

            string result = RuleType.GetDescription();

            // Only WeldEnds and AllWeldsIntersection get a sub-type in parentheses, for example
            // "<rule text> (<FreeEnds text>)"; WeldEndsIntersectionsAndTips gets no suffix even
            // though it enables both categories.
            if (RuleType == ConditionWeldFinderRuleType.WeldEnds)
            {
                result = result + " (" + WeldEndsType.GetDescription() + ")";
            }
            if (RuleType == ConditionWeldFinderRuleType.AllWeldsIntersection)
            {
                result = result + " (" + WeldIntersectionType.GetDescription() + ")";
            }
            return result;
        }

        /// <summary>
        /// Produces the same text as GetDescription; recognitionTools is not used.
        /// </summary>
        public override string GetItemDescription(bool skipFirstSign, IRecognitionTools recognitionTools)
        {
            string filtering = GetObjectTypeDescription() + " ";

            return (skipFirstSign ? "" : OperationToString) + filtering;
        }

        public override int[] Entities(MeshType meshType, EntityIndexSelector entitySelector, IRecognitionTools recognitionTools)
        {
            // Without a weld finder the result is empty, even for plate free edges, which do not
            // need the finder.
            if (recognitionTools.WeldFinder == null)
                return new int[0];

            // Categories can overlap, so this list may hold repeats until the final Distinct.
            var result = new List<int>();

            if (IsAllWeldsIncluded)
            {
                var allWeldsEntities = meshType == MeshType.Element ? recognitionTools.WeldFinder.GetAllWeldsElements(Model).ToArray() :
                                                                    recognitionTools.WeldFinder.GetAllWeldsNodes(Model).ToArray();
                result.AddRange(allWeldsEntities);
            }
            if (IsWeldTipsIncluded)
            {
                var weldTips = recognitionTools.WeldFinder.GetWeldsTips(Model,meshType).ToArray();
                result.AddRange(weldTips);
            }
            if (IsWeldExceptionsIncluded)
            {
                // Exceptions are kept as element ids and are expanded to their nodes only when
                // nodes are requested.
                var exceptionsElements = recognitionTools.WeldFinder.WeldExceptionElementIds.ToArray();
                var exceptions = meshType == MeshType.Node ? Model.GetNodesByElements(exceptionsElements) : exceptionsElements;
                result.AddRange(exceptions);
            }
            if (IsPlateFreeEdgesIncluded)
            {
                var freeEdgeElements = DALTEDOR.Model.Recognition.RecognitionMethods.GetElementsFreeEdge(Model);
                var freeEdges = meshType != MeshType.Node ? freeEdgeElements : Model.GetNodesByElements(freeEdgeElements);
                result.AddRange(freeEdges);
            }
            if (IsWeldEndsIncluded)
            {
                // This set is used further down to keep only weld elements when elements are
                // requested.
                var allWeldsElements = new HashSet<int>(recognitionTools.WeldFinder.GetAllWeldsElements(Model));
                // Welds with no nodes are skipped so that indexing the last node cannot fail; a
                // single-node weld yields the same id twice, and Distinct collapses it.
                var nodesIDs = recognitionTools.WeldFinder.Welds
                    .Where(weld => weld.NodeIDs.Count > 0)
                    .SelectMany(weld => new int[] { weld.NodeIDs[0], weld.NodeIDs[weld.NodeIDs.Count - 1] })
                    .Distinct().ToArray();

                // Example: welds [1,2,3] and [3,4,5] give ends 1, 3 and 5; if the finder reports
                // node 3 as an intersection, FreeEnds keeps only 1 and 5.
                if (WeldEndsType == WeldEndsType.FreeEnds)
                {
                    var intersections = new HashSet<int>(recognitionTools.WeldFinder.GetWeldsIntersections(MeshType.Node));
                    nodesIDs = nodesIDs.Where(nodeId => !intersections.Contains(nodeId)).ToArray();
                }

                // Elements touching an end node are kept only if they are weld elements, so
                // neighbouring plate elements are dropped.
                var weldEnds = meshType != MeshType.Node ?
                    Model.GetElementsByNodes(nodesIDs).Where(allWeldsElements.Contains) :
                    nodesIDs;
                result.AddRange(weldEnds);
            }
            if (IsWeldPartsIncluded)
            {
                var nonWeldedPartElements = recognitionTools.WeldFinder.GetAllWeldNonWeldedPartElements(WeldPartWeldedType == WeldPartWeldedType.Welded).ToArray();
                var nonWeldedParts = meshType == MeshType.Node ? Model.GetNodesByElements(nonWeldedPartElements) : nonWeldedPartElements;
                result.AddRange(nonWeldedParts);
            }
            if (IsWeldIntersectionsIncluded)
            {
                // AllConnectedEntities widens the selection: it takes the intersection nodes, then
                // every element touching them, and for node output every node of those elements.
                if (WeldIntersectionType == WeldIntersectionType.AllConnectedEntities)
                {
                    var intersections = recognitionTools.WeldFinder.GetWeldsIntersections(MeshType.Node);
                    var intersectionElements = Model.GetElementsByNodes(intersections);
                    var entities = meshType != MeshType.Node ?
                        intersectionElements :
                        Model.GetNodesByElements(intersectionElements);
                    result.AddRange(entities);
                }
                else
                {
                    // Otherwise the finder returns intersections directly in the requested mesh
                    // type.
                    var intersections = recognitionTools.WeldFinder.GetWeldsIntersections(meshType);
                    result.AddRange(intersections);
                }
            }
            // Removes the repeats that overlapping categories produce.
            return result.Distinct().ToArray();
        }

        #endregion

        #region ClassMethods

        /// <summary>
        /// Operation keeps whatever value the base constructor gives it.
        /// </summary>
        public ConditionWeldFinderByRule(IModel model, ConditionWeldFinderRuleType ruleType)
            : base(model)
        {
            
            RuleType = ruleType;
            SetRule(ruleType);
        }

        public ConditionWeldFinderByRule(IModel model, ConditionOperation operation, ConditionWeldFinderRuleType ruleType)
            : base(model)
        {
            Operation = operation;
            RuleType = ruleType;
            SetRule(ruleType);
        }

        /// <summary>
        /// A non-Custom rule overwrites all seven include flags. Custom returns early and keeps the
        /// current flags. WeldEndsType and WeldIntersectionType are never set here, so they keep
        /// their earlier or default values.
        /// </summary>
        public void SetRule(ConditionWeldFinderRuleType ruleType)
        {
            RuleType = ruleType;

            if (RuleType == ConditionWeldFinderRuleType.Custom)
                return;

            IsAllWeldsIncluded = (RuleType == ConditionWeldFinderRuleType.Custom || RuleType == ConditionWeldFinderRuleType.AllWelds)
                || RuleType == ConditionWeldFinderRuleType.AllWeldsExceptionsAndFreeEdges;
            IsWeldTipsIncluded = (RuleType == ConditionWeldFinderRuleType.Custom || RuleType == ConditionWeldFinderRuleType.AllWeldsTips)
                || RuleType == ConditionWeldFinderRuleType.WeldEndsIntersectionsAndTips;
            // For example, AllWeldsExceptionsAndFreeEdges enables all welds, exceptions and free
            // edges, while WeldEndsIntersectionsAndTips enables tips, ends and intersections.
            IsPlateFreeEdgesIncluded = RuleType == ConditionWeldFinderRuleType.Custom || RuleType == ConditionWeldFinderRuleType.AllWeldsExceptionsAndFreeEdges;
            IsWeldExceptionsIncluded = (RuleType == ConditionWeldFinderRuleType.Custom || RuleType == ConditionWeldFinderRuleType.AllWeldsExceptions)
                || RuleType == ConditionWeldFinderRuleType.AllWeldsExceptionsAndFreeEdges;
            IsWeldEndsIncluded = (RuleType == ConditionWeldFinderRuleType.Custom || RuleType == ConditionWeldFinderRuleType.WeldEnds)
                || RuleType == ConditionWeldFinderRuleType.WeldEndsIntersectionsAndTips;
            IsWeldIntersectionsIncluded = (RuleType == ConditionWeldFinderRuleType.Custom || RuleType == ConditionWeldFinderRuleType.AllWeldsIntersection)
                || RuleType == ConditionWeldFinderRuleType.WeldEndsIntersectionsAndTips;
            IsWeldPartsIncluded = (RuleType == ConditionWeldFinderRuleType.Custom || RuleType == ConditionWeldFinderRuleType.AllWeldedParts)
                || RuleType == ConditionWeldFinderRuleType.AllNonWeldedParts;

            // AllWeldedParts sets Welded and AllNonWeldedParts sets NonWelded; with parts disabled
            // the previous value stays.
            if (IsWeldPartsIncluded)
            {
                WeldPartWeldedType = RuleType == ConditionWeldFinderRuleType.AllWeldedParts
                    ? WeldPartWeldedType.Welded : 
                    WeldPartWeldedType.NonWelded;
            }
        }

        /// <summary>
        /// The constructor applies the rule defaults through SetRule, then Edit overwrites every
        /// flag and sub-type from the source, so hand-set Custom flags survive cloning.
        /// </summary>
        public override object Clone()
        {
            var condition = new ConditionWeldFinderByRule(Model, Operation, RuleType);
            condition.Edit(this);
            return condition;
        }

        public override void Edit(ICondition condition)
        {
            // Passing a condition of another type throws InvalidCastException at this cast.
            var newCondition = (ConditionWeldFinderByRule)condition;
            Operation = newCondition.Operation;
            // SetRule is not called here, so the flags come from the source rather than from the
            // rule's defaults.
            RuleType = newCondition.RuleType;
            
            IsAllWeldsIncluded = newCondition.IsAllWeldsIncluded;
            IsWeldExceptionsIncluded = newCondition.IsWeldExceptionsIncluded;
            IsWeldTipsIncluded = newCondition.IsWeldTipsIncluded;
            IsPlateFreeEdgesIncluded = newCondition.IsPlateFreeEdgesIncluded;
            IsWeldEndsIncluded = newCondition.IsWeldEndsIncluded;
            WeldEndsType = newCondition.WeldEndsType;
            IsWeldPartsIncluded = newCondition.IsWeldPartsIncluded;
            WeldPartWeldedType = newCondition.WeldPartWeldedType;
            IsWeldIntersectionsIncluded = newCondition.IsWeldIntersectionsIncluded;
            WeldIntersectionType = newCondition.WeldIntersectionType;
        }
        public override bool LoadData(BinaryReader binaryReader)
        {
            // Fields must be read in exactly the order Save writes them: the base data, the rule,
            // the seven flags in this order, then the three sub-type enums.
            base.LoadData(binaryReader);

            RuleType = binaryReader.ReadEnum<ConditionWeldFinderRuleType>();
            IsAllWeldsIncluded = binaryReader.ReadBoolean();
            IsWeldExceptionsIncluded = binaryReader.ReadBoolean();
            IsWeldTipsIncluded = binaryReader.ReadBoolean();
            IsPlateFreeEdgesIncluded = binaryReader.ReadBoolean();
            IsWeldEndsIncluded = binaryReader.ReadBoolean();
            IsWeldPartsIncluded = binaryReader.ReadBoolean();
            IsWeldIntersectionsIncluded = binaryReader.ReadBoolean();

            WeldEndsType = binaryReader.ReadEnum<WeldEndsType>();
            WeldPartWeldedType = binaryReader.ReadEnum<WeldPartWeldedType>();
            WeldIntersectionType = binaryReader.ReadEnum<WeldIntersectionType>();

            return true;
        }
        public override bool Save(BinaryWriter binaryWriter)
        {
            base.Save(binaryWriter);

            // Changing this order or adding a field requires the same change in LoadData, or
            // existing data will be misread.
            binaryWriter.WriteEnum(RuleType);
            binaryWriter.Write(IsAllWeldsIncluded);
            binaryWriter.Write(IsWeldExceptionsIncluded);
            binaryWriter.Write(IsWeldTipsIncluded);
            binaryWriter.Write(IsPlateFreeEdgesIncluded);
            binaryWriter.Write(IsWeldEndsIncluded);
            binaryWriter.Write(IsWeldPartsIncluded);
            binaryWriter.Write(IsWeldIntersectionsIncluded);

            binaryWriter.WriteEnum(WeldEndsType);
            binaryWriter.WriteEnum(WeldPartWeldedType);
            binaryWriter.WriteEnum(WeldIntersectionType);
            return true;
        }
        public override bool Equals(object obj)
        {
            var condition = obj as ConditionWeldFinderByRule;
            // If obj is not this type, condition is null and the lifted comparison with null is
            // true, so the method returns false before any member is dereferenced.
            if (RuleType != condition?.RuleType)
                return false;
            if (IsAllWeldsIncluded != condition.IsAllWeldsIncluded)
                return false;            
            if (IsPlateFreeEdgesIncluded != condition.IsPlateFreeEdgesIncluded)
                return false;
            if (IsWeldEndsIncluded != condition.IsWeldEndsIncluded)
                return false;
            if (IsWeldExceptionsIncluded != condition.IsWeldExceptionsIncluded)
                return false;
            if (IsWeldIntersectionsIncluded != condition.IsWeldIntersectionsIncluded)
                return false;
            if (IsWeldTipsIncluded != condition.IsWeldTipsIncluded)
                return false;
            if (IsWeldPartsIncluded != condition.IsWeldPartsIncluded)
                return false;
            // Sub-types are compared only when their category is enabled, so a difference in an
            // unused sub-type does not make two conditions unequal; Operation is not compared at
            // all.
            if(IsWeldEndsIncluded)
            {
                if (WeldEndsType != condition.WeldEndsType)
                    return false;
            }
            if(IsWeldPartsIncluded)
            {
                if (WeldPartWeldedType != condition.WeldPartWeldedType)
                    return false;
            }
            if(IsWeldIntersectionsIncluded)
            {
                if (WeldIntersectionType != condition.WeldIntersectionType)
                    return false;
            }
            return true;
        }

        #endregion
    }
}
