using System.Windows.Controls;

namespace CalviVel.Views.Document
{
    /// <summary>
    /// OpenFilesView.xaml 的交互逻辑
    /// </summary>
    public partial class OpenFilesView : UserControl
    {
        /// <summary>The region makes the view; it shows the program's one open panel model.</summary>
        public OpenFilesView()
        {
            this.InitializeComponent();
            ZenveDex.App.OpenViewModel.View = this;
            this.DataContext = ZenveDex.App.OpenViewModel;
        }
    }
}
