/*
 * Turns objects into bytes and back: BinaryFormatter writes the object, then the compressor
 * shrinks the bytes, and reading undoes these steps in reverse. Both sides must be made with the
 * same compressor, or with none, since Deserialize decompresses before BinaryFormatter reads.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using InkPad.Common.Compress;

namespace InkPad.Common
{
    /// <summary>
    /// 对象与字节数组的互转：BinaryFormatter 序列化，再经 ICompress 压缩（默认 GZip，传 null 不压缩）。
    /// T 及其成员须标记 [Serializable]。
    /// </summary>
    public class BinaryFormatFactory<T> where T : class
    {
        private readonly ICompress _Compress;

        public BinaryFormatFactory() : this(new GZipCompress())
        {
        }

        public BinaryFormatFactory(ICompress compress)
        {
            _Compress = compress;
        }

        public byte[] Serialize(T value)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                new BinaryFormatter().Serialize(ms, value);
                // ToArray copies only the written bytes, not the stream's spare capacity.
                byte[] data = ms.ToArray();
                return _Compress == null ? data : _Compress.Compress(data, 0, data.Length);
            }
        }

        /// <summary>
        /// 数据不是 T 时抛出 InvalidCastException；数据损坏时抛出 SerializationException 或 InvalidDataException。
        /// </summary>
        public T Deserialize(byte[] data, int offset, int length)
        {
            if (_Compress != null)
            {
                data = _Compress.Decompress(data, offset, length);
                // The decompressed array is new, so the caller's offset and length no longer apply
                // and the whole array is read.
                offset = 0;
                length = data.Length;
            }
            using (MemoryStream ms = new MemoryStream(data, offset, length))
            {
                return (T)new BinaryFormatter().Deserialize(ms);
            }
        }
    }
}
