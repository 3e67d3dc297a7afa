using System.Windows.Controls;
using VBoard.Local;

namespace CalviVel.Views.Document
{
    /// <summary>
    /// QRShareView.xaml 的交互逻辑
    /// </summary>
    public partial class QRShareView : UserControl
    {
        /// <summary>Every view shows the document host's one share model.</summary>
        public QRShareView()
        {
            this.InitializeComponent();
            this.DataContext = LocalDataProvider.CreateInstance().QRShare;
        }
    }
}
