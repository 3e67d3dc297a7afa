namespace CalviVel {
    using System.Windows;
    using Microsoft.Practices.Prism.Regions;
    using CalviVel.ViewModels;
    using System.ComponentModel;
    using VideoMeetings.Utils;
    using VideoMeetings.ViewModels;
    using System.Windows.Controls;

    public partial class Shell : Window {
        /// <summary>
        /// The container resolves the model when it builds the shell.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Shell(ShellModel model) {
        }

        /// <summary>
        /// Setting Cancel to true on the event arguments keeps the window open.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void Shell_Closing(object sender, CancelEventArgs e) {
        }
    }
}
