/*
 * Holds a constraint entity: a type plus a list of definitions, each binding a set of node ids to
 * one degree-of-freedom mask, and flattens those definitions into arrays for callers. Definitions
 * come in through the constructors, AddDefinition or AddDefinitions, and GetNodesIds and
 * GetNodesDof walk them in the same order, so the two arrays line up node by node. Save and
 * LoadData write and read a compact binary form that holds only the id and the definitions. Clone
 * builds a new instance from the same fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ModelInterface.Constraint;
using DALTEDOR.Collections.Collections;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Collections.Enums;
using SharedResources.Properties;

namespace Entity.Constraint
{
    /// <summary>
    /// A structure that contain basic information about a constraint.
    /// </summary>
    [Serializable]
    public class Constraint : EntityIdTitle, IConstraint
    {
        /// <summary>
        /// Gets the type of the Entity.
        /// </summary>
        public override EntityType EntityType => EntityType.Constraint;

        /// <summary>
        /// Localized display name for the entity kind, read from the shared resource strings.
        /// </summary>
        public override string EntityTypeDescription => Resources.Constraint;

        #region Properties

        /// <summary>
        /// Gets or sets the <see cref="DaltedorConstraintType" /> of <see cref="Constraint"/> that determines how the
        /// consdidered <see cref="Constraint"/> is constrained to the its nodes.
        /// </summary>
        public DaltedorConstraintType Type { get; set; }

        /// <summary>
        /// Gets the definitions of the constraint, each holding node ids and their degrees of freedom.
        /// </summary>
        public ICollectionIdTitle<ConstraintDefinition> Definitions { get; } = new CollectionIdTitle<ConstraintDefinition>();

        #endregion

        /// <summary>
        /// Only an exact empty title becomes "Untitled"; Definitions starts empty.
        /// </summary>
        public Constraint(int id, string title, string description = "") : base(id)
        {
            Title = title != "" ? title : "Untitled";
            Description = description;
        }

        /// <summary>
        /// Unlike the other constructor, this one hands the title straight to the base, so an empty
        /// title stays empty; the given definitions are appended in list order.
        /// </summary>
        public Constraint(int id, string title, List<ConstraintDefinition> nodes, string description = "") : base(id, title, description)
        {
            Definitions.AddRange(nodes);
        }

        #region Public Methods

        public void AddDefinition(string title, IEnumerable<int> nodeIds, DegreeOfFreedom dof)
        {
            // Every definition built here gets id 0 and targets nodes; callers can't choose
            // either.
            Definitions.Add(new ConstraintDefinition(0, title, ConstrainedEntityType.Node, nodeIds, dof));
        }

        public void AddDefinition(IEnumerable<int> nodeIds, DegreeOfFreedom dof)
        {
            // Shorthand for an untitled definition; LoadData goes through it, so loaded
            // definitions come back with empty titles.
            AddDefinition("", nodeIds, dof);
        }

        public void AddDefinitions(IEnumerable<ConstraintDefinition> definitions)
        {
            // A null sequence is ignored rather than treated as an error; each item is appended
            // after any existing definitions.
            if (definitions == null) return;
            foreach (var item in definitions)
            {
                Definitions.Add(item);
            }
        }

        /// <summary>
        /// Gets the ids of nodes.
        /// </summary>
        /// <returns>An array containing all ids of nodes.</returns>
        public int[] GetNodesIds()
        {
            // Ids are concatenated in definition order, so a node listed by two definitions
            // appears twice; the result lines up with GetNodesDof at six entries per id.
            var nodeIds = new List<int>();
            foreach (var definition in Definitions)
            {
                nodeIds.AddRange(definition.Ids);
            }

            return nodeIds.ToArray();
        }

        public int[] GetNodesDof()
        {
            var nodeDof = new List<int>();
            foreach (var definition in Definitions)
            {
                // The same six flags are emitted once per node id of the definition, so each node
                // carries its definition's mask.
                for (int i = 0; i < definition.Ids.Length; i++)
                {
                    // Flags become 1 for true and 0 for false in Tx, Ty, Tz, Rx, Ry, Rz order;
                    // e.g. ids {5, 7} with only Tx and Rz set give 1,0,0,0,0,1,1,0,0,0,0,1.
                    nodeDof.Add(Convert.ToInt32(definition.Dof.Tx));
                    nodeDof.Add(Convert.ToInt32(definition.Dof.Ty));
                    nodeDof.Add(Convert.ToInt32(definition.Dof.Tz));
                    nodeDof.Add(Convert.ToInt32(definition.Dof.Rx));
                    nodeDof.Add(Convert.ToInt32(definition.Dof.Ry));
                    nodeDof.Add(Convert.ToInt32(definition.Dof.Rz));
                }
            }

            return nodeDof.ToArray();
        }

        #region ISave

        public bool Save(BinaryWriter binaryWriter)
        {
            // Layout: Id, definition count, then for each definition its id count, the ids and six
            // booleans. Title, description, Type and definition titles are not written, so
            // LoadData cannot restore them.
            binaryWriter.Write(Id);

            binaryWriter.Write(Definitions.Count);
            foreach (var definition in Definitions)
            {
                binaryWriter.Write(definition.Ids.Length);
                foreach (var id in definition.Ids)
                {
                    binaryWriter.Write(id);
                }

                binaryWriter.Write(definition.Dof.Tx);
                binaryWriter.Write(definition.Dof.Ty);
                binaryWriter.Write(definition.Dof.Tz);
                binaryWriter.Write(definition.Dof.Rx);
                binaryWriter.Write(definition.Dof.Ry);
                binaryWriter.Write(definition.Dof.Rz);
            }

            return true;
        }

        /// <summary>
        /// Reads the exact layout Save writes, field for field, so the two must change together.
        /// Loaded definitions are appended to whatever Definitions already holds, each rebuilt
        /// through AddDefinition with id 0 and no title.
        /// </summary>
        public bool LoadData(BinaryReader binaryReader)
        {
            Id = binaryReader.ReadInt32();

            var definitionsCount = binaryReader.ReadInt32();
            for (var i = 0; i < definitionsCount; i++)
            {
                var idsCount = binaryReader.ReadInt32();
                var ids = new List<int>();
                for (var j = 0; j < idsCount; j++)
                {
                    ids.Add(binaryReader.ReadInt32());
                }

                var dof = new DegreeOfFreedom()
                {
                    Tx = binaryReader.ReadBoolean(),
                    Ty = binaryReader.ReadBoolean(),
                    Tz = binaryReader.ReadBoolean(),
                    Rx = binaryReader.ReadBoolean(),
                    Ry = binaryReader.ReadBoolean(),
                    Rz = binaryReader.ReadBoolean(),
                };

                AddDefinition(ids, dof);
            }

            return true;
        }

        public bool IsContentEqual(IConstraint obj)
        {
            var c = obj;
            // Equality here looks at the title alone; type and definitions are not compared.
            return Title == c.Title;
        }

        public override IEntityId Clone()
        {
            // The copy takes id, title, description, type and the definitions.
            var constraint = new Constraint(Id, Title, Description)
            {
                Type = Type,
            };
            // Because the copy is built with the three-argument constructor, an empty title on the
            // source becomes "Untitled" on the copy.
            constraint.AddDefinitions(Definitions);
            return constraint;
        }



        #endregion ISeavable

        #endregion
    }
}
