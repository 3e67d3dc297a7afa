using System.Windows.Controls;

namespace CalviVel.Views.Document
{
    /// <summary>
    /// RecentSaveFilesView.xaml 的交互逻辑
    /// </summary>
    public partial class RecentSaveFilesView : UserControl
    {
        public RecentSaveFilesView()
        {
            this.InitializeComponent();
        }
    }
}
