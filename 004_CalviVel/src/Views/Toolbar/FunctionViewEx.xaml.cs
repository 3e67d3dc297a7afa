/*
 * Code-behind for the extended function toolbar panel, which loads only its markup and sets no
 * data context in code.
 */
using System.Windows;
using System.Windows.Controls;
using CalviVel.Messages;
using CalviVel.ViewModels;
using CalviVel.ViewModels.Toolbar;

namespace CalviVel.Views.Toolbar
{
    /// <summary>
    /// FunctionViewEx.xaml 的交互逻辑
    /// </summary>
    public partial class FunctionViewEx : UserControl
    {
        public FunctionViewEx()
        {
            InitializeComponent();
        }
    }
}
