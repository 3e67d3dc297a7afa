/*
 * Holds the Netdisk REST request paths, query field names, method values and a header name as
 * constants. It also has small helpers: a lookup from error number to message, an MD5 hex digest
 * of a stream, and JSON serialization through Newtonsoft.Json.
 */
namespace VPMeetings.Utils
{
    using System.Collections.Generic;
    using System.IO;
    using System.Security.Cryptography;

    public static class ApiHelper
    {
        /// <summary>
        /// Relative paths. Five already include a method query; the superfile2 and multimedia paths
        /// do not.
        /// </summary>
        public const string UrlFileList = "rest/2.0/xpan/file?method=list";
        public const string UrlFilePrecreate = "rest/2.0/xpan/file?method=precreate";
        public const string UrlFileCreate = "rest/2.0/xpan/file?method=create";
        public const string UrlFileSearch = "rest/2.0/xpan/file?method=search";
        public const string UrlPcsRest1 = "rest/2.0/pcs/superfile2";
        public const string UrlMultimediaFileMetas = "rest/2.0/xpan/multimedia";
        public const string UrlUserInfo = "rest/2.0/xpan/nas?method=uinfo";

        /// <summary>
        /// Query or form field names, spelled as the service expects them.
        /// </summary>
        public const string ArAccessToken = "access_token";
        public const string ArPath = "path";
        public const string ArAutoinit = "autoinit";
        public const string ArIsdir = "isdir";
        public const string ArRtype = "rtype";
        public const string ArSize = "size";
        public const string ArBlockList = "block_list";
        public const string ArMethod = "method";
        public const string ArType = "type";
        public const string ArPartseq = "partseq";
        public const string ArUploadid = "uploadid";
        public const string ArFsid = "fsids";
        public const string ArDlink = "dlink";
        public const string ArKey = "key";
        public const string ArDir = "dir";

        public const string MdUpload = "upload";
        public const string MdFilemetas = "filemetas";

        public const string HtContentType = "Content-Type";

        /// <summary>
        /// Known service error numbers and their Chinese messages. Both negative and positive
        /// numbers occur.
        /// </summary>
        private static readonly Dictionary<int, string> errors = new Dictionary<int, string>
        {
            { -2, "上传失败" },
            { -6, "身份验证失败" },
            { -7, "文件或目录名错误或无权访问" },
            { -8, "文件或目录已存在" },
            { -9, "文件或目录不存在" },
            { 2, "参数错误" },
            { 111, "有其他异步任务正在执行" },
        };

        /// <summary>The text of a service error number.</summary>
        public static string ErrorCode(int errno)
        {
            string text;
            // Unknown numbers fall back to a generic message with the number appended, e.g. 31066
            // gives "网盘错误 31066".
            return errors.TryGetValue(errno, out text) ? text : "网盘错误 " + errno;
        }
    }

    public static class StringHelper
    {
        /// <summary>The stream's MD5 as 32 lower-case hex digits.</summary>
        public static string md5(Stream stream)
        {
            // Hashes from the stream's current position to its end and leaves the position there.
            // The stream is not disposed here.
            using (var md5 = MD5.Create())
            {
                var hash = md5.ComputeHash(stream);
                var text = new System.Text.StringBuilder(32);
                foreach (var b in hash)
                {
                    // "x2" writes each of the 16 hash bytes as two zero-padded lower-case hex
                    // digits.
                    text.Append(b.ToString("x2"));
                }
                return text.ToString();
            }
        }
    }

    public static class Json
    {
        /// <summary>
        /// Uses Newtonsoft's default serializer settings.
        /// </summary>
        public static string Serialize(object value)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(value);
        }
    }
}
