using System.Windows.Controls;

namespace CalviVel.Views.Document
{
    /// <summary>
    /// SaveFilesView.xaml 的交互逻辑
    /// </summary>
    public partial class SaveFilesView : UserControl
    {
        /// <summary>The region makes the view; the view makes its model.</summary>
        public SaveFilesView()
        {
            this.InitializeComponent();
            this.DataContext = new CalviVel.ViewModels.Document.SaveFilesViewModel { View = this };
        }
    }
}
