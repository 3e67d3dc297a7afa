using CalviVel.Views.Menu;

namespace CalviVel.ViewModels.Menu
{
    /// <summary>
    /// The menu's popups that show the whiteboard's page background (BackgroundViewModel, on the
    /// clips of ClipManager): the settings and the background list.
    /// </summary>
    public partial class MenuViewModel
    {
        /// <summary>
        /// 设置: a new settings screen in the menu's settings popup, painted white all over, so
        /// it can be read and the pointer stays on it between its controls.
        /// </summary>
        partial void OnRaiseSettingPopup()
        {
            var model = new SettingViewModel();
            var view = new SettingView(model) { Background = System.Windows.Media.Brushes.White };
            model.View = view;
            View.settingHost.Content = view;
            IsSettingPopupOpened = true;
        }

        /// <summary>背景: the page backgrounds in the menu's background popup.</summary>
        partial void OnRaiseBackgroundPopup()
        {
            View.backgroundPopup.Child = new BackgroundView { DataContext = new BackgroundViewModel(), Background = System.Windows.Media.Brushes.White };
            View.backgroundPopup.PlacementTarget = View.btnBackground;
            View.backgroundPopup.IsOpen = true;
        }
    }
}
