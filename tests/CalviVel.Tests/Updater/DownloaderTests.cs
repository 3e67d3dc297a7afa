/*
 * Serves one release file from a test Site without Content-Length and checks where the Downloader
 * writes it, what it previews and what progress it reports.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using global::Updater;
using Xunit;

namespace CalviVel.Tests.Updater
{
    public class DownloaderTests
    {
        [Fact]
        public void DownloadsIntoSubFoldersAndNeverReportsATotalBelowTheBytesReceived()
        {
            using (Scratch scratch = new Scratch())
            {
                string site = scratch.Folder("site"), temp = scratch.Folder("temp");
                // 200,000 'b' characters, which are 200,000 bytes in UTF-8, at sub/b.dat.
                Site.Release(site, "1.0", "1.0", "sub/b.dat", new string('b', 200000));
                List<DownloadProgressChangedEventArgs> progress = new List<DownloadProgressChangedEventArgs>();
                List<string> previews = new List<string>();
                Downloader downloader = new Downloader();
                downloader.ProgressChanged += (s, e) => progress.Add(e);
                downloader.PreviewFileDownload += (s, e) => previews.Add(e.File.FileName);
                // No Content-Length: the response gives -1 as its length.
                using (Site server = new Site(site) { Chunked = true })
                {
                    // The 200,000-byte FileSize from the file list is the only length available,
                    // because the response sends none.
                    downloader.Download(server.Url, new[] { new ReleaseFile { FileName = "sub/b.dat", FileSize = 200000 } }, temp);
                }
                Assert.Equal(new[] { "sub/b.dat" }, previews);
                Assert.Equal(200000, new FileInfo(Path.Combine(temp, "sub", "b.dat")).Length);
                // No report may show more bytes received than its total.
                Assert.All(progress, e => Assert.InRange(e.BytesReceived, 0, e.TotalBytesToReceive));
                Assert.Equal(200000, progress.Last().TotalBytesToReceive);
            }
        }
    }
}
