/*
 * Code-behind for the pen toolbar panel, which only loads its markup and wires nothing in code.
 */
using System.Windows;
using System.Windows.Controls;
using CalviVel.Messages;

namespace CalviVel.Views.Toolbar
{
    /// <summary>
    /// PenView.xaml 的交互逻辑
    /// </summary>
    public partial class PenView : UserControl
    {
        public PenView()
        {
            InitializeComponent();
        }
    }
}
