namespace CalviVel.Views.Video
{
    using System.Linq;
    using System.Windows.Controls;

    /// <summary>
    /// ThreeLayoutView logic.
    /// </summary>
    public partial class ThreeLayoutView : BaseLayoutView
    {
        /// <summary>
        /// Initializes a new instance of the ThreeLayoutView class.
        /// </summary>
        public ThreeLayoutView()
        {
            this.InitializeComponent();
            // PageSize caps how many cells the view model fills on a page; this layout allows
            // three.
            this.PageSize = 3;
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
