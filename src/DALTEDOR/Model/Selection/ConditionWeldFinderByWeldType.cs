/*
 * Selects welds from the recognition tools' weld finder by how many parts each weld joins and by
 * the largest angle between those parts, then returns the element or node ids of the welds that
 * pass. A preset weld type fills in both tests through SetWeldByTypeConditionType, while the
 * Custom type leaves the thresholds and inclusion flags as the caller sets them. Entities runs
 * each included test over the full weld list and, when both are on, keeps only welds that pass
 * both. Clone relies on Edit to copy state, and Save and LoadData must read and write the fields
 * in the same order.
 */
using Common;
using ModelInterface;
using ModelInterface.Selection;
using ModelInterface.Selection.Enums;
using ModelInterface.Weld_Finder;
using DALTEDOR.Collections.Collections.Entity;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DALTEDOR.Model.Selection
{
    /// <summary>
    /// Predefined conditions, which select Welds which satisfy specific conditions
    /// </summary>
    public class ConditionWeldFinderByWeldType : ConditionBase
    {
        public override bool IdBased => false;
        public override bool Editable => true;
        public override ConditionType Type => ConditionType.WeldsByType;

        /// <summary>
        /// Operator and threshold for the part-count test, which Entities applies only while
        /// IsWeldPartsCountIncluded is true; the defaults mean "at least 2 parts".
        /// </summary>
        public ComparisonOperation ComparisonOperation { get; set; } = ComparisonOperation.MoreEqual;
        public int WeldPartsCount { get; set; } = 2;

        public ComparisonOperation ComparisonOperationAngle { get; set; } = ComparisonOperation.LessEqual;
        /// <summary>
        /// The initializer gives 3, but the custom constructor and Clone pass 5, so the starting
        /// angle threshold depends on which constructor runs.
        /// </summary>
        public double WeldPartsAngle { get; set; } = 3;


        /// <summary>
        /// For a preset type the thresholds and flags come from SetWeldByTypeConditionType; for
        /// Custom that call returns early, so both flags stay false and Entities yields an empty
        /// array until a test is switched on.
        /// </summary>
        public ConditionWeldFinderByWeldType(IModel model, ConditionOperation operation, WeldByTypeConditionType weldType) : base(model)
        {
            Operation = operation;
            SetWeldByTypeConditionType(weldType);
        }

        /// <summary>
        /// Sets the type to Custom directly rather than through SetWeldByTypeConditionType, so
        /// neither test is included yet even though thresholds are stored.
        /// </summary>
        public ConditionWeldFinderByWeldType(IModel model, ConditionOperation operation, ComparisonOperation comparisonOperation = ComparisonOperation.MoreEqual,
            int weldpartsCount = 2, ComparisonOperation comparisonOperationAngle = ComparisonOperation.LessEqual,
            double weldPartsAngle = 5) : base(model)
        {
            Operation = operation;
            WeldByTypeConditionType = WeldByTypeConditionType.Custom;
            //conditions
            ComparisonOperation = comparisonOperation;
            WeldPartsCount = weldpartsCount;

            ComparisonOperationAngle = comparisonOperationAngle;
            WeldPartsAngle = weldPartsAngle;

        }

        /// <summary>
        /// Changed only by the constructors, SetWeldByTypeConditionType, Edit and LoadData, which
        /// keeps preset changes going through the method that also sets thresholds.
        /// </summary>
        public WeldByTypeConditionType WeldByTypeConditionType { get; private set; }
        public bool IsWeldPartsCountIncluded { get; set; }
        public bool IsWeldPartsAngleIncluded { get; set; }

        /// <summary>
        /// The text depends only on the operation and the weld type, not on thresholds, e.g. the
        /// operation text followed by "Welds by Custom Type " with a trailing space; skipFirstSign
        /// drops the operation prefix.
        /// </summary>
        public override string GetDescription(bool skipFirstSign, IRecognitionTools recognitionTools)
        {
            string type = "";
            type = GetObjectTypeDescription() + " ";
            return (skipFirstSign ? "" : OperationToString) + type;
        }

        private string GetObjectTypeDescription()
        {
            if (WeldByTypeConditionType == WeldByTypeConditionType.Custom)
                return "Welds by Custom Type";
            return WeldByTypeConditionType.GetDescription();
        }

        /// <summary>
        /// Builds the same string as GetDescription.
        /// </summary>
        public override string GetItemDescription(bool skipFirstSign, IRecognitionTools recognitionTools)
        {
            string type = "";

            type = GetObjectTypeDescription() + " ";
            return (skipFirstSign ? "" : OperationToString) + type;
        }

        /// <summary>
        /// Each preset turns on both tests and fixes both thresholds; for example TWeld means
        /// exactly 3 parts with a largest angle of at least 85, and ButtWeld means exactly 2 parts
        /// with a largest angle of at most 5. Choosing Custom returns before any change, so the
        /// previous flags and thresholds stay in effect.
        /// </summary>
        public void SetWeldByTypeConditionType(WeldByTypeConditionType weldByTypeConditionType)
        {
            WeldByTypeConditionType = weldByTypeConditionType;
            if (WeldByTypeConditionType == WeldByTypeConditionType.Custom)
                return;
            IsWeldPartsAngleIncluded = true;
            IsWeldPartsCountIncluded = true;

            if (WeldByTypeConditionType == WeldByTypeConditionType.ButtWeld)
            {
                ComparisonOperationAngle = ComparisonOperation.LessEqual;
                WeldPartsAngle = 5;
                ComparisonOperation = ComparisonOperation.Equal;
                WeldPartsCount = 2;
            }
            if (WeldByTypeConditionType == WeldByTypeConditionType.LWeld)
            {
                ComparisonOperationAngle = ComparisonOperation.MoreEqual;
                WeldPartsAngle = 85;
                ComparisonOperation = ComparisonOperation.Equal;
                WeldPartsCount = 2;
            }
            if (WeldByTypeConditionType == WeldByTypeConditionType.TWeld)
            {
                ComparisonOperationAngle = ComparisonOperation.MoreEqual;
                WeldPartsAngle = 85;
                ComparisonOperation = ComparisonOperation.Equal;
                WeldPartsCount = 3;
            }
            if (WeldByTypeConditionType == WeldByTypeConditionType.CrossWeld)
            {
                ComparisonOperationAngle = ComparisonOperation.MoreEqual;
                WeldPartsAngle = 85;
                ComparisonOperation = ComparisonOperation.Equal;
                WeldPartsCount = 4;
            }
        }

        /// <summary>
        /// Returns an empty array when there is no weld finder. Each included test filters the
        /// whole weld list on its own; with both included the result is their intersection by weld
        /// id, e.g. count passes welds 1, 2, 3 and angle passes 2, 3, 4, giving 2 and 3. With
        /// neither included the result is empty.
        /// </summary>
        public override int[] Entities(MeshType meshType, EntityIndexSelector entitySelector, IRecognitionTools recognitionTools)
        {
            if (recognitionTools.WeldFinder == null)
                return new int[0];
            List<IWeld> weldsByPartsCount = new List<IWeld>();
            if (IsWeldPartsCountIncluded)
            {
                weldsByPartsCount = recognitionTools.WeldFinder.Welds
                    .Where(ConditionWeldPartsSatisfied)
                    .ToList();
            }
            List<IWeld> weldsByAngleCount = new List<IWeld>();
            if (IsWeldPartsAngleIncluded)
            {
                weldsByAngleCount = recognitionTools.WeldFinder.Welds
                    .Where(ConditionAngleSatisfied)
                    .ToList();
            }
            // A hash set of ids from the angle test gives a constant-time membership check for
            // each weld in the intersection below.
            var weldsByAngle = new HashSet<int>(weldsByAngleCount.Select(weld => weld.Id));
            var weldsByFEMEntityType = new List<IWeld>();
            if (IsWeldPartsCountIncluded && IsWeldPartsAngleIncluded)
            {
                weldsByFEMEntityType = weldsByPartsCount
                    .Where(weld => weldsByAngle.Contains(weld.Id))
                    .ToList();
            }
            else if (IsWeldPartsCountIncluded)
            {
                weldsByFEMEntityType = weldsByPartsCount.ToList();
            }
            else if (IsWeldPartsAngleIncluded)
            {
                weldsByFEMEntityType = weldsByAngleCount.ToList();
            }
            // Element meshes return element ids and every other mesh type returns node ids;
            // Distinct removes ids shared by several matching welds, such as nodes at a common
            // junction.
            return meshType == MeshType.Element
                ? weldsByFEMEntityType.SelectMany(weld => weld.ElementsIds).Distinct().ToArray()
                : weldsByFEMEntityType.SelectMany(weld => weld.NodeIDs).Distinct().ToArray();
        }

        /// <summary>
        /// Compares the weld's part count with WeldPartsCount using the chosen operator; an
        /// operator value not listed here makes no weld match.
        /// </summary>
        private bool ConditionWeldPartsSatisfied(IWeld weld)
        {
            switch (ComparisonOperation)
            {
                case ComparisonOperation.More:
                    return weld.WeldParts.Count > WeldPartsCount;
                case ComparisonOperation.MoreEqual:
                    return weld.WeldParts.Count >= WeldPartsCount;
                case ComparisonOperation.Less:
                    return weld.WeldParts.Count < WeldPartsCount;
                case ComparisonOperation.LessEqual:
                    return weld.WeldParts.Count <= WeldPartsCount;
                case ComparisonOperation.Equal:
                    return weld.WeldParts.Count == WeldPartsCount;
                case ComparisonOperation.NotEqual:
                    return weld.WeldParts.Count != WeldPartsCount;
                default:
                    return false;
            }
        }
        /// <summary>
        /// Compares the largest angle between the weld's parts, computed against Model, with
        /// WeldPartsAngle. Equal and NotEqual use a 1e-10 tolerance because the angle is a double;
        /// an operator value not listed here makes no weld match.
        /// </summary>
        private bool ConditionAngleSatisfied(IWeld weld)
        {
            switch (ComparisonOperationAngle)
            {
                case ComparisonOperation.More:
                    return weld.GetMaxPartsAngle(Model) > WeldPartsAngle;
                case ComparisonOperation.MoreEqual:
                    return weld.GetMaxPartsAngle(Model) >= WeldPartsAngle;
                case ComparisonOperation.Less:
                    return weld.GetMaxPartsAngle(Model) < WeldPartsAngle;
                case ComparisonOperation.LessEqual:
                    return weld.GetMaxPartsAngle(Model) <= WeldPartsAngle;
                case ComparisonOperation.Equal:
                    return weld.GetMaxPartsAngle(Model).IsEqual(WeldPartsAngle, 1e-10);
                case ComparisonOperation.NotEqual:
                    return weld.GetMaxPartsAngle(Model).IsNotEqual(WeldPartsAngle, 1e-10);
                default:
                    return false;
            }
        }

        /// <summary>
        /// The constructor arguments are placeholders: Edit overwrites every field straight after,
        /// so the copy matches this condition.
        /// </summary>
        public override object Clone()
        {
            ConditionWeldFinderByWeldType condition = new ConditionWeldFinderByWeldType(Model, Operation,
                ComparisonOperation.MoreEqual, 2, ComparisonOperation.LessEqual, 5);
            condition.Edit(this);
            return condition;
        }

        /// <summary>
        /// Casts without a check, so passing another condition type throws InvalidCastException.
        /// The weld type is assigned directly instead of through SetWeldByTypeConditionType, so the
        /// copied thresholds are not replaced by preset values.
        /// </summary>
        public override void Edit(ICondition condition)
        {
            ConditionWeldFinderByWeldType item = (ConditionWeldFinderByWeldType)condition;
            Operation = item.Operation;
            WeldByTypeConditionType = item.WeldByTypeConditionType;
            IsWeldPartsAngleIncluded = item.IsWeldPartsAngleIncluded;
            IsWeldPartsCountIncluded = item.IsWeldPartsCountIncluded;

            WeldPartsCount = item.WeldPartsCount;
            ComparisonOperation = item.ComparisonOperation;

            WeldPartsAngle = item.WeldPartsAngle;
            ComparisonOperationAngle = item.ComparisonOperationAngle;
        }

        /// <summary>
        /// Thresholds and operators are compared only for tests that are included, so two
        /// conditions with both flags off are equal whatever their stored thresholds; the angle
        /// uses the same 1e-10 tolerance as the angle test.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!base.Equals(obj))
                return false;
            ConditionWeldFinderByWeldType cond = (ConditionWeldFinderByWeldType)obj;
            if (WeldByTypeConditionType != cond?.WeldByTypeConditionType) return false;
            if (IsWeldPartsCountIncluded != cond.IsWeldPartsCountIncluded)
                return false;
            if (IsWeldPartsAngleIncluded != cond.IsWeldPartsAngleIncluded)
                return false;

            if (IsWeldPartsCountIncluded)
            {
                if (WeldPartsCount != cond.WeldPartsCount)
                    return false;
                if (ComparisonOperation != cond.ComparisonOperation)
                    return false;
            }
            if (IsWeldPartsAngleIncluded)
            {
                if (WeldPartsAngle.IsNotEqual(cond.WeldPartsAngle, 1e-10))
                    return false;
                if (ComparisonOperationAngle != cond.ComparisonOperationAngle)
                    return false;
            }
            return true;
        }

        #region Load/Save

        /// <summary>
        /// Writes after the base data in a fixed order that LoadData reads back field for field;
        /// changing one side without the other breaks loading of saved conditions.
        /// </summary>
        public override bool Save(BinaryWriter binaryWriter)
        {
            base.Save(binaryWriter);
            binaryWriter.WriteEnum(WeldByTypeConditionType);
            binaryWriter.Write(IsWeldPartsCountIncluded);
            binaryWriter.Write(IsWeldPartsAngleIncluded);
            binaryWriter.Write(WeldPartsCount);
            binaryWriter.WriteEnum(ComparisonOperation);
            binaryWriter.Write(WeldPartsAngle);
            binaryWriter.WriteEnum(ComparisonOperationAngle);
            return true;
        }

        /// <summary>
        /// Assigns the weld type directly, so stored thresholds and flags are kept as saved instead
        /// of being reset to preset values.
        /// </summary>
        public override bool LoadData(BinaryReader binaryReader)
        {
            base.LoadData(binaryReader);
            WeldByTypeConditionType = binaryReader.ReadEnum<WeldByTypeConditionType>();

            IsWeldPartsCountIncluded = binaryReader.ReadBoolean();
            IsWeldPartsAngleIncluded = binaryReader.ReadBoolean();
            WeldPartsCount = binaryReader.ReadInt32();
            ComparisonOperation = binaryReader.ReadEnum<ComparisonOperation>();

            WeldPartsAngle = binaryReader.ReadDouble();
            ComparisonOperationAngle = binaryReader.ReadEnum<ComparisonOperation>();
            return true;
        }

        #endregion
    }
}
