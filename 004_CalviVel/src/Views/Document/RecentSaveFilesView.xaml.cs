using System.Windows.Controls;

namespace CalviVel.Views.Document
{
    /// <summary>
    /// RecentSaveFilesView.xaml 的交互逻辑
    /// </summary>
    public partial class RecentSaveFilesView : UserControl
    {
        /// <summary>The region makes the view; the view makes its model.</summary>
        public RecentSaveFilesView()
        {
            this.InitializeComponent();
            this.DataContext = new CalviVel.ViewModels.Document.RecentSaveFilesViewModel { View = this };
        }
    }
}
