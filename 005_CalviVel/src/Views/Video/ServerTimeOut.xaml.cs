/*
 * WPF window whose constructor loads its XAML-defined layout; it offers a public close callback
 * field and a button click handler.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using CalviVel.ViewModels;
using CalviVel.ViewModels.Video;
using CalviVel.Views;
using CalviVel.Views.UserControls.SftpSync;
using VPCommonTool.VPMessageBox;

namespace CalviVel.Views.Video {
    public partial class ServerTimeOut : Window {
        /// <summary>
        /// As a plain public delegate field, outside code can assign, replace or invoke it
        /// directly; it stays null until something is attached.
        /// </summary>
        public EventHandler CloseEvent;
        public ServerTimeOut() {
            // Builds the XAML-declared controls; named elements cannot be used before this call.
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e) {
        }
    }
}
