/*
 * Makes the given view model the control's data context before loading its XAML, so bindings
 * resolve from the first load.
 */
using System.Windows;
using System.Windows.Controls;
using CalviVel.ViewModels;
using CalviVel.ViewModels.Menu;

namespace CalviVel.Views.Menu
{
    /// <summary>
    /// ProfileBriefView.xaml 的交互逻辑
    /// </summary>
    public partial class ProfileBriefView : UserControl
    {
        public ProfileBriefView(ProfileBriefViewModel model)
        {
            this.DataContext = model;
            InitializeComponent();
        }
    }
}
