/*
 * Implements ICompress with GZip. Compress writes the given slice through a GZipStream into memory
 * and returns the compressed bytes. Decompress reads the slice back in 81920-byte chunks and
 * throws rather than return output larger than StaticValue.MaxLength.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.IO.Compression;
using InkPad.Common.Net;

namespace InkPad.Common.Compress
{
    public class GZipCompress : ICompress
    {
        public byte[] Compress(byte[] data, int offset, int length)
        {
            using (MemoryStream msComp = new MemoryStream())
            {
                // The GZipStream must be disposed before ToArray so its final block and footer are
                // written; leaveOpen true keeps msComp from closing with it.
                using (GZipStream gcs = new GZipStream(msComp, CompressionMode.Compress, true))
                {
                    gcs.Write(data, offset, length);
                }
                return msComp.ToArray();
            }
        }

        public byte[] Decompress(byte[] data, int offset, int length)
        {
            using (MemoryStream msDecomp = new MemoryStream())
            {
                using (MemoryStream msComp = new MemoryStream(data, offset, length))
                {
                    using (GZipStream gds = new GZipStream(msComp, CompressionMode.Decompress))
                    {
                        byte[] buffer = new byte[81920];
                        int read;
                        while ((read = gds.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            // Checked before each write, so the total may equal MaxLength, but one
                            // more byte throws and no partial result is returned.
                            if (msDecomp.Length + read > StaticValue.MaxLength)
                                throw new InvalidDataException("解压后的数据超过消息体最大长度");
                            msDecomp.Write(buffer, 0, read);
                        }
                    }
                }

                return msDecomp.ToArray();
            }
        }
    }
}
