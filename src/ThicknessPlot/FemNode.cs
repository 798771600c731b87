/*
 * Mesh node holding an id, three coordinates in one array, and a separate position Index. X, Y, Z,
 * GetXyz and Xyz all read and write the same array. UpdateEquals treats nodes as unchanged when
 * their coordinates match exactly. The == and != operators compare Index, not ID or coordinates,
 * and handle null on either side. An explicit int cast yields the ID.
 */
using System;
using ModelInterface;

namespace ThicknessPlot
{
    public class FemNode : Subject
    {
        public JointType JointType { get; set; }

        private readonly double[] _xyz = new double[3];
        public double GetXyz(int index)
        {
            return this._xyz[index];
        }

        public double[] Xyz
        {
            get { return this._xyz; }
        }

        /// <summary>
        /// Adds the offset axis by axis without changing the node; the offset needs at least three
        /// entries.
        /// </summary>
        public double[] GetXyzOffset(double[] offset)
        {
            return new double[] { this.X + offset[0], this.Y + offset[1], this.Z + offset[2] };
        }
        public double X
        {
            get => this._xyz[0];
            set => this._xyz[0] = value;
        }
        
        public double Y
        {
            get => this._xyz[1];
            set => this._xyz[1] = value;
        }
        
        public double Z
        {
            get => this._xyz[2];
            set => this._xyz[2] = value;
        }

        public int Index
        {
            get;
            private set;
        }
        
        /// <summary>
        /// A new Vector is built from the current coordinates on each access.
        /// </summary>
        public Vector Vector => new Vector(this._xyz[0], this._xyz[1], this._xyz[2], false);

        public FemNode(int id, double x, double y, double z, int index) : base(id)
        {
            this._xyz[0] = x;
            this._xyz[1] = y;
            this._xyz[2] = z;
            this.Index = index;
        }

        public static explicit operator int(FemNode variable)
        {
            return variable.ID;
        }

        public void SetIndex(int index)
        {
            this.Index = index;
        }
        
        /// <summary>
        /// Uses exact floating-point equality, so even a tiny coordinate change counts as an
        /// update. The cast throws for a Subject that is not a FemNode.
        /// </summary>
        public override bool UpdateEquals(Subject subject)
        {
            FemNode fn = (FemNode)subject;
            return X == fn.X && Y == fn.Y && Z == fn.Z;
        }

        public static bool operator == (FemNode first, FemNode second) 
        { 
            // Exactly one null gives not equal, both null gives equal, and otherwise Index
            // decides, so two nodes with different IDs but the same Index compare equal.
            if (first is null ^ second is null) return false;
            else if (first is null & second is null) return true;
            else return first.Index == second.Index; 
        }

        public static bool operator != (FemNode first, FemNode second) 
        {
            if (first is null ^ second is null) return true;
            else if (first is null & second is null) return false;
            else return first.Index != second.Index;
        }
    }
}
