/*
 * Code-behind for the eraser toolbar panel, which only loads its markup and wires nothing in code.
 */
using System.Windows.Controls;
using CalviVel.Messages;
using System.Windows;
using log4net;

namespace CalviVel.Views.Toolbar
{
    /// <summary>
    /// EraserView.xaml 的交互逻辑
    /// </summary>
    public partial class EraserView : UserControl
    {
        public EraserView()
        {
            InitializeComponent();
        }
    }
}
