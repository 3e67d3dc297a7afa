using System.Windows;
using System.Windows.Controls;
using CalviVel.ViewModel.Video;

namespace CalviVel.Views.Video
{
	/// <summary>
	/// VideoSettingView.xaml 的交互逻辑
	/// </summary>
	public partial class VideoSettingView : UserControl
	{
		public VideoSettingView()
		{
			this.InitializeComponent();
			// The preview is drawn in the panel, whose handle the view model needs before a
			// camera is chosen.
			var vm = new VideoSettingViewModel();
			this.Preview.HandleCreated += (s, e) => vm.Handle = this.Preview.Handle;
			this.DataContext = vm;
		}
	}
}
