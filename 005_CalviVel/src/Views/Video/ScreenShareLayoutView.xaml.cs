/*
 * A one-member layout with no tiles that owns its view model. The native handle of the main player
 * is handed to the view model once it is created, and the view model plays the shared screen into
 * it.
 */
namespace CalviVel.Views.Video
{
    using System;
    using System.Windows.Controls;

    /// <summary>
    /// ScreenShareLayoutView logic.
    /// </summary>
    public partial class ScreenShareLayoutView : BaseLayoutView
    {
        ScreenShareLayoutViewModel vm;

        /// <summary>
        /// Initializes a new instance of the ScreenShareLayoutView class.
        /// </summary>
        public ScreenShareLayoutView()
        {
            this.InitializeComponent();

            this.PageSize = 1;

            this.playerMain.HandleCreated += this.PlayerMain_HandleCreated;
            vm = new ScreenShareLayoutViewModel() { View = this };
            this.DataContext = vm;
        }

        void PlayerMain_HandleCreated(object sender, EventArgs e)
        {
            vm.Handle = this.playerMain.Handle;
        }

        public override VideoCellView[] GetVideoCells()
        {
            // No tiles, as the shared screen plays in the main player.
            return new VideoCellView[0];
        }
    }
}
