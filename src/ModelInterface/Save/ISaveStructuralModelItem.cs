using System.IO;
using Common;
using ModelInterface.Model;

namespace ModelInterface.Save
{
    /// <summary>
    /// Provides methods for structural model items which may be saved to and load from binary files.
    /// </summary>
    public interface ISaveStructuralModelItem : ISaveBase
    {
        /// <summary>
        /// Loads structural model items data to a model from a binary data stream.
        /// </summary>
        /// <param name="bReader">Binary data stream.</param>
        /// <param name="structuralModel">Model.</param>
        /// <returns>True when load is successfully completed.</returns>
        bool LoadData(BinaryReader bReader, IStructuralModel structuralModel);
    }
}
