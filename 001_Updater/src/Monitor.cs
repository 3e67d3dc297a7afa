using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Windows.Forms;

namespace Updater
{
    /// <summary>版本检查：本地 Update.manifest 与更新站点上的 Update.manifest</summary>
    public class Monitor
    {
        private readonly object _Lock = new object();

        private readonly string _LocalManifestPath;

        private Manifest _LocalManifest;

        private Manifest _RemoteManifest;

        public Monitor()
            : this(Path.Combine(Application.StartupPath, "Update.manifest"), ConfigurationManager.AppSettings["UpdateUrl"])
        {
        }

        internal Monitor(string localManifestPath, string updateUrl)
        {
            this._LocalManifestPath = localManifestPath;
            this.VersionRoot = updateUrl.EndsWith("/") ? updateUrl : updateUrl + "/";
        }

        /// <summary>发布文件的根地址（更新站点，以 / 结尾）</summary>
        public string VersionRoot { get; private set; }

        public Manifest LocalManifest
        {
            get { this.Check(); return this._LocalManifest; }
        }

        public Manifest RemoteManifest
        {
            get { this.Check(); return this._RemoteManifest; }
        }

        public bool HasNewVersion
        {
            get { return new Version(this.RemoteManifest.ReleaseVersion) > new Version(this.LocalManifest.ReleaseVersion); }
        }

        /// <summary>首次访问时读取两个清单（可能在后台线程上）</summary>
        private void Check()
        {
            lock (this._Lock)
            {
                if (this._RemoteManifest != null)
                {
                    return;
                }
                if (File.Exists(this._LocalManifestPath))
                {
                    using (FileStream stream = File.OpenRead(this._LocalManifestPath))
                    {
                        this._LocalManifest = Manifest.Load(stream);
                    }
                }
                else
                {
                    this._LocalManifest = new Manifest { ReleaseVersion = "0.0", MinVersion = "0.0", EntryPoint = string.Empty };
                }
                using (WebClient client = new WebClient())
                using (Stream stream = new MemoryStream(client.DownloadData(this.VersionRoot + "Update.manifest")))
                {
                    this._RemoteManifest = Manifest.Load(stream);
                }
            }
        }
    }
}
