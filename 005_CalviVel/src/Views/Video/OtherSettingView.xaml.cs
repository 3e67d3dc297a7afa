/*
 * Code-behind that gives each new view a fresh OtherSettingViewModel, which starts from the
 * resolution choices kept in that class's static fields.
 */
namespace CalviVel.Views.Video
{
    using System.Windows.Controls;

    using CalviVel.Controls.Commands;
    using CalviVel.Utility;
    using Logger = CalviVel.Utility.GlobalLogger;
    /// <summary>
    /// Interaction logic for OtherSettingView.xaml
    /// </summary>
    public partial class OtherSettingView : UserControl
    {
        public OtherSettingView()
        {
            InitializeComponent();

            this.DataContext = new OtherSettingViewModel();
        }
    }
}
