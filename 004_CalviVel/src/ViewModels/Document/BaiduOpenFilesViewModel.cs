/*
 * Lists the Netdisk folder a user is browsing so that a file can be chosen and opened from it.
 * Sign-in goes through getToken, which trades an OAuth authorization code for the token endpoint's
 * raw reply, and InitBaiduService, which stores a FilesService in the shared fs field and sets
 * IsBaidu. GetFiles casts fs back to that type, so it must not run before InitBaiduService.
 * Selecting an entry runs the base class's Navigate, which pushes the folder onto difDir and calls
 * GetFiles. GetFiles then refills the shared Files collection on the UI dispatcher, with folders
 * first and then files.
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
using VBoard.Models;
using VBoard.Config;

using CalviVel.Views.Document;
using ZenveDex;
using CalviVel.Controls;
using static CalviVel.ViewModels.Document.BaiduFilesService;
using VPCommonTool.RestApi;


namespace CalviVel.ViewModels.Document
{
    public partial class BaiduOpenFilesViewModel : BaseFileViewModel
    {
        private BaiduOpenFilesView _View;
        private string _DisplayName;

        private List<string> _SupportExtension = new List<string>() { ".vpd", ".pdf" };



        /// <summary>
        /// The view is built with this instance as its argument, and its Loaded and Unloaded events
        /// are wired before it can be shown.
        /// </summary>
        public BaiduOpenFilesViewModel()
            : base()
        {
            View = new BaiduOpenFilesView(this);
            View.Loaded += View_Loaded;
            View.Unloaded += View_Unloaded;
        }

        public BaiduOpenFilesView View
        {
            get;
            set;
        }

        void View_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        void View_Loaded(object sender, RoutedEventArgs e)
        {
            // The Closing handler is removed before it is added, so a view that loads several
            // times still holds one subscription and OnWindowClosing runs once per close.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                App.OpenViewModel.Wnd.Closing -= OnWindowClosing;
                App.OpenViewModel.Wnd.Closing += OnWindowClosing;
            }));

            // Loading switches the panel out of thumbnail mode, which the base class starts as
            // true.
            IsThumbMode = false;
        }

        /// <summary>
        /// Detaches the view's Loaded and Unloaded handlers when the window closes, so a later
        /// Loaded no longer subscribes to Closing again.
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

        private FileModel CreateRoot()
        {
            return new FileModel { Display = Resources.root, Path = @"/" };
        }


        /// <summary>
        /// Builds an authorization_code grant request from the code and the app's key, secret and
        /// redirect URI, and returns the reply body as it is rather than a parsed token. An empty
        /// or whitespace-only body yields null. The request times out after 30000 ms, and
        /// exceptions from DownloadString are not caught here, so they reach the caller.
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
        /// IsBaidu being true makes Navigate open a selected non-folder entry through OpenFile
        /// instead of listing it.
        /// </summary>
        internal void InitBaiduService(string token)
        {
            var service = new FilesService(ClientSetting.BaiduAppKey, this.Token);
            fs = service;
            IsBaidu = true;
        }


        /// <summary>
        /// Answered by the shared BaiduFilesService instance, not by this panel's fs field.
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
        /// Selection is bound to the base class's public Navigate, which passes no search text, so
        /// a plain folder change never shows the empty-search warning.
        /// </summary>
        public override DefaultCommand<FileModel> SelectCommand
        {
            get
            {
                return new DelegateSelectCommand(Navigate);
            }
        }




        /// <summary>
        /// Reads the number as milliseconds since the Unix epoch, so 86400000 gives one day after
        /// the epoch; the result's Kind is Unspecified.
        /// </summary>
        private DateTime NewDate(long timestamp)
        {
            return new DateTime(1970, 1, 1).AddMilliseconds(timestamp);
        }

        /// <summary>
        /// Fills Files with one folder or search target. When the service reports the first result
        /// as cut short, it switches to a paged fetch that shows progress and fills Files when that
        /// fetch completes.
        /// </summary>
        protected override void GetFiles(string searchText)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                Files.Clear();
            }));
            var fileList = new List<BaiduFilesService.FileInfo.BaiduFile>();
            var directoryList = new List<BaiduFilesService.FileInfo.BaiduFile>();
            // The target is chosen in order: the last folder in difDir, then a non-empty search
            // text in its place, then the root. With difDir ending in "/docs" and no search,
            // "/docs" is listed; with search text "/work", "/work" is listed; with neither, "/" is
            // listed.
            string shoulNav = "";
            if(difDir.Count > 0)
            {
                shoulNav = difDir[difDir.Count -1];
            }
            if(!string.IsNullOrEmpty(searchText))
            {
                shoulNav = searchText;
            }

            shoulNav = (string.IsNullOrEmpty(shoulNav) ? "/" : shoulNav);
            // The first request passes "time", "desc" and the numbers 1, 0, 2000; whatever order
            // comes back, the Sort calls below reorder entries by path before they reach Files.
            var fsis = ((BaiduFilesService.FilesService)fs).GetFilesList("", shoulNav, "time", "desc", 1, 0, 2000, null);
            
            foreach (var info in fsis)
            {
                // Any error message is shown and ends the whole listing at once, with the
                // service's "no right" replaced by the localized permission warning; the
                // empty-result warning at the end is then skipped.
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
                    // A result is treated as partial when ShowTotalCount is set and lower than a
                    // positive TotalCount. For example, 2000 shown of 3500 takes the
                    // GetFilesListAll path, while 120 of 120 is listed directly further down.
                    if(info.ShowTotalCount != null && info.TotalCount > 0
                     && info.ShowTotalCount < info.TotalCount)
                    {
                        double total = 0, current = 0;
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            total = Files.Count;
                        }));
                        ((BaiduFilesService.FilesService)fs).GetFilesListAll("", shoulNav, "time", "desc", (t, c) =>
                        {
                            // Each progress report carries a total and a current count, which
                            // SetProgressInfo publishes to the bound progress properties.
                            total = t;
                            current = c;
                            SetProgressInfo(total, current);
                        },(errorCode) => 
                        {
                            // On error code 0 the entries are fetched again, this time asking for
                            // TotalCount of them. On any other code the lists are left as they
                            // are, but the Files update and the progress reset below still run.
                            if (errorCode == 0)
                            {
                                // The completion callback builds its lists from every entry
                                // (TotalCount of them), not only the first page.
                                foreach (var f in ((BaiduFilesService.FilesService)fs).GetFilesList("", shoulNav, "time", "desc", 1, 0, info.TotalCount, null).First().list)
                                {
                                    Application.Current.Dispatcher.Invoke(new Action(() =>
                                    {
                                        // An entry is kept if its path has no extension
                                        // (IsNotPathType) or if IsSupportExtension accepts it.
                                        // isdir == 1 decides which list it joins.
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
                                            if(f.isdir == 1)
                                            {
                                                directoryList.Add(f);
                                            }
                                            else
                                            {
                                                fileList.Add(f);
                                            }
                                        }
                                    }));
                                }
                                // string.CompareTo is a culture-aware comparison, so paths
                                // differing only in letter case are ordered by culture rules
                                // rather than by code point.
                                directoryList.Sort((f1, f2) => { return f1.path.CompareTo(f2.path); });
                                fileList.Sort((f1, f2) => { return f1.path.CompareTo(f2.path); });
                            }
                            // Folders are added before files, so every folder sits above every
                            // file in the view.
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                foreach (var f in directoryList)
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
                                }
                                foreach(var f in fileList)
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
                                }
                            }));  

                            // Only this check covers the paged path, because the outer method has
                            // already returned. A null searchText, as from plain navigation, never
                            // triggers it. Progress is then reset to (0, 0) to mark the long
                            // listing as over.
                            if (searchText != null && Files.Count() == 0)
                                ShowMessage(Resources.visitFileWarning);
                            SetProgressInfo(0, 0);
                        });
                        // Returning here leaves Files to the completion callback and skips the
                        // empty-result check at the end of the method.
                        return;

                    }
                    // Short listing: the first result already holds every entry, so it is
                    // filtered, sorted and added in place.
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
                    directoryList.Sort((f1, f2) => { return f1.path.CompareTo(f2.path); });
                    fileList.Sort((f1, f2) => { return f1.path.CompareTo(f2.path); });

                    // Each entry gets its own Dispatcher.Invoke, so Files changes, and raises a
                    // Files property change, once per entry.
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
                        }));
                    }
                }
            }
             // Shown when a search string was passed, even an empty one from SearchCommand, and no
             // entry was added.
             if (searchText != null && Files.Count() == 0)
                ShowMessage(Resources.visitFileWarning);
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
