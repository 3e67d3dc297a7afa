/*
 * Loads a user control's XAML layout; the BVM property is only stored here, and no data context is
 * set.
 */
using System.Windows;
using System.Windows.Controls;
using CalviVel.ViewModels.Menu;

namespace CalviVel.Views.Menu
{
    /// <summary>
    /// SetBackgroundView.xaml 的交互逻辑
    /// </summary>
    public partial class SetBackgroundView : UserControl
    {
        public BackgroundViewModel BVM { get; set; }
        public SetBackgroundView()
        {
            InitializeComponent();
        }
    }
}
