using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using SharedResources.Message;

namespace Common
{
    /// <summary>
    /// File layout: the gzip blocks back to back, then the ASCII tail "Metadata:&lt;count&gt;"
    /// followed by "Metadata:&lt;length&gt;" for each block.
    /// </summary>
    public class Archivator
    {
        /// <summary>
        /// Creates an compressed file output.  Each byte array is compressed and written to the file, one after another.
        /// Appended to this it writes a tail of "Metadata:" entries: first the number of arrays, then the length of each
        /// compressed array, so the arrays can be split again on the way out.
        /// Writes to the file at filePath.  Note this is the <code>full path</code> to the file, and not just the <code>filename</code>
        /// of the file.  <b>WARNING</b>:  <b></b>this will overwrite any file at filePath with no checking for already existing file!<b></b>
        /// </summary>
        /// <param name="filePath">
        /// Path and filename for the file that is going to be written.
        /// </param>
        /// <param name="bytesArray">
        /// The list of Byte arrays (really files) that are getting written to the output.
        /// </param>
        /// <returns>True if the file was written, false otherwise.</returns>
        public static bool CreateCompressedFileFromByteArray(string filePath, IEnumerable<byte[]> bytesArray)
        {
            try
            {
                var zippedBytesArray = new List<byte[]>();
                foreach (var bytes in bytesArray)
                {
                    var outputStream = new MemoryStream();
                    var zippedStream = new GZipStream(outputStream, CompressionMode.Compress, true);
                    zippedStream.Write(bytes, 0, bytes.Length);
                    zippedStream.Dispose();
                    outputStream.Position = 0;
                    // One spare zero byte is kept after each gzip block, and it is counted in the
                    // length stored in the tail.
                    var zippedBuffer = new byte[outputStream.Length + 1];
                    outputStream.Read(zippedBuffer, 0, zippedBuffer.Length);
                    outputStream.Dispose();
                    zippedBytesArray.Add(zippedBuffer);
                }

                var tempBytesArray = zippedBytesArray.SelectMany(b => b).ToArray();
                var outputFile = new MemoryStream(tempBytesArray , 0, tempBytesArray.Length, false, true);
                outputFile.Position = 0;
                // GetBuffer returns the whole backing array, which here is exactly the
                // concatenated blocks.
                File.WriteAllBytes(filePath, outputFile.GetBuffer());
                var s = new StringBuilder();
                foreach (var zippedItem in zippedBytesArray)
                {
                    s.Append($"Metadata:{zippedItem.Length}");
                }

                // Appending text after the binary data is what lets the reader find the tail by
                // searching for its marker.
                var sw = File.AppendText(filePath);
                sw.Write($"Metadata:{zippedBytesArray.Count}{s}");
                sw.Close();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Reads a compressed file and returns an array of Byte arrays from the file.  Note that this needs to read the tail end of
        /// the file to get the original byte array count.  It does this using IndexOf("Metadata:"), so the tail must be intact
        /// as written/created.  This is meant to read from a file created by the method CreateCompressedFileFromByteArray.
        /// A file without such a tail is decompressed as a single array.
        /// </summary>
        /// <param name="filePath">
        /// The path to the compressed file to be uncompressed and turned into an array of Byte arrays
        /// </param>
        /// <returns>
        /// An array of Byte arrays that had been input to the creation of the now-compressed file, or null on failure.
        /// </returns>
        public static IEnumerable<byte[]> GetUnzippedBytesFromFile(string filePath)
        {
            try
            {
                // The bytes are read as text only to find the tail, so a "Metadata:" sequence
                // inside compressed data would split the file in the wrong place.
                var bytesC = File.ReadAllText(filePath);
                var index = bytesC.IndexOf("Metadata:", StringComparison.Ordinal);
                var ss = new List<string>();
                if (index >= 0)
                {
                    var s1 = bytesC.Substring(0, index);
                    ss.Add(s1);
                    var s2 = bytesC.Substring(index);
                    var s2Arr = s2.Split(new[] { "Metadata:" }, StringSplitOptions.RemoveEmptyEntries);
                    ss.AddRange(s2Arr);
                }
                else
                {
                    ss.Add(bytesC);
                }

                var compressedByteArrays = new List<byte[]>();
                if (ss.Count > 1)
                {
                    var fullByte = File.ReadAllBytes(filePath);
                    // Parts from index 2 on are the block lengths; their sum marks where the
                    // binary data ends. Example: blocks of 20 and 31 bytes give a tail
                    // "Metadata:2Metadata:20Metadata:31" and a data length of 51.
                    var sumLength = ss.Skip(2).Select(s => Convert.ToInt32(s.Trim())).Sum();
                    fullByte = fullByte.Take(sumLength).ToArray();
                    var byteCount = Convert.ToInt32(ss[1].Trim());
                    // The count may not exceed the number of stored lengths; otherwise indexing ss
                    // later would go out of range.
                    if (byteCount < 0 || byteCount > ss.Count - 2)
                    {
                        throw new InvalidDataException("Metadata array count does not match the stored array lengths.");
                    }
                    using (var compressedStream = new MemoryStream(fullByte))
                    {
                        for (var i = 0; i < byteCount; i++)
                        {
                            var byteLenght = Convert.ToInt32(ss[i + 2].Trim());
                            if (byteLenght < 0 || byteLenght > compressedStream.Length - compressedStream.Position)
                            {
                                throw new InvalidDataException("Metadata array length exceeds the file data.");
                            }
                            var byteArr = new byte[byteLenght];
                            // Blocks are read back to back; after the first read the position
                            // already sits at the next block.
                            compressedStream.Seek(i == 0 ? 0 : (int)compressedStream.Position, SeekOrigin.Begin);
                            compressedStream.Read(byteArr, 0, byteLenght);
                            using (var zippedStream = new GZipStream(new MemoryStream(byteArr), CompressionMode.Decompress))
                            {
                                using (var outputStream = new MemoryStream())
                                {
                                    zippedStream.CopyTo(outputStream);
                                    compressedByteArrays.Add(outputStream.ToArray());
                                }
                            }
                        }
                    }

                    // A single block is padded with an empty second entry, so callers always get
                    // at least two entries.
                    if (compressedByteArrays.Count == 1) compressedByteArrays.Add(new byte[0]);
                    return compressedByteArrays;
                }
                else
                {
                    // Without a tail the whole file is treated as one gzip stream.
                    var fullByte = File.ReadAllBytes(filePath);
                    var bytes = new List<byte[]>();
                    using (var compressedStream = new MemoryStream(fullByte))
                    {
                        using (var zippedStream = new GZipStream(compressedStream, CompressionMode.Decompress))
                        {
                            using (var outputStream = new MemoryStream())
                            {
                                zippedStream.CopyTo(outputStream);
                                bytes.Add(outputStream.ToArray());
                            }
                        }
                    }

                    return bytes;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Read a file and return the compressed byte array
        /// </summary>
        /// <param name="fileName">Full path of a file to read</param>
        /// <returns>Returns compressed byte array of a file </returns>
        public static byte[] ConvertFileToZippedBytes(string fileName)
        {
            if (!File.Exists(fileName))
            {
                throw new Exception("Please specify the valid file path to compress");
            }

            var fileBytes = File.ReadAllBytes(fileName);
            var zippedBytes = GetZippedByteArray(fileBytes);
            return zippedBytes;
          
        }
        /// <summary>
        /// Return a compressed byte array from a uncompressed one
        /// </summary>
        /// <param name="bytesArray"> a byte array</param>
        /// <returns> Returns compressed byte array </returns>

        public static byte[] GetZippedByteArray(byte[] bytesArray)
        {
            var outStream = new MemoryStream();
            var zippedStream = new GZipStream(outStream, CompressionMode.Compress, true);
            zippedStream.Write(bytesArray, 0, bytesArray.Length);
            zippedStream.Dispose();
            outStream.Position = 0;
            // The extra byte makes the result one byte longer than the gzip output, and that last
            // byte is always zero.
            var temp = new byte[outStream.Length + 1];
            outStream.Read(temp, 0, temp.Length);
            outStream.Dispose();
            return temp;
        }

        /// <summary>
        /// Zip a byte array.
        /// </summary>
        /// <param name="byteArray">
        /// The array of bytes to be compressed.
        /// </param>
        /// <returns>
        /// A MemoryStream, holding the zipped array of bytes.
        /// </returns>
        public static MemoryStream ZipBytesArray(byte[] byteArray)
        {
	        var outStream= new MemoryStream();
	        var inFileStream = new MemoryStream(byteArray);
	        // The input is copied into a buffer one byte longer than itself, but only the original
	        // length is compressed.
	        var bufferInput = new byte[inFileStream.Length + 1];
			inFileStream.Read(bufferInput, 0, bufferInput.Length);
            var zippedStream = new GZipStream(outStream, CompressionMode.Compress, true);
            zippedStream.Write(bufferInput, 0, byteArray.Length);
	        inFileStream.Close();
            zippedStream.Close();
            // Closing leaves the stream unreadable, but ToArray still works on the result.
            outStream.Close();

            return outStream;
        }
        /// <summary>
        /// Decompress the byte array from one that had been creates from <see cref="GetZippedByteArray"/>.
        /// </summary>
        /// <param name="byteCompressed">
        /// Byte array that had been created from GetZippedByteArray method.
        /// </param> 
        /// <returns>
        /// The original byte array that was run through GetZippedByteArray to create the input, or null on failure.
        /// </returns>
        public static byte[] GetUnzippedBytes(byte[] byteCompressed)
        {
            try
            {
                using (var compressedFile = new MemoryStream(byteCompressed))
                {
                    using (var zippedStream = new GZipStream(compressedFile, CompressionMode.Decompress))
                    {
                        using (var outputFile = new MemoryStream())
                        {
                            zippedStream.CopyTo(outputFile);
                            return outputFile.ToArray();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Msg.Errors(e.Message, false);
                return null;
            }
        }

        public  byte[] DecompressData(MemoryStream compressedStream, UInt64 buffLength)
        {
            byte[] deCompressedByteArray = null;
            compressedStream.Position = 0;
            var zippedStream = new GZipStream(compressedStream, CompressionMode.Decompress);
            // The buffer is buffLength plus 101 bytes, since ReadStreamBytes always asks for 100
            // bytes at the current offset.
            deCompressedByteArray = new byte[buffLength + 100 + 1];
            ReadStreamBytes(zippedStream, deCompressedByteArray);
            return deCompressedByteArray;
    }

        public int ReadStreamBytes(Stream stream, byte[] buffer)
        {
            int totalRead = 0;
            int bytesRead = 0;
            for (; ; )
            {
                // Every read requests 100 bytes, so the buffer must hold at least 100 bytes past
                // the data, or Read throws.
                int read = stream.Read(buffer, totalRead, 100);
                if (read == 0)
                {
                    break;
                }
                totalRead += read;
                bytesRead += read;
            }
            return bytesRead;

        }


        /// <summary>
        /// Decompress the byte array from one that has been created from <see cref="GetZippedByteArray"/>.  Attempts to write the
        /// output to a file at the specified <paramref name="fileName"/>.  <b>WARNING</b>:  <b></b>this will blindly overwrite any 
        /// file that already exists at <paramref name="fileName"/><b></b>
        /// </summary>
        /// <param name="byteCompressed">
        /// Byte array created from GetZippedByteArray().
        /// </param>
        /// <param name="fileName">
        /// Path to the file to be written.  Not just the file name.  The full path and name.
        /// </param>
        /// <returns>
        /// True if the write is successful, false otherwise.
        /// </returns>
        public bool UnzipArrayAndWriteToFile(byte[] byteCompressed, string fileName)
        {
            // Null from a failed decompression makes WriteAllBytes throw, which is caught below
            // and returned as false.
            var tempUnZip = GetUnzippedBytes(byteCompressed);
            try
            {
                File.WriteAllBytes(fileName, tempUnZip);
                return true;
            }
            catch
            {
                return false;
            }
        }

		/// <summary>
		/// Decompresses a byte array.
		/// </summary>
		/// <param name="byteCompressed">Byte array to be uncompressed</param>
        /// <param name="unzippedBytes">The decompressed output, or null if decompression failed</param>
		/// <returns>True unless an exception escapes the decompression, false otherwise</returns>
		public bool UnzipArray(byte[] byteCompressed, ref byte[] unzippedBytes)
		{
			try
			{
				// GetUnzippedBytes catches its own errors and returns null, so a failed
				// decompression still returns true here.
				unzippedBytes = GetUnzippedBytes(byteCompressed);
				return true;
			}
			catch
			{
				return false;
			}
		}
    }
}
