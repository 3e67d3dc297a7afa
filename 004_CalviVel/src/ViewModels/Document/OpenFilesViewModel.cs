/*
 * Opens a file into the current board tab in one of three ways: it navigates the tab's content
 * region to the recent-files page, shows the netdisk panel in a separate window, or picks a local
 * file with a dialog. Each command may first make the TabItemEx passed as its parameter the global
 * current tab, and that shared GlobalValues.CurrentTab decides where the file opens. A local file
 * that opens is also added to the recent-files store, and a RecentFileChanged event tells
 * listeners to reload.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Prism.ViewModel;
using CalviVel.Controls;
using CalviVel.Controls.Commands;
using VBoard.Events.Document;
using CalviVel.Views.Document;
using CalviVel.Utility;

namespace CalviVel.ViewModels.Document
{
    /// <summary>
    /// 打开文件View Model
    /// </summary>
    public class OpenFilesViewModel : NotificationObject, IElementWithRegionManager
    {
        #region Fields and Properties

        private OpenFilesView _View;

        /// <summary>
        /// 打开文件页
        /// </summary>
        public OpenFilesView View
        {
            get { return _View; }
            set { _View = value; }
        }

        /// <summary>
        /// 当视图加载后，提供视图逻辑加载。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnViewLoaded(object sender, RoutedEventArgs e)
        {
            GlobalValues.CurrentTab.ViewContainer.ChangeContentHeightToTabHeight();
        }

        private Window _Wnd;

        /// <summary>
        /// The window that shows the Netdisk panels; a new one is made after it closed.
        /// </summary>
        public Window Wnd
        {
            get
            {
                // The window is built lazily. The Closed handler clears the field, because a
                // closed WPF Window cannot be shown again, so the next access builds a fresh one.
                if (_Wnd == null)
                {
                    _Wnd = new Window { Width = 800, Height = 600, Title = "百度网盘", WindowStartupLocation = WindowStartupLocation.CenterScreen };
                    _Wnd.Closed += (s, e) => _Wnd = null;
                }
                return _Wnd;
            }
        }

        #endregion

        #region initialize

        /// <summary>
        /// 初始化 ViewModel
        /// </summary>
        public OpenFilesViewModel()
        {
            // The commands exist from construction, so bindings find them as soon as the view
            // model is attached.
            this.InitCommands();
        }

        /// <summary>
        /// 初始化所有命令
        /// </summary>
        private void InitCommands()
        {
            //最近打开的文件
            RecentCommand = new DefaultCommand(o =>
            {
                ((DefaultTabViewModel)GlobalValues.CurrentTab.TabViewModel).TabViewView.RegionManager.RequestNavigate(RegionNames.TabContentRegion,
                                                                                                     NavigateURI.RECENT_OPEN_FILES);
                // The navigation above runs in the tab that was current before the call, and only
                // then is CurrentTab switched to the parameter. A parameter that is not a
                // TabItemEx leaves the current tab as it was.
                if (o is TabItemEx)
                    GlobalValues.CurrentTab = (TabItemEx)o;
            });
            //网盘文件
            BaiduCommand = new DefaultCommand(o =>
            {
                if (o is TabItemEx)
                    GlobalValues.CurrentTab = (TabItemEx)o;
                // Each run builds a new netdisk view model and replaces the window's content;
                // calling Show on a window that is already open keeps it open.
                Wnd.Content = new BaiduOpenFilesViewModel().View;
                Wnd.Show();
            });
            //本地文件
            LocalCommand = new DefaultCommand(o =>
            {
                if (o is TabItemEx)
                    GlobalValues.CurrentTab = (TabItemEx)o;
                Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog { Filter = FileFilters.SAVE_FILTER };
                // ShowDialog returns a nullable bool, so both cancel (false) and null skip the
                // open. The owner is the window that hosts this view.
                if (dlg.ShowDialog(Window.GetWindow(View)) == true)
                {
                    // This opens in CurrentTab, which may have just been replaced by the command
                    // parameter.
                    GlobalValues.CurrentTab.BoardView.OpenFile(dlg.FileName);
                    SaveRecentFile(dlg.FileName);
                }
            });
        }

        public ICommand RecentCommand { get; private set; }

        public ICommand BaiduCommand { get; private set; }

        public ICommand LocalCommand { get; private set; }

        public IRegionManager RegionManager { get; set; }

        #endregion

        #region other

        /// <summary>
        /// 保存最近文件
        /// </summary>
        /// <param name="fileName"></param>
        private void SaveRecentFile(string fileName)
        {
            string recentFile = GlobalValues.ConstantXmlPath;
            // Without a constants file path there is nowhere to record the file, so only a popup
            // is shown and nothing is stored.
            if (recentFile == null) PopupMessage.Popup("", "无效的文件路径: " + fileName);
            else
            {
                Constant c = new Constant(recentFile);
                // The duplicate check is an exact, case-sensitive string match on the full path,
                // so "C:\a.txt" and "c:\a.txt" are stored as two entries.
                if (c.ReadRecentFiles().Find(f => f.Name == fileName) == null)
                {
                    // The stored time is the date only, in year-month-day form, with no time of
                    // day.
                    c.UPDateRecentFiles(new RecentFile()
                    {
                        Name = fileName,
                        Time = DateTime.Now.ToString("yyyy-MM-dd")
                    });
                    // The event carries a null payload and fires only when a new entry was added,
                    // so reopening a listed file does not notify anyone.
                    EventAggregatorWrap.GetEvent<RecentFileChanged>().Publish(null);
                }
            }
        }

        #endregion
    }
}
