/*
 * Downloads release files one after another over HTTP into a temporary folder, on the calling
 * thread. For each file, PreviewFileDownload is raised first. Then versionRoot plus the file's
 * relative name is fetched and streamed into tempPath under the same relative name, with
 * ProgressChanged raised after every chunk. Nothing is caught, so a failed request or write ends
 * the whole call, and files already written stay in tempPath.
 */
using System;
using System.IO;
using System.Net;

namespace Updater
{
    public delegate void DownloadProgressChangedEventHandler(object sender, DownloadProgressChangedEventArgs e);

    public delegate void PreivewFileDownloadEventHandler(object sender, PreivewFileDownloadEventArgs e);

    /// <summary>当前文件的下载进度</summary>
    public class DownloadProgressChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Running total for the current file only; it starts again at zero with each new file.
        /// </summary>
        public long BytesReceived { get; set; }

        /// <summary>当前文件的总字节数，不小于 BytesReceived</summary>
        public long TotalBytesToReceive { get; set; }
    }

    /// <summary>即将下载的文件</summary>
    public class PreivewFileDownloadEventArgs : EventArgs
    {
        public ReleaseFile File { get; set; }
    }

    /// <summary>逐个下载发布文件到临时目录（同步）</summary>
    public class Downloader
    {
        public event DownloadProgressChangedEventHandler ProgressChanged;

        public event PreivewFileDownloadEventHandler PreviewFileDownload;

        public void Download(string versionRoot, ReleaseFile[] files, string tempPath)
        {
            byte[] buffer = new byte[64 * 1024];
            foreach (ReleaseFile file in files)
            {
                this.PreviewFileDownload?.Invoke(this, new PreivewFileDownloadEventArgs { File = file });
                string target = Path.Combine(tempPath, file.FileName);
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                // Plain concatenation, so versionRoot has to end with a slash, as
                // Monitor.VersionRoot does.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(versionRoot + file.FileName);
                using (WebResponse response = request.GetResponse())
                using (Stream input = response.GetResponseStream())
                using (FileStream output = File.Create(target))
                {
                    // 服务器未给出长度时（-1）按清单中的大小计算
                    long total = response.ContentLength >= 0 ? response.ContentLength : file.FileSize;
                    long received = 0;
                    int read;
                    while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        output.Write(buffer, 0, read);
                        received += read;
                        // Math.Max keeps the total at or above the count: if the manifest says
                        // 1000 bytes and 1200 arrive, the last event reports 1200 of 1200.
                        this.ProgressChanged?.Invoke(this, new DownloadProgressChangedEventArgs { BytesReceived = received, TotalBytesToReceive = Math.Max(total, received) });
                    }
                }
            }
        }
    }
}
