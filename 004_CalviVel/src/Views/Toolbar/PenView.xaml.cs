using System.Windows;
using System.Windows.Controls;
using CalviVel.Messages;
using CalviVel.Messages.Mqtt;
using CalviVel.Models;
using CalviVel.Service;
using CalviVel.ViewModels.SettingModel;

namespace CalviVel.Views.Toolbar
{
    /// <summary>
    /// PenView.xaml 的交互逻辑
    /// </summary>
    public partial class PenView : UserControl
    {
        /// <summary>
        /// This only loads the XAML. Bindings rely on an inherited DataContext.
        /// </summary>
        public PenView()
        {
            InitializeComponent();
        }
    }
}
