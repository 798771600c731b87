/*
 * Adds to ISaveBase a LoadData method that reads through a BinaryReader, given an IModel, and
 * returns a bool.
 */
using ModelInterface;
using System.IO;

namespace DALTEDOR.Model
{
    public interface ISaveModelItem : ISaveBase
    {
        bool LoadData(BinaryReader bReader, IModel model);
    }
}
