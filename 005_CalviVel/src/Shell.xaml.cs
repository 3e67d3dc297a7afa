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
            // Filled by issue 7 (shared core): whether a meeting runs is MeetingSessionManager's
            // (InMeeting), and the dialog to end or leave it is HostExitVideo; neither is in the
            // build yet. Then: e.Cancel = true while a meeting runs, and HostExitVideo is offered.
        }
    }
}
