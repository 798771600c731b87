/*
 * Decodes a Base64 string into bytes and lets the item read itself from a BinaryReader over those
 * bytes, reporting success as a bool.
 */
using Common;
using ModelInterface.Model;
using ModelInterface.Save;
using DALTEDOR.ApplicationLevel;
using System;
using System.IO;

namespace Entity
{
    public sealed class SaveLoadStructuralModelItem
    {
        public static bool Load(ISaveStructuralModelItem item, string source, IStructuralModel structuralModel)
        {
            // A null or empty source returns false without touching the item.
            if (string.IsNullOrEmpty(source)) { return false; }
            MemoryStream msViewSet = null;
            BinaryReader bReader = null;
            try
            {

                msViewSet = new MemoryStream(StringConverter.ConvertBase64StringToBytes(source));
                bReader = new BinaryReader(msViewSet);
                // LoadData's own return value is ignored, so success here only means that no
                // exception was thrown.
                item.LoadData(bReader, structuralModel);
            }
            catch (Exception ex)
            {
                // Any exception is logged and gives false; the finally block still closes the
                // reader and the stream.
                Logger.Log(ex);
                return false;
            }
            finally
            {
                if (bReader != null) bReader.Close();
                if (msViewSet != null) msViewSet.Close();
            }
            return true;
        }
    }
}
