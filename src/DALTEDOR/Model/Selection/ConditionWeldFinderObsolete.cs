/*
 * Selects elements or nodes from the weld data held by `recognitionTools.WeldFinder`, according to
 * `WeldFinderType`. Some types also use a count or angle test with a chosen comparison. `Entities`
 * returns an empty array for every type when no weld finder is present. It converts element
 * results to nodes through the model when nodes are asked for. `Save` always writes all settings
 * after the base operation. `LoadData` reads the newer fields only when the file's update number
 * is high enough, and otherwise keeps the defaults. `Equals` compares the extra settings only for
 * the count and angle types.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common;
using ModelInterface;
using ModelInterface.Selection;
using ModelInterface.Weld_Finder;
using DALTEDOR.ApplicationLevel;
using SharedResources.Properties;

namespace DALTEDOR.Model.Selection
{
    /// <summary>
    /// Condition of selecting by WeldFinder data.
    /// </summary>
    public class ConditionWeldFinderObsolete : ConditionBase
    {
        #region Properties

        public override bool IdBased => false;

        public override bool Editable => true;

        /// <summary>
        /// The defaults, a count of at least 2 and an angle of at most 3, are what conditions built
        /// without those arguments use. They are also what files too old to store those fields end
        /// up with.
        /// </summary>
        public int WeldPartsCount { get; set; } = 2;

        public ConditionWeldFinderType WeldFinderType { get; set; }

        public ComparisonOperation ComparisonOperation { get; set; } = ComparisonOperation.MoreEqual;

        public double WeldPartsAngle { get; set; } = 3;

        public ComparisonOperation ComparisonOperationAngle { get; set; } = ComparisonOperation.LessEqual;

        public override ConditionType Type => ConditionType.WeldRuleObsolete;

        #endregion


        /// <summary>
        /// This constructor leaves `Operation` at its default enum value and every threshold at its
        /// default.
        /// </summary>
        public ConditionWeldFinderObsolete(IModel model, ConditionWeldFinderType weldFinderType) 
            : base(model)
        {
            this.WeldFinderType = weldFinderType;
        }

        public ConditionWeldFinderObsolete(IModel model, ConditionOperation operation,
            ConditionWeldFinderType weldFinderType,
            ComparisonOperation comparisonOperation = ComparisonOperation.MoreEqual,
            int weldpartsCount = 2, ComparisonOperation comparisonOperationAngle = ComparisonOperation.LessEqual,
            double weldPartsAngle = 3)
            : base(model)
        {
            this.Operation = operation;
            this.WeldFinderType = weldFinderType;
            this.ComparisonOperation = comparisonOperation;
            this.WeldPartsCount = weldpartsCount;
            this.ComparisonOperationAngle = comparisonOperationAngle;
            this.WeldPartsAngle = weldPartsAngle;
        }

        /// <summary>
        /// All six settings go through the full constructor, so the copy matches the original in
        /// every field that `Equals` can compare.
        /// </summary>
        public override object Clone()
        {
            var sel = new ConditionWeldFinderObsolete(Model, this.Operation, this.WeldFinderType, this.ComparisonOperation,
                this.WeldPartsCount, this.ComparisonOperationAngle, this.WeldPartsAngle);
            return sel;
        }

        /// <summary>
        /// The cast throws `InvalidCastException` if a condition of another class is passed in.
        /// </summary>
        public override void Edit(ICondition condition)
        {
            var _cond = (ConditionWeldFinderObsolete)condition;
            this.Operation = _cond.Operation;
            this.WeldFinderType = _cond.WeldFinderType;
            this.WeldPartsCount = _cond.WeldPartsCount;
            this.ComparisonOperation = _cond.ComparisonOperation;
            this.WeldPartsAngle = _cond.WeldPartsAngle;
            this.ComparisonOperationAngle = _cond.ComparisonOperationAngle;
        }

        /// <summary>
        /// For update numbers above 93 (94 and up) the count comparison and count are read. From 95
        /// on, the angle comparison and angle are read too. A file numbered 94 therefore keeps the
        /// default angle settings of `LessEqual` and 3.
        /// </summary>
        public override bool LoadData(BinaryReader binaryReader)
        {
            base.LoadData(binaryReader);

            this.WeldFinderType = (ConditionWeldFinderType)binaryReader.ReadInt32();
            if (ApplicationSession.GetInstance().UpdateNumberInFile > 93)
            {
                this.ComparisonOperation = (ComparisonOperation)binaryReader.ReadInt32();
                this.WeldPartsCount = binaryReader.ReadInt32();
            }
            if (ApplicationSession.GetInstance().UpdateNumberInFile >= 95)
            {
                ComparisonOperationAngle = (ComparisonOperation)binaryReader.ReadInt32();
                WeldPartsAngle = binaryReader.ReadDouble();
            }
            


            return true;
        }

        /// <summary>
        /// The field order here must match `LoadData`. Because all five fields are always written,
        /// a stream read back with an update number below 95 would misalign.
        /// </summary>
        public override bool Save(BinaryWriter binaryWriter)
        {
            base.Save(binaryWriter);

            binaryWriter.Write((int)this.WeldFinderType);
            binaryWriter.Write((int)ComparisonOperation);
            binaryWriter.Write(WeldPartsCount);
            binaryWriter.Write((int)ComparisonOperationAngle);
            binaryWriter.Write(WeldPartsAngle);

            return true;
        }

        /// <summary>
        /// The sign prefix is left out when `skipFirstSign` is true. A trailing space is always
        /// appended after the type text.
        /// </summary>
        public override string GetDescription(bool skipFirstSign, IRecognitionTools recognitionTools)
        {
            string s = "";

            s = GetObjectTypeDescription() + " ";

            return (skipFirstSign ? "" : OperationToString) + s;
        }

        private string GetObjectTypeDescription()
        {
            switch (WeldFinderType)
            {
                case ConditionWeldFinderType.AllWelds:
                    return Resources.AllWelds;

                case ConditionWeldFinderType.AllWeldsIntersection:
                    return Resources.Selector_All_Welds_Intersection;

                case ConditionWeldFinderType.AllWeldsWithoutIntersection:
                    return Resources.Selector_All_Welds_Without_Intersection;

                case ConditionWeldFinderType.AllWeldsTips:
                    return Resources.Selector_All_Welds_Tips;

                case ConditionWeldFinderType.AllWeldsExceptions:
                    return Resources.Selector_All_Welds_Exceptions;

                case ConditionWeldFinderType.AllWeldsExceptionsAndFreeEdges:
                    return Resources.Selector_All_Welds_Exceptions_Free_Edge;

                case ConditionWeldFinderType.AllWeldedParts:
                    return Resources.Selector_All_Welded_Parts;

                case ConditionWeldFinderType.AllNonWeldedParts:
                    return Resources.Selector_All_NonWelded_Parts;

                // The label, comparison text and threshold are joined with single spaces. For
                // example, the count label, the `MoreEqual` text and 2.
                case ConditionWeldFinderType.WeldPartsCount:
                    return $"{Resources.Selector_WeldPartsCount} {ComparisonOperation.GetDescription()} {WeldPartsCount}";

                case ConditionWeldFinderType.AngleBetweenParts:
                    return $"{Resources.Selector_WeldPartsAngle} {ComparisonOperationAngle.GetDescription()} {WeldPartsAngle}";

                default:
                    // A type with no case here is shown as a dash.
                    return "-";
            }
        }

        /// <summary>
        /// This produces the same text as `GetDescription`, so both trees show identical labels.
        /// </summary>
        public override string GetItemDescription(bool skipFirstSign, IRecognitionTools recognitionTools)
        {
            string s = GetObjectTypeDescription() + " ";

            return (skipFirstSign ? "" : OperationToString) + s;
        }

        public override int[] Entities(MeshType meshType, EntityIndexSelector entitySelector, IRecognitionTools recognitionTools)
        {
            switch (WeldFinderType)
            {
                case ConditionWeldFinderType.AllWelds:
                    // Only this case picks between separate element and node queries on the weld
                    // finder. The intersection, without-intersection and tips cases pass
                    // `meshType` straight through.
                    return recognitionTools.WeldFinder == null
                        ? new int[0]
                        : meshType == MeshType.Element
                            ? recognitionTools.WeldFinder.GetAllWeldsElements(Model).ToArray()
                            : recognitionTools.WeldFinder.GetAllWeldsNodes(Model).ToArray();

                case ConditionWeldFinderType.AllWeldsIntersection:
                    return recognitionTools.WeldFinder == null
                        ? new int[0]
                        : recognitionTools.WeldFinder.GetWeldsIntersections(meshType).ToArray();

                case ConditionWeldFinderType.AllWeldsWithoutIntersection:
                    return recognitionTools.WeldFinder == null
                        ? new int[0]
                        : recognitionTools.WeldFinder.GetWeldsWithoutIntersections(Model, meshType).ToArray();

                case ConditionWeldFinderType.AllWeldsTips:
                    return recognitionTools.WeldFinder == null
                        ? new int[0]
                        : recognitionTools.WeldFinder.GetWeldsTips(Model, meshType).ToArray();

                case ConditionWeldFinderType.AllWeldsExceptionsAndFreeEdges:
                    if (recognitionTools.WeldFinder == null)
                    {
                        return new int[0];
                    }

                    // Weld exception elements are merged with plane elements that have a free
                    // edge, and duplicates are dropped. An element in both lists appears once.
                    var elements = recognitionTools.WeldFinder.GetAllWeldsExceptionsFreeEdge(Model);
                    elements.AddRange(GetElementsFreeEdge());
                    elements = elements.Distinct().ToList();

                    // Node results are derived from the merged element list, not queried from the
                    // weld finder.
                    return meshType == MeshType.Node ? Model.GetNodesByElements(elements) : elements.ToArray();

                case ConditionWeldFinderType.AllWeldsExceptions:
                    if (recognitionTools.WeldFinder == null)
                    {
                        return new int[0];
                    }

                    // It copies the finder's exception ids into an array and converts them to
                    // nodes only when nodes are requested.
                    int[] exceptionElements = recognitionTools.WeldFinder.WeldExceptionElementIds.ToArray();
                    return meshType == MeshType.Node ? Model.GetNodesByElements(exceptionElements) : exceptionElements;

                case ConditionWeldFinderType.AllWeldedParts:
                    if (recognitionTools.WeldFinder == null)
                    {
                        return new int[0];
                    }

                    // The same finder call serves both welded and non-welded parts, with the flag
                    // choosing which: true here, false in the next case.
                    var allWeldedParts = recognitionTools.WeldFinder.GetAllWeldNonWeldedPartElements(true).ToArray();
                    return meshType == MeshType.Node ? Model.GetNodesByElements(allWeldedParts) : allWeldedParts;

                case ConditionWeldFinderType.AllNonWeldedParts:
                    if (recognitionTools.WeldFinder == null)
                    {
                        return new int[0];
                    }

                    var allNonWeldedParts = recognitionTools.WeldFinder.GetAllWeldNonWeldedPartElements(false).ToArray();
                    return meshType == MeshType.Node ? Model.GetNodesByElements(allNonWeldedParts) : allNonWeldedParts;

                case ConditionWeldFinderType.WeldPartsCount:
                    if (recognitionTools.WeldFinder == null)
                    {
                        return new int[0];
                    }

                    // Each weld is kept if its part count passes `ConditionWeldPartsSatisfied`.
                    // The element or node ids of the kept welds are then flattened and
                    // deduplicated, since neighbouring welds can share ids.
                    var weldsCount = recognitionTools.WeldFinder.Welds.Where(ConditionWeldPartsSatisfied);
                    return meshType == MeshType.Element ?
                         weldsCount.SelectMany(weld => weld.ElementsIds).Distinct().ToArray() :
                        weldsCount.SelectMany(weld => weld.NodeIDs).Distinct().ToArray();
                case ConditionWeldFinderType.AngleBetweenParts:
                    if (recognitionTools.WeldFinder == null)
                    {
                        return new int[0];
                    }

                    // This is the same flatten and deduplicate step as the count case, but
                    // filtered by the largest angle between each weld's parts.
                    var weldsAngle = recognitionTools.WeldFinder.Welds.Where(ConditionAngleSatisfied);
                    return meshType == MeshType.Element ?
                        weldsAngle.SelectMany(weld => weld.ElementsIds).Distinct().ToArray() :
                        weldsAngle.SelectMany(weld => weld.NodeIDs).Distinct().ToArray();
                    
                default:
                    return new int[0];
            }
        }

        /// <summary>
        /// It tests the weld's part count against `WeldPartsCount` with the chosen comparison. For
        /// example, with `MoreEqual` and 2, a weld with 3 parts passes and one with 1 part fails.
        /// An unknown comparison rejects every weld.
        /// </summary>
        private bool ConditionWeldPartsSatisfied(IWeld weld)
        {
            switch (ComparisonOperation)
            {
                case ComparisonOperation.Less:
                    return weld.WeldParts.Count < WeldPartsCount;
                case ComparisonOperation.LessEqual:
                    return weld.WeldParts.Count <= WeldPartsCount;
                case ComparisonOperation.More:
                    return weld.WeldParts.Count > WeldPartsCount;
                case ComparisonOperation.MoreEqual:
                    return weld.WeldParts.Count >= WeldPartsCount;
                case ComparisonOperation.Equal:
                    return weld.WeldParts.Count == WeldPartsCount;
                case ComparisonOperation.NotEqual:
                    return !(weld.WeldParts.Count == WeldPartsCount);
                default:
                    return false;
            }
        }

        /// <summary>
        /// The maximum part angle is computed again in each branch through the model. Equal and
        /// not-equal use `IsEqual` and `IsNotEqual` rather than the `==` operator.
        /// </summary>
        private bool ConditionAngleSatisfied(IWeld weld)
        {
            switch (ComparisonOperationAngle)
            {
                case ComparisonOperation.Less:
                    return weld.GetMaxPartsAngle(Model) < WeldPartsAngle;
                case ComparisonOperation.LessEqual:
                    return weld.GetMaxPartsAngle(Model) <= WeldPartsAngle;
                case ComparisonOperation.More:
                    return weld.GetMaxPartsAngle(Model) > WeldPartsAngle;
                case ComparisonOperation.MoreEqual:
                    return weld.GetMaxPartsAngle(Model) >= WeldPartsAngle;
                case ComparisonOperation.Equal:
                    return weld.GetMaxPartsAngle(Model).IsEqual(WeldPartsAngle);
                case ComparisonOperation.NotEqual:
                    return weld.GetMaxPartsAngle(Model).IsNotEqual(WeldPartsAngle);
                default:
                    return false;
            }
        }


        /// <summary>
        /// This finds plane elements with at least one free edge. It walks each pair of
        /// neighbouring corner nodes and wraps the last node back to the first, so a quad a-b-c-d
        /// checks a-b, b-c, c-d and d-a. An edge is free when only one element, the element itself,
        /// contains both of its nodes.
        /// </summary>
        private int[] GetElementsFreeEdge()
        {
            var exceptionElements = new List<int>();

            foreach (var element in Model.Elements)
            {

                var nodes = element.GetCornerNodes();

                // The corner nodes are fetched before this check, but only plane elements are
                // examined further.
                if (element.DaltedorTopology != DaltedorElementTopology.Plane)
                {
                    continue;
                }

                for (int i = 0; i < nodes.Length; i++)
                {
                    // The first node's elements are put in a set so each element of the second
                    // node can be checked against it quickly.
                    var elementsInNode1 = new HashSet<int>(Model.ElementsInNode[nodes[i].Id]);

                    var element2 = i != nodes.Length - 1 ? Model.ElementsInNode[nodes[i + 1].Id] :
                        Model.ElementsInNode[nodes[0].Id];
                    var commonElement = element2.Where(element1 => elementsInNode1.Contains(element1)).ToArray();

                    if (commonElement.Length == 1)
                    {
                        exceptionElements.Add(element.Id);
                        // One free edge is enough to add the element, so the loop stops there and
                        // an element is never added twice.
                        break;
                    }
                }
            }

            return exceptionElements.ToArray();
        }

        public override bool Equals(object obj)
        {
            // The base check runs first, so a null or a different type or operation returns false
            // before the cast.
            if (!base.Equals(obj)) return false;
            var c = (ConditionWeldFinderObsolete)obj;
            if ( WeldFinderType != c?.WeldFinderType ) return false;

            // The count and angle settings are compared for the WeldPartsCount type, and the angle
            // settings for the AngleBetweenParts type. For any other type, two conditions with
            // different settings still count as equal.
            if (WeldFinderType == ConditionWeldFinderType.AngleBetweenParts)
            {
                if (WeldPartsAngle.IsNotEqual(c.WeldPartsAngle)) return false;
                if (ComparisonOperationAngle != c.ComparisonOperationAngle) return false;
            }
            if (WeldFinderType == ConditionWeldFinderType.WeldPartsCount)
            {
                if (WeldPartsCount != c.WeldPartsCount) return false;
                if (ComparisonOperation != c.ComparisonOperation) return false;
                if (WeldPartsAngle.IsNotEqual(c.WeldPartsAngle)) return false;
                if (ComparisonOperationAngle != c.ComparisonOperationAngle) return false;
            }
            return true;
        }
    }
}
