using ModelInterface.Model;

namespace ModelInterface.StressGradient
{
    public struct ReferenceRelatedNodesPair
    {
        public int ReferenceNodeId { get; set; }
        public int RelatedNodeId { get; set; }

        public ReferenceRelatedNodesPair(int referenceNodeId, int relatedNodeId)
        {
            ReferenceNodeId = referenceNodeId;
            RelatedNodeId = relatedNodeId;
        }

        public ReferenceRelatedNodesPair Clone()
        {
            return new ReferenceRelatedNodesPair(ReferenceNodeId, RelatedNodeId);
        }

        /// <summary>
        /// Ids not found through model.Nodes are reset to 0. This is a struct, so calling it on
        /// a copy leaves the original unchanged.
        /// </summary>
        public void Update(IModel model)
        {
            if (model.Nodes.GetById(ReferenceNodeId) == null)
            {
                ReferenceNodeId = 0;
            }
            if (model.Nodes.GetById(RelatedNodeId) == null)
            {
                RelatedNodeId = 0;
            }
        }
    }
}
