/*
 * Code-behind for the function toolbar panel, which only loads its markup and sets no data context
 * here.
 */
using System.Windows;
using System.Windows.Controls;
using CalviVel.Messages;
using CalviVel.ViewModels.Toolbar;

namespace CalviVel.Views.Toolbar
{
    /// <summary>
    /// FunctionView.xaml 的交互逻辑
    /// </summary>
    public partial class FunctionView : UserControl
    {
        public FunctionView()
        {
            InitializeComponent();
        }
    }
}
