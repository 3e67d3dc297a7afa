namespace CalviVel.Views.Document
{
    using System;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using CalviVel.Data;
    using Microsoft.Practices.Prism.Regions;
    using Microsoft.Practices.Prism.ViewModel;
    using VBoard.Events.Document;

    /// <summary>
    /// The current tab and the recent-files store's file. A recent entry chosen in a recent list
    /// (RequestRecentFile) runs its action and, when it is a board file, opens in the current tab.
    /// </summary>
    public static class GlobalValues
    {
        static GlobalValues()
        {
            EventAggregatorWrap.GetEvent<RequestRecentFile>().Subscribe(file =>
            {
                file.Execute();
                if (File.Exists(file.Name) && CurrentTab != null)
                {
                    CurrentTab.BoardView.OpenFile(file.Name);
                }
            });
        }

        public static TabItemEx CurrentTab { get; set; }

        public static string ConstantXmlPath { get; set; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Constant.xml");
    }

    /// <summary>The views the tab's content region navigates to.</summary>
    public static class NavigateURI
    {
        public const string RECENT_OPEN_FILES = "RecentOpenFilesView";
        public const string RECENT_SAVE_FILES = "RecentSaveFilesView";
        public const string SAVE_FILES = "SaveFilesView";
        public const string QR_SHARE = "QRShareView";
        public const string COMMON_BOARD_SETTINGS = "CommonBoardSettingsView";
    }

    /// <summary>File suffixes by document kind, and the save dialog's filters.</summary>
    public static class FileFilters
    {
        public const string BOARD_FILTER = ".vpd";
        public const string COMMUNICATION_FILTER = ".vpc";
        public const string FLOW_CHART_FILTER = ".vpf";
        public const string MIND_MAP_FILTER = ".vpm";
        public const string IMAGE_FILTER = ".vpi";
        public const string VIDEO_FILTER = ".vpv";
        public const string SAVE_FILTER = "白板文件|*.vpd;*.vpc;*.vpf;*.vpm";
        public const string SAVE_IMAGE_FILTER = "图片白板|*.vpi";
        public const string SAVE_VIDEO_FILTER = "视频白板|*.vpv";
    }

    /// <summary>The kind of a recent file, by its suffix.</summary>
    public enum FileType
    {
        Board,
        Communication,
        FlowChart,
        MindMap,
        Image,
    }

    /// <summary>A tab: its kind, title, board, content container and tab view.</summary>
    public class TabItemEx : TabItem
    {
        public TabItemEx(DocumentType fileType, string title)
        {
            this.FileType = fileType;
            this.Title = title;
            this.BoardView = new BoardView();
            this.ViewContainer = new ViewContainer(this.BoardView);
            this.ParentTabView = new TabView(this.ViewContainer);
            this.TabViewModel = new DefaultTabViewModel(this);
            this.Header = title;
            this.Content = this.ParentTabView;
        }

        public object TabViewModel { get; private set; }

        public DocumentType FileType { get; private set; }

        public string Title { get; set; }

        public bool IsMapRead { get; set; }

        /// <summary>Whether the tab shows a web page instead of its board.</summary>
        public bool ToWeb { get; set; }

        public BoardView BoardView { get; private set; }

        public ViewContainer ViewContainer { get; private set; }

        public TabView ParentTabView { get; private set; }
    }

    public class DefaultTabViewModel : NotificationObject
    {
        private readonly TabItemEx tab;

        public DefaultTabViewModel(TabItemEx tab)
        {
            this.tab = tab;
        }

        public TabView TabViewView
        {
            get { return this.tab.ParentTabView; }
        }

        /// <summary>The tab takes the file's name as its title.</summary>
        public void ResetTitle(string fileName)
        {
            this.tab.Title = Path.GetFileNameWithoutExtension(fileName);
            this.tab.Header = this.tab.Title;
        }
    }

    /// <summary>The tab's view: the content region above the board's container.</summary>
    public class TabView : UserControl
    {
        public TabView(ViewContainer container)
        {
            this.RegionManager = new RegionManager();
            Microsoft.Practices.Prism.Regions.RegionManager.SetRegionManager(this, this.RegionManager);
            var region = new ContentControl();
            this.RootLayout = new DockPanel();
            DockPanel.SetDock(region, Dock.Top);
            this.RootLayout.Children.Add(region);
            this.RootLayout.Children.Add(container);
            this.Content = this.RootLayout;
            Microsoft.Practices.Prism.Regions.RegionManager.SetRegionName(region, RegionNames.TabContentRegion);
        }

        public IRegionManager RegionManager { get; private set; }

        public Panel RootLayout { get; private set; }
    }

    /// <summary>The tab's board: strokes that are saved to and opened from board files.</summary>
    public class BoardView : UserControl
    {
        private readonly InkCanvas canvas = new InkCanvas();

        public BoardView()
        {
            this.Content = this.canvas;
        }

        public ObservableCollection<PencilItemViewModel> PencilItemCollection { get; set; }

        public Visibility selectItemVisible { get; set; }

        /// <summary>Writes the strokes to the file; the callback hears Visible (no format export runs).</summary>
        public void SaveToFile(string fileName, BoardType type, Action<Visibility> callback)
        {
            using (var stream = File.Create(fileName))
            {
                this.canvas.Strokes.Save(stream);
            }
            callback?.Invoke(Visibility.Visible);
        }

        /// <summary>The board's open dialog in that folder; the chosen board's strokes replace these.</summary>
        public void OpenBoardDir(string directory)
        {
            var dialog = new Microsoft.Win32.OpenFileDialog { InitialDirectory = directory, Filter = FileFilters.SAVE_FILTER };
            if (dialog.ShowDialog(Window.GetWindow(this)) == true)
            {
                this.OpenFile(dialog.FileName);
            }
        }

        /// <summary>The board file's strokes replace these.</summary>
        public void OpenFile(string fileName)
        {
            using (var stream = File.OpenRead(fileName))
            {
                this.canvas.Strokes = new StrokeCollection(stream);
            }
        }
    }

    /// <summary>Shows the tab's board, or a web page in its place.</summary>
    public class ViewContainer : ContentControl
    {
        private readonly BoardView board;

        public ViewContainer(BoardView board)
        {
            this.board = board;
            this.Content = board;
        }

        public void BeginNavigate(string url)
        {
            var browser = new WebBrowser();
            this.Content = browser;
            browser.Navigate(new Uri(url, UriKind.Absolute));
        }

        /// <summary>The container fills the tab's height.</summary>
        public void ChangeContentHeightToTabHeight()
        {
            this.Height = double.NaN;
            this.VerticalAlignment = VerticalAlignment.Stretch;
        }

        public void RefreshWebContentToBoard()
        {
            this.Content = this.board;
        }
    }

    /// <summary>A pen of the board's pen list.</summary>
    public class PencilItemViewModel : NotificationObject
    {
    }

    /// <summary>A loading sign over the window while a board is exported.</summary>
    public class LoadView : UserControl
    {
        public void LoadImage(int size)
        {
            this.Content = new TextBlock { Text = "正在导出…", FontSize = 24, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
            this.MaxWidth = size;
        }
    }

    /// <summary>
    /// The Netdisk panels' way back: Back closes the panel's window (App.OpenViewModel.Wnd), Logout
    /// also signs out of the Netdisk.
    /// </summary>
    public class SaveViewContext
    {
        public static SaveViewContext CurrentInstance { get; } = new SaveViewContext();

        public void Back()
        {
            ZenveDex.App.OpenViewModel.Wnd.Hide();
        }

        public void Logout()
        {
            CalviVel.ViewModels.Document.BaiduFilesService.Instance.Logout();
            this.Back();
        }
    }
}
