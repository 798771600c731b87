/*
 * Stores a node id with a split flag, copies it, writes and reads it as a binary record, and
 * compares instances by both values. LoadData reads an Int32 and then a Boolean, the same order
 * Save writes them, so the two must change together.
 */
using CommonInterfaces;
using System;
using System.Collections.Generic;
using System.IO;

namespace ModelInterface
{
    public class BreakPoint : ICloneable, ISave, IEqualityComparer<BreakPoint>
    {
        public int NodeId { get; set; }
        public bool Split { get; set; }
        public BreakPoint()
        {
        }

        public BreakPoint(int nodeId, bool split)
        {
            NodeId = nodeId;
            Split = split;
        }

        public object Clone()
        {
            return new BreakPoint(NodeId, Split);
        }

        public bool Save(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(NodeId);
            binaryWriter.Write(Split);
            return true;
        }

        public bool LoadData(BinaryReader binaryReader)
        {
            NodeId = binaryReader.ReadInt32();
            Split = binaryReader.ReadBoolean();
            return true;
        }

        public override bool Equals(object obj)
        {
            var breakPoint = obj as BreakPoint;
            return Equals(breakPoint, this);
        }

        /// <summary>
        /// Returns false if either side is null, so even two nulls count as unequal.
        /// </summary>
        public bool Equals(BreakPoint x, BreakPoint y)
        {
            if (x == null || y == null) return false;
            return x.NodeId == y.NodeId && x.Split == y.Split;
        }

        public override int GetHashCode()
        {
            return GetHashCode(this);
        }

        /// <summary>
        /// XORs the id with 1 for split or 0 for not split, so equal break points get equal hashes.
        /// Different ones can collide: id 4 split and id 5 unsplit both give 5.
        /// </summary>
        public int GetHashCode(BreakPoint obj)
        {
            return obj.NodeId ^ Convert.ToInt32(obj.Split);
        }
    }
}
