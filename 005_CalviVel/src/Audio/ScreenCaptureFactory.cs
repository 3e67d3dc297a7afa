using PipeNetworkMessage;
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
            // Returns null for every deviceId.
            return null;
        }

        public override void Destroy(MirivanVideoCaptureDevice device)
        {
        }
    }
}
