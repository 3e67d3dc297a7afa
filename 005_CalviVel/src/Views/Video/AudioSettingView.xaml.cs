/*
 * Code-behind for the audio settings user control; it only loads its XAML markup.
 */
namespace CalviVel.Views.Video
{
    using System.Windows.Controls;

    /// <summary>
    /// AudioSettingView.xaml 的交互逻辑
    /// </summary>
    public partial class AudioSettingView : UserControl
    {
        public AudioSettingView()
        {
            this.InitializeComponent();
        }
    }
}
