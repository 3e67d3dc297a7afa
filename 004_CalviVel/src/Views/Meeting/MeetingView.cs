/*
 * Plain meeting view; the constructor only loads the markup and sets no data context.
 */
using System.Windows.Controls;

namespace CalviVel.Views.Meeting
{
    /// <summary>
    /// MeetingView.xaml 的交互逻辑
    /// </summary>
    public partial class MeetingView : System.Windows.Controls.UserControl
    {
        public MeetingView()
        {
            InitializeComponent();
        }
    }
}
