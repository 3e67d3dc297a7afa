using System.Timers;
using System.Windows;
using System.Windows.Controls;
using Mirivan.VideoCapture;
using Sw = System.Windows;

namespace CalviVel.Audio
{
    /// <summary>
    /// Factory the streaming SDK uses to obtain screen-sharing capture devices.
    /// </summary>
    public class ScreenCaptureFactory : MirivanVideoCaptureFactory
    {
        public override MirivanVideoCaptureDevice Create(string deviceId)
        {
            // Every device ID gets a new source of the whole screen.
            return new ScreenSource();
        }

        public override void Destroy(MirivanVideoCaptureDevice device)
        {
            (device as ScreenSource)?.Dispose();
        }
    }
}
