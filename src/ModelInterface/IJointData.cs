/*
 * Declares joint data with an id, a joint type, a modified flag, a description, cloning and an
 * equality check.
 */
namespace ModelInterface
{
    public interface IJointData
    {
        int Id { get; set; }

        ElementJointType Type { get; set; }

        bool Modified { get; set; }
        string GetTypeDescription();

        IJointData Clone();
        bool IsEqual(IJointData inputData);

    }
}
