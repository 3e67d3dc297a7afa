/*
 * Lets a user pick a Netdisk folder for saving. When that folder already holds an entry with the
 * saved file's name and the MD5 that CreateFile reports, it rewrites that entry. FileName, IsVPD
 * and IsPDF describe what is being saved and are read inside GetFiles's callbacks, so they must be
 * set before a listing runs. Sign-in mirrors the open panel: getToken returns the token endpoint's
 * reply, and InitBaiduService puts a FilesService into the shared fs field. GetFiles does all of
 * its work inside CreateFile's callback: it lists the folder at the end of difDir, starts
 * RewriteFile on a match, and fills both Files and Directories.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using log4net;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using RestSharp;
using CalviVel.Controls.Commands;
using CalviVel.Properties;
using VBoard.Helpers;
using VBoard.Models;
using VBoard.Config;

using CalviVel.Views.Document;
using ZenveDex;
using VBoard.Mediators;
using CalviVel.ViewModels.UserControls;
using CalviVel.Controls;
using VBoard.Common;
using static CalviVel.ViewModels.Document.BaiduFilesService;
using VPCommonTool.RestApi;


namespace CalviVel.ViewModels.Document
{
    public partial class BaiduSaveFilesViewModel : BaseFileViewModel
    {
        private BaiduSaveFilesView _View;
        private string _DisplayName;
        /// <summary>
        /// The two flags are checked separately in RewriteFile's callback, so when both are true
        /// the capture step and the PDF step both run.
        /// </summary>
        private bool _IsVPD = false;
        private bool _IsPDF = false;
        /// <summary>
        /// Only the last backslash-separated part is compared with Netdisk names; for example,
        /// C:\docs\plan.vpd is compared as plan.vpd.
        /// </summary>
        private string _FileName = "";

        private List<string> _SupportExtension = new List<string>() { ".vpd", ".pdf" };



        /// <summary>
        /// Creates the view bound to this instance and wires Loaded and Unloaded before it appears.
        /// </summary>
        public BaiduSaveFilesViewModel()
            : base()
        {
            View = new BaiduSaveFilesView(this);
            View.Loaded += View_Loaded;
            View.Unloaded += View_Unloaded;
        }

        public BaiduSaveFilesView View
        {
            get;
            set;
        }

        void View_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        void View_Loaded(object sender, RoutedEventArgs e)
        {
            // Removing the handler before adding it keeps a single Closing subscription, however
            // often the view loads.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                App.OpenViewModel.Wnd.Closing -= OnWindowClosing;
                App.OpenViewModel.Wnd.Closing += OnWindowClosing;
            }));

            // The save panel always starts in list mode rather than thumbnail mode.
            IsThumbMode = false;
        }

        /// <summary>
        /// When the window closes, the view stops reacting to Loaded, so it no longer subscribes to
        /// Closing.
        /// </summary>
        private void OnWindowClosing(object sender, EventArgs e)
        {
            View.Unloaded -= View_Unloaded;
            View.Loaded -= View_Loaded;
        }

        public string Url { get; }

        public string DisplayName
        {
            get
            {
                return _DisplayName;
            }
            set
            {
                _DisplayName = value;
                RaisePropertyChanged("DisplayName");
            }
        }

        /// <summary>
        /// Unlike DisplayName, the setters of IsVPD, IsPDF and FileName raise no PropertyChanged.
        /// </summary>
        public bool IsVPD
        {
            get
            {
                return this._IsVPD;
            }
            set
            {
                this._IsVPD = value;
            }
        }


        public bool IsPDF
        {
            get
            {
                return this._IsPDF;
            }
            set
            {
                this._IsPDF = value;
            }
        }

        public string FileName
        {
            get
            {
                return this._FileName;
            }
            set
            {
                this._FileName = value;
            }
        }

        /// <summary>
        /// Confirm runs Save. Cancel and BackCommand both go back through
        /// SaveViewContext.CurrentInstance.
        /// </summary>
        public ICommand Confirm
        {
            get
            {
                return new DelegateCommand(Save);
            }
        }

        public ICommand Cancel
        {
            get
            {
                return new DelegateCommand(() => SaveViewContext.CurrentInstance.Back());
            }
        }


        /// <summary>
        /// Puts the root entry into Directories. GetFiles later appends an entry only if no
        /// Directories entry already shows the same name, so a listed entry whose name matches the
        /// root's Display is not added again.
        /// </summary>
        private void LoadRoot()
        {
            var root = new FileModel { Display = Resources.root, Path = @"/" };
            
            Directories.Add(root);
        }


        /// <summary>
        /// Sends the authorization code with the app's key, secret and redirect URI, and hands back
        /// the raw reply body. A blank body becomes null, and the 30000 ms timeout or other
        /// download failures surface as exceptions to the caller.
        /// </summary>
        internal string getToken(string code)
        {
            var client = new TimedWebClient() { Timeout = 30000 };
            var uri = string.Format("{0}?grant_type=authorization_code&code={1}&client_id={2}&client_secret={3}&redirect_uri={4}",
                    ClientSetting.BaiduTokenApi,
                        code, ClientSetting.BaiduAppKey, ClientSetting.BaiduAppSecret, ClientSetting.BaiduRedirectUri);
            string token = client.DownloadString(uri);
            if (string.IsNullOrWhiteSpace(token))
            {
                return null;
            }
            return token;
        }

        /// <summary>
        /// Once IsBaidu is set, Navigate hands non-folder entries to OpenFile, and GetFiles can
        /// cast fs to FilesService.
        /// </summary>
        internal void InitBaiduService(string token)
        {
            var service = new FilesService(ClientSetting.BaiduAppKey, this.Token);
            fs = service;
            IsBaidu = true;
        }
        /// <summary>
        /// Read from the shared BaiduFilesService instance rather than this panel's fs.
        /// </summary>
        public bool HasLogin
        {
            get
            {
                return BaiduFilesService.Instance.HasLogin();
            }
        }
        public ICommand BackCommand
        {
            get
            {
                return new DelegateCommand(() => SaveViewContext.CurrentInstance.Back());
            }
        }
        public ICommand LogoutCommand
        {
            get
            {
                return new DelegateCommand(() => SaveViewContext.CurrentInstance.Logout());
            }
        }

        /// <summary>
        /// Selection goes to Navigate with no search text, so a folder change skips the
        /// empty-search warning.
        /// </summary>
        public override DefaultCommand<FileModel> SelectCommand
        {
            get
            {
                return new DelegateSelectCommand(Navigate);
            }
        }




        /// <summary>
        /// Treats the value as milliseconds since the Unix epoch; 86400000 gives one day after it.
        /// </summary>
        private DateTime NewDate(long timestamp)
        {
            return new DateTime(1970, 1, 1).AddMilliseconds(timestamp);
        }

        /// <summary>
        /// The folder listed is the last difDir entry (a full path).
        /// </summary>
        protected override void GetFiles(string searchText)
        {
            // Keeping the last item yields the current folder. With difDir empty, path stays ""
            // and the listing is requested for an empty path rather than for "/".
            var path = "";
            foreach(var item in difDir)
            {
                path = item;
            }
            ((BaiduFilesService.FilesService)fs).CreateFile((response, state) => 
            {
                // Everything from here runs in CreateFile's callback, and response supplies the
                // MD5 compared below. Files is cleared again on the UI thread.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    Files.Clear();
                }));
                var fileList = new List<BaiduFilesService.FileInfo.BaiduFile>();
                var directoryList = new List<BaiduFilesService.FileInfo.BaiduFile>();
                // No GetFilesListAll step follows here, so each result's list is used as returned.
                var fsis = ((BaiduFilesService.FilesService)fs).GetFilesList("", path, "time", "desc", 1, 0, 2000, null);
                foreach (var info in fsis)
                {
                    // An error shows its message, with "no right" turned into the localized
                    // permission warning, and ends the callback with Files left empty.
                    if (info.errMsg != null)
                    {
                        if (info.errMsg == "no right")
                        {
                            info.errMsg = Resources.permissionWarning;
                        }
                        ShowMessage(info.errMsg);
                        return;
                    }
                    if (info.errCode == 0)
                    {
                        // A kept entry matches only when both its name and its md5 equal the saved
                        // file's name and response.md5. For FileName C:\docs\plan.vpd, an entry
                        // plan.vpd counts only if its md5 also matches; the same name with other
                        // content does not.
                        bool ifExist = false;
                        foreach (var f in info.list)
                        {
                            if (file_type.IsNotPathType(f.path) || IsSupportExtension(f.path))
                            {
                                var model = new FileModel()
                                {
                                    Display = f.server_filename,
                                    Path = f.path,
                                    LastModified = f.server_mtime,
                                    Length = f.size,
                                    IsPath = f.isdir == 1
                                };
                                if (f.server_filename == FileName.Split('\\').Last() && f.md5 == response.md5)
                                {
                                    ifExist = true;
                                }
                            }
                        }
                        // The listing below runs whether or not a rewrite was started.
                        if (ifExist)
                        {
                            //覆盖模式
                            ((BaiduFilesService.FilesService)fs).RewriteFile((file) => 
                            {
                                // For a VPD save, the screen capture is written to the file
                                // RewriteFile's callback provides.
                                if (IsVPD)
                                    ScreenCaptureHelper.Instance.SaveScreenCapture(file);

                                if (IsPDF)
                                {
                                    // For a PDF save, a popup with the converting message is shown
                                    // over the blurred main window on the UI thread. Then a
                                    // fire-and-forget PDFConverting notice carries FileName and
                                    // the file, and MainViewModel queues an update for the same
                                    // pair.
                                    CommandConfirmViewModel model = new CommandConfirmViewModel();
                                    model.Message = Resources.convertingPDF;
                                    Application.Current.Dispatcher.Invoke(new Action(() => PopupBusiness.Blur(Application.Current.MainWindow, (x) => { x.Commands.Add(model); })));


                                    NotifyMediator.FireAndForget(NotifyMediatorNames.PDFConverting, FileName, file, null);
                                    MainViewModel.CurrentInstance.GenerateUpdateQueue(FileName, file);
                                }

                                // After the VPD and PDF steps, the panel returns to the previous
                                // view on the UI thread.
                                Application.Current.Dispatcher.Invoke(new Action(()=> 
                                {
                                    SaveViewContext.CurrentInstance.Back();
                                }));
                                
                            });
                        }
                        // Filtered again: a path is kept if it has no extension or
                        // IsSupportExtension accepts it, and isdir == 1 decides which list it
                        // joins.
                        foreach (var f in info.list)
                        {
                            if (file_type.IsNotPathType(f.path) || IsSupportExtension(f.path))
                            {
                                var model = new FileModel()
                                {
                                    Display = f.server_filename,
                                    Path = f.path,
                                    LastModified = f.server_mtime,
                                    Length = f.size,
                                    IsPath = f.isdir == 1
                                };
                                if (f.isdir == 1)
                                {
                                    directoryList.Add(f);
                                }
                                else
                                {
                                    fileList.Add(f);
                                }
                            }
                        }
                        // Paths are sorted with culture-aware CompareTo; folders are then added
                        // ahead of files.
                        directoryList.Sort((f1, f2) => { return f1.path.CompareTo(f2.path); });
                        fileList.Sort((f1, f2) => { return f1.path.CompareTo(f2.path); });

                        foreach (var f in directoryList)
                        {
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                var model = new FileModel()
                                {
                                    Display = f.server_filename,
                                    Path = f.path,
                                    LastModified = f.server_mtime,
                                    Length = f.size,
                                    IsPath = f.isdir == 1
                                };
                                Files.Add(model);
                                // Directories gains an entry only when none shows the same
                                // Display. Matching is by name alone, so /a/x and /b/x go in once;
                                // this loop and the one below add both folders and files.
                                if(Directories.Where(i => i.Display == model.Display).Count() == 0)
                                    Directories.Add(model);
                            }));
                        }
                        foreach (var f in fileList)
                        {
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                var model = new FileModel()
                                {
                                    Display = f.server_filename,
                                    Path = f.path,
                                    LastModified = f.server_mtime,
                                    Length = f.size,
                                    IsPath = f.isdir == 1
                                };
                                Files.Add(model);
                                if (Directories.Where(i => i.Display == model.Display).Count() == 0)
                                    Directories.Add(model);
                            }));
                        }

                        // Warns about an empty folder only for a non-null search text; plain
                        // navigation passes null.
                        if (searchText != null && Files.Count() == 0)
                            ShowMessage(Resources.visitFileWarning);
                    }
                }
            });

            
            
        }

        public List<string> SupportExtension
        {
            get
            {
                return _SupportExtension;
            }
        }
    }
}
