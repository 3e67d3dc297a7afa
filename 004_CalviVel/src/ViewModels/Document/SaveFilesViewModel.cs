/*
 * Drives the save screen through three commands that all act on GlobalValues.CurrentTab.
 * RecentCommand shows the recent save folders view and is enabled only when the current user has a
 * local drive. BaiduCommand shows the QR share view and sets its BackCallback so that leaving it
 * returns to this screen. LocalCommand is enabled when the tab's FileType shares any bit with
 * DocumentType.Editable. It offers a save dialog named after the tab title and refuses image and
 * video names; otherwise it records the folder, saves the board, retitles the tab and switches the
 * container from web content back to the board. The constructor also subscribes to
 * ResetSaveFilesVMTitle to retitle the current tab.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Practices.Prism.Regions;
using CalviVel.Controls;
using CalviVel.Controls.Commands;
using CalviVel.Data;
using CalviVel.Utility;
using VBoard.Events;
using VBoard.Local;
using CalviVel.Views;
using VBoard.Events.Document;
using CalviVel.Views.Document;
using ZenveDex;
using System.Drawing.Imaging;
using System.Drawing;

namespace CalviVel.ViewModels.Document
{
    #region 文档保存界面ViewModel类
    /// <summary>
    /// 声明文档保存ViewModel类
    /// </summary>
    public class SaveFilesViewModel : NotificationObject, IElementWithRegionManager
    {
        #region 私有字段
        private SaveFilesView _View;

        /// <summary>
        /// Backing fields for the three commands; their setters are private and they are assigned
        /// only in InitCommands.
        /// </summary>
        private ICommand _Recent;
        private ICommand _Baidu;
        private ICommand _Local;

        #endregion

        #region 公开属性
        public SaveFilesView View
        {
            get { return _View; }
            set { _View = value; }
        }

        #region 视图加载
        private void OnViewLoaded(object sender, RoutedEventArgs e)
        {
            GlobalValues.CurrentTab.ViewContainer.ChangeContentHeightToTabHeight();
        }
        #endregion

        public SaveFilesViewModel()
        {
            InitCommands();
        }

        /// <summary>
        /// Each call builds new commands and adds one more ResetSaveFilesVMTitle subscription; the
        /// constructor calls it once.
        /// </summary>
        private void InitCommands()
        {
            //保存最近文件
            RecentCommand = new DefaultCommand(o =>
            {
                ((DefaultTabViewModel)GlobalValues.CurrentTab.TabViewModel).TabViewView.RegionManager.RequestNavigate(RegionNames.TabContentRegion,
                                                                                                     NavigateURI.RECENT_SAVE_FILES);
                // The navigation above has already gone to the tab that was current before this
                // assignment; only later calls use the passed TabItemEx.
                if (o is TabItemEx)
                    GlobalValues.CurrentTab = (TabItemEx)o;
            }, o =>
            { return Global.GetCurrentUser().HasLocalDriver; }
            );
            //保存到网盘文件
            BaiduCommand = new DefaultCommand(o =>
            {
                ((DefaultTabViewModel)GlobalValues.CurrentTab.TabViewModel).TabViewView.RegionManager.RequestNavigate(RegionNames.TabContentRegion,
                                                                                                     NavigateURI.QR_SHARE);
                if (o is TabItemEx)
                    GlobalValues.CurrentTab = (TabItemEx)o; 

                // The casts assume the QR code plugin is an AddOnBrowser whose view's DataContext
                // is a QRShareViewModel; otherwise an InvalidCastException is thrown after
                // navigation has started. Assigning BackCallback replaces any earlier callback
                // rather than adding one.
                LocalDataProvider current = LocalDataProvider.CreateInstance("GetCurrentUser@ChangeGroupCmd");
                ((QRShareViewModel)((AddOnBrowser)current.GetPlugViewModel(Constants.CNT_NAME_QRCODE)).View.DataContext).BackCallback = () =>
                {
                    //从二维码页面回来之后
                    ((DefaultTabViewModel)GlobalValues.CurrentTab.TabViewModel).TabViewView.RegionManager.RequestNavigate(RegionNames.TabContentRegion,
                                                                                                    NavigateURI.SAVE_FILES);
                };
            });
            //保存到本地文件
            LocalCommand = new DefaultCommand(o =>
            {
                ((DefaultTabViewModel)GlobalValues.CurrentTab.TabViewModel).TabViewView.RegionManager.RequestNavigate(RegionNames.TabContentRegion,
                                                                                                     NavigateURI.SAVE_FILES);
                if (o is TabItemEx)
                    GlobalValues.CurrentTab = (TabItemEx)o; 

                //默认文件名
                String fileFilter = BuildFileFilter();

                // Image tabs get the image filter, Video tabs the video filter, and all others the
                // general save filter.
                DocumentType type = GlobalValues.CurrentTab.FileType;                
                // create save dialogue box
                Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog
                {
                    FileName = fileFilter,
                    Filter = type == DocumentType.Image ? FileFilters.SAVE_IMAGE_FILTER : type == DocumentType.Video ? FileFilters.SAVE_VIDEO_FILTER :
                                FileFilters.SAVE_FILTER
                };

                // display save file dialogue box
                if (dlg.ShowDialog(ViewConstant.Instance.MainWindow) == true)
                {
                    // The test looks for the image or video extension text anywhere in the chosen
                    // path, not only at its end.
                    if (dlg.FileName.Contains(FileFilters.IMAGE_FILTER) == true ||
                        dlg.FileName.Contains(FileFilters.VIDEO_FILTER) == true)
                    {
                        //弹出禁止保存的提示信息
                        CalviVel.Controls.PopupMessage.Popup(Resource.SAVE_IMAGE_NOT_ALLOWED);
                    }
                    else
                    {
                        // Records the chosen file's folder in the recent directories list.
                        // This happens before the board is written.
                        SaveRecentDirectory(System.IO.Path.GetDirectoryName(dlg.FileName));
                        // When SaveToFile reports Visibility.Hidden through its callback, a
                        // LoadView is added to the main window's root layout and LoadImage(1240)
                        // is called on it.
                        GlobalValues.CurrentTab.BoardView.SaveToFile(dlg.FileName, CalviVel.Data.BoardType.Default
                            , isExportFormatFile =>
                            {
                                if (isExportFormatFile == Visibility.Hidden)
                                {
                                    LoadView loadImageView = new LoadView();
                                    ViewConstant.Instance.MainWindow.RootLayout.Children.Add(loadImageView);
                                    loadImageView.LoadImage(1240);
                                }
                            });
                        #region 隐藏网页
                        ((DefaultTabViewModel)GlobalValues.CurrentTab.TabViewModel).ResetTitle(dlg.FileName);//重置标题
                        // Hides the comments panel before the container is switched back to the
                        // board.
                        EventAggregatorWrap.GetEvent<SetCommentsModelVisibility>().Publish(Visibility.Hidden);

                        GlobalValues.CurrentTab.ViewContainer.RefreshWebContentToBoard();

                        // The container is capped at the parent tab view's rendered size as
                        // measured at this moment, not tracked afterwards.
                        GlobalValues.CurrentTab.ViewContainer.MaxHeight = GlobalValues.CurrentTab.ParentTabView.RootLayout.ActualHeight;

                        GlobalValues.CurrentTab.ViewContainer.MaxWidth = GlobalValues.CurrentTab.ParentTabView.RootLayout.ActualWidth;
                        GlobalValues.CurrentTab.BoardView.Visibility = System.Windows.Visibility.Visible;

                        // Leaves web mode, starts a fresh empty pencil item collection on the
                        // board and hides its selection.
                        GlobalValues.CurrentTab.ToWeb = false;
                        GlobalValues.CurrentTab.BoardView.PencilItemCollection = new System.Collections.ObjectModel.ObservableCollection<PencilItemViewModel>();
                        GlobalValues.CurrentTab.BoardView.selectItemVisible = Visibility.Hidden;
                        #endregion
                    }
                }
            }, o => (GlobalValues.CurrentTab.FileType & DocumentType.Editable) != 0
            );

            // Each subscription reads GlobalValues.CurrentTab when the event arrives, so the title
            // lands on whichever tab is current then.
            EventAggregatorWrap.GetEvent<ResetSaveFilesVMTitle>().Subscribe(title =>
            {
                ((DefaultTabViewModel)GlobalValues.CurrentTab.TabViewModel).ResetTitle(title);
            });
        }

        public ICommand RecentCommand
        {
            get { return _Recent; }
            private set { _Recent = value; }
        }
        public ICommand BaiduCommand
        {
            get { return _Baidu; }
            private set { _Baidu = value; }
        }
        public ICommand LocalCommand
        {
            get { return _Local; }
            private set { _Local = value; }
        }

        /// <summary>
        /// Set from outside; the commands navigate through the current tab's own region manager
        /// instead.
        /// </summary>
        public IRegionManager RegionManager
        {
            get;
            set;
        }
        #endregion

        #region 处理过程中的私有函数
        /// <summary>
        /// Returns the default file name for the dialog, not a filter: the trimmed tab title, or
        /// the DefaultFileName resource when that is empty, plus the type's extension. A title of "
        /// Plan " on a Board tab gives "Plan" followed by BOARD_FILTER. Any type outside the six
        /// cases throws NotSupportedException, so LocalCommand fails before the dialog opens.
        /// </summary>
        private string BuildFileFilter()
        {
            string filename = GlobalValues.CurrentTab.Title.Trim();
            if (filename == "")
                filename = (string)App.GetResourceObject("DefaultFileName");

            switch (GlobalValues.CurrentTab.FileType)
            {
                case DocumentType.Board:
                    filename += FileFilters.BOARD_FILTER;
                    break;
                case DocumentType.Communication:
                    filename += FileFilters.COMMUNICATION_FILTER;
                    break;
                case DocumentType.FlowChart:
                    filename += FileFilters.FLOW_CHART_FILTER;
                    break;
                case DocumentType.MindMap:
                    filename += FileFilters.MIND_MAP_FILTER;
                    break;
                case DocumentType.Image:
                    filename += FileFilters.IMAGE_FILTER;
                    break;
                case DocumentType.Video:
                    filename += FileFilters.VIDEO_FILTER;
                    break;
                default: throw new NotSupportedException();
            }
            return filename;
        }

        /// <summary>
        /// Adds the folder only when no stored entry has that exact Name, and skips it if the
        /// stored list is null. RecentFileChanged is published with a null action before the entry
        /// is written, unlike the list view models, which pass their Reset delegate after writing.
        /// </summary>
        private void SaveRecentDirectory(string fileName)
        {
            string settingfile = GlobalValues.ConstantXmlPath;
            if (settingfile == null)
                PopupMessage.Popup("", "无法确定 recentFile 的有效文件路径: " + fileName);
            else
            {
                Constant c = new Constant(settingfile);
                var recentDirectors = c.ReadRecentDirectors();
                if (recentDirectors != null && recentDirectors.Find(f => f.Name == fileName) == null)
                {
                    EventAggregatorWrap.GetEvent<RecentFileChanged>().Publish(null);
                    c.UPDateRecentDirectors(new RecentFile()
                    {
                        Name = fileName,
                        Time = DateTime.Now.ToString("yyyy-MM-dd")
                    });
                }
            }
        }
        #endregion
    }
    #endregion
}
