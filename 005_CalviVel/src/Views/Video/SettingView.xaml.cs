/*
 * Code-behind for the settings tabs: it binds a new SettingViewModel, takes ThirdTab out of the
 * tab list at start-up and lets callers switch tabs by index.
 */
namespace CalviVel.Views.Video
{
    using System.Collections.Generic;
    using System.Windows.Controls;

    using CalviVel.ViewModels;
    using ZenveDex.ViewModel.Video;
    using System.Windows.Input;
    using CalviVel.Controls.Commands;

    public partial class SettingView : UserControl
    {
        public SettingView()
        {
            InitializeComponent();
            this.DataContext = new SettingViewModel();

            SettingTabs.Items.Remove(ThirdTab);
        }

        void SettingView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                SettingCommand settingCommand = new SettingCommand();
                // Escape runs a newly made SettingCommand with no parameter.
                settingCommand.Execute(null);
            }
        }

        public void Select(int index)
        {
            // Only 0 and 1 are handled; any other index leaves the selection as it is.
            if(index==0)
            {
                this.ThirdTab.Visibility = System.Windows.Visibility.Visible;
                SettingTabs.SelectedItem = ThirdTab;
            }
            else if(index ==1)
            {
                var ti = SettingTabs.Items[1] as TabItem;
                if(ti!=null)
                    SettingTabs.SelectedItem = ti;
            }
        }
    }

}
