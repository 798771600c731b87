/*
 * Round-trip tests of Archivator's compression, both for a single byte array in memory and for
 * several arrays written to one file and read back in order.
 */
using System.IO;
using System.Linq;
using System.Text;
using Common;
using Xunit;

namespace DALTEDOR.Tests
{
    public class ArchivatorTests
    {
        [Fact]
        public void BytesRoundTrip()
        {
            // That is 200 copies of a 13-byte line, 2600 bytes in all. The repetition makes the
            // zipped form clearly shorter.
            var data = Encoding.UTF8.GetBytes(string.Concat(Enumerable.Repeat("node 1 0 0 0\n", 200)));
            var zipped = Archivator.GetZippedByteArray(data);
            Assert.True(zipped.Length < data.Length);
            Assert.Equal(data, Archivator.GetUnzippedBytes(zipped));
        }

        [Fact]
        public void FileRoundTrip()
        {
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            var parts = new[] { new byte[] { 1, 2, 3 }, Encoding.UTF8.GetBytes("second part") };
            Assert.True(Archivator.CreateCompressedFileFromByteArray(path, parts));
            // The file keeps the arrays as separate parts, returned in the order they were
            // written.
            var back = Archivator.GetUnzippedBytesFromFile(path).ToList();
            File.Delete(path);
            Assert.Equal(parts.Length, back.Count);
            Assert.Equal(parts[0], back[0]);
            Assert.Equal(parts[1], back[1]);
        }
    }
}
