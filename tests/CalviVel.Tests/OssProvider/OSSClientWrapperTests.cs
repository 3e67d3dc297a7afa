/*
 * Uploads through OSSClientWrapperFactory to an OssStandIn server that issues STS tokens and
 * stores objects under its root folder. The tests cover where the bytes land, when a token is
 * reused or fetched again, and which exception a refused or an expired token produces.
 */
using System.IO;
using System.Text;
using System.Threading;
using Aliyun.OSS.Common;
using Calvivel.OSS.Provider;
using Xunit;

namespace CalviVel.Tests.OssProvider
{
    public class OSSClientWrapperTests
    {
        [Fact]
        public void UploadStoresTheBytesUnderTheTokensDir()
        {
            using (var server = new OssStandIn())
            {
                byte[] bytes = Encoding.UTF8.GetBytes("白板图片");
                // The key p/1.png for the "image" dir is stored under calvivel-local and then the
                // dir name, so the file lands at Root/calvivel-local/image/p/1.png.
                string reply = OSSClientWrapperFactory.Get(server.TokenUrl, "image", "write").Upload(bytes, "p/1.png");
                Assert.Null(reply); // the store sent no callback body
                Assert.Equal(bytes, File.ReadAllBytes(Path.Combine(server.Root, "calvivel-local", "image", "p", "1.png")));
            }
        }

        [Fact]
        public void TokenIsReusedThenRefreshedWhenFiveMinutesRemain()
        {
            using (var server = new OssStandIn(ttlSeconds: 301))
            {
                // The second upload, through a wrapper got again with the same URL, dir and
                // access, reuses the first token: only one is issued.
                OSSClientWrapperFactory.Get(server.TokenUrl, "avatar", "write").Upload(new byte[] { 1 });
                OSSClientWrapperFactory.Get(server.TokenUrl, "avatar", "write").Upload(new byte[] { 2 });
                Assert.Equal(1, server.TokensIssued);
                // With a 301 s lifetime, 1.5 s later fewer than 300 s are left, which is under
                // five minutes, so the next upload fetches a new token.
                Thread.Sleep(1500); // now under 5 minutes remain
                OSSClientWrapperFactory.Get(server.TokenUrl, "avatar", "write").Upload(new byte[] { 3 });
                Assert.Equal(2, server.TokensIssued);
            }
        }

        [Fact]
        public void RefusedTokenGivesSTSExceptionWithTheServiceError()
        {
            using (var server = new OssStandIn())
            {
                // The server knows no role "nobody", and its error text becomes the exception
                // message. The failure surfaces on Upload, not on Get.
                var wrapper = OSSClientWrapperFactory.Get(server.TokenUrl, "nobody", "write");
                var ex = Assert.Throws<STSException>(() => wrapper.Upload(new byte[] { 1 }));
                Assert.Equal("unknown role: nobody", ex.Message);
            }
        }

        [Fact]
        public void UploadWithAnExpiredTokenGivesOssException()
        {
            // A 0 s lifetime makes the token expired at once. The error comes from the upload as
            // OssException rather than STSException.
            using (var server = new OssStandIn(ttlSeconds: 0))
            {
                var wrapper = OSSClientWrapperFactory.Get(server.TokenUrl, "image", "write");
                Assert.Throws<OssException>(() => wrapper.Upload(new byte[] { 1 }));
            }
        }
    }
}
