/*
 * Checks C1Zip's zlib writer against the framework's DeflateStream, and its checksum classes
 * against standard check values.
 */
using System.IO;
using System.IO.Compression;
using System.Text;
using C1.C1Zip;
using C1.C1Zip.ZLib;
using Xunit;

namespace C1Flash.Tests
{
    public class ZLibTests
    {
        [Fact]
        public void ZlibStreamInflatesBackAndEndsInAdler32()
        {
            byte[] input = Encoding.ASCII.GetBytes(new string('x', 5000) + "Wikipedia");
            var output = new MemoryStream();
            var writer = new BinaryWriter(new C1ZStreamWriter(output));
            writer.Write(input);
            writer.Flush();
            byte[] z = output.ToArray();

            // 0x78 is deflate with a 32K window, and the two header bytes read as one 16-bit
            // number must be a multiple of 31.
            Assert.Equal(0x78, z[0]);
            Assert.Equal(0, ((z[0] << 8) | z[1]) % 31);
            var inflated = new MemoryStream();
            // Inflates the body between the 2-byte header and the 4-byte Adler-32.
            using (var inflater = new DeflateStream(new MemoryStream(z, 2, z.Length - 6), CompressionMode.Decompress))
                inflater.CopyTo(inflated);
            Assert.Equal(input, inflated.ToArray());
            long adler = new Adler32Checksum().update(1, input, 0, input.Length);
            // The Adler-32 trailer is big-endian.
            Assert.Equal(adler, ((long)z[z.Length - 4] << 24) | ((long)z[z.Length - 3] << 16) | ((long)z[z.Length - 2] << 8) | z[z.Length - 1]);
        }

        [Fact]
        public void EmptyInputGivesACompleteStream()
        {
            var output = new MemoryStream();
            new C1ZStreamWriter(output).Flush();
            // Empty input still gives a header, an empty final deflate block (03 00) and the
            // Adler-32 of nothing, which is 1.
            Assert.Equal(new byte[] { 0x78, 0x9C, 0x03, 0x00, 0, 0, 0, 1 }, output.ToArray());
        }

        [Fact]
        public void ChecksumsOfKnownStrings()
        {
            byte[] data = Encoding.ASCII.GetBytes("123456789");
            Assert.Equal(0xCBF43926L, new Crc32().update(0, data, 0, data.Length));
            var crc = new Crc32();
            // Passing the CRC of the first 4 bytes as the start value for the last 5 must match a
            // single pass.
            Assert.Equal(0xCBF43926L, crc.update(crc.update(0, data, 0, 4), data, 4, 5));
            byte[] wiki = Encoding.ASCII.GetBytes("Wikipedia");
            Assert.Equal(0x11E60398L, new Adler32Checksum().update(1, wiki, 0, wiki.Length));
        }
    }
}
