/*
 * Saves an image of the application's main window as a PNG file, rendered at 96 DPI.
 */
namespace VBoard.Helpers
{
    using System.IO;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    public class ScreenCaptureHelper
    {
        public static ScreenCaptureHelper Instance { get; } = new ScreenCaptureHelper();

        public void SaveScreenCapture(string file)
        {
            // Invoke runs the work synchronously on the UI thread. Callers on other threads can
            // use it, and the file exists once the method returns.
            Application.Current.Dispatcher.Invoke(() =>
            {
                var window = Application.Current.MainWindow;
                // The casts truncate the window's size; a width of 800.6 gives a bitmap 800 pixels
                // wide.
                var bitmap = new RenderTargetBitmap((int)window.ActualWidth, (int)window.ActualHeight, 96, 96, PixelFormats.Pbgra32);
                bitmap.Render(window);
                var encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(bitmap));
                // File.Create overwrites any file already at that path.
                using (var stream = File.Create(file))
                {
                    encoder.Save(stream);
                }
            });
        }
    }
}
