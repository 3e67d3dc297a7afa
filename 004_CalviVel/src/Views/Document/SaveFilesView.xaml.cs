using System.Windows.Controls;

namespace CalviVel.Views.Document
{
    /// <summary>
    /// SaveFilesView.xaml 的交互逻辑
    /// </summary>
    public partial class SaveFilesView : UserControl
    {
        public SaveFilesView()
        {
            this.InitializeComponent();
        }
    }
}
