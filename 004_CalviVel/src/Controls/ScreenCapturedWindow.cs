using System;
using System.Drawing;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using CalviVel.ThirdParty;
using CalviVel.ViewModels;

namespace CalviVel.Controls
{
    /// <summary>
    /// The full-screen window of the screen capture; the whiteboard view model only keeps a
    /// reference to one.
    /// </summary>
    public class ScreenCapturedWindow : Window
    {
        public event EventHandler ScreenCaptureCanceledEvent;

        public event EventHandler<ImageEventArgs> ScreenCaptured;

        public ScreenCapturedWindow()
        {
            this.WindowStyle = WindowStyle.None;
            this.ResizeMode = ResizeMode.NoResize;
            this.ShowInTaskbar = false;
            this.Topmost = true;
            this.Left = 0;
            this.Top = 0;
            this.Cursor = Cursors.Cross;
            this.hwndMain = new WindowInteropHelper(this).EnsureHandle();
        }

        /// <summary>The window's handle (made in the constructor).</summary>
        public IntPtr hwndMain { get; private set; }

        /// <summary>Shows the grabbed frame over the screen and waits for a click (take) or Esc (cancel).</summary>
        public void Start()
        {
            Bitmap frame = PCHelper.oSC.Frame;
            if (frame != null)
            {
                this.Content = new System.Windows.Controls.Image
                {
                    Source = Imaging.CreateBitmapSourceFromHBitmap(frame.GetHbitmap(), IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions()),
                };
            }
            this.KeyDown += (s, e) =>
            {
                if (e.Key == Key.Escape)
                {
                    this.Close();
                    this.ScreenCaptureCanceledEvent?.Invoke(this, EventArgs.Empty);
                }
            };
            this.MouseLeftButtonUp += (s, e) =>
            {
                this.Close();
                if (frame != null)
                {
                    this.ScreenCaptured?.Invoke(this, new ImageEventArgs(ViewModelLocator.Host, new CaptureResult((Bitmap)frame.Clone())));
                }
            };
            this.Show();
            this.Activate();
        }
    }

    /// <summary>A capture taken: the whiteboard host it is for and the image.</summary>
    public class ImageEventArgs : EventArgs
    {
        public ImageEventArgs(HostViewModel host, CaptureResult capture)
        {
            this.Host = host;
            this.Capture = capture;
        }

        public HostViewModel Host { get; private set; }

        public CaptureResult Capture { get; private set; }
    }

    public class CaptureResult
    {
        public CaptureResult(System.Drawing.Image image)
        {
            this.Image = image;
        }

        public System.Drawing.Image Image { get; private set; }
    }

    /// <summary>Shows the captured pages, from the given index, in a window of its own.</summary>
    public class ScreenCaptureDisplayWindow : Window
    {
        public ScreenCaptureDisplayWindow(System.Collections.Generic.List<VPSDK.SlideShow.View> views, int index)
        {
            VPSDK.SlideShow.View view = views[index];
            this.Title = view.Name;
            this.Width = Math.Min(view.Width.IntValue, SystemParameters.WorkArea.Width);
            this.Height = Math.Min(view.Height.IntValue, SystemParameters.WorkArea.Height);
            this.Content = new System.Windows.Controls.Image
            {
                Source = new BitmapImage(new Uri(view.TmpScreenCapMediaFile.OriginalFilePath)),
            };
            this.Show();
        }

        public HostViewModel Host { get; set; }
    }
}
