/*
 * Uploads byte arrays, files or streams to Aliyun OSS using temporary credentials fetched by
 * POSTing a role name and type to a token URL with RestSharp and parsing the JSON reply with
 * Newtonsoft.Json. Each upload checks, under the wrapper's lock, whether the cached token is
 * missing or within five minutes of expiry, and fetches a new one if so. It then hands a copy of
 * the token to InternalUpload, which builds a fresh OssClient, puts the object under the token's
 * directory and reads any callback reply as text. The factory keeps one wrapper per combination of
 * URL, role and type, so callers passing the same values share one cached token. A token reply
 * with a false status raises STSException.
 */
using Aliyun.OSS;
using Aliyun.OSS.Common;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;

namespace Calvivel.OSS.Provider
{
    /// <summary>
    /// OSS客户端,不可复用
    /// 包装了STS
    /// 注意：
    /// 异步方法操作流的时候：不可同步关闭流，只能异步关闭流。否则会抛异常 处理已中止的请求时出错: 客户端读取数据时发生错误。。。
    /// </summary>
    public class OSSClientWrapper
    {
        /// <summary>
        /// Latest credentials from the token service; null until the first upload, and replaced by
        /// initOssToken while Upload holds the lock.
        /// </summary>
        private Token token;

        /// <summary>
        /// Endpoint that is POSTed to for credentials; Upload throws ArgumentNullException when it
        /// is null.
        /// </summary>
        private string getTokenUrl;

        private string roleName = string.Empty;
        private string type = string.Empty;

        /// <summary> don't use </summary>
        private OSSClientWrapper() { }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="getTokenUrl">获取token的url</param>
        /// <param name="roleName">角色，avatar、image</param>
        /// <param name="type">类型， writer, read, writeread</param>
        private OSSClientWrapper(string getTokenUrl, string roleName, string type)
        {
            this.roleName = roleName;
            this.type = type;
            this.getTokenUrl = getTokenUrl;
        }

        /// <summary>
        /// 同步创建 OSS客户端
        /// </summary>
        /// <param name="getTokenUrl">获取token的url</param>
        public static OSSClientWrapper Create(string getTokenUrl, string roleName, string type)
        {
            // No token is fetched here; the first Upload call does that.
            var client = new OSSClientWrapper(getTokenUrl, roleName, type);
            return client;
        }

        /// <summary>
        /// Sends rolename and type as POST form parameters and deserializes the body. On a true
        /// status it stores the token in this.token and returns it; otherwise it logs the error
        /// code and text and throws STSException carrying the service's error message. Upload calls
        /// it only while holding the lock.
        /// </summary>
        private Token initOssToken(string rolename, string type)
        {
            Debug("begin init oss token.");

            var client = new RestClient(getTokenUrl);
            var request = new RestRequest(Method.POST);
            request.AddParameter("rolename", rolename);
            request.AddParameter("type", type);
            var response = client.Execute(request);
            var content = response.Content; // raw content as string
            GetTokenResponse res = JsonConvert.DeserializeObject<GetTokenResponse>(content);
            if (res.status)
            {
                Debug("init oss token success:[{0}]", res.result != null ? res.result.expiration : null);
                this.token = res.result;
                return res.result;
            }
            else
            {
                Debug("init oss token fail:[({0}){1}]", res.errorCode, res.error);
                throw new STSException(res.error);
            }
        }

        /// <summary> 上传byte[] </summary>
        public string Upload(byte[] bytes, string objectName = null, ObjectMetadata metadata = null)
        {
            // The memory stream is disposed once the stream overload returns, which reads it
            // synchronously.
            using(var mem = new MemoryStream(bytes))
            {
                return Upload(mem, objectName, metadata);
            }
        }

        /// <summary> 上传文件 </summary>
        public string Upload(string fileName, string objectName = null, ObjectMetadata metadata = null)
        {
            // Opened read-only with FileShare.Read, so other readers can still open the file
            // during the upload; a missing file throws before any token request is made.
            using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                return Upload(stream, objectName, metadata);
            }
        }

        // <summary> 上传流 </summary>
        public string Upload(Stream stream, string objectName = null, ObjectMetadata metadata = null)
        {
            if (this.getTokenUrl == null)
            {
                throw new ArgumentNullException("call SetGetTokenUrl first.");
            }

            // A random GUID is used as the object name when none is given, so each such upload
            // lands at a new key under the token's dir.
            if (objectName == null)
            {
                objectName = Guid.NewGuid().ToString();
            }
            //每次上传都要检查token
            lock (this)
            {
                // Refreshes when no token is cached or fewer than five minutes remain. For
                // example, an expiration of 12:03 with the local clock at 12:00 leaves 3 minutes,
                // which is at most 5, so a new token is fetched. The expiration text is parsed
                // with DateTime.Parse and compared with DateTime.Now.
                if (this.token == null || DateTime.Parse(this.token.expiration).Subtract(DateTime.Now).TotalMinutes <= 5)//超时时间为5分钟的话，如果五分钟之内上传一次文件的话就会报错，因此改变token判断条件
                {
                    this.initOssToken(roleName, type);
                }
            }
            // A copy is passed so the upload keeps one fixed set of credentials even if another
            // thread refreshes this.token meanwhile.
            return InternalUpload(token.Clone(), stream, objectName, metadata);
        }


        /// <summary>
        ///  获取endpoint
        /// example：
        ///     endpoint："http://oss-cn-shenzhen.aliyuncs.com",bucketName:"calvivel-staging-image"=>"http://calvivel-staging-image.oss-cn-shenzhen.aliyuncs.com"
        ///     endpoint："oss-cn-shenzhen.aliyuncs.com",bucketName:"calvivel-staging-image"=>"http://calvivel-staging-image.oss-cn-shenzhen.aliyuncs.com"
        /// </summary>
        /// <returns></returns>

