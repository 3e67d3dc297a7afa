using System.Windows.Controls;

namespace CalviVel.Views.Document
{
    /// <summary>
    /// RecentOpenFilesView.xaml 的交互逻辑
    /// </summary>
    public partial class RecentOpenFilesView : UserControl
    {
        /// <summary>The region makes the view; the view makes its model.</summary>
        public RecentOpenFilesView()
        {
            this.InitializeComponent();
            this.DataContext = new CalviVel.ViewModels.Document.RecentOpenFilesViewModel { View = this };
        }
    }
}
