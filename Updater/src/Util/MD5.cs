/*
 * Hashes a file's contents with MD5 and returns the digest as text.
 */
using System.IO;
using System.Text;

namespace Updater.Util
{
    public static class MD5
    {
        /// <summary>文件的 MD5，小写十六进制（与清单一致）</summary>
        public static string Get(string path)
        {
            using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
            using (FileStream stream = File.OpenRead(path))
            {
                StringBuilder result = new StringBuilder();
                foreach (byte b in md5.ComputeHash(stream))
                {
                    // x2 gives two lowercase hex digits per byte, so byte 10 becomes 0a and the
                    // 16-byte digest becomes 32 characters.
                    result.Append(b.ToString("x2"));
                }
                return result.ToString();
            }
        }
    }
}
