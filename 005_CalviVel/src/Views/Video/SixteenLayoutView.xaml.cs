namespace CalviVel.Views.Video
{
    using System.Linq;
    using System.Windows.Controls;

    /// <summary>
    /// 16 window layout view logic.
    /// </summary>
    public partial class SixteenLayoutView : BaseLayoutView
    {
        /// <summary>
        /// Initializes a new instance of the SixteenLayoutView class.
        /// </summary>
        public SixteenLayoutView()
        {
            this.InitializeComponent();
            // PageSize caps how many cells the view model fills on a page; this layout allows
            // sixteen.
            this.PageSize = 16;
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
