using Common;

namespace ModelInterface.CompressionOnlySupport
{
    /// <summary>
    /// Structure of data for CompressionOnly elements including nodeId as key
    /// </summary>
    public struct CompressionOnlyNodeData
    {
        /// <summary>
        /// Node ID
        /// </summary>
        public int NodeId { get; }

        /// <summary>
        /// Local Coordinate System
        /// </summary>
        public Vector[] Csys { get; }

        /// <summary>
        /// Constructor of CompressionOnlyNodeData
        /// </summary>
        /// <param name="nodeId">Node ID</param>
        /// <param name="csys">Local CS of CompressionOnly element</param>
        public CompressionOnlyNodeData(int nodeId, Vector[] csys)
        {
            // The csys array is stored by reference, not copied.
            NodeId = nodeId;
            Csys = csys;
        }
    }
}
