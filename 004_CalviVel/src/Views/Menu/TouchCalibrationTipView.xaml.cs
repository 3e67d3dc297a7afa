/*
 * Loads the XAML content of a user control; no data context or handlers are set here.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalviVel.Views.Menu
{
    /// <summary>
    /// TouchCalibrationTipView.xaml 的交互逻辑
    /// </summary>
    public partial class TouchCalibrationTipView : UserControl
    {
        public TouchCalibrationTipView()
        {
            InitializeComponent();
        }
    }
}
