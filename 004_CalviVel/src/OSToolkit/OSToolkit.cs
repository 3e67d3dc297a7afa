// Stand-ins for the other version's OS helpers that the toolbar's screen capture calls
// (gaps/004-menu.md 3.3): the bounds of all screens, and the window kept pinned on top.
namespace CalviVel.OSToolkit
{
    using System;
    using System.Windows;

    public static class OSM
    {
        /// <summary>The bounds of the virtual screen (every monitor), in pixels.</summary>
        public static Rect GetFullScreenBounds()
        {
            System.Drawing.Rectangle r = System.Windows.Forms.SystemInformation.VirtualScreen;
            return new Rect(r.X, r.Y, r.Width, r.Height);
        }
    }

    public static class OSP
    {
        public static WindowPin oWD { get; } = new WindowPin();
    }

    /// <summary>The handle of the window to keep pinned (the capture window).</summary>
    public class WindowPin
    {
        public IntPtr hwndPin { get; set; }
    }
}
