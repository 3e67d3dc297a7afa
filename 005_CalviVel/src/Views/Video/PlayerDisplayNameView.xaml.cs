/*
 * Code-behind for the name strip that VideoPlayer creates, binds to its view model and hosts.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalviVel.Views.Video
{
	/// <summary>
	/// PlayerDisplayNameView.xaml 的交互逻辑
	/// </summary>
	public partial class PlayerDisplayNameView : UserControl
	{
		public PlayerDisplayNameView()
		{
			this.InitializeComponent();
		}
	}
}
