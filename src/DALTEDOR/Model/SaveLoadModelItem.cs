/*
 * Restores a model item from a Base64 string: the text is decoded to bytes, wrapped in a memory
 * stream and binary reader, and passed to the item's LoadData together with the model.
 */
using ModelInterface;
using DALTEDOR.ApplicationLevel;
using System;
using System.IO;

namespace DALTEDOR.Model
{
    public sealed class SaveLoadModelItem
    {
        public static bool Load (ISaveModelItem item, string source, IModel model)
        {
            if (string.IsNullOrEmpty(source))
                return false;

            MemoryStream stream = null;
            BinaryReader reader = null;
            try
            {
                stream = new MemoryStream(Common.StringConverter.ConvertBase64StringToBytes(source));
                reader = new BinaryReader(stream);
                item.LoadData(reader, model);
            }
            catch (Exception ex)
            {
                // Any exception from decoding or from the item's own read is logged and turned
                // into false; the finally block still closes the reader and the stream.
                Logger.Log(ex);
                return false;
            }
            finally
            {
                reader?.Close();
                stream?.Close();
            }
            return true;
        }
    }
}
