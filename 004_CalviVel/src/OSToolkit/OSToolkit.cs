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
