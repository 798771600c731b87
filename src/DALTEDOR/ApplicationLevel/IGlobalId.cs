/*
 * Contract for objects carrying a readable and writable integer GlobalId.
 */
namespace DALTEDOR.ApplicationLevel
{
    public interface IGlobalId
    {
        int GlobalId { get; set; }
    }
}
