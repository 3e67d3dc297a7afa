namespace CalviVel.Views.Video
{
    using System.Windows.Controls;
    using System.Linq;

    /// <summary>
    /// 9 window layout view logic.
    /// </summary>
    public partial class NineLayoutView : BaseLayoutView
    {
        /// <summary>
        /// Initializes a new instance of the NineLayoutView class.
        /// </summary>
        public NineLayoutView()
        {
            this.InitializeComponent();
            // PageSize caps how many cells the view model fills on a page; this layout allows
            // nine.
            this.PageSize = 9;
        }

        /// <summary>
        /// Hands out cell views only up to the number of cell view models.
        /// </summary>
        public override VideoCellView[] GetVideoCells()
        {
            var players = this.GetVideoCellViews().Take(this.ViewModel.VideoCellViewModels.Count).ToArray();
            return players;
        }
    }
}
