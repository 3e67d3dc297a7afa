/*
 * A WPF window that records itself as the static Instance when built, exposes mouse commands for
 * bindings and carries Win32 helpers for window styles. The constructor stores the instance before
 * InitializeComponent, then creates and briefly shows a separate zero-size tool window.
 * ComponentVisibilityChange switches a part between Visible and Collapsed, and SetWindowLong picks
 * the 64- or 32-bit user32 entry point by pointer size.
 */
namespace CalviVel.Views.Video
{
    using System;
    using System.Windows;
    using System.Windows.Input;
    using System.Runtime.InteropServices;
    using CalviVel.ViewModels;

    using CalviVel.Controls.Commands;
    using CalviVel.Data;
    using CalviVel.ViewModels.Video;
    using System.Runtime.CompilerServices;
    using InkPad.Protocol;
    using System.Windows.Interop;
    public partial class MiniWindow : Window
    {
        #region Private Members

        private static MiniWindow _Instance;
        private int WS_EX_TOOLWINDOW = 0x80;
        private int GWL_EXSTYLE = -20;
        #endregion  Private Members

        #region Constructor

        public MiniWindow()
        {
            // Set before InitializeComponent, so the latest constructed window replaces any
            // earlier one as Instance.
            _Instance = this;

            this.InitializeComponent();
            HideAltTab();
        }
        #endregion Constructor

        #region Public Properties
        public static MiniWindow Instance
        {
            get
            {
                return _Instance;
            }
        }

        #region MouseDownCommand
        /// <summary>
        /// MouseDownCommand
        /// </summary>
        public ICommand MouseDownCommand
        {
            // Each read builds a new LeftMouseDownCommand around an empty action.
            get
            {
                return new LeftMouseDownCommand(
                    (args) =>
                    {
                    });
            }
        }
        #endregion MouseDownCommand

        #region MouseUpCommand
        /// <summary>
        /// MouseUpCommand
        /// </summary>
        public ICommand MouseUpCommand
        {
            get
            {
                return new LeftMouseUpCommand((args) =>
                    {
                    });
            }
        }
        #endregion MouseUpCommand

        #endregion Public Properties

        #region Handlers
        #region MainWindow_Loaded

        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            var handle = (new WindowInteropHelper(Window.GetWindow(this))).Handle;

            // A zero handle means no native window exists yet for this window, and the handler
            // stops there.
            if (IntPtrToInt32(handle) == 0)
            {
                return;
            }
        }
        #endregion MainWindow_Loaded
        #endregion Handlers

        /// <summary>Shows or hides one of the window's parts, such as UseCameraButton.</summary>
        public void ComponentVisibilityChange(UIElement component, bool visible)
        {
            // Collapsed, unlike Hidden, also frees the part's layout space.
            component.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
        }

        #region Private Methods
        private void HideAltTab()
        {
            // A separate zero-size tool window kept out of the taskbar; it is shown and hidden at
            // once, leaving it created but not visible.
            Window window = new Window()
            {
                Width = 0,
                Height = 0,
                WindowStyle = System.Windows.WindowStyle.ToolWindow,
                ShowInTaskbar = false
            };

            window.Show();
            window.Hide();
        }

        private static int IntPtrToInt32(IntPtr intPtr)
        {
            // Keeps the low 32 bits of the pointer value: 0x100000005 becomes 5.
            return unchecked((int)intPtr.ToInt64());
        }

        public static IntPtr SetWindowLong(IntPtr hWnd, int nIndex, IntPtr dwNewLong)
        {
            // An IntPtr.Size of 8 means a 64-bit process, where user32 exports SetWindowLongPtr; a
            // 32-bit process uses SetWindowLong with the value narrowed to 32 bits and the old
            // value widened back.
            return (IntPtr.Size == 8) ? IntSetWindowLongPtr(hWnd, nIndex, dwNewLong) : (IntPtr)IntSetWindowLong(hWnd, nIndex, IntPtrToInt32(dwNewLong));
        }

        #endregion Private Methods

        #region DllImport WIN32 API

        [DllImport("user32.dll", EntryPoint = "GetWindowLong")]
        static extern IntPtr GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll", EntryPoint = "SetWindowLongPtr", SetLastError = true)]
        static extern IntPtr IntSetWindowLongPtr(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

        [DllImport("user32.dll", EntryPoint = "SetWindowLong", SetLastError = true)]
        static extern int IntSetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        [DllImportAttribute("kernel32.dll", EntryPoint = "SetLastError")]
        private static extern void SetLastError(int dwErrorCode);
        #endregion DllImport WIN32 API
    }
}
