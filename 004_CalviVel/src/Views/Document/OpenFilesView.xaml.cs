using System.Windows.Controls;

namespace CalviVel.Views.Document
{
    /// <summary>
    /// OpenFilesView.xaml 的交互逻辑
    /// </summary>
    public partial class OpenFilesView : UserControl
    {
        public OpenFilesView()
        {
            this.InitializeComponent();
        }
    }
}
