using System.Windows;
using System.Windows.Controls;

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
		}
	}
}
