/*
 * Checks that GZipCompress round-trips a slice given by offset and length, and that Decompress
 * refuses output longer than StaticValue.MaxLength.
 */
using System.IO;
using System.Linq;
using InkPad.Common.Compress;
using InkPad.Common.Net;
using Xunit;

namespace CalviVel.Tests.InkPadCommon
{
    public class GZipCompressTests
    {
        [Fact]
        public void RoundTripOfASlice()
        {
            ICompress gzip = new GZipCompress();
            // The bytes repeat every 7 values, so the 4000-byte slice compresses to fewer than
            // 4000 bytes.
            byte[] data = Enumerable.Range(0, 5000).Select(i => (byte)(i % 7)).ToArray();
            byte[] packed = gzip.Compress(data, 100, 4000);
            Assert.True(packed.Length < 4000);
            // Two leading bytes test that Decompress honours a non-zero offset.
            byte[] framed = new byte[] { 9, 9 }.Concat(packed).ToArray();
            Assert.Equal(data.Skip(100).Take(4000), gzip.Decompress(framed, 2, packed.Length));
        }

        [Fact]
        public void DecompressRefusesOutputPastMaxLength()
        {
            ICompress gzip = new GZipCompress();
            // One byte past MaxLength compresses small, yet decompressing it throws
            // InvalidDataException.
            byte[] big = new byte[StaticValue.MaxLength + 1];
            byte[] packed = gzip.Compress(big, 0, big.Length);
            Assert.Throws<InvalidDataException>(() => gzip.Decompress(packed, 0, packed.Length));
        }
    }
}
