/*
 * Stores a constraint definition, meaning a set of entity IDs of one type with the degrees of
 * freedom they are constrained in, and builds a short text that describes those entities.
 * DegreeOfFreedom is a value-type set of six translation and rotation flags that can be built from
 * an integer array, printed as text and combined with another set.
 */
using Common;
using DALTEDOR.Collections.Collections.Entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelInterface.Constraint
{
    [Serializable]
    public class ConstraintDefinition : EntityIdTitle
    {
        private readonly string _title;

        public string Title
        {
            // An empty title is shown as "Definition".
            get { return _title.Length > 0 ? _title : "Definition"; }
        }

        public int[] Ids { get; }

        public ConstrainedEntityType EntityType { get; }

        public DegreeOfFreedom Dof
        {
            get; private set;
        }

        public ConstraintDefinition(int id, string title, ConstrainedEntityType type, IEnumerable<int> ids, DegreeOfFreedom dof)
               : base(id, title, "")
        {
            _title = title;
            EntityType = type;
            // The IDs are copied into an array once, so later changes to the source sequence do
            // not affect this definition.
            Ids = ids.ToArray();
            Dof = dof;
        }

        /// <summary>
        /// The description depends on the number of IDs. With one ID it reads like "1 node with
        /// ID=5", using the lowercased description text of the entity type. With two to nine IDs it
        /// lists them all, for example "Nodes: 3, 7, 9". With ten or more it gives only a count,
        /// for example "12 nodes".
        /// </summary>
        public string GetEntityDescription()
        {
            if (Ids.Length == 1)
            {
                var type = EntityType.GetDescription().ToLower();
                return $"1 {type} with ID={Ids.First()}";
            }

            // This branch also covers zero IDs, which produces just the label, for example
            // "Points: ".
            if (Ids.Length < 10)
            {
                string entitiesString;
                switch (EntityType)
                {
                    case ConstrainedEntityType.Point:
                        entitiesString = "Points: ";
                        break;
                    case ConstrainedEntityType.Curve:
                        entitiesString = "Curves: ";
                        break;
                    case ConstrainedEntityType.Surface:
                        entitiesString = "Surfaces: ";
                        break;
                    case ConstrainedEntityType.Node:
                        entitiesString = "Nodes: ";
                        break;
                    default:
                        // For entity types not listed here, only the label is returned and no IDs
                        // follow it.
                        return "Entities: ";
                }

                for (var i = 0; i < Ids.Length; i++)
                {
                    entitiesString += Ids[i] + (i != Ids.Length - 1 ? ", " : "");
                }
                return entitiesString;
            }
            switch (EntityType)
            {
                case ConstrainedEntityType.Point:
                    return $"{Ids.Length} points";
                case ConstrainedEntityType.Curve:
                    return $"{Ids.Length} curves";
                case ConstrainedEntityType.Surface:
                    return $"{Ids.Length} surfaces";
                case ConstrainedEntityType.Node:
                    return $"{Ids.Length} nodes";
                default:
                    return $"{Ids.Length} entities";
            }
        }
    }
    /// <summary>
    /// Holds six flags, one per degree of freedom. Because this is a struct, Mix changes only the
    /// instance it is called on, so calling it on a copy returned from a property leaves the
    /// original unchanged.
    /// </summary>
    public struct DegreeOfFreedom
    {
        public bool Tx;
        public bool Ty;
        public bool Tz;
        public bool Rx;
        public bool Ry;
        public bool Rz;

        public bool IsFixed
        {
            get
            {
                // Only the three translations count here; the rotation flags are ignored.
                return Tx && Ty && Tz;
            }
        }
        public DegreeOfFreedom(int[] dof)
            : this()
        {
            // The array needs at least six entries in the order Tx, Ty, Tz, Rx, Ry, Rz. Any
            // positive entry sets a flag, and zero or a negative entry clears it.
            if (dof.Length < 6) throw new Exception();
            Tx = dof[0] > 0;
            Ty = dof[1] > 0;
            Tz = dof[2] > 0;
            Rx = dof[3] > 0;
            Ry = dof[4] > 0;
            Rz = dof[5] > 0;
        }

        /// <summary>
        /// Lists the set flags in fixed order, separated by spaces. For example, Tx, Tz and Rz give
        /// "Tx Tz Rz", and a set with no flags gives an empty string.
        /// </summary>
        public override string ToString()
        {
            var res = new System.Text.StringBuilder();
            if (Tx) res.Append("Tx");
            if (Ty) res.Append((res.Length > 0 ? " " : "") + "Ty");
            if (Tz) res.Append((res.Length > 0 ? " " : "") + "Tz");
            if (Rx) res.Append((res.Length > 0 ? " " : "") + "Rx");
            if (Ry) res.Append((res.Length > 0 ? " " : "") + "Ry");
            if (Rz) res.Append((res.Length > 0 ? " " : "") + "Rz");

            return res.ToString();
        }

        /// <summary>
        /// Builds the union of the two sets: a flag stays or becomes set if either side has it.
        /// </summary>
        public void Mix(DegreeOfFreedom dof)
        {
            Tx = Tx || dof.Tx;
            Ty = Ty || dof.Ty;
            Tz = Tz || dof.Tz;
            Rx = Rx || dof.Rx;
            Ry = Ry || dof.Ry;
            Rz = Rz || dof.Rz;
        }
    }
}
