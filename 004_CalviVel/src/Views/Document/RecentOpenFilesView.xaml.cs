using System.Windows.Controls;

namespace CalviVel.Views.Document
{
    /// <summary>
    /// RecentOpenFilesView.xaml 的交互逻辑
    /// </summary>
    public partial class RecentOpenFilesView : UserControl
    {
        public RecentOpenFilesView()
        {
            this.InitializeComponent();
        }
    }
}
