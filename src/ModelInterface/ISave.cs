using System.IO;

namespace ModelInterface
{
    /// <summary>
    /// Item that can be written to and read back from a binary data stream.
    /// </summary>
    public interface ISave : ISaveBase
    {
        /// <summary>
        /// Reads the item back from a binary data stream, in the order Save wrote it.
        /// </summary>
        /// <param name="binaryReader">Binary data stream.</param>
        /// <returns>True when the item was read.</returns>
        bool LoadData(BinaryReader binaryReader);
    }
}
