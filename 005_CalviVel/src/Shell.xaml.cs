namespace CalviVel {
    using System.Windows;
    using Microsoft.Practices.Prism.Regions;
    using CalviVel.ViewModels;
    using System.ComponentModel;
    using System.Windows.Controls;

    public partial class Shell : Window {
        /// <summary>
        /// The container resolves the model when it builds the shell.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Shell(ShellModel model) {
            InitializeComponent();
            this.DataContext = model;
            model.View = this;
            // The main region's name is known only at run time (RegionNames.MainRegion), so the
            // regions are named here rather than in the XAML.
            RegionManager.SetRegionName(this.videoRegion, RegionNames.MainRegion);
            RegionManager.SetRegionName(this.menuRegion, RegionNames.MenuRegion);
        }

        /// <summary>
        /// Setting Cancel to true on the event arguments keeps the window open.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void Shell_Closing(object sender, CancelEventArgs e) {
            var meeting = Data.MeetingSessionManager.Current;
            if (!meeting.InMeeting) {
                return;
            }
            // While a meeting runs the dialog offers to end it (host) or leave it; either lets the
            // window close, after the meeting service is told and the meeting state is cleared.
            // Cancel keeps the window open.
            bool meetingLeft = false;
            var dialog = new Views.Video.HostExitVideo(() => meetingLeft = true, () => meetingLeft = true, () => { });
            dialog.Owner = this;
            dialog.ShowDialog();
            if (meetingLeft) {
                ViewModels.Toolbar.MeetingHandover.Leave();
                meeting.Reset();
            }
            else {
                e.Cancel = true;
            }
        }
    }
}
