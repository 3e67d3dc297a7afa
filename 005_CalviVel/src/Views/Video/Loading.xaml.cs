/*
 * Lays a loading window over an owner window. ShowLoading places it on the owner's bounds, shows
 * it and sets the tool-window extended style through user32, which keeps it out of Alt+Tab. After
 * loading, it tracks the owner's state, location and size. Instance refers to the most recently
 * constructed window.
 */
namespace CalviVel.Views.Video
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Threading;
    using VBoard.Events;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Loading logic.
    /// </summary>
    public partial class Loading : Window
    {
        #region user32.dll
        [DllImport("user32.dll", EntryPoint = "GetWindowLong")]
        static extern IntPtr GetWindowLong(IntPtr hWnd,int nIndex);

        /// <summary>
        /// 64-bit user32 exports SetWindowLongPtr, while 32-bit exports only SetWindowLong; the
        /// wrapper below chooses between them.
        /// </summary>
        [DllImport("user32.dll",EntryPoint="SetWindowLongPtr",SetLastError=true)]
        static extern IntPtr IntSetWindowLongPtr(IntPtr hWnd,int nIndex,IntPtr dwNewLong);

        [DllImport("user32.dll", EntryPoint = "SetWindowLong", SetLastError = true)]
        static extern int IntSetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        [DllImport("kernel32.dll", EntryPoint = "SetLastError")]
        static extern void SetLastError(int dwErrorCode);
        #endregion user32.dll

        private static Loading _Instance;
        public static Loading Instance
        {
            get { return _Instance; }
        }

        /// <summary>
        /// The Win32 values WS_EX_TOOLWINDOW and GWL_EXSTYLE.
        /// </summary>
        private int WS_EX_TOOLWINDOW = 0x80;
        private int GWL_EXSTYLE = -20;
        /// <summary>
        /// Initializes a new instance of the Loading class.
        /// </summary>
        public Loading()
        {
            this.InitializeComponent();

            this.Loaded += this.Loading_Loaded;
            // Each new window replaces the previous one in Instance.
            Loading._Instance = this;
        }

        void Loading_Loaded(object sender, RoutedEventArgs e)
        {
            // Owner is already set here, because ShowLoading assigns it before Show raises Loaded.
            this.Owner.StateChanged += this.OnWindowStateChanged;
            this.Owner.LocationChanged += this.OnWindowLocationChanged;
            this.Owner.SizeChanged += this.OnWindowSizeChanged;
        }

        /// <summary>
        /// Follows the owner: minimized with it, and back over it when it is restored.
        /// </summary>
        void OnWindowStateChanged(object sender, EventArgs e)
        {
            // Any non-minimized owner state, maximized included, gives Normal, with the bounds
            // copied from the owner's rendered size.
            this.WindowState = this.Owner.WindowState == WindowState.Minimized ? WindowState.Minimized : WindowState.Normal;
            this.Left = this.Owner.Left;
            this.Top = this.Owner.Top;
            this.Width = this.Owner.ActualWidth;
            this.Height = this.Owner.ActualHeight;
        }

        void OnWindowLocationChanged(object sender, EventArgs e)
        {
            this.Left = this.Owner.Left;
            this.Top = this.Owner.Top;
        }

        void OnWindowSizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.Width = this.Owner.Width;
            this.Height = this.Owner.Height;
        }

        /// <summary>
        /// 显示加载视图。
        /// </summary>
        public void ShowLoading(Window owner)
        {
            // Set first, because the Loaded handler and the bounds below read Owner.
            this.Owner = owner;

            this.Top = this.Owner.Top;
            this.Left = this.Owner.Left;
            this.Width = this.Owner.ActualWidth;
            this.Height = this.Owner.ActualHeight;
            this.Show();
            // After Show, because the interop handle exists only once the window has been shown.
            HideAltTab();
        }

        /// <summary>
        /// 隐藏加载视图。
        /// </summary>
        public void HideLoading()
        {
            // Only hidden: the instance and its owner handlers remain for the next ShowLoading.
            this.Hide();
        }

        private void HideAltTab()
        {
            // Reads the current extended style and ORs in the tool-window bit, so the other style
            // bits are kept.
            int wLongWindow = IntPtrToInt32(GetWindowLong(new System.Windows.Interop.WindowInteropHelper(this).Handle, GWL_EXSTYLE));
            wLongWindow |= this.WS_EX_TOOLWINDOW;
            SetWindowLong(new System.Windows.Interop.WindowInteropHelper(this).Handle, GWL_EXSTYLE, new IntPtr(wLongWindow));
        }

        private static int IntPtrToInt32(IntPtr intPtr)
        {
            // Keeps the low 32 bits, where the extended-style flags lie.
            return unchecked((int)intPtr.ToInt64());
        }

        public static IntPtr SetWindowLong(IntPtr hWnd, int nIndex, IntPtr dwNewLong)
        {
            // A pointer size of 4 means a 32-bit process, where only SetWindowLong exists.
            if (IntPtr.Size.Equals(4))
            {
                return new IntPtr(IntSetWindowLong(hWnd, nIndex, unchecked((int)dwNewLong.ToInt64())));
            }
            return IntSetWindowLongPtr(hWnd, nIndex, dwNewLong);
        }
    }
}
