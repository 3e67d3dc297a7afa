// Stands in for the Aliyun OSS client library (Aliyun.OSS): a signed HTTP PUT to stubs/oss-server.
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using Aliyun.OSS.Common;

namespace Aliyun.OSS
{
    public class OssClient
    {
        private readonly Uri endpoint;
        private readonly string accessKeyId, accessKeySecret, securityToken;

        public OssClient(string endpoint, string accessKeyId, string accessKeySecret, string securityToken)
        {
            this.endpoint = new Uri(endpoint.Contains("//") ? endpoint : "http://" + endpoint);
            this.accessKeyId = accessKeyId;
            this.accessKeySecret = accessKeySecret;
            this.securityToken = securityToken;
        }

        /// <summary>PUT the stream to /{bucket}/{key}; a refused request throws OssException.</summary>
        public PutObjectResult PutObject(string bucketName, string key, Stream content, ObjectMetadata metadata)
        {
            var request = (HttpWebRequest)WebRequest.Create(GetObjectUri(bucketName, key));
            request.Method = "PUT";
            // In this stub the metadata argument is ignored and the content type is fixed.
            // Aliyun.OSS takes the content type and other headers from ObjectMetadata.
            request.ContentType = "application/octet-stream";
            var date = DateTime.UtcNow;
            request.Date = date;
            request.Headers["x-oss-security-token"] = securityToken;
            string toSign = "PUT\n" + request.ContentType + "\n" + date.ToString("r") + "\n" + securityToken + "\n/" + bucketName + "/" + key;
            using (var hmac = new HMACSHA1(Encoding.UTF8.GetBytes(accessKeySecret ?? "")))
                request.Headers["Authorization"] = "OSS " + accessKeyId + ":" + Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(toSign)));
            if (content.CanSeek)
                request.ContentLength = content.Length - content.Position;
            using (var body = request.GetRequestStream())
                content.CopyTo(body);
            try
            {
                using (var response = (HttpWebResponse)request.GetResponse())
                    return new PutObjectResult { ResponseStream = ReadBody(response) };
            }
            catch (WebException ex) when (ex.Response != null)
            {
                using (var response = ex.Response)
                    throw ToOssException(ReadBody(response), response.Headers["x-oss-request-id"]);
            }
        }

        // An IP or localhost endpoint takes the bucket in the path, a host name as a sub-domain.
        private Uri GetObjectUri(string bucketName, string key)
        {
            string path = Uri.EscapeDataString(key).Replace("%2F", "/");
            if (endpoint.HostNameType != UriHostNameType.Dns || endpoint.IsLoopback)
                return new Uri(endpoint, "/" + bucketName + "/" + path);
            return new Uri(endpoint.Scheme + "://" + bucketName + "." + endpoint.Authority + "/" + path);
        }

        private static MemoryStream ReadBody(WebResponse response)
        {
            var mem = new MemoryStream();
            using (var stream = response.GetResponseStream())
                stream.CopyTo(mem);
            mem.Position = 0;
            return mem.Length == 0 ? null : mem;
        }

        private static OssException ToOssException(Stream body, string requestId)
        {
            XElement error = null;
            try { if (body != null) error = XElement.Load(body); } catch (System.Xml.XmlException) { }
            Func<string, string> field = name => (string)error?.Element(name);
            return new OssException(field("Message") ?? "The store refused the request.")
            {
                ErrorCode = field("Code"),
                RequestId = field("RequestId") ?? requestId,
                HostId = field("HostId")
            };
        }
    }

    /// <summary>Object metadata; the callers pass it through (or null) and set nothing.</summary>
    public class ObjectMetadata
    {
    }

    /// <summary>
    /// This stub keeps only the reply body. The library's result also carries the ETag and other
    /// reply fields.
    /// </summary>
    public class PutObjectResult
    {
        /// <summary>The store's reply body, or null when the reply has none.</summary>
        public Stream ResponseStream { get; internal set; }
    }
}

namespace Aliyun.OSS.Common
{
    /// <summary>An error reply of the object store.</summary>
    public class OssException : Exception
    {
        public OssException(string message) : base(message) { }

        public string ErrorCode { get; internal set; }
        public string RequestId { get; internal set; }
        public string HostId { get; internal set; }
    }
}
