/*
 * Contract for compressing and decompressing a byte-array slice given by offset and length.
 */
namespace InkPad.Common.Compress
{
    public interface ICompress
    {
        byte[] Compress(byte[] data, int offset, int length);
        byte[] Decompress(byte[] data, int offset, int length);
    }
}
