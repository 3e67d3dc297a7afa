namespace CalviVel.ThirdParty
{
    using System.Drawing;
    using CalviVel.OSToolkit;

    public static class PCHelper
    {
        public static ScreenCapture oSC { get; } = new ScreenCapture();
    }

    public class ScreenCapture
    {
        /// <summary>The frame grabbed last; null before the first grab.</summary>
        public Bitmap Frame { get; private set; }

        /// <summary>Grabs the full screen (all monitors) into Frame.</summary>
        public void CaptureFrame()
        {
            System.Windows.Rect rect = OSM.GetFullScreenBounds();
            Bitmap frame = new Bitmap((int)rect.Width, (int)rect.Height);
            using (Graphics g = Graphics.FromImage(frame))
            {
                g.CopyFromScreen((int)rect.X, (int)rect.Y, 0, 0, frame.Size);
            }
            this.Frame?.Dispose();
            this.Frame = frame;
        }
    }
}
