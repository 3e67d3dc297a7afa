/*
 * Builds simple text screens in code. TextScreen stacks a larger title above wrapped lines, and
 * each subclass only fixes its title and lines.
 */
namespace CalviVel.Views.Defined
{
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>A screen with a title and lines of text.</summary>
    public class TextScreen : UserControl
    {
        public TextScreen(string title, params string[] lines)
        {
            var panel = new StackPanel { Margin = new Thickness(20), MinWidth = 300 };
            panel.Children.Add(new TextBlock { Text = title, FontSize = 18, Margin = new Thickness(0, 0, 0, 10) });
            // Each line becomes its own wrapped text block. With no lines, as in the meeting
            // settings screen, only the title shows.
            foreach (var line in lines)
            {
                panel.Children.Add(new TextBlock { Text = line, TextWrapping = TextWrapping.Wrap });
            }
            this.Content = panel;
        }
    }

    /// <summary>The sign-in notice; receiveNum counts the sign-in answers received.</summary>
    public class calvivelLogin : TextScreen
    {
        public static int receiveNum;

        public calvivelLogin()
            : base("登录", "请先登录后再使用此功能。")
        {
        }
    }

    public class calvivelAbout : TextScreen
    {
        /// <summary>
        /// The version is read from the running assembly's metadata each time the screen is built.
        /// </summary>
        public calvivelAbout()
            : base("关于", "CalviVel " + Assembly.GetExecutingAssembly().GetName().Version)
        {
        }
    }

    public class calvivelMsg : TextScreen
    {
        /// <summary>
        /// The base takes the title first, so the message becomes the only line and the title
        /// becomes the heading.
        /// </summary>
        public calvivelMsg(string message, string title)
            : base(title, message)
        {
        }
    }

    public class MeetingSettingView : TextScreen
    {
        public MeetingSettingView()
            : base("会议设置")
        {
        }
    }
}
