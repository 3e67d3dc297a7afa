/*
 * Overlay window kept as one cached instance. The constructor hooks Loaded and Closed and builds
 * its view model with itself as View. When loaded, it adds the tool-window extended style so it is
 * left out of the Alt+Tab list. When closed, it clears the cache so the next read of Instance
 * builds a fresh window.
 */
namespace ZenveDex.Views.Video
{
    using System.Windows;
    using System.Windows.Interop;
    using System.Runtime.InteropServices;
    using System;

    /// <summary>
    /// ScreenShareWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ScreenShareWindow : Window
    {
        /// <summary>唯一实例</summary>
        private static ScreenShareWindow _Instance;

        /// <summary>
        /// 进程唯一实例
        /// </summary>
        public static ScreenShareWindow Instance
        {
            // Created on first access. Later accesses return the same window until it is closed;
            // the next access then creates a new one.
            get { return _Instance ?? (_Instance = new ScreenShareWindow()); }
        }

        public ScreenShareWindow()
        {
            InitializeComponent();
            this.Loaded += this.MainWindow_Loaded;
            // Comparing with this window keeps a closed older window from clearing a newer cached
            // instance.
            this.Closed += (s, e) => { if (_Instance == this) _Instance = null; };
            // Setting View in the initializer hooks the view model onto Loaded before the window
            // can be shown.
            this.DataContext = new ScreenShareViewModel { View = this };

        }

        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            HideAltTab();
        }

        private int WS_EX_TOOLWINDOW = 0x80;
        private int GWL_EXSTYLE = (-20);

        [DllImport("user32.dll", EntryPoint = "GetWindowLong")]
        static extern IntPtr GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll", EntryPoint = "SetWindowLongPtr", SetLastError = true)]
        static extern IntPtr IntSetWindowLongPtr(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

        [DllImport("user32.dll", EntryPoint = "SetWindowLong", SetLastError = true)]
        static extern int IntSetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        [DllImport("kernel32.dll", EntryPoint = "SetLastError")]
        static extern void SetLastError(int dwErrorCode);

        /// <summary>
        /// 调用这个来防止出现Alt+Tab跳转时显示本窗口。
        /// </summary>
        private void HideAltTab()
        {
            // The window handle exists only once the window has been created, which is why this
            // runs from Loaded.
            IntPtr hwnd = new WindowInteropHelper(this).Handle;
            // Reads the current extended style and ORs in the tool-window bit, leaving every other
            // style bit as it was.
            SetWindowLong(hwnd, GWL_EXSTYLE, (IntPtr)((long)GetWindowLong(hwnd, GWL_EXSTYLE) | WS_EX_TOOLWINDOW));
        }

        private static int IntPtrToInt32(IntPtr intPtr)
        {
            // Goes through Int64 and truncates unchecked, so the conversion can never raise an
            // overflow exception.
            return unchecked((int)intPtr.ToInt64());
        }

        /// <summary>
        /// 修改窗口属性
        /// </summary>
        /// <param name="hWnd"></param>
        /// <param name="nIndex"></param>
        /// <param name="dwNewLong"></param>
        /// <returns></returns>
        public static IntPtr SetWindowLong(IntPtr hWnd, int nIndex, IntPtr dwNewLong)
        {
            // A 32-bit process calls SetWindowLong, since user32 exports SetWindowLongPtr only in
            // 64-bit builds.
            if (IntPtr.Size == 4)
            {
                return new IntPtr(IntSetWindowLong(hWnd, nIndex, IntPtrToInt32(dwNewLong)));
            }
            return IntSetWindowLongPtr(hWnd, nIndex, dwNewLong);
        }
    }
}
