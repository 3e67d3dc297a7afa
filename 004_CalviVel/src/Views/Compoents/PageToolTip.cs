/*
 * Builds small message windows in code. PageToolTip lays out a text above a right-aligned row of
 * buttons, and UI.Tools supplies a white, fixed-size tool-window style to pass in as its style.
 * Callers add buttons after construction, and each button runs its handler and then closes the
 * window.
 */
namespace CalviVel.Views.Compoents
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    /// <summary>
    /// A small message window with a title, a text and OK/Cancel buttons; each button runs its
    /// handler, then closes the window.
    /// </summary>
    public class PageToolTip : Window
    {
        private readonly StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };

        public PageToolTip(string text, string title, Style style)
        {
            this.Title = title;
            this.Style = style;
            this.SizeToContent = SizeToContent.WidthAndHeight;
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // Setting the main window as owner lets CenterOwner centre the window on it; the null
            // check leaves the window without an owner when there is no current application.
            this.Owner = Application.Current?.MainWindow;
            var panel = new StackPanel { Margin = new Thickness(16) };
            // A null or empty text falls back to the title, so the window never shows a blank
            // message.
            panel.Children.Add(new TextBlock { Text = string.IsNullOrEmpty(text) ? title : text, Margin = new Thickness(0, 0, 0, 12), TextWrapping = TextWrapping.Wrap, MaxWidth = 360 });
            panel.Children.Add(this.buttons);
            this.Content = panel;
        }

        public void AddOK(string text, RoutedEventHandler handler)
        {
            this.AddButton(text, handler);
        }

        public void AddCancel(string text, RoutedEventHandler handler)
        {
            // Builds the same kind of button as AddOK, and buttons appear left to right in the
            // order they are added.
            this.AddButton(text, handler);
        }

        private void AddButton(string text, RoutedEventHandler handler)
        {
            var button = new Button { Content = text, MinWidth = 80, Margin = new Thickness(8, 0, 0, 0) };
            button.Click += (s, e) =>
            {
                // The handler runs before Close, so it still sees the window open. A null handler
                // is skipped, and the window still closes.
                handler?.Invoke(s, e);
                this.Close();
            };
            this.buttons.Children.Add(button);
        }
    }

    /// <summary>The looks of the program's small windows.</summary>
    public static class UI
    {
        public static class Tools
        {
            /// <summary>A white tool window.</summary>
            public static Style WhiteToolTipStyle()
            {
                var style = new Style(typeof(Window));
                style.Setters.Add(new Setter(Control.BackgroundProperty, Brushes.White));
                style.Setters.Add(new Setter(Window.WindowStyleProperty, WindowStyle.ToolWindow));
                style.Setters.Add(new Setter(Window.ResizeModeProperty, ResizeMode.NoResize));
                return style;
            }
        }
    }
}
