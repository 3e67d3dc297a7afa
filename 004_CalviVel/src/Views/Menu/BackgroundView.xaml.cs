/*
 * Loads a user control's XAML layout and nothing more; no data context is set here.
 */
using System.Windows;
using System.Windows.Controls;
using CalviVel.ViewModels.Menu;
using CalviVel;

namespace CalviVel.Views.Menu
{
    /// <summary>
    /// 背景设置页面
    /// </summary>
    public partial class BackgroundView : UserControl
    {
        public BackgroundView()
        {
            InitializeComponent();
        }
    }
}
