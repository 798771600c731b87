/*
 * Turns a list of panel edges into a string and back through a binary stream. The stream holds a
 * count followed by each edge's own saved data, and reading mirrors that layout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Common;

namespace ModelInterface
{
    public static class ModelInterfaceStringConverter
    {
        public static string Convert(IList<PanelEdge> list)
        {
            // A null list becomes an empty string.
            if (list == null) return "";
            BinaryWriter streamWriter;
            MemoryStream memoryStream = StringConverter.CreateWriter(out streamWriter);
            // The count written first tells ConvertToPanelEdgesList how many edges to load.
            streamWriter.Write(list.Count);
            foreach (var item in list)
            {
                item.Save(streamWriter);
            }
            string str = StringConverter.ReadFromStream(memoryStream);
            StringConverter.CloseWriterAndStream(streamWriter, memoryStream);
            return str;
        }

        public static IList<PanelEdge> ConvertToPanelEdgesList(string source)
        {
            MemoryStream memoryStream = null;
            BinaryReader binaryReader = null;
            try
            {
                memoryStream = StringConverter.CreateReader(out binaryReader, source);
                memoryStream.Seek(0, SeekOrigin.Begin);
                int totalCount = binaryReader.ReadInt32();
                var totalList = new List<PanelEdge>();
                for (int i = 0; i < totalCount; ++i)
                {
                    var node = new PanelEdge();
                    node.LoadData(binaryReader);
                    totalList.Add(node);
                }
                return totalList;
            }
            catch
            {
                // Any failure while reading, including malformed input, yields an empty list
                // rather than the edges read so far.
                return new List<PanelEdge>();
            }
            finally
            {
                StringConverter.CloseReaderAndStream(binaryReader, memoryStream);
            }
        }
    }
}
