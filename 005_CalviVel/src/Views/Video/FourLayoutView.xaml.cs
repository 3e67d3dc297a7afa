namespace CalviVel.Views.Video
{
    using System.Linq;
    using System.Windows.Controls;
    using CalviVel.Data;

    /// <summary>
    /// FourLayoutView logic.
    /// </summary>
    public partial class FourLayoutView : BaseLayoutView
    {
        /// <summary>
        /// Initializes a new instance of the FourLayoutView class.
        /// </summary>
        public FourLayoutView()
        {
            this.InitializeComponent();
            // PageSize caps how many cells the view model fills on a page; this layout allows
            // four.
            this.PageSize = 4;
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
