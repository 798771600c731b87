/*
 * Represents a mesh node with an id, an index, a mutable location, a joint type, a topology and
 * the elements attached to it. Equals needs the same Index and Id plus equal coordinates, while
 * the hash is built from Id and the coordinates printed to six decimals. Clone starts from an
 * empty node and copies the state in through Edit.
 */
using Common;
using Common.Enums;
using ModelInterface;
using ModelInterface.Elements;
using ModelInterface.Entity_Comparer;
using ModelInterface.Node;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Collections.Enums;
using System;
using System.Collections.Generic;
using CommonInterfaces;
using SharedResources;
using Entity.Settings;

namespace Entity
{
    [Serializable]
    public class Node : EntityId, INode
    {

        public JointType JointType { get; set; }

        public DaltedorNodeTopology DaltedorTopology { get; set; }

        /// <summary>
        /// Stays null after the parameterless constructor until Edit assigns a list.
        /// </summary>
        public List<IElement> Elements { get; private set; }

        public Location Location { get; }

        public double[] Xyz
        {
            // Returns a copy of the coordinates, or null if Location or its array is null.
            get { return Location?.Xyz?.CloneArray(); }
        }
        public double X
        {
            get { return this.Location.X; }
            set { this.Location.X = value; }
        }
        public double Y
        {
            get { return this.Location.Y; }
            set { this.Location.Y = value; }
        }
        public double Z
        {
            get { return this.Location.Z; }
            set { this.Location.Z = value; }
        }

        public int Index { get; private set; }

        public Node()
        : base(0)
        {
            Location = new Location();
        }

        public Node(int id, double x, double y, double z, int index)
            : base(id)
        {
            Location = new Location(x, y, z);
            Index = index;

            Elements = new List<IElement>();
        }

        /// <summary>
        /// offset needs at least three entries; node (1, 2, 3) with offset (0.5, 0, -1) gives (1.5,
        /// 2, 2).
        /// </summary>
        public double[] GetXyzOffset(double[] offset)
        {
            return new[] { X + offset[0], Y + offset[1], Z + offset[2] };
        }

        public bool IsContentEqual(INode subject)
        {
            if (subject != null)
            {
                var node = subject;
                // Compares coordinates only, using IsEqual; Id and Index are ignored here.
                return X.IsEqual(node.X) && Y.IsEqual(node.Y) && Z.IsEqual(node.Z);
            }
            return false;
        }
        public override bool Equals(object obj)
        {
            var node = obj as INode;
            if (node != null)
                return Index == node.Index
                       && Id == node.Id && IsContentEqual(node);
            else
                return false;
        }

        public override int GetHashCode()
        {
            // For Id 5 at (1, 2.5, 0), the hashed string is "51.0000002.5000000.000000", formatted
            // with the current culture.
            return string.Format("{0}{1:F6}{2:F6}{3:F6}", Id, Location.X, Location.Y, Location.Z).GetHashCode();
        }

        public string GetCoordinateDescription()
        {
            // Each coordinate is formatted with the number settings of the Displacements category.
            var x = CategorySettings.GetNum(X, ResultGroup.Displacements);
            var y = CategorySettings.GetNum(Y, ResultGroup.Displacements);
            var z = CategorySettings.GetNum(Z, ResultGroup.Displacements);
            return $"[{x}; {y}; {z}]";
        }

        public override IEntityId Clone()
        {
            var item = new Node();
            item.Edit(this);
            return item;
        }

        object System.ICloneable.Clone()
        {
            return Clone();
        }


        void IEditable.Edit(IEditable source)
        {
            // A source that is not a Node becomes null, and the call does nothing.
            this.Edit(source as Node);
        }
        public void Edit(Node source)
        {
            if (source != null)
            {
                // Copies values into this node's own Location; DaltedorTopology is not copied.
                Location.X = source.X;
                Location.Y = source.Y;
                Location.Z = source.Z;
                Index = source.Index;
                JointType = source.JointType;
                this.Id = source.Id;
                // A new list is made holding the same element references, so adding to it does not
                // change the source's list.
                Elements = source.Elements != null ? new List<IElement>(source.Elements) : new List<IElement>();

            }
        }
    }
}
