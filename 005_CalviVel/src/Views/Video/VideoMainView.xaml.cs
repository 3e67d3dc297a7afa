/*
 * Hosts the main video view; the constructor binds the given view model and gives it a reference
 * back to this view.
 */
using System.Windows;
using System.Windows.Controls;
using CalviVel.ViewModels.Video;
using VBoard.Events;

namespace CalviVel.Views.Video
{
	/// <summary>
	/// VideoMainView.xaml 的交互逻辑
	/// </summary>
	public partial class VideoMainView : UserControl
	{
		public VideoMainView(VideoMainViewModel vm)
		{
			this.InitializeComponent();
			this.DataContext = vm;
			vm.View = this;
		}
	}
}
