/*
 * Loads the XAML content of a user control; no data context or handlers are set here.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalviVel.Views.Menu
{
    /// <summary>
    /// TouchCalibrationView.xaml 的交互逻辑
    /// </summary>
    public partial class TouchCalibrationView : UserControl
    {
        public TouchCalibrationView()
        {
            InitializeComponent();
        }
    }
}
