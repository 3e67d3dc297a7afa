/*
 * A single always-on-top window, built lazily through Instance because the constructor is private.
 * It can be dragged with the left mouse button, its screen-share player can be shown or hidden,
 * and a double click on that player hands back to the main window. The window is hidden rather
 * than closed, so the same object is reused later.
 */
namespace CalviVel.Views.Video
{
    using System;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Forms;
    using CalviVel.Controls.Commands;
    using CalviVel.Data;
    using CalviVel.Utility;
    using log4net.Util;
    public partial class SmallWindow : Window
    {
        #region Private Members

        private static SmallWindow _Instance;
        #endregion  Private Members

        #region Public Properties
        public static SmallWindow Instance
        {
            get
            {
                // The first read builds the window; later reads return that same object.
                if (null == _Instance)
                    _Instance = new SmallWindow();

                return _Instance;
            }

        }

        public bool ShowScreenShare
        {
            set
            {
                // Toggles the player's Visible property; the property has no getter.
                this.playerScreen.Visible = value;
            }
        }

        #endregion Public Properties

        #region Constructor

        private SmallWindow()
        {
            this.InitializeComponent();
            this.Topmost = true;
        }

        #endregion Constructor
        #region Handlers

        #region MainWindow_Loaded

        /// <summary>The window opens at the top right of the screen's work area.</summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // ActualWidth is known by Loaded, so with a work area right edge of 1920 and a width
            // of 400 the window sits at Left 1520.
            this.Left = SystemParameters.WorkArea.Right - this.ActualWidth;
            this.Top = SystemParameters.WorkArea.Top;
        }
        #endregion MainWindow_Loaded

        #region Left MouseDown On MainWindow
        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button held, which this handler guarantees.
            this.DragMove();
        }
        #endregion Left MouseDown On MainWindow

        #region Left MouseUp On MainWindow

        private void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>A double click on the video brings the main window back in place of this one.</summary>
        void PlayerScreen_DoubleClick(object sender, EventArgs e)
        {
            var main = System.Windows.Application.Current.MainWindow;
            main.WindowState = System.Windows.WindowState.Maximized;
            main.Activate();
            this.Hide();
        }
        #endregion Left MouseUp On MainWindow
        #endregion Handlers
    }
}
