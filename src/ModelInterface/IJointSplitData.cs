/*
 * Declares split flags for Y, Z and torsion at a joint node. Update takes the node id and all
 * three flags in one call.
 */
namespace ModelInterface
{
    public interface IJointSplitData
    {
        string Title { get; }
        int NodeId { get; set; }

        bool SplitY { get; set; }

        bool SplitZ { get; set; }

        bool SplitTorsional { get; set; }

        IBeamMember GetMember();
        string GetDescription();

        void Update(int jointNodeId, bool splitY, bool splitZ, bool splitTorsional);

    }
}
