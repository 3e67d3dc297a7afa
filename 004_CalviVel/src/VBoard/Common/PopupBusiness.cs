/*
 * Shows a modeless popup over a window and blurs that window until the popup closes. The caller's
 * fill callback adds items to the popup's Commands collection, which the popup's ItemsControl
 * displays.
 */
namespace VBoard.Common
{
    using System;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Effects;

    public class BlurPopup : Window
    {
        public BlurPopup()
        {
            this.SizeToContent = SizeToContent.WidthAndHeight;
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // Because Commands is an ObservableCollection, items added later by the fill callback
            // still appear.
            this.Content = new ItemsControl { ItemsSource = this.Commands, Margin = new Thickness(20) };
        }

        public ObservableCollection<object> Commands { get; } = new ObservableCollection<object>();
    }

    public static class PopupBusiness
    {
        /// <summary>Blurs the owner while the popup shows; the popup closes itself on a click.</summary>
        public static void Blur(Window owner, Action<BlurPopup> fill)
        {
            var popup = new BlurPopup { Owner = owner };
            fill(popup);
            owner.Effect = new BlurEffect();
            popup.MouseLeftButtonUp += (s, e) => popup.Close();
            // Clearing the blur on Closed also restores the owner if the popup closes without a
            // click.
            popup.Closed += (s, e) => owner.Effect = null;
            popup.Show();
        }
    }
}
