namespace CalviVel.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// Looks at what a text box shows on screen.
    /// </summary>
    public static class SnapshotHelper
    {
        /// <summary>
        /// True when the cell between the two corners (in the box's coordinates, any order) holds a
        /// pixel other than the box's background, i.e. a drawn character.
        /// </summary>
        public static bool GetColorImage(TextBox textBox, Point corner1, Point corner2)
        {
            int width = (int)Math.Ceiling(textBox.ActualWidth);
            int height = (int)Math.Ceiling(textBox.ActualHeight);
            if (width <= 0 || height <= 0)
            {
                return false;
            }
            var bitmap = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(textBox);

            int left = Math.Max(0, (int)Math.Min(corner1.X, corner2.X));
            int top = Math.Max(0, (int)Math.Min(corner1.Y, corner2.Y));
            int right = Math.Min(width, (int)Math.Max(corner1.X, corner2.X));
            int bottom = Math.Min(height, (int)Math.Max(corner1.Y, corner2.Y));
            if (right <= left || bottom <= top)
            {
                return false;
            }

            int stride = (right - left) * 4;
            var pixels = new byte[stride * (bottom - top)];
            bitmap.CopyPixels(new Int32Rect(left, top, right - left, bottom - top), pixels, stride, 0);

            var background = (textBox.Background as SolidColorBrush)?.Color ?? Colors.Transparent;
            for (int i = 0; i < pixels.Length; i += 4)
            {
                if (pixels[i] != background.B || pixels[i + 1] != background.G || pixels[i + 2] != background.R || pixels[i + 3] != background.A)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
