using System.IO;

namespace ModelInterface
{
    /// <summary>
    /// Item that can write itself to a binary data stream.
    /// </summary>
    public interface ISaveBase
    {
        /// <summary>
        /// Writes the item to a binary data stream.
        /// </summary>
        /// <param name="binaryWriter">Binary data stream.</param>
        /// <returns>True when the item was written.</returns>
        bool Save(BinaryWriter binaryWriter);
    }
}