        private string GetUrl(string endpoint, string bucketName)
        {
            // start with http://、https://
            var index = endpoint.IndexOf("//");
            if (index != -1)
            {
                index += 2;
                var prefix = endpoint.Substring(0, index);
                var region = endpoint.Substring(index, endpoint.Length - index);
                return String.Format("{0}{1}.{2}", prefix, bucketName, region);
            }
            else
            {
                var prefix = "http://";
                var region = endpoint;
                return String.Format("{0}{1}.{2}", prefix, bucketName, region);
            }
        }

        /// <summary> 内部使用，上传流到oss服务器 </summary>
        private string InternalUpload(Token token, Stream stream, string objectName, ObjectMetadata metadata)
        {
            // Each upload builds a new client from the token's temporary key pair and security
            // token.
            OssClient client = new OssClient(token.endpoint, token.accessKeyId, token.accessKeySecret, token.securityToken);
            try
            {
                // The key is dir concatenated directly with objectName, with no separator added,
                // so a dir without a trailing delimiter is fused onto the name.
                var result = client.PutObject(token.bucketName, token.dir + objectName, stream, metadata);
                // No response stream means there is no callback body, and the caller gets null.
                if (result.ResponseStream == null)
                {
                    return null;
                }
                return this.GetCallbackResponse(result);
            }

            catch (OssException ex)
            {
                // Both catch blocks only write to the console and rethrow, which keeps the
                // original stack trace.
                Error("Failed with error code: {0}; Error info: {1}. \nRequestID:{2}\tHostID:{3}",
                    ex.ErrorCode, ex.Message, ex.RequestId, ex.HostId);
                throw;
            }
            catch (Exception ex)
            {
                Error("Failed with error info: {0}", ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Drains the response stream into memory in chunks and decodes it with Encoding.Default,
        /// whose code page depends on the platform; the stream is disposed afterwards.
        /// </summary>
        private string GetCallbackResponse(PutObjectResult putObjectResult)
        {
            string retString = null;
            using (Stream ResponseStream = putObjectResult.ResponseStream)
            {
                byte[] buf = new byte[4096];
                // Reads in chunks of at most 4096 bytes until the callback reply ends.
                int len;
                var all = new MemoryStream();
                while ((len = ResponseStream.Read(buf, 0, buf.Length)) > 0)
                {
                    all.Write(buf, 0, len);
                }
                retString = System.Text.Encoding.Default.GetString(all.ToArray());
            }

            return retString;

        }

        #region 内部类
        /// <summary>
        /// Shape of the token service's JSON reply. Newtonsoft matches these property names to the
        /// JSON keys without regard to case by default.
        /// </summary>
        private class GetTokenResponse
        {
            public bool status { get; set; }
            public string error { get; set; }
            public string errorCode { get; set; }
            public Token result { get; set; }
        }

        /// <summary>
        /// Credentials together with the storage target: endpoint, bucket and key prefix dir.
        /// Expiration is kept as text and parsed by Upload.
        /// </summary>
        private class Token
        {
            public string securityToken { get; set; }
            public string accessKeySecret { get; set; }
            public string accessKeyId { get; set; }
            public string expiration { get; set; }
            public string endpoint { get; set; }
            public string bucketName { get; set; }
            public string dir { get; set; }
            /// <summary>
            /// Member-by-member copy; every member is a string.
            /// </summary>
            public Token Clone()
            {
                return new Token()
                { 
                    securityToken = this.securityToken, 
                    accessKeySecret = this.accessKeySecret,
                    accessKeyId = this.accessKeyId,
                    expiration = this.expiration,
                    endpoint = this.endpoint,
                    bucketName = this.bucketName,
                    dir = this.dir
                };
            }
        }

        #endregion

        #region 日志
        /// <summary>
        /// Formats the message with String.Format and writes it to the console with a level tag and
        /// a millisecond timestamp; Info and Error below do the same with their own tag.
        /// </summary>
        private void Debug(string text, params string[] args)
        {
            Console.WriteLine(String.Format("[{0}]{1}-{2}", "debug", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff"), String.Format(text, args)));
        }
        private void Info(string text, params string[] args)
        {
            Console.WriteLine(String.Format("[{0}]{1}-{2}", "info", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff"), String.Format(text, args)));
        }

        private void Error(string text, params string[] args)
        {
            Console.WriteLine(String.Format("[{0}]{1}-{2}", "error", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff"), String.Format(text, args)));
        }
        #endregion
    }

    /// <summary> oss客户端工厂 </summary>
    public static class OSSClientWrapperFactory
    {
        /// <summary>
        /// Keyed by URL, role and type joined with underscores, and guarded by locking the
        /// dictionary itself; nothing in this class removes entries.
        /// </summary>
        static Dictionary<string, OSSClientWrapper> cache = new Dictionary<string, OSSClientWrapper>();

        public static OSSClientWrapper Get(string getTokenUrl, string roleName, string type)
        {
            lock (cache)
            {
                OSSClientWrapper client = null;
                // For example, URL U, role image and type read give the key U_image_read.
                var key = String.Format(getTokenUrl + "_" + roleName + "_" + type);
                if (cache.ContainsKey(key))
                {
                    client = cache[key];
                }
                else
                {
                    client = OSSClientWrapper.Create(getTokenUrl, roleName, type);
                    cache.Add(key, client);
                }
                return client;
            }
        }
    }
}
