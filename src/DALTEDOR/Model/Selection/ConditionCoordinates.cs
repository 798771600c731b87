/*
 * Selects nodes or elements by their X, Y and Z coordinates, with each axis owning two comparison
 * slots in Operations and OperationValues at indexes 2·axis and 2·axis+1. Entities routes to
 * GetNodeIDs, which tests every model node against each axis that has a condition, or to
 * GetElementIDs, which reuses that node set and keeps elements whose corner nodes all passed. The
 * same six slots drive the description text, are copied by Edit and Clone, are written and read in
 * slot order by Save and LoadData, and are compared by Equals.
 */
using ModelInterface;
using ModelInterface.Elements;
using ModelInterface.Node;
using ModelInterface.Selection;
using DALTEDOR.Collections.Collections.Entity;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DALTEDOR.Model.Selection
{
    public class ConditionCoordinates : ConditionBase
    {
        /// <summary>
        /// Half-width of the band used by every comparison in NodeSatisfyCondition; with value 5,
        /// Equal accepts coordinates strictly between 4.999 and 5.001, and Less needs one below
        /// 4.999.
        /// </summary>
        private const double Tolerance = 0.001;

        public string UnitDescription
        {
            get
            {
                // Falls back to an empty string when the model, its settings or its unit system is
                // null.
                return Model?.ProjectSettings?.UnitSystem?.LengthUnitDescriptionShort ?? "";
            }
        }

        public override ConditionType Type
        {
            get
            {
                return ConditionType.Coordinates;
            }
        }

        /// <summary>
        /// The description code reads slots 0 and 1 as X, 2 and 3 as Y, and 4 and 5 as Z; the first
        /// slot of a pair is written before the axis name and the second after it, and
        /// OperationValues holds the coordinate for the slot at the same index.
        /// </summary>
        public ComparisonOperation[] Operations { get; } = new ComparisonOperation[6];
        public double[] OperationValues { get; } = new double[6];

        /// <summary>
        /// True when either slot holds Equal or NotEqual. The node test then looks only at the
        /// slot holding the equality, preferring the first slot when both do.
        /// </summary>
        private bool HasEqualCondition(Axis axis)
        {
            return Operations[(int)axis * 2] == ComparisonOperation.Equal        |
                   Operations[(int)axis * 2 + 1] == ComparisonOperation.Equal    |
                   Operations[(int)axis * 2] == ComparisonOperation.NotEqual     |
                   Operations[(int)axis * 2 + 1] == ComparisonOperation.NotEqual;
        }
        /// <summary>
        /// True when the axis has an equality slot or at least one None slot; with one slot None,
        /// GetNodeIDs ORs both tests, and because None always fails in NodeSatisfyCondition, only
        /// the filled slot decides.
        /// </summary>
        private bool HasSingleCondition(Axis axis)
        {
            if (HasEqualCondition(axis)) return true;
            return Operations[(int)axis * 2] == ComparisonOperation.None       |
                   Operations[(int)axis * 2 + 1] == ComparisonOperation.None;
        }
        /// <summary>
        /// Flags two real bounds with the same value where the first is not MoreEqual and the
        /// second is not LessEqual, e.g. More 5 with Less 5, which no coordinate passes; equality
        /// and one-sided axes are never reported here.
        /// </summary>
        public bool HasEmptyRange(Axis axis)
        {
            if (HasSingleCondition(axis)) return false;
            return OperationValues[(int)axis * 2] == OperationValues[(int)axis * 2 + 1] &
                   Operations[(int)axis * 2] != ComparisonOperation.MoreEqual &
                   Operations[(int)axis * 2 + 1] != ComparisonOperation.LessEqual;
        }
        /// <summary>
        /// GetNodeIDs skips axes for which this is false, so a condition with all six slots None
        /// selects every node.
        /// </summary>
        public bool HasCondition(Axis axis)
        {
            return Operations[(int)axis * 2] != ComparisonOperation.None |
                   Operations[(int)axis * 2 + 1] != ComparisonOperation.None;
        }

        /// <summary>
        /// Ascending or equal values mean a band between them, tested with AND; descending values,
        /// e.g. 10 then 2, mean outside the band, tested with OR.
        /// </summary>
        private bool IsInsideRangeCondition(Axis axis)
        {
            return OperationValues[(int)axis * 2] < OperationValues[(int)axis * 2 + 1] |
                   OperationValues[(int)axis * 2] == OperationValues[(int)axis * 2 + 1];
        }

        public ConditionCoordinates(IModel model) : base(model)
        {
        }

        public override int[] Entities(MeshType meshType, EntityIndexSelector entitySelector, IRecognitionTools recognitionTools)
        {
            return meshType == MeshType.Element ? GetElementIDs() : GetNodeIDs();
        }

        private int[] GetNodeIDs()
        {
            var selectedNodeIDs = new List<int>();
            // These flags depend only on the slots, so they are worked out once before the loop
            // over nodes.
            var axisHasCondition = new Dictionary<Axis, bool> {
                { Axis.X, HasCondition(Axis.X) }, 
                { Axis.Y, HasCondition(Axis.Y) }, 
                { Axis.Z, HasCondition(Axis.Z) } };
            var conditionalAxes = axisHasCondition.Where(p => p.Value).Select(p => p.Key).ToArray();
            var axisHasEqualCondition = new Dictionary<Axis, bool> {
                { Axis.X, HasEqualCondition(Axis.X) },
                { Axis.Y, HasEqualCondition(Axis.Y) },
                { Axis.Z, HasEqualCondition(Axis.Z) } };
            var axisHasSingleCondition = new Dictionary<Axis, bool> {
                { Axis.X, HasSingleCondition(Axis.X) },
                { Axis.Y, HasSingleCondition(Axis.Y) },
                { Axis.Z, HasSingleCondition(Axis.Z) } };
            var axisIsInsideRangeCondition = new Dictionary<Axis, bool> {
                { Axis.X, IsInsideRangeCondition(Axis.X) },
                { Axis.Y, IsInsideRangeCondition(Axis.Y) },
                { Axis.Z, IsInsideRangeCondition(Axis.Z) } };

            foreach (var node in Model.Nodes)
            {
                var satisfyConditioning = true;
                // A node is kept only if every conditioned axis passes; the first failing axis
                // stops the checks for that node.
                foreach (var axis in conditionalAxes)
                {
                    // The checks run in a fixed order (equality, one-sided, band, outside-band),
                    // and each branch ends in continue or break, so later branches only see axes
                    // the earlier ones didn't match.
                    if (axisHasEqualCondition[axis])
                    {
                        // Uses the first slot if it holds Equal or NotEqual, else the second; the
                        // other slot of the pair is ignored.
                        var slot = (int)axis * 2 + (Operations[(int)axis * 2] == ComparisonOperation.Equal || Operations[(int)axis * 2] == ComparisonOperation.NotEqual ? 0 : 1);
                        if (NodeSatisfyCondition(node, axis, Operations[slot], OperationValues[slot]))
                            continue;
                        else
                        {
                            satisfyConditioning = false;
                            break;
                        }
                    }

                    if (axisHasSingleCondition[axis])
                    {
                        if (NodeSatisfyCondition(node, axis, Operations[(int)axis * 2], OperationValues[(int)axis * 2]) |
                            NodeSatisfyCondition(node, axis, Operations[(int)axis * 2 + 1], OperationValues[(int)axis * 2 + 1]))
                            continue;
                        else
                        {
                            satisfyConditioning = false;
                            break;
                        }
                    }

                    if (axisIsInsideRangeCondition[axis])
                    {
                        if (NodeSatisfyCondition(node, axis, Operations[(int)axis * 2], OperationValues[(int)axis * 2]) &
                            NodeSatisfyCondition(node, axis, Operations[(int)axis * 2 + 1], OperationValues[(int)axis * 2 + 1]))
                            continue;
                        else
                        {
                            satisfyConditioning = false;
                            break;
                        }
                    }

                    // Reached only for two non-equality comparisons with descending values: the
                    // node passes beyond either bound, so MoreEqual 10 with LessEqual 2 accepts 12
                    // and 1 but not 5.
                    if (NodeSatisfyCondition(node, axis, Operations[(int)axis * 2], OperationValues[(int)axis * 2]) |
                        NodeSatisfyCondition(node, axis, Operations[(int)axis * 2 + 1], OperationValues[(int)axis * 2 + 1]))
                        continue;
                    else
                    {
                        satisfyConditioning = false;
                        break;
                    }
                }

                if (satisfyConditioning)
                {
                    selectedNodeIDs.Add(node.Id);
                }
            }

            int[] result = selectedNodeIDs.ToArray();
            return result;
        }

        private int[] GetElementIDs()
        {
            int[] selectedNodeIDs = GetNodeIDs();
            var selectedNodeIds = new HashSet<int>(selectedNodeIDs);
            var elements = Model.Elements.GetEntities(Model.GetElementsByNodes(selectedNodeIDs)); ;
            // The HashSet gives fast lookups, and a candidate is kept only if all its corner node
            // IDs were selected; no other nodes of the element are tested.
            return elements.Where(x => x.GetCornerNodesIds().All(selectedNodeIds.Contains)).Select(e => e.Id).ToArray();
        }

        /// <summary>
        /// Indexes Xyz by the axis value; with value 5 and coordinate 5.0005, Less and More are
        /// false while LessEqual, MoreEqual and Equal are true. None and any unlisted operation
        /// return false.
        /// </summary>
        private bool NodeSatisfyCondition(INode node, Axis axis, ComparisonOperation compareOperation, double coordinate)
        {
            switch (compareOperation)
            {
                case ComparisonOperation.Less:
                    return node.Location.Xyz[(int)axis] < coordinate - Tolerance;
                case ComparisonOperation.More:
                    return node.Location.Xyz[(int)axis] > coordinate + Tolerance;
                case ComparisonOperation.LessEqual:
                    return node.Location.Xyz[(int)axis] <= coordinate + Tolerance;
                case ComparisonOperation.MoreEqual:
                    return node.Location.Xyz[(int)axis] >= coordinate - Tolerance;
                case ComparisonOperation.NotEqual:
                    return !(coordinate - Tolerance < node.Location.Xyz[(int)axis] && node.Location.Xyz[(int)axis] < coordinate + Tolerance);
                case ComparisonOperation.Equal:
                    return coordinate - Tolerance < node.Location.Xyz[(int)axis] && node.Location.Xyz[(int)axis] < coordinate + Tolerance;
                default:
                    return false;
            }
        }

        public override string GetDescription(bool skipFirstSign, IRecognitionTools recognitionTools)
        {
            // Prefixes the axis texts with OperationToString; GetItemDescription gives the same
            // text without it.
            return OperationToString +
                   GetAxisDescription("X", Operations[0], OperationValues[0], Operations[1], OperationValues[1]) +
                   GetAxisDescription("Y", Operations[2], OperationValues[2], Operations[3], OperationValues[3]) +
                   GetAxisDescription("Z", Operations[4], OperationValues[4], Operations[5], OperationValues[5]);
        }

        public override string GetItemDescription(bool skipFirstSign, IRecognitionTools recognitionTools)
        {
            return GetAxisDescription("X", Operations[0], OperationValues[0], Operations[1], OperationValues[1]) +
                   GetAxisDescription("Y", Operations[2], OperationValues[2], Operations[3], OperationValues[3]) +
                   GetAxisDescription("Z", Operations[4], OperationValues[4], Operations[5], OperationValues[5]);
        }

        /// <summary>
        /// Both None gives empty text; an equality or None pairing gives a one-sided text such as
        /// "3=X; " for Equal 3; two bounds give "0&lt;=X&lt;10; " for MoreEqual 0 and Less 10, or
        /// an "or" text when value1 exceeds value2.
        /// </summary>
        private string GetAxisDescription(string axis, 
            ComparisonOperation operation1, double value1, 
            ComparisonOperation operation2, double value2)
        {
            if (operation1 == ComparisonOperation.None & operation2 == ComparisonOperation.None)
            {
                return "";
            }

            if (operation1 == ComparisonOperation.Equal | operation1 == ComparisonOperation.NotEqual |
                operation2 == ComparisonOperation.None)
            {
                return value1.ToString() + GetOperationInsideRangeDescription(operation1) + axis + "; ";
            }

            if (operation2 == ComparisonOperation.Equal | operation2 == ComparisonOperation.NotEqual |
                operation1 == ComparisonOperation.None)
            {
                return axis + GetOperationInsideRangeDescription(operation2) + value2.ToString() + "; ";
            }

            if (value1 < value2 || value1 == value2)
            {
                return value1.ToString() +
                    GetOperationInsideRangeDescription(operation1) +
                    axis +
                    GetOperationInsideRangeDescription(operation2) +
                    Convert.ToString(value2) + "; ";
            }
            else return value2.ToString() +
                        GetOperationInsideRangeDescription(operation2) +
                        axis + " or " + axis +
                        GetOperationOutsideRangeDescription(operation1) +
                        Convert.ToString(value1) + ";";
        }

        /// <summary>
        /// Both directions share a symbol because the value sits on the side that makes it read
        /// correctly: More 0 in the first slot gives "0&lt;X".
        /// </summary>
        private string GetOperationInsideRangeDescription(ComparisonOperation operationType)
        {
            switch (operationType)
            {
                case ComparisonOperation.None:
                    return "";
                case ComparisonOperation.Less:
                case ComparisonOperation.More:
                    return "<";
                case ComparisonOperation.LessEqual:
                case ComparisonOperation.MoreEqual:
                    return "<=";
                case ComparisonOperation.Equal:
                    return "=";
                case ComparisonOperation.NotEqual:
                    return "<>";
            }
            return "";
        }

        /// <summary>
        /// Symbols depend on direction here because the axis name comes before the value.
        /// </summary>
        private string GetOperationOutsideRangeDescription(ComparisonOperation operationType)
        {
            switch (operationType)
            {
                case ComparisonOperation.None:
                    return "";
                case ComparisonOperation.Less:
                    return "<";
                case ComparisonOperation.More:
                    return ">";
                case ComparisonOperation.LessEqual:
                    return "<=";
                case ComparisonOperation.MoreEqual:
                    return ">=";
                case ComparisonOperation.Equal:
                    return "=";
                case ComparisonOperation.NotEqual:
                    return "<>";
            }
            return "";
        }

        public override void Edit(ICondition condition)
        {
            // The cast throws InvalidCastException for any other condition type.
            var xYZ = (ConditionCoordinates)condition;

            Operation = xYZ.Operation;
            // Copies into the existing arrays because Operations and OperationValues have no
            // setter.
            for (int i = 0; i <= xYZ.Operations.Length - 1; i++)
            {
                Operations[i] = xYZ.Operations[i];
                OperationValues[i] = xYZ.OperationValues[i];
            }
        }

        public override object Clone()
        {
            // Shares the model but gets its own slot arrays, so editing the clone leaves this
            // condition unchanged.
            var clone = new ConditionCoordinates(Model) { Operation = Operation };
            for (int i = 0; i < Operations.Length; i++)
            {
                clone.Operations[i] = Operations[i];
                clone.OperationValues[i] = OperationValues[i];
            }
            return clone;
        }

        public override bool LoadData(BinaryReader binaryReader)
        {
            base.LoadData(binaryReader);
            // Reads six Int32 and Double pairs after the base data; the order must match Save or
            // the stream is misread.
            for (int i = 0; i < Operations.Length; i++)
            {
                Operations[i] = (ComparisonOperation)binaryReader.ReadInt32();
                OperationValues[i] = binaryReader.ReadDouble();
            }
            return true;
        }

        public override bool Save(BinaryWriter binaryWriter)
        {
            base.Save(binaryWriter);
            for (int i = 0; i < Operations.Length; i++)
            {
                binaryWriter.Write((int)Operations[i]);
                binaryWriter.Write(OperationValues[i]);
            }
            return true;
        }

        public override bool Equals(object obj)
        {
            if (!base.Equals(obj)) return false;

            var otherXYZCondition = obj as ConditionCoordinates;
            if (otherXYZCondition == null) return false;

            for (int i = 0; i < Operations.Length; i++)
            {
                if (Operations[i] != otherXYZCondition.Operations[i]) return false;
                // Values compare exactly, without Tolerance, so 5.0 and 5.0001 make two conditions
                // unequal.
                if (OperationValues[i] != otherXYZCondition.OperationValues[i]) return false;
            }
            return true;
        }
    }
}
