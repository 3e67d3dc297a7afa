/*
 * A user control whose code only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalviVel.Views.Menu
{
    /// <summary>
    /// Snfail.xaml 的交互逻辑
    /// </summary>
    public partial class Snfail : UserControl
    {
        public Snfail()
        {
            InitializeComponent();
        }
    }
}
