using System.Windows;

namespace CalviVel.Controls
{
    /// <summary>
    /// The full-screen window of the screen capture; the whiteboard view model only keeps a
    /// reference to one (the toolbar's capture tool, MoreViewModel, is out of the build).
    /// </summary>
    public class ScreenCapturedWindow : Window
    {
    }
}
