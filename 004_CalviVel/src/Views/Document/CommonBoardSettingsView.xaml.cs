/*
 * Code-behind for the board settings view; the constructor only loads the layout defined in XAML.
 */
using System.Windows.Controls;

namespace CalviVel.Views.Document
{
    /// <summary>
    /// CommonBoardSettingsView.xaml 的交互逻辑
    /// </summary>
    public partial class CommonBoardSettingsView : UserControl
    {
        public CommonBoardSettingsView()
        {
            this.InitializeComponent();
        }
    }
}
