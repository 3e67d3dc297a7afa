using System.Windows;

namespace CalviVel.Controls
{
    /// <summary>
    /// The full-screen window of the screen capture (the toolbar's capture tool, issue 12, adds what
    /// it calls); the whiteboard view model only keeps a reference to one.
    /// </summary>
    public class ScreenCapturedWindow : Window
    {
    }
}
