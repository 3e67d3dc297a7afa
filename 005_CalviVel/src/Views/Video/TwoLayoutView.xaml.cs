namespace CalviVel.Views.Video
{
    using System.Windows.Controls;
    using System.Linq;

    /// <summary>
    /// TwoLayoutView logic.
    /// </summary>
    public partial class TwoLayoutView : BaseLayoutView
    {
        /// <summary>
        /// Initializes a new instance of the TwoLayoutView class.
        /// </summary>
        public TwoLayoutView()
        {
            this.InitializeComponent();
            // PageSize 2 matches the base rule that lifts a single session to two cells.
            this.PageSize = 2;
        }

        /// <summary>
        /// Returns only as many cell views as there are cell view models, in view order.
        /// </summary>
        public override VideoCellView[] GetVideoCells()
        {
            var videoCellViewModels = this.ViewModel.VideoCellViewModels;
            var players = this.GetVideoCellViews().Take(videoCellViewModels.Count).ToArray();

            return players;
        }
    }
}
