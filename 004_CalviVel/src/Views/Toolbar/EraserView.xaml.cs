using System.Windows.Controls;
using CalviVel.ViewModels.SettingModel;
using CalviVel.Messages;
using CalviVel.Service;
using System.Windows;
using CalviVel.Messages.Mqtt;
using CalviVel.Models.SceneModel;
using log4net;
using CalviVel.Messages.Unity;

namespace CalviVel.Views.Toolbar
{
    /// <summary>
    /// EraserView.xaml 的交互逻辑
    /// </summary>
    public partial class EraserView : UserControl
    {
        /// <summary>
        /// No DataContext is set here. Bindings in the XAML resolve against the one the parent
        /// provides.
        /// </summary>
        public EraserView()
        {
            InitializeComponent();
        }
    }
}
