/*
 * Serializes lists, arrays, queues, key-value pairs, vectors and bitmaps to Base64 text and back,
 * with a small dimensions struct alongside. Writers push each element into a MemoryStream through
 * a BinaryWriter. ReadFromStream then rewinds and copies the bytes, and ConvertBytesToBase64String
 * turns them into text. Readers go the other way through CreateReader and loop until the stream is
 * exhausted. The bytes carry no type tag, so a string decodes correctly only with the reader that
 * matches the writer that produced it. Most readers swallow failures and return an empty
 * collection instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.VisualBasic;
using MoreLinq;

namespace Common;

/// <summary>
/// All members are static. The element Convert overloads return an empty string for both null and
/// empty input, because an empty byte buffer encodes to an empty string.
/// </summary>
public class StringConverter
{
    /// <summary>
    /// Each bool is written as a single byte, so a list of three values becomes three bytes before
    /// Base64 encoding; ConvertStringToBoolList and ConvertStringToBoolArray read this layout back.
    /// </summary>
    public static string Convert(List<bool> list)
    {
        if (list == null)
            return "";

        var memoryStream = CreateWriter(out var writer);
        foreach (var item in list)
        {
            writer.Write(item);
        }

        // ReadFromStream must run before CloseWriterAndStream because it needs the stream open to
        // rewind and copy it; it also closes the stream itself through its own reader.
        var result = ReadFromStream(memoryStream);
        CloseWriterAndStream(writer, memoryStream);

        return result;
    }

    public static string Convert(bool[] boolArray)
    {
        if (boolArray == null)
            return "";

        var memoryStream = CreateWriter(out var writer);
        foreach (var item in boolArray)
        {
            writer.Write(item);
        }

        var result = ReadFromStream(memoryStream);
        CloseWriterAndStream(writer, memoryStream);

        return result;
    }

    /// <summary>
    /// Doubles take eight bytes each and floats four. A double list must be read back with
    /// ConvertStringToDoubleList or ConvertStringToDoubleQueue; the single-precision readers would
    /// split each double into two unrelated floats.
    /// </summary>
    public static string Convert(List<double> list)
    {
        if (list == null)
            return "";

        var memoryStream = CreateWriter(out var writer);
        foreach (var item in list)
        {
            writer.Write(item);
        }

        var result = ReadFromStream(memoryStream);
        CloseWriterAndStream(writer, memoryStream);

        return result;
    }

    public static string Convert(List<float> list)
    {
        if (list == null)
            return "";

        var memoryStream = CreateWriter(out var writer);
        foreach (var item in list)
        {
            writer.Write(item);
        }

        var result = ReadFromStream(memoryStream);
        CloseWriterAndStream(writer, memoryStream);

        return result;
    }

    public static string Convert(List<int> list)
    {
        if (list == null)
            return "";

        var memoryStream = CreateWriter(out var writer);
        foreach (var item in list)
        {
            // Each int is written as four little-endian bytes, so 1 becomes 01 00 00 00.
            writer.Write(item);
        }

        var result = ReadFromStream(memoryStream);
        CloseWriterAndStream(writer, memoryStream);

        return result;
    }

    public static string Convert(List<int[]> list)
    {
        if (list == null)
            return "";

        var memoryStream = CreateWriter(out var writer);
        foreach (var item in list)
        {
            // Each array goes through WriteIntList, whose byte layout is what
            // ConvertStringToListOfIntegerArrays expects back from ReadIntList.
            writer.WriteIntList(item);
        }

        var result = ReadFromStream(memoryStream);
        CloseWriterAndStream(writer, memoryStream);

        return result;
    }

    public static string Convert(int[] list)
    {
        if (list == null)
            return "";

        var memoryStream = CreateWriter(out var writer);
        foreach (var item in list)
        {
            writer.Write(item);
        }

        var result = ReadFromStream(memoryStream);
        CloseWriterAndStream(writer, memoryStream);

        return result;
    }

    public static string Convert(double[] doubleArray)
    {
        if (doubleArray == null)
            return "";

        var memoryStream = CreateWriter(out var writer);
        foreach (var item in doubleArray)
        {
            writer.Write(item);
        }

        var result = ReadFromStream(memoryStream);
        CloseWriterAndStream(writer, memoryStream);

        return result;
    }

    public static string Convert(float[] floatArray)
    {
        if (floatArray == null)
            return "";

        var memoryStream = CreateWriter(out var writer);
        foreach (var item in floatArray)
        {
            writer.Write(item);
        }

        var result = ReadFromStream(memoryStream);
        CloseWriterAndStream(writer, memoryStream);

        return result;
    }

    /// <summary>
    /// BinaryWriter prefixes each string with its encoded length, which lets
    /// ConvertStringToStringArray split the stream back into separate strings. A null element makes
    /// Write throw, and nothing here catches it.
    /// </summary>
    public static string Convert(string[] stringArray)
    {
        if (stringArray == null)
            return "";

        var memoryStream = CreateWriter(out var writer);
        foreach (var item in stringArray)
        {
            writer.Write(item);
        }

        var result = ReadFromStream(memoryStream);
        CloseWriterAndStream(writer, memoryStream);

        return result;
    }

    /// <summary>
    /// The caller owns both the returned stream and the writer and releases them with
    /// CloseWriterAndStream.
    /// </summary>
    public static MemoryStream CreateWriter(out BinaryWriter binaryWriter)
    {
        var memoryStream = new MemoryStream();
        binaryWriter = new BinaryWriter(memoryStream);

        return memoryStream;
    }

    /// <summary>
    /// The out parameter receives a BinaryReader positioned at the start of the decoded bytes. Null
    /// text throws from ConvertBase64StringToBytes before anything is assigned, so the caller's
    /// variable keeps its earlier value.
    /// </summary>
    public static MemoryStream CreateReader(out BinaryReader binaryWriter, string text)
    {
        var memoryStream = new MemoryStream(ConvertBase64StringToBytes(text));
        binaryWriter = new BinaryReader(memoryStream);

        return memoryStream;
    }

    public static void CloseWriterAndStream(BinaryWriter binaryWriter, Stream memoryStream)
    {
        binaryWriter?.Close();
        memoryStream?.Close();
    }

    /// <summary>
    /// Rewinds to position 0 so the whole buffer is copied, whatever position writing left. Closing
    /// the reader also closes the stream, so the stream cannot be used after this call.
    /// </summary>
    public static string ReadFromStream(Stream memoryStream)
    {
        memoryStream.Position = 0;

        var binaryReader = new BinaryReader(memoryStream);
        var result = binaryReader.ReadBytes((int)memoryStream.Length);
        binaryReader.Close();

        return ConvertBytesToBase64String(result);
    }

    /// <summary>
    /// The loop reads one value per step until the position reaches the length. Any exception, such
    /// as null text, invalid Base64 or a trailing partial value, discards what was read and returns
    /// an empty list.
    /// </summary>
    public static List<bool> ConvertStringToBoolList(string text)
    {
        MemoryStream memoryStream = null;
        BinaryReader binaryReader = null;
        try
        {
            memoryStream = CreateReader(out binaryReader, text);

            var list = new List<bool>();
            memoryStream.Seek(0, SeekOrigin.Begin);
            while (memoryStream.Position < memoryStream.Length)
            {
                list.Add(binaryReader.ReadBoolean());
            }

            return list;
        }
        catch
        {
            return new List<bool>();
        }
        finally
        {
            CloseReaderAndStream(binaryReader, memoryStream);
        }
    }

    public static bool[] ConvertStringToBoolArray(string text)
    {
        MemoryStream memoryStream = null;
        BinaryReader binaryReader = null;
        try
        {
            memoryStream = CreateReader(out binaryReader, text);

            var list = new List<bool>();
            memoryStream.Seek(0, SeekOrigin.Begin);
            while (memoryStream.Position < memoryStream.Length)
            {
                list.Add(binaryReader.ReadBoolean());
            }

            return list.ToArray();
        }
        catch
        {
            return new bool[0];
        }
        finally
        {
            CloseReaderAndStream(binaryReader, memoryStream);
        }
    }

    public static void CloseReaderAndStream(BinaryReader binaryReader, MemoryStream memoryStream)
    {
        binaryReader?.Close();
        memoryStream?.Close();
    }

    public static string[] ConvertStringToStringArray(string text)
    {
        MemoryStream memoryStream = null;
        BinaryReader binaryReader = null;
        try
        {
            memoryStream = CreateReader(out binaryReader, text);

            var list = new List<string>();
            memoryStream.Seek(0, SeekOrigin.Begin);
            while (memoryStream.Position < memoryStream.Length)
            {
                // ReadString consumes the length prefix and then that many bytes; a prefix that
                // runs past the end throws, and the whole result becomes empty.
                list.Add(binaryReader.ReadString());
            }

            return list.ToArray();
        }
        catch
        {
            return new string[0];
        }
        finally
        {
            CloseReaderAndStream(binaryReader, memoryStream);
        }
    }

    /// <summary>
    /// Four bytes per value: a decoded buffer of 8 bytes yields two ints. With 6 bytes, one int is
    /// read and the second read throws, so the result falls back to an empty list.
    /// </summary>
    public static List<int> ConvertStringToIntegerList(string text)
    {
        MemoryStream memoryStream = null;
        BinaryReader binaryReader = null;
        try
        {
            memoryStream = CreateReader(out binaryReader, text);

            var list = new List<int>();
            memoryStream.Seek(0, SeekOrigin.Begin);
            while (memoryStream.Position < memoryStream.Length)
            {
                list.Add(binaryReader.ReadInt32());
            }

            return list;
        }
        catch
        {
            return new List<int>();
        }
        finally
        {
            CloseReaderAndStream(binaryReader, memoryStream);
        }
    }

    public static List<int[]> ConvertStringToListOfIntegerArrays(string text)
    {
        MemoryStream memoryStream = null;
        BinaryReader binaryReader = null;
        try
        {
            memoryStream = CreateReader(out binaryReader, text);

            var list = new List<int[]>();
            memoryStream.Seek(0, SeekOrigin.Begin);
            while (memoryStream.Position < memoryStream.Length)
            {
                var item = binaryReader.ReadIntList().ToArray();
                // Arrays that read back with no elements are skipped, so the result can hold fewer
                // arrays than were encoded.
                if (item.Any())
                {
                    list.Add(item);
                }
            }

            return list;
        }
        catch
        {
            return new List<int[]>();
        }
        finally
        {
            CloseReaderAndStream(binaryReader, memoryStream);
        }
    }

    /// <summary>
    /// Values are enqueued in stream order, so the queue dequeues them in the order the matching
    /// Convert overload wrote them.
    /// </summary>
    public static Queue<int> ConvertStringToIntegerQueue(string text)
    {
        MemoryStream memoryStream = null;
        BinaryReader binaryReader = null;
        try
        {
            memoryStream = CreateReader(out binaryReader, text);

            var queue = new Queue<int>();
            memoryStream.Seek(0, SeekOrigin.Begin);
            while (memoryStream.Position < memoryStream.Length)
            {
                queue.Enqueue(binaryReader.ReadInt32());
            }

            return queue;
        }
        catch
        {
            return new Queue<int>();
        }
        finally
        {
            CloseReaderAndStream(binaryReader, memoryStream);
        }
    }

    public static Queue<double> ConvertStringToDoubleQueue(string text)
    {
        MemoryStream memoryStream = null;
        BinaryReader binaryReader = null;
        try
        {
            memoryStream = CreateReader(out binaryReader, text);

            var queue = new Queue<double>();
            memoryStream.Seek(0, SeekOrigin.Begin);
            while (memoryStream.Position < memoryStream.Length)
            {
                queue.Enqueue(binaryReader.ReadDouble());
            }

            return queue;
        }
        catch
        {
            return new Queue<double>();
        }
        finally
        {
            CloseReaderAndStream(binaryReader, memoryStream);
        }
    }

    public static Queue<float> ConvertStringToSingleQueue(string text)
    {
        MemoryStream memoryStream = null;
        BinaryReader binaryReader = null;
        try
        {
            memoryStream = CreateReader(out binaryReader, text);

            var queue = new Queue<float>();
            memoryStream.Seek(0, SeekOrigin.Begin);
            while (memoryStream.Position < memoryStream.Length)
            {
                queue.Enqueue(binaryReader.ReadSingle());
            }

            return queue;
        }
        catch
        {
            return new Queue<float>();
        }
        finally
        {
            CloseReaderAndStream(binaryReader, memoryStream);
        }
    }

    public static List<double> ConvertStringToDoubleList(string text)
    {
        MemoryStream memoryStream = null;
        BinaryReader binaryReader = null;
        try
        {
            memoryStream = CreateReader(out binaryReader, text);

            var list = new List<double>();
            memoryStream.Seek(0, SeekOrigin.Begin);
            while (memoryStream.Position < memoryStream.Length)
            {
                list.Add(binaryReader.ReadDouble());
            }

            return list;
        }
        catch
        {
            return new List<double>();
        }
        finally
        {
            CloseReaderAndStream(binaryReader, memoryStream);
        }
    }

    public static List<float> ConvertStringToSingleList(string text)
    {
        MemoryStream memoryStream = null;
        BinaryReader binaryReader = null;
        try
        {
            memoryStream = CreateReader(out binaryReader, text);

            var list = new List<float>();
            memoryStream.Seek(0, SeekOrigin.Begin);
            while (memoryStream.Position < memoryStream.Length)
            {
                list.Add(binaryReader.ReadSingle());
            }

            return list;
        }
        catch
        {
            return new List<float>();
        }
        finally
        {
            CloseReaderAndStream(binaryReader, memoryStream);
        }
    }

    /// <summary>
    /// Works on a reader the caller supplies and does not close it. It rewinds to the start first,
    /// so bytes already consumed are read again. A reader whose base stream is not a MemoryStream
    /// fails the cast and yields an empty list.
    /// </summary>
    public static List<double> ConvertReaderToDoubleList(BinaryReader bReader)
    {
        try
        {
            var memoryStream = (MemoryStream)bReader.BaseStream;
            var list = new List<double>();
            memoryStream.Seek(0, SeekOrigin.Begin);
            while (memoryStream.Position < memoryStream.Length)
            {
                list.Add(bReader.ReadDouble());
            }

            return list;
        }
        catch
        {
            return new List<double>();
        }
    }

    public static string ConvertBytesToBase64String(byte[] data)
    {
        // Null and zero-length input both give an empty string, and ConvertBase64StringToBytes
        // maps an empty string back to zero bytes, so empty round-trips to empty.
        return data == null || data.Length == 0 ? "" : System.Convert.ToBase64String(data);
    }

    public static byte[] ConvertBase64StringToBytes(string text)
    {
        // Empty text maps to zero bytes, which makes the readers return empty collections. Null
        // throws, and the try-based readers catch that exception.
        return text switch
        {
            "" => new byte[0],
            null => throw new ArgumentNullException("convertion 64 base string error"),
            _ => System.Convert.FromBase64String(text),
        };
    }

    /// <summary>
    /// Each byte becomes two letters from A to P: its high nibble, then its low nibble, each added
    /// to 65. For example, byte 60 has nibbles 3 and 12 and yields DM. A space follows every tenth
    /// byte, so ten bytes give twenty letters and a trailing space.
    /// </summary>
    public static string ToLettersOnly(byte[] data)
    {
        if (data == null || data.Length == 0)
        {
            return "";
        }
        int count = 0;
        string result = "";
        foreach (byte b in data)
        {
            int highNibble = b >> 4;
            int lowNibble = b % 16;
            char c = Strings.ChrW(System.Convert.ToInt32(65 + highNibble));
            char c2 = Strings.ChrW(System.Convert.ToInt32(65 + lowNibble));
            result = result + c + System.Convert.ToString(c2);
            count++;
            if (count % 10 == 0)
            {
                result += " ";
            }
        }
        return result;
    }

    /// <summary>
    /// Unlike the element Convert overloads, this writes a four-byte count before the pairs, and
    /// null writes a count of zero. Null and empty input therefore both produce a non-empty string,
    /// which ConvertFromString reads back as an empty list.
    /// </summary>
    public static string ConvertToString(List<KeyValuePair<int, int>> input)
    {
        var memoryStream = new MemoryStream();
        var binaryWriter = new BinaryWriter(memoryStream);
        if (input != null)
        {
            binaryWriter.Write(input.Count);
            for (var i = 0; i <= input.Count - 1; i++)
            {
                binaryWriter.Write(input[i].Key);
                binaryWriter.Write(input[i].Value);
            }
        }
        else
        {
            binaryWriter.Write(0);
        }
        // The writer leaves the position at the end, so without this rewind ReadBytes would return
        // nothing.
        memoryStream.Position = 0;
        var binaryReader = new BinaryReader(memoryStream);
        var data = binaryReader.ReadBytes((int)memoryStream.Length);
        binaryWriter.Close();
        binaryReader.Close();
        memoryStream.Close();
        return ConvertBytesToBase64String(data);
    }

    /// <summary>
    /// Reads the count, then a key string and a value string for each pair. The list is declared
    /// outside the try, so a failure partway through returns the pairs read so far instead of an
    /// empty list.
    /// </summary>
    public static List<KeyValuePair<string, string>> ConvertStringKeyValueListFromString(string input)
    {
        var list = new List<KeyValuePair<string, string>>();
        MemoryStream memoryStream = null;
        BinaryReader binaryReader = null;
        try
        {
            memoryStream = new MemoryStream(ConvertBase64StringToBytes(input));
            binaryReader = new BinaryReader(memoryStream);
            var count = binaryReader.ReadInt32();
            for (var i = 0; i < count; i++)
            {
                list.Add(new KeyValuePair<string, string>(binaryReader.ReadString(), binaryReader.ReadString()));
            }
        }
        catch (Exception)
        {
        }
        finally
        {
            binaryReader?.Close();
            memoryStream?.Close();
        }
        return list;
    }

    public static string ConvertStringKeyValueListToString(List<KeyValuePair<string, string>> input)
    {
        var memoryStream = new MemoryStream();
        var binaryWriter = new BinaryWriter(memoryStream);
        if (input != null)
        {
            binaryWriter.Write(input.Count);
            for (var i = 0; i <= input.Count - 1; i++)
            {
                binaryWriter.Write(input[i].Key);
                binaryWriter.Write(input[i].Value);
            }
        }
        else
        {
            binaryWriter.Write(0);
        }
        memoryStream.Position = 0;
        var binaryReader = new BinaryReader(memoryStream);
        var data = binaryReader.ReadBytes((int)memoryStream.Length);
        binaryWriter.Close();
        binaryReader.Close();
        memoryStream.Close();
        return ConvertBytesToBase64String(data);
    }

    /// <summary>
    /// Reads the layout written by ConvertToString for int pairs. A count larger than the data
    /// makes ReadInt32 throw, and the pairs already added are still returned.
    /// </summary>
    public static List<KeyValuePair<int, int>> ConvertFromString(string input)
    {
        var list = new List<KeyValuePair<int, int>>();
        MemoryStream memoryStream = null;
        BinaryReader binaryReader = null;
        try
        {
            memoryStream = new MemoryStream(ConvertBase64StringToBytes(input));
            binaryReader = new BinaryReader(memoryStream);
            var count = binaryReader.ReadInt32();
            for (var i = 0; i < count; i++)
            {
                list.Add(new KeyValuePair<int, int>(binaryReader.ReadInt32(), binaryReader.ReadInt32()));
            }
        }
        catch (Exception)
        {
        }
        finally
        {
            binaryReader?.Close();
            memoryStream?.Close();
        }
        return list;
    }
    #region Vector

    /// <summary>
    /// Writes the element count first and then X, Y and Z for each vector; ConvertToVectorArray
    /// reads a count followed by three doubles per vector. An empty array still produces the four
    /// count bytes, so its string is not empty.
    /// </summary>
    public static string Convert(Vector[] list)
    {
        if (list == null)
            return "";

        var memoryStream = CreateWriter(out var writer);
        writer.Write(list.Length);
        foreach (var item in list)
        {
            writer.Write(item.X);
            writer.Write(item.Y);
            writer.Write(item.Z);
        }

        var result = ReadFromStream(memoryStream);
        CloseWriterAndStream(writer, memoryStream);

        return result;
    }

    public static Vector[] ConvertToVectorArray(string source)
    {
        MemoryStream memoryStream = null;
        BinaryReader bReader = null;

        try
        {
            memoryStream = CreateReader(out bReader, source);
            memoryStream.Seek(0, SeekOrigin.Begin);

            // A negative count makes the array allocation throw, and a count larger than the data
            // makes a read throw; both land in the catch.
            var length = bReader.ReadInt32();
            var vectors = new Vector[length];
            for (var i = 0; i < length; i++)
            {
                vectors[i] = (new Vector(bReader.ReadDouble(), bReader.ReadDouble(), bReader.ReadDouble()));
            }

            return vectors;
        }
        catch
        {
            // On any failure, including a null or empty source, the result is an array of three
            // zero vectors, not an empty array.
            var zeroVector = new Vector(0, 0, 0);
            return new[] { zeroVector, zeroVector, zeroVector };
        }
        finally
        {
            CloseReaderAndStream(bReader, memoryStream);
        }
    }

    #endregion Vector

    #region pictures

    /// <summary>
    /// A null image is replaced by a 1×1 bitmap. The image is copied into a new Bitmap before being
    /// saved as PNG, and only that copy is disposed, so the caller still owns the image passed in.
    /// </summary>
    public static byte[] ConvertToBytes(Bitmap image)
    {
        var memoryStream = new MemoryStream();
        if (image == null)
        {
            image = new Bitmap(1, 1);
        }
        var img = new Bitmap(image);
        img.Save(memoryStream, ImageFormat.Png);
        img.Dispose();
        return memoryStream.ToArray();
    }

    public static Bitmap GetPictureFromBytes(byte[] bytes)
    {
        var memoryStream = new MemoryStream(bytes);
        // The stream stays open because Image.FromStream needs it for the lifetime of the returned
        // image. Zero bytes give a 1×1 bitmap, and null bytes throw from the MemoryStream
        // constructor.
        return memoryStream.Length > 0 ? (Bitmap)Image.FromStream(memoryStream) : new Bitmap(1, 1);
    }

    public static string ConvertToString(Bitmap image)
    {
        // Null gives an empty string rather than encoding a 1×1 placeholder, and
        // GetPictureFromString maps that empty string back to a 1×1 bitmap.
        return image == null ? "" : Converter.Crypting.ConvertBytesToBase64String(ConvertToBytes(image));
    }

    public static Bitmap GetPictureFromString(string stringImage)
    {
        return string.IsNullOrEmpty(stringImage)
            ? new Bitmap(1, 1)
            : GetPictureFromBytes(Converter.Crypting.ConvertBase64StringToBytes(stringImage));
    }

    #endregion
}

/// <summary>
/// Holds a row count and a column count with no range checks, so negative values are stored as
/// given.
/// </summary>
public struct TableDimensions
{
    public int RowCount { get; set; }
    public int ColumnCount { get; set; }

    public TableDimensions(int rowCount, int columnCount)
    {
        RowCount = rowCount;
        ColumnCount = columnCount;
    }

    /// <summary>
    /// True only when both counts are zero, so 0 rows by 5 columns is not zero.
    /// </summary>
    public bool IsZero()
    {
        return RowCount == 0 && ColumnCount == 0;
    }
}
