/*
 * Builds in code a small fixed-size dialog: a wrapping text block holding the default notice,
 * above an OK button that closes the window; Message reads or replaces that text.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalviVel.Utility
{
    /// <summary>
    /// The dialog that tells the board is not activated (Message, with an OK button).
    /// </summary>
    public class AuthorizeAlert1 : Window
    {
        private readonly TextBlock _text = new TextBlock { Margin = new Thickness(24), TextWrapping = TextWrapping.Wrap, Text = "黑板尚未激活或已过试用期。" };

        public AuthorizeAlert1()
        {
            // IsDefault makes the Enter key press this button, so Enter also closes the dialog.
            Button ok = new Button { Content = "确定", Width = 80, Margin = new Thickness(12), HorizontalAlignment = HorizontalAlignment.Right, IsDefault = true };
            ok.Click += (s, e) => Close();
            StackPanel panel = new StackPanel();
            panel.Children.Add(_text);
            panel.Children.Add(ok);
            Content = panel;
            // The window sizes itself to fit the text and button, and the user cannot resize it.
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }

        public string Message
        {
            get { return _text.Text; }
            set { _text.Text = value; }
        }
    }
}
