/*
 * Compares a local manifest with the one on the update site, and can hand the update over to
 * updater.exe. Both manifests are read lazily. The first access to LocalManifest, RemoteManifest,
 * HasNewVersion or FinalVersion runs Check under a lock, and once the remote manifest has loaded,
 * later accesses reuse the result. Start runs on a background thread and launches updater.exe
 * -force from the local manifest's folder. It reports two steps through Progress and then Finish,
 * on the thread that called Start if that thread has a SynchronizationContext.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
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

        /// <summary>
        /// UpdateUrl must be set in appSettings, because the constructor below calls EndsWith on
        /// it.
        /// </summary>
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
            // System.Version compares component by component, and a missing component ranks
            // lowest: remote 1.2.0 beats local 1.1.9, and 1.2.0 also counts as newer than 1.2.
            get { return new Version(this.RemoteManifest.ReleaseVersion) > new Version(this.LocalManifest.ReleaseVersion); }
        }

        #region 程序内更新（CalviVel 的“关于”与更新对话框）

        /// <summary>检查结果，由调用方设置（CalviVel 的 ServerInterface：最新、发现新版本、检查失败）</summary>
        public int Code { get; set; }

        /// <summary>站点上的版本</summary>
        public string FinalVersion
        {
            get { return this.RemoteManifest.ReleaseVersion; }
        }

        /// <summary>Start 的各步说明；CurrentStep 从 1 开始，0 表示尚未开始</summary>
        public string[] Steps { get; } = { "启动更新程序", "更新程序已启动：程序将退出，更新后重新启动" };

        public int CurrentStep { get; private set; }

        /// <summary>每进入一步时触发（在调用 Start 的线程上）</summary>
        public event EventHandler Progress;

        /// <summary>全部步骤结束时触发（在调用 Start 的线程上）</summary>
        public event EventHandler Finish;

        /// <summary>
        /// 在后台启动安装目录中的 updater.exe -force（下载、安装并重新启动入口程序），逐步报告进度
        /// </summary>
        public void Start()
        {
            SynchronizationContext context = SynchronizationContext.Current;
            // With a context, Post queues the handler there and returns at once. Without one (e.g.
            // a console caller), handlers run on the worker thread.
            Action<EventHandler> raise = handler =>
            {
                if (context != null)
                    context.Post(_ => handler?.Invoke(this, EventArgs.Empty), null);
                else
                    handler?.Invoke(this, EventArgs.Empty);
            };
            Thread thread = new Thread(() =>
            {
                // Post does not wait, so a handler of the first Progress may already read
                // CurrentStep as 2.
                this.CurrentStep = 1;
                raise(this.Progress);
                Process.Start(Path.Combine(Path.GetDirectoryName(this._LocalManifestPath), "updater.exe"), "-force");
                this.CurrentStep = 2;
                raise(this.Progress);
                raise(this.Finish);
            });
            // A background thread, so it does not keep the process alive on its own.
            thread.IsBackground = true;
            thread.Start();
        }

        #endregion

        /// <summary>首次访问时读取两个清单（可能在后台线程上）</summary>
        private void Check()
        {
            lock (this._Lock)
            {
                // The remote manifest marks completion. If its download throws, it stays null, and
                // the next access reads both manifests again.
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
                    // Without a local manifest, version 0.0 makes any valid remote version count
                    // as newer.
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
