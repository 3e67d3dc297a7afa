/*
 * Code-behind for the one-main-tile layout: it creates its own OneLayoutViewModel as DataContext
 * and hands the base layout its two video tiles.
 */
namespace CalviVel.Views.Video
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;

    using CalviVel.Data;
    using CalviVel.Utility;

    using CalviVel.ViewModels.Video;
    using InkPad.Protocol;

    /// <summary>
    /// OneLayoutView.xaml 的交互逻辑
    /// </summary>
    public partial class OneLayoutView : BaseLayoutView
    {
        OneLayoutViewModel vm;

        public OneLayoutView()
        {
            InitializeComponent();
            // The main tile and this board's tile.
            this.PageSize = 2;
            vm = new OneLayoutViewModel();
            this.DataContext = vm;
        }

        public override VideoCellView[] GetVideoCells()
        {
            // Order is main first, then this board's own tile, matching the PageSize of 2.
            return new VideoCellView[2] { playerMain, playerSelf };
        }
    }
}
