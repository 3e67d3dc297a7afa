namespace CalviVel.Views.Video
{
    using System.Linq;
    using System.Windows.Controls;

    /// <summary>
    /// 6 window layout view logic.
    /// </summary>
    public partial class SixLayoutView : BaseLayoutView
    {
        /// <summary>
        /// Initializes a new instance of the SixLayoutView class.
        /// </summary>
        public SixLayoutView()
        {
            this.InitializeComponent();
            // PageSize caps the cells filled per page; this layout allows six.
            this.PageSize = 6;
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
