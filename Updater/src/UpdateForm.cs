/*
 * A WinForms dialog that checks for and applies an update. On load, a background task asks the
 * monitor whether a newer version exists. It downloads straight away when the update is forced or
 * the local release is below the remote minimum; otherwise it waits for the Update button.
 * Download stops running copies of the entry program, fetches only changed or missing files into a
 * temp folder and marshals progress to the UI thread, then calls Install. Install deletes files
 * dropped from the remote manifest, hands the temp folder to Installer, saves the remote manifest
 * and exits. Program.State moves from Downloading to Installing along this path.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System;
using System.Linq;
using System.Threading.Tasks;
using Updater.Util;
namespace Updater
{
    public class UpdateForm : Form
    {
        private IContainer components;

        private ProgressBar progressBar;

        private Label lblSize;

        private Label label1;

        private Button btnUpdate;

        private Panel panel1;

        private PictureBox pictureBox1;

        private Label lblTip;

        private Button btnCancel;

        private Label lblFileNameTip;

        private Button btnUpdateLog;

        /// <summary>
        /// Supplies both manifests, the HasNewVersion flag and VersionRoot; it is set in the
        /// constructor and read by every handler and background task.
        /// </summary>
        private Monitor _Monitor;

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The progress bar, size label and file-name label start hidden and are shown by Download.
        /// AcceptButton and CancelButton map Enter to btnUpdate and Escape to btnCancel.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UpdateForm));
            this.progressBar = new ProgressBar();
            this.lblSize = new Label();
            this.label1 = new Label();
            this.btnUpdate = new Button();
            this.panel1 = new Panel();
            this.lblTip = new Label();
            this.pictureBox1 = new PictureBox();
            this.btnCancel = new Button();
            this.lblFileNameTip = new Label();
            this.btnUpdateLog = new Button();
            this.panel1.SuspendLayout();
            ((ISupportInitialize)this.pictureBox1).BeginInit();
            base.SuspendLayout();
            this.progressBar.Location = new System.Drawing.Point(17, 88);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(464, 15);
            this.progressBar.TabIndex = 0;
            this.progressBar.Visible = false;
            this.lblSize.AutoSize = true;
            this.lblSize.Font = new System.Drawing.Font("微軟正黑體", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lblSize.Location = new System.Drawing.Point(9, 111);
            this.lblSize.Name = "lblSize";
            this.lblSize.Size = new System.Drawing.Size(0, 15);
            this.lblSize.TabIndex = 6;
            this.lblSize.Visible = false;
            this.label1.BackColor = System.Drawing.Color.White;
            this.label1.FlatStyle = FlatStyle.System;
            this.label1.Location = new System.Drawing.Point(-2, 131);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(500, 1);
            this.label1.TabIndex = 2;
            this.btnUpdate.Location = new System.Drawing.Point(313, 150);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(75, 21);
            this.btnUpdate.TabIndex = 5;
            this.btnUpdate.Text = "更新";
            this.btnUpdate.UseVisualStyleBackColor = true;
            this.btnUpdate.Click += new EventHandler(this.btnUpdate_Click);
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.lblTip);
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(494, 55);
            this.panel1.TabIndex = 7;
            this.lblTip.AutoSize = true;
            this.lblTip.Font = new System.Drawing.Font("微軟正黑體", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lblTip.Location = new System.Drawing.Point(12, 20);
            this.lblTip.Name = "lblTip";
            this.lblTip.Size = new System.Drawing.Size(138, 17);
            this.lblTip.TabIndex = 1;
            this.lblTip.Text = "正在检查更新，请稍候";
            this.pictureBox1.Image = Properties.Resources.update;
            this.pictureBox1.Location = new System.Drawing.Point(429, 6);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(50, 46);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(406, 150);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 21);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.lblFileNameTip.AutoSize = true;
            this.lblFileNameTip.Font = new System.Drawing.Font("微軟正黑體", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lblFileNameTip.Location = new System.Drawing.Point(9, 68);
            this.lblFileNameTip.Name = "lblFileNameTip";
            this.lblFileNameTip.Size = new System.Drawing.Size(0, 15);
            this.lblFileNameTip.TabIndex = 9;
            this.lblFileNameTip.Visible = false;
            this.btnUpdateLog.Location = new System.Drawing.Point(17, 150);
            this.btnUpdateLog.Name = "btnUpdateLog";
            this.btnUpdateLog.Size = new System.Drawing.Size(75, 21);
            this.btnUpdateLog.TabIndex = 6;
            this.btnUpdateLog.Text = "更新日志";
            this.btnUpdateLog.UseVisualStyleBackColor = true;
            this.btnUpdateLog.Click += new EventHandler(this.btnUpdateLog_Click);
            base.AcceptButton = this.btnUpdate;
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            base.CancelButton = this.btnCancel;
            base.ClientSize = new System.Drawing.Size(494, 184);
            base.Controls.Add(this.btnUpdateLog);
            base.Controls.Add(this.lblFileNameTip);
            base.Controls.Add(this.btnCancel);
            base.Controls.Add(this.panel1);
            base.Controls.Add(this.lblSize);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.btnUpdate);
            base.Controls.Add(this.progressBar);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            base.MaximizeBox = false;
            base.MaximumSize = new System.Drawing.Size(500, 212);
            base.MinimumSize = new System.Drawing.Size(500, 212);
            base.Name = "UpdateForm";
            base.SizeGripStyle = SizeGripStyle.Hide;
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "更新程序";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((ISupportInitialize)this.pictureBox1).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        public UpdateForm(Monitor monitor)
        {
            this._Monitor = monitor;
            this.InitializeComponent();
            // The Load handler is attached after InitializeComponent, so all controls exist when
            // the check starts.
            base.Load += this.OnFormLoad;
            this.btnUpdate.Focus();
        }

        private void OnFormLoad(object sender, EventArgs e)
        {
            // The check runs on a pool thread, so every control change below goes through
            // BeginInvoke or Invoke; exceptions are caught here and passed to
            // Program.HandleException.
            Task.Factory.StartNew(delegate
            {
                try
                {
                    // State is set to Downloading before the version check, even when no download
                    // follows.
                    Program.State = UpdateState.Downloading;
                    if (this._Monitor.HasNewVersion)
                    {
                        if (Program.ForceUpdate)
                        {
                            this.Download(this._Monitor);
                        }
                        else
                        {
                            // Example: MinVersion "2.0" against local ReleaseVersion "1.5" gives
                            // 2.0 > 1.5, so the download starts without asking. A local "2.0" is
                            // not greater, so the user is prompted. A malformed version string
                            // throws and reaches the catch below.
                            Version minVersion = new Version(this._Monitor.RemoteManifest.MinVersion);
                            if (minVersion > new Version(this._Monitor.LocalManifest.ReleaseVersion))
                            {
                                this.Download(this._Monitor);
                            }
                            else
                            {
                                this.BeginInvoke(new Action(delegate
                                {
                                    this.btnCancel.Visible = true;
                                    this.btnUpdate.Visible = true;
                                    this.lblTip.Text = string.Format("发现新版本 [{0}] ,是否更新?", this._Monitor.RemoteManifest.ReleaseVersion);
                                }));
                            }
                        }
                    }
                    else
                    {
                        // With nothing to install, the Update button is relabelled to close;
                        // btnUpdate_Click exits when HasNewVersion is false.
                        this.BeginInvoke(new Action(delegate
                        {
                            this.btnCancel.Visible = false;
                            this.lblTip.Text = string.Format("当前已经是最新版本 [{0}]", this._Monitor.RemoteManifest.ReleaseVersion);
                            this.btnUpdate.Text = "关闭";
                        }));
                    }
                }
                catch (Exception ex)
                {
                    Program.HandleException(ex);
                }
            });
        }

        /// <summary>
        /// Kills every process whose name equals the entry point's file name without extension (for
        /// example "App.exe" gives "App"). It runs before the download and again before the
        /// install.
        /// </summary>
        private void KillEntryPointProcess()
        {
            string entryPoint = Path.GetFileNameWithoutExtension(this._Monitor.LocalManifest.EntryPoint);
            foreach (Process process in Process.GetProcessesByName(entryPoint))
            {
                process.Kill();
            }
        }

        /// <summary>
        /// Always runs on a background thread. It uses the blocking Invoke, so the UI is updated
        /// before the work goes on.
        /// </summary>
        private void Download(Monitor monitor)
        {
            this.KillEntryPointProcess();
            this.Invoke(new Action(delegate
            {
                this.lblSize.Visible = true;
                this.progressBar.Visible = true;
                this.lblTip.Text = "正在下载,请稍候";
                this.btnUpdate.Visible = false;
                this.lblFileNameTip.Visible = true;
            }));
            // The same %TEMP%\ProductName path is passed to Install, which deletes it after a
            // successful install.
            string downloadTempPath = Path.Combine(Path.GetTempPath(), monitor.RemoteManifest.ProductName);
            Downloader downloader = new Downloader();
            DownloadProgressChangedEventHandler progressHandler = delegate (object s1, DownloadProgressChangedEventArgs e1)
            {
                this.Invoke(new Action(delegate
                {
                    this.progressBar.Minimum = 0;
                    // Maximum and Value are reset from each event's byte counts, cast to int.
                    this.progressBar.Maximum = (int)e1.TotalBytesToReceive;
                    this.progressBar.Value = (int)e1.BytesReceived;
                    this.lblSize.Text = string.Format("已下载{0}，共{1}", this.GetFileSize(e1.BytesReceived), this.GetFileSize(e1.TotalBytesToReceive));
                }));
            };
            // Fires once per file. The counter is incremented before display, so the first file
            // shows as 1/N next to the total size of all chosen files.
            PreivewFileDownloadEventHandler FileDownloadHandler = delegate (object s2, PreivewFileDownloadEventArgs e2)
            {
                this.Invoke(new Action(delegate
                {
                    this.TransferBytes += e2.File.FileSize;
                    this.TransferFile++;
                    this.lblFileNameTip.Text = string.Format("正在下载{0}({1}/{2}),共计{3}", new object[]
                    {
                        e2.File.FileName,
                        this.TransferFile,
                        this.TotalFiles,
                        this.GetFileSize(this.TotalBytes)
                    });
                }));
            };
            downloader.ProgressChanged += progressHandler;
            downloader.PreviewFileDownload += FileDownloadHandler;
            ReleaseFile[] downLoadFiles = this.GetDownloadFiles(monitor.LocalManifest, monitor.RemoteManifest);
            // The totals and counters must be set before downloader.Download, because the handlers
            // above read them while it raises events.
            this.TotalFiles = downLoadFiles.Length;
            this.TotalBytes = downLoadFiles.Select((ReleaseFile m) => m.FileSize).Sum();
            this.TransferFile = 0;
            this.TransferBytes = 0L;
            downloader.Download(monitor.VersionRoot, downLoadFiles, downloadTempPath);
            // The handlers are detached once Download returns, then installation starts with the
            // same temp path.
            downloader.ProgressChanged -= progressHandler;
            downloader.PreviewFileDownload -= FileDownloadHandler;
            Program.State = UpdateState.Installing;
            this.Install(downloadTempPath);
        }

        private int TransferFile { get; set; }

        private int TotalFiles { get; set; }

        private long TotalBytes { get; set; }

        private long TransferBytes { get; set; }

        /// <summary>
        /// Returns the remote files that need fetching. Example: remote a.dll with hash X is
        /// skipped only if the local manifest lists a.dll (case-sensitive name match), the file
        /// exists under the startup path and its MD5 equals X. Otherwise it is added.
        /// </summary>
        private ReleaseFile[] GetDownloadFiles(Manifest localManifest, Manifest remoteManifest)
        {
            List<ReleaseFile> result = new List<ReleaseFile>();
            foreach (ReleaseFile remoteFile in remoteManifest.Files)
            {
                ReleaseFile localFile = (from m in localManifest.Files
                                         where m.FileName == remoteFile.FileName
                                         select m).FirstOrDefault<ReleaseFile>();
                // File.Exists is checked first, so with || short-circuiting MD5.Get is never
                // called for a missing file.
                if (localFile == null || !File.Exists(Path.Combine(Application.StartupPath, localFile.FileName) ) 
                         ||MD5.Get(Path.Combine(Application.StartupPath, localFile.FileName)) != remoteFile.MD5)
                {
                    result.Add(remoteFile);
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Called from Download's background thread. It updates the UI with a non-blocking
        /// BeginInvoke and does the file work on a new task.
        /// </summary>
        private void Install(string downloadTempPath)
        {
            this.KillEntryPointProcess();
            this.BeginInvoke(new Action(delegate
            {
                this.lblTip.Text = "正在安装,请稍候";
                this.lblSize.Visible = false;
                this.progressBar.Visible = false;
                this.lblFileNameTip.Visible = false;
            }));
            Task.Factory.StartNew(delegate
            {
                try
                {
                    // A one-second pause after the processes are killed, before any file is
                    // touched.
                    System.Threading.Thread.Sleep(1000);
                    List<string> localFiles = (from f in this._Monitor.LocalManifest.Files
                                               select f.FileName).ToList<string>();
                    List<string> remoteFiles = (from f in this._Monitor.RemoteManifest.Files
                                                select f.FileName.ToLower()).ToList<string>();
                    foreach (string fileName in localFiles)
                    {
                        // The remote names are lower-cased, so this removal check ignores case,
                        // unlike GetDownloadFiles.
                        if (!remoteFiles.Contains(fileName.ToLower()))
                        {
                            FileInfo file = new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName));
                            FileUtil.DeleteFile(file.FullName);
                            DirectoryInfo ParentFolder = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                            // Walks up from the deleted file's folder, removing each empty folder,
                            // and stops at the first non-empty one or the base directory. Example:
                            // removing BaseDir\plugins\old\x.dll deletes old if it is empty, then
                            // plugins if it is empty, and never BaseDir.
                            for (DirectoryInfo fileFolder = file.Directory; fileFolder != null && ParentFolder.FullName.ToLower() != fileFolder.FullName.ToLower(); fileFolder = fileFolder.Parent)
                            {
                                if (Directory.GetFileSystemEntries(fileFolder.FullName).Length != 0)
                                {
                                    break;
                                }
                                FileUtil.DeleteDirectory(fileFolder, false);
                            }
                        }
                    }
                    // Copies from the temp folder into the startup folder, passing the updater's
                    // own executable and one library name as the third argument.
                    new Installer().Install(downloadTempPath, Application.StartupPath, new string[]
                    {
                        "updater.exe",
                        "ServenZipSharp.dll"
                    });
                    // Writes the remote manifest as Update.manifest in the startup folder, so
                    // later checks compare against the version just installed.
                    this._Monitor.RemoteManifest.SaveManifest(Path.Combine(Application.StartupPath, "Update.manifest"));
                    if (!Program.NoLaunchWhenUpdated)
                    {
                        Process.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, this._Monitor.RemoteManifest.EntryPoint));
                    }
                    // Existing shortcuts are deleted first and then recreated for the new entry
                    // point; the Start Menu entry lives under Company\ProductName.
                    if (Program.CreateShortcut)
                    {
                        ShortcutCreator.DeleteOnDesktop(this._Monitor.RemoteManifest.ProductName);
                        ShortcutCreator.DeleteOnStartMenu(this._Monitor.RemoteManifest.Company + "\\" + this._Monitor.RemoteManifest.ProductName);
                        ShortcutCreator.CreateOnDesktop(Path.Combine(Application.StartupPath, this._Monitor.RemoteManifest.EntryPoint), this._Monitor.RemoteManifest.ProductName, null);
                        ShortcutCreator.CreateOnStartMenu(Path.Combine(Application.StartupPath, this._Monitor.RemoteManifest.EntryPoint), this._Monitor.RemoteManifest.Company + "\\" + this._Monitor.RemoteManifest.ProductName, null);
                    }
                    // The temp folder is removed only on success; if any step throws, control
                    // jumps to HandleException and the folder is left in place.
                    FileUtil.DeleteDirectory(downloadTempPath, false);
                    Application.Exit();
                }
                catch (Exception ex)
                {
                    Program.HandleException(ex);
                }
            });
        }

        /// <summary>
        /// The thresholds are strict and results are rounded to two decimals: 1024 gives "1024B",
        /// 1536 gives "1.5KB", 1048576 gives "1024KB" and 1572864 gives "1.5MB".
        /// </summary>
        private string GetFileSize(long bytes)
        {
            if (bytes > 1048576L)
            {
                return string.Format("{0}MB", Math.Round((double)bytes / 1048576.0, 2, MidpointRounding.AwayFromZero));
            }
            if (bytes > 1024L)
            {
                return string.Format("{0}KB", Math.Round((double)bytes / 1024.0, 2, MidpointRounding.AwayFromZero));
            }
            return string.Format("{0}B", bytes);
        }

        /// <summary>
        /// Asks for confirmation only while an update is pending; otherwise it exits at once.
        /// Answering No keeps the dialog open.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (this._Monitor.HasNewVersion)
            {
                if (DialogResult.Yes == MessageBox.Show("请确认是否取消更新?", "更新程序", MessageBoxButtons.YesNo))
                {
                    Application.Exit();
                }
                return;
            }
            Application.Exit();
        }

        /// <summary>
        /// With no new version this button acts as Close. Otherwise it starts Download on a
        /// background task, since Download blocks on Invoke and must not run on the UI thread.
        /// </summary>
        private void btnUpdate_Click(object sender, EventArgs e)
        {
            if (!this._Monitor.HasNewVersion)
            {
                Application.Exit();
                return;
            }
            Task.Factory.StartNew(delegate
            {
                try
                {
                    this.Download(this._Monitor);
                }
                catch (Exception ex)
                {
                    Program.HandleException(ex);
                }
            });
        }

        private void btnUpdateLog_Click(object sender, EventArgs e)
        {
            // Shows the remote manifest's Logs text, titled with the remote ReleaseVersion.
            MessageBox.Show(this, this._Monitor.RemoteManifest.Logs, string.Format("更新日志 - {0}", this._Monitor.RemoteManifest.ReleaseVersion.ToString()), MessageBoxButtons.OK);
        }
    }
}
